/*
 * WPF user control code-behind whose constructor only loads the control's XAML-defined content.
 */
using System.Windows.Controls;

namespace PelvaTec.Installer.Views
{
    public partial class MessageBoxView : UserControl
    {
        public MessageBoxView()
        {
            InitializeComponent();
        }
    }
}
