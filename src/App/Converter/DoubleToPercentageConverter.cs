/*
 * Shows a double as a rounded whole-number percent with no scaling by 100, so 42.6 becomes "43%"
 * and 0.42 becomes "0%"; a non-double value throws on the cast, and ConvertBack returns its input
 * unchanged.
 */
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Interop;
using System;

namespace App.Converter
{
    public class DoubleToPercentageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            return string.Format("{0:0}%", (double)value);
        }
        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            return value;
        }
    }
}
