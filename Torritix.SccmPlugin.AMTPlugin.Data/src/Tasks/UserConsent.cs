/*
 * Lists user consent levels; None is zero, the default value.
 */
namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    public enum UserConsent
    {
        None = 0,
        KVM = 1,
        All = 2
    }
}
