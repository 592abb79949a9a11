/*
 * Shows tree type and density from the stored options with the shared lists. Next saves them, then
 * clears InitialSetup and saves the settings before raising GoNext.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using talmerio.Functions;

namespace talmerio.Controls
{
    /// <summary>
    /// Interaction logic for OptionsPopup2.xaml. Last step of the first setup: tree type and
    /// density; finishing it turns InitialSetup off.
    /// </summary>
    public partial class OptionsPopup2 : UserControl
    {
        public event EventHandler GoNext;
        public event EventHandler GoCancel;

        public OptionsPopup2()
        {
            InitializeComponent();
        }

        public void LoadData()
        {
            // Reloads from storage, so the boxes show the options as last saved.
            new Functions.Options().GetOptions();
            Options.Fill(CboType, Options.TreeTypes, GlobalSettings.TreeType);
            Options.Fill(CboDensity, Options.TreeDensities, GlobalSettings.TreeDensity);
        }

        private void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            GlobalSettings.TreeType = (string)CboType.SelectedItem;
            GlobalSettings.TreeDensity = (string)CboDensity.SelectedItem;
            new Functions.Options().SetOptions();
            // InitialSetup is cleared only after the options are saved. Cancelling this step
            // leaves it as stored, so the first setup is not finished.
            GlobalSettings.InitialSetup = false;
            new Functions.Settings().SetSettings();
            GoNext?.Invoke(this, e);
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            GoCancel?.Invoke(this, e);
        }
    }
}
