/*
 * Builds up to five numbered buttons for the page count it is given. Each click is routed, by the
 * button's zero-based Tag, to one of five page events.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace talmerio.Controls
{
    /// <summary>
    /// Interaction logic for Pager.xaml. One button a page, five at the most; page n raises
    /// GoPage n.
    /// </summary>
    public partial class Pager : UserControl
    {
        public event EventHandler GoPage0;
        public event EventHandler GoPage1;
        public event EventHandler GoPage2;
        public event EventHandler GoPage3;
        public event EventHandler GoPage4;

        public Pager()
        {
            InitializeComponent();
        }

        public void LoadData(int iPages)
        {
            PnlPages.Children.Clear();
            // The count is capped at five: 7 pages give buttons 1 to 5, and 0 or fewer give none.
            for (int i = 0; i < Math.Min(iPages, 5); i++)
            {
                // Content shows the one-based number, while Tag keeps the zero-based index that
                // the click handler switches on.
                var btn = new Button { Content = (i + 1).ToString(), Tag = i, Width = 30, Margin = new Thickness(0, 0, 5, 0) };
                btn.Click += BtnPage_Click;
                PnlPages.Children.Add(btn);
            }
        }

        private void BtnPage_Click(object sender, RoutedEventArgs e)
        {
            switch ((int)((Button)sender).Tag)
            {
                case 0:
                    GoPage0?.Invoke(this, e);
                    break;
                case 1:
                    GoPage1?.Invoke(this, e);
                    break;
                case 2:
                    GoPage2?.Invoke(this, e);
                    break;
                case 3:
                    GoPage3?.Invoke(this, e);
                    break;
                // Tag 4 is the only value left, since no more than five buttons are ever made.
                default:
                    GoPage4?.Invoke(this, e);
                    break;
            }
        }
    }
}
