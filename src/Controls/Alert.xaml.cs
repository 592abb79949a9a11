/*
 * A reusable message box. The host fills the title, message, button text and error line through
 * properties that write straight into the named elements, and switches each optional part on or
 * off. The three buttons only raise GoOk, GoCancel or GoDownload. The host decides what each one
 * means and reads BetaCode after OK.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace talmerio.Controls
{
    /// <summary>
    /// Interaction logic for Alert.xaml. The host sets the texts and which parts show, and reads
    /// the typed beta code.
    /// </summary>
    public partial class Alert : UserControl
    {
        public event EventHandler GoOk;
        public event EventHandler GoCancel;
        public event EventHandler GoDownload;

        public Alert()
        {
            InitializeComponent();
        }

        public string Title { get => TxtTitle.Text; set => TxtTitle.Text = value; }
        public string Message { get => TxtMessage.Text; set => TxtMessage.Text = value; }
        public string OkButtonText { get => (string)BtnOk.Content; set => BtnOk.Content = value; }
        public string ErrorMessage { get => TxtError.Text; set => TxtError.Text = value; }
        public string BetaCode => TxtBetaCode.Text;

        /// <summary>
        /// The Show flags can only be set. Each maps true to Visible and false to Collapsed, so a
        /// hidden part also gives up its layout space.
        /// </summary>
        public bool ShowOk { set => BtnOk.Visibility = Show(value); }
        public bool ShowCancel { set => BtnCancel.Visibility = Show(value); }
        public bool ShowDownload { set => BtnDownload.Visibility = Show(value); }
        public bool ShowBeta { set => PnlBeta.Visibility = Show(value); }
        public bool ShowError { set => TxtError.Visibility = Show(value); }
        public bool ShowSupportLink { set => TxtSupportLink.Visibility = Show(value); }

        private static Visibility Show(bool bShow)
        {
            return bShow ? Visibility.Visible : Visibility.Collapsed;
        }

        private void TxtSupportLink_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The link's displayed text is itself what gets started, so changing that text changes
            // where the click goes.
            System.Diagnostics.Process.Start(TxtSupportLink.Text);
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            GoOk?.Invoke(this, e);
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            GoCancel?.Invoke(this, e);
        }

        private void BtnDownload_Click(object sender, RoutedEventArgs e)
        {
            GoDownload?.Invoke(this, e);
        }
    }
}
