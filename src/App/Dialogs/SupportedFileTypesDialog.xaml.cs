/*
 * A content dialog with no state of its own. ShowDialogAsync roots it in the main window's
 * XamlRoot and then awaits ShowAsync, and the close handler hides it, which lets that awaited call
 * finish.
 */
using System;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.Storage;
using Windows.Storage.Pickers;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace App.Dialogs
{
    public sealed partial class SupportedFileTypesDialog : ContentDialog
    {
        public SupportedFileTypesDialog()
        {
            this.InitializeComponent();
        }

        public async Task ShowDialogAsync()
        {
            this.XamlRoot = App.Window.Content.XamlRoot;
            await this.ShowAsync();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.dialog.Hide();
        }
    }
}
