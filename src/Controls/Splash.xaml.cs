/*
 * A start window that loads its image from the program folder and raises GoClose once, after three
 * seconds. The host decides what closing means.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace talmerio.Controls
{
    /// <summary>
    /// Interaction logic for Splash.xaml. Shown at start; raises GoClose after a moment.
    /// </summary>
    public partial class Splash : Window
    {
        public event EventHandler GoClose;

        private readonly DispatcherTimer tTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };

        public Splash()
        {
            InitializeComponent();
            try
            {
                ImgSplash.Source = new BitmapImage(new Uri(new Functions.Folder().GetFolder() + "\\UI\\Splash\\splash.png"));
            }
            catch (Exception ex)
            {
                // A missing image is logged, and the splash still shows and still times out.
                new Functions.ErrorHandling().ErrorMessage("Splash.xaml.cs", "Splash", ex.ToString());
            }
            tTimer.Tick += TTimer_Tick;
            tTimer.Start();
        }

        private void TTimer_Tick(object sender, EventArgs e)
        {
            // Stopping the timer first makes the tick run once, so GoClose is raised a single
            // time.
            tTimer.Stop();
            GoClose?.Invoke(this, e);
        }
    }
}
