/*
 * Picks image sources for toggle-style buttons from nullable flags, reading null as false. The
 * stem method chooses between two images the caller supplies, while the volume and playback
 * methods build a new BitmapImage from a packaged asset path on each call.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using System;
using System.Collections.Generic;

namespace App.Converter
{
    public static class ButtonIconify
    {
        public static ImageSource ImageSourceForStemButton(ImageSource OnImage, ImageSource OffImage, bool? isOn)
        {
            if (!isOn.GetValueOrDefault())
            {
                return OffImage;
            }
            else
            {
                return OnImage;
            }
        }

        public static ImageSource ImageSourceForVolumeButton(bool? isOn)
        {
            if (!isOn.GetValueOrDefault())
            {
                return new BitmapImage(new System.Uri("ms-appx:///Assets/Stems/speaker_off.png"));
            }
            return new BitmapImage(new System.Uri("ms-appx:///Assets/Stems/speaker.png"));
        }

        public static ImageSource ImageSourceForPlayback(bool? isPlaying)
        {
            // Only an explicit true picks the pause icon; false and null both give play.
            return new BitmapImage(isPlaying == true ? new System.Uri("ms-appx:///Assets/pause.png") : new System.Uri("ms-appx:///Assets/play.png"));
        }
    }
}
