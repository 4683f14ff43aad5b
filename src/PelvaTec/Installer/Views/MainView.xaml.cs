/*
 * WPF window code-behind whose constructor only loads the window's XAML-defined content.
 */
using System.Windows;

namespace PelvaTec.Installer.Views
{
    public partial class MainView : Window
    {
        public MainView()
        {
            InitializeComponent();
        }
    }
}
