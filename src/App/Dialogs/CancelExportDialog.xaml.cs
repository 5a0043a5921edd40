/*
 * Asks whether to cancel an export and returns the choice: ShowDialogAsync shows the dialog and,
 * once it closes, returns the Result that a button handler set.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using System;
using System.Threading.Tasks;

namespace App.Dialogs
{
    public sealed partial class CancelExportDialog : ContentDialog
    {
        public CancelExportDialog()
        {
            this.InitializeComponent();
            // The default means a close made without either button reports CancelButton, which
            // here means continue.
            Result = CancelExportResult.CancelButton;
        }

        public enum CancelExportResult
        {
            PrimaryButton = 0,
            CancelButton = 1,
        }
        public CancelExportResult Result { get; set; }

        public async Task<CancelExportResult> ShowDialogAsync()
        {
            this.XamlRoot = App.Window.Content.XamlRoot;
            await this.ShowAsync();
            return Result;
        }

        private void CancelExportButton_Click(object sender, RoutedEventArgs e)
        {
            // PrimaryButton here means the user chose to cancel the export.
            Result = CancelExportResult.PrimaryButton;
            dialog.Hide();
        }

        private void ContinueExportButton_Click(object sender, RoutedEventArgs e)
        {
            Result = CancelExportResult.CancelButton;
            dialog.Hide();
        }
    }
}
