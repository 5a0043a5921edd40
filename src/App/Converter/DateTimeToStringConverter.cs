/*
 * Formats a DateTime as an English ordinal day followed by the full month name and year, for
 * one-way binding. Convert casts the value straight to DateTime, so any other input type throws,
 * and ConvertBack always returns an empty string.
 */
using Microsoft.UI.Xaml.Data;
using System;
using System.Globalization;

namespace App.Converter
{
    public class DateTimeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            DateTime date = (DateTime)value;
            return string.Format("{0}{1} {2}", date.Day, GetDaySuffix(date.Day), date.ToString("MMMM yyyy", CultureInfo.InvariantCulture));
        }
        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            return "";
        }

        private string GetDaySuffix(int day)
        {
            // Days 11, 12 and 13 fall through to the default "th", so 12 gives "12th" while 22
            // gives "22nd".
            switch (day)
            {
                case 1:
                case 21:
                case 31:
                    return "st";
                case 2:
                case 22:
                    return "nd";
                case 3:
                case 23:
                    return "rd";
                default:
                    return "th";
            }
        }
    }
}
