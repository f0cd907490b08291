/*
 * Main window view model that owns the page view models and switches between them. The constructor
 * creates one WorldModelManager and one calibrated WorldModel, passes the model to five page view
 * models and the manager to four, and lists every page as a NavItem in NavItems or NavFooterItems.
 * Pages change only by assigning CurrentNavItem, which copies the item's ViewModel into
 * CurrentViewModel and raises notices for it and for the two flags derived from it. Each command
 * finds its target item by matching ViewModel with Equals. Going home first resets the setup pages
 * and the calibrated model, and the advanced settings view model's firmware state controls the
 * back button and closing.
 */
using System;
using System.Windows.Input;
using System.Diagnostics;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using BelriVex.Helpers;
using BelriVex.Properties;

namespace BelriVex
{
    /// <summary>
    /// View Model for Navigation View
    /// </summary>
    public class NavItem
    {
        public string Name { get; set; }
        public string Icon { get; set; }
        public bool ShowInNavigationPane { get; set; }
        /// <summary>
        /// Page view model shown while this item is current; the Go methods find an item by calling
        /// Equals on this value and take the first match with First.
        /// </summary>
        public object ViewModel { get; set; }
    }

    /// <summary>
    /// View Model for Main Window
    /// </summary>
    public class ApplicationViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Mirrors CurrentNavItem.ViewModel; the constructor's last step makes it the home view
        /// model, and the derived flags and BackRequested call Equals on it.
        /// </summary>
        private object _currentViewModel;

        private AdvancedSettingsViewModel _advancedSettingsViewModel;
        private HelpViewModel _helpViewModel;
        private HomeViewModel _homeViewModel;
        private DeviceSelectionViewModel _deviceSelectionViewModel;
        private DisplaySetupViewModel _displaySetupViewModel;
        private PhoneSetupViewModel _phoneSetupViewModel;
        private SaveSetupViewModel _saveSetupViewModel;

        private WorldModelManager _worldModelManager;
        /// <summary>
        /// Calibration result built up across the setup pages; ClearProperties resets it through
        /// WorldModelHelper when returning home.
        /// </summary>
        private WorldModel _calibratedWorldModel;

        private ObservableCollection<NavItem> _navItems;
        private ObservableCollection<NavItem> _navFooterItems;
        private NavItem _currentNavItem;

        public ApplicationViewModel()
        {
            _worldModelManager = new WorldModelManager();
            _calibratedWorldModel = new WorldModel();
            // Dispatcher.CurrentDispatcher belongs to the thread running this constructor, so the
            // advanced settings view model is tied to that thread.
            _advancedSettingsViewModel = new AdvancedSettingsViewModel(Dispatcher.CurrentDispatcher);
            _helpViewModel = new HelpViewModel();

            _homeViewModel = new HomeViewModel(_worldModelManager, _calibratedWorldModel);
            _deviceSelectionViewModel = new DeviceSelectionViewModel(_worldModelManager, _calibratedWorldModel);
            _displaySetupViewModel = new DisplaySetupViewModel(_worldModelManager, _calibratedWorldModel);
            _phoneSetupViewModel = new PhoneSetupViewModel(_calibratedWorldModel);
            _saveSetupViewModel = new SaveSetupViewModel(_worldModelManager, _calibratedWorldModel);

            // Lets OnModelChanged turn backButtonEnabled off while a firmware upgrade is in
            // progress.
            _advancedSettingsViewModel.PropertyChanged += OnModelChanged;

            // Populate the top nav items
            NavItems = new ObservableCollection<NavItem>()
            {
                new NavItem()
                {
                    // Home is the only top item, so NavItems.First() at the end of the constructor
                    // selects it.
                    Name = "Home",
                    Icon = "\uE80F",
                    ShowInNavigationPane = true,
                    ViewModel = _homeViewModel
                }
            };
            // Populate the bottom nav items
            NavFooterItems = new ObservableCollection<NavItem>()
            {
                new NavItem()
                {
                    // Help is the only footer item with ShowInNavigationPane true; the other five
                    // footer pages are reached through the commands below.
                    Name = Resources.NavHelp,
                    Icon = "\uE9CE",
                    ViewModel = _helpViewModel,
                    ShowInNavigationPane = true
                },
                new NavItem()
                {
                    Name = Resources.NavAdvancedSettings,
                    ShowInNavigationPane = false,
                    ViewModel = _advancedSettingsViewModel
                },
                new NavItem()
                {
                    Name = Resources.NavDeviceSelection,
                    ShowInNavigationPane = false,
                    ViewModel = _deviceSelectionViewModel
                },
                new NavItem()
                {
                    Name = Resources.NavDisplaySetup,
                    ShowInNavigationPane = false,
                    ViewModel = _displaySetupViewModel
                },
                new NavItem()
                {
                    Name = Resources.NavPhoneSetup,
                    ShowInNavigationPane = false,
                    ViewModel = _phoneSetupViewModel
                },
                new NavItem()
                {
                    Name = Resources.NavSaveSetup,
                    ShowInNavigationPane = false,
                    ViewModel = _saveSetupViewModel
                }
            };

            // Set default selected nav item 
            CurrentNavItem = NavItems.First();
        }

