/*
 * Loads the stored settings into the edition radio buttons and the custom folder box, and ticking
 * the custom box opens a folder picker. Next turns the choices into the edition flags, the folder
 * paths and CustomEdition, saves them and raises GoNext.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using talmerio.Functions;

namespace talmerio.Controls
{
    /// <summary>
    /// Interaction logic for SettingsPopup.xaml. First step of the first setup: the simulator's
    /// edition, or a custom Community folder, saved with Functions.Settings.
    /// </summary>
    public partial class SettingsPopup : UserControl
    {
        public event EventHandler GoNext;
        public event EventHandler GoCancel;

        public SettingsPopup()
        {
            InitializeComponent();
        }

        public void LoadData()
        {
            new Functions.Settings().GetSettings();
            // The two radio buttons are set as opposites of the single SteamEdition flag.
            RbSteam.IsChecked = GlobalSettings.SteamEdition;
            RbWindows.IsChecked = !GlobalSettings.SteamEdition;
            ChkCustom.IsChecked = !string.IsNullOrEmpty(GlobalSettings.CustomFolder);
            TxtCustomFolder.Text = GlobalSettings.CustomFolder;
        }

        private void ChkCustom_Click(object sender, RoutedEventArgs e)
        {
            // The text is cleared first, so unticking removes the custom folder and a cancelled
            // picker leaves none.
            TxtCustomFolder.Text = "";
            if (ChkCustom.IsChecked == true)
            {
                var dialog = new System.Windows.Forms.FolderBrowserDialog { ShowNewFolderButton = false };
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    TxtCustomFolder.Text = dialog.SelectedPath;
                }
            }
            // The tick is derived again from the text, so the box stays ticked only when a folder
            // was actually picked.
            ChkCustom.IsChecked = TxtCustomFolder.Text != "";
        }

        private void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            // The Store edition keeps its folders in LocalApplicationData, Steam in ApplicationData,
            // as on the settings page.
            GlobalSettings.SteamEdition = RbSteam.IsChecked == true;
            GlobalSettings.WindowsEdition = !GlobalSettings.SteamEdition;
            GlobalSettings.SimFolder = Environment.GetFolderPath(GlobalSettings.SteamEdition ? Environment.SpecialFolder.ApplicationData : Environment.SpecialFolder.LocalApplicationData);
            // The install folder is reset to the simulator folder here, while the custom folder is
            // kept apart in CustomFolder.
            GlobalSettings.InstallFolder = GlobalSettings.SimFolder;
            GlobalSettings.CustomFolder = TxtCustomFolder.Text;
            // A custom edition is simply a non-empty custom folder, whichever edition is chosen.
            GlobalSettings.CustomEdition = TxtCustomFolder.Text != "";
            new Functions.Settings().SetSettings();
            GoNext?.Invoke(this, e);
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            GoCancel?.Invoke(this, e);
        }
    }
}
