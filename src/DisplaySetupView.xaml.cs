/*
 * Display setup page whose next button opens the calibration window through its displayCalibration
 * element.
 */
using System.Windows;
using System.Windows.Controls;
using BelriVex.Properties;

namespace BelriVex
{
    public partial class DisplaySetupView : UserControl
    {
        public DisplaySetupView()
        {
            this.InitializeComponent();
        }

        private void nextButton_Click(object sender, RoutedEventArgs e)
        {
            displayCalibration.ShowCalibrationWindow();
        }
    }
}
