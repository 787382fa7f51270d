using System.Collections.Generic;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    /// <summary>
    ///  Task Filter class
    /// </summary>
    public class TaskFilter
    {
        #region "Properties"

        /// <summary>
        /// Gets or sets Task filter dictionary
        /// </summary>
        public IDictionary<FilterType, object> Filter { get; set; }

        #endregion "Properties"

        /// <summary>
        /// Constructor: Default
        /// </summary>
        public TaskFilter()
        {
            Filter = new Dictionary<FilterType, object>();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="filterType">Filter types</param>
        /// <param name="filterValue">Filter value</param>
        public TaskFilter(FilterType filterType, object filterValue)
        {
            Filter = new Dictionary<FilterType, object>();
            Filter.Add(filterType, filterValue);
        }

        /// <summary>
        /// Function to add new filter
        /// </summary>
        /// <param name="filterType">Filter types</param>
        /// <param name="filterValue">Filter value</param>
        public void AddFilter(FilterType filterType, object filterValue)
        {
            Filter.Add(filterType, filterValue);
        }

        /// <summary>
        /// Overriding the default string to log all the task filter details
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string FilterList = string.Empty;
            int filterCount = 0;
            foreach (FilterType type in Filter.Keys)
            {
                filterCount++;
                if (filterCount > 1)
                {
                    FilterList += ", ";
                }

                FilterList += type + ": " + Filter[type];
            }

            return Log.CLASS_BEGIN + FilterList + Log.CLASS_END;
        }
    }
}
