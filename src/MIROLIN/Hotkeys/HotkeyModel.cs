/*
 * Holds one hotkey binding: the ServiceName it triggers, its key plus modifiers as a
 * KeyboardShortcut, its list position in Index, and an IsDefault flag.
 */
using App.Hotkeys;
using Windows.System;
using Windows.System.Diagnostics;

namespace MIROLIN.Hotkeys;

public class HotkeyModel
{
    public HotkeyModel(ServiceName ServiceName, VirtualKey Key, VirtualKeyModifiers Modifiers, int index,bool isDefault = true)
    {
        this.ServiceName = ServiceName;
        ShortcutKey = new KeyboardShortcut() { Key = Key, Modifiers = Modifiers };
        // IsDefault is true unless the caller passes false.
        IsDefault = isDefault;
        Index = index;

    }

    public ServiceName ServiceName { get; set; }
    public int Index { get; set; }
    public bool IsDefault { get; set; }
    public KeyboardShortcut ShortcutKey { get; set; }
}
