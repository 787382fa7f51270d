using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Business.ExtensionMethods
{
    public static class ConvertDataTable
    {
        /// <summary>
        /// Only string properties become columns; names, when given, must line up with them by
        /// position.
        /// </summary>
        public static DataTable ToAdoTable<T>(this IEnumerable<T> list, string[] names, CreateRowDelegate<T> fn)
        {
            Log.write(LogLevel.INFO, "EXTMTH-TAT1: Entering ");
            //create an array to hold the new column names
            var itemType = list.Any() ? list.ElementAt(0).GetType() : typeof(T);
            var columnNames = new string[names == null ? itemType.GetProperties().Length : names.Length];

            //Create a new converted DataTable object
            var dataTable = new DataTable();

            //Use reflection to get properties from T
            //First get things such as name, type, customattributes
            //Then filter by chosen report columns specified by names
            //Then filter by property type being string so that we don't have to write code to handle all the different data types
            var properties = itemType.GetProperties().Where(p=>p.PropertyType == typeof(string));

            //first column name we consider is the first item in names, we don't know yet if this column will be added to DataTable
            int i = 0;

            //PropertyInfo class is in System.Reflection
            //We are converting the list of type T to .NET DataTable object
            foreach (var prop in properties)
            {
                Type colType = prop.PropertyType;
                // Never true for string columns, so colType always stays string here.
                if (colType.IsGenericType && colType.GetGenericTypeDefinition() == typeof(Nullable<>))
                {
                    colType = colType.GetGenericArguments()[0];
                }

                //the header shown in Excel
                columnNames[i] = names == null ? prop.Name : names[i];

                //setup .NET objects for import into Excel
                dataTable.Columns.Add(new DataColumn(columnNames[i], colType));
                // The index i ties each property to its header, so both loops must walk properties
                // in the same order.
                ++i;
            }

            //from here we are adding data to DataTable
            foreach (var item in list)
            {
                var dataRow = dataTable.NewRow();
                // The index restarts per row so each property maps back to the column header
                // chosen above.
                i = 0;

                //walk list of properties, set the value into the row, using the i-th element which has been overriden name
                //so we dynamically map the object into the DataRow
                foreach (var prop in properties)
                {
                    //a null property value is stored as DBNull
                    dataRow[columnNames[i]] = prop.GetValue(item, null) ?? DBNull.Value;
                    ++i;
                }

                dataTable.Rows.Add(dataRow);                
            }

            return dataTable;
        }

        /// <summary>
        /// The fn argument of this delegate type is accepted but never invoked.
        /// </summary>
        public delegate object[] CreateRowDelegate<T>(T t);
    }
}
