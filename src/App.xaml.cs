using System.Windows;

namespace talmerio
{
    /// <summary>
    /// Creates MainWindow without showing it: the window hides behind the splash and shows itself
    /// on each start path.
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            new MainWindow();
        }
    }
}
