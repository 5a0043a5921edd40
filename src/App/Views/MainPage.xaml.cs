/*
 * Drives the main mixing screen: it reacts to the view model's error and export-finished events
 * with an alert or a toast, and it collects export destinations before handing them to the view
 * model's commands. The view model comes from the service provider when the field is initialised,
 * so the constructor can subscribe to its events straight away. Export goes from a picker or the
 * stems dialog to a CanExecute check, then to Execute. Menu handlers open dialogs, go to the store
 * page when there is internet access, or launch mail and web links. Handlers that await a dialog
 * or picker disable their sender until it returns, which blocks repeat clicks in the meantime.
 */
using App.Common;
using App.Controls;
using App.Dialogs;
using App.Services;
using App.ViewModel;
using Microsoft.Toolkit.Uwp.Notifications;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Navigation;
using System;
using System.Collections.Generic;

namespace App.Views
{
    public sealed partial class MainPage : Page
    {
        private MainPageViewModel ViewModel { get; } = ServiceProvider.Get<MainPageViewModel>();
        public SettingsViewModel HotkeysViewModel { get; private set; }
        public MainPage()
        {
            InitializeComponent();
            // Lets the frame reuse this instance when navigating back from the store page, so the
            // constructor and its event subscriptions are not run again.
            NavigationCacheMode = NavigationCacheMode.Enabled;
            HotkeysViewModel = ServiceProvider.Get<SettingsViewModel>();
            ViewModel.ErrorOccurred += ViewModel_ErrorOccurred;
            ViewModel.ExportCompleted += ViewModel_ExportCompleted;
        }

        private void ViewModel_ExportCompleted(object sender, MainPageViewModel.ExportSettings e)
        {
            // IsMix picks the wording: for a mix, Path is a single file, and for stems it is a
            // folder.
            var toastTitle = e.IsMix ? "Successfully exported mix." : "Successfully exported all stems.";
            var toastContent = e.IsMix ? "File is saved as \r\n" + e.Path : "Files are saved to:\r\n" + e.Path;

            var builder = new ToastContentBuilder();
            // Puts the exported location into the toast's activation arguments under the key
            // "path".
            builder.AddArgument("path", e.Path);
            builder.AddText(toastTitle, hintStyle: AdaptiveTextStyle.Title);
            builder.AddText(toastContent, hintStyle: AdaptiveTextStyle.Body);
            builder.Show();
        }

        private void ViewModel_ErrorOccurred(object sender, MainPageViewModel.Error e)
        {
            // The error details in e are not shown; every failure gets the same fixed message.
            var dialog = new Alert("Invalid music file!", "The file you are trying to play is either corrupted or not supported by AuDimix. Please check the file format and try again.");
            // The handler is synchronous, so the dialog task is discarded rather than awaited.
            _ = dialog.ShowDialogAsync();
        }

        private async void ExportMixButton_Click(object sender, RoutedEventArgs e)
        {
            var button = (Button)sender;
            button.IsEnabled = false;
            var picker = new Windows.Storage.Pickers.FileSavePicker();
            // A desktop WinUI picker needs its owner window before PickSaveFileAsync is called.
            picker.SetOwner(App.Window);
            picker.SuggestedStartLocation = Windows.Storage.Pickers.PickerLocationId.MusicLibrary;
            picker.FileTypeChoices.Add("MP3", new List<string>() { ".mp3" });
            picker.FileTypeChoices.Add("WAVE (Microsoft)", new List<string>() { ".wav" });
            picker.FileTypeChoices.Add("M4A", new List<string>() { ".m4a" });
            var name = ViewModel.SourceFile.Name;
            // Strips the extension before adding the suffix, so "song.flac" suggests "song-mix".
            // A name without a dot is kept whole.
            picker.SuggestedFileName = $"{System.IO.Path.GetFileNameWithoutExtension(name)}-mix";

            var file = await picker.PickSaveFileAsync();
            // A null file means the picker was cancelled; in that case nothing is exported, but
            // the button is still re-enabled below.
            if (file != null)
            {
                var export = ViewModel.ExportMixCommand;
                // The command's own rules decide whether the chosen file is accepted, and a
                // rejected file is silently ignored.
                if (export.CanExecute(file))
                {
                    export.Execute(file);
                }
            }
            button.IsEnabled = true;
        }

