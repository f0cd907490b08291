using System.Windows;

namespace BelriVex
{
    public partial class App : Application
    {
    }
}
