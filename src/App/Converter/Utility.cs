/*
 * Binding helpers: one formats a byte count, and the rest map one or two nullable flags to Visible
 * or Collapsed. Every flag helper treats null as false before it decides.
 */
using Microsoft.UI.Xaml;
using System;
using System.Collections.Generic;

namespace App.Converter
{
    public static class Utility
    {
        /// <summary>
        /// converts bytes to human readable formatted string
        /// </summary>
        public static string FormatFileSize(ulong size)
        {
            string[] sizeUnits = { "B", "KB", "MB", "GB", "TB" };
            var convertedSize = (double)size;
            var index = 0;

            // Divides by 1024 until the value is under 1024 or the unit reaches TB. For example,
            // 1536 gives 1.5 KB, while very large sizes stay in TB with a number above 1024.
            while (convertedSize >= 1024 && index < sizeUnits.Length - 1)
            {
                convertedSize /= 1024;
                index++;
            }

            // The 0.## format keeps up to two decimals and drops trailing zeros, so 1024 prints as
            // "1 KB". The decimal separator follows the current culture.
            return string.Format("{0:0.##} {1}", convertedSize, sizeUnits[index]);
        }

        public static Visibility ShowIf(bool? value)
        {
            if (value.GetValueOrDefault() == false)
            {
                return Visibility.Collapsed;
            }
            else
            {
                return Visibility.Visible;
            }
        }

        public static Visibility ShowIfNot(bool? value)
        {
            if (value.GetValueOrDefault() == true)
            {
                return Visibility.Collapsed;
            }
            else
            {
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Same as ShowIfNot: null counts as false, so the element is shown.
        /// </summary>
        public static Visibility HideIf(bool? value)
        {
            return ShowIfNot(value);
        }

        /// <summary>
        /// Visible only when both flags are true.
        /// </summary>
        public static Visibility ShowIf(bool? v1, bool? v2)
        {
            if ((v1.GetValueOrDefault() == false) || (v2.GetValueOrDefault() == false))
            {
                return Visibility.Collapsed;
            }
            else
            {
                return Visibility.Visible;
            }
        }
        /// <summary>
        /// Visible when at least one flag is true.
        /// </summary>
        public static Visibility ShowIfAny(bool? v1, bool? v2)
        {
            if ((v1.GetValueOrDefault() == false) && (v2.GetValueOrDefault() == false))
            {
                return Visibility.Collapsed;
            }
            else
            {
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Collapsed only when both flags are true, which is the inverse of the two-flag ShowIf.
        /// </summary>
        public static Visibility HideIf(bool? v1, bool? v2)
        {
            if ((v1.GetValueOrDefault() == true) && (v2.GetValueOrDefault() == true))
            {
                return Visibility.Collapsed;
            }
            else
            {
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Collapsed when either flag is true, which is the inverse of ShowIfAny.
        /// </summary>
        public static Visibility HideIfAny(bool? v1, bool? v2)
        {
            if ((v1.GetValueOrDefault() == false) && (v2.GetValueOrDefault() == false))
            {
                return Visibility.Visible;
            }
            else
            {
                return Visibility.Collapsed;
            }
        }
    }
}
