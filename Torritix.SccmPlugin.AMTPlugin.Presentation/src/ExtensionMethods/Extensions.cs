/*
 * General extension helpers for the presentation layer: nullable date checks, membership and range
 * tests, string formatting, bulk adds, emptiness checks and two forms of string-to-enum
 * conversion.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.ExtensionMethods
{
    public static class Extensions
    {
        /// <summary>
        /// A null value and DateTime.MinValue (zero ticks) both count as undefined.
        /// </summary>
        public static bool IsUndefined(this DateTime? dateTime)
        {
            return !dateTime.HasValue || dateTime.Value.Ticks == 0;
        }

        /// <summary>
        /// Throws for a null source; otherwise returns whether any list element equals it, e.g.
        /// 3.In(1, 2, 3) is true.
        /// </summary>
        public static bool In<T>(this T source, params T[] list)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return list.Contains(source);
        }

        public static string Fmt(this string s, params object[] args)
        {
            return String.Format(s, args);
        }

        /// <summary>
        /// The lower bound is inclusive and the upper bound exclusive: 1.Between(1, 5) is true,
        /// 5.Between(1, 5) is false.
        /// </summary>
        public static bool Between<T>(this T actual, T lower, T upper)
            where T : IComparable<T>
        {
            return actual.CompareTo(lower) >= 0 && actual.CompareTo(upper) < 0;
        }

        //multiple Add to IList
        public static void AddRange<T, S>(this ICollection<T> list, params S[] values) where S : T
        {
            // Adds each value in order through ICollection.Add, so duplicates stay if the
            // collection allows them.
            foreach (S value in values)
            {
                list.Add(value);
            }
        }

        public static bool IsEmpty<T>(this IEnumerable<T> source)
        {
            return !source.Any();
        }

        /// <summary>
        /// The enum instance is ignored and only T matters. Spaces become underscores, so "Power
        /// On" matches a member named Power_On; an exact name is tried before a case-insensitive
        /// scan of all names, and with no match result is default(T) and false is returned.
        /// </summary>
        public static bool TryParse<T>(this Enum theEnum, string strType,out T result)
        {
            string str = strType.Replace(' ', '_');
            if (Enum.IsDefined(typeof(T), str))
            {
                result = (T)Enum.Parse(typeof(T), str, true);

                return true;
            }
            else
            {
                foreach (string value in Enum.GetNames(typeof(T)))
                {
                    if (value.Equals(str, StringComparison.OrdinalIgnoreCase))
                    {
                        result = (T)Enum.Parse(typeof(T), value);
                        return true;
                    }
                }
            }

            result = default(T);
            return false;
        }

        /// <summary>
        /// Converts the specified string to its enumerated value. Includes support for flagged enumerations.
        /// </summary>
        /// <typeparam name="T">The enumerated type.</typeparam>
        /// <param name="value">The value to convert.</param>
        /// <param name="ignoreCase">if set to <see langword="true"/> [ignore case].</param>
        /// <returns>An enumerated representation of the string.</returns>
        /// <exception cref="ArgumentNullException">When the <paramref name="value"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentException">When the <paramref name="value"/> is empty.</exception>
        public static T EnumParse<T>(this string value, bool ignoreCase)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            // Trimming comes before the empty check, so a whitespace-only string is rejected as
            // empty.
            value = value.Trim();
            if (value.Length == 0)
            {
                throw new ArgumentException(
                    "Must specify valid information for parsing in the string.",
                    "value");
            }
            Type t = typeof(T);
            if (!t.IsEnum)
            {
                throw new ArgumentException("Type provided must be an Enum.", "T");
            }
            // Enum.Parse also accepts comma-separated names for flag enums and numeric strings,
            // and throws when nothing matches.
            T enumType = (T)Enum.Parse(t, value, ignoreCase);
            return enumType;
        }
    }
}
