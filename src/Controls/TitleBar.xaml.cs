using System;
using System.Windows;
using System.Windows.Controls;

namespace talmerio.Controls
{
    /// <summary>
    /// Interaction logic for TitleBar.xaml. Shows the unread article count beside the news button.
    /// </summary>
    public partial class TitleBar : UserControl
    {
        public event EventHandler GoClose;
        public event EventHandler GoMin;
        public event EventHandler GoComment;
        public event EventHandler GoInstalled;

        public TitleBar()
        {
            InitializeComponent();
        }

        public async void LoadData()
        {
            var articles = await new Functions.Messages().GetUnreadArticleCount();
            // Null means the articles service could not be reached, so no count is shown.
            TxtUnread.Text = articles == null ? "" : "(" + articles.Count + ")";
        }

        private void BtnInstalled_Click(object sender, RoutedEventArgs e)
        {
            GoInstalled?.Invoke(this, e);
        }

        private void BtnComment_Click(object sender, RoutedEventArgs e)
        {
            GoComment?.Invoke(this, e);
        }

        private void BtnMin_Click(object sender, RoutedEventArgs e)
        {
            GoMin?.Invoke(this, e);
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            GoClose?.Invoke(this, e);
        }
    }
}
