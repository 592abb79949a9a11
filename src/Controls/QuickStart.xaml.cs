/*
 * A user control with three image buttons, Auto, Veg and Manual, that show a rollover image while
 * the pointer is over them and the normal image when it leaves. A mouse press raises the button's
 * matching public event. Each image change rebuilds its file path from a fresh Folder's base
 * directory plus UI\QuickStart and the image name.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

using talmerio.Functions;

namespace talmerio.Controls
{
    /// <summary>
    /// Interaction logic for QuickStart.xaml
    /// </summary>
    public partial class QuickStart : UserControl
    {
        public event System.EventHandler GoAuto;
        public event System.EventHandler GoVeg;
        public event System.EventHandler GoManual;

        /// <summary>
        /// Replaced with a new instance on every image change, not created once and reused.
        /// </summary>
        private Folder fFolder;

        public QuickStart()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The rollover image is set again before GoAuto is raised, so the pressed button shows it
        /// even without a prior MouseEnter.
        /// </summary>
        private void BtnAuto_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ButtonState(BtnAuto, "select-btn-roll.png");
            OnGoAuto(e);
        }
        private void BtnAuto_MouseEnter(object sender, MouseEventArgs e)
        {
            ButtonState(BtnAuto, "select-btn-roll.png");
        }

        private void BtnAuto_MouseLeave(object sender, MouseEventArgs e)
        {
            ButtonState(BtnAuto, "select-btn.png");
        }

        private void BtnVeg_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ButtonState(BtnVeg, "select-btn-roll.png");
            OnGoVeg(e);
        }

        private void BtnVeg_MouseEnter(object sender, MouseEventArgs e)
        {
            ButtonState(BtnVeg, "select-btn-roll.png");
        }

        private void BtnVeg_MouseLeave(object sender, MouseEventArgs e)
        {
            ButtonState(BtnVeg, "select-btn.png");
        }

        private void BtnManual_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ButtonState(BtnManual, "select-btn-roll.png");
            OnGoManual(e);
        }

        private void BtnManual_MouseEnter(object sender, MouseEventArgs e)
        {
            ButtonState(BtnManual, "select-btn-roll.png");
        }

        private void BtnManual_MouseLeave(object sender, MouseEventArgs e)
        {
            ButtonState(BtnManual, "select-btn.png");
        }

        /// <summary>
        /// The null check skips raising when nothing subscribed. Subscribers receive this control
        /// as sender, not the image, plus the original mouse event args.
        /// </summary>
        protected virtual void OnGoAuto(EventArgs e)
        {
            if (GoAuto != null)
                GoAuto(this, e);
        }
        protected virtual void OnGoVeg(EventArgs e)
        {
            if (GoVeg != null)
                GoVeg(this, e);
        }
        protected virtual void OnGoManual(EventArgs e)
        {
            if (GoManual != null)
                GoManual(this, e);
        }

        private string GetFolder()
        {
            fFolder = new Folder();

            return fFolder.GetFolder();
        }

        /// <summary>
        /// With a base of C:\App, "select-btn.png" gives C:\App\UI\QuickStart\select-btn.png. new
        /// Uri throws UriFormatException if the joined path is not absolute.
        /// </summary>
        private void ButtonState(Image iSource, String sFile)
        {
            iSource.Source = new BitmapImage(new Uri(GetFolder() + @"\UI\QuickStart\" + sFile));
        }
    }
}
