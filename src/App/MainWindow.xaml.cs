/*
 * Sets up the main window with a custom title bar and icon, then opens its first page from the
 * stored settings: MainPage for returning users, or OnboardPage, which is passed the frame as its
 * navigation parameter, on first run.
 */
using System;
using App.Services;
using WinUIEx;
using App.Common.Settings;
using App.Views;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using WinRT.Interop;
using Microsoft.Windows.AppNotifications;
using Microsoft.Windows.AppNotifications.Builder;
using System.IO;
using Windows.UI.ViewManagement;
using Windows.UI.Popups;

namespace App;

public sealed partial class MainWindow : WindowEx
{
    private Settings _settings;

    public MainWindow()
    {
        InitializeComponent();
        // The content fills the title-bar area, and AppTitleBar becomes the region that acts as
        // the title bar.
        ExtendsContentIntoTitleBar = true;
        SetTitleBar(AppTitleBar);
        
        AppWindow.SetIcon(Path.Combine(AppContext.BaseDirectory, "Assets/AppIcon.ico"));
        
        _settings = ServiceProvider.Get<Settings>();
        if(!_settings.IsFirstRun)
         rootFrame.Navigate(typeof(MainPage));
        else
            rootFrame.Navigate(typeof(OnboardPage), rootFrame);
    }
}
