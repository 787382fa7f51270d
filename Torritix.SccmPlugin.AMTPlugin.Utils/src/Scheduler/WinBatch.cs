using System;
using System.IO;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Utils.Scheduler
{
	public class WinBatch
	{
		/// <summary>
		/// Creates and runs the given script within a windows batch file (.bat)
		/// </summary>
		/// <param name="script">Script to run in the batch file</param>
		/// <returns>CmdRunResults object containing outputs</returns>
		public static CmdResults RunWinBatchScript(string script, string args)
		{
			Log.write(LogLevel.DEBUG, "Entering RunWinBatScript");
			
			CmdResults commandResults = new CmdResults();
			string scriptFile = CreateTempScriptFile(script);
			if (scriptFile != null)
			{
				CmdRunner cmdRunner = new CmdRunner();
				commandResults = cmdRunner.RunSync(scriptFile, args);

				DeleteFile(scriptFile);
			}
			else
			{
				commandResults.Result = false;
			}

			Log.write(LogLevel.DEBUG, "Exiting RunWinBatchScript with result: " + commandResults.Result);
			return commandResults;
		}

		/// <summary>
		/// Creates a temporary batch file containing the given script
		/// </summary>
		/// <param name="script">Script to be placed within the temp file</param>
		/// <returns>Path to the created batch file, or null if it could not be written</returns>
		public static string CreateTempScriptFile(string script)
		{
			string filePath = null;
			try
			{
				filePath = Path.GetTempFileName();
				string tmpFile = filePath;
				filePath = Path.ChangeExtension(filePath, ".bat");
				DeleteFile(tmpFile);

				File.AppendAllText(filePath, script);
			}
			catch (Exception ex)
			{
				Log.write(LogLevel.NORMAL, "Unable to create temporary file.");
				Log.write(LogLevel.NORMAL, ex);
				if (filePath != null)
				{
					DeleteFile(filePath);
					filePath = null;
				}
			}

			return filePath;
		}


		/// <summary>
		/// Deletes the given temp file
		/// </summary>
		/// <param name="path">Path to the given file</param>
		/// <returns>Result of delete command</returns>
		public static bool DeleteFile(string path)
		{
			bool success = true;

			try
			{
				File.Delete(path);
			}
			catch (Exception ex)
			{
				success = false;
				Log.write(LogLevel.NORMAL, ex);
			}

			return success;
		}
	}
}
