/*
 * Opens a file picker owned by the main window, starting in the music library and limited to six
 * audio extensions, then passes the chosen StorageFile to the bound Command if that command can
 * run.
 */
using System.Windows.Input;
using App.Common;
using App.Services;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Windows.Storage.Pickers;

namespace App.Views;

/// <summary>
/// Lets the user pick a song and hands the file to Command.
/// </summary>
public sealed partial class ImportView : UserControl
{
    public static readonly DependencyProperty CommandProperty =
        DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(ImportView), new PropertyMetadata(null));

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public ImportView()
    {
        InitializeComponent();
    }

    private async void OpenButton_Click(object sender, RoutedEventArgs e)
    {
        var picker = new FileOpenPicker();
        picker.SetOwner(App.Window);
        picker.SuggestedStartLocation = PickerLocationId.MusicLibrary;
        foreach (var fileType in new[] { ".mp3", ".wav", ".m4a", ".flac", ".aac", ".wma" })
        {
            picker.FileTypeFilter.Add(fileType);
        }

        var file = await picker.PickSingleFileAsync();
        // A cancelled picker gives null and nothing runs; an unset Command is skipped, and
        // TryExecute does nothing when CanExecute refuses the file.
        if (file != null)
        {
            Command?.TryExecute(file);
        }
    }
}
