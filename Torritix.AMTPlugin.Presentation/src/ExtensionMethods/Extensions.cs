using System;
using System.Linq;

namespace Torritix.AMTPlugin.Presentation.ExtensionMethods
{
    /// <summary>
    /// Behavior for certain extension methods
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// returns true if datetime is undefined(0)
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static bool IsUndefined(this DateTime? dateTime)
        {
            // Null and DateTime.MinValue both count as undefined, since both have zero ticks.
            return dateTime.GetValueOrDefault().Ticks == 0;
        }

        /// <summary>
        /// Determines if a value is one of the values provided
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public static bool In<T> (this T source, params T[] list)
        {
            // Only reference or nullable values can be null here; a value type never throws.
            if(null == source) 
                throw new ArgumentNullException("source");
            
            // Uses the default equality comparer; an empty list always gives false.
            return list.Contains(source);
        }

        /// <summary>
        /// Convert the string to an enumeration of given type
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <param name="ignoreCase"></param>
        /// <returns></returns>
        public static T EnumParse<T>(this string value, bool ignoreCase)
        {
            if (value == null) throw new ArgumentNullException("value");

            // Surrounding spaces are trimmed, so " Red " parses as Red.
            value = value.Trim();

            if (value.Length == 0) throw new ArgumentException("Must specify valid information for parsing in the string.", "value");

            Type t = typeof(T);
            if (!t.IsEnum) throw new ArgumentException("Type provided must be an Enum.", "T");

            // Enum.Parse throws for a name that is not defined, and also accepts numeric strings.
            T ret = (T)Enum.Parse(t, value, ignoreCase);
            return ret;
        }

        /// <summary>
        /// Provides a string format expansion, when applied to strings
        /// </summary>
        /// <param name="s"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static string Fmt (this string s, params object[] args)
        {
            return string.Format (s, args);
        }

        /// <summary>
        /// Determines if target value is between the lower and upper bounds, inclusive of the lower bound,
        /// but exclusive on the upper bound
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="actual"></param>
        /// <param name="lower"></param>
        /// <param name="upper"></param>
        /// <returns></returns>
        public static bool Between<T> (this T actual, T lower, T upper) where T : IComparable<T>
        {
            // The upper bound is excluded: 5.Between(1, 5) is false while 1.Between(1, 5) is true.
            return actual.CompareTo (lower) >= 0 && actual.CompareTo (upper) < 0;
        }

        /// <summary>
        /// Performs an Add for each item in the supplied list of values (i.e. dog, "cat", 100)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="S"></typeparam>
        /// <param name="list"></param>
        /// <param name="values"></param>
        public static void AddRange<T, S> (this System.Collections.Generic.ICollection<T> list,
            params S[] values) where S : T
        {
            foreach (S value in values)
            {
                list.Add (value);
            }
        }

        /// <summary>
        /// returns true if the source is or only contains empty collections
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static bool IsEmpty<T> (this System.Collections.Generic.IEnumerable<T> source)
        {
            // Any stops at the first element, so this does not walk the whole sequence.
            return !source.Any ();
        }

        /// <summary>
        /// Tries to convert the string to an enumeration value of the given type,
        /// spaces are treated as underscores and the case is ignored
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="theEnum"></param>
        /// <param name="strType"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool TryParse<T>(this Enum theEnum, string strType, out T result)
        {
            // Spaces become underscores so "Power Off" matches a member named Power_Off.
            string enumName = strType.Replace(' ', '_');
            // IsDefined is case sensitive; the loop below handles names that differ only in case.
            if (Enum.IsDefined(typeof(T), enumName))
            {
                result = (T)Enum.Parse(typeof(T), enumName, true);
                return true;
            }

            foreach (string name in Enum.GetNames(typeof(T)))
            {
                if (name.Equals(enumName, StringComparison.OrdinalIgnoreCase))
                {
                    result = (T)Enum.Parse(typeof(T), name);
                    return true;
                }
            }

            result = default(T);
            return false;
        }
    }
}
