using System.Windows;

namespace PelvaTec.Installer
{
    public partial class App : Application
    {
    }
}
