/*
 * Shows vegetation presets for one season, four to a page, and raises events when the user applies
 * a preset or asks to remove one. A season button stores its code in GlobalSettings.NavPreset.
 * GetData then loads the matching records from the LiteDB "vegetation" collection into vegdata and
 * builds a Pager with ceil(count / 4) pages. ShowVegetation fills four slots by ImgNum range and
 * keeps each slot's record Id in sId0 to sId3. An apply button copies its slot's Id into
 * GlobalSettings.ThemeId before raising GoApply, so subscribers read the chosen preset from
 * GlobalSettings. Nothing is shown until LoadData or a season button runs GetData and then
 * ShowVegetation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using LiteDB;
using talmerio.Functions;
using talmerio.Models;

namespace talmerio.Controls
{
    /// <summary>
    /// Interaction logic for PresetVeg.xaml
    /// </summary>
    public partial class PresetVeg : UserControl
    {
        /// <summary>
        /// Raised after GlobalSettings.ThemeId and NavApply are set, so a handler can read which
        /// preset was chosen from there.
        /// </summary>
        public event EventHandler GoApply;
        /// <summary>
        /// Raised with only the mouse event args; no preset Id is set before it fires.
        /// </summary>
        public event EventHandler GoRemove;

        /// <summary>
        /// Holds every record of the current season; ShowVegetation pages through it by each
        /// record's ImgNum, not by its position in the list.
        /// </summary>
        List<_Vegetation> vegdata = new List<_Vegetation>();

        /// <summary>
        /// Record count from the last GetData; it is set to 0 first, so a failed query leaves 0.
        /// </summary>
        int iRecCount = 0;
        /// <summary>
        /// Slot index while ShowVegetation walks the filtered records; values of 4 or more match no
        /// slot.
        /// </summary>
        int iCount = 0;
        /// <summary>
        /// Page count handed to the Pager.
        /// </summary>
        int iPageTotal = 0;

        /// <summary>
        /// Ids of the records shown in slots 0 to 3. InitImageGrid does not clear them, so a slot
        /// left empty keeps its earlier Id, while its apply button stays hidden.
        /// </summary>
        string sId0;
        string sId1;
        string sId2;
        string sId3;

        /// <summary>
        /// Replaced with a new instance on every GetData call.
        /// </summary>
        Pager CPager;

        ErrorHandling eErrorHandling;
        Folder fFolder;

        public PresetVeg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// NavPreset is set first because ButtonSeasonState and GetData both read it; the view then
        /// goes back to page 1 of the new season.
        /// </summary>
        private void BtnFall_MouseDown(object sender, MouseButtonEventArgs e)
        {
            GlobalSettings.NavPreset = "FA";
            ButtonSeasonState();
            GetData();
            ShowVegetation(1, 4);
        }

        /// <summary>
        /// The selected season is skipped so its "select" image is not replaced by the rollover
        /// image; MouseLeave skips it for the same reason.
        /// </summary>
        private void BtnFall_MouseEnter(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavPreset != "FA")
            {
                ButtonState(BtnFall, "fall-btn-roll.png");
            }
        }

        private void BtnFall_MouseLeave(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavPreset != "FA")
            {
                ButtonState(BtnFall, "fall-btn.png");
            }
        }

        /// <summary>
        /// Same sequence as the Fall button, with the code "WI".
        /// </summary>
        private void BtnWinter_MouseDown(object sender, MouseButtonEventArgs e)
        {
            GlobalSettings.NavPreset = "WI";
            ButtonSeasonState();
            GetData();
            ShowVegetation(1, 4);
        }

        private void BtnWinter_MouseEnter(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavPreset != "WI")
            {
                ButtonState(BtnWinter, "winter-btn-roll.png");
            }
        }

        private void BtnWinter_MouseLeave(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavPreset != "WI")
            {
                ButtonState(BtnWinter, "winter-btn.png");
            }
        }

        /// <summary>
        /// Same sequence as the Fall button, with the code "SP".
        /// </summary>
        private void BtnSpring_MouseDown(object sender, MouseButtonEventArgs e)
        {
            GlobalSettings.NavPreset = "SP";
            ButtonSeasonState();
            GetData();
            ShowVegetation(1, 4);
        }

        private void BtnSpring_MouseEnter(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavPreset != "SP")
            {
                ButtonState(BtnSpring, "spring-btn-roll.png");
            }
        }

        private void BtnSpring_MouseLeave(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavPreset != "SP")
            {
                ButtonState(BtnSpring, "spring-btn.png");
            }
        }

        /// <summary>
        /// Same sequence as the Fall button, with the code "SU".
        /// </summary>
        private void BtnSummer_MouseDown(object sender, MouseButtonEventArgs e)
        {
            GlobalSettings.NavPreset = "SU";
            ButtonSeasonState();
            GetData();
            ShowVegetation(1, 4);
        }

        private void BtnSummer_MouseEnter(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavPreset != "SU")
            {
                ButtonState(BtnSummer, "summer-btn-roll.png");
            }
        }

        private void BtnSummer_MouseLeave(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavPreset != "SU")
            {
                ButtonState(BtnSummer, "summer-btn.png");
            }
        }

        /// <summary>
        /// ThemeId is set before the event so handlers see this slot's record. ButtonApplyState
        /// gives this button the rollover image as its marked state, and the Enter and Leave
        /// handlers then leave it alone.
        /// </summary>
        private void BtnApply0_MouseDown(object sender, MouseButtonEventArgs e)
        {
            GlobalSettings.ThemeId = sId0;
            GlobalSettings.NavApply = "A0";
            ButtonApplyState();
            OnGoApply(e);
        }

        private void BtnApply0_MouseEnter(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavApply != "A0")
            {
                ButtonState(BtnApply0, "apply-to-sim-btn-roll.png");
            }
        }

        private void BtnApply0_MouseLeave(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavApply != "A0")
            {
                ButtonState(BtnApply0, "apply-to-sim-btn.png");
            }
        }

        /// <summary>
        /// Same as slot 0, using sId1 and the code "A1".
        /// </summary>
        private void BtnApply1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            GlobalSettings.ThemeId = sId1;
            GlobalSettings.NavApply = "A1";
            ButtonApplyState();
            OnGoApply(e);
        }

        private void BtnApply1_MouseEnter(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavApply != "A1")
            {
                ButtonState(BtnApply1, "apply-to-sim-btn-roll.png");
            }
        }

        private void BtnApply1_MouseLeave(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavApply != "A1")
            {
                ButtonState(BtnApply1, "apply-to-sim-btn.png");
            }
        }

        /// <summary>
        /// Same as slot 0, using sId2 and the code "A2".
        /// </summary>
        private void BtnApply2_MouseDown(object sender, MouseButtonEventArgs e)
        {
            GlobalSettings.ThemeId = sId2;
            GlobalSettings.NavApply = "A2";
            ButtonApplyState();
            OnGoApply(e);
        }

        private void BtnApply2_MouseEnter(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavApply != "A2")
            {
                ButtonState(BtnApply2, "apply-to-sim-btn-roll.png");
            }
        }

        private void BtnApply2_MouseLeave(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavApply != "A2")
            {
                ButtonState(BtnApply2, "apply-to-sim-btn.png");
            }
        }

        /// <summary>
        /// Same as slot 0, using sId3 and the code "A3".
        /// </summary>
        private void BtnApply3_MouseDown(object sender, MouseButtonEventArgs e)
        {
            GlobalSettings.ThemeId = sId3;
            GlobalSettings.NavApply = "A3";
            ButtonApplyState();
            OnGoApply(e);
        }

        private void BtnApply3_MouseEnter(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavApply != "A3")
            {
                ButtonState(BtnApply3, "apply-to-sim-btn-roll.png");
            }
        }

        private void BtnApply3_MouseLeave(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavApply != "A3")
            {
                ButtonState(BtnApply3, "apply-to-sim-btn.png");
            }
        }

        /// <summary>
        /// Page n (counting from 0) shows ImgNum 4n+1 to 4n+4; for example GoPage2 gives 9 to 12.
        /// With five page handlers, records with ImgNum above 20 are not reached.
        /// </summary>
        private void CPager_GoPage0(object sender, EventArgs e)
        {
            ShowVegetation(1, 4);
        }

        private void CPager_GoPage1(object sender, EventArgs e)
        {
            ShowVegetation(5, 8);
        }

        private void CPager_GoPage2(object sender, EventArgs e)
        {
            ShowVegetation(9, 12);
        }

        private void CPager_GoPage3(object sender, EventArgs e)
        {
            ShowVegetation(13, 16);
        }

        private void CPager_GoPage4(object sender, EventArgs e)
        {
            ShowVegetation(17, 20);
        }

        /// <summary>
        /// The remove button has no selected state: pressing it and hovering both show the rollover
        /// image, and leaving restores the normal one. Its images come from the Generic folder.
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
        /// The null-conditional call reads the handler once, so an unsubscribe between the check
        /// and the call cannot cause a null invocation.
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
        /// Entry point for the first display. Both button groups are redrawn from the current
        /// GlobalSettings values before the data loads and page 1 is shown. Any exception is passed
        /// to ErrorHandling and not rethrown.
        /// </summary>
        public void LoadData()
        {
            // Sets the culture for the calling thread, and the setting stays on that thread after
            // this method returns.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                ButtonSeasonState();
                ButtonApplyState();
                GetData();
                ShowVegetation(1, 4);
            }
            catch (Exception ex)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("PresetVeg.xaml.cs", "LoadData", ex.ToString());
            }
        }

        #region Functions

        /// <summary>
        /// A new Folder is created on each call. The returned string is used as the leading part of
        /// every file path built here.
        /// </summary>
        private string GetFolder()
        {
            fFolder = new Folder();
            return fFolder.GetFolder();
        }

        /// <summary>
        /// Each call builds a fresh Pager and wires all five page events to it. Clearing the panel
        /// first keeps only one pager on screen.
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
                // The pager gets the page count here; for example, 6 records give 2 pages.
                CPager.LoadData(_Count);
                pager.Children.Clear();
                pager.Children.Add(CPager);
            }
            catch (Exception ex)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("PresetVeg.xaml.cs", "InitPager", ex.ToString());
            }
        }

        /// <summary>
        /// Blanks all four slots and hides their apply buttons, so on a partial page the unused
        /// slots stay empty. For example, 6 records on page 2 fill slots 0 and 1 only.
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

                BtnApply0.Visibility = Visibility.Hidden;
                BtnApply1.Visibility = Visibility.Hidden;
                BtnApply2.Visibility = Visibility.Hidden;
                BtnApply3.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("PresetVeg.xaml.cs", "InitImageGrid", ex.ToString());
            }
        }

        /// <summary>
        /// new Uri on a plain path string needs an absolute path, so GetFolder must return one or
        /// this throws UriFormatException.
        /// </summary>
        private void ButtonState(Image iSource, string sFile)
        {
            iSource.Source = new BitmapImage(new Uri(GetFolder() + "\\UI\\PresetVeg\\" + sFile));
        }

        /// <summary>
        /// Same as ButtonState, but images come from the Generic UI folder.
        /// </summary>
        private void RemoveButtonState(Image iSource, string sFile)
        {
            iSource.Source = new BitmapImage(new Uri(GetFolder() + "\\UI\\Generic\\" + sFile));
        }

        /// <summary>
        /// Opens the database file on every call, and the using block closes it before the pager is
        /// built. Only records whose Season equals NavPreset are kept.
        /// </summary>
        private void GetData()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                iRecCount = 0;

                using (var db = new LiteDatabase(GetFolder() + "\\talmerio.db"))
                {
                    // With BsonAutoId.ObjectId, documents inserted through this collection get
                    // ObjectId keys, and ShowVegetation turns those Ids into strings with
                    // ToString.
                    var col = db.GetCollection<_Vegetation>("vegetation", BsonAutoId.ObjectId);
                    vegdata = col
                                .Query()
                                .Where(x => x.Season == GlobalSettings.NavPreset)
                                .ToList();

                    iRecCount = vegdata.Count();
                }

                // The count is converted to double so that the division does not truncate: 6 / 4.0
                // = 1.5, which rounds up to 2 pages, while integer division would give 1. Zero
                // records give 0 pages.
                iPageTotal = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(iRecCount) / 4));
                InitPager(iPageTotal);
            }
            catch (Exception ex)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("PresetVeg.xaml.cs", "GetData", ex.ToString());
            }
        }

        /// <summary>
        /// The ImgNum bounds are inclusive. Matching records fill slots in list order, and any
        /// match past the fourth is ignored because iCount no longer hits a slot.
        /// </summary>
        private void ShowVegetation(int iStart, int iEnd)
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                // Clearing first removes the previous page's content before the new records are
                // written.
                InitImageGrid();

                IEnumerable<_Vegetation> data = vegdata.Where(d => d.ImgNum >= iStart && d.ImgNum <= iEnd);
                iCount = 0;

                foreach (_Vegetation item in data)
                {
                    if (iCount == 0)
                    {
                        sId0 = item.Id.ToString();
                        TxtPreset0.Text = item.PresetName;
                        TxtPresetDesc0.Text = item.PresetDesc;
                        // ImgUrl is added right after the folder with no separator, so it has to
                        // carry its own leading separator.
                        Img0.Source = new BitmapImage(new Uri(GetFolder() + item.ImgUrl));
                        BtnApply0.Visibility = Visibility.Visible;
                    }
                    if (iCount == 1)
                    {
                        sId1 = item.Id.ToString();
                        TxtPreset1.Text = item.PresetName;
                        TxtPresetDesc1.Text = item.PresetDesc;
                        Img1.Source = new BitmapImage(new Uri(GetFolder() + item.ImgUrl));
                        BtnApply1.Visibility = Visibility.Visible;
                    }
                    if (iCount == 2)
                    {
                        sId2 = item.Id.ToString();
                        TxtPreset2.Text = item.PresetName;
                        TxtPresetDesc2.Text = item.PresetDesc;
                        Img2.Source = new BitmapImage(new Uri(GetFolder() + item.ImgUrl));
                        BtnApply2.Visibility = Visibility.Visible;
                    }
                    if (iCount == 3)
                    {
                        sId3 = item.Id.ToString();
                        TxtPreset3.Text = item.PresetName;
                        TxtPresetDesc3.Text = item.PresetDesc;
                        Img3.Source = new BitmapImage(new Uri(GetFolder() + item.ImgUrl));
                        BtnApply3.Visibility = Visibility.Visible;
                    }

                    // Counts every record, including ignored ones past the fourth, which only
                    // affects which branch matches.
                    iCount += 1;
                }
            }
            catch (Exception ex)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("PresetVeg.xaml.cs", "ShowVegetation", ex.ToString());
            }
        }

        /// <summary>
        /// Redraws all four season buttons so only the current one shows its "select" image. For
        /// any other NavPreset value, including null or empty, the default highlights Fall, while
        /// GetData still filters on the actual NavPreset value.
        /// </summary>
        private void ButtonSeasonState()
        {
            switch (GlobalSettings.NavPreset)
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
        /// The chosen apply button is marked with the rollover image and the rest show the normal
        /// image. When NavPreset matches no case, no button is marked.
        /// </summary>
        private void ButtonApplyState()
        {
            switch (GlobalSettings.NavApply)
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

        #endregion
    }
}
