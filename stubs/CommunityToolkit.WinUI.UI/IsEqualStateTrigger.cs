// Stand-in for CommunityToolkit.WinUI.UI.Triggers.IsEqualStateTrigger (the CommunityToolkit.WinUI.UI
// package, which no registry serves): a state trigger that is active while Value equals To.
using Microsoft.UI.Xaml;

namespace CommunityToolkit.WinUI.UI.Triggers;

public class IsEqualStateTrigger : StateTriggerBase
{
    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
        nameof(Value), typeof(object), typeof(IsEqualStateTrigger), new PropertyMetadata(null, OnChanged));

    public static readonly DependencyProperty ToProperty = DependencyProperty.Register(
        nameof(To), typeof(object), typeof(IsEqualStateTrigger), new PropertyMetadata(null, OnChanged));

    public object Value
    {
        get => GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    public object To
    {
        get => GetValue(ToProperty);
        set => SetValue(ToProperty, value);
    }

    private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var trigger = (IsEqualStateTrigger)d;
        // Plain Equals here, so a string never matches an enum; the toolkit trigger converts types
        // before comparing.
        trigger.SetActive(Equals(trigger.Value, trigger.To));
    }
}
