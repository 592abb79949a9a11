using System;
using System.Windows;
using System.Windows.Controls;
using talmerio.Functions;

namespace talmerio.Controls
{
    /// <summary>
    /// Interaction logic for Options.xaml. Each change of a tree option is saved at once.
    /// </summary>
    public partial class Options : UserControl
    {
        /// <summary>
        /// The values of each tree option, shared with the first-setup popups.
        /// </summary>
        public static readonly string[] TreeColors = { "Natural", "Vivid", "Muted" };
        public static readonly string[] TreeTones = { "Medium", "Light", "Dark" };
        public static readonly string[] TreeHeights = { "Normal", "Short", "Tall" };
        public static readonly string[] TreeTypes = { "Mixed", "Deciduous", "Conifer" };
        public static readonly string[] TreeDensities = { "Normal", "Sparse", "Dense" };

        public event EventHandler GoRestore;

        private bool bLoaded = false;

        public Options()
        {
            InitializeComponent();
        }

        public void LoadData()
        {
            new Functions.Options().GetOptions();
            Fill(CboColor, TreeColors, GlobalSettings.TreeColor);
            Fill(CboTone, TreeTones, GlobalSettings.TreeTone);
            Fill(CboHeight, TreeHeights, GlobalSettings.TreeHeight);
            Fill(CboType, TreeTypes, GlobalSettings.TreeType);
            Fill(CboDensity, TreeDensities, GlobalSettings.TreeDensity);
            bLoaded = true;
        }

        /// <summary>
        /// Lists the values of one option in its box with the stored one chosen.
        /// </summary>
        public static void Fill(ComboBox cbo, string[] values, string sSelected)
        {
            cbo.ItemsSource = values;
            cbo.SelectedItem = sSelected;
        }

        private void Cbo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Filling the boxes in LoadData raises this too; only the user's changes are saved.
            if (bLoaded)
            {
                GlobalSettings.TreeColor = (string)CboColor.SelectedItem;
                GlobalSettings.TreeTone = (string)CboTone.SelectedItem;
                GlobalSettings.TreeHeight = (string)CboHeight.SelectedItem;
                GlobalSettings.TreeType = (string)CboType.SelectedItem;
                GlobalSettings.TreeDensity = (string)CboDensity.SelectedItem;
                new Functions.Options().SetOptions();
            }
        }

        private void BtnRestore_Click(object sender, RoutedEventArgs e)
        {
            GoRestore?.Invoke(this, e);
        }
    }
}
