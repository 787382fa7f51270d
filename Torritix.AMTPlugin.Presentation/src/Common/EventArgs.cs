using System;

namespace Torritix.AMTPlugin.Presentation.Common
{
    /// <summary>
    /// Generic EventArg type with 1 types
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class EventArgs<T> : EventArgs
    {
        /// <summary>
        /// Carries one value to handlers without needing a new EventArgs class.
        /// </summary>
        public T Data { get; set; }
    }

    /// <summary>
    /// Generic EventArg type with 2 types
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="U"></typeparam>
    public class EventArgs<T, U> : EventArgs
    {
        /// <summary>
        /// Carries two values of possibly different types.
        /// </summary>
        public T Data1 { get; set; }

        public U Data2 { get; set; }
    }

}
