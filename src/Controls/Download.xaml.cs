/*
 * Each public Download method names one install and hands Run a lambda that calls the matching
 * Installer method with its code, such as "V" or "M". Run shows the title and a waiting status,
 * then awaits the install. Afterwards it stops the indeterminate bar, fills it on success or
 * empties it on failure, writes the result and enables OK. The host learns of the end only through
 * GoOk or GoCancel.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using talmerio.Functions;

namespace talmerio.Controls
{
    /// <summary>
    /// Interaction logic for Download.xaml. Runs one install of Functions.Installer and shows its
    /// progress and outcome.
    /// </summary>
    public partial class Download : UserControl
    {
        public event EventHandler GoOk;
        public event EventHandler GoCancel;

        public Download()
        {
            InitializeComponent();
        }

        /// <summary>
        /// These methods are async void, so the caller cannot await them; the end is seen only when
        /// OK becomes enabled.
        /// </summary>
        public async void DownloadVegetationPreset()
        {
            await Run("Vegetation Preset", x => x.InstallPreset("V"));
        }

        public async void DownloadTerrainPreset()
        {
            await Run("Terrain Preset", x => x.InstallPreset("T"));
        }

        public async void DownloadWeatherPreset()
        {
            await Run("Weather Preset", x => x.InstallWeatherPreset());
        }

        public async void DownloadWeatherGroupPresets()
        {
            await Run("All Weather Presets", x => x.InstallWeatherGroup());
        }

        public async void DownloadManualWeeklyPreset()
        {
            await Run("Weekly Preset", x => x.InstallWeekly("M"));
        }

        public async void DownloadAutomationFiles()
        {
            await Run("Automation - Weekly Preset", x => x.InstallWeekly("A"));
        }

        public async void DownloadEnhancedContent()
        {
            await Run("Enhanced Content", x => x.InstallContent());
        }

        private async Task Run(string sTitle, Func<Installer, Task<bool>> install)
        {
            var installer = new Installer();
            TxtTitle.Text = sTitle;
            TxtStatus.Text = "Downloading and installing, please wait...";
            bool bDone = false;
            try
            {
                bDone = await install(installer);
            }
            catch (Exception ex)
            {
                // An install that throws is logged and counts as not done, so the failure text
                // below still shows.
                new ErrorHandling().ErrorMessage("Download.xaml.cs", "Run", ex.ToString());
            }
            PrgDownload.IsIndeterminate = false;
            PrgDownload.Value = bDone ? PrgDownload.Maximum : 0;
            // The failure text prefers the installer's own message and falls back to the generic
            // error when that message is empty.
            TxtStatus.Text = bDone ? sTitle + " installed. Click OK to continue." : (installer.Message != "" ? installer.Message : GlobalSettings.GenericError);
            BtnOk.IsEnabled = true;
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            GoOk?.Invoke(this, e);
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            GoCancel?.Invoke(this, e);
        }
    }
}
