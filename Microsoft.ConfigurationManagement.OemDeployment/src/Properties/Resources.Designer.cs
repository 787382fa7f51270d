using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace Microsoft.ConfigurationManagement.OemDeployment.Properties
{
	/// <summary>
	/// Strongly typed access to the localized strings and images of the OEM task step
	/// </summary>
	[DebuggerNonUserCode]
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	internal class Resources
	{
		private static ResourceManager resourceMan;
		private static CultureInfo resourceCulture;

		internal Resources()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					ResourceManager manager = new ResourceManager("Microsoft.ConfigurationManagement.OemDeployment.Properties.Resources", typeof(Resources).Assembly);
					resourceMan = manager;
				}
				return resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get { return resourceCulture; }
			set { resourceCulture = value; }
		}

		internal static string ActionCategoryCustomCategory
		{
			get { return ResourceManager.GetString("ActionCategoryCustomCategory", resourceCulture); }
		}

		internal static string DefaultDisplay_ServerDeploymentCustomAction
		{
			get { return ResourceManager.GetString("DefaultDisplay_ServerDeploymentCustomAction", resourceCulture); }
		}

		internal static string Error_MultipleTaskSequencesByThisName
		{
			get { return ResourceManager.GetString("Error_MultipleTaskSequencesByThisName", resourceCulture); }
		}

		internal static string Error_TaskSequenceMatchNotFound
		{
			get { return ResourceManager.GetString("Error_TaskSequenceMatchNotFound", resourceCulture); }
		}

		internal static string Error_TaskSequenceNameNotFound
		{
			get { return ResourceManager.GetString("Error_TaskSequenceNameNotFound", resourceCulture); }
		}

		internal static string ErrorDialog_XmlException
		{
			get { return ResourceManager.GetString("ErrorDialog_XmlException", resourceCulture); }
		}

		internal static string ErrorLog_XmlException
		{
			get { return ResourceManager.GetString("ErrorLog_XmlException", resourceCulture); }
		}

		internal static string FolderBrowserDescription
		{
			get { return ResourceManager.GetString("FolderBrowserDescription", resourceCulture); }
		}

		internal static string HelpButton_Error_HelpFileNotFound
		{
			get { return ResourceManager.GetString("HelpButton_Error_HelpFileNotFound", resourceCulture); }
		}

		internal static string HelpButton_Error_NoHelpFound
		{
			get { return ResourceManager.GetString("HelpButton_Error_NoHelpFound", resourceCulture); }
		}

		internal static string LoadXmlDocument_ConfigXmlKeyNotFound
		{
			get { return ResourceManager.GetString("LoadXmlDocument_ConfigXmlKeyNotFound", resourceCulture); }
		}

		internal static string LoadXmlDocument_ConfigXmlNotFound
		{
			get { return ResourceManager.GetString("LoadXmlDocument_ConfigXmlNotFound", resourceCulture); }
		}

		internal static string LoadXmlDocument_InstallDirKeyNotFound
		{
			get { return ResourceManager.GetString("LoadXmlDocument_InstallDirKeyNotFound", resourceCulture); }
		}

		internal static string LoadXmlDocument_InstallDirNotFound
		{
			get { return ResourceManager.GetString("LoadXmlDocument_InstallDirNotFound", resourceCulture); }
		}

		internal static string LogFileName
		{
			get { return ResourceManager.GetString("LogFileName", resourceCulture); }
		}

		internal static string MergedCustomRebootTaskSequenceNameSuffix
		{
			get { return ResourceManager.GetString("MergedCustomRebootTaskSequenceNameSuffix", resourceCulture); }
		}

		internal static string MergeFinishDialogText
		{
			get { return ResourceManager.GetString("MergeFinishDialogText", resourceCulture); }
		}

		internal static string Notify_RebootActionCreatedNewTaskSequence
		{
			get { return ResourceManager.GetString("Notify_RebootActionCreatedNewTaskSequence", resourceCulture); }
		}

		internal static string Notify_RebootActionCreatedNewTaskSequenceTitle
		{
			get { return ResourceManager.GetString("Notify_RebootActionCreatedNewTaskSequenceTitle", resourceCulture); }
		}

		internal static string Notify_RebootActionIssue
		{
			get { return ResourceManager.GetString("Notify_RebootActionIssue", resourceCulture); }
		}

		internal static string Notify_RebootActionIssueTitle
		{
			get { return ResourceManager.GetString("Notify_RebootActionIssueTitle", resourceCulture); }
		}

		internal static Bitmap OEMLogo
		{
			get
			{
				object logo = ResourceManager.GetObject("OEMLogo", resourceCulture);
				return (Bitmap)logo;
			}
		}

		internal static string OEMName
		{
			get { return ResourceManager.GetString("OEMName", resourceCulture); }
		}

		internal static string OEMShortName
		{
			get { return ResourceManager.GetString("OEMShortName", resourceCulture); }
		}

		internal static string OptionPageTitle
		{
			get { return ResourceManager.GetString("OptionPageTitle", resourceCulture); }
		}

		internal static string PasswordVerifyPrompt
		{
			get { return ResourceManager.GetString("PasswordVerifyPrompt", resourceCulture); }
		}

		internal static string Registry_BaseSCCMKey
		{
			get { return ResourceManager.GetString("Registry_BaseSCCMKey", resourceCulture); }
		}

		internal static string Registry_BaseSCCMKey64bit
		{
			get { return ResourceManager.GetString("Registry_BaseSCCMKey64bit", resourceCulture); }
		}

		internal static string Registry_BaseVendorKey
		{
			get { return ResourceManager.GetString("Registry_BaseVendorKey", resourceCulture); }
		}

		internal static string Registry_DebugLogging
		{
			get { return ResourceManager.GetString("Registry_DebugLogging", resourceCulture); }
		}

		internal static string Registry_DefaultPackageFolder
		{
			get { return ResourceManager.GetString("Registry_DefaultPackageFolder", resourceCulture); }
		}

		internal static string Registry_InstallationDirectory
		{
			get { return ResourceManager.GetString("Registry_InstallationDirectory", resourceCulture); }
		}

		internal static string Registry_RebootTaskSequenceFullTemplate
		{
			get { return ResourceManager.GetString("Registry_RebootTaskSequenceFullTemplate", resourceCulture); }
		}

		internal static string Registry_RebootTaskSequenceMergeTemplate
		{
			get { return ResourceManager.GetString("Registry_RebootTaskSequenceMergeTemplate", resourceCulture); }
		}

		internal static string Registry_XMLConfigurationFile
		{
			get { return ResourceManager.GetString("Registry_XMLConfigurationFile", resourceCulture); }
		}

		internal static string SaveFile_INI_TXT__CFG_XML
		{
			get { return ResourceManager.GetString("SaveFile_INI_TXT__CFG_XML", resourceCulture); }
		}

		internal static string SaveFile_XML
		{
			get { return ResourceManager.GetString("SaveFile_XML", resourceCulture); }
		}

		internal static string SelectDefaultPackage
		{
			get { return ResourceManager.GetString("SelectDefaultPackage", resourceCulture); }
		}

		internal static string ServerDeploymentCustomAction
		{
			get { return ResourceManager.GetString("ServerDeploymentCustomAction", resourceCulture); }
		}

		internal static string Text_DefaultNewTaskSequenceName
		{
			get { return ResourceManager.GetString("Text_DefaultNewTaskSequenceName", resourceCulture); }
		}

		internal static string Text_Unknown
		{
			get { return ResourceManager.GetString("Text_Unknown", resourceCulture); }
		}

		internal static string textBoxFormHeader
		{
			get { return ResourceManager.GetString("textBoxFormHeader", resourceCulture); }
		}

		internal static string textBoxTypeText
		{
			get { return ResourceManager.GetString("textBoxTypeText", resourceCulture); }
		}

		internal static string TextEditor_Notify_SaveFileToPackageTitle
		{
			get { return ResourceManager.GetString("TextEditor_Notify_SaveFileToPackageTitle", resourceCulture); }
		}

		internal static string TextEditor_NotifySaveFileToPackageNotice
		{
			get { return ResourceManager.GetString("TextEditor_NotifySaveFileToPackageNotice", resourceCulture); }
		}

		internal static string TSA_ActionType_Get
		{
			get { return ResourceManager.GetString("TSA_ActionType_Get", resourceCulture); }
		}

		internal static string TSA_ActionType_Set
		{
			get { return ResourceManager.GetString("TSA_ActionType_Set", resourceCulture); }
		}

		internal static string TSA_AddlCmdLineDefaultText
		{
			get { return ResourceManager.GetString("TSA_AddlCmdLineDefaultText", resourceCulture); }
		}

		internal static string TSA_AddNewOemActionText
		{
			get { return ResourceManager.GetString("TSA_AddNewOemActionText", resourceCulture); }
		}

		internal static string TSA_AddNewOemActionTitle
		{
			get { return ResourceManager.GetString("TSA_AddNewOemActionTitle", resourceCulture); }
		}

		internal static string TSA_CommandLine_DefaultText_ConfigurationFileBuiltByEditor
		{
			get { return ResourceManager.GetString("TSA_CommandLine_DefaultText_ConfigurationFileBuiltByEditor", resourceCulture); }
		}

		internal static string TSA_CommandLine_DefaultText_ConfigurationFileCreateSelectionText
		{
			get { return ResourceManager.GetString("TSA_CommandLine_DefaultText_ConfigurationFileCreateSelectionText", resourceCulture); }
		}

		internal static string TSA_CommandLine_DefaultText_ConfigurationFileImportSelectionText
		{
			get { return ResourceManager.GetString("TSA_CommandLine_DefaultText_ConfigurationFileImportSelectionText", resourceCulture); }
		}

		internal static string TSA_CommandLine_DefaultText_EnterCommandLine
		{
			get { return ResourceManager.GetString("TSA_CommandLine_DefaultText_EnterCommandLine", resourceCulture); }
		}

		internal static string TSA_CommandLine_DefaultText_Get
		{
			get { return ResourceManager.GetString("TSA_CommandLine_DefaultText_Get", resourceCulture); }
		}

		internal static string TSA_CommandLine_DefaultText_NoConfigFilesNeeded
		{
			get { return ResourceManager.GetString("TSA_CommandLine_DefaultText_NoConfigFilesNeeded", resourceCulture); }
		}

		internal static string TSA_CommandLine_DefaultText_NoFilesFound
		{
			get { return ResourceManager.GetString("TSA_CommandLine_DefaultText_NoFilesFound", resourceCulture); }
		}

		internal static string TSA_CommandLine_DefaultText_NoOptions
		{
			get { return ResourceManager.GetString("TSA_CommandLine_DefaultText_NoOptions", resourceCulture); }
		}

		internal static string TSA_CommandLine_DefaultText_SampleConfigFileName
		{
			get { return ResourceManager.GetString("TSA_CommandLine_DefaultText_SampleConfigFileName", resourceCulture); }
		}

		internal static string TSA_CommandLine_DefaultText_SelectCommandLine
		{
			get { return ResourceManager.GetString("TSA_CommandLine_DefaultText_SelectCommandLine", resourceCulture); }
		}

		internal static string TSA_CommandLine_Error_InvalidSettingsFile
		{
			get { return ResourceManager.GetString("TSA_CommandLine_Error_InvalidSettingsFile", resourceCulture); }
		}

		internal static string TSA_CommandLine_Label_Default
		{
			get { return ResourceManager.GetString("TSA_CommandLine_Label_Default", resourceCulture); }
		}

		internal static string TSA_CommandLine_Label_Get
		{
			get { return ResourceManager.GetString("TSA_CommandLine_Label_Get", resourceCulture); }
		}

		internal static string TSA_CommandLine_Label_Params
		{
			get { return ResourceManager.GetString("TSA_CommandLine_Label_Params", resourceCulture); }
		}

		internal static string TSA_CommandLine_Label_Set
		{
			get { return ResourceManager.GetString("TSA_CommandLine_Label_Set", resourceCulture); }
		}

		internal static string TSA_Confirm_ChangeTaskStepNameText
		{
			get { return ResourceManager.GetString("TSA_Confirm_ChangeTaskStepNameText", resourceCulture); }
		}

		internal static string TSA_Confirm_ChangeTaskStepNameTitle
		{
			get { return ResourceManager.GetString("TSA_Confirm_ChangeTaskStepNameTitle", resourceCulture); }
		}

		internal static string TSA_Controls_DefaultSelectText
		{
			get { return ResourceManager.GetString("TSA_Controls_DefaultSelectText", resourceCulture); }
		}

		internal static string TSA_DataGrid_Error_BadVarName
		{
			get { return ResourceManager.GetString("TSA_DataGrid_Error_BadVarName", resourceCulture); }
		}

		internal static string TSA_DataGrid_Error_NoVarName
		{
			get { return ResourceManager.GetString("TSA_DataGrid_Error_NoVarName", resourceCulture); }
		}

		internal static string TSA_DataGrid_Error_SelectType
		{
			get { return ResourceManager.GetString("TSA_DataGrid_Error_SelectType", resourceCulture); }
		}

		internal static string TSA_DataGrid_Error_VarExists
		{
			get { return ResourceManager.GetString("TSA_DataGrid_Error_VarExists", resourceCulture); }
		}

		internal static string TSA_Debug_LogFilePrefixName
		{
			get { return ResourceManager.GetString("TSA_Debug_LogFilePrefixName", resourceCulture); }
		}

		internal static string TSA_DefaultTaskSequenceEditorTitle
		{
			get { return ResourceManager.GetString("TSA_DefaultTaskSequenceEditorTitle", resourceCulture); }
		}

		internal static string TSA_Error_ApplyBlank
		{
			get { return ResourceManager.GetString("TSA_Error_ApplyBlank", resourceCulture); }
		}

		internal static string TSA_Error_ApplyNotValid
		{
			get { return ResourceManager.GetString("TSA_Error_ApplyNotValid", resourceCulture); }
		}

		internal static string TSA_Error_CommandLineInvalid
		{
			get { return ResourceManager.GetString("TSA_Error_CommandLineInvalid", resourceCulture); }
		}

		internal static string TSA_Error_ConfigTypeEmpty
		{
			get { return ResourceManager.GetString("TSA_Error_ConfigTypeEmpty", resourceCulture); }
		}

		internal static string TSA_Error_ContentEmpty
		{
			get { return ResourceManager.GetString("TSA_Error_ContentEmpty", resourceCulture); }
		}

		internal static string TSA_Error_FileSaveError
		{
			get { return ResourceManager.GetString("TSA_Error_FileSaveError", resourceCulture); }
		}

		internal static string TSA_Error_InvalidEditor
		{
			get { return ResourceManager.GetString("TSA_Error_InvalidEditor", resourceCulture); }
		}

		internal static string TSA_Error_MergeErrorOccurred
		{
			get { return ResourceManager.GetString("TSA_Error_MergeErrorOccurred", resourceCulture); }
		}

		internal static string TSA_LaunchButton_Text_Create
		{
			get { return ResourceManager.GetString("TSA_LaunchButton_Text_Create", resourceCulture); }
		}

		internal static string TSA_LaunchButton_Text_Default
		{
			get { return ResourceManager.GetString("TSA_LaunchButton_Text_Default", resourceCulture); }
		}

		internal static string TSA_LaunchButton_Text_Import
		{
			get { return ResourceManager.GetString("TSA_LaunchButton_Text_Import", resourceCulture); }
		}

		internal static string TSA_LaunchButton_Text_Launch
		{
			get { return ResourceManager.GetString("TSA_LaunchButton_Text_Launch", resourceCulture); }
		}

		internal static string TSA_LogFileAccount_DefaultText
		{
			get { return ResourceManager.GetString("TSA_LogFileAccount_DefaultText", resourceCulture); }
		}

		internal static string TSA_NetworkPath_InvalidUNCPath
		{
			get { return ResourceManager.GetString("TSA_NetworkPath_InvalidUNCPath", resourceCulture); }
		}

		internal static string TSA_Package_Error_InvalidPackage
		{
			get { return ResourceManager.GetString("TSA_Package_Error_InvalidPackage", resourceCulture); }
		}

		internal static string TSA_Package_Error_PackageEmpty
		{
			get { return ResourceManager.GetString("TSA_Package_Error_PackageEmpty", resourceCulture); }
		}

		internal static string TSA_Package_FileNameEmpty
		{
			get { return ResourceManager.GetString("TSA_Package_FileNameEmpty", resourceCulture); }
		}

		internal static string TSA_Package_SelectPackageText
		{
			get { return ResourceManager.GetString("TSA_Package_SelectPackageText", resourceCulture); }
		}

		internal static string TSA_Package_SelectPackageTextInvalid
		{
			get { return ResourceManager.GetString("TSA_Package_SelectPackageTextInvalid", resourceCulture); }
		}

		internal static string TSA_Password_DefaultText_ConfirmPassword
		{
			get { return ResourceManager.GetString("TSA_Password_DefaultText_ConfirmPassword", resourceCulture); }
		}

		internal static string TSA_PropertyMaxConfigFiles
		{
			get { return ResourceManager.GetString("TSA_PropertyMaxConfigFiles", resourceCulture); }
		}

		internal static string TSA_RetainNetworkFolder_Error_SettingsNotFound
		{
			get { return ResourceManager.GetString("TSA_RetainNetworkFolder_Error_SettingsNotFound", resourceCulture); }
		}

		internal static string TSA_RetainNetworkFolder_Error_SettingsNotFoundPartial
		{
			get { return ResourceManager.GetString("TSA_RetainNetworkFolder_Error_SettingsNotFoundPartial", resourceCulture); }
		}

		internal static string TSA_RetainNetworkFolder_Error_SettingsRebootFound
		{
			get { return ResourceManager.GetString("TSA_RetainNetworkFolder_Error_SettingsRebootFound", resourceCulture); }
		}

		internal static string TSA_Setup_Registry_InstallDirectory
		{
			get { return ResourceManager.GetString("TSA_Setup_Registry_InstallDirectory", resourceCulture); }
		}

		internal static string TSA_Setup_Registry_ManufacturerRegKey
		{
			get { return ResourceManager.GetString("TSA_Setup_Registry_ManufacturerRegKey", resourceCulture); }
		}

		internal static string TSA_Setup_Registry_ManufShortNameRegKey
		{
			get { return ResourceManager.GetString("TSA_Setup_Registry_ManufShortNameRegKey", resourceCulture); }
		}

		internal static string TSA_Setup_Registry_XMLRegKey
		{
			get { return ResourceManager.GetString("TSA_Setup_Registry_XMLRegKey", resourceCulture); }
		}

		internal static string TSA_TabTitle
		{
			get { return ResourceManager.GetString("TSA_TabTitle", resourceCulture); }
		}

		internal static string TSA_Timeout_Error_NumericOutOfRange
		{
			get { return ResourceManager.GetString("TSA_Timeout_Error_NumericOutOfRange", resourceCulture); }
		}

		internal static string TSA_ToolTip_LogFile
		{
			get { return ResourceManager.GetString("TSA_ToolTip_LogFile", resourceCulture); }
		}

		internal static string TSA_ToolTip_SelectDrive
		{
			get { return ResourceManager.GetString("TSA_ToolTip_SelectDrive", resourceCulture); }
		}

		internal static string WmiClassName
		{
			get { return ResourceManager.GetString("WmiClassName", resourceCulture); }
		}
	}
}
