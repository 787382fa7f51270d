using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Microsoft.ConfigurationManagement.OemDeployment.Properties;


namespace Microsoft.ConfigurationManagement.OemDeployment
{
	public class LogTraces
	{
		private static TextWriterTraceListener _traceListener;
		private static DebugWatch _filewatch = new DebugWatch();
		public static string LogFileName
		{
			get
			{
				// Throws until WriteLine has run once with logging enabled, because the listener
				// is only created there.
				return _traceListener.Name;
			}
		}

		/// <summary>
		/// Write a new trace to the trace file if logging is turned on
		/// </summary>
		/// <param name="line"></param>
		public static void WriteLine(string line)
		{
			// Registry lookup on every call lets debug logging be switched on or off without a
			// restart; a missing key or value means no output.
			RegistryKey regKey = Registry.LocalMachine.OpenSubKey(Path.Combine(Resources.Registry_BaseSCCMKey, Settings.RegVendorKey));
			if (regKey != null)
			{
				object value = regKey.GetValue("DebugEnable");
				regKey.Close();
				if (value != null)
				{
					// The cast assumes a DWORD value; a value of another type throws here.
					if ((int)(value) > 0)
					{
						//any value indicating on
						if (_traceListener == null)
						{
							_traceListener = new TextWriterTraceListener();
							_traceListener.Name = GetFileName();
						}
						// The listener is added only for one write and removed again, so other
						// trace output never goes into this file.
						FileWatcher.EnsureFileLocked(_traceListener);		//make sure that the file is still open
						Trace.Listeners.Add(_traceListener);
						Trace.WriteLineIf(true, line);
						Trace.Flush();
						Trace.Listeners.Remove(_traceListener);

						// Every write resets the idle count before watching starts again.
						_filewatch.FileIdleCount = 0;						//There is activity, reset the idle count
						FileWatcher.StartWatching(_traceListener, _filewatch);

					}
				}
			}
		}	//WriteLine

		/// <summary>
        /// Gets filename for debug log.
		/// </summary>
        /// <returns>Debug log file name.</returns>
        private static string GetFileName()
        {
            return Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                Resources.LogFileName);
        }	//GetFileName
	}		//LogTraces
}
