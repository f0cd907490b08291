/*
 * Code-behind of the home page; it only loads its XAML.
 */
using System.Windows.Controls;

namespace BelriVex
{
    public partial class HomeView : UserControl
    {
        public HomeView()
        {
            this.InitializeComponent();
        }
    }
}
