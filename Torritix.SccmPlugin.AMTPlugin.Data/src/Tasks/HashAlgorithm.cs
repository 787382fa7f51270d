/*
 * Lists hash algorithms by number; an unset value means Unknown.
 */
namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    public enum HashAlgorithm
    {
        Unknown = 0,
        SHA1 = 1,
        SHA256 = 2,
        SHA384 = 3
    }
}
