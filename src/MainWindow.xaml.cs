/*
 * Main window code-behind: it owns the ApplicationViewModel and makes it the DataContext. It
 * forwards closing, display changes, navigation and back to it.
 */
using System;
using System.Windows;
using Microsoft.Win32;

namespace BelriVex
{
    public partial class MainWindow : Window
    {
        private readonly ApplicationViewModel _applicationViewModel = new ApplicationViewModel();

        public MainWindow()
        {
            InitializeComponent();
            DataContext = _applicationViewModel;
            // The view model may set Cancel here; the tests show it does so while a firmware
            // upgrade runs.
            Closing += _applicationViewModel.OnClosing;
            // The event may come on another thread; the monitors are read again on the UI thread.
            SystemEvents.DisplaySettingsChanged += (sender, e) =>
                Dispatcher.BeginInvoke(new Action(_applicationViewModel.RefreshMonitors));
        }

        private void navButton_Click(object sender, RoutedEventArgs e)
        {
            // Each nav button's DataContext is the NavItem it stands for.
            _applicationViewModel.CurrentNavItem = (NavItem)((FrameworkElement)sender).DataContext;
        }

        private void backButton_Click(object sender, RoutedEventArgs e)
        {
            _applicationViewModel.BackRequested();
        }
    }
}
