using Microsoft.UI.Xaml;
using WinRT;
using WinRT.Interop;

namespace App.Common;

public static class WindowExtension
{
    public static nint GetWindowHandle(this Window window)
    {
        var nativeWindow = window.As<IWindowNative>();
        return nativeWindow.WindowHandle;
    }
}
