/*
 * Drives the main page: it opens an audio file into a PlayerViewModel, exports either the current
 * mix or five separate stems, and reflects license state. OpenFile and Back create and tear down
 * the player. Export builds a MediaExporter from the player's pitch, tempo and stem volumes, then
 * hands it to an ExportViewModel and starts it. The completion is handled on the dispatcher queue:
 * it raises ExportCompleted with a file or folder path, consumes one export on success, and closes
 * the export view.
 */
using App.BusinessModel;
using LicenseManager = App.BusinessModel.LicenseManager;
using App.BusinessModel.Store;
using App.BusinessModel.Store.Base;
using App.Common;
using App.Common.Settings;
using App.Dialogs;
using Microsoft.UI.Dispatching;
using System;
using UnmixEngine;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Windows.Storage;
using WinRT;
using WinRT.Interop;
using Windows.Media.MediaProperties;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using App.Services;
using MIROLIN.Hotkeys;

namespace App.ViewModel
{
    public class MainPageViewModel : ViewModelBase
    {
        public enum Error
        {
	        InvalidFile,
            ExportFailed
        }

        public struct ExportSettings
        {
	        public bool IsMix;
            public string Path;
        }

        /// <summary>
        /// Both events start with an empty handler, so they can be invoked directly, with no null
        /// check, when nobody has subscribed.
        /// </summary>
        public event EventHandler<Error> ErrorOccurred = (_, _) => { };
        public event EventHandler<ExportSettings> ExportCompleted = (_, _)=>{};

        StorageFile _sourceFile = default!;

        PlayerViewModel _playerViewModel = default!;
        bool _isSplitterGridVisible;

        ICommand _openFileCommand = default!;

        bool _showExportView;
        ExportViewModel? _exportViewModel;
        public ICommand? _exportMixCommand;
        public ICommand? _exportAllCommand;
        ICommand? _backCommand;

        public MainPageViewModel(Settings settings, IDialogService dialogService, LicenseManager licenseManager, HotkeyManager hotkeyManager)
        {
	        Settings = settings;
	        // The binding is not a singleton, so every time this view model is resolved it marks
	        // the first run as over and registers every hotkey again.
	        Settings.IsFirstRun = false;
	       
            hotkeyManager.RegisterAll();
	        
	        LicenseManager = licenseManager;
	        LicenseManager.LicenseUpdated += LicenseManager_LicenseUpdated;
        }

        private void LicenseManager_LicenseUpdated(object? sender, ILicense e)
        {
            OnPropertyChanged("RemainingExports");
            OnPropertyChanged("IsExportLimitReached");
            OnPropertyChanged("IsTrialExpired");
            OnPropertyChanged("IsPurchased");
        }

        public LicenseManager LicenseManager { get; }

        public StorageFile SourceFile
        {
	        get => _sourceFile;
	        set => SetProperty(ref _sourceFile, value);
        }

        public bool IsSplitterGridVisible
        {
	        get => _isSplitterGridVisible;
	        set => SetProperty(ref _isSplitterGridVisible, value);
        }

        public int RemainingExports => LicenseManager.License.RemainingExports;
        public int RemainingDays => LicenseManager.License.RemainingDays;

        public bool IsPurchased => LicenseManager.License.IsPurchased;
        /// <summary>
        /// Zero or a negative count both count as reached, e.g. RemainingExports 0 gives true.
        /// </summary>
        public bool IsExportLimitReached => RemainingExports <= 0;
        public bool IsTrialExpired => LicenseManager.License.IsExpired;
        public Settings Settings { get; }

        public PlayerViewModel? PlayerViewModel
        {
	        get => _playerViewModel;
	        set => SetProperty(ref _playerViewModel, value);
        }
        public ICommand OpenFileCommand => _openFileCommand ??= new RelayCommand<StorageFile>(OpenFile);

