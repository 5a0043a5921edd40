/*
 * Turns a count of seconds, given as a double or an int, into an hh:mm:ss string or a double of
 * total seconds, chosen by the binding's target type. Converting back turns a double into a
 * TimeSpan.
 */
using Microsoft.UI.Xaml.Data;
using System;

namespace App.Converter
{
    public class TimeFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            if (value == null)
            {
                return null;
            }

            TimeSpan timeSpan;
            if (value is double doubleValue)
            {
                timeSpan = TimeSpan.FromSeconds(doubleValue);
            }
            else if (value is int intValue)
            {
                timeSpan = TimeSpan.FromSeconds(intValue);
            }
            else
            {
                // Any other non-null type, such as a string or a TimeSpan, throws here rather than
                // returning null.
                throw new NotSupportedException();
            }

            if (targetType == typeof(string))
            {
                // Only Hours is shown, so whole days are dropped: 90061 seconds prints as
                // 01:01:01, not 25:01:01.
                return $"{timeSpan.Hours:D2}:{timeSpan.Minutes:D2}:{timeSpan.Seconds:D2}";
            }
            else if (targetType == typeof(double))
            {
                return timeSpan.TotalSeconds;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            if (value is double doubleValue)
            {
                return TimeSpan.FromSeconds(doubleValue);
            }

            return null;
        }

    }
}
