/*
 * Runs one export for the UI. The start command subscribes to exporter progress, then exports
 * either a mix to the first path or stems to every path. Each report is queued onto the dispatcher
 * before it updates ProgressPercent or raises ExportCompleted. Cancelling only asks the exporter
 * to stop, and the result still arrives as a Cancelled report.
 */
using System;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using Drawing = System.Drawing;
using UnmixEngine;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using WinRT.Interop;
using Microsoft.UI;
using System.Runtime.InteropServices;
using App.Controls;
using static App.ViewModel.ExportViewModel;

namespace App.ViewModel;

public partial class ExportViewModel : Common.ViewModelBase
{
    public struct ExportEventArgs
    {
        public enum Status { Success, Cancelled, Error }
        public Status status;
    }
    readonly MediaExporter _exporter;
    ICommand? _startCommand;
    int _progressPercent;
    ICommand? _cancelExportCommand;

    /// <summary>
    /// Starts with an empty handler, so Invoke needs no null check when nobody has subscribed.
    /// </summary>
    public event EventHandler<ExportEventArgs> ExportCompleted = (_, _) => { };

    public string Title => IsMix ? "Exporting Mix" : "Exporting Stems";
    public ExportViewModel(MediaExporter exporter, bool isMix, string[] paths)
    {
        _exporter = exporter;
        IsMix = isMix;
        FilePaths = paths;
    }

    public bool IsMix { get; }
    public string[] FilePaths { get; }

    public ICommand StartCommand => _startCommand ??= new RelayCommand(Start);
    private void Start()
    {
        // Subscribing before the export call means reports raised as soon as the export begins
        // still reach the handler.
        _exporter.ProgressChanged += Exporter_ProgressChanged;
        if (IsMix)
            _exporter.ExportMix(FilePaths[0]);
        else
            _exporter.ExportTracks(FilePaths);
    }

    public int ProgressPercent
    {
        get => _progressPercent;
        set => SetProperty(ref _progressPercent, value);
    }


    private void Exporter_ProgressChanged(object sender, ProgressChangeEventArgs e)
    {
        DispatcherQueue.TryEnqueue(() =>
        {
            // Every state other than Started or InProgress sets the bar back to 0, including
            // Finished. For example, InProgress with Progress 40 shows 40, then Finished shows 0.
            ProgressPercent = e.State switch
            {
                ExporterState.Started => 0,
                ExporterState.InProgress => e.Progress,
                _ => 0
            };
            // Only Cancelled, Error and Finished raise ExportCompleted, each with its own status.
            // Started and InProgress raise nothing.
            switch (e.State)
            {
                case ExporterState.Cancelled:
                    ExportCompleted.Invoke(this, new ExportEventArgs { status = ExportEventArgs.Status.Cancelled });
                    break;
                case ExporterState.Error:
                    ExportCompleted.Invoke(this, new ExportEventArgs { status = ExportEventArgs.Status.Error });
                    break;
                case ExporterState.Finished:
                    ExportCompleted.Invoke(this, new ExportEventArgs { status = ExportEventArgs.Status.Success });
                    break;
            }
        });
    }

    public ICommand CancelExportCommand => _cancelExportCommand ??= new RelayCommand(CancelExport);
    private void CancelExport()
    {
        _exporter.Cancel();
    }
}
