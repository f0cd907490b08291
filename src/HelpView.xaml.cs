/*
 * Code-behind of the help page; it only loads its XAML.
 */
using System.Windows.Controls;

namespace BelriVex
{
    public partial class HelpView : UserControl
    {
        public HelpView()
        {
            this.InitializeComponent();
        }
    }
}
