/*
 * Chooses a volume button glyph from a volume level, and an icon color from a nullable on/off
 * flag, with null treated as off.
 */
using Microsoft.UI.Xaml.Media;
using System;

namespace App.Converter
{
    public static class VolumeButtonIconify
    {
        public static string GlyphForButtonState(double volume)
        {
            // The bands are (0,33], (33,66] and (66,100]. Zero, negative values, values above 100
            // and NaN all fall through to the final glyph.
            if ((volume > 0) && (volume <= 33))
            {
                return "\uE993";
            }
            else if ((volume > 33) && (volume <= 66))
            {
                return "\uE994";
            }
            else if ((volume > 66) && (volume <= 100))
            {
                return "\uE995";
            }
            else
            {
                return "\uE992";
            }
        }

        public static Brush SetFontIconForegroundColor(bool? isOn)
        {
            var isOnBool = isOn ?? false;

            if (isOnBool == false)
            {
                return new SolidColorBrush(Windows.UI.Color.FromArgb(255, 74, 78, 82));
            }
            else
            {
                return new SolidColorBrush(Windows.UI.Color.FromArgb(255, 177, 172, 180));
            }
        }
    }
}
