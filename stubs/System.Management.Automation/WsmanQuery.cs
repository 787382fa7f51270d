// Stand-in for Windows PowerShell: the one command a pipeline answers here, Get-WSManInstance
// -Enumerate, as the plug-ins' scripts run it against an Intel AMT device. The script names the
// computer ('https://' + $address + ..., or -ComputerName $address) and the credential
// (PSCredential -ArgumentList $username, $password); those variables take the script's positional
// arguments ($args[n]) that they are assigned from. The instances come from that computer's data in
// the AMT device stand-in (stubs/AmtDevice): one object each, its properties named as the
// instance's, a repeated property as an array. A computer that does not answer or refuses the
// login gives no objects (the cmdlet's error goes to the error stream, which no caller reads).
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation.Runspaces;
using System.Text.RegularExpressions;
using System.Xml;
using AmtDevice;

namespace System.Management.Automation
{
    internal static class WsmanQuery
    {
        private static readonly Regex EnumerateCall = new Regex(
            @"Get-WSManInstance\b[^\r\n]*?-Enumerate\s+(?:-ResourceURI\s+)?(?<uri>[^\s)`]+)", RegexOptions.IgnoreCase);
        private static readonly Regex ArgumentAssignment = new Regex(
            @"^\s*\$(?<name>\w+)\s*=[^\r\n]*?\$args\[(?<index>\d+)\]", RegexOptions.Multiline | RegexOptions.IgnoreCase);
        private static readonly Regex Computer = new Regex(
            @"'https?://'\s*\+\s*\$(?<name>\w+)|-ComputerName\s+\$(?<name>\w+)", RegexOptions.IgnoreCase);
        private static readonly Regex Credential = new Regex(
            @"PSCredential\s+-ArgumentList\s+\$(?<user>\w+)\s*,\s*\$(?<password>\w+)", RegexOptions.IgnoreCase);

        /// <summary>The objects the command writes: instances for a Get-WSManInstance enumeration, else none.</summary>
        internal static IList<PSObject> Run(Command command)
        {
            List<PSObject> output = new List<PSObject>();
            Match call = command.IsScript ? EnumerateCall.Match(command.CommandText) : Match.Empty;
            if (!call.Success)
            {
                return output;
            }

            List<object> args = command.Parameters.Where(p => p.Name == null).Select(p => p.Value).ToList();
            Dictionary<string, string> variables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (Match assignment in ArgumentAssignment.Matches(command.CommandText))
            {
                int index = int.Parse(assignment.Groups["index"].Value);
                variables[assignment.Groups["name"].Value] = index < args.Count ? Convert.ToString(args[index]) : null;
            }
            Match credential = Credential.Match(command.CommandText);
            Func<string, string> value = name =>
            {
                string text;
                return name != null && variables.TryGetValue(name, out text) ? text : null;
            };

            Device device;
            try
            {
                device = DeviceStore.Connect(value(Computer.Match(command.CommandText).Groups["name"].Value),
                    value(credential.Success ? credential.Groups["user"].Value : null),
                    value(credential.Success ? credential.Groups["password"].Value : null));
            }
            catch (DeviceException)
            {
                return output;
            }

            foreach (CimInstance instance in device.Enumerate(call.Groups["uri"].Value))
            {
                XmlDocument xml = new XmlDocument();
                xml.LoadXml(WsmanXml.Instance(instance));
                PSObject item = new PSObject(xml.DocumentElement);
                foreach (IGrouping<string, CimProperty> property in instance.Properties.GroupBy(p => p.Name))
                {
                    object[] values = property.Select(p => (object)(p.Text ?? p.Target.Ref().ToEprXml())).ToArray();
                    item.Properties.Add(new PSNoteProperty(property.Key, values.Length == 1 ? values[0] : values));
                }
                output.Add(item);
            }
            return output;
        }
    }
}
