using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
namespace Torritix.SccmPlugin.AMTPlugin.Business.ExtensionMethods
{
    /// <summary>
    /// List to ADO.NET Datatable Extension
    /// </summary>
    public static class ConvertDataTable
    {
        /// <summary>
        /// delegate to dynamically create object array from each item
        /// </summary>
        /// <typeparam name="T">type of element</typeparam>
        /// <param name="t">the component object for row creation</param>
        /// <returns>an array of objects representing a row</returns>
        public delegate Object[] CreateRowDelegate<T>(T t);
        /// <summary>
        /// Converts the specialized list into a basic data table
        /// </summary>
        /// <returns>The list as an ADO.NET datatable</returns>
        public static DataTable ToAdoTable<T>(this IEnumerable<T> list, string[] names, CreateRowDelegate<T> fn)
        {
            DataTable dt = new DataTable();
            
            if (!list.Any())
                return dt;
            var testRow = list.ElementAt(0);
            var propList = testRow.GetType().GetProperties().Where(p => p.PropertyType == typeof(String));
            String[] columnNames = new String[names == null ? propList.Count() : names.Length];
            
            var i = 0;
            foreach (PropertyInfo p in propList)
            {
                
                Type pType = p.PropertyType;
                if (pType.IsGenericType && pType.GetGenericTypeDefinition() == typeof(Nullable<>))
                    pType = pType.GetGenericArguments()[0];
                columnNames[i] = names == null ? p.Name : names[i];
                dt.Columns.Add(new DataColumn(columnNames[i], pType));
                i++;
            }
            foreach (T itemOfT in list)
            {
                DataRow row = dt.NewRow();
                i = 0;
                foreach (PropertyInfo p in propList)
                {
                    row[columnNames[i]] = p.GetValue(itemOfT, null) ?? DBNull.Value;
                    i++;
                }
                dt.Rows.Add(row);
            }

            return dt;
        }
    }
}
