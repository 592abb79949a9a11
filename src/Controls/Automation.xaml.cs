using System;
using System.Windows;
using System.Windows.Controls;
using talmerio.Functions;

namespace talmerio.Controls
{
    /// <summary>
    /// Interaction logic for Automation.xaml. GoOn is raised after the flag is turned on and
    /// saved; the host saves it off on GoOff.
    /// </summary>
    public partial class Automation : UserControl
    {
        public event EventHandler GoOn;
        public event EventHandler GoOff;

        public Automation()
        {
            InitializeComponent();
        }

        public void LoadData()
        {
            new Automate().GetAutomation();
            ShowState();
        }

        private void ShowState()
        {
            TxtState.Text = GlobalSettings.AutomationOn ? "Automation is on." : "Automation is off.";
            BtnOn.IsEnabled = !GlobalSettings.AutomationOn;
            BtnOff.IsEnabled = GlobalSettings.AutomationOn;
        }

        private void BtnOn_Click(object sender, RoutedEventArgs e)
        {
            GlobalSettings.AutomationOn = true;
            new Automate().SetAutomation();
            ShowState();
            GoOn?.Invoke(this, e);
        }

        private void BtnOff_Click(object sender, RoutedEventArgs e)
        {
            GoOff?.Invoke(this, e);
            ShowState();
        }
    }
}
