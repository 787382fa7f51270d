using System;
using System.Collections.Generic;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using System.IO;

namespace Torritix.SccmPlugin.AMTPlugin.Utils.PowerShell
{
    public static class PSScriptManager
    {
        /// <summary>
        /// Successful return value
        /// </summary>
        public static int PSSCRIPT_SUCCESS = 0;

        /// <summary>
        /// Unavailable return value
        /// </summary>
        public static int PSSCRIPT_UNRESPONSIVE = -1;

        /// <summary>
        /// General error return value
        /// </summary>
        public static int PSSCRIPT_ERROR = -2;

        /// <summary>
        /// Run given script.
        /// </summary>
        /// <param name="script">PowerShell script to execute.</param>
        /// <param name="arguments">Arguments to be passed into script.</param>
        /// <returns>Results of running script.</returns>
        public static ICollection<PSObject> runScript(string script, ICollection<object> arguments)
        {
            ICollection<PSObject> results = null;

            // Create empty runspace
            Runspace runSpace = RunspaceFactory.CreateRunspace();

            try
            {
                // Open runspace
                runSpace.Open();

                // Construct command from given script
                Command command = new Command(script, true);

                // Build collection of parameters, to be passed into command
                foreach (object parameter in arguments)
                {
                    command.Parameters.Add(new CommandParameter(null, parameter));
                }

                // Create a pipeline that can be used to invoke the Command
                {
                    var invoker = runSpace.CreatePipeline();

                    // Add the Command to the Pipeline
                    invoker.Commands.Add(command);
                    
                    // Invoke and save results
                    results = invoker.Invoke();
                }
            }
            catch (Exception ex)
            {
                // Ignorable, but good to log
                Log.write(LogLevel.NORMAL, "Error executing script: \r\n" + script);
                if (null == runSpace)
                {
                    Log.write(LogLevel.NORMAL, "Runspace is null");
                }
                Log.write(LogLevel.NORMAL, ex);
            }
            finally
            {
                // Close runspace
                try { runSpace.Close(); }
                catch { /* Ignore failure to close runspace */ }
            }

            return results;
        }

        /// <summary>
        /// Run given script file.
        /// </summary>
        /// <param name="scriptPath">Path to PowerShell script file to execute.</param>
        /// <param name="arguments">Arguments to be passed into script.</param>
        /// <returns>Results of running script file.</returns>
        public static ICollection<PSObject> runScriptFromFile(string scriptPath, ICollection<object> arguments)
        {
            // Read script
            string script = null;
            try
            {
                script = File.ReadAllText(scriptPath);
            }
            catch (Exception ex)
            {
                Log.write(LogLevel.NORMAL, "Error reading script file: " + scriptPath);
                Log.write(LogLevel.NORMAL, ex);
                return null;
            }

            // Execute script and return results
            return (runScript(script, arguments));
        }

        /// <summary>
        /// Retrieves the collection of properties contained in a given PowerShell object.
        /// </summary>
        /// <param name="psObject">PowerShell object.</param>
        /// <returns>Directory of property names and property objects.</returns>
        public static IDictionary<string, object> getPSObjectProperties(PSObject psObject)
        {
            IDictionary<string, object> properties = new Dictionary<string, object>();
            var memInfo = psObject.Properties;
            foreach (PSPropertyInfo property in memInfo)
            {
                properties.Add(property.Name, property.Value);
            }
            return properties;
        }

        /// <summary>
        /// Retrieves a given property from a given PowerShell object.
        /// </summary>
        /// <param name="psObject">PowerShell object.</param>
        /// <param name="propertyName">Property name to retrieve.</param>
        /// <returns>The value of the given property.</returns>
        public static object getPSObjectProperty(PSObject psObject, string propertyName)
        {
            var memInfo = psObject.Properties;
            foreach (PSPropertyInfo property in memInfo)
            {
                if (property.Name == propertyName)
                    return property.Value;
            }
            return null;
        }
    }
}
