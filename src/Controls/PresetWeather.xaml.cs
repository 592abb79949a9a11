/*
 * Shows weather presets one season at a time, four to a page, and raises events when the user
 * applies a preset, removes one, installs all or removes all. A season button sets
 * GlobalSettings.NavPreset, then GetData loads that season's records from the LiteDB file into
 * weatherdata and rebuilds the pager. ShowWeather then fills the four slots from that in-memory
 * list by ImgNum range. An apply button copies its slot's record id into GlobalSettings.ThemeId
 * before raising GoApply, so handlers read the chosen preset from there. The constructor only
 * builds the XAML, so the host calls LoadData before the control shows any presets.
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
	/// Interaction logic for PresetWeather.xaml
	/// </summary>

	public partial class PresetWeather : UserControl
	{
		#region events
		/// <summary>
		/// These events carry no preset data; for GoApply the chosen id is already in
		/// GlobalSettings.ThemeId when the event is raised.
		/// </summary>
		public event EventHandler GoApply;
        public event EventHandler GoInstallAll;
        public event EventHandler GoRemove;
        public event EventHandler GoRemoveAll;

		#endregion

		#region variables
		/// <summary>
		/// iRecCount is the number of records for the current season and iPageTotal is that count
		/// divided by four, rounded up; both are set in GetData. iCount is the slot index used
		/// while ShowWeather walks the page.
		/// </summary>
		int iRecCount = 0;
		int iCount = 0;
		int iPageTotal = 0;

		/// <summary>
		/// Record id shown in each of the four slots. InitImageGrid does not reset these, so an
		/// empty slot keeps its previous id while its apply button is hidden.
		/// </summary>
		string sId0;
		string sId1;
		string sId2;
		string sId3;

		Pager CPager;

		ErrorHandling eErrorHandling;
		Folder fFolder;
        Weather wWeather;
        /// <summary>
        /// Records of the current season from the last GetData; ShowWeather pages through this list
        /// without reopening the database.
        /// </summary>
        List<_Weather> weatherdata = new List<_Weather> { };
		#endregion

		#region constructor
		public PresetWeather()
		{
			InitializeComponent();
		}
		#endregion

		#region mouse events 

		/// <summary>
		/// The flag is set before SetWeatherInstall because that method reads it to choose which of
		/// the install-all and remove-all buttons is visible. The event is raised last, so
		/// listeners see the new flag.
		/// </summary>
		private void BtnInstallAll_MouseDown(object sender, MouseButtonEventArgs e)
		{
			ButtonState(BtnInstallAll, @"install-all-btn-roll.png");

            GlobalSettings.AllWeatherPresetsInstall = true;
            SetWeatherInstall();
            OnGoInstallAll(e);
		}

		private void BtnInstallAll_MouseEnter(object sender, MouseEventArgs e)
		{
			ButtonState(BtnInstallAll, @"install-all-btn-roll.png");
		}
		private void BtnInstallAll_MouseLeave(object sender, MouseEventArgs e)
		{
			ButtonState(BtnInstallAll, @"install-all-btn.png");
		}
		private void BtnRemoveAll_MouseDown(object sender, MouseButtonEventArgs e)
		{
			ButtonState(BtnRemoveAll, @"remove-all-btn.png");

            // Clearing the flag makes SetWeatherInstall show the install-all button again and hide
            // this one.
            GlobalSettings.AllWeatherPresetsInstall = false;
            SetWeatherInstall();
           
			OnGoRemoveAll(e);
		}

		private void BtnRemoveAll_MouseEnter(object sender, MouseEventArgs e)
		{
			ButtonState(BtnRemoveAll, @"remove-all-btn.png");
		}
		private void BtnRemoveAll_MouseLeave(object sender, MouseEventArgs e)
		{
			ButtonState(BtnRemoveAll, @"remove-all-btn-roll.png");
		}

		/// <summary>
		/// NavPreset must be set first because ButtonSeasonState and GetData both read it. GetData
		/// must run before ShowWeather, which only filters weatherdata. A season change always
		/// opens at the first page, ImgNum 1 to 4.
		/// </summary>
		private void BtnFall_MouseDown(object sender, MouseButtonEventArgs e)
		{
            GlobalSettings.NavPreset = "FA";
			ButtonSeasonState();
            GetData();
			ShowWeather(1, 4);
        }
		/// <summary>
		/// The hover image is swapped only when this season is not the selected one, so the
		/// selected image set by ButtonSeasonState stays in place.
		/// </summary>
		private void BtnFall_MouseEnter(object sender, MouseEventArgs e)
		{
			if (GlobalSettings.NavPreset != "FA")
			{
				ButtonState(BtnFall, @"fall-btn-roll.png");
			}
		}
		private void BtnFall_MouseLeave(object sender, MouseEventArgs e)
		{
			if (GlobalSettings.NavPreset != "FA")
			{
				ButtonState(BtnFall, @"fall-btn.png");
			}
		}

		private void BtnWinter_MouseDown(object sender, MouseButtonEventArgs e)
		{
			GlobalSettings.NavPreset = "WI";
			ButtonSeasonState();
            GetData();
			ShowWeather(1,4);
		}

		private void BtnWinter_MouseEnter(object sender, MouseEventArgs e)
		{
			if (GlobalSettings.NavPreset != "WI")
			{
				ButtonState(BtnWinter, @"winter-btn-roll.png");
			}
		}
		private void BtnWinter_MouseLeave(object sender, MouseEventArgs e)
		{
			if (GlobalSettings.NavPreset != "WI")
			{
				ButtonState(BtnWinter, @"winter-btn.png");
			}
		}

		private void BtnSpring_MouseDown(object sender, MouseButtonEventArgs e)
		{
			GlobalSettings.NavPreset = "SP";
			ButtonSeasonState();
            GetData();
			ShowWeather(1, 4);
		}
		private void BtnSpring_MouseEnter(object sender, MouseEventArgs e)
		{
			if (GlobalSettings.NavPreset != "SP")
			{
				ButtonState(BtnSpring, @"spring-btn-roll.png");
			}
		}
		private void BtnSpring_MouseLeave(object sender, MouseEventArgs e)
		{
			if (GlobalSettings.NavPreset != "SP")
			{
				ButtonState(BtnSpring, @"spring-btn.png");
			}
		}
		private void BtnSummer_MouseDown(object sender, MouseButtonEventArgs e)
		{
			GlobalSettings.NavPreset = "SU";
			ButtonSeasonState();
            GetData();
			ShowWeather(1, 4);
		}
		private void BtnSummer_MouseEnter(object sender, MouseEventArgs e)
		{
			if (GlobalSettings.NavPreset != "SU")
			{
				ButtonState(BtnSummer, @"summer-btn-roll.png");
			}
		}
		private void BtnSummer_MouseLeave(object sender, MouseEventArgs e)
		{
			if (GlobalSettings.NavPreset != "SU")
			{
				ButtonState(BtnSummer, @"summer-btn.png");
			}
		}

		/// <summary>
		/// NavApply records which slot was used so that ButtonApplyState gives it the highlighted
		/// image and the hover handlers leave it alone.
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
				ButtonState(BtnApply0, @"apply-to-sim-btn-roll.png");
			}
		}
		private void BtnApply0_MouseLeave(object sender, MouseEventArgs e)
		{
			if (GlobalSettings.NavApply != "A0")
			{
				ButtonState(BtnApply0, @"apply-to-sim-btn.png");
			}
		}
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
				ButtonState(BtnApply1, @"apply-to-sim-btn-roll.png");
			}
		}
		private void BtnApply1_MouseLeave(object sender, MouseEventArgs e)
		{
			if (GlobalSettings.NavApply != "A1")
			{
				ButtonState(BtnApply1, @"apply-to-sim-btn.png");
			}
		}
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
				ButtonState(BtnApply2, @"apply-to-sim-btn-roll.png");
			}
		}
		private void BtnApply2_MouseLeave(object sender, MouseEventArgs e)
		{
			if (GlobalSettings.NavApply != "A2")
			{
				ButtonState(BtnApply2, @"apply-to-sim-btn.png");
			}
		}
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
				ButtonState(BtnApply3, @"apply-to-sim-btn-roll.png");
			}

		}
		private void BtnApply3_MouseLeave(object sender, MouseEventArgs e)
		{
			if (GlobalSettings.NavApply != "A3")
			{
				ButtonState(BtnApply3, @"apply-to-sim-btn.png");
			}
		}
		/// <summary>
		/// Pager page N shows ImgNum 4N+1 to 4N+4; for example page 2 shows 9 to 12. This relies on
		/// ImgNum counting from 1 within each season, and the five handlers reach ImgNum 20 at
		/// most.
		/// </summary>
		private void CPager_GoPage0(object sender, EventArgs e)
		{
			ShowWeather(1, 4);
		}

		private void CPager_GoPage1(object sender, EventArgs e)
		{
			ShowWeather(5, 8);
		}
		private void CPager_GoPage2(object sender, EventArgs e)
		{
			ShowWeather(9, 12);
		}
		private void CPager_GoPage3(object sender, EventArgs e)
		{
			ShowWeather(13, 16);
		}
		private void CPager_GoPage4(object sender, EventArgs e)
		{
			ShowWeather(17, 20);
		}

		#endregion
		#region events
		/// <summary>
		/// With no subscribers the null-conditional call does nothing.
		/// </summary>
		protected virtual void OnGoApply(EventArgs e)
		{
			GoApply?.Invoke(this, e);
		}
		protected virtual void OnGoInstallAll(EventArgs e)
		{
			GoInstallAll?.Invoke(this, e);
		}
		protected virtual void OnGoRemove(EventArgs e)
		{
			GoRemove?.Invoke(this, e);
		}
		protected virtual void OnGoRemoveAll(EventArgs e)
		{
			GoRemoveAll?.Invoke(this, e);
		}
		#endregion

		#region page load
		/// <summary>
		/// Needs the XAML elements built by the constructor. Exceptions are reported through
		/// ErrorHandling, not rethrown, so a failure here leaves the grid in whatever state it had
		/// reached.
		/// </summary>
		public void LoadData()
		{
			// Sets the culture of the calling thread, not only of this control, to en-US.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

			try
			{
				// Button images are refreshed from the global selection state first, so a page
				// reopened later shows the previous season and slot highlights.
				ButtonSeasonState();
				ButtonApplyState();
                wWeather = new Functions.Weather();
				wWeather.GetWeatherPresetAll();

                // Only one of the install-all and remove-all buttons is visible at a time, chosen
                // by the global flag; SetWeatherInstall repeats this logic after a change.
                if (GlobalSettings.AllWeatherPresetsInstall)
                {
                    BtnInstallAll.Visibility = Visibility.Collapsed;
                    BtnRemoveAll.Visibility = Visibility.Visible;
                }
                else
                {
                    BtnInstallAll.Visibility = Visibility.Visible;
                    BtnRemoveAll.Visibility = Visibility.Collapsed;
                }
                GetData();
				ShowWeather(1, 4);

			}
			catch (Exception ex)
			{
				eErrorHandling = new ErrorHandling();
				eErrorHandling.ErrorMessage("PresetWeather.xaml.cs", "LoadData", ex.ToString());
			}
		}
		/// <summary>
		/// A new Folder is created on each call; the returned path is the prefix for the database
		/// file and for every image.
		/// </summary>
		private string GetFolder()
		{
			fFolder = new Folder();
			return fFolder.GetFolder();
		}

        /// <summary>
        /// Calls SetWeatherPresetAll and then shows whichever of the two all-preset buttons matches
        /// the flag the caller has just set.
        /// </summary>
        private void SetWeatherInstall()
        {
            try
            {

                wWeather = new Functions.Weather();
                wWeather.SetWeatherPresetAll();

                if (GlobalSettings.AllWeatherPresetsInstall)
                {
                    BtnInstallAll.Visibility = Visibility.Collapsed;
                    BtnRemoveAll.Visibility = Visibility.Visible;
                }
                else
                {
                    BtnInstallAll.Visibility = Visibility.Visible;
                    BtnRemoveAll.Visibility = Visibility.Collapsed;
                }


            }
            catch (Exception ex)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("PresetWeather.xaml.cs", "SetWeatherInstall", ex.ToString());
            }
        }
        #endregion
        #region more events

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
		/// Loads images from UI\Generic, unlike ButtonState, which uses UI\PresetWeather.
		/// </summary>
		private void RemoveButtonState(Image iSource, string sFile)
		{
			iSource.Source = new BitmapImage(new Uri(GetFolder() + @"\UI\Generic\" + sFile));
		}
		#endregion

		#region functions
		/// <summary>
		/// Builds a pager for the given page count, wires its five page events to ShowWeather
		/// ranges and places it in the pager canvas in place of the old one.
		/// </summary>
		private void InitPager(Int32 _Count)
		{
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			try
			{
				// A new pager is built on every GetData call so its page count matches the current
				// season.
				CPager = new Pager();

				CPager.Margin = new Thickness(0, 0, 0, 0);
				CPager.GoPage0 += CPager_GoPage0;
				CPager.GoPage1 += CPager_GoPage1;
				CPager.GoPage2 += CPager_GoPage2;
				CPager.GoPage3 += CPager_GoPage3;
				CPager.GoPage4 += CPager_GoPage4;

				CPager.LoadData(_Count);


				// Clearing first leaves only the newest pager in the canvas.
				pager.Children.Clear();
				pager.Children.Add(CPager);
			}
			catch (Exception ex)
			{
				eErrorHandling = new ErrorHandling();
				eErrorHandling.ErrorMessage("PresetWeather.xaml.cs", "InitPager", ex.ToString());
			}

		}

		#endregion

		#region database
		/// <summary>
		/// Blanks all four slots and hides their apply buttons, so on a page with fewer than four
		/// presets the unused slots stay empty.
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
				eErrorHandling.ErrorMessage("PresetWeather.xaml.cs", "InitImageGrid", ex.ToString());
			}
		}

		#endregion

		#region database
		private void GetData()
		{
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

			try
			{
				iRecCount = 0;

                // The database file is opened on each call and closed by the using block before
                // the pager is built.
                using (LiteDatabase db = new LiteDatabase(GetFolder() + @"\talmerio.db"))
				{

					// Collection "weather" with ObjectId auto ids; Id is later turned into the
					// string stored in the sId fields.
					var weatherCol = db.GetCollection<_Weather>("weather", BsonAutoId.ObjectId);

                    // ToList reads the results into memory, so weatherdata stays usable after the
                    // database is closed. A season with no records gives an empty list.
                    weatherdata = weatherCol.Query().Where(x => x.Season == GlobalSettings.NavPreset).ToList();

                    iRecCount = weatherdata.Count();

				}

				// For example, 9 records give 9 / 4 = 2.25, rounded up to 3 pages; 0 records give
				// 0 pages.
				iPageTotal = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(iRecCount) / 4));


				InitPager(iPageTotal);
			}
			catch (Exception ex)
			{
				eErrorHandling = new ErrorHandling();
				eErrorHandling.ErrorMessage("PresetWeather.xaml.cs", "GetData", ex.ToString());
			}
		}

		#endregion
		#region image grid
		/// <summary>
		/// The range is inclusive at both ends. Slots are filled in the list's order, not sorted by
		/// ImgNum; if more than four records match, iCount still rises but the extra ones are not
		/// shown.
		/// </summary>
		private void ShowWeather(int iStart, int iEnd)
		{
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

			try
			{
				// Clearing first stops slots left over from the previous page showing when this
				// page has fewer matches.
				InitImageGrid();

                IEnumerable<_Weather> data = weatherdata.Where(d => d.ImgNum >= iStart 
                                                                  && d.ImgNum <= iEnd);
                
                iCount = 0;

                foreach (var item in data)
				{

					if (iCount == 0)
					{

						sId0 = item.Id.ToString();
						TxtPreset0.Text = item.PresetName;
						TxtPresetDesc0.Text = item.PresetDesc;
						// ImgUrl is appended to the folder path with no separator added, so the
						// stored value supplies its own leading separator.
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
					

					iCount += 1;
				}
			}
			catch (Exception ex)
			{
				eErrorHandling = new ErrorHandling();
				eErrorHandling.ErrorMessage("PresetWeather.xaml.cs", "ShowTerrain", ex.ToString());
			}

		}

		#endregion	
		#region ui

		/// <summary>
		/// Image files for this control's buttons come from UI\PresetWeather under the application
		/// folder.
		/// </summary>
		void ButtonState(Image iSource, string sFile)
		{
            iSource.Source = new BitmapImage(new Uri(GetFolder() + @"\UI\PresetWeather\" + sFile));
        }

		/// <summary>
		/// Gives the selected season its select image and the others their plain image. A null or
		/// unknown NavPreset highlights fall, but GetData still filters on the unknown value.
		/// </summary>
		void ButtonSeasonState()
		{
			switch (GlobalSettings.NavPreset)
			{
				case "FA":
					ButtonState(BtnFall, @"fall-btn-select.png");
					ButtonState(BtnSpring, @"spring-btn.png");
					ButtonState(BtnSummer, @"summer-btn.png");
					ButtonState(BtnWinter, @"winter-btn.png");
					break;
				case "SP":
					ButtonState(BtnFall, @"fall-btn.png");
					ButtonState(BtnSpring, @"spring-btn-select.png");
					ButtonState(BtnSummer, @"summer-btn.png");
					ButtonState(BtnWinter, @"winter-btn.png");
					break;
				case "SU":
					ButtonState(BtnFall, @"fall-btn.png");
					ButtonState(BtnSpring, @"spring-btn.png");
					ButtonState(BtnSummer, @"summer-btn-select.png");
					ButtonState(BtnWinter, @"winter-btn.png");
					break;
				case "WI":
					ButtonState(BtnFall, @"fall-btn.png");
					ButtonState(BtnSpring, @"spring-btn.png");
					ButtonState(BtnSummer, @"summer-btn.png");
					ButtonState(BtnWinter, @"winter-btn-select.png");
					break;
				default:
					ButtonState(BtnFall, @"fall-btn-select.png");
					ButtonState(BtnSpring, @"spring-btn.png");
					ButtonState(BtnSummer, @"summer-btn.png");
					ButtonState(BtnWinter, @"winter-btn.png");
					break;
			}

		}
		/// <summary>
		/// The slot named by NavApply gets the hover image as its selected look; any other value,
		/// null included, shows every slot plain.
		/// </summary>
		void ButtonApplyState()
		{
			switch (GlobalSettings.NavApply)
			{
				case "A0":
					ButtonState(BtnApply0, @"apply-to-sim-btn-roll.png");
					ButtonState(BtnApply1, @"apply-to-sim-btn.png");
					ButtonState(BtnApply2, @"apply-to-sim-btn.png");
					ButtonState(BtnApply3, @"apply-to-sim-btn.png");
					break;
				case "A1":
					ButtonState(BtnApply0, @"apply-to-sim-btn.png");
					ButtonState(BtnApply1, @"apply-to-sim-btn-roll.png");
					ButtonState(BtnApply2, @"apply-to-sim-btn.png");
					ButtonState(BtnApply3, @"apply-to-sim-btn.png");
					break;
				case "A2":
					ButtonState(BtnApply0, @"apply-to-sim-btn.png");
					ButtonState(BtnApply1, @"apply-to-sim-btn.png");
					ButtonState(BtnApply2, @"apply-to-sim-btn-roll.png");
					ButtonState(BtnApply3, @"apply-to-sim-btn.png");
					break;
				case "A3":
					ButtonState(BtnApply0, @"apply-to-sim-btn.png");
					ButtonState(BtnApply1, @"apply-to-sim-btn.png");
					ButtonState(BtnApply2, @"apply-to-sim-btn.png");
					ButtonState(BtnApply3, @"apply-to-sim-btn-roll.png");
					break;

				default:
					ButtonState(BtnApply0, @"apply-to-sim-btn.png");
					ButtonState(BtnApply1, @"apply-to-sim-btn.png");
					ButtonState(BtnApply2, @"apply-to-sim-btn.png");
					ButtonState(BtnApply3, @"apply-to-sim-btn.png");
					break;
			}

		}
		#endregion
	}


}
