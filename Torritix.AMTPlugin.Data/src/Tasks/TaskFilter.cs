using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// A meta object encapsulating a group of filters to be applied to an SQL query
    /// </summary>
    public class TaskFilter
    {
        /// <summary>
        /// The group of filters to be applied to an SQL query
        /// </summary>
        public IDictionary<FilterType, Object> Filter { get; set; }

        /// <summary>
        /// Constructs a default TaskFilter object
        /// </summary>
        public TaskFilter()
        {
            // The dictionary is created up front so AddFilter and ToString never meet a null
            // Filter unless a caller assigns one.
            Filter = new Dictionary<FilterType, Object>();
        }

        /// <summary>
        /// Constructs TaskFilter initializing the filter with the first filter in the group
        /// </summary>
        /// <param name="filterType">
        /// The criterion for filtering
        /// </param>
        /// <param name="filterValue">
        /// The value for filtering
        /// </param>
        /// <pre>
        /// filterType IS IN FilterType
        /// </pre>
        public TaskFilter(FilterType filterType, Object filterValue)
        {
            Filter = new Dictionary<FilterType, Object>();
            // Each FilterType may appear only once; adding the same type again through AddFilter
            // throws an ArgumentException from the dictionary.
            Filter.Add(filterType, filterValue);
        }

        /// <summary>
        /// Adds a filter with the specified filter type and value
        /// </summary>
        /// <param name="filterType">
        /// The criterion for filtering
        /// </param>
        /// <param name="filterValue">
        /// The value for filtering
        /// </param>
        /// <pre>
        /// filterType IS IN FilterType
        /// </pre>
        public void AddFilter(FilterType filterType, Object filterValue)
        {
            // To replace a value for an existing type, assign through the Filter indexer instead,
            // because Add rejects duplicates.
            Filter.Add(filterType, filterValue);
        }

        /// <summary>
        /// Constructs a string from the content of this object
        /// </summary>
        /// <returns>
        /// returns the constructed string from the content of this object
        /// </returns>
        public override string ToString()
        {
            string strFilter = String.Empty;
            Int32 i = 0;
            foreach (FilterType key in Filter.Keys)
            {
                // The counter is read and then incremented, so the separator goes before every
                // entry except the first.
                if (i++ > 0)
                {
                    strFilter += ", ";
                }
                // Values are printed through their own ToString, and a null value prints as an
                // empty string.
                strFilter += key + ": " + Filter[key];
            }
            // An empty filter prints just the opening and closing markers.
            return Log.CLASS_BEGIN + strFilter + Log.CLASS_END;
        }
    }
}
