/*
 * Represents one stem track: its title, its on and off images, its assigned hotkey and its volume.
 * Changes to volume or on/off are reported through VolumeChanged as an int volume, which
 * PlayerViewModel forwards to the player. The hotkey is looked up in the shared HotkeyManager at
 * construction and again each time HotkeyChanged is raised.
 */
using App.Common;
using App.Services;
using MIROLIN.Hotkeys;
using Microsoft.UI.Xaml.Media;
using System;
using System.Linq;
using UnmixEngine;
using Windows.System;

namespace App.ViewModel
{
    public class StemViewModel : ViewModelBase
    {
        /// <summary>
        /// Other is shown as Instruments, and a track outside these five throws.
        /// </summary>
        public string Title => TrackId switch
        {
            TrackId.Vocals => "Vocals",
            TrackId.Piano => "Piano",
            TrackId.Drums => "Drums",
            TrackId.Bass => "Bass",
            TrackId.Other => "Instruments",
            _ => throw new NotImplementedException(),
        };

        public TrackId TrackId { get; }

        /// <summary>
        /// A new BitmapImage is created on each read.
        /// </summary>
        public ImageSource OnImage => new Microsoft.UI.Xaml.Media.Imaging.BitmapImage(
            new Uri("ms-appx:///Assets/Stems/" + (TrackId switch
            {
                TrackId.Vocals => "vocals@2x.png",
                TrackId.Piano => "piano@2x.png",
                TrackId.Drums => "drums@2x.png",
                TrackId.Bass => "bass@2x.png",
                TrackId.Other => "instruments@2x.png",
                _ => throw new NotImplementedException(),
            })));

        public ImageSource OffImage => new Microsoft.UI.Xaml.Media.Imaging.BitmapImage(
            new Uri("ms-appx:///Assets/Stems/" + (TrackId switch
            {
                TrackId.Vocals => "vocals_off@2x.png",
                TrackId.Piano => "piano_off@2x.png",
                TrackId.Drums => "drums_off@2x.png",
                TrackId.Bass => "bass_off@2x.png",
                TrackId.Other => "instruments_off@2x.png",
                _ => throw new NotImplementedException(),
            })));

        public StemViewModel(TrackId trackId)
        {
            TrackId = trackId;

            AssignHotKeys();
            // KeyMgr resolves through ServiceProvider, so Setup must have run before any stem is
            // created.
            KeyMgr.HotkeyChanged += (_, _) => AssignHotKeys();
        }

        private void AssignHotKeys()
        {
            // Picks the first hotkey whose service maps to this track. A hotkey with ServiceName
            // None met during the search throws. With no match, Key and Modifiers keep their
            // earlier values.
            var hotKey = KeyMgr.Hotkeys.FirstOrDefault(x =>
            {
                var trackId = x.ServiceName switch
                {
                    ServiceName.Piano => TrackId.Piano,
                    ServiceName.Drums => TrackId.Drums,
                    ServiceName.Bass => TrackId.Bass,
                    ServiceName.Vocals => TrackId.Vocals,
                    ServiceName.Instruments => TrackId.Other,
                    ServiceName.None => throw new NotImplementedException(),
                    _ => throw new NotImplementedException(),
                };

                return TrackId == trackId;
            });

            if (hotKey != null)
            {
                SetHotKey(hotKey);
            }
        }

        private void SetHotKey(HotkeyModel hotKey)
        {
            _modifiers = hotKey.ShortcutKey.Modifiers;
            _key = hotKey.ShortcutKey.Key;
            OnPropertyChanged(nameof(Key));
            OnPropertyChanged(nameof(Modifiers));
        }


		private static HotkeyManager KeyMgr => ServiceProvider.Get<HotkeyManager>();
        private VirtualKey _key;
		public VirtualKey Key => _key;
        private VirtualKeyModifiers _modifiers;
		public VirtualKeyModifiers Modifiers => _modifiers;

		/// <summary>
		/// This is a public delegate field, not an event. It starts with an empty handler so it can
		/// be invoked when nothing has subscribed.
		/// </summary>
		public EventHandler<int> VolumeChanged = (_, _) => { };

        private bool _isStemOn = true;
        public bool IsStemOn
        {
            get => _isStemOn;
            set => SetProperty(ref _isStemOn, value, isOn =>
            {
	            // Off sends 0. On sends the current slider value truncated, e.g. 73.6 becomes 73.
	            var volume = isOn ? (int)StemVolumeValue : 0;
				VolumeChanged(this, volume);
			}, nameof(IsStemOn));
        }

        private double _stemVolumeValue = 100;
        public double StemVolumeValue
        {
            get => _stemVolumeValue;
            set => SetProperty(ref _stemVolumeValue, value, v =>
			{
				// While the stem is off, slider moves are stored but not sent, so switching back
				// on sends the latest value.
				if (IsStemOn)
					VolumeChanged(this, (int)v);
			}, nameof(StemVolumeValue));
        }

        public void ResetVolume()
        {
            // Turning the stem on first can send the old volume, and setting 100 afterwards sends
            // 100.
            IsStemOn = true;
            StemVolumeValue = 100f;
        }
    }
}
