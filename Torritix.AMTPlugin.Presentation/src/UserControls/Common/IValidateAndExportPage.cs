namespace Torritix.AMTPlugin.Presentation.UserControls.Common
{
    /// <summary>
    /// An interface used to define whether an individual report UserControl has a valid state for progressing to the next wizard page
    /// and (via additional method) to extend the IValidatePage interface to allow for exporting a report instance.
    /// Wizard pages for which no report result can be generated (i.e. Part 1) should only implement IValidatePage; others that can generate
    /// a report result should implement IValidateAndExportPage.
    /// </summary>
    public interface IValidateAndExportPage : IValidatePage
    {
        /// <summary>
        /// Intent to export the final result of the report instance delivered by the implementing class.
        /// </summary>
        void Export();
    }
}
