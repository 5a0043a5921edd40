/*
 * Replaces the native window procedure of a WinUI window so size limits can be enforced. The
 * constructor swaps in NewWindowProc, which rewrites the WM_GETMINMAXINFO data from MinSize and
 * CanResize and then passes every message on to the previous procedure. Setting MinSize also
 * resizes and centers the window at once, and setting CanResize toggles the style bits behind
 * resizing and maximizing.
 */
using Microsoft.UI.Xaml;

using PInvoke;

using System;
using System.Runtime.InteropServices;

using Windows.Foundation;

using WinUIEx;

using static PInvoke.User32;

namespace App.Common
{
    public class BaseWindow : Microsoft.UI.Xaml.Window
    {
        /// <summary>
        /// Field order must match the native MINMAXINFO layout, because the struct is copied to and
        /// from the message's lParam buffer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct MINMAXINFO
        {
            public POINT ptReserved;
            public POINT ptMaxSize;
            public POINT ptMaxPosition;
            public POINT ptMinTrackSize;
            public POINT ptMaxTrackSize;
        };

        [DllImport("user32", EntryPoint = "SetWindowLongPtr")]
        private static extern IntPtr SetWindowLongPtr(IntPtr hWnd, User32.WindowLongIndexFlags nIndex, WinProc newProc);

        [DllImport("user32.dll", EntryPoint = "CallWindowProc")]
        private static extern IntPtr CallWindowProc(IntPtr lpPrevWndFunc, IntPtr hWnd, User32.WindowMessage Msg, IntPtr wParam, IntPtr lParam);

        private Size _minSize;

        private const int GWL_STYLE = -16;
        private const int WS_MAXIMIZEBOX = 0x10000;
        private const int WS_MINIMIZEBOX = 0x20000;
        private const int WS_SIZEBOX = 0x40000;
        /// <summary>
        /// Clearing these bits removes the resize border and the maximize button; the minimize box
        /// is left as it is.
        /// </summary>
        private const int WINDOW_RESIZE_FLAGS = WS_MAXIMIZEBOX | WS_SIZEBOX;

        private delegate IntPtr WinProc(IntPtr hWnd, User32.WindowMessage Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Held in a field so the delegate given to native code is not garbage collected while it
        /// is still the window procedure.
        /// </summary>
        private WinProc? newWndProc;

        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll")]
        static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, int uFlags);

        public IntPtr WindowHandle => this.GetWindowHandle();
        public Size MinSize
        {
            get => _minSize;

            set
            {
                _minSize = value;
                IntPtr hWnd = WindowHandle;
                // MinSize is in 96-per-inch units; at 144 DPI the scale is 1.5, so 400 by 300
                // becomes 600 by 450 pixels.
                float scale = User32.GetDpiForWindow(hWnd) / 96f;
                int width = (int)(value.Width * scale);
                int height = (int)(value.Height * scale);

                RECT windowBounds;
                User32.GetWindowRect(User32.GetDesktopWindow(), out windowBounds);

                // Centers on the desktop: a 1920-pixel-wide desktop and a 600-pixel window give x
                // = 660.
                int x = (windowBounds.right - windowBounds.left - width) / 2;
                int y = (windowBounds.bottom - windowBounds.top - height) / 2;

                User32.SetWindowPos(hWnd, IntPtr.Zero, x, y, width, height, 0);
            }
        }
        private bool _canResize = true;
        public bool CanResize
        {
            get => _canResize;
            set
            {
                // Only a real change touches the window style; since the field starts true,
                // setting true first does nothing.
                if (_canResize != value)
                {
                    _canResize = value;
                    int style = GetWindowLong(WindowHandle, GWL_STYLE);
                    style = _canResize == true ? style | WINDOW_RESIZE_FLAGS : style & ~WINDOW_RESIZE_FLAGS;
                    SetWindowLong(WindowHandle, GWL_STYLE, style);
                }
            }
        }

        public BaseWindow()
        {
            SubClassing();
        }

        private IntPtr oldWndProc = IntPtr.Zero;

        protected void SubClassing()
        {
            newWndProc = new WinProc(NewWindowProc);
            // The returned previous procedure is kept so NewWindowProc can forward messages to it.
            oldWndProc = SetWindowLongPtr(WindowHandle, User32.WindowLongIndexFlags.GWLP_WNDPROC, newWndProc);
        }

        private IntPtr NewWindowProc(IntPtr hWnd, User32.WindowMessage Msg, IntPtr wParam, IntPtr lParam)
        {
            switch (Msg)
            {
                case User32.WindowMessage.WM_GETMINMAXINFO:

                    var scale = User32.GetDpiForWindow(hWnd) / 96f;
                    MINMAXINFO mmi = (MINMAXINFO)Marshal.PtrToStructure(lParam, typeof(MINMAXINFO))!;

                    // Track sizes are physical pixels, so the minimum is scaled by the window's
                    // DPI each time the message arrives.
                    mmi.ptMinTrackSize.x = (int)(MinSize.Width * scale);
                    mmi.ptMinTrackSize.y = (int)(MinSize.Height * scale);

                    // A window that cannot resize keeps its max track size at the min track size,
                    // so dragging cannot change the size.
                    if (!CanResize)
                    {
                        mmi.ptMaxTrackSize.x = mmi.ptMinTrackSize.x;
                        mmi.ptMaxTrackSize.y = mmi.ptMinTrackSize.y;
                    }

                    Marshal.StructureToPtr(mmi, lParam, true);
                    break;
            }
            // Every message, including the edited WM_GETMINMAXINFO, still goes to the previous
            // procedure for its normal handling.
            return CallWindowProc(oldWndProc, hWnd, Msg, wParam, lParam);
        }
    }
}
