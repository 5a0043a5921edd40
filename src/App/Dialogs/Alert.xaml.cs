/*
 * A modal alert showing a caller-supplied title and description; ShowDialogAsync completes once
 * the close button hides it.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Threading.Tasks;

namespace App.Dialogs
{
    public sealed partial class Alert : ContentDialog
    {
        public Alert(string title, string description)
        {
            this.InitializeComponent();
            this.XamlRoot = App.Window.Content.XamlRoot;

            TitleText.Text = title;
            DescriptionText.Text = description;
        }

        public async Task ShowDialogAsync()
        {
            // Reassigned so the dialog attaches to the window's current XAML root at show time.
            this.XamlRoot = App.Window.Content.XamlRoot;
            await this.ShowAsync();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            alert.Hide();
        }
    }
}
