/*
 * Keeps the OEM configuration element of the task sequence and finds, creates or removes its
 * package child, the element whose name attribute equals Settings.DefaultPackageName. Both methods
 * act only when TaskSequenceErrors is Success, and CreatePackageElement searches before it
 * creates, so repeated calls reuse one child.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Security.Principal;
using Microsoft.Win32;
using Microsoft.ConfigurationManagement.OemDeployment.Properties;
using AdminUI.TaskSequenceEditor;
using Microsoft.ConfigurationManagement.DialogFramework;

namespace Microsoft.ConfigurationManagement.OemDeployment
{
	/// <summary>
	/// Manages the OEM information and the interactions with tasks and the interactions with the tasksequence
	/// </summary>
	public partial class OemTaskSequenceInformation : TaskSequenceInformation
	{
		private bool _reboot = false;
		public XmlElement oemConfigRoot;

		public XmlElement OEMConfigurationRoot
		{
			get
			{
				return oemConfigRoot;
			}
		}

		public void ClearOEMConfiguration()
		{
			if (base.TaskSequenceErrors == LaunchConfigurationError.Success)
			{
				//Remove the OEM options from the OEM tasksequence configuration
				foreach (XmlNode node in oemConfigRoot.ChildNodes)
				{
					// Any element child reached here must carry a name attribute; the match is
					// case-sensitive.
					if ((node.NodeType == XmlNodeType.Element) &&
						(node.Attributes["name"].InnerXml.Equals(Settings.DefaultPackageName)))
					{
						oemConfigRoot.RemoveChild(node);
						// Stopping right after the removal keeps the loop off a child list it has
						// just changed, and removes only the first match.
						break;
					}
				}
			}
		}

		public XmlElement CreatePackageElement()
		{
			if (TaskSequenceErrors != LaunchConfigurationError.Success)
				throw new ApplicationException(Resources.TSA_Error_InvalidEditor);

			if (TaskSequenceDocument != null)
			{
				//attempt to find the OEM options section
				foreach (XmlNode node in oemConfigRoot.ChildNodes)
				{
					if ((node.NodeType == XmlNodeType.Element) &&
						(node.Attributes["name"].InnerXml.Equals(Settings.DefaultPackageName)))
					{
						return (XmlElement)node;
					}
				}
				// The name attribute set next is what the search above matches, so a later call
				// returns this element.
				XmlElement result = TaskSequenceDocument.CreateElement(Settings.DefaultPackageName);
				result.SetAttribute("name", Settings.DefaultPackageName);
				oemConfigRoot.AppendChild(result);
				return result;
			}
			// Without a loaded task sequence document there is nowhere to create the element.
			return null;
		}

	}   //OemTaskSequenceInformation Class
}
