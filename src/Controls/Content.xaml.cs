/*
 * Fetches the unread articles and binds them to the list, writing a status line when the service
 * gives nothing back or the list is empty.
 */
using System.Windows.Controls;

namespace talmerio.Controls
{
    /// <summary>
    /// Interaction logic for Content.xaml. Lists the unread news articles.
    /// </summary>
    public partial class Content : UserControl
    {
        public Content()
        {
            InitializeComponent();
        }

        public async void LoadData()
        {
            var articles = await new Functions.Messages().GetUnreadArticleCount();
            if (articles == null)
            {
                TxtStatus.Text = Functions.GlobalSettings.ServerConnectionError;
            }
            else if (articles.Count == 0)
            {
                TxtStatus.Text = "There are no unread articles.";
            }
            // The result is bound even when it is null, which leaves the list empty under the
            // error status.
            LstArticles.ItemsSource = articles;
        }
    }
}
