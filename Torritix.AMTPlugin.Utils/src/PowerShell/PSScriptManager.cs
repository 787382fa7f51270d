/*
 * Runs PowerShell script text in a fresh local runspace with positional arguments, and reads
 * properties back from the objects it returns. runScriptFromFile only loads the text and hands it
 * to runScript. The two property helpers work on items of the returned collection. Each call opens
 * and closes its own runspace, so no state carries over between scripts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Utils.PowerShell
{
    public static class PSScriptManager
    {
        /// <summary>
        /// These mirror the $success and $unresponsive codes that the shutdown and reboot scripts
        /// in Scripts return.
        /// </summary>
        public static int PSSCRIPT_SUCCESS = 0;
        public static int PSSCRIPT_UNRESPONSIVE = -1;
        public static int PSSCRIPT_ERROR = -2;

        /// <summary>
        /// Returns null on any failure, including a null argument collection. A successful run
        /// returns the pipeline output, which may be empty, so null alone marks an error.
        /// </summary>
        public static ICollection<PSObject> runScript(string script, ICollection<object> arguments)
        {
            ICollection<PSObject> results = null;
            Runspace runspace = RunspaceFactory.CreateRunspace();
            try
            {
                runspace.Open();
                // The second argument marks the text as a script block rather than a command name.
                Command command = new Command(script, true);

                foreach (object argument in arguments)
                {
                    // A null name makes each parameter positional, so the script sees the values
                    // in $args in the order the collection enumerates them.
                    command.Parameters.Add(new CommandParameter(null, argument));
                }

                Pipeline pipeline = runspace.CreatePipeline();
                pipeline.Commands.Add(command);
                results = pipeline.Invoke();

            }
            catch (Exception e)
            {
                Log.write(LogLevel.NORMAL, "UPOWSH-RST1: Error executing script: \r\n" + script);
                if (runspace == null)
                {
                    Log.write(LogLevel.NORMAL, "UPOWSH-RST2: Runspace is null");
                }
                Log.write(LogLevel.NORMAL, e, "UPOWSH-RST3");
            }
            finally
            {
                // Close is guarded so that a failure there cannot replace the result or the error
                // already caught.
                try
                {
                    runspace.Close();
                }
                catch
                {
                    Log.write(LogLevel.DEBUG, "UPOWSH-RST4: Run space failed to close");
                }
            }
            return results;
        }

        public static ICollection<PSObject> runScriptFromFile(string scriptPath, ICollection<object> arguments)
        {
            string script = null;
            try
            {
                script = File.ReadAllText(scriptPath);
            }
            catch (Exception e)
            {
                Log.write(LogLevel.NORMAL, "UPOWSH-RFF1: Error reading script file: " + scriptPath);
                Log.write(LogLevel.NORMAL, e, "");
                return null;
            }
            return runScript(script, arguments);
        }

        /// <summary>
        /// Add throws ArgumentException if two properties share a name.
        /// </summary>
        public static IDictionary<string, object> getPSObjectProperties(PSObject psObject)
        {
            IDictionary<string, object> dictionary = new Dictionary<string, object>();

            PSMemberInfoCollection<PSPropertyInfo> properties = psObject.Properties;
            foreach (PSPropertyInfo property in properties)
            {
                dictionary.Add(property.Name, property.Value);
            }

            return dictionary;
        }

        /// <summary>
        /// Matching is exact and case-sensitive, and the first match wins. Null comes back both
        /// when no property matches and when the matching property's value is null.
        /// </summary>
        public static object getPSObjectProperty(PSObject psObject, string propertyName)
        {
            foreach (PSPropertyInfo property in psObject.Properties)
            {
                if (property.Name == propertyName)
                {
                    return property.Value;
                }
            }

            return null;
        }
    }
}
