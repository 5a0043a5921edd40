using App.Services;
using Microsoft.Toolkit.Uwp.Notifications;
using Microsoft.UI.Xaml;
using Microsoft.Windows.PushNotifications;
using System;
using System.Diagnostics;
using Windows.ApplicationModel.Activation;
using WinRT;

namespace App;

/// <summary>
/// Provides application-specific behavior to supplement the default Application class.
/// </summary>
public partial class App : Application
{
    /// <summary>
    /// Initializes the singleton application object.  This is the first line of authored code
    /// executed, and as such is the logical equivalent of main() or WinMain().
    /// </summary>
    public App()
    {
        //LIESTENERS HANDLER
        Services.ServiceProvider.Setup();

        this.InitializeComponent();

        this.UnhandledException += App_UnhandledException;
    }

    private void App_UnhandledException(object sender, Microsoft.UI.Xaml.UnhandledExceptionEventArgs e)
    {
        Debug.WriteLine(e.Exception);
    }


    /// <summary>
    /// Fixed identifier; it is not referenced anywhere in this class.
    /// </summary>
    Guid remote_id = new Guid("fd0a3e34-d283-4778-9ede-ccbefb32c70c");
    /// <summary>
    /// Invoked when the application is launched normally by the end user.  Other entry points
    /// will be used such as when the application is launched to open a specific file.
    /// </summary>
    /// <param name="e">Details about the launch request and process.</param>
    protected override void OnLaunched(Microsoft.UI.Xaml.LaunchActivatedEventArgs e)
    {
        // App activation args
        var appActivationArguments = Microsoft.Windows.AppLifecycle.AppInstance.GetCurrent().GetActivatedEventArgs();
        // Extract the ExtendedActivationKind
        switch (appActivationArguments.Kind)
        {
            case Microsoft.Windows.AppLifecycle.ExtendedActivationKind.ToastNotification:
                var toastArgs = appActivationArguments.Data.As<ToastNotificationActivatedEventArgs>();
                break;
            case Microsoft.Windows.AppLifecycle.ExtendedActivationKind.Push:
                var pushArgs = appActivationArguments.Data.As<PushNotificationReceivedEventArgs>();
                // The push deferral is completed immediately, so no work is held open for the push
                // activation.
                pushArgs.GetDeferral().Complete();
                break;
            case Microsoft.Windows.AppLifecycle.ExtendedActivationKind.Launch:
                break;
        }

        // Toast activations open the "path" argument as a URI; a value that is not a valid
        // absolute URI makes new Uri throw.
        ToastNotificationManagerCompat.OnActivated += toastArgs =>
        {
            var args = ToastArguments.Parse(toastArgs.Argument);
            args.TryGetValue("path", out var path);
            if (path != null)
                Windows.System.Launcher.LaunchUriAsync(new Uri(path));
        };


        m_window = new MainWindow();
        m_window.Activate();
        m_window.Closed += M_window_Closed;
    }

    private void Default_PushReceived(PushNotificationManager sender, PushNotificationReceivedEventArgs args)
    {
    }
    /// <summary>
    /// Closing the main window disposes the services, which is the point at which the hotkeys are
    /// saved.
    /// </summary>
    private void M_window_Closed(object sender, WindowEventArgs args)
    {
        Services.ServiceProvider.Dispose();
    }
    public static Window Window => m_window;
    private static Window m_window;
}
