/*
 * Hosts the player controls for a PlayerViewModel and keeps the progress slider and the view
 * model's Position in step in both directions. Changes to Position from the player move the
 * slider, and moves made by the user write back to Position. Two flags stop the two directions
 * from feeding each other: one marks slider changes made by code, the other marks an ongoing drag.
 * The view also shows a signed pitch offset built from the semitone and cent sliders, and switches
 * an info panel between pitch and tempo help.
 */
using App.Common;
using App.Controls;
using App.ViewModel;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Navigation;
using System.ComponentModel;
using Microsoft.UI.Xaml.Controls.Primitives;

namespace App.Views;

public sealed partial class PlayerView : Grid
{
    public PlayerView()
    {
        InitializeComponent();
    }

    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(
            nameof(ViewModel),
            typeof(PlayerViewModel),
            typeof(PlayerView),
            new PropertyMetadata(null, new PropertyChangedCallback(OnViewModelChanged)));

    public PlayerViewModel ViewModel
    {
        get => (PlayerViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    /// <summary>
    /// Moves the PropertyChanged subscription from the old view model to the new one, so only the
    /// current one drives this view. It also puts the slider at the new Position and resets the
    /// pitch text.
    /// </summary>
    private static void OnViewModelChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
    {
        if (args.OldValue is PlayerViewModel oldViewModel)
        {
            oldViewModel.PropertyChanged -= ((PlayerView)o).ViewModel_PropertyChanged;
        }

        if (args.NewValue is PlayerViewModel newViewModel)
        {
            newViewModel.PropertyChanged += ((PlayerView)o).ViewModel_PropertyChanged;
            ((PlayerView)o).ProgressSlider.Value = newViewModel.Position;
            ((PlayerView)o).PitchValueTextBox.Text = "0.00";
        }
    }

    private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Swaps the tempo slider's style between two resources as tempo is turned on or off.
        if (e.PropertyName == "IsTempoOn")
        {
            if (ViewModel.IsTempoOn)
            {
                TempoSlider.Style = (Style)Resources["EnabledTempoSliderStyle"];
            }
            else
            {
                TempoSlider.Style = (Style)Resources["DisabledTempoSliderStyle"];
            }
        }

        // Skipped during a drag so that player updates don't pull the thumb from under the user's
        // finger.
        if (e.PropertyName == "Position" && !_isSeeking)
        {
            // Clearing the flag around the assignment keeps ProgressSlider_ValueChanged from
            // sending this same value back as a seek.
            _isUserClicked = false;
            ProgressSlider.Value = ViewModel.Position;
            _isUserClicked = true;
        }
    }

    /// <summary>
    /// True between the start and end of a manipulation on a slider.
    /// </summary>
    private bool _isSeeking = false;

    private void Slider_ManipulationStarted(object sender, ManipulationStartedRoutedEventArgs e)
    {
        _isSeeking = true;
    }

    private void Slider_ManipulationCompleted(object sender, ManipulationCompletedRoutedEventArgs e)
    {
        var slider = (Slider)sender;

        // The cast truncates, so a value of 12.7 seeks to 12.
        ViewModel.Position = ((int)slider.Value);
        _isSeeking = false;
    }

    /// <summary>
    /// False only while code sets the slider from Position.
    /// </summary>
    private bool _isUserClicked = true;

    private void ProgressSlider_ValueChanged(object sender, RangeBaseValueChangedEventArgs e)
    {
        // Only seek if value was from user click, not from player updates
        if (_isUserClicked)
        {
            // The drag check runs when the queued work runs, not when the value changed. Values
            // from a drag are dropped, and the final value is written when the manipulation
            // completes.
            DispatcherQueue.TryEnqueue(delegate ()
            {
                // If user finishes slider sliding, seek
                if (!_isSeeking)
                {
                    ViewModel.Position = (int)e.NewValue;
                }
            });
        }
    }

    private void PitchChanged(object sender, RangeBaseValueChangedEventArgs e)
    {
        // Cents are hundredths of a semitone. For example, 2 semitones and -50 cents give 1.5,
        // shown as "+1.50".
        var pitchOffset = SemitonesSlider.Value + CentsSlider.Value / 100;

        // The second format section handles negative values. Zero falls in the first section and
        // shows as "+0.00".
        PitchValueTextBox.Text = $"{pitchOffset:+0.00;-0.00}";
    }

    private void PitchInfoButton_Click(object sender, RoutedEventArgs e)
    {
        InfoPanel.Visibility = Visibility.Visible;
        PitchInfo.Visibility = Visibility.Visible;
        TempoInfo.Visibility = Visibility.Collapsed;
    }

    private void InfoCloseButton_Click(object sender, RoutedEventArgs e)
    {
        InfoPanel.Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// Each time the flyout opens, the info panel starts hidden.
    /// </summary>
    private void Flyout_Opening(object sender, object e)
    {
        InfoPanel.Visibility= Visibility.Collapsed;
    }
    
    private void TempoInfoButton_Click(object sender, RoutedEventArgs e)
    {
        InfoPanel.Visibility = Visibility.Visible;
        PitchInfo.Visibility = Visibility.Collapsed;
        TempoInfo.Visibility = Visibility.Visible;
    }
}
