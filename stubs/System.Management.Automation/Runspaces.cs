// Stand-in for Windows PowerShell (System.Management.Automation.Runspaces): a runspace and its
// pipeline, with only the members that the plug-in parts call. Windows PowerShell is a host program
// that is not rebuilt here: invoking a pipeline runs nothing and returns no objects.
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
        /// The one place where the commands of a pipeline would run. No PowerShell engine is here,
        /// so nothing runs and no objects come back.
        /// </summary>
        public Collection<PSObject> Invoke()
        {
            return new Collection<PSObject>();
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
