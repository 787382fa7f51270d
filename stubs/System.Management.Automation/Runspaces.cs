// Stand-in for Windows PowerShell (System.Management.Automation.Runspaces): a runspace and its
// pipeline, with only the members that the plug-in parts call. Windows PowerShell is a host program
// that is not rebuilt here: invoking a pipeline runs nothing and returns no objects, except for a
// Get-WSManInstance enumeration of an Intel AMT device (see WsmanQuery).
using System.Collections.ObjectModel;

namespace System.Management.Automation.Runspaces
{
    public static class RunspaceFactory
    {
        public static Runspace CreateRunspace()
        {
            return new Runspace();
        }
    }

    public class Runspace
    {
        public void Open()
        {
        }

        public void Close()
        {
        }

        public Pipeline CreatePipeline()
        {
            return new Pipeline();
        }
    }

    public class Pipeline
    {
        private readonly CommandCollection commands = new CommandCollection();

        internal Pipeline()
        {
        }

        public CommandCollection Commands
        {
            get { return commands; }
        }

        /// <summary>
        /// The one place where the commands of a pipeline would run. No PowerShell engine is here:
        /// a Get-WSManInstance enumeration is answered from the AMT device stand-in; anything else
        /// runs nothing and gives no objects.
        /// </summary>
        public Collection<PSObject> Invoke()
        {
            Collection<PSObject> output = new Collection<PSObject>();
            foreach (Command command in commands)
            {
                foreach (PSObject item in WsmanQuery.Run(command))
                {
                    output.Add(item);
                }
            }
            return output;
        }
    }

    public class CommandCollection : Collection<Command>
    {
    }

    public class Command
    {
        private readonly CommandParameterCollection parameters = new CommandParameterCollection();

        public Command(string command, bool isScript)
        {
            CommandText = command;
            IsScript = isScript;
        }

        public string CommandText { get; private set; }

        public bool IsScript { get; private set; }

        public CommandParameterCollection Parameters
        {
            get { return parameters; }
        }
    }

    public class CommandParameterCollection : Collection<CommandParameter>
    {
    }

    /// <summary>A null name makes the value a positional argument ($args in a script).</summary>
    public class CommandParameter
    {
        public CommandParameter(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }
    }
}
