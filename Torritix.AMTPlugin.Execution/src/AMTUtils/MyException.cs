/*
 * WSManException subtype with a private constructor, so only its own code can create one;
 * MyHResult exposes the protected HResult publicly.
 */
using System;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Execution.AMTUtils
{
    public class MyException : Intel.Manageability.WSManagement.WSManException 
    {
        private MyException(string msg) : base(msg)
        { 
        
        }

        public Int32 MyHResult
        {
            get
            {
                return HResult;
            }
        }
    }

}
