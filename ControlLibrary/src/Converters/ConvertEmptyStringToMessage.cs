/*
 * Shows a placeholder text for an empty bound string and turns that placeholder back into an empty
 * string when the binding writes back.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ControlLibrary.Converters
{
  [ValueConversion(typeof(string), typeof(string))]
  public class ConvertEmptyStringToMessage : IValueConverter
  {
    #region IValueConverter Members

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      try
      {
        // Any value that is not a string, including null, also yields the placeholder; the
        // L_NotSpecified resource wins over the built-in text, and if the lookup throws, the value
        // passes through unchanged.
        return string.IsNullOrEmpty(value as string) ? System.Windows.Application.Current.TryFindResource("L_NotSpecified") as string ?? "Not Specified" : value;
      }
      catch
      {
        return value;
      }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      string result = string.Empty;
      try
      {
        string valueAsString = value as string;
        if (!string.IsNullOrEmpty(valueAsString))
        {
          string notSpecifiedString = System.Windows.Application.Current.TryFindResource("L_NotSpecified") as string ?? "Not Specified";

          if (valueAsString != notSpecifiedString)
          {
            result = valueAsString;
          }
        }

        return result;
      }
      catch
      {
        return result;
      }
    }
    #endregion
  }
}
