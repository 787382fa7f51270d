/*
 * Shows this machine's fully qualified name in the FQDN text box, built once at construction.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Net.NetworkInformation;
using System.Net;


namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for BuildCertificate.xaml
    /// </summary>
    public partial class BuildCertificate : UserControl
    {
        public BuildCertificate()
        {
            InitializeComponent();
            String domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            String hostName = Dns.GetHostName();
            String fqdn="";
            // Host pc1 with domain corp.local gives pc1.corp.local, and an empty domain counts as
            // contained, so the bare host name is used.
            if (!hostName.Contains(domainName))
            {
                fqdn = hostName + "." + domainName;
            }
            else {
                fqdn = hostName;
            }
            this.FQDN.Text = fqdn;
        }


    }
}
