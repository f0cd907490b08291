/*
 * Device page code-behind: Next reads the chosen device type from its own DataContext. It then
 * runs the matching command on the ApplicationViewModel that is the window's DataContext.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelriVex
{
    public partial class DeviceSelectionView : UserControl
    {
        public DeviceSelectionView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Next goes to display setup for a display and to phone setup otherwise.
        /// </summary>
        private void nextButton_Click(object sender, RoutedEventArgs e)
        {
            DeviceSelectionViewModel deviceSelectionViewModel = (DeviceSelectionViewModel)this.DataContext;
            ApplicationViewModel mainViewModel = (ApplicationViewModel)Window.GetWindow(this).DataContext;
            // Any value other than Display takes the phone route, Phone included.
            if (deviceSelectionViewModel.DeviceType == DeviceType.Display)
            {
                mainViewModel.DisplaySetupViewModelCommand.Execute(null);
            }
            else
            {
                mainViewModel.PhoneSetupViewModelCommand.Execute(null);
            }
        }
    }
}
