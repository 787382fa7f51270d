/*
 * Looks up a display string in an int-keyed dictionary for a multi-binding, and never pushes edits
 * back to the bound sources.
 */
using Torritix.AMTPlugin.Presentation.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;

namespace Torritix.AMTPlugin.Presentation.Converters
{
    public class DictionaryToStringMVConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Holds either the real binding values or a design-time substitute; slot 0 must be the
            // dictionary and slot 1 the key.
            object[] values1;
            // Build dictionary for dictionary model
            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
                // In the designer there are no bound sources, so a one-entry map keyed 1 is used
                // together with index 1, and the preview shows "Test".
                Dictionary<int, string> p = new Dictionary<int, string>(); p.Add(1, "Test"); 
                values1 = new object[] { p, 1 };
            }
            // Otherwise pass values as given
            else
            {
                values1 = values;
            }

            // Save the mapping and index 
            Dictionary<int, string> dictionary = values1[0] as Dictionary<int, string>;
            // Any other type in slot 0, including null, yields UnsetValue, so the binding uses its
            // fallback or default value instead of a wrong text.
            if (dictionary == null)
            {
                return DependencyProperty.UnsetValue;
            }
            int index = 0;
            // A null key converts to 0; a value that can't be converted to an int throws.
            index = System.Convert.ToInt32(values1[1]);
            string result;
            if (!dictionary.TryGetValue(index, out result))
            {
                return DependencyProperty.UnsetValue;
            }
            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // The array length follows the count of space-separated parts, e.g. "a b c" gives
            // three entries, each DoNothing, so no source is changed.
            object[] retVal = new object[((string)value).Split(' ').Length];
            // Set all values to not change the binding.
            for (int i = 0; i < retVal.Length; i++)
            {
                retVal[i] = Binding.DoNothing;
            }
            return retVal;
        }

        #endregion
    }
}
