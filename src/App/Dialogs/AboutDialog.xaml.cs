/*
 * Shows an About dialog with the installed package version, a tappable privacy policy link and a
 * close button. ShowDialogAsync attaches the dialog to the main window's XAML root before showing
 * it, and drops any exception from showing.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using System;
using Uri = System.Uri;
using System.Threading.Tasks;

namespace App.Dialogs
{
    public sealed partial class AboutDialog : ContentDialog
    {
        public AboutDialog()
        {
            this.InitializeComponent();
            VersionTextBox.Text = GetAppVersion();
        }

        public async Task ShowDialogAsync()
        {
            this.XamlRoot = App.Window.Content.XamlRoot;
            try
            {
                await this.ShowAsync();
            }
            catch (Exception) { }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            dialog.Hide();
        }

        private static string GetAppVersion()
        {
            var v = Windows.ApplicationModel.Package.Current.Id.Version;
            return $"Version {v.Major}.{v.Minor}.{v.Build}.{v.Revision}";

        }

        private void PrivacyPolicy_Tapped(object sender, TappedRoutedEventArgs e)
        {
            // The launch is not awaited, and its result is discarded.
            _ = Windows.System.Launcher.LaunchUriAsync(
                new Uri("https://www.audio-vendor.example/AuDimix/privacypolicy/"));
        }
    }
}
