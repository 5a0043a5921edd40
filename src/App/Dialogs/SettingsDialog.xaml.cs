/*
 * Shows the settings dialog after attaching it to the main window's XAML root, which WinUI needs
 * before ShowAsync.
 */
using Microsoft.UI.Xaml.Controls;

namespace App.Dialogs
{
    public sealed partial class SettingsDialog : ContentDialog
    {
        public SettingsDialog()
        {
            this.InitializeComponent();
        }

        public async Task ShowDialogAsync()
        {
            this.XamlRoot = App.Window.Content.XamlRoot;
            await this.ShowAsync();
        }
    }
}
