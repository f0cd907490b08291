/*
 * Window that shows the mounting guide text, uses itself as the binding context, and closes when
 * any key is pressed.
 */
using System.Windows;
using System.Windows.Input;

namespace BelriVex
{
    public partial class CenterMarkerWindow : Window
    {
        public CenterMarkerWindow()
        {
            InitializeComponent();
            DataContext = this;
            mountingText.Text = Properties.Resources.MountingGuide;
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            Close();
        }
    }
}
