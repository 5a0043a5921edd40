/*
 * Grid-based view that holds a StemViewModel in a dependency property, so the view model can be
 * set by binding or code; the constructor loads the view's markup.
 */
using App.ViewModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Windows.Foundation.Collections;
using Windows.ApplicationModel.AppService;
using App.Services;

namespace App.Views
{
    public sealed partial class StemView : Grid
    {
        /// <summary>
        /// Default is null, so ViewModel stays null until something sets or binds it.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(StemViewModel), typeof(StemView), new PropertyMetadata(null));

        public StemViewModel ViewModel
        {
            get => (StemViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        public StemView()
        {
            InitializeComponent();
        }
    }
}
