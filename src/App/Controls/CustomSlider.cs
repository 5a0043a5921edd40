/*
 * A slider whose FinalValue follows Value straight away for programmatic changes, but holds back
 * while the user drags. During a drag, a one-shot one-second timer restarts on every value change,
 * so FinalValue updates only after a pause or when the manipulation ends. Writing FinalValue from
 * outside moves Value.
 */
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using System;

namespace App.Controls
{
    public sealed class CustomSlider : Slider
    {
        /// <summary>
        /// Set between ManipulationStarted and ManipulationCompleted. OnValueChanged checks it to
        /// choose between an immediate update and a deferred one.
        /// </summary>
        private bool _isUserDragging;

        public double FinalValue
        {
            get { return (double)GetValue(FinalValueProperty); }
            set { SetValue(FinalValueProperty, value); }
        }

        public static readonly DependencyProperty FinalValueProperty =
            DependencyProperty.Register(
                nameof(FinalValue),
                typeof(double),
                typeof(CustomSlider),
                new PropertyMetadata(0d, OnFinalValueChanged));

        private DispatcherQueueTimer _timer;

        /// <summary>
        /// Setting Value here re-enters OnValueChanged, which writes the same number back. Equal
        /// values raise no further change, so the loop stops.
        /// </summary>
        private static void OnFinalValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is CustomSlider customSlider && e.NewValue is double newValue)
            {
                customSlider.Value = newValue;
            }
        }

        public CustomSlider()
        {
            DefaultStyleKey = typeof(CustomSlider);

            // Turns on the manipulation events that drive _isUserDragging.
            ManipulationMode = ManipulationModes.All;

            // Created on the control's DispatcherQueue, so Tick runs on the UI thread.
            _timer = DispatcherQueue.CreateTimer();
            _timer.IsRepeating = false;
            _timer.Interval = TimeSpan.FromSeconds(1);
            _timer.Tick += Timer_Tick;
        }

        private void Timer_Tick(DispatcherQueueTimer sender, object args)
        {
            FinalValue = Value;
        }

        protected override void OnValueChanged(double oldValue, double newValue)
        {
            base.OnValueChanged(oldValue, newValue);

            // Stopping and then restarting the timer on each drag step keeps FinalValue unchanged
            // until one second passes with no movement.
            if (_timer.IsRunning)
                _timer.Stop();

            if (!_isUserDragging)
            {
                FinalValue = Value;
                return;
            }

            _timer.Start();
        }

        protected override void OnManipulationStarted(ManipulationStartedRoutedEventArgs e)
        {
            base.OnManipulationStarted(e);

            _isUserDragging = true;
        }

        protected override void OnManipulationCompleted(ManipulationCompletedRoutedEventArgs e)
        {
            base.OnManipulationCompleted(e);

            _isUserDragging = false;

            if (_timer.IsRunning)
                _timer.Stop();

            // On release, any pending tick is cancelled and the final position is published at
            // once.
            FinalValue = Value;
        }
    }
}
