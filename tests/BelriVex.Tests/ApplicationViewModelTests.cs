/*
 * Tests that drive ApplicationViewModel through its commands, as the window and pages do. xUnit
 * builds a new instance for each test, so every test points WorldModelFolder at its own random
 * temp folder, which Dispose deletes. A fresh WorldModelManager reads that folder back to check
 * what reached disk. WaitForUpgrade pumps the current dispatcher so that posted upgrade results
 * can run.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;
using BelriVex.Properties;
using Xunit;

namespace BelriVex.Tests
{
    /// <summary>
    /// Drives ApplicationViewModel as the main window does, with the setups in a new folder.
    /// </summary>
    public class ApplicationViewModelTests : IDisposable
    {
        /// <summary>
        /// GetRandomFileName only names the path; the folder appears once something is saved into
        /// it, which the save test relies on.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public ApplicationViewModelTests()
        {
            Settings.Default.WorldModelFolder = _folder;
            // With an empty active name no setup matches, so home starts with nothing selected.
            Settings.Default.ActiveWorldModel = "";
        }

        public void Dispose()
        {
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Runs the command and casts the page it left in CurrentViewModel; another page type fails
        /// the cast.
        /// </summary>
        private static T Show<T>(ApplicationViewModel app, ICommand command)
        {
            command.Execute(null);
            return (T)app.CurrentViewModel;
        }

        [Fact]
        public void CommandsShowPagesAndSetTheNavigationFlags()
        {
            var app = new ApplicationViewModel();
            var wizard = new (ICommand, Type)[]
            {
                (app.DeviceSelectionViewModelCommand, typeof(DeviceSelectionViewModel)),
                (app.DisplaySetupViewModelCommand, typeof(DisplaySetupViewModel)),
                (app.PhoneSetupViewModelCommand, typeof(PhoneSetupViewModel)),
                (app.SaveSetupViewModelCommand, typeof(SaveSetupViewModel))
            };
            foreach (var (command, page) in wizard)
            {
                command.Execute(null);
                // Back from each wizard page reached by its command still leaves that page
                // showing, with the navigation pane shown and enabled.
                app.BackRequested();
                Assert.IsType(page, app.CurrentViewModel);
                Assert.False(app.DisableNavigationView);
                Assert.True(app.ShowNavigationView);
            }

            Show<HomeViewModel>(app, app.HomeViewModelCommand);
            // Home disables the navigation view, and the first footer item shown in the pane opens
            // help with it still disabled.
            Assert.True(app.DisableNavigationView);
            app.CurrentNavItem = app.NavFooterItems.First(i => i.ShowInNavigationPane);
            Assert.IsType<HelpViewModel>(app.CurrentViewModel);
            Assert.True(app.DisableNavigationView);
            Assert.True(app.ShowNavigationView);

            Show<AdvancedSettingsViewModel>(app, app.AdvancedViewModelCommand);
            // Advanced settings hides the navigation pane, and back from it returns to home.
            Assert.False(app.ShowNavigationView);
            app.BackRequested();
            Assert.IsType<HomeViewModel>(app.CurrentViewModel);
        }

        [Fact]
        public async Task SavedSetupIsOnHomeAtOnceAndASecondSaveUnderItsNameReplacesIt()
        {
            var app = new ApplicationViewModel();
            var home = (HomeViewModel)app.CurrentViewModel;
            var save = Show<SaveSetupViewModel>(app, app.SaveSetupViewModelCommand);

            // A blank name is refused before anything is written, so the folder still doesn't
            // exist.
            Assert.False(await save.SaveWorldModel(" "));
            Assert.False(Directory.Exists(_folder));

            Assert.True(await save.SaveWorldModel("Desk"));
            Assert.Equal(CameraType.AURORA, home.WorldModels.Single().CameraType);
            // CameraType set through the device page changes the shared model, so the second save
            // copies AIX instead of the default AURORA.
            Show<DeviceSelectionViewModel>(app, app.DeviceSelectionViewModelCommand).CameraType = CameraType.AIX;
            Assert.True(await save.SaveWorldModel("Desk"));

            // Home's list is the manager's list, so the replacement shows there at once. A new
            // manager reading the folder finds one file, not two.
            Assert.Equal(CameraType.AIX, home.WorldModels.Single().CameraType);
            Assert.Equal(CameraType.AIX, new WorldModelManager().WorldModels.Single().CameraType);
        }

        [Fact]
        public async Task HomeCommandChoosesTheActiveSetupAgainAndResetsTheWizard()
        {
            var app = new ApplicationViewModel();
            var home = (HomeViewModel)app.CurrentViewModel;
            var save = Show<SaveSetupViewModel>(app, app.SaveSetupViewModelCommand);
            await save.SaveWorldModel("A");
            await save.SaveWorldModel("B");
            home.SelectedWorldModel = home.WorldModels[1];

            var device = Show<DeviceSelectionViewModel>(app, app.DeviceSelectionViewModelCommand);
            device.DeviceType = DeviceType.Phone;
            save.SetupName = "C";
            // The home command is expected to reselect the active setup and clear the wizard:
            // DeviceType goes back to the default Display and SetupName to null.
            app.HomeViewModelCommand.Execute(null);

            Assert.Same(home.WorldModels[1], home.SelectedWorldModel);
            Assert.Equal(DeviceType.Display, device.DeviceType);
            Assert.Null(save.SetupName);
            // A new ApplicationViewModel reads the same Settings, so it finds B as the active
            // setup.
            Assert.Equal("B", ((HomeViewModel)new ApplicationViewModel().CurrentViewModel).SelectedWorldModel.Name);
        }

        [Fact]
        public async Task PhoneSetupIsSavedInMetres()
        {
            var app = new ApplicationViewModel();
            var device = Show<DeviceSelectionViewModel>(app, app.DeviceSelectionViewModelCommand);
            device.DeviceType = DeviceType.Phone;
            device.CameraType = CameraType.AIX;
            var phone = Show<PhoneSetupViewModel>(app, app.PhoneSetupViewModelCommand);
            // Entered in millimetres: 70 and 150 are saved as 0.07 and 0.15 metres after division
            // by 1000.
            phone.ScreenWidth = 70;
            phone.ScreenHeight = 150;
            phone.SaveCalibratedWorldModel();
            var save = Show<SaveSetupViewModel>(app, app.SaveSetupViewModelCommand);

            Assert.Equal(DeviceType.Phone, save.DeviceType);
            Assert.True(await save.SaveWorldModel("Phone"));
            WorldModel saved = new WorldModelManager().WorldModels.Single();
            Assert.Equal((DeviceType.Phone, CameraType.AIX, 0.07, 0.15), (saved.DeviceType, saved.CameraType, saved.ScreenWidth, saved.ScreenHeight));
        }

        [Fact]
        public void DisplayPageChoosesThePrimaryMonitor()
        {
            var app = new ApplicationViewModel();
            var display = Show<DisplaySetupViewModel>(app, app.DisplaySetupViewModelCommand);
            // Cleared so that RefreshMonitors has to choose again; with no previous name it picks
            // the primary monitor.
            display.SelectedMonitor = null;
            app.RefreshMonitors();

            var monitor = Assert.Single(display.Monitors);
            Assert.Same(monitor, display.SelectedMonitor);
            Assert.True(monitor.Primary);
            // Expects one 1280×1024 primary monitor at the origin, so this test depends on the
            // machine's display layout.
            Assert.Equal(new System.Drawing.Rectangle(0, 0, 1280, 1024), monitor.Bounds);

            display.SelectedMonitor = null;
            app.HomeViewModelCommand.Execute(null);
            Assert.Same(monitor, display.SelectedMonitor);
        }

        [Fact]
        public void FirmwareUpgradeHoldsTheWindowOpenUntilItEnds()
        {
            var app = new ApplicationViewModel();
            var advanced = Show<AdvancedSettingsViewModel>(app, app.AdvancedViewModelCommand);
            string firmware = Path.Combine(Directory.CreateDirectory(_folder).FullName, "firmware.bin");

            // An empty file makes the upgrade report false, so the state ends at Failed.
            File.WriteAllBytes(firmware, new byte[0]);
            advanced.UpgradeFirmware(firmware);
            WaitForUpgrade(app);
            Assert.Equal(FirmwareUpgradeStatus.Failed, advanced.FirmwareUpgradeState);

            // 1000 bytes are read in ten blocks of (1000+9)/10 = 100, with 150 ms after each,
            // about 1.5 s: long enough to try closing mid-upgrade.
            File.WriteAllBytes(firmware, new byte[1000]);
            advanced.UpgradeFirmware(firmware);
            var closing = new CancelEventArgs();
            // Closing during the upgrade is cancelled, the back button is disabled and the camera
            // still shows UpgradingFirmware.
            app.OnClosing(app, closing);
            Assert.True(closing.Cancel);
            Assert.False(app.backButtonEnabled);
            Assert.Equal(CameraStatus.UpgradingFirmware, advanced.CameraState);

            WaitForUpgrade(app);
            Assert.Equal(FirmwareUpgradeStatus.Succeeded, advanced.FirmwareUpgradeState);
            Assert.Equal(CameraStatus.Connected, advanced.CameraState);
            closing = new CancelEventArgs();
            // Once the upgrade has ended, closing goes ahead and the camera ends up Disconnected.
            app.OnClosing(app, closing);
            Assert.False(closing.Cancel);
            Assert.Equal(CameraStatus.Disconnected, advanced.CameraState);
        }

        /// <summary>
        /// Runs the dispatcher until the back button is enabled again, or for ten seconds at most.
        /// </summary>
        private static void WaitForUpgrade(ApplicationViewModel app)
        {
            // A nested dispatcher loop lets the actions posted by BeginInvoke run on this thread
            // while the test waits.
            var frame = new DispatcherFrame();
            Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
            // Each property change re-checks the flag, and the loop ends once backButtonEnabled is
            // true again.
            PropertyChangedEventHandler ended = (sender, e) => frame.Continue = !app.backButtonEnabled;
            app.PropertyChanged += ended;
            // The one-shot timer posts a stop after ten seconds, so a hung upgrade can't block
            // forever; disposing it cancels that stop when the upgrade ends first.
            using (new Timer(_ => dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => frame.Continue = false)), null, 10000, Timeout.Infinite))
                Dispatcher.PushFrame(frame);
            app.PropertyChanged -= ended;
        }
    }
}