        private async void ExportAllButton_Click(object sender, RoutedEventArgs e)
        {
            var button = (Button)sender;
            button.IsEnabled = false;
            var dialog = new ExportStemsDialog();

            dialog.FileTypes.Add(new Tuple<string, string>("MP3", ".mp3"));
            dialog.FileTypes.Add(new Tuple<string, string>("WAVE (Microsoft)", ".wav"));
            dialog.FileTypes.Add(new Tuple<string, string>("M4A", ".m4a"));

            var library = await Windows.Storage.StorageLibrary.GetLibraryAsync(Windows.Storage.KnownLibraryId.Music);

            // An empty saved setting falls back to the Music library's save folder, so "" becomes
            // library.SaveFolder.Path.
            dialog.FolderPath = ViewModel.Settings.ExportStemsFolderPath.Equals("") ? library.SaveFolder.Path
                : ViewModel.Settings.ExportStemsFolderPath;

            var name = ViewModel.SourceFile.Name;
            // Gives the dialog the source's base name, so "song.flac" becomes "song".
            dialog.Prefix = System.IO.Path.GetFileNameWithoutExtension(name);

            // A null result means the dialog was dismissed; otherwise Item1 is the target folder
            // and the whole tuple goes to the command.
            var settings = await dialog.GetExportSettingsAsync();

            if (settings != null)
            {
                bool isCancelled = false;
                // Only an existing folder needs confirmation, and only the Continue button lets
                // the export go ahead; Cancel or dismissal stops it.
                if (System.IO.Directory.Exists(settings.Item1))
                {
                    ContentDialog replaceFilesDialog = new()
                    {
                        Title = "Confirm replace files",
                        Content = $"Folder \"{settings.Item1}\" already exists. If you continue its contents may be replaced",
                        PrimaryButtonText = "Continue",
                        CloseButtonText = "Cancel",
                        XamlRoot = App.Window.Content.XamlRoot
                    };
                    if (await replaceFilesDialog.ShowAsync() != ContentDialogResult.Primary)
                    {
                        isCancelled = true;
                    }
                }
                if (!isCancelled)
                {
                    var export = ViewModel.ExportAllCommand;
                    if (export.CanExecute(settings))
                    {
                        export.Execute(settings);
                    }
                }
            }
            button.IsEnabled = true;
        }

        private void ResetAllVolumes_PointerPressed(object sender, PointerRoutedEventArgs e)
        {
            // When PlayerViewModel is null, the command is null too and the press does nothing.
            var command = ViewModel.PlayerViewModel?.ResetStemVolumesCommand;
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }

        private void BuyButton_Click(object sender, RoutedEventArgs e)
        {
            // Returns early when the frame already shows StorePage, so the same page is not pushed
            // again.
            if (Frame.CurrentSourcePageType == typeof(StorePage))
                return;

            var button = (Button)sender;
            button.IsEnabled = false;
            OpenStorePage();
            button.IsEnabled = true;
        }

        private void OpenStorePage()
        {
            var internetProfile = Windows.Networking.Connectivity.NetworkInformation.GetInternetConnectionProfile();
            // With a null profile the lifted comparison is false, so having no connection at all
            // also shows the alert; LocalAccess and ConstrainedInternetAccess rank below
            // InternetAccess and show it too.
            if (internetProfile?.GetNetworkConnectivityLevel() >= Windows.Networking.Connectivity.NetworkConnectivityLevel.InternetAccess)
                Frame.Navigate(typeof(StorePage));
            else
            {
                var dialog = new Alert("Unable to connect to store", "Please check your internet connection");
                _ = dialog.ShowDialogAsync();
            }
        }

        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            var command = ViewModel.BackCommand;
            if (command.CanExecute(null))
            {
                command.Execute(null);
            }
        }

        private async void AboutUsMenuFlyoutItem_Click(object sender, RoutedEventArgs e)
        {
            var item = (MenuFlyoutItem)sender;
            AboutDialog dialog = new AboutDialog();
            // Disabled only while the dialog is open; it is re-enabled after ShowDialogAsync
            // completes.
            item.IsEnabled = false;
            await dialog.ShowDialogAsync();
            item.IsEnabled = true;
        }

        private async void SettingsFlyoutItem_Click(object sender, RoutedEventArgs e)
        {
            var item = (MenuFlyoutItem)sender;
            var dialog = new SettingsDialog();
            item.IsEnabled = false;
            await dialog.ShowDialogAsync();
            item.IsEnabled = true;
        }

        private async void ShareFlyoutItem_Click(object sender, RoutedEventArgs e)
        {
            // Opens the default mail client with a prefilled subject and a store link in the body;
            // spaces are URI-encoded as %20.
            await Windows.System.Launcher.LaunchUriAsync(new Uri("mailto:?subject=Share%20AuDimix&body=ms-windows-store://pdp/?productid=STORE_PRODUCT_ID"));
        }

        private void StoreFlyoutItem_Click(object sender, RoutedEventArgs e)
        {
            if (Frame.CurrentSourcePageType == typeof(StorePage))
                return;

            var button = (MenuFlyoutItem)sender;
            button.IsEnabled = false;
            OpenStorePage();
            button.IsEnabled = true;
        }

        private void FAQFlyoutItem_Click(object sender, RoutedEventArgs e)
        {
            // Opens the FAQ page in the default browser.
            Windows.System.Launcher.LaunchUriAsync(new Uri("https://www.vendor.example/faq/AuDimix"));
        }

        private async void WriteToUsFlyoutItem_Click(object sender, RoutedEventArgs e)
        {
            // Opens a feedback email with the subject already filled in.
            await Windows.System.Launcher.LaunchUriAsync(new Uri("mailto:audimix.windows@vendor.example?subject=AuDimix%20Feedback"));
        }
    }
}
