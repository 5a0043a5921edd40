/*
 * Maps on/off flags from the effects controls to brushes, slider styles and reset icons, with null
 * read as off. Every method except the slider-style one builds a new object on each call; the
 * slider style is looked up by key in the application resources. The background colour switches on
 * when either pitch or tempo is on.
 */
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using System;
using System.Collections.Generic;
using Windows.UI;

namespace App.Converter
{
    public static class EffectsStyle
    {
        public static Brush EffectsButtonBackgroundColor(bool? isPitchOn, bool? isTempoOn)
        {
            if (!isPitchOn.GetValueOrDefault() && !isTempoOn.GetValueOrDefault())
            {
                // Alpha 43 of 255 is roughly 17% white, a faint fill; the active colour uses alpha
                // 255 and is fully opaque.
                return new SolidColorBrush(Color.FromArgb(43, 255, 255, 255));
            }
            else
            {
                return new SolidColorBrush(Color.FromArgb(255, 177, 148,  89));
            }
        }

        public static Style SetEffectsSliderStyle(bool? isOn)
        {
            if (!isOn.GetValueOrDefault())
            {
                // The as-cast gives null when the resource under this key is not a Style.
                return App.Current.Resources["DisabledEffectsSliderStyle"] as Style;
            }
            else
            { 
                return App.Current.Resources["EnabledEffectsSliderStyle"] as Style;
            }
        }

        public static Brush SetTextForegroundColor(bool? isOn)
        {
            if (!isOn.GetValueOrDefault())
            {
                // Off text is alpha 102 (40%) against 153 (60%) when on, so the label dims instead
                // of hiding.
                return new SolidColorBrush(Color.FromArgb(102, 255, 255, 255));
            }
            return new SolidColorBrush(Color.FromArgb(153, 255, 255, 255));
        }

        public static Brush SetPitchValueForegroundColor(bool? isOn)
        {
            if (!isOn.GetValueOrDefault())
            {
                return new SolidColorBrush(Color.FromArgb(51, 255, 255, 255));
            }
            return new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
        }

        public static ImageSource SetResetIcon(bool? isOn)
        {
            if (!isOn.GetValueOrDefault())
            {
                return new BitmapImage(new System.Uri("ms-appx:///Assets/reset_off@2x.png"));
            }
            return new BitmapImage(new System.Uri("ms-appx:///Assets/reset@2x.png"));
        }
    }
}
