/*
 * Maps a multi-binding to text: the first bound value must be a Dictionary<int, string> and the
 * second a key, and the result is the dictionary entry for that key, or
 * DependencyProperty.UnsetValue when either is missing.
 */
using System;
using System.Windows.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.Converters
{
    public class DictionaryToStringMVConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object[] tmpVal;
            // This metadata default is true only inside the designer, where sample data replaces
            // the bound values so the lookup shows "Test".
            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
                var dictionary = new Dictionary<int, string>();
                dictionary.Add(1, "Test");
                tmpVal = new object[] { dictionary, 1 };
            }
            else
            {
                tmpVal = values;
            }
            Dictionary<int, string> dict = tmpVal[0] as Dictionary<int, string>;
            if (dict == null)
            {
                return DependencyProperty.UnsetValue;
            }

            int enumValue = 0;
            // System.Convert.ToInt32 accepts a boxed enum or number, so an enum member with value
            // 1 looks up key 1.
            enumValue = System.Convert.ToInt32(tmpVal[1]);

            string result;
            if (!dict.TryGetValue(enumValue, out result))
            {
                return DependencyProperty.UnsetValue;
            }
            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // One Binding.DoNothing per space-separated word in the value leaves every source
            // untouched, e.g. "a b" gives two entries.
            object[] returnObjects = new object[((string)value).Split(' ').Length];
            for (int i = 0; i < returnObjects.Length; i++)
            {
                returnObjects[i] = Binding.DoNothing;
            }
            return returnObjects;
        }
    }
}
