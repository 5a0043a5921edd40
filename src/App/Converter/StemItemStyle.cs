/*
 * Maps a nullable on/off flag to the look of a list item: its background, its volume slider style,
 * the slider fill and the label text color. Each method treats null as off. Brushes are created
 * new on every call. Slider styles are looked up by key in the application resources.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using System;

namespace App.Converter
{
    public static class StemItemStyle
    {
        public static Brush SetListViewItemBackgroundColor(bool? isOn)
        {
            // A null flag becomes false, so an unset item gets the off background.
            var isOnBool = isOn ?? false;

            if (isOnBool == false)
            {
                return new SolidColorBrush(Windows.UI.Color.FromArgb(255, 24, 25, 26));
            }
            else
            {
                return new SolidColorBrush(Windows.UI.Color.FromArgb(255, 20, 20, 19));
            }
        }

        public static Style SetVolumeSliderStyle(bool? isOn)
        {
            var isOnBool = isOn ?? false;

            if (isOnBool == false)
            {
                // The 'as' cast gives null rather than throwing if the resource under this key is
                // not a Style.
                return Application.Current.Resources["DisabledVolumeSliderStyle"] as Style;
            }
            else
            {
                return Application.Current.Resources["VolumeSliderStyle"] as Style;
            }
        }

        public static Brush SetSliderForegroundColor(bool? isOn)
        {
            var isOnBool = isOn ?? false;

            if (isOnBool == true)
            {
                // The fill runs diagonally from top-left to bottom-right. It stays the first color
                // up to 40% of the length and blends into the second color by 70%.
                return new LinearGradientBrush
                {
                    StartPoint = new Windows.Foundation.Point(0.0f, 0.0f),
                    EndPoint = new Windows.Foundation.Point(1.0f, 1.0f),
                    GradientStops = { new GradientStop { Color = Windows.UI.Color.FromArgb(255, 113, 141, 252), Offset = 0.4 }, new GradientStop { Color = Windows.UI.Color.FromArgb(255, 172, 67, 251), Offset = 0.7 } }
                };
            }
            else
            {
                return new SolidColorBrush(Windows.UI.Color.FromArgb(255, 74, 78, 82));
            }
        }

        public static Brush SetStemTextForegroundColor(bool? isOn)
        {
            var isOnBool = isOn ?? false;

            if (isOnBool == false)
            {
                return new SolidColorBrush(Windows.UI.Color.FromArgb(255, 110, 108, 111));
            }
            else
            {
                return new SolidColorBrush(Windows.UI.Color.FromArgb(255, 177, 172, 180));
            }
        }
    }
}
