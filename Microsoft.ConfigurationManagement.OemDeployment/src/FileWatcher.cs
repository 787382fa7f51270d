using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Microsoft.ConfigurationManagement.OemDeployment
{
	/// <summary>
	/// The idle count of the trace file: seconds since its last write, while it is watched
	/// </summary>
	public class DebugWatch
	{
		public int FileIdleCount;
		internal Timer IdleTimer;
	}	//DebugWatch

	/// <summary>
	/// Keeps the trace file of LogTraces open (locked against other writers) while it is written,
	/// and closes it once it has been idle for IdleSeconds, so that it can be read or removed
	/// </summary>
	public static class FileWatcher
	{
		public const int IdleSeconds = 5;

		/// <summary>
		/// Opens the listener's file (named by its Name) for appending unless it is open
		/// </summary>
		public static void EnsureFileLocked(TextWriterTraceListener listener)
		{
			lock (listener)
			{
				if (listener.Writer == null)
				{
					StreamWriter writer = new StreamWriter(new FileStream(listener.Name, FileMode.Append, FileAccess.Write, FileShare.Read));
					writer.AutoFlush = true;
					listener.Writer = writer;
				}
			}
		}	//EnsureFileLocked

		/// <summary>
		/// Counts the idle seconds of the file once a second, unless that is already done
		/// </summary>
		public static void StartWatching(TextWriterTraceListener listener, DebugWatch watch)
		{
			lock (watch)
			{
				if (watch.IdleTimer == null)
					watch.IdleTimer = new Timer(delegate { CountIdle(listener, watch); }, null, 1000, 1000);
			}
		}	//StartWatching

		private static void CountIdle(TextWriterTraceListener listener, DebugWatch watch)
		{
			lock (watch)
			{
				if (watch.IdleTimer == null || ++watch.FileIdleCount < IdleSeconds)
					return;
				watch.IdleTimer.Dispose();
				watch.IdleTimer = null;
			}
			lock (listener)
			{
				TextWriter writer = listener.Writer;
				listener.Writer = null;
				if (writer != null)
					writer.Close();
			}
		}	//CountIdle
	}	//FileWatcher
}
