namespace Torritix.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// User Consent Values
    /// </summary>
    public enum UserConsent
    {
        /// <summary>
        /// No Consent Required
        /// </summary>
        None = 0,

        /// <summary>
        /// User Consent Required for KVM Only
        /// </summary>
        KVM = 1,

        /// <summary>
        /// User Consent Required for Every Remote Session
        /// </summary>
        All = 2
    }
}
