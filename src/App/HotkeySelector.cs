/*
 * Shows a keyboard shortcut as a button's caption and lets the user record a new one. Clicking
 * toggles an editing flag that swaps the caption for a prompt. While editing, key presses are
 * intercepted in preview, and Ctrl plus a letter A–Z forms a candidate shortcut that is handed to
 * ChangeCommand if the command accepts it. The caption is rebuilt from the KeyboardShortcut
 * dependency property whenever that property changes. Editing ends on Escape, loss of focus or an
 * accepted command.
 */
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Windows.System;
using Windows.UI.Core;
using Button = Microsoft.UI.Xaml.Controls.Button;
using System.Windows.Input;
using App.Hotkeys;

namespace App;

public class HotkeySelector : Button
{
    /// <summary>
    /// Changes to the bound shortcut go through ShortcutChangedCallback so the caption follows the
    /// value; the default is null.
    /// </summary>
    public static readonly DependencyProperty KeyboardShortcutProperty =
        DependencyProperty.Register(
            nameof(KeyboardShortcut), 
            typeof(KeyboardShortcut), 
            typeof(HotkeySelector), 
            new PropertyMetadata(null, new PropertyChangedCallback(ShortcutChangedCallback))
        );

    /// <summary>
    /// The control only proposes shortcuts; storing them is left to this command.
    /// </summary>
    public static readonly DependencyProperty ChangeCommandProperty =
        DependencyProperty.Register(
            nameof(ChangeCommand), 
            typeof(ICommand), 
            typeof(HotkeySelector), 
            null);

    /// <summary>
    /// True while waiting for a key combination; it decides the caption in UpdateContent and
    /// whether key presses are consumed.
    /// </summary>
    private bool _editing;

    private static void ShortcutChangedCallback(DependencyObject Sender, DependencyPropertyChangedEventArgs Args)
    {
        if (Sender is HotkeySelector Selector)
        {
            // Only a non-null new shortcut refreshes the caption; a null value leaves the previous
            // text showing.
            if (Args.NewValue is KeyboardShortcut Shortcut)
            {
                Selector.UpdateContent();
            }
        }
    }

    public KeyboardShortcut KeyboardShortcut
    {
        get => (KeyboardShortcut) GetValue(KeyboardShortcutProperty);
        set => SetValue(KeyboardShortcutProperty, value);
    }
    
    public ICommand ChangeCommand
    {
        get => (ICommand) GetValue(ChangeCommandProperty);
        set => SetValue(ChangeCommandProperty, value);
    }

    private void UpdateContent()
    {
        Content = _editing ? "Press Hotkey" : KeyText;
    }

    /// <summary>
    /// Builds captions such as "Ctrl + A" from Control plus A; Control is the only modifier that is
    /// rendered.
    /// </summary>
    private string KeyText
    {
        get
        {
            var modifiers = KeyboardShortcut.Modifiers;
            var key = KeyboardShortcut.Key;
            var text = "";
            if (modifiers.HasFlag(VirtualKeyModifiers.Control))
            {
                text += "Ctrl + ";
            }

            // Digit keys print as the number alone, so Number5 shows "5" instead of the enum name.
            if (key is >= VirtualKey.Number0 and <= VirtualKey.Number9) // Numbers
            {
                text += key - VirtualKey.Number0;
            }
            else if (key is >= VirtualKey.NumberPad0 and <= VirtualKey.NumberPad9) // Numpad
            {
                text += key - VirtualKey.NumberPad0;
            }
            else
            {
                text += key.ToString();
            }

            return text;
        }
    }

    private void HotkeyEdited(VirtualKey NewKey, VirtualKeyModifiers NewModifiers)
    {
        var ks = new KeyboardShortcut()
        {
            Key = NewKey,
            Modifiers = NewModifiers
        };
        
        // The shortcut is applied only when the command exists and CanExecute accepts it; if it is
        // refused, editing stays active so another combination can be tried.
        if (ChangeCommand?.CanExecute(ks) == true)
        {
            _editing = false;
            ChangeCommand?.Execute(ks);
        }
    }

    protected override void OnPointerPressed(PointerRoutedEventArgs e)
    {
        base.OnPointerPressed(e);

        // Each press toggles the mode, so a second click leaves editing and restores the shortcut
        // text.
        _editing = !_editing;
        UpdateContent();
    }

    protected override void OnLostFocus(RoutedEventArgs E)
    {
        base.OnLostFocus(E);
        CancelEditing();
    }

    private void CancelEditing()
    {
        // Returning early keeps every focus loss outside edit mode from rewriting the caption.
        if (!_editing) return;
        _editing = false;
        Content = KeyText;
    }

    private static bool IsValid(KeyRoutedEventArgs E)
    {
        // Only the letters A through Z are accepted as the main key.
        return E.Key >= VirtualKey.A && E.Key <= VirtualKey.Z;
    }

    private bool IsModifierPressed(KeyRoutedEventArgs E)
    {
        return (InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Control) & CoreVirtualKeyStates.Down) == CoreVirtualKeyStates.Down;
    }

    protected override void OnPreviewKeyDown(KeyRoutedEventArgs E)
    {
        // Repeat key-down events from a held key are marked handled and ignored, so holding a key
        // does nothing more.
        if (E.KeyStatus.RepeatCount > 1)
        {
            E.Handled = true;
            return;
        }
        
        if (_editing)
        {
            // While editing, every press is marked handled so the recorder consumes it.
            E.Handled = true;
            if (E.Key == VirtualKey.Escape)
            {
                CancelEditing();
            }
            else if (IsModifierPressed(E))
            {
                // With Ctrl held, a letter completes the shortcut, which is always recorded with
                // only the Control modifier.
                if (IsValid(E))
                {
                    HotkeyEdited(E.Key, VirtualKeyModifiers.Control);
                }
                else
                {
                    Content = "";
                    Content += Content + "Ctrl + ";
                }
            }
        }
        
        base.OnPreviewKeyDown(E);
    }
}
