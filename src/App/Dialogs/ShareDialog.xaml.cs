/*
 * A content dialog that offers a fixed list of share targets, each pairing a name with an icon.
 * ShareList is filled before InitializeComponent, so it already holds its four items when the
 * markup loads. ShowDialogAsync must be used to open it, since it attaches the main window's
 * XamlRoot first.
 */
using App.Accessor;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace App.Dialogs
{
    public sealed partial class ShareDialog : ContentDialog
    {
        public List<ShareOptionInfo> ShareList { get; set; }

        public ShareDialog()
        {
            ShareList = new List<ShareOptionInfo>()
            {
                new ShareOptionInfo()
                {
                    Name = "Email",
                    Image = new BitmapImage(new System.Uri("ms-appx:///Assets/mail@2x.png")),
                },
                new ShareOptionInfo()
                {
                    Name = "WhatsApp",
                    Image = new BitmapImage(new System.Uri("ms-appx:///Assets/whatsapp@2x.png")),
                },
                new ShareOptionInfo()
                {
                    Name = "Skype",
                    Image = new BitmapImage(new System.Uri("ms-appx:///Assets/skype@2x.png")),
                },
                new ShareOptionInfo()
                {
                    Name = "Facebook",
                    Image = new BitmapImage(new System.Uri("ms-appx:///Assets/facebook@2x.png")),
                },
            };

            this.InitializeComponent();
        }

        public async Task ShowDialogAsync()
        {
            // A ContentDialog needs a XamlRoot before ShowAsync, and this one comes from
            // App.Window's content, so that window must already have content.
            this.XamlRoot = App.Window.Content.XamlRoot;
            await this.ShowAsync();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Hide makes the awaited ShowAsync in ShowDialogAsync return.
            this.dialog.Hide();
        }

        private void ShareButton_Click(object sender, RoutedEventArgs e)
        {
        }
    }

    /// <summary>
    /// Item type for ShareList: a display name and the image shown beside it.
    /// </summary>
    public class ShareOptionInfo
    {
        public string Name { get; set; }
        public ImageSource Image { get; set;}
    }
}
