/*
 * Chooses the visibility of the trial and premium labels from licence state, and both stay
 * collapsed while the splitter grid is hidden. When it is shown, the trial text appears only for
 * an unexpired, unpurchased trial and the premium text only for an expired, unpurchased one, so at
 * most one is visible and neither shows after purchase.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using System;

namespace App.Converter
{
    public static class LicenseTransition
    {
        public static Visibility SetTrialTextVisibility(bool isSplitterGridVisible, bool isTrialExpired, bool isPurchased)
        {
            if (isSplitterGridVisible)
            {
                return isTrialExpired || isPurchased ? Visibility.Collapsed : Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        public static Visibility SetPremiumTextVisibility(bool isSplitterGridVisible, bool isTrialExpired, bool isPurchased)
        {
            if (isSplitterGridVisible)
            {
                return isTrialExpired && !isPurchased ? Visibility.Visible : Visibility.Collapsed;
            }
            return Visibility.Collapsed;
        }
    }
}
