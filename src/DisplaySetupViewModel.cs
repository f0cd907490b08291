using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BelriVex
{
    /// <summary>
    /// The monitors to choose from, and the calibration result of the chosen one.
    /// </summary>
    public class DisplaySetupViewModel : INotifyPropertyChanged
    {
        private readonly WorldModel _calibratedWorldModel;
        private Screen _selectedMonitor;

        public DisplaySetupViewModel(WorldModelManager worldModelManager, WorldModel calibratedWorldModel)
        {
            _calibratedWorldModel = calibratedWorldModel;
            RefreshDisplaySettings();
        }

        public ObservableCollection<Screen> Monitors { get; } = new ObservableCollection<Screen>();

        public Screen SelectedMonitor
        {
            get => _selectedMonitor;
            set
            {
                if (_selectedMonitor != value)
                {
                    _selectedMonitor = value;
                    NotifyPropertyChanged(nameof(SelectedMonitor));
                }
            }
        }

        public CameraType CameraType => _calibratedWorldModel.CameraType;

        /// <summary>
        /// Reads the monitors again. The chosen one stays chosen while it is there; otherwise the
        /// primary one is.
        /// </summary>
        public void RefreshDisplaySettings()
        {
            string selected = SelectedMonitor?.DeviceName;
            Monitors.Clear();
            foreach (Screen screen in Screen.AllScreens)
                Monitors.Add(screen);
            SelectedMonitor = Monitors.FirstOrDefault(s => s.DeviceName == selected) ?? Monitors.FirstOrDefault(s => s.Primary);
        }

        /// <summary>
        /// Physical size in metres = size in DIPs × the camera's width ÷ the marker distance;
        /// resolution in pixels = size in DIPs × the DPI scale.
        /// </summary>
        public void SetCalibrationResult(CalibrationResult result)
        {
            double metresPerDip = result.PhysicalCameraWidth / result.MarkerDistance;
            _calibratedWorldModel.ScreenWidth = result.Width * metresPerDip;
            _calibratedWorldModel.ScreenHeight = result.Height * metresPerDip;
            _calibratedWorldModel.ResolutionWidth = (int)Math.Round(result.Width * result.DpiScale.DpiScaleX);
            _calibratedWorldModel.ResolutionHeight = (int)Math.Round(result.Height * result.DpiScale.DpiScaleY);
        }

        public void Clear()
        {
            SelectedMonitor = Monitors.FirstOrDefault(s => s.Primary);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
