// Stand-in for Windows PowerShell: namespaces that the parts name in using directives and use
// nothing from (007 TaskExecutor.3: System.Management.Automation.Remoting; 022 WsmanConfig:
// Microsoft.PowerShell). A using directive needs its namespace to hold a type, so each holds the
// one type that its name stands for.
namespace System.Management.Automation.Remoting
{
    /// <summary>A remote command (invoke-command -computername) could not reach its computer.</summary>
    public class PSRemotingTransportException : Exception
    {
        public PSRemotingTransportException(string message) : base(message)
        {
        }
    }
}

namespace Microsoft.PowerShell
{
    /// <summary>The script execution policy; 022's installer sets AllSigned in the registry.</summary>
    public enum ExecutionPolicy
    {
        AllSigned
    }
}
