/*
 * A binding converter that splits a string into a list of lines on CRLF breaks. Converting back
 * returns the value unchanged.
 */
using Microsoft.UI.Xaml.Data;
using System;
using System.Linq;

namespace App.Converter
{
    public class StringToListConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // A lone \n is not a split point, and a trailing CRLF leaves an empty last entry.
            return ((string)value).Split("\r\n").ToList();
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            return value;
        }
    }
}
