/*
 * Phone setup page whose next button saves the calibrated world model from its PhoneSetupViewModel
 * DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using BelriVex.Properties;

namespace BelriVex
{
    public partial class PhoneSetupView : UserControl
    {
        public PhoneSetupView()
        {
            this.InitializeComponent();
        }

        private void nextButton_Click(object sender, RoutedEventArgs e)
        {
            PhoneSetupViewModel phoneSetupViewModel = (PhoneSetupViewModel)DataContext;
            // Saves before navigating, so the save setup page receives the updated model; it then
            // runs the main window's SaveSetupViewModelCommand.
            phoneSetupViewModel.SaveCalibratedWorldModel();
            ApplicationViewModel mainViewModel = (ApplicationViewModel)Window.GetWindow(this).DataContext;
            mainViewModel.SaveSetupViewModelCommand.Execute(null);
        }
    }
}
