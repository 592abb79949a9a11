/*
 * Loads the stored tree options into GlobalSettings and shows colour, tone and height with the
 * shared value lists from Options. Next copies the three choices back, saves the options and
 * raises GoNext; Cancel saves nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using talmerio.Functions;

namespace talmerio.Controls
{
    /// <summary>
    /// Interaction logic for OptionsPopup1.xaml. Second step of the first setup: tree colour,
    /// tone and height.
    /// </summary>
    public partial class OptionsPopup1 : UserControl
    {
        public event EventHandler GoNext;
        public event EventHandler GoCancel;

        public OptionsPopup1()
        {
            InitializeComponent();
        }

        public void LoadData()
        {
            // GetOptions must run first, since Fill reads the stored values from GlobalSettings.
            new Functions.Options().GetOptions();
            Options.Fill(CboColor, Options.TreeColors, GlobalSettings.TreeColor);
            Options.Fill(CboTone, Options.TreeTones, GlobalSettings.TreeTone);
            Options.Fill(CboHeight, Options.TreeHeights, GlobalSettings.TreeHeight);
        }

        private void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            GlobalSettings.TreeColor = (string)CboColor.SelectedItem;
            GlobalSettings.TreeTone = (string)CboTone.SelectedItem;
            GlobalSettings.TreeHeight = (string)CboHeight.SelectedItem;
            // Only these three globals change here, so type and density keep the values GetOptions
            // loaded when SetOptions runs.
            new Functions.Options().SetOptions();
            GoNext?.Invoke(this, e);
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            GoCancel?.Invoke(this, e);
        }
    }
}
