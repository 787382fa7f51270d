/*
 * Carries a command's success flag together with its standard output and error text.
 */
using System;

namespace Torritix.AMTPlugin.Utils.Scheduler
{
    public class CmdResults
    {
        public bool Result { get; set; }
        public String StandardOutput { get; set; }
        public String StandardError { get; set; }
    }
}
