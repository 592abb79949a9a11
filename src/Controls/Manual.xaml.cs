/*
 * Fills the month box from the server. Choosing a month stores its folder and loads that month's
 * weeks. Choosing a week stores its folder and enables the download button, which only raises
 * GoManual.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using talmerio.Functions;

namespace talmerio.Controls
{
    /// <summary>
    /// Interaction logic for Manual.xaml. The chosen month and week go to GlobalSettings.Month
    /// and Week, which the weekly download reads.
    /// </summary>
    public partial class Manual : UserControl
    {
        public event EventHandler GoManual;

        public Manual()
        {
            InitializeComponent();
        }

        public async void LoadData()
        {
            var months = await new Functions.Manual().GetMonthDropDown();
            if (months == null)
            {
                TxtStatus.Text = GlobalSettings.ServerConnectionError;
            }
            // The result is bound even when null, which leaves the box empty under the error
            // status.
            CboMonth.ItemsSource = months;
        }

        private async void CboMonth_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The button is disabled on each month change, so a download cannot start until a week
            // of the new month is chosen. GlobalSettings.Week still holds the old week until then.
            BtnManual.IsEnabled = false;
            if (CboMonth.SelectedItem is Models._Months month)
            {
                GlobalSettings.Month = month.MonthFolder;
                CboWeek.ItemsSource = await new Functions.Manual().GetWeekDropDown(month.MonthFolder);
            }
        }

        private void CboWeek_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (CboWeek.SelectedItem is Models._Weeks week)
            {
                GlobalSettings.Week = week.WeekFolder;
                BtnManual.IsEnabled = true;
            }
        }

        private void BtnManual_Click(object sender, RoutedEventArgs e)
        {
            GoManual?.Invoke(this, e);
        }
    }
}
