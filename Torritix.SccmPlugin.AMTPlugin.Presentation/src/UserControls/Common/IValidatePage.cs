namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common
{    
    /// <summary>
    /// An interface used to define whether an individual report UserControl has a valid state for progressing to the next wizard page.
    /// Wizard pages for which no report result can be generated (i.e. Part 1) should only implement this interface; others that can generate
    /// a report result should implement IValidateAndExportPage
    /// </summary>
    public interface IValidatePage
    {
        /// <summary>
        /// Helper method to validate the fields of user-entered data and advance the Report wizard.
        /// </summary>
        bool Validate();
    }
}
