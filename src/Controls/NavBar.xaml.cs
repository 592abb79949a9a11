/*
 * Runs a navigation bar of eight image buttons whose selected section is held as a one-letter code
 * in the static GlobalSettings.NavBar. A mouse press stores that button's code, redraws all eight
 * images through SetButtons, and then raises the matching Go event for the host to act on. Hover
 * handlers swap a button to its roll image and back, but leave the selected button alone so its
 * select image stays. Every image is loaded from Functions.Folder's folder plus a UI\NavBar
 * subfolder. The constructor sets no images, so the host calls LoadData to draw the first state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using talmerio.Functions;

namespace talmerio.Controls
{
    /// <summary>
    /// Interaction logic for NavBar.xaml
    /// </summary>
    public partial class NavBar : UserControl
    {
        /// <summary>
        /// Replaced with a new ErrorHandling in each catch block, so it only ever holds the
        /// instance used for the most recent reported error.
        /// </summary>
        ErrorHandling eErrorHandling;

        /// <summary>
        /// Each Go event is raised after GlobalSettings.NavBar is updated and the images are
        /// redrawn, so a handler that reads the code sees the section just chosen.
        /// </summary>
        public event EventHandler GoHome;
        public event EventHandler GoAuto;
        public event EventHandler GoVeg;
        public event EventHandler GoTerrain;
        public event EventHandler GoWeather;
        public event EventHandler GoEnh;
        public event EventHandler GoOptions;
        public event EventHandler GoSettings;

        public NavBar()
        {
            // Only builds the XAML tree; the button images are first set when LoadData calls
            // SetButtons.
            InitializeComponent();
        }

        private void BtnHome_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The code must be stored before SetButtons runs, because SetButtons picks the select
            // image from it; clicking Home gives home-btn-select.png on BtnHome and plain images
            // on the other seven.
            GlobalSettings.NavBar = "H";
            SetButtons();
            // The mouse arguments are passed on as plain EventArgs, so subscribers get the same
            // object WPF delivered.
            OnGoHome(e);
        }

        private void BtnHome_MouseEnter(object sender, MouseEventArgs e)
        {
            // Skipping the selected button keeps its select image from being replaced by the roll
            // image while the pointer is over it.
            if (GlobalSettings.NavBar != "H")
            {
                ButtonState(BtnHome, "home-btn-roll.png");
            }
        }

        private void BtnHome_MouseLeave(object sender, MouseEventArgs e)
        {
            // Restores the plain image only for an unselected button, so leaving the selected
            // button does not clear its highlight.
            if (GlobalSettings.NavBar != "H")
            {
                ButtonState(BtnHome, "home-btn.png");
            }
        }

        private void BtnAuto_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Same sequence as Home, with "A" marking BtnAuto as the selected button.
            GlobalSettings.NavBar = "A";
            SetButtons();
            OnGoAuto(e);
        }

        private void BtnAuto_MouseEnter(object sender, MouseEventArgs e)
        {
            // As for Home, the roll image is shown only when "A" is not the stored code.
            if (GlobalSettings.NavBar != "A")
            {
                ButtonState(BtnAuto, "automation-btn-roll.png");
            }
        }

        private void BtnAuto_MouseLeave(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavBar != "A")
            {
                ButtonState(BtnAuto, "automation-btn.png");
            }
        }

        private void BtnVeg_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // "V" makes SetButtons give BtnVeg vegetation-btn-select.png before GoVeg is raised.
            GlobalSettings.NavBar = "V";
            SetButtons();
            OnGoVeg(e);
        }

        private void BtnVeg_MouseEnter(object sender, MouseEventArgs e)
        {
            // Leaves the select image in place while Veg is the current section.
            if (GlobalSettings.NavBar != "V")
            {
                ButtonState(BtnVeg, "vegetation-btn-roll.png");
            }
        }

        private void BtnVeg_MouseLeave(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavBar != "V")
            {
                ButtonState(BtnVeg, "vegetation-btn.png");
            }
        }

        private void BtnTerrain_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // "T" selects BtnTerrain; store, redraw, then raise, as for the other buttons.
            GlobalSettings.NavBar = "T";
            SetButtons();
            OnGoTerrain(e);
        }

        private void BtnTerrain_MouseEnter(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavBar != "T")
            {
                ButtonState(BtnTerrain, "terrain-btn-roll.png");
            }
        }

        private void BtnTerrain_MouseLeave(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavBar != "T")
            {
                ButtonState(BtnTerrain, "terrain-btn.png");
            }
        }

        private void BtnWeather_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // "W" selects BtnWeather before GoWeather fires.
            GlobalSettings.NavBar = "W";
            SetButtons();
            OnGoWeather(e);
        }

        private void BtnWeather_MouseEnter(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavBar != "W")
            {
                ButtonState(BtnWeather, "weather-btn-roll.png");
            }
        }

        private void BtnWeather_MouseLeave(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavBar != "W")
            {
                ButtonState(BtnWeather, "weather-btn.png");
            }
        }

        private void BtnEnh_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // "E" selects BtnEnh; the handler order matches the other buttons so the highlight is
            // already drawn when GoEnh runs.
            GlobalSettings.NavBar = "E";
            SetButtons();
            OnGoEnh(e);
        }

        private void BtnEnh_MouseEnter(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavBar != "E")
            {
                ButtonState(BtnEnh, "enhancements-btn-roll.png");
            }
        }

        private void BtnEnh_MouseLeave(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavBar != "E")
            {
                ButtonState(BtnEnh, "enhancements-btn.png");
            }
        }

        private void BtnOptions_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // "O" selects BtnOptions before GoOptions fires.
            GlobalSettings.NavBar = "O";
            SetButtons();
            OnGoOptions(e);
        }

        private void BtnOptions_MouseEnter(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavBar != "O")
            {
                ButtonState(BtnOptions, "options-btn-roll.png");
            }
        }

        private void BtnOptions_MouseLeave(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavBar != "O")
            {
                ButtonState(BtnOptions, "options-btn.png");
            }
        }

        private void BtnSettings_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // "S" selects BtnSettings before GoSettings fires.
            GlobalSettings.NavBar = "S";
            SetButtons();
            OnGoSettings(e);
        }

        private void BtnSettings_MouseEnter(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavBar != "S")
            {
                ButtonState(BtnSettings, "settings-btn-roll.png");
            }
        }

        private void BtnSettings_MouseLeave(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavBar != "S")
            {
                // Restores the plain settings image only when Settings is not the selected
                // section.
                ButtonState(BtnSettings, "settings-btn.png");
            }
        }

        /// <summary>
        /// Entry point for the host to draw the buttons from whatever code GlobalSettings.NavBar
        /// already holds, such as a section chosen before this control was created.
        /// </summary>
        public void LoadData()
        {
            // Sets the culture of the calling thread, normally the UI thread, and it stays set
            // after this method returns.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

            try
            {
                SetButtons();
            }
            catch (Exception ex)
            {
                eErrorHandling = new ErrorHandling();
                // Reports the failure with this file and method name and the full exception text,
                // including the stack trace.
                eErrorHandling.ErrorMessage("NavBar.xaml.cs", "LoadData", ex.ToString());
            }
        }

        protected virtual void OnGoHome(EventArgs e)
        {
            // With no subscriber the event is null and the call does nothing; being protected
            // virtual, a derived control can override how the event is raised.
            if (GoHome != null)
            {
                GoHome(this, e);
            }
        }

        protected virtual void OnGoAuto(EventArgs e)
        {
            if (GoAuto != null)
            {
                GoAuto(this, e);
            }
        }

        protected virtual void OnGoVeg(EventArgs e)
        {
            if (GoVeg != null)
            {
                GoVeg(this, e);
            }
        }

        protected virtual void OnGoTerrain(EventArgs e)
        {
            if (GoTerrain != null)
            {
                GoTerrain(this, e);
            }
        }

        protected virtual void OnGoWeather(EventArgs e)
        {
            if (GoWeather != null)
            {
                GoWeather(this, e);
            }
        }

        protected virtual void OnGoEnh(EventArgs e)
        {
            if (GoEnh != null)
            {
                GoEnh(this, e);
            }
        }

        protected virtual void OnGoOptions(EventArgs e)
        {
            if (GoOptions != null)
            {
                GoOptions(this, e);
            }
        }

        protected virtual void OnGoSettings(EventArgs e)
        {
            if (GoSettings != null)
            {
                GoSettings(this, e);
            }
        }

        /// <summary>
        /// Assigned a new Folder on every GetFolder call, so no folder state is kept between image
        /// loads.
        /// </summary>
        Functions.Folder fFolder;
        private string GetFolder()
        {
            fFolder = new Functions.Folder();
            // Called once per image, so a SetButtons redraw asks Folder for the path eight times.
            return fFolder.GetFolder();
        }

        private void ButtonState(System.Windows.Controls.Image iSource, string sFile)
        {
            // If GetFolder returns C:\App, the home plain image loads from
            // C:\App\UI\NavBar\home-btn.png; the Uri constructor throws UriFormatException when
            // the combined string is not an absolute path.
            iSource.Source = new BitmapImage(new Uri(GetFolder() + @"\UI\NavBar\" + sFile));
        }

        /// <summary>
        /// Always writes all eight images, so exactly one button shows a select image and any
        /// leftover roll image from hovering is cleared.
        /// </summary>
        private void SetButtons()
        {
            // Sets the thread culture the same way LoadData does, because SetButtons is also
            // reached directly from the click handlers.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

            try
            {
                // Each case gives one button its -select image and the other seven their plain
                // image; the letter-to-button mapping matches the codes the click handlers store.
                switch (GlobalSettings.NavBar)
                {
                    case "H":
                        ButtonState(BtnHome, "home-btn-select.png");
                        ButtonState(BtnAuto, "automation-btn.png");
                        ButtonState(BtnVeg, "vegetation-btn.png");
                        ButtonState(BtnTerrain, "terrain-btn.png");
                        ButtonState(BtnWeather, "weather-btn.png");
                        ButtonState(BtnEnh, "enhancements-btn.png");
                        ButtonState(BtnOptions, "options-btn.png");
                        ButtonState(BtnSettings, "settings-btn.png");
                        break;
                    case "A":
                        ButtonState(BtnHome, "home-btn.png");
                        ButtonState(BtnAuto, "automation-btn-select.png");
                        ButtonState(BtnVeg, "vegetation-btn.png");
                        ButtonState(BtnTerrain, "terrain-btn.png");
                        ButtonState(BtnWeather, "weather-btn.png");
                        ButtonState(BtnEnh, "enhancements-btn.png");
                        ButtonState(BtnOptions, "options-btn.png");
                        ButtonState(BtnSettings, "settings-btn.png");
                        break;
                    case "V":
                        ButtonState(BtnHome, "home-btn.png");
                        ButtonState(BtnAuto, "automation-btn.png");
                        ButtonState(BtnVeg, "vegetation-btn-select.png");
                        ButtonState(BtnTerrain, "terrain-btn.png");
                        ButtonState(BtnWeather, "weather-btn.png");
                        ButtonState(BtnEnh, "enhancements-btn.png");
                        ButtonState(BtnOptions, "options-btn.png");
                        ButtonState(BtnSettings, "settings-btn.png");
                        break;
                    case "T":
                        ButtonState(BtnHome, "home-btn.png");
                        ButtonState(BtnAuto, "automation-btn.png");
                        ButtonState(BtnVeg, "vegetation-btn.png");
                        ButtonState(BtnTerrain, "terrain-btn-select.png");
                        ButtonState(BtnWeather, "weather-btn.png");
                        ButtonState(BtnEnh, "enhancements-btn.png");
                        ButtonState(BtnOptions, "options-btn.png");
                        ButtonState(BtnSettings, "settings-btn.png");
                        break;
                    case "W":
                        ButtonState(BtnHome, "home-btn.png");
                        ButtonState(BtnAuto, "automation-btn.png");
                        ButtonState(BtnVeg, "vegetation-btn.png");
                        ButtonState(BtnTerrain, "terrain-btn.png");
                        ButtonState(BtnWeather, "weather-btn-select.png");
                        ButtonState(BtnEnh, "enhancements-btn.png");
                        ButtonState(BtnOptions, "options-btn.png");
                        ButtonState(BtnSettings, "settings-btn.png");
                        break;
                    case "E":
                        ButtonState(BtnHome, "home-btn.png");
                        ButtonState(BtnAuto, "automation-btn.png");
                        ButtonState(BtnVeg, "vegetation-btn.png");
                        ButtonState(BtnTerrain, "terrain-btn.png");
                        ButtonState(BtnWeather, "weather-btn.png");
                        ButtonState(BtnEnh, "enhancements-btn-select.png");
                        ButtonState(BtnOptions, "options-btn.png");
                        ButtonState(BtnSettings, "settings-btn.png");
                        break;
                    case "O":
                        ButtonState(BtnHome, "home-btn.png");
                        ButtonState(BtnAuto, "automation-btn.png");
                        ButtonState(BtnVeg, "vegetation-btn.png");
                        ButtonState(BtnTerrain, "terrain-btn.png");
                        ButtonState(BtnWeather, "weather-btn.png");
                        ButtonState(BtnEnh, "enhancements-btn.png");
                        ButtonState(BtnOptions, "options-btn-select.png");
                        ButtonState(BtnSettings, "settings-btn.png");
                        break;
                    case "S":
                        ButtonState(BtnHome, "home-btn.png");
                        ButtonState(BtnAuto, "automation-btn.png");
                        ButtonState(BtnVeg, "vegetation-btn.png");
                        ButtonState(BtnTerrain, "terrain-btn.png");
                        ButtonState(BtnWeather, "weather-btn.png");
                        ButtonState(BtnEnh, "enhancements-btn.png");
                        ButtonState(BtnOptions, "options-btn.png");
                        ButtonState(BtnSettings, "settings-btn-select.png");
                        break;
                    // Any code not listed, including null or an empty string, draws Home as
                    // selected but leaves GlobalSettings.NavBar unchanged.
                    default:
                        ButtonState(BtnHome, "home-btn-select.png");
                        ButtonState(BtnAuto, "automation-btn.png");
                        ButtonState(BtnVeg, "vegetation-btn.png");
                        ButtonState(BtnTerrain, "terrain-btn.png");
                        ButtonState(BtnWeather, "weather-btn.png");
                        ButtonState(BtnEnh, "enhancements-btn.png");
                        ButtonState(BtnOptions, "options-btn.png");
                        ButtonState(BtnSettings, "settings-btn.png");
                        break;

                }
            }
            catch (Exception ex)
            {
                // Catches any image load failure, such as a missing file or bad path, so a click
                // still goes on to raise its Go event after the error is reported.
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "SetButtons", ex.ToString());
            }
        }
    }
}
