/*
 * Returns a WinUI window's native handle through WindowNative, for APIs that need an HWND.
 */
using Microsoft.UI.Xaml;
using WinRT;
using WinRT.Interop;

namespace App.Common;

public static class WindowExtension
{
    public static nint GetWindowHandle(this Window window)
    {
        return WindowNative.GetWindowHandle(window);
    }
}
