using App.Common;
using App.Common.Settings;
using App.Services;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Windows.Storage.Pickers;

namespace App.Dialogs
{
    /// <summary>
    /// Asks for the file type and the folder that the stems are written to: a folder named Prefix
    /// inside FolderPath.
    /// </summary>
    public sealed partial class ExportStemsDialog : ContentDialog
    {
        /// <summary>
        /// Each entry is a name and its extension with the dot, for example ("MP3", ".mp3").
        /// </summary>
        public List<Tuple<string, string>> FileTypes { get; } = new();

        public string FolderPath
        {
            get => FolderPathText.Text;
            set => FolderPathText.Text = value;
        }

        public string Prefix
        {
            get => PrefixTextBox.Text;
            set => PrefixTextBox.Text = value;
        }

        public ExportStemsDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gives the target folder and the extension, or null when the dialog is cancelled. The
        /// chosen folder is kept in the settings for the next export.
        /// </summary>
        public async Task<Tuple<string, string>?> GetExportSettingsAsync()
        {
            FileTypeComboBox.ItemsSource = FileTypes;
            FileTypeComboBox.SelectedIndex = 0;
            this.XamlRoot = App.Window.Content.XamlRoot;

            if (await this.ShowAsync() != ContentDialogResult.Primary)
            {
                return null;
            }

            ServiceProvider.Get<Settings>().ExportStemsFolderPath = FolderPath;
            return new Tuple<string, string>(Path.Combine(FolderPath, Prefix), FileTypes[FileTypeComboBox.SelectedIndex].Item2);
        }

        private async void ChangeFolderButton_Click(object sender, RoutedEventArgs e)
        {
            var picker = new FolderPicker();
            picker.SetOwner(App.Window);
            picker.FileTypeFilter.Add("*");

            var folder = await picker.PickSingleFolderAsync();
            if (folder != null)
            {
                FolderPath = folder.Path;
            }
        }
    }
}
