/*
 * User control that shows a music file's title, album art, file type and size. Setting File starts
 * an asynchronous read of the file's music properties, thumbnail and basic properties. The results
 * are applied only if no newer file was set in the meantime.
 */
using App.Converter;
using Microsoft.UI.Xaml;
using System.IO;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Imaging;
using Windows.Storage;
using Windows.Storage.FileProperties;

namespace App.Controls;

public sealed partial class MusicInfoControl : UserControl
{
    /// <summary>
    /// OnFileInfoChange ignores values that are not a StorageFile, so setting null leaves the
    /// previous details on screen.
    /// </summary>
    public static readonly DependencyProperty FileProperty = DependencyProperty.Register(
        nameof(File),
        typeof(StorageFile),
        typeof(MusicInfoControl),
        new PropertyMetadata(null, OnFileInfoChange));

    public StorageFile File
    {
        get => (GetValue(FileProperty) as StorageFile)!;
        set => SetValue(FileProperty, value);
    }

    private static void OnFileInfoChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is MusicInfoControl control && e.NewValue is StorageFile value)
        {
            control.Update(value);
        }
    }

    public MusicInfoControl()
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// The most recently requested file, compared by reference when the reads finish.
    /// </summary>
    private StorageFile? _shownFile;

    private async void Update(StorageFile file)
    {
        // A newer file may be set while this one is read; only the newest one is shown.
        this._shownFile = file;
        string title = await GetTitleAsync(file);
        BitmapImage? albumArt = await GetAlbumArtAsync(file);
        string fileInfo = await GetFileInfoAsync(file);
        // Example: if A is set and then B before A's reads finish, A fails this check, so only B's
        // details are shown even if A finishes last.
        if (this._shownFile != file)
        {
            return;
        }

        this.MusicTitleText.Text = title;
        this.AlbumArtImage.Source = albumArt;
        this.MusicFileInfoText.Text = fileInfo;
    }

    private static async Task<string> GetTitleAsync(StorageFile file)
    {
        var musicProps = await file.Properties.GetMusicPropertiesAsync();
        string title = musicProps.Title;
        // An untagged file shows its display name instead.
        if (title.Length == 0)
        {
            title = file.DisplayName;
        }

        return title;
    }

    private static async Task<BitmapImage?> GetAlbumArtAsync(StorageFile file)
    {
        using StorageItemThumbnail? thumbnail = await file.GetThumbnailAsync(ThumbnailMode.MusicView);
        // With no thumbnail, null is returned, which clears any previous album art.
        if (thumbnail != null)
        {
            BitmapImage bitmapImage = new BitmapImage();
            // The image is read before the stream is disposed.
            await bitmapImage.SetSourceAsync(thumbnail);
            return bitmapImage;
        }

        return null;
    }

    private static async Task<string> GetFileInfoAsync(StorageFile file)
    {
        // Example: ".mp3" becomes "MP3", shown as "MP3, " followed by the size formatted by
        // Utility.FormatFileSize.
        string fileType = GetFileType(file).ToUpper();
        var basicProps = await file.GetBasicPropertiesAsync();
        return fileType + ", " + Utility.FormatFileSize(basicProps.Size);
    }

    private static string GetFileType(StorageFile file)
    {
        return file.FileType.TrimStart('.');
    }
}
