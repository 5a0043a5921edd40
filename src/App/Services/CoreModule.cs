/*
 * Registers the core services at load: the dialog service against its interface, and the settings,
 * license and hotkey managers as single shared instances.
 */
using App.Dialogs;
using App.Common.Settings;
using App.BusinessModel;
using MIROLIN.Hotkeys;
using Ninject.Syntax;

namespace App.Services;

internal class CoreModule : IModule
{
    public void Dispose()
    {
    }

    public void OnLoad(IBinder binder)
    {
        binder.Bind<IDialogService, DialogBoxService>();
        binder.BindSingleton<Settings>();
        binder.BindSingleton<LicenseManager>();
        binder.BindSingleton<HotkeyManager>();
    }
}