        /// <summary>
        /// A file that the player cannot open leaves SourceFile, the previous PlayerViewModel and
        /// the splitter state as they were; its player is closed before ErrorOccurred is raised.
        /// </summary>
        public void OpenFile(StorageFile file)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));

            var player = new MediaPlayer();
			if (player.OpenUrl(file.Path))
            {
                SourceFile = file;
                // The previous player is closed, as Back does, before the new one replaces it.
                PlayerViewModel?.Dispose();
                PlayerViewModel = new PlayerViewModel(player);
                IsSplitterGridVisible = true;
            }
            else
            {
                player.Close();
                ErrorOccurred(this, Error.InvalidFile);
            }
        }


        public bool ShowExportView
        {
            get => _showExportView;
            set => SetProperty(ref _showExportView, value);
        }

        public ExportViewModel? ExportViewModel
        {
	        get => _exportViewModel;
	        set => SetProperty(ref _exportViewModel, value);
        }

        public ICommand ExportMixCommand => _exportMixCommand
	        ??= new RelayCommand<IStorageFile>(ExportMix);

        private void ExportMix(IStorageFile filePath)
        {
            Export(isMix: true, paths: new[] { filePath.Path});
        }

        public ICommand ExportAllCommand => _exportAllCommand
	        ??= new RelayCommand<Tuple<string, string>>(ExportAll);

        private void ExportAll(Tuple<string, string> obj)
        {
	        var (selectedFolder, fileExtension) = obj;

	        if (!Directory.Exists(selectedFolder))
		        Directory.CreateDirectory(selectedFolder);

	        var fileName = SourceFile.Name;
	        // "song.mp3" gives "song"; a name with no dot is kept whole.
	        var baseFileName = Path.GetFileNameWithoutExtension(fileName);

	        // Five paths in a fixed order, one per stem. For example, folder C:\Out, source
	        // song.mp3 and extension .wav give C:\Out\song-vocals.wav through
	        // C:\Out\song-instruments.wav.
	        var filePaths = new[]
	        {
		        $"{selectedFolder}\\{baseFileName}-vocals{fileExtension}",
		        $"{selectedFolder}\\{baseFileName}-piano{fileExtension}",
		        $"{selectedFolder}\\{baseFileName}-drums{fileExtension}",
		        $"{selectedFolder}\\{baseFileName}-bass{fileExtension}",
		        $"{selectedFolder}\\{baseFileName}-instruments{fileExtension}"
	        };

	        Export(isMix: false, paths: filePaths);
        }

        private void Export(bool isMix, string[] paths)
        {
	        // Playback is paused through the same command the UI uses, before the exporter is
	        // built.
	        if (PlayerViewModel?.IsPlaying == true)
		        PlayerViewModel.PlayPauseCommand.Execute(null);

	        var exporter = new MediaExporter(SourceFile.Path);
	        // Without a player the export falls back to no pitch shift (0) and normal tempo (1).
	        // These are the same values PlayerViewModel sends to the player when its controls are
	        // off.
	        exporter.SetPitch(PlayerViewModel?.Player.Pitch ?? 0);
	        exporter.SetTempo(PlayerViewModel?.Player.Tempo ?? 1);
	        if (isMix)
	        {
		        // Only a mix copies the stem settings: a stem that is off exports at volume 0, and
		        // the rest export at their slider value truncated to an int. PlayerViewModel is
		        // dereferenced here without a check, so a mix needs an open file.
		        foreach (var stem in PlayerViewModel!.Stems)
			        exporter.SetTrackVolume(stem.TrackId, stem.IsStemOn ? (int)stem.StemVolumeValue : 0);
	        }
	        
	        ExportViewModel =
		        new ExportViewModel(exporter, isMix: isMix, paths);

	        // The handler is attached before StartCommand runs, so a completion raised during the
	        // start itself still reaches it.
	        ExportViewModel.ExportCompleted += ExportViewModel_ExportCompleted;
	        ExportViewModel.StartCommand.Execute(null);
	        ShowExportView = true;
        }

        private void ExportViewModel_ExportCompleted(object? sender, ExportViewModel.ExportEventArgs e)
        {
	        // The work is queued onto DispatcherQueue, so property changes and ExportCompleted are
	        // raised from the dispatcher rather than from inside the ExportViewModel event.
	        DispatcherQueue.TryEnqueue(() =>
	        {
		        if (e.status == ExportViewModel.ExportEventArgs.Status.Success)
		        {
					if (sender is ExportViewModel vm)
					{
						var path = vm.FilePaths[0];
						// A full export reports its folder by cutting off the last backslash
						// segment, so C:\Out\song-vocals.wav becomes C:\Out. A mix reports its
						// single file path.
						if (!vm.IsMix)
							path = path.Remove(path.LastIndexOf("\\"));

						ExportCompleted(this, new ExportSettings { IsMix = vm.IsMix, Path = path });
					}

					// One export is consumed only on success, after ExportCompleted has been
					// raised. RemainingExports and IsExportLimitReached are then re-announced so
					// bindings read the new count.
					LicenseManager.License.ConsumeExport();
					OnPropertyChanged("RemainingExports");
					OnPropertyChanged("IsExportLimitReached");
				}

		        // This runs for every status, so a failed export also closes the export view and
		        // drops its view model.
		        ShowExportView = false;
				ExportViewModel = null;
			});
        }

        void OnExpireTrial()
        {
            PlayerViewModel?.Player.Pause();
        }

        public ICommand BackCommand => _backCommand
	        ??= new RelayCommand(Back);

        private void Back()
        {
	        // Dispose closes the media player before the reference is dropped and the splitter
	        // grid is hidden.
	        PlayerViewModel?.Dispose();
	        PlayerViewModel = null;
	        IsSplitterGridVisible = false;
        }
    }
}
