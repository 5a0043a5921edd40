/*
 * Holds one key and its modifier flags as a keyboard shortcut.
 */
using Windows.System;

namespace App.Hotkeys
{
    public struct KeyboardShortcut
    {
        public VirtualKey Key { get; set; }
        public VirtualKeyModifiers Modifiers { get; set; }
    }
}
