using System;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    public enum Persistence
    {
        Undefined = 0,

        /// <summary>
        /// The BIOS Attribute will only be changed once.  After the operation is completed, subsequent changes to
        /// the attribute will succeed, but will not be reverted.
        /// </summary>
        OneTime = 1,

        /// <summary>
        /// The BIOS Attribute will be continually altered until changed by the customer through other means.
        /// </summary>
        Permanent = 2,

        // second name used by callers
        NONE = Undefined
    }
}
