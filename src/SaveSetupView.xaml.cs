/*
 * Save setup page: its previous button returns to the setup page for the chosen device type, and
 * its save button stores the world model under the typed name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BelriVex.Properties;

namespace BelriVex
{
    public partial class SaveSetupView : UserControl
    {
        public SaveSetupView()
        {
            this.InitializeComponent();
        }

        private void previousButton_Click(object sender, RoutedEventArgs e)
        {
            SaveSetupViewModel saveSetupViewModel = (SaveSetupViewModel)this.DataContext;
            ApplicationViewModel mainViewModel = (ApplicationViewModel)Window.GetWindow(this).DataContext;
            // Display devices go back to display setup; every other device type goes to phone
            // setup.
            if (saveSetupViewModel.DeviceType == DeviceType.Display)
            {
                mainViewModel.DisplaySetupViewModelCommand.Execute(null);
            }
            else
            {
                mainViewModel.PhoneSetupViewModelCommand.Execute(null);
            }                
        }

        private async void saveWorldModel_Click(object sender, RoutedEventArgs e)
        {
            SaveSetupViewModel saveSetupViewModel = (SaveSetupViewModel)this.DataContext;
            // Navigates home only when the save reports success; on failure the page stays open
            // with the entered name.
            if (await saveSetupViewModel.SaveWorldModel(SetupNameTextBox.Text))
            {
                ApplicationViewModel mainViewModel = (ApplicationViewModel)Window.GetWindow(this).DataContext;
                mainViewModel.HomeViewModelCommand.Execute(null);
            }
        }

    }
}
