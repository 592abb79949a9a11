using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace talmerio.Controls
{
    /// <summary>
    /// Interaction logic for Registration.xaml. Each way in raises its event only after the
    /// licence service has accepted the e-mail and key and the profile is stored; a refusal is
    /// shown in the control.
    /// </summary>
    public partial class Registration : UserControl
    {
        public event EventHandler GoSignIn;
        public event EventHandler GoRegister;
        public event EventHandler GoOrbxRegister;
        public event EventHandler GoClose;

        public Registration()
        {
            InitializeComponent();
        }

        public Task LoadData()
        {
            TxtError.Text = "";
            return Task.CompletedTask;
        }

        private async Task<bool> CheckLicense()
        {
            var result = await new Functions.Profile().RegisterProfile(TxtEmail.Text.Trim(), TxtKey.Text.Trim());
            TxtError.Text = result.Valid ? "" : result.Message;
            return result.Valid;
        }

        private async void BtnSignIn_Click(object sender, RoutedEventArgs e)
        {
            if (await CheckLicense())
            {
                GoSignIn?.Invoke(this, e);
            }
        }

        private async void BtnRegister_Click(object sender, RoutedEventArgs e)
        {
            if (await CheckLicense())
            {
                GoRegister?.Invoke(this, e);
            }
        }

        private async void BtnOrbxRegister_Click(object sender, RoutedEventArgs e)
        {
            if (await CheckLicense())
            {
                GoOrbxRegister?.Invoke(this, e);
            }
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            GoClose?.Invoke(this, e);
        }
    }
}
