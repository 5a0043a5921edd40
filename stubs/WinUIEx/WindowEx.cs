// Stand-in for WinUIEx.WindowEx (the WinUIEx package, which no registry serves): a plain WinUI
// Window; MainWindow uses only Window's own members.
namespace WinUIEx;

public class WindowEx : Microsoft.UI.Xaml.Window
{
}
