/*
 * A WPF user control that lists terrain presets for one season, four per page, read from the
 * "terrain" collection of a LiteDB file under the application folder. A season click stores a
 * two-letter code in GlobalSettings.NavPreset. GetData then loads every record of that season and
 * rebuilds the pager, and ShowTerrain fills the four slots for one ImgNum range. An apply click
 * stores that slot's record id in GlobalSettings.ThemeId and raises GoApply, while the remove
 * button raises GoRemove, leaving the work to the host. Nothing is loaded until LoadData or a
 * season click runs.
 */
using LiteDB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Globalization;
using System.Threading;

namespace talmerio.Controls
{
    /// <summary>
    /// Interaction logic for PresetTerrain.xaml
    /// </summary>
    public partial class PresetTerrain : UserControl
    {
        /// <summary>
        /// Number of records for the current season, reset to zero and recounted by every GetData
        /// call.
        /// </summary>
        private int iRecCount = 0;
        /// <summary>
        /// Slot index used while ShowTerrain walks one page: values 0 to 3 fill a slot, and higher
        /// values are counted but fill nothing.
        /// </summary>
        private int iCount = 0;
        /// <summary>
        /// Number of four-record pages for the current season, rounded up and passed to the pager.
        /// </summary>
        private int iPageTotal = 0;

        /// <summary>
        /// Record id shown in each slot, read by the matching apply handler. InitImageGrid does not
        /// clear these, so an empty slot keeps an earlier id, but its apply button is hidden then.
        /// </summary>
        private string sId0;
        private string sId1;
        private string sId2;
        private string sId3;

        /// <summary>
        /// Every record of the current season, replaced on each GetData. ShowTerrain filters this
        /// list in memory, so paging never reopens the database.
        /// </summary>
        private List<Models._Terrain> terraindata = new List<Models._Terrain>();

        /// <summary>
        /// Replaced by a new instance on every InitPager call, that is, on every season change.
        /// </summary>
        Pager CPager;

        Functions.ErrorHandling eErrorHandling;
        Functions.Folder fFolder;

        /// <summary>
        /// Raised after GlobalSettings.ThemeId has been set, so handlers can read the chosen record
        /// id there.
        /// </summary>
        public event EventHandler GoApply;
        public event EventHandler GoRemove;

        public PresetTerrain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// NavPreset must be set first, because both ButtonSeasonState and GetData read it. The
        /// view then shows the first page, ImgNum 1 to 4.
        /// </summary>
        private void BtnFall_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Functions.GlobalSettings.NavPreset = "FA";
            ButtonSeasonState();
            GetData();
            ShowTerrain(1, 4);
        }

        /// <summary>
        /// The hover image is skipped for the selected season, so the "select" image set by
        /// ButtonSeasonState is not overwritten on hover or restored to the plain image on leave.
        /// </summary>
        private void BtnFall_MouseEnter(object sender, MouseEventArgs e)
        {
            if (Functions.GlobalSettings.NavPreset != "FA")
            {
                ButtonState(BtnFall, "fall-btn-roll.png");
            }
        }

        private void BtnFall_MouseLeave(object sender, MouseEventArgs e)
        {
            if (Functions.GlobalSettings.NavPreset != "FA")
            {
                ButtonState(BtnFall, "fall-btn.png");
            }
        }

