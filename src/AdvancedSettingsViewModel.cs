/*
 * Tracks the eye tracker's connection and a firmware upgrade as two bindable states. The
 * constructor connects at once. UpgradeFirmware sets both states to their busy values and lets the
 * tracker's task run. It then posts the outcome through the given dispatcher, so bindings see each
 * change on that dispatcher's thread. OnClosing lets the tracker go only when closing goes ahead.
 */
using System;
using System.ComponentModel;
using System.Windows.Threading;

namespace BelriVex
{
    public enum CameraStatus
    {
        Disconnected,
        Connected,
        UpgradingFirmware
    }

    public enum FirmwareUpgradeStatus
    {
        None,
        Upgrading,
        Succeeded,
        Failed
    }

    /// <summary>
    /// The eye tracker's state and its firmware upgrade. States change on the UI thread.
    /// </summary>
    public class AdvancedSettingsViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The upgrade's continuation may run on another thread, so it posts its state changes
        /// through this dispatcher.
        /// </summary>
        private readonly Dispatcher _dispatcher;
        private readonly EyeTracker _eyeTracker = new EyeTracker();
        private CameraStatus _cameraState;
        private FirmwareUpgradeStatus _firmwareUpgradeState;

        public AdvancedSettingsViewModel(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher;
            // Disconnected is the enum's default value, so a failed connect leaves the state
            // unchanged and raises no notification.
            CameraState = _eyeTracker.Connect() ? CameraStatus.Connected : CameraStatus.Disconnected;
        }

        public CameraStatus CameraState
        {
            get => _cameraState;
            set
            {
                // Setting an equal value raises no PropertyChanged, so bindings are not refreshed
                // for repeats.
                if (_cameraState != value)
                {
                    _cameraState = value;
                    NotifyPropertyChanged(nameof(CameraState));
                }
            }
        }

        public FirmwareUpgradeStatus FirmwareUpgradeState
        {
            get => _firmwareUpgradeState;
            set
            {
                if (_firmwareUpgradeState != value)
                {
                    _firmwareUpgradeState = value;
                    NotifyPropertyChanged(nameof(FirmwareUpgradeState));
                }
            }
        }

        /// <summary>
        /// Flashes the firmware file at the given path; the tracker is connected again afterwards.
        /// </summary>
        public void UpgradeFirmware(string path)
        {
            // Both states change before the task starts, and CameraState stays at
            // UpgradingFirmware until the posted action runs.
            CameraState = CameraStatus.UpgradingFirmware;
            FirmwareUpgradeState = FirmwareUpgradeStatus.Upgrading;
            // The continuation runs only once the task has ended, so reading upgrade.Result inside
            // it doesn't wait.
            _eyeTracker.UpgradeFirmware(path).ContinueWith(upgrade =>
                _dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    // The camera is reported connected again whatever the outcome; only
                    // FirmwareUpgradeState tells success from failure.
                    CameraState = CameraStatus.Connected;
                    FirmwareUpgradeState = upgrade.Result ? FirmwareUpgradeStatus.Succeeded : FirmwareUpgradeStatus.Failed;
                })));
        }

        /// <summary>
        /// Lets go of the tracker, unless closing was refused.
        /// </summary>
        public void OnClosing(object sender, CancelEventArgs e)
        {
            // Another Closing handler may already have set Cancel; in that case the tracker stays
            // connected and the state is kept.
            if (!e.Cancel)
            {
                _eyeTracker.Disconnect();
                CameraState = CameraStatus.Disconnected;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
