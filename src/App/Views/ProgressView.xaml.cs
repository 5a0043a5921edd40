using App.Dialogs;
using App.ViewModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace App.Views
{
    /// <summary>
    /// ProgressView
    /// </summary>
    public sealed partial class ProgressView : UserControl
    {
        /// <summary>
        /// ProgressView
        /// </summary>
        public ProgressView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ViewModelProperty
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
            "ViewModel", typeof(ExportViewModel), typeof(ProgressView), new PropertyMetadata(null));

        /// <summary>
        /// ViewModel
        /// </summary>
        public ExportViewModel ViewModel
        {
            get
            {
                return (ExportViewModel) GetValue(ViewModelProperty);
            }
            set
            {
                SetValue(ViewModelProperty, value);
            }
        }

        /// <summary>
        /// Event handlers must return void, so this is async void; the export keeps running while
        /// the confirmation dialog is open.
        /// </summary>
        private async void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            CancelExportDialog dialog = new();
            // Cancelling goes ahead only when the dialog closes with PrimaryButton, its "stop the
            // export" choice; any other result leaves the export running.
            if (await dialog.ShowDialogAsync() == CancelExportDialog.CancelExportResult.PrimaryButton)
            {
                var cmd = ViewModel.CancelExportCommand;
                // When CanExecute is false, the click does nothing instead of forcing the command.
                if (cmd.CanExecute(null))
                {
                    cmd.Execute(null);
                }
            }
        }
    }
}
