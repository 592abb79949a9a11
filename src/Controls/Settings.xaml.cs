/*
 * Code-behind for a settings panel that shows application options held in the static
 * Functions.GlobalSettings on checkboxes and a frequency combo box, and writes changes back.
 * LoadData fills the controls in order: Defaults, then the frequency list, then GetSettings, whose
 * values override the defaults. Each click handler updates GlobalSettings from its control and
 * then calls SetSettings, so every change is passed on at once. The two edition checkboxes act as
 * a pair through SetOptions, and pressing the update button raises GoUpdate for the host to
 * handle.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace talmerio.Controls
{
    /// <summary>
    /// Interaction logic for Settings.xaml
    /// </summary>
    public partial class Settings : UserControl
    {
        /// <summary>
        /// Each helper field below is overwritten with a new instance at the point of use, so no
        /// state carries over between calls.
        /// </summary>
        System.Windows.Forms.FolderBrowserDialog DiaFolder;
        Functions.ErrorHandling eErrorHandling;
        Functions.Folder fFolder;
        Functions.Settings fSettings;

        /// <summary>
        /// Raised through OnGoUpdate when either the update rectangle or its text is pressed; this
        /// control does no updating itself.
        /// </summary>
        public event EventHandler GoUpdate;

        /// <summary>
        /// Only builds the XAML; the controls keep their designer state until the owner calls
        /// LoadData.
        /// </summary>
        public Settings()
        {
            InitializeComponent();
        }

        private void LnkCompanyWebsite_MouseDown(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("https://www.flightaddons.example");
        }

        private void LnkSupportWebsite_MouseDown(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("https://www.supportdesk.example");
        }

        /// <summary>
        /// The text and the rectangle have matching handlers, so a press on either one highlights
        /// the button and raises GoUpdate; green 200 is the highlighted shade and 157 the resting
        /// one.
        /// </summary>
        private void BtnAppUpdatesText_MouseDown(object sender, MouseButtonEventArgs e)
        {
            BtnAppUpdates.Fill = new SolidColorBrush(Color.FromRgb(45, 200, 45));
            OnGoUpdate(e);
        }

        private void BtnAppUpdatesText_MouseEnter(object sender, MouseEventArgs e)
        {
            BtnAppUpdates.Fill = new SolidColorBrush(Color.FromRgb(45, 200, 45));
        }

        private void BtnAppUpdatesText_MouseLeave(object sender, MouseEventArgs e)
        {
            BtnAppUpdates.Fill = new SolidColorBrush(Color.FromRgb(45, 157, 45));
        }

        private void BtnAppUpdates_MouseDown(object sender, MouseButtonEventArgs e)
        {
            BtnAppUpdates.Fill = new SolidColorBrush(Color.FromRgb(45, 200, 45));
            OnGoUpdate(e);
        }

        private void BtnAppUpdates_MouseEnter(object sender, MouseEventArgs e)
        {
            BtnAppUpdates.Fill = new SolidColorBrush(Color.FromRgb(45, 200, 45));
        }

        private void BtnAppUpdates_MouseLeave(object sender, MouseEventArgs e)
        {
            BtnAppUpdates.Fill = new SolidColorBrush(Color.FromRgb(45, 157, 45));
        }

        /// <summary>
        /// Checking selects the Windows edition and points both folders at LocalApplicationData;
        /// unchecking switches to the Steam edition with ApplicationData. Example: clicking it off
        /// calls SetOptions(false, true), which checks ChkSteamEdition, so one edition stays
        /// selected.
        /// </summary>
        private void ChkWindowStore_Click(object sender, RoutedEventArgs e)
        {
            if (ChkWindowStore.IsChecked == true)
            {
                SetOptions(true, false);

                Functions.GlobalSettings.SimFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);

                Functions.GlobalSettings.InstallFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                lblCustomFolder.Text = "";
            }
            else
            {
                SetOptions(false, true);

                Functions.GlobalSettings.SimFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);

                Functions.GlobalSettings.InstallFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            }
            SetSettings();
        }

        /// <summary>
        /// Mirror of ChkWindowStore_Click with the roles swapped: a checked Steam box uses the
        /// roaming ApplicationData folder, and an unchecked one falls back to Windows and
        /// LocalApplicationData.
        /// </summary>
        private void ChkSteamEdition_Click(object sender, RoutedEventArgs e)
        {
            if (ChkSteamEdition.IsChecked == true)
            {
                SetOptions(false, true);

                Functions.GlobalSettings.SimFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);

                Functions.GlobalSettings.InstallFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                lblCustomFolder.Text = "";
            }
            else
            {
                SetOptions(true, false);

                Functions.GlobalSettings.SimFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);

                Functions.GlobalSettings.InstallFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
            }
            SetSettings();
        }

        /// <summary>
        /// Checking opens a folder picker with the new-folder button hidden, and only an OK result
        /// stores the path in both the label and GlobalSettings.CustomFolder. Unchecking clears
        /// both to empty, which GetSettings later reads as no custom folder.
        /// </summary>
        private void ChkCustom_Click(object sender, RoutedEventArgs e)
        {
            if (ChkCustom.IsChecked == true)
            {
                DiaFolder = new System.Windows.Forms.FolderBrowserDialog();
                DiaFolder.ShowNewFolderButton = false;
                if (DiaFolder.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    lblCustomFolder.Text = DiaFolder.SelectedPath;
                    Functions.GlobalSettings.CustomFolder = DiaFolder.SelectedPath;
                }
            }
            else
            {
                lblCustomFolder.Text = "";
                Functions.GlobalSettings.CustomFolder = "";
            }
            // Runs even when the dialog was cancelled, passing on whatever CustomFolder already
            // held.
            SetSettings();
        }

        private void ChkAutoUpdates_Click(object sender, RoutedEventArgs e)
        {
            if (ChkAutoUpdates.IsChecked == true)
            {
                Functions.GlobalSettings.AutoUpdate = true;
            }
            else
            {
                Functions.GlobalSettings.AutoUpdate = false;
            }
            // Refreshed before saving so the manual update button and the frequency combo match
            // the new AutoUpdate value.
            ResetManualUpdateButton();
            SetSettings();
        }

        private void ChkSounds_Click(object sender, RoutedEventArgs e)
        {
            if (ChkSounds.IsChecked == true)
            {
                Functions.GlobalSettings.EnableSound = true;
            }
            else
            {
                Functions.GlobalSettings.EnableSound = false;
            }
            SetSettings();
        }

        private void ChkMinAutomation_Click(object sender, RoutedEventArgs e)
        {
            if (ChkMinAutomation.IsChecked == true)
            {
                Functions.GlobalSettings.EnableSystemTray = true;
            }
            else
            {
                Functions.GlobalSettings.EnableSystemTray = false;
            }
            SetSettings();
        }

        private void ChkSystemLog_Click(object sender, RoutedEventArgs e)
        {
            if (ChkSystemLog.IsChecked == true)
            {
                Functions.GlobalSettings.EnableLogging = true;
            }
            else
            {
                Functions.GlobalSettings.EnableLogging = false;
            }
            SetSettings();
        }

        /// <summary>
        /// Fires whenever the list closes, even without a new pick; an empty Text falls back to "2
        /// Days", one of the entries GetFrequency adds.
        /// </summary>
        private void cboFreq_DropDownClosed(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(cboFreq.Text))
            {
                Functions.GlobalSettings.Frequency = cboFreq.Text;
            }
            else
            {
                Functions.GlobalSettings.Frequency = "2 Days";
            }
            SetSettings();
        }

        // --- METHODS ---

        public void LoadData()
        {
            // Sets en-US on the calling thread, where it stays in effect for all later code on
            // that thread.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // Order matters: Defaults sets fallback checkbox states and GetSettings then
                // overwrites them from GlobalSettings. Each helper catches its own exceptions, so
                // one failing does not stop the next from running.
                Defaults();
                GetFrequency();
                GetSettings();
            }
            catch (Exception ex)
            {
                eErrorHandling = new Functions.ErrorHandling();
                // Errors are reported with the file and method names instead of being rethrown.
                eErrorHandling.ErrorMessage("Settings.xaml.cs", "LoadData", ex.ToString());
            }
        }

        /// <summary>
        /// Protected virtual so a derived control can change how GoUpdate is raised; the mouse
        /// event args are passed through as they are.
        /// </summary>
        protected virtual void OnGoUpdate(EventArgs e)
        {
            if (GoUpdate != null) //check if the event is null (no subscribers)
                GoUpdate(this, e); //raise the event so all subscribers are noticed
        }

        private void GetFrequency()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                // Cleared first so repeated LoadData calls do not duplicate the five entries.
                cboFreq.Items.Clear();
                cboFreq.Items.Add("1 Day");
                cboFreq.Items.Add("2 Days");
                cboFreq.Items.Add("3 Days");
                cboFreq.Items.Add("4 Days");
                cboFreq.Items.Add("5 Days");
            }
            catch (Exception ex)
            {
                eErrorHandling = new Functions.ErrorHandling();
                eErrorHandling.ErrorMessage("Settings.xaml.cs", "GetFrequency", ex.ToString());
            }
        }

        private void Defaults()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                ChkWindowStore.IsChecked = true;
                ChkSteamEdition.IsChecked = false;
                ChkCustom.IsChecked = false;
                ChkAutoUpdates.IsChecked = false;
                lblCustomFolder.Text = "";
                // Shows the build number from GlobalSettings; this is the only value Defaults
                // takes from shared state.
                TxtActuBuildNum.Text = Functions.GlobalSettings.BuildNum;
            }
            catch (Exception ex)
            {
                eErrorHandling = new Functions.ErrorHandling();
                eErrorHandling.ErrorMessage("Settings.xaml.cs", "Defaults", ex.ToString());
            }
        }

        /// <summary>
        /// Keeps the manual update button and the frequency selector opposed. With AutoUpdate on,
        /// the button and its text are dimmed to 0.25 opacity and disabled, while the frequency
        /// combo is enabled at full opacity; with it off, the reverse.
        /// </summary>
        private void ResetManualUpdateButton()
        {
            if (Functions.GlobalSettings.AutoUpdate)
            {
                BtnAppUpdates.Opacity = 0.25;
                BtnAppUpdatesText.Opacity = 0.25;
                BtnAppUpdatesText.IsEnabled = false;
                BtnAppUpdates.IsEnabled = false;
                lblFreq.Opacity = 1;
                cboFreq.Opacity = 1;
                cboFreq.IsEnabled = true;
            }
            else
            {
                BtnAppUpdates.Opacity = 1;
                BtnAppUpdatesText.Opacity = 1;
                BtnAppUpdatesText.IsEnabled = true;
                BtnAppUpdates.IsEnabled = true;
                lblFreq.Opacity = 0.25;
                cboFreq.Opacity = 0.25;
                cboFreq.IsEnabled = false;
            }
        }

        private string GetFolder()
        {
            fFolder = new Functions.Folder();
            return fFolder.GetFolder();
        }

        /// <summary>
        /// Writes the two flags to both the checkboxes and GlobalSettings so the UI and the shared
        /// state agree. Every caller passes opposite values, which keeps exactly one edition
        /// selected.
        /// </summary>
        private void SetOptions(bool bWindows, bool bSteam)
        {
            ChkSteamEdition.IsChecked = bSteam;
            ChkWindowStore.IsChecked = bWindows;

            Functions.GlobalSettings.WindowsEdition = bWindows;
            Functions.GlobalSettings.SteamEdition = bSteam;
        }

        private void GetSettings()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                fSettings = new Functions.Settings();
                // Runs before the controls are read, so they reflect GlobalSettings as it stands
                // after this call.
                fSettings.GetSettings();
                ChkAutoUpdates.IsChecked = Functions.GlobalSettings.AutoUpdate;

                // A non-empty CustomFolder is the only signal for the custom checkbox; there is no
                // separate flag.
                if (!string.IsNullOrEmpty(Functions.GlobalSettings.CustomFolder))
                {
                    ChkCustom.IsChecked = true;
                }
                else
                {
                    ChkCustom.IsChecked = false;
                }

                lblCustomFolder.Text = Functions.GlobalSettings.CustomFolder;

                ChkSounds.IsChecked = Functions.GlobalSettings.EnableSound;
                ChkSteamEdition.IsChecked = Functions.GlobalSettings.SteamEdition;
                ChkSystemLog.IsChecked = Functions.GlobalSettings.EnableLogging;
                ChkMinAutomation.IsChecked = Functions.GlobalSettings.EnableSystemTray;
                // Both edition boxes are set straight from their flags here, without SetOptions,
                // so they show whatever combination is stored.
                ChkWindowStore.IsChecked = Functions.GlobalSettings.WindowsEdition;

                // Run last so the update controls follow the loaded AutoUpdate value.
                ResetManualUpdateButton();
            }
            catch (Exception ex)
            {
                eErrorHandling = new Functions.ErrorHandling();
                eErrorHandling.ErrorMessage("Settings.xaml.cs", "GetSettings", ex.ToString());
            }
        }

        /// <summary>
        /// Called after every change. A new Functions.Settings instance is made each time, and
        /// failures go to ErrorHandling instead of reaching the calling handler.
        /// </summary>
        private void SetSettings()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                fSettings = new Functions.Settings();
                fSettings.SetSettings();
            }
            catch (Exception ex)
            {
                eErrorHandling = new Functions.ErrorHandling();
                eErrorHandling.ErrorMessage("Settings.xaml.cs", "SetSettings", ex.ToString());
            }
        }
    }
}
