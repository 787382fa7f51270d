/*
 * Finds the display text for a numeric selection in an XML document of Option elements. values[0]
 * is the XDocument, and values[1] is the number matched against each Option's selValue attribute.
 * In the designer, a small built-in document and the value 1 are used instead. With those, the
 * lookup gives "test".
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;

namespace Torritix.AMTPlugin.Presentation.Converters
{
    using System.Linq;
    using System.Windows.Data;
    using System.Xml.Linq;

    public class XDocumentToStringMVConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var xdoc = default(XDocument);
            int enumValue = default(int);

            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
                // design
                xdoc = XDocument.Parse(@"<?xml version=""1.0"" encoding=""utf-8"" ?><test><Option display=""test"" selValue=""1""/></test>");
                enumValue = 1;
            }
            else
            {
                // runtime
                xdoc = (XDocument)values[0];
                enumValue = System.Convert.ToInt32(values[1]);
            }

            // The cast of selValue to int throws for an Option that has no such attribute.
            // SingleOrDefault throws if two Options share the number.
            var elem = xdoc.Descendants("Option").Where(a => (int)a.Attribute("selValue") == enumValue).SingleOrDefault();

            if (elem == null)
            {
                throw new NullReferenceException();
            }

            string value = elem.Attribute("display").Value;

            return value;
        }


        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Returns one DoNothing entry per space-separated word of the text, so no source is
            // written back.
            var cnt = ((string)value).Split(' ').Length;
            var retObject = new object[cnt];

            for (int i = 0; i < retObject.Length; i++)
            {
                retObject[i] = Binding.DoNothing;
            }

            return retObject;
        }
    }
}
