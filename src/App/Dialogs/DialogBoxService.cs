/*
 * Implements IDialogService by building a new DialogBox per call and returning the button the user
 * chose.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Threading.Tasks;

namespace App.Dialogs
{
    class DialogBoxService : IDialogService
    {
        public async Task<DialogBoxResult> ShowDialogAsync()
        {
            var dialog = new DialogBox();
            dialog.XamlRoot = App.Window.Content.XamlRoot;

            try
            {
                await dialog.ShowAsync();

                return dialog.Result;
            }
            catch (Exception)
            {
                // A failure to show is reported as a cancel, the same as the dialog's default.
                return DialogBoxResult.CancelButton;
            }
        }
    }
}