        /// <summary>
        /// Acts only while advanced settings is showing and then returns home, without the reselect
        /// and reset done by GoToHomeView; on any other page it does nothing.
        /// </summary>
        public void BackRequested()
        {
            if (_currentViewModel.Equals(_advancedSettingsViewModel))
                CurrentNavItem = _navItems.First(i => i.ViewModel.Equals(_homeViewModel));
        }

        public NavItem CurrentNavItem
        {
            get => _currentNavItem;
            set
            {
                // Uses reference comparison, so assigning the current item again raises nothing;
                // assigning null also makes CurrentViewModel null.
                if (_currentNavItem != value)
                {
                    _currentNavItem = value;
                    // CurrentViewModel is updated first, so its three notices fire before the one
                    // for CurrentNavItem.
                    CurrentViewModel = _currentNavItem?.ViewModel;
                    NotifyPropertyChanged(nameof(CurrentNavItem));
                }
            }
        }

        /// <summary>
        /// Starts true and is driven only by OnModelChanged: false while the firmware upgrade state
        /// is Upgrading.
        /// </summary>
        private bool _backButtonEnabled = true;
        public bool backButtonEnabled
        {
            get => _backButtonEnabled;
            set
            {
                if(_backButtonEnabled != value)
                {
                    _backButtonEnabled = value;
                    NotifyPropertyChanged(nameof(backButtonEnabled));
                }
            }
        }

        public object CurrentViewModel
        {
            get => _currentViewModel;
            set
            {
                if (_currentViewModel != value)
                {
                    _currentViewModel = value;
                    NotifyPropertyChanged(nameof(CurrentViewModel));
                    // ShowNavigationView and DisableNavigationView have no setters and depend only
                    // on _currentViewModel, so they must be re-announced here whenever it changes.
                    NotifyPropertyChanged(nameof(ShowNavigationView));
                    NotifyPropertyChanged(nameof(DisableNavigationView));
                }
            }
        }