        private void BtnWinter_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Functions.GlobalSettings.NavPreset = "WI";
            ButtonSeasonState();
            GetData();
            ShowTerrain(1, 4);
        }

        private void BtnWinter_MouseEnter(object sender, MouseEventArgs e)
        {
            if (Functions.GlobalSettings.NavPreset != "WI")
            {
                ButtonState(BtnWinter, "winter-btn-roll.png");
            }
        }

        private void BtnWinter_MouseLeave(object sender, MouseEventArgs e)
        {
            if (Functions.GlobalSettings.NavPreset != "WI")
            {
                ButtonState(BtnWinter, "winter-btn.png");
            }
        }

        private void BtnSpring_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Functions.GlobalSettings.NavPreset = "SP";
            ButtonSeasonState();
            GetData();
            ShowTerrain(1, 4);
        }

        private void BtnSpring_MouseEnter(object sender, MouseEventArgs e)
        {
            if (Functions.GlobalSettings.NavPreset != "SP")
            {
                ButtonState(BtnSpring, "spring-btn-roll.png");
            }
        }

        private void BtnSpring_MouseLeave(object sender, MouseEventArgs e)
        {
            if (Functions.GlobalSettings.NavPreset != "SP")
            {
                ButtonState(BtnSpring, "spring-btn.png");
            }
        }

        private void BtnSummer_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Functions.GlobalSettings.NavPreset = "SU";
            ButtonSeasonState();
            GetData();
            ShowTerrain(1, 4);
        }

        private void BtnSummer_MouseEnter(object sender, MouseEventArgs e)
        {
            if (Functions.GlobalSettings.NavPreset != "SU")
            {
                ButtonState(BtnSummer, "summer-btn-roll.png");
            }
        }

        private void BtnSummer_MouseLeave(object sender, MouseEventArgs e)
        {
            if (Functions.GlobalSettings.NavPreset != "SU")
            {
                ButtonState(BtnSummer, "summer-btn.png");
            }
        }

        /// <summary>
        /// ThemeId is set before the event is raised so handlers see this slot's id. NavApply is
        /// set before ButtonApplyState so the highlight moves to this button.
        /// </summary>
        private void BtnApply0_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Functions.GlobalSettings.ThemeId = sId0;
            Functions.GlobalSettings.NavApply = "A0";
            ButtonApplyState();
            OnGoApply(e);
        }

        /// <summary>
        /// As with the season buttons, hover does nothing on the selected apply button, whose roll
        /// image comes from ButtonApplyState.
        /// </summary>
        private void BtnApply0_MouseEnter(object sender, MouseEventArgs e)
        {
            if (Functions.GlobalSettings.NavApply != "A0")
            {
                ButtonState(BtnApply0, "apply-to-sim-btn-roll.png");
            }
        }

        private void BtnApply0_MouseLeave(object sender, MouseEventArgs e)
        {
            if (Functions.GlobalSettings.NavApply != "A0")
            {
                ButtonState(BtnApply0, "apply-to-sim-btn.png");
            }
        }

        private void BtnApply1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Functions.GlobalSettings.ThemeId = sId1;
            Functions.GlobalSettings.NavApply = "A1";
            ButtonApplyState();
            OnGoApply(e);
        }

        private void BtnApply1_MouseEnter(object sender, MouseEventArgs e)
        {
            if (Functions.GlobalSettings.NavApply != "A1")
            {
                ButtonState(BtnApply1, "apply-to-sim-btn-roll.png");
            }
        }

        private void BtnApply1_MouseLeave(object sender, MouseEventArgs e)
        {
            if (Functions.GlobalSettings.NavApply != "A1")
            {
                ButtonState(BtnApply1, "apply-to-sim-btn.png");
            }
        }

        private void BtnApply2_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Functions.GlobalSettings.ThemeId = sId2;
            Functions.GlobalSettings.NavApply = "A2";
            ButtonApplyState();
            OnGoApply(e);
        }

        private void BtnApply2_MouseEnter(object sender, MouseEventArgs e)
        {
            if (Functions.GlobalSettings.NavApply != "A2")
            {
                ButtonState(BtnApply2, "apply-to-sim-btn-roll.png");
            }
        }

        private void BtnApply2_MouseLeave(object sender, MouseEventArgs e)
        {
            if (Functions.GlobalSettings.NavApply != "A2")
            {
                ButtonState(BtnApply2, "apply-to-sim-btn.png");
            }
        }

        private void BtnApply3_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Functions.GlobalSettings.ThemeId = sId3;
            Functions.GlobalSettings.NavApply = "A3";
            ButtonApplyState();
            OnGoApply(e);
        }

        private void BtnApply3_MouseEnter(object sender, MouseEventArgs e)
        {
            if (Functions.GlobalSettings.NavApply != "A3")
            {
                ButtonState(BtnApply3, "apply-to-sim-btn-roll.png");
            }
        }

        private void BtnApply3_MouseLeave(object sender, MouseEventArgs e)
        {
            if (Functions.GlobalSettings.NavApply != "A3")
            {
                ButtonState(BtnApply3, "apply-to-sim-btn.png");
            }
        }

        /// <summary>
        /// Page n (0 to 4) shows ImgNum 4n+1 to 4n+4; for example, GoPage2 gives 9 to 12. Only five
        /// pages are wired, so through the pager a season shows at most ImgNum 1 to 20.
        /// </summary>
        private void CPager_GoPage0(object sender, EventArgs e)
        {
            ShowTerrain(1, 4);
        }

        private void CPager_GoPage1(object sender, EventArgs e)
        {
            ShowTerrain(5, 8);
        }

        private void CPager_GoPage2(object sender, EventArgs e)
        {
            ShowTerrain(9, 12);
        }

        private void CPager_GoPage3(object sender, EventArgs e)
        {
            ShowTerrain(13, 16);
        }

        private void CPager_GoPage4(object sender, EventArgs e)
        {
            ShowTerrain(17, 20);
        }

        /// <summary>
        /// Unlike the apply buttons, the remove button records no selection state; it keeps the
        /// roll image and raises GoRemove.
        /// </summary>
        private void btnRemove_MouseDown(object sender, MouseButtonEventArgs e)
        {
            RemoveButtonState(btnRemove, "remove-from-sim-btn-roll.png");
            OnGoRemove(e);
        }

        private void btnRemove_MouseEnter(object sender, MouseEventArgs e)
        {
            RemoveButtonState(btnRemove, "remove-from-sim-btn-roll.png");
        }

        private void btnRemove_MouseLeave(object sender, MouseEventArgs e)
        {
            RemoveButtonState(btnRemove, "remove-from-sim-btn.png");
        }

        /// <summary>
        /// The mouse event args from the click are passed on as the event's EventArgs.
        /// </summary>
        protected virtual void OnGoApply(EventArgs e)
        {
            GoApply?.Invoke(this, e);
        }

        protected virtual void OnGoRemove(EventArgs e)
        {
            GoRemove?.Invoke(this, e);
        }

        /// <summary>
        /// Entry point for the host. It sets en-US as the culture of the calling thread, which also
        /// affects later formatting on that thread. Button images are restored from the current
        /// GlobalSettings values before data loads. Any exception goes to ErrorHandling instead of
        /// reaching the caller.
        /// </summary>
        public void LoadData()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                ButtonSeasonState();
                ButtonApplyState();
                GetData();
                ShowTerrain(1, 4);
            }
            catch (Exception ex)
            {
                eErrorHandling = new Functions.ErrorHandling();
                eErrorHandling.ErrorMessage("PresetTerrain.xaml.cs", "LoadData", ex.ToString());
            }
        }

        /// <summary>
        /// A new Folder is created on every call. Its result is joined to relative paths by plain
        /// concatenation, which is why each relative part starts with a backslash.
        /// </summary>
        private string GetFolder()
        {
            fFolder = new Functions.Folder();
            return fFolder.GetFolder();
        }

        /// <summary>
        /// Reads from UI\Generic, whereas ButtonState reads from UI\PresetTerrain.
        /// </summary>
        private void RemoveButtonState(Image iSource, string sFile)
        {
            iSource.Source = new BitmapImage(new Uri(GetFolder() + "\\UI\\Generic\\" + sFile));
        }

        /// <summary>
        /// Builds a pager for the given page total, hooks its five page events to the handlers
        /// above and puts it in the pager canvas in place of the old one.
        /// </summary>
        private void InitPager(int _Count)
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                CPager = new Pager();
                CPager.Margin = new Thickness(0, 0, 0, 0);
                CPager.GoPage0 += CPager_GoPage0;
                CPager.GoPage1 += CPager_GoPage1;
                CPager.GoPage2 += CPager_GoPage2;
                CPager.GoPage3 += CPager_GoPage3;
                CPager.GoPage4 += CPager_GoPage4;
                // The pager receives the page total that GetData worked out.
                CPager.LoadData(_Count);
                // Clearing before adding keeps a single pager in the canvas when seasons are
                // switched again and again.
                pager.Children.Clear();
                pager.Children.Add(CPager);
            }
            catch (Exception ex)
            {
                eErrorHandling = new Functions.ErrorHandling();
                eErrorHandling.ErrorMessage("PresetTerrain.xaml.cs", "InitPager", ex.ToString());
            }
        }

        /// <summary>
        /// Resets all four slots so that a page with fewer than four records shows blanks and
        /// hidden apply buttons in the unused slots.
        /// </summary>
        private void InitImageGrid()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                TxtPreset0.Text = "";
                TxtPreset1.Text = "";
                TxtPreset2.Text = "";
                TxtPreset3.Text = "";
                TxtPresetDesc0.Text = "";
                TxtPresetDesc1.Text = "";
                TxtPresetDesc2.Text = "";
                TxtPresetDesc3.Text = "";
                Img0.Source = null;
                Img1.Source = null;
                Img2.Source = null;
                Img3.Source = null;
                BtnApply0.Visibility = System.Windows.Visibility.Hidden;
                BtnApply1.Visibility = System.Windows.Visibility.Hidden;
                BtnApply2.Visibility = System.Windows.Visibility.Hidden;
                BtnApply3.Visibility = System.Windows.Visibility.Hidden;
            }
            catch (Exception ex)
            {
                eErrorHandling = new Functions.ErrorHandling();
                eErrorHandling.ErrorMessage("PresetTerrain.xaml.cs", "InitImageGrid", ex.ToString());
            }
        }

        /// <summary>
        /// The database file is opened and disposed on each call. The query matches Season exactly
        /// against NavPreset. If opening or querying throws, terraindata and the pager keep their
        /// previous season's contents.
        /// </summary>
        private void GetData()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                iRecCount = 0;
                using (var db = new LiteDatabase(GetFolder() + "\\talmerio.db"))
                {
                    var col = db.GetCollection<Models._Terrain>("terrain");
                    terraindata = col.Query().Where(x => x.Season == Functions.GlobalSettings.NavPreset).ToList();
                    iRecCount = terraindata.Count();
                }
                // The count goes through double so the division is not truncated: 9 records give
                // 9/4 = 2.25, and the ceiling gives 3 pages, while integer division would give 2.
                // Zero records give 0 pages.
                iPageTotal = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(iRecCount) / 4));
                InitPager(iPageTotal);
            }
            catch (Exception ex)
            {
                eErrorHandling = new Functions.ErrorHandling();
                eErrorHandling.ErrorMessage("PresetTerrain.xaml.cs", "GetData", ex.ToString());
            }
        }
    
        /// <summary>
        /// Fills the slots with records whose ImgNum lies within iStart to iEnd inclusive. Slots
        /// are filled in list order, not ImgNum order, so ImgNum is taken as the record's position
        /// within its season. Each ImgUrl is appended straight to the application folder path.
        /// </summary>
        private void ShowTerrain(int iStart, int iEnd)
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // Runs first so that slots left empty by a short page are cleared and hidden.
                InitImageGrid();
                // The filter is deferred and evaluated only by the foreach below. For example,
                // iStart 5 and iEnd 8 select ImgNum 5, 6, 7 and 8.
                var data = terraindata.Where(d => d.ImgNum >= iStart && d.ImgNum <= iEnd);
                iCount = 0;
                foreach (var item in data)
                {
                    // The four blocks differ only in the controls they fill. Records past the
                    // fourth still raise iCount but are not shown.
                    if (iCount == 0)
                    {
                        sId0 = item.Id.ToString();
                        TxtPreset0.Text = item.PresetName;
                        TxtPresetDesc0.Text = item.PresetDesc;
                        Img0.Source = new BitmapImage(new Uri(GetFolder() + item.ImgUrl));
                        BtnApply0.Visibility = System.Windows.Visibility.Visible;
                    }

                    if (iCount == 1)
                    {
                        sId1 = item.Id.ToString();
                        TxtPreset1.Text = item.PresetName;
                        TxtPresetDesc1.Text = item.PresetDesc;
                        Img1.Source = new BitmapImage(new Uri(GetFolder() + item.ImgUrl));
                        BtnApply1.Visibility = System.Windows.Visibility.Visible;
                    }

                    if (iCount == 2)
                    {
                        sId2 = item.Id.ToString();
                        TxtPreset2.Text = item.PresetName;
                        TxtPresetDesc2.Text = item.PresetDesc;
                        Img2.Source = new BitmapImage(new Uri(GetFolder() + item.ImgUrl));
                        BtnApply2.Visibility = System.Windows.Visibility.Visible;
                    }

                    if (iCount == 3)
                    {
                        sId3 = item.Id.ToString();
                        TxtPreset3.Text = item.PresetName;
                        TxtPresetDesc3.Text = item.PresetDesc;
                        Img3.Source = new BitmapImage(new Uri(GetFolder() + item.ImgUrl));
                        BtnApply3.Visibility = System.Windows.Visibility.Visible;
                    }
                    iCount++;
                }
            }
            catch (Exception ex)
            {
                eErrorHandling = new Functions.ErrorHandling();
                eErrorHandling.ErrorMessage("PresetTerrain.xaml.cs", "ShowTerrain", ex.ToString());
            }
        }

        /// <summary>
        /// Used for the season and apply buttons. Each call builds a new BitmapImage from the
        /// PresetTerrain image folder.
        /// </summary>
        private void ButtonState(Image iSource, string sFile)
        {
            iSource.Source = new BitmapImage(new Uri(GetFolder() + "\\UI\\PresetTerrain\\" + sFile));
        }
        
        /// <summary>
        /// Shows the selected season with its "select" image and the other three with plain images.
        /// The default case highlights fall. However, GetData still filters on the actual NavPreset
        /// value, so an unset or unknown value shows fall as selected but lists only records whose
        /// Season equals that value.
        /// </summary>
        private void ButtonSeasonState()
        {
            switch (Functions.GlobalSettings.NavPreset)
            {
                case "FA":
                    ButtonState(BtnFall, "fall-btn-select.png");
                    ButtonState(BtnSpring, "spring-btn.png");
                    ButtonState(BtnSummer, "summer-btn.png");
                    ButtonState(BtnWinter, "winter-btn.png");
                    break;
                case "SP":
                    ButtonState(BtnFall, "fall-btn.png");
                    ButtonState(BtnSpring, "spring-btn-select.png");
                    ButtonState(BtnSummer, "summer-btn.png");
                    ButtonState(BtnWinter, "winter-btn.png");
                    break;
                case "SU":
                    ButtonState(BtnFall, "fall-btn.png");
                    ButtonState(BtnSpring, "spring-btn.png");
                    ButtonState(BtnSummer, "summer-btn-select.png");
                    ButtonState(BtnWinter, "winter-btn.png");
                    break;
                case "WI":
                    ButtonState(BtnFall, "fall-btn.png");
                    ButtonState(BtnSpring, "spring-btn.png");
                    ButtonState(BtnSummer, "summer-btn.png");
                    ButtonState(BtnWinter, "winter-btn-select.png");
                    break;
                default:
                    ButtonState(BtnFall, "fall-btn-select.png");
                    ButtonState(BtnSpring, "spring-btn.png");
                    ButtonState(BtnSummer, "summer-btn.png");
                    ButtonState(BtnWinter, "winter-btn.png");
                    break;
            }
        }

        /// <summary>
        /// The selected apply button keeps its roll image, which matches the hover handlers that
        /// leave it alone. Any other value, including an unset one, shows all four buttons plain.
        /// </summary>
        private void ButtonApplyState()
        {
            switch (Functions.GlobalSettings.NavApply)
            {
                case "A0":
                    ButtonState(BtnApply0, "apply-to-sim-btn-roll.png");
                    ButtonState(BtnApply1, "apply-to-sim-btn.png");
                    ButtonState(BtnApply2, "apply-to-sim-btn.png");
                    ButtonState(BtnApply3, "apply-to-sim-btn.png");
                    break;
                case "A1":
                    ButtonState(BtnApply0, "apply-to-sim-btn.png");
                    ButtonState(BtnApply1, "apply-to-sim-btn-roll.png");
                    ButtonState(BtnApply2, "apply-to-sim-btn.png");
                    ButtonState(BtnApply3, "apply-to-sim-btn.png");
                    break;
                case "A2":
                    ButtonState(BtnApply0, "apply-to-sim-btn.png");
                    ButtonState(BtnApply1, "apply-to-sim-btn.png");
                    ButtonState(BtnApply2, "apply-to-sim-btn-roll.png");
                    ButtonState(BtnApply3, "apply-to-sim-btn.png");
                    break;
                case "A3":
                    ButtonState(BtnApply0, "apply-to-sim-btn.png");
                    ButtonState(BtnApply1, "apply-to-sim-btn.png");
                    ButtonState(BtnApply2, "apply-to-sim-btn.png");
                    ButtonState(BtnApply3, "apply-to-sim-btn-roll.png");
                    break;
                default:
                    ButtonState(BtnApply0, "apply-to-sim-btn.png");
                    ButtonState(BtnApply1, "apply-to-sim-btn.png");
                    ButtonState(BtnApply2, "apply-to-sim-btn.png");
                    ButtonState(BtnApply3, "apply-to-sim-btn.png");
                    break;
            }
        }
    }
}
