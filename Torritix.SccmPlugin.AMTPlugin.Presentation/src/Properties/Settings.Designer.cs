/*
 * The plug-in screens' application settings (the texts of their messages, the report titles and
 * template folder, the help address), read as Settings.Default.X and never written. Their values are
 * the defaults below; an exe.config may override them (section applicationSettings).
 */
namespace Torritix.SccmPlugin.AMTPlugin.Presentation.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-- Select --")]
        public string CBoxSel
        {
            get { return ((string)(this["CBoxSel"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-- Select a condition --")]
        public string CBoxSelCond
        {
            get { return ((string)(this["CBoxSelCond"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-- Select a search parameter --")]
        public string CBoxSelSrchParam
        {
            get { return ((string)(this["CBoxSelSrchParam"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Cfg_UseDiscreteXML
        {
            get { return ((bool)(this["Cfg_UseDiscreteXML"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Certificate {0}")]
        public string Default_CertName
        {
            get { return ((string)(this["Default_CertName"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Select the USB drive to write the provisioning key to.")]
        public string Dlg_USBDrive
        {
            get { return ((string)(this["Dlg_USBDrive"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The new password is not a strong password: use 8 to 32 characters with an upper-case letter, a lower-case letter, a digit and a special character.")]
        public string Err_AMTStrongPW
        {
            get { return ((string)(this["Err_AMTStrongPW"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The administrator passwords do not match.")]
        public string Err_AdminPwdsNoMatch
        {
            get { return ((string)(this["Err_AdminPwdsNoMatch"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The provisioning key could not be written.")]
        public string Err_CertExportFail
        {
            get { return ((string)(this["Err_CertExportFail"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Choose the file system of the USB drive.")]
        public string Err_ChooseFS
        {
            get { return ((string)(this["Err_ChooseFS"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Choose a hash algorithm.")]
        public string Err_ChooseHash
        {
            get { return ((string)(this["Err_ChooseHash"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Choose a setup file version.")]
        public string Err_ChooseVersion
        {
            get { return ((string)(this["Err_ChooseVersion"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The database settings or the passwords could not be saved.")]
        public string Err_CouldNotSaveDBOrPasswords
        {
            get { return ((string)(this["Err_CouldNotSaveDBOrPasswords"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Critical error")]
        public string Err_CriticalErrorCaption
        {
            get { return ((string)(this["Err_CriticalErrorCaption"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Choose a certificate file.")]
        public string Err_DefineCert
        {
            get { return ((string)(this["Err_DefineCert"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The report could not be retrieved.")]
        public string Err_GetRpt
        {
            get { return ((string)(this["Err_GetRpt"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Enter the management engine password.")]
        public string Err_MgmtEnginePassword
        {
            get { return ((string)(this["Err_MgmtEnginePassword"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Enter the management engine user name.")]
        public string Err_MgmtEngineUsername
        {
            get { return ((string)(this["Err_MgmtEngineUsername"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The administrator password minimum length must not exceed the maximum.")]
        public string Err_MinAdminLTMax
        {
            get { return ((string)(this["Err_MinAdminLTMax"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The system password minimum length must not exceed the maximum.")]
        public string Err_MinSystemLTMax
        {
            get { return ((string)(this["Err_MinSystemLTMax"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Enter the administrator password.")]
        public string Err_NoAdminPwd
        {
            get { return ((string)(this["Err_NoAdminPwd"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The task could not be canceled.")]
        public string Err_NoCnclTsk
        {
            get { return ((string)(this["Err_NoCnclTsk"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Enter the current password.")]
        public string Err_NoCurrentPW
        {
            get { return ((string)(this["Err_NoCurrentPW"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Choose a date.")]
        public string Err_NoDate
        {
            get { return ((string)(this["Err_NoDate"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Enter a description.")]
        public string Err_NoDesc
        {
            get { return ((string)(this["Err_NoDesc"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Enter the log folder.")]
        public string Err_NoLoc
        {
            get { return ((string)(this["Err_NoLoc"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Enter the new password.")]
        public string Err_NoNewPW
        {
            get { return ((string)(this["Err_NoNewPW"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Choose a power command.")]
        public string Err_NoPwrCmd
        {
            get { return ((string)(this["Err_NoPwrCmd"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Choose a power package.")]
        public string Err_NoPwrPckg
        {
            get { return ((string)(this["Err_NoPwrPckg"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The task could not be run again.")]
        public string Err_NoReRun
        {
            get { return ((string)(this["Err_NoReRun"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The drive chosen is not a removable drive.")]
        public string Err_NoRemDsk
        {
            get { return ((string)(this["Err_NoRemDsk"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Select at least one client.")]
        public string Err_NoSelClients
        {
            get { return ((string)(this["Err_NoSelClients"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Enter the system password.")]
        public string Err_NoSysPwd
        {
            get { return ((string)(this["Err_NoSysPwd"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Choose a USB drive.")]
        public string Err_NoUSBDrive
        {
            get { return ((string)(this["Err_NoUSBDrive"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The password length is outside the range set.")]
        public string Err_PWLength
        {
            get { return ((string)(this["Err_PWLength"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Please make a selection.")]
        public string Err_PleaseMakeSel
        {
            get { return ((string)(this["Err_PleaseMakeSel"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The program settings could not be loaded.")]
        public string Err_ProgramSettings
        {
            get { return ((string)(this["Err_ProgramSettings"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The password must have 4 to 32 characters.")]
        public string Err_PwAbsoluteMinMax
        {
            get { return ((string)(this["Err_PwAbsoluteMinMax"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The passwords do not match.")]
        public string Err_PwdsNoMatch
        {
            get { return ((string)(this["Err_PwdsNoMatch"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The report could not be shown.")]
        public string Err_Rpt
        {
            get { return ((string)(this["Err_Rpt"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The SQL Server could not be reached.")]
        public string Err_SQLConnection
        {
            get { return ((string)(this["Err_SQLConnection"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Choose a database.")]
        public string Err_SQLDatabase
        {
            get { return ((string)(this["Err_SQLDatabase"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Enter the SQL Server password.")]
        public string Err_SQLPassword
        {
            get { return ((string)(this["Err_SQLPassword"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Choose a SQL Server.")]
        public string Err_SQLServer
        {
            get { return ((string)(this["Err_SQLServer"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The database was not found on the SQL Server.")]
        public string Err_SQLServerDBNotFound
        {
            get { return ((string)(this["Err_SQLServerDBNotFound"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Enter the SQL Server user name.")]
        public string Err_SQLUsername
        {
            get { return ((string)(this["Err_SQLUsername"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The date and time chosen have passed.")]
        public string Err_StaleDate
        {
            get { return ((string)(this["Err_StaleDate"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The system passwords do not match.")]
        public string Err_SysPwdsNoMatch
        {
            get { return ((string)(this["Err_SysPwdsNoMatch"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The task could not be saved.")]
        public string Err_TaskFail
        {
            get { return ((string)(this["Err_TaskFail"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The task list could not be loaded.")]
        public string Err_TaskLoad
        {
            get { return ((string)(this["Err_TaskLoad"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Enter the Windows management user name.")]
        public string Err_WindowMgmtUsername
        {
            get { return ((string)(this["Err_WindowMgmtUsername"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Enter the Windows management domain.")]
        public string Err_WindowsMgmtDomain
        {
            get { return ((string)(this["Err_WindowsMgmtDomain"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Enter the Windows management password.")]
        public string Err_WindowsMgmtPassword
        {
            get { return ((string)(this["Err_WindowsMgmtPassword"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Task results - {0}")]
        public string Export_TaskView
        {
            get { return ((string)(this["Export_TaskView"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Certificate files (*.cer)|*.cer|All files (*.*)|*.*")]
        public string Filter_CertificateFiles
        {
            get { return ((string)(this["Filter_CertificateFiles"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost/AMTPlugin/help/")]
        public string HelpURL
        {
            get { return ((string)(this["HelpURL"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Clear")]
        public string Msg_Clear
        {
            get { return ((string)(this["Msg_Clear"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Cloning the task...")]
        public string Msg_CloneTask
        {
            get { return ((string)(this["Msg_CloneTask"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Contact your administrator.")]
        public string Msg_CntAdmin
        {
            get { return ((string)(this["Msg_CntAdmin"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Creating the task...")]
        public string Msg_CreateTask
        {
            get { return ((string)(this["Msg_CreateTask"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Current format of the USB drive: {0}")]
        public string Msg_CurrentUSBDrive
        {
            get { return ((string)(this["Msg_CurrentUSBDrive"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("unknown")]
        public string Msg_CurrentUSBDriveUnknown
        {
            get { return ((string)(this["Msg_CurrentUSBDriveUnknown"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Multiple")]
        public string Msg_Multiple
        {
            get { return ((string)(this["Msg_Multiple"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No")]
        public string Msg_NO
        {
            get { return ((string)(this["Msg_NO"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Select a certificate file")]
        public string Msg_SelCertFile
        {
            get { return ((string)(this["Msg_SelCertFile"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Updating the task...")]
        public string Msg_UpdateTask
        {
            get { return ((string)(this["Msg_UpdateTask"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Yes")]
        public string Msg_YES
        {
            get { return ((string)(this["Msg_YES"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Reports\\Templates\\")]
        public string Rpt_BaseTemplatePath
        {
            get { return ((string)(this["Rpt_BaseTemplatePath"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The task was created.")]
        public string SuccessTask
        {
            get { return ((string)(this["SuccessTask"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The task was cloned.")]
        public string Success_CloneTask
        {
            get { return ((string)(this["Success_CloneTask"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The task was updated.")]
        public string Success_UpdateTask
        {
            get { return ((string)(this["Success_UpdateTask"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Battery Health Report")]
        public string Title_BattHlthRpt
        {
            get { return ((string)(this["Title_BattHlthRpt"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Hardware Inventory Report")]
        public string Title_HardInvRpt
        {
            get { return ((string)(this["Title_HardInvRpt"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Intel Manageability Report")]
        public string Title_IntelMngRpt
        {
            get { return ((string)(this["Title_IntelMngRpt"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Provisioning Report")]
        public string Title_ProvRpt
        {
            get { return ((string)(this["Title_ProvRpt"])); }
        }
    }
}
