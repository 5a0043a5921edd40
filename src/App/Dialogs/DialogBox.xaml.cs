/*
 * A two-button confirmation dialog whose click handlers record the choice in Result before hiding;
 * callers show it and read Result afterwards, as DialogBoxService does.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;

namespace App.Dialogs
{
    public sealed partial class DialogBox : ContentDialog
    {
        public DialogBox()
        {
            this.InitializeComponent();
            // Starts as CancelButton so any close not made through the primary button reads as a
            // cancel.
            Result = DialogBoxResult.CancelButton;
        }

        public DialogBoxResult Result { get; set; }
  
        private void PrimaryButton_Click(object sender, RoutedEventArgs e)
        {
            Result = DialogBoxResult.PrimaryButton;
            dialog.Hide();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Result = DialogBoxResult.CancelButton;
            dialog.Hide();
        }
    }
}
