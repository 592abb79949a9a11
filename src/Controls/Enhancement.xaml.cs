/*
 * Lists the enhancement packages from the server. Choosing one records its ContentId and
 * InstallFolder in GlobalSettings and enables Install and Remove. The buttons only raise events,
 * and the host's handlers act on whichever item was chosen last.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using talmerio.Functions;

namespace talmerio.Controls
{
    /// <summary>
    /// Interaction logic for Enhancement.xaml. Choosing an item sets GlobalSettings.ContentId and
    /// ContentInstallFolder, which the install and the removal read.
    /// </summary>
    public partial class Enhancement : UserControl
    {
        public event EventHandler GoInstall;
        public event EventHandler GoRemove;

        public Enhancement()
        {
            InitializeComponent();
        }

        public async void LoadData()
        {
            var content = await new Enhancements().GetEnhancementData();
            if (content == null)
            {
                TxtStatus.Text = GlobalSettings.ServerConnectionError;
            }
            // A null result is still bound, leaving the list empty under the error status.
            LstContent.ItemsSource = content;
        }

        private void LstContent_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The pattern match skips a cleared selection, so the globals and buttons keep the
            // last chosen item.
            if (LstContent.SelectedItem is Models._Enhancements item)
            {
                GlobalSettings.ContentId = item.ContentId;
                GlobalSettings.ContentInstallFolder = item.InstallFolder;
                BtnInstall.IsEnabled = true;
                BtnRemove.IsEnabled = true;
            }
        }

        private void BtnInstall_Click(object sender, RoutedEventArgs e)
        {
            GoInstall?.Invoke(this, e);
        }

        private void BtnRemove_Click(object sender, RoutedEventArgs e)
        {
            GoRemove?.Invoke(this, e);
        }
    }
}
