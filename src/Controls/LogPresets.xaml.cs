/*
 * Reads the stored preset log and shows the five preset names of its first row, each after its
 * label; Cancel only raises GoCancel.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace talmerio.Controls
{
    /// <summary>
    /// Interaction logic for LogPresets.xaml. Shows the presets last applied.
    /// </summary>
    public partial class LogPresets : UserControl
    {
        public event EventHandler GoCancel;

        public LogPresets()
        {
            InitializeComponent();
        }

        public void LoadData()
        {
            // The ?. and FirstOrDefault turn both a null log and an empty one into null, in which
            // case the texts keep whatever they showed before.
            var log = new Functions.PresetLog().GetPresetLog()?.FirstOrDefault();
            if (log != null)
            {
                TxtVeg.Text = "Vegetation: " + log.VegPreset;
                TxtWeekly.Text = "Weekly: " + log.WeeklyPreset;
                TxtTerrain.Text = "Terrain: " + log.TerrainPreset;
                TxtWx.Text = "Weather: " + log.WxPreset;
                TxtEnh.Text = "Enhanced content: " + log.EnhPreset;
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            GoCancel?.Invoke(this, e);
        }
    }
}
