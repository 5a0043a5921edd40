/*
 * Extension methods that tie WinRT pickers and the store context to a WinUI window. Each passes
 * the window's native handle to InitializeWithWindow, which a desktop app needs before these
 * objects can show UI.
 */
using Microsoft.UI.Xaml;
using Windows.Storage.Pickers;
using WinRT.Interop;
using Windows.Services.Store;

namespace App.Common;

public static class FilePickerExtension
{
    public static void SetOwner(this FileOpenPicker picker, Window owner)
    {
        var handle = owner.GetWindowHandle();
        InitializeWithWindow.Initialize(picker, handle);
    }

    public static void SetOwner(this FileSavePicker picker, Window owner)
    {
        var handle = owner.GetWindowHandle();
        InitializeWithWindow.Initialize(picker, handle);
    }

    public static void SetOwner(this FolderPicker picker, Window owner)
    {
        var handle = owner.GetWindowHandle();
        InitializeWithWindow.Initialize(picker, handle);
    }

    /// <summary>
    /// Store dialogs opened through this context are then parented to the owner window.
    /// </summary>
    public static void SetOwner(this StoreContext context, Window owner)
    {
        var handle = owner.GetWindowHandle();
        InitializeWithWindow.Initialize(context, handle);
    }
}
