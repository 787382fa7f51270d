/*
 * Generic EventArgs subclasses carry one typed value (Data) or two (Data1, Data2), which are
 * filled through object initializers, as IsWorking does with EventArgs<bool>.
 */
using System;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.Common
{
    public class EventArgs<T> : EventArgs
    {
        public T Data { get; set; }

        public EventArgs()
        {
        }
    }

    public class EventArgs<T, U> : EventArgs
    {
        public T Data1 { get; set; }
        public U Data2 { get; set; }

        public EventArgs()
        {
        }
    }
}
