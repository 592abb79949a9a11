/*
 * Three buttons, each raising its own event for the vegetation, terrain or weather presets. The
 * control keeps no state and leaves navigation to its host.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace talmerio.Controls
{
    /// <summary>
    /// Interaction logic for PresetCenter.xaml. Opens one of the three preset pages.
    /// </summary>
    public partial class PresetCenter : UserControl
    {
        public event EventHandler GoVeg;
        public event EventHandler GoTerrain;
        public event EventHandler GoWx;

        public PresetCenter()
        {
            InitializeComponent();
        }

        private void BtnVeg_Click(object sender, RoutedEventArgs e)
        {
            GoVeg?.Invoke(this, e);
        }

        private void BtnTerrain_Click(object sender, RoutedEventArgs e)
        {
            GoTerrain?.Invoke(this, e);
        }

        private void BtnWx_Click(object sender, RoutedEventArgs e)
        {
            GoWx?.Invoke(this, e);
        }
    }
}
