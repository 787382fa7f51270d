/*
 * Runs batch script text by writing it to a temporary .bat file, executing that file through
 * CmdRunner.RunSync and then deleting it. CreateTempScriptFile and DeleteFile log their own
 * failures instead of throwing, so RunWinBatchScript always returns a CmdResults.
 */
namespace Torritix.AMTPlugin.Utils.Scheduler
{
   using System;
   using System.IO;
   using Torritix.AMTPlugin.Utils.Logging;

   public class WinBatch
   {
      public static CmdResults RunWinBatchScript(string script, string args)
      {
         Log.write(LogLevel.DEBUG, "USCHED-RBS1: Entering ");
         CmdResults result = new CmdResults();

         string tempFilePath = CreateTempScriptFile(script);
         if (tempFilePath != null)
         {
            CmdRunner runner = new CmdRunner();
            result = runner.RunSync(tempFilePath, args);
            // The file is deleted whatever the outcome, since RunSync reports failures in its
            // return value rather than throwing.
            DeleteFile(tempFilePath);
         }
         else
         {
            // No file means nothing ran, so only Result is set on the new CmdResults.
            result.Result = false;
         }

         Log.write(LogLevel.DEBUG, "USCHED-RBS2: Exiting with result: " + result.Result);
         return result;
      }

      /// <summary>
      /// GetTempFileName creates an empty .tmp file; changing the extension writes to a new .bat
      /// path, so the .tmp file is deleted. Returns the .bat path, or null if no temp name was
      /// obtained or the write fails.
      /// </summary>
      public static string CreateTempScriptFile(string script)
      {
         string tempFilePath = null;
         try
         {
            tempFilePath = Path.GetTempFileName();
            string tmpFile = tempFilePath;
            tempFilePath = Path.ChangeExtension(tempFilePath, ".bat");
            DeleteFile(tmpFile);

            // AppendAllText creates the .bat file when it does not exist yet.
            File.AppendAllText(tempFilePath, script);
         }
         catch (Exception e)
         {
            Log.write(LogLevel.NORMAL, "USCHED-CTS1: Unable to create temporary file.");
            Log.write(LogLevel.NORMAL, e, "");
            // A failed write may leave a partly written file at the path held at that moment, so
            // it is removed before null is returned.
            if (tempFilePath != null)
            {
               DeleteFile(tempFilePath);
               tempFilePath = null;
            }
         }
         return tempFilePath;
      }

      /// <summary>
      /// File.Delete does not throw for an absent file, so a missing path still returns true. Other
      /// errors are logged and give false.
      /// </summary>
      public static bool DeleteFile(string path)
      {
         bool success = true;
         try
         {
            File.Delete(path);
         }
         catch (System.Exception e)
         {
            success = false;
            Log.write(LogLevel.NORMAL, e, "USCHED-DFE1: ");
         }
         return success;
      }
   }
}
