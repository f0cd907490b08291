using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BelriVex
{
    /// <summary>
    /// Shows the monitors of the DisplaySetupViewModel that is its DataContext, and calibrates the
    /// chosen one.
    /// </summary>
    public partial class DisplayCalibration : UserControl
    {
        public DisplayCalibration()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Shows the centre marker and then the calibration window on the chosen monitor. A result
        /// goes into the setup and the save page follows; without one the display page stays.
        /// </summary>
        public void ShowCalibrationWindow()
        {
            DisplaySetupViewModel displaySetupViewModel = (DisplaySetupViewModel)DataContext;
            Rectangle bounds = displaySetupViewModel.SelectedMonitor.Bounds;
            DpiScale dpiScale = VisualTreeHelper.GetDpi(this);

            CenterMarkerWindow centerMarkerWindow = new CenterMarkerWindow();
            CoverMonitor(centerMarkerWindow, bounds, dpiScale);
            centerMarkerWindow.ShowDialog();

            CalibrationWindow calibrationWindow = new CalibrationWindow(displaySetupViewModel.CameraType);
            CoverMonitor(calibrationWindow, bounds, dpiScale);
            calibrationWindow.ContentRendered += (sender, e) => calibrationWindow.ShowGuideObjects();
            calibrationWindow.ShowDialog();

            if (calibrationWindow.Result.HasValue)
            {
                displaySetupViewModel.SetCalibrationResult(calibrationWindow.Result.Value);
                ApplicationViewModel mainViewModel = (ApplicationViewModel)Window.GetWindow(this).DataContext;
                mainViewModel.SaveSetupViewModelCommand.Execute(null);
            }
        }

        private void CoverMonitor(Window window, Rectangle bounds, DpiScale dpiScale)
        {
            window.Owner = Window.GetWindow(this);
            window.WindowStyle = WindowStyle.None;
            window.ResizeMode = ResizeMode.NoResize;
            window.Left = bounds.Left / dpiScale.DpiScaleX;
            window.Top = bounds.Top / dpiScale.DpiScaleY;
            window.Width = bounds.Width / dpiScale.DpiScaleX;
            window.Height = bounds.Height / dpiScale.DpiScaleY;
        }
    }
}