        /// <summary>
        /// Reads the entry assembly's product version on every get.
        /// </summary>
        public string Version => FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location).ProductVersion;

        /// <summary>
        /// Plain properties with no change notice; the constructor assigns each collection once.
        /// </summary>
        public ObservableCollection<NavItem> NavItems { get => _navItems; set => _navItems = value; }
        public ObservableCollection<NavItem> NavFooterItems { get => _navFooterItems; set => _navFooterItems = value; }

        /// <summary>
        /// False only while the advanced settings page is showing.
        /// </summary>
        public bool ShowNavigationView => !_currentViewModel.Equals(_advancedSettingsViewModel);

        /// <summary>
        /// False on the device selection, display setup, phone setup and save setup pages; true on
        /// home, help and advanced settings.
        /// </summary>
        public bool DisableNavigationView => !(_currentViewModel.Equals(_deviceSelectionViewModel) ||
                                               _currentViewModel.Equals(_displaySetupViewModel) ||
                                               _currentViewModel.Equals(_phoneSetupViewModel) ||
                                               _currentViewModel.Equals(_saveSetupViewModel));

        /// <summary>
        /// Forwards to the display setup view model.
        /// </summary>
        public void RefreshMonitors()
        {
            _displaySetupViewModel.RefreshDisplaySettings();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private ICommand _advancedViewModelCommand;
        /// <summary>
        /// Each command is created on first read and then cached in its field. CanExecute checks
        /// the page view model for null, and the constructor sets every one of those fields, so it
        /// returns true afterwards.
        /// </summary>
        public ICommand AdvancedViewModelCommand => _advancedViewModelCommand ??
                                                    (_advancedViewModelCommand = new RelayCommand(p => GoToAdvancedView(), p => CanGoToAdvancedView()));

        private ICommand _deviceSelectionViewModelCommand;
        public ICommand DeviceSelectionViewModelCommand => _deviceSelectionViewModelCommand ??
                                                    (_deviceSelectionViewModelCommand = new RelayCommand(p => GoToDeviceSelectionView(), p => CanGoToDeviceSelectionView()));

        private ICommand _homeViewModelCommand;
        public ICommand HomeViewModelCommand => _homeViewModelCommand ??
                                                    (_homeViewModelCommand = new RelayCommand(p => GoToHomeView(), p => CanGoToHomeView()));

        private ICommand _displaySetupViewModelCommand;
        public ICommand DisplaySetupViewModelCommand => _displaySetupViewModelCommand ??
                                                    (_displaySetupViewModelCommand = new RelayCommand(p => GoToDisplaySetupView(), p => CanGoToDisplaySetupView()));

        private ICommand _phoneSetupViewModelCommand;
        public ICommand PhoneSetupViewModelCommand => _phoneSetupViewModelCommand ??
                                                    (_phoneSetupViewModelCommand = new RelayCommand(p => GoToPhoneSetupView(), p => CanGoToPhoneSetupView()));

        private ICommand _saveSetupViewModelCommand;
        public ICommand SaveSetupViewModelCommand => _saveSetupViewModelCommand ??
                                                    (_saveSetupViewModelCommand = new RelayCommand(p => GoToSaveSetupView(), p => CanGoToSaveSetupView()));

        /// <summary>
        /// Override and save any settings on main window closing
        /// </summary>
        public void OnClosing(object sender, CancelEventArgs e)
        {
            // No closing while firmware upgrading
            if (_advancedSettingsViewModel.CameraState == CameraStatus.UpgradingFirmware)
                e.Cancel = true;

            // Settings are saved even when the close was cancelled above; the advanced settings
            // handler then receives the same event args, so it sees e.Cancel as already set.
            Settings.Default.Save();

            _advancedSettingsViewModel.OnClosing(sender, e);
        }

        /// <summary>
        /// Can advanced view model be shown
        /// </summary>
        private bool CanGoToAdvancedView()
        {
            return _advancedSettingsViewModel != null;
        }

        /// <summary>
        /// Navigate to advanced view
        /// </summary>
        private void GoToAdvancedView()
        {
            // First throws if nothing matches; the constructor puts each page view model into a
            // footer or top item, so a match exists.
            CurrentNavItem = _navFooterItems.First(i => i.ViewModel.Equals(_advancedSettingsViewModel));
        }

        /// <summary>
        /// Can device selection view model be shown
        /// </summary>
        private bool CanGoToDeviceSelectionView()
        {
            return _deviceSelectionViewModel != null;
        }

        /// <summary>
        /// Navigate to device selection view
        /// </summary>
        private void GoToDeviceSelectionView()
        {
            // Same lookup in the footer list as GoToAdvancedView.
            CurrentNavItem = _navFooterItems.First(i => i.ViewModel.Equals(_deviceSelectionViewModel));
        }

        /// <summary>
        /// Can home view model be shown
        /// </summary>
        private bool CanGoToHomeView()
        {
            return _homeViewModel != null;
        }

        /// <summary>
        /// Navigate to home view
        /// </summary>
        private void GoToHomeView()
        {
            // Reselects the active world model before the reset so home shows it, then clears the
            // setup pages so the next setup starts empty.
            _homeViewModel.SelectedWorldModel = WorldModelHelper.GetActiveWorldModel(_homeViewModel.WorldModels);
            ClearProperties();
            CurrentNavItem = _navItems.First(i => i.ViewModel.Equals(_homeViewModel));
        }

        /// <summary>
        /// Can display setup view model be shown
        /// </summary>
        private bool CanGoToDisplaySetupView()
        {
            return _displaySetupViewModel != null;
        }

        /// <summary>
        /// Navigate to display setup view
        /// </summary>
        private void GoToDisplaySetupView()
        {
            CurrentNavItem = _navFooterItems.First(i => i.ViewModel.Equals(_displaySetupViewModel));
        }

        /// <summary>
        /// Can phone setup view model be shown
        /// </summary>
        private bool CanGoToPhoneSetupView()
        {
            return _phoneSetupViewModel != null;
        }

        /// <summary>
        /// Navigate to phone setup view
        /// </summary>
        private void GoToPhoneSetupView()
        {
            CurrentNavItem = _navFooterItems.First(i => i.ViewModel.Equals(_phoneSetupViewModel));
        }

        /// <summary>
        /// Can save setup view model be shown
        /// </summary>
        private bool CanGoToSaveSetupView()
        {
            return _saveSetupViewModel != null;
        }

        /// <summary>
        /// Navigate to save setup view
        /// </summary>
        private void GoToSaveSetupView()
        {
            CurrentNavItem = _navFooterItems.First(i => i.ViewModel.Equals(_saveSetupViewModel));
        }

        /// <summary>
        /// Clears the display, save and phone setup view models, then resets the shared calibrated
        /// world model through WorldModelHelper.
        /// </summary>
        private void ClearProperties()
        {
            _displaySetupViewModel.Clear();
            _saveSetupViewModel.Clear();
            _phoneSetupViewModel.Clear();
            WorldModelHelper.ResetWorldModel(_calibratedWorldModel);
        }

        #region EventHandlers
        private void OnModelChanged(object sender, PropertyChangedEventArgs e)
        {
            // Filters on the sender's type and the literal property name, so other property
            // changes are ignored.
            if(sender is AdvancedSettingsViewModel && e.PropertyName == "FirmwareUpgradeState")
            {
                backButtonEnabled = _advancedSettingsViewModel.FirmwareUpgradeState != FirmwareUpgradeStatus.Upgrading;
            }
        }
        #endregion    
    }
}
