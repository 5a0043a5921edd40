/*
 * Wraps one MediaPlayer for the UI: it holds the five stem view models, turns the pitch and tempo
 * controls into player values, and relays player events as property changes. Each StemViewModel's
 * VolumeChanged is forwarded to Player.SetTrackVolume, and the pitch and tempo setters push their
 * value through SetPitch or SetTempo. The owner calls Dispose when it replaces or leaves the
 * player, which resets the effects and closes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnmixEngine;
using System.Windows.Input;
using App.Common;
using CommunityToolkit.Mvvm.Input;
using App.Services;
using MIROLIN.Hotkeys;
using Windows.System;
using Microsoft.UI.Xaml.Media.Imaging;

namespace App.ViewModel
{
	public partial class PlayerViewModel : ViewModelBase, IDisposable
	{
		/// <summary>
		/// The order here is the order of the Stems list.
		/// </summary>
		private static readonly TrackId[] _stems = new[]
	{
		TrackId.Drums,
		TrackId.Vocals,
		TrackId.Piano,
		TrackId.Bass,
		TrackId.Other 
	};
        private bool _isPitchOn;

		private int _cents;
		private int _semitones;

		private bool _isTempoOn;
		private double _tempo;


		ICommand? _playPauseCommand;
		ICommand? _resetStemVolumesCommand;

		public PlayerViewModel(MediaPlayer player)
		{
			// Tempo is kept as a percentage, so 100 is normal speed.
			_tempo = 100;

			Player = player;
            player.PositionChanged += Player_PositionChanged;
			player.StateChanged += Player_StateChanged;

			Stems = _stems
				.Select(CreateStemViewModel)
				.ToList();
		}

		public MediaPlayer Player { get; }

		public List<StemViewModel> Stems { get; }

		public int Duration => (int)Player.Duration.TotalSeconds;

		public int Position
		{ 
			get => (int)Player.Position.TotalSeconds;
			set
			{
				// Only whole seconds are compared. A binding that writes back the second it just
				// read, e.g. 12 while playing at 12.7 s, therefore does not seek.
				if ((int)Player.Position.TotalSeconds != value)
				{
					Player.Position = TimeSpan.FromSeconds(value);
				}
			}
		}

		/// <summary>
		/// Buffering counts as playing, so PlayPause pauses rather than restarts while the player
		/// buffers.
		/// </summary>
		public bool IsPlaying => Player.State == PlayerState.Playing || Player.State ==  PlayerState.Buffering;
		public bool CanSeek => Player.State != PlayerState.Closed && Player.State != PlayerState.Buffering;

		public bool IsPitchOn
		{
			get => _isPitchOn;
			set => SetProperty(ref _isPitchOn, value, isOn => SetPitch(), nameof(IsPitchOn));
		}

		public int Cents
		{
			get => _cents;
			set => SetProperty(ref _cents, value, _=> SetPitch(), nameof(Cents));
		}

		public int Semitones
		{
			get => _semitones;
			set => SetProperty(ref _semitones, value, _ => SetPitch(), nameof(Semitones));
		}

		public bool IsTempoOn
		{
			get => _isTempoOn;
			set => SetProperty(ref _isTempoOn, value, _ => SetTempo(), nameof(IsTempoOn));
		}

		public double Tempo
		{
			get => _tempo;
			set => SetProperty(ref _tempo, value, _ => SetTempo(), nameof(Tempo));
		}

		/// <summary>
		/// Cents are hundredths of a semitone, so 2 semitones and 50 cents give 2.5.
		/// </summary>
		private double Pitch => Semitones + Cents / 100d;

		public ICommand PlayPauseCommand => _playPauseCommand
			??= new RelayCommand(PlayPause);

		private void PlayPause()
		{
			if(IsPlaying)
				Player.Pause();
			else
				Player.Play();
		}

		public ICommand ResetStemVolumesCommand => _resetStemVolumesCommand
			??= new RelayCommand(ResetStemVolumes);

		ICommand? _resetPitchCommand;
		public ICommand ResetPitchCommand => _resetPitchCommand
			??= new RelayCommand(ResetPitch);


		ICommand? _resetTempoCommand;
		public ICommand ResetTempoCommand => _resetTempoCommand
			??= new RelayCommand(ResetTempo);


		private void ResetTempo()
		{
			if (IsTempoOn)
			{
				Tempo = 100f;
			}
		}

		private void ResetPitch()
		{
			if (IsPitchOn)
			{
				Semitones = 0;
				Cents = 0;
			}
		}

		private void ResetStemVolumes()
		{
			foreach (var stem in Stems)
			{
				stem.ResetVolume();
			}
		}

		private void SetPitch()
		{
			Player.Pitch = IsPitchOn ? Pitch : 0;
		}

		private void SetTempo()
		{
			// With tempo on, 150 percent becomes a rate of 1.5. With it off, the rate is always 1.
			Player.Tempo = IsTempoOn ? Tempo / 100 : 1;
		}


		StemViewModel CreateStemViewModel(TrackId track)
		{

			var stem = new StemViewModel(track);
			stem.VolumeChanged += Stem_VolumeChanged;

			return stem;

		}

		private void Stem_VolumeChanged(object? sender, int volume)
		{
			var stem = sender as StemViewModel;

			Player.SetTrackVolume(stem.TrackId, volume);
		}



		private void Player_PositionChanged(object? sender, PositionChangeEventArgs e)
		{

			// Player events are handled by queuing the notification onto DispatcherQueue, instead
			// of raising it inside the player's callback.
			DispatcherQueue.TryEnqueue(() =>
			{

				OnPropertyChanged(nameof(Position));

			});

		}

		private void Player_StateChanged(object? sender, StateChangeEventArgs e)
		{
			DispatcherQueue.TryEnqueue(() =>
			{
				OnPropertyChanged(nameof(IsPlaying));
				OnPropertyChanged(nameof(CanSeek));
			});
		}

		#region IDisposable implementation
		bool disposedValue;
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					// Switching the effects off goes through the setters, so SetPitch and SetTempo
					// return the player to pitch 0 and rate 1 before it is closed. Once
					// disposedValue is set, later calls do nothing.
					IsPitchOn = false;
					IsTempoOn = false;

					Player.Close();
				}

				disposedValue = true;
			}
		}

		public void Dispose()
		{
			// Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}




}
