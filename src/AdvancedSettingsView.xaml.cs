/*
 * Page code-behind: the upgrade button asks for a file and passes its path to the view model in
 * the DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace BelriVex
{
    public partial class AdvancedSettingsView : UserControl
    {
        public AdvancedSettingsView()
        {
            this.InitializeComponent();
        }

        private void upgradeButton_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // ShowDialog returns bool?, and only true starts an upgrade.
            if (openFileDialog.ShowDialog() == true)
                ((AdvancedSettingsViewModel)DataContext).UpgradeFirmware(openFileDialog.FileName);
        }
    }
}
