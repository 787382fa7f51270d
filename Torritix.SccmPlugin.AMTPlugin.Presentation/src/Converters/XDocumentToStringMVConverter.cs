/*
 * Multi-binding converter that takes an XML document and a number, finds the Option element whose
 * selValue equals that number and returns its display text. In the designer it uses a built-in
 * sample document, so previews show text. A missing document or a failed lookup returns
 * UnsetValue, which lets the binding fall back.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Xml.Linq;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.Converters
{
    public class XDocumentToStringMVConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object[] tmpVal;
            // The metadata default of IsInDesignMode is true only inside a designer.
            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
                tmpVal = new object[] { XDocument.Parse("<?xml version=\"1.0\" encoding=\"utf-8\" ?><test><Option display=\"test\" selValue=\"1\"/></test>"), 1 };
            }
            else
            {
                tmpVal = values;
            }
            XDocument doc = tmpVal[0] as XDocument;
            if (doc == null)
            {
                return DependencyProperty.UnsetValue;
            }

            int enumValue = 0;
            enumValue = System.Convert.ToInt32(tmpVal[1]);

            // SingleOrDefault throws if two Options share the number, for example two elements
            // with selValue="1" when the second value is 1.
            XElement searchElement = doc.Descendants("Option").Where(a => (int)a.Attribute("selValue") == enumValue).SingleOrDefault();

            if (searchElement == null)
            {
                return DependencyProperty.UnsetValue;
            }

            return searchElement.Attribute("display").Value;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns one Binding.DoNothing per space-separated word of the text, so nothing is
            // written back to the sources.
            object[] returnObjects = new object[((string)value).Split(' ').Length];
            for (int i = 0; i < returnObjects.Length; i++)
            {
                returnObjects[i] = Binding.DoNothing;
            }
            return returnObjects;
        }
    }
}
