/*
 * Hosts the main window. The window stays hidden behind a splash screen until the splash closes.
 * It is then sized, and the title bar, nav bar and quick-start panel are built. On first run the
 * database is seeded, then settings and the local profile are read. The profile result picks one
 * path: first-time setup, registration, a license alert, an expired-preview alert, an update
 * alert, automation mode, or plain display. Content panels share the apps grid and are swapped by
 * ResetApps followed by one Init method, while dialogs share the alert grid, blur the rest through
 * TurnOnEffects and are cleared by ResetAlerts. Each child control raises Go events that the
 * handlers here turn into navigation, downloads, removals or follow-up alerts.
 */
using LiteDB;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using talmerio.Controls;
using talmerio.Data;
using talmerio.Functions;
using talmerio.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

namespace talmerio
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Tray icon created only by RunAutomation when the system tray option is on. TTimer_Tick
        /// and INotify_Click both dispose it, so those two handlers rely on RunAutomation having
        /// created it first.
        /// </summary>
        private NotifyIcon iNotify;
        /// <summary>
        /// Created disabled in the constructor. Only RunAutomation gives it an interval and starts
        /// it, and its tick closes the app. INotify_Click and CAutomation_GoOff dispose it, which
        /// stops a pending tick from ever closing the window.
        /// </summary>
        private System.Windows.Forms.Timer tTimer;
        /// <summary>
        /// Result holder for CheckUpdate. Because it is a field and not a local, it keeps its value
        /// between calls and changes only in the CheckUpdate branches that assign it.
        /// </summary>
        private bool bUpdate = false;
        /// <summary>
        /// Static lists filled by Product.CheckDemo and Product.CheckUpdates. They are shared by
        /// every MainWindow instance and replaced as a whole by each check rather than appended to.
        /// </summary>
        private static List<_Product> proddata = new List<_Product>();
        private static List<_Update> updatedata = new List<_Update>();
        /// <summary>
        /// Result of reading the local profile. Its Valid and Error flags choose the startup branch
        /// taken in CloseSplash.
        /// </summary>
        private static _Error errordata = new _Error();
        /// <summary>
        /// Holds the weather theme record read in CPresetWeather_GoRemove. It is null after that
        /// read when the wxthemes collection has no record with Id 1.
        /// </summary>
        private static _WeatherTheme wxtheme = new _WeatherTheme();
        /// <summary>
        /// References to the child controls currently created. Each Init method overwrites its
        /// field with a new instance, and the Reset methods remove whatever instance the field
        /// holds at that moment, so the field must be set before the control is added for a later
        /// removal to find it.
        /// </summary>
        private Splash CSplash;
        private TitleBar CTitleBar;
        private NavBar CNavBar;
        private QuickStart CQuickStart;
        private Automation CAutomation;
        private Controls.Manual CManual;
        private PresetCenter CPresetCenter;
        private PresetVeg CPresetVeg;
        private PresetTerrain CPresetTerrain;
        private PresetWeather CPresetWeather;
        private Enhancement CEnhancement;
        private Controls.Settings CSettings;
        private Controls.Options COptions;
        private Content CContent;
        private LogPresets CLogPresets; 
        private Registration CRegistration;
        private SettingsPopup CSettingsPopup;
        private OptionsPopup1 COptionsPopup1;
        private OptionsPopup2 COptionsPopup2;
        private Alert CAlert;
        private Download CDownload;
        /// <summary>
        /// Helper objects from Functions and Data. Most are recreated at each use rather than kept,
        /// so these fields only hold the latest instance made.
        /// </summary>
        private Profile pProfile;
        private Database dDatabase;
        private Registry rRegistry;
        private Schedule sSchedule;
        private ErrorHandling eErrorHandling;
        private Effects eEffects;
        private Product pProduct;
        private Functions.Settings sSettings;
        private Functions.Options oOptions;
        private Remove rRemove;
        private Folder fFolder;
        private Automate aAutomate;
        private PresetLog pPresetLog;
        /// <summary>
        /// Season seed-data writers, used only by CreateDatabase on first start.
        /// </summary>
        private AutumnData dAutumnData;
        private SpringData dSpringData;
        private SummerData dSummerData;
        private WinterData dWinterData;
        
        public MainWindow()
        {
            InitializeComponent();          
            // Sets the process-wide protocol used by ServicePointManager-based web requests, so
            // the profile, demo and update checks made later in startup go over TLS 1.2.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            // Counts processes with this process's name on this machine. A count above one means
            // another copy is open, and the return right after Close skips the splash and all
            // setup for this copy.
            Process proc = Process.GetCurrentProcess();
            if (Process.GetProcessesByName(proc.ProcessName, proc.MachineName).Length > 1) { this.Close(); return; }
            //  Close if already running.
            GlobalSettings.NavBar = "H";
            // Starting navigation state: NavBar begins at "H" and NavPreset at "FA". These are set
            // before the nav and preset controls are built. The nav handlers for weather, terrain
            // and vegetation later reset NavPreset to the same "FA" value.
            GlobalSettings.NavPreset = "FA";
            GlobalSettings.NavApply = "";
            // The timer is wired to its tick here but left disabled.
            tTimer = new System.Windows.Forms.Timer();
            tTimer.Tick += new EventHandler(TTimer_Tick);
            tTimer.Enabled = false;        
            // Everything else, including showing this window, waits for the splash's GoClose
            // event.
            InitSplash();
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws InvalidOperationException when the left button is not pressed, so
            // the check guards it. Pressing on any part of the window not handled by a child
            // starts a drag.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        private void InitSplash()
        {
            // Nearly every method here forces en-US on the calling thread. Culture-sensitive
            // formatting and parsing then behave the same whatever the user's regional settings
            // are.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // The main window stays hidden while the splash is up. CloseSplash and the
                // automation paths decide when, or whether, it becomes visible.
                this.Visibility = Visibility.Hidden;
                CSplash = new Splash();
                CSplash.Visibility = Visibility.Visible;                
                // Subscribing here is the only route into CloseSplash, so startup continues only
                // after the splash raises GoClose.
                CSplash.GoClose += new EventHandler(CtlSplash_GoClose);               
            }
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "InitSplash()", Ex.ToString()); }
        }

        /// <summary>
        /// async void is needed for an event handler. CloseSplash wraps its work in its own try
        /// block and logs failures there.
        /// </summary>
        private async void CtlSplash_GoClose(object sender, EventArgs e)
        {
            await CloseSplash();
        }
      
        private async Task CloseSplash()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                CSplash.Close();
                // Fits the window to small screens. With a work area of 768 pixels the height
                // becomes 768 − 100 = 668, width is left unchanged and the start location becomes
                // manual. At 863 or more the fixed 1152 by 863 size is used.
                if (SystemParameters.WorkArea.Height < 863)
                {
                    RezBox.Height = SystemParameters.WorkArea.Height-100;
                    this.WindowStartupLocation = WindowStartupLocation.Manual;
                }
                else
                {
                    RezBox.Height = 863;
                    RezBox.Width = 1152;
                }               
                // Clears the three hosts, then adds the title bar, nav bar and quick-start panel.
                // On first use the fields are still null, and any exception from those removals is
                // swallowed inside the Reset methods.
                ResetApps();
                ResetWindows();
                ResetAlerts();
                InitTitleBar();
                InitNavBar();
                InitQuickStart();               
                // The first start builds and seeds the database before anything reads it.
                if (!System.IO.File.Exists(GetFolder() + "\\talmerio.db"))
                {
                    // Seeding ends with a blocking message box, so startup pauses here until it is
                    // dismissed.
                    CreateDatabase();
                }
                // Settings, options and automation state load here, before the profile read. The
                // GlobalSettings flags tested below (InitialSetup, AutoUpdate, AutomationOn) and
                // EnableSystemTray, used by RunAutomation, are read only after these calls.
                sSettings = new Functions.Settings();
                sSettings.GetSettings();
                oOptions = new Functions.Options();
                oOptions.GetOptions();  
                aAutomate = new Automate();
                aAutomate.GetAutomation();
                rRegistry = new Registry();
                rRegistry.SetREXPath();               
                pProfile = new Profile();
                // The returned _Error object picks one of three paths. Valid with no Error
                // continues into setup or normal start. Not valid with no Error opens
                // registration. Error set in any case shows the license alert.
                errordata = await pProfile.ReadLocalProfile();

                if (errordata.Valid && !errordata.Error)
                {
                    // A first-time setup shows the three-step popup chain (settings, options 1,
                    // options 2). Cancelling any step closes the app.
                    if (GlobalSettings.InitialSetup)
                    {
                        this.Visibility = Visibility.Visible;
                        InitSettingsPopup();
                    }
                    else
                    {
                        // CheckDemoStatus returns true only after it has already put up the
                        // expired-preview alert, so that branch only needs to make the window
                        // visible.
                        if (await CheckDemoStatus() == false)
                        {
                            if (GlobalSettings.AutoUpdate)
                            {
                                // When AutoUpdate is on, automation runs only if no newer build
                                // was reported. A reported update shows the window with its
                                // download alert in the overlay instead.
                                if (await CheckUpdate() == false)
                                {
                                    if (GlobalSettings.AutomationOn)
                                    {                                       
                                        // RunAutomation decides for itself whether the window is
                                        // shown normally or only the tray icon appears.
                                        RunAutomation();                                        
                                    }
                                    else
                                    {
                                        this.Visibility = Visibility.Visible;
                                    }
                                }                               
                                else
                                {
                                    this.Visibility = Visibility.Visible;
                                }
                            }
                            else
                            {
                                if (GlobalSettings.AutomationOn)
                                {
                                    RunAutomation();
                                }
                                else
                                {
                                    this.Visibility = Visibility.Visible;
                                }
                            }
                        }
                        else
                        {
                            this.Visibility = Visibility.Visible;
                        }
                    }
                }
                else
                {
                    // Valid false with Error false sends the user to registration instead of an
                    // error alert.
                    if (!errordata.Valid && !errordata.Error)
                    {
                        this.Visibility = Visibility.Visible;
                        await InitRegistration();
                    }
                    else
                    {
                        this.Visibility = Visibility.Visible;
                        // This alert has no cancel button and its OK handler closes the app. It is
                        // the only alert here that turns the support link on.
                        InitAlert();
                        CAlert.Title = "Important - Please Read!";
                        CAlert.Message = errordata.Message;
                        CAlert.ShowBeta = false;
                        CAlert.ShowCancel = false;
                        CAlert.ShowDownload = false;
                        CAlert.ShowError = false;
                        CAlert.OkButtonText = "Close";
                        CAlert.ShowOk = true;
                        CAlert.GoOk += new EventHandler(CAlert_GoOkLicenseIssue);
                        CAlert.ShowSupportLink = true;
                    }
                }
            }
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "CloseSplash", Ex.ToString()); }
        }

        private void TTimer_Tick(object sender, EventArgs e)
        {
            // Runs when the automation interval elapses while the tray icon exists. The icon is
            // disposed before closing so it does not linger in the tray.
            iNotify.Dispose();
            Close();
        }

        private void INotify_Click(object sender, EventArgs e)
        {
            // Clicking the tray icon during automation brings the window back in normal state and
            // turns automation off. The timer is disposed so the auto-close never fires,
            // AutomationOn is cleared before SetSettings and SetAutomation run, and the scheduled
            // task is deleted. Only then is the icon removed and a confirmation alert raised.
            this.Visibility = Visibility.Visible;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.WindowState = WindowState.Normal;
            this.ShowInTaskbar = true;
            tTimer.Dispose();
            GlobalSettings.AutomationOn = false;
            sSettings = new Functions.Settings();
            sSettings.SetSettings();            
            aAutomate = new Automate();
            aAutomate.SetAutomation();
            sSchedule = new Schedule();
            sSchedule.DeleteScheduleTask();
            iNotify.Dispose();
            InitAlert();
            CAlert.Title = "Automation - Disabled!";
            CAlert.Message = "Automation has been disabled. Click OK to continue.";
            CAlert.ShowBeta = false;
            CAlert.ShowCancel = false;
            CAlert.ShowDownload = false;
            CAlert.ShowError = false;
            CAlert.OkButtonText = "Ok";
            CAlert.ShowOk = true;
            CAlert.GoOk += new EventHandler(CAlert_GoOkAutomationDisabled);
        }

        //  REGION: End Notify Icon and Automation Disabling

        private void CAlert_GoOkAutomationDisabled(object sender, EventArgs e)
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // Only clears the overlay and blur, because the window was already made visible by
                // INotify_Click.
                ResetAlerts();
            }
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "CAlert_GoOkAutomationDisabled", Ex.ToString()); }
        }

        //  REGION: Start of Window, Nav and Quick Start Buttons
        private void CTitleBar_GoInstalled(object sender, EventArgs e)
        {
            // The preset log goes into its own log panel rather than alert. ResetAlerts and
            // ResetApps both remove it from there, so closing an overlay or switching pages clears
            // it.
            ResetAlerts();
            InitPresetLog();
        }

        private void CTitleBar_GoComment(object sender, EventArgs e)
        {
            // Same swap pattern as the nav handlers: the current content panel is removed, then
            // the content page is added.
            ResetApps();
            InitContent();
        }

        private void CTitleBar_GoMin(object sender, EventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void CTitleBar_GoClose(object sender, EventArgs e)
        {
            this.Close();
        }

        private void CLogPresets_GoCancel(object sender, EventArgs e)
        {
            ResetAlerts();
        }

        private void CNavBar_GoWeather(object sender, EventArgs e)
        {
            // Reaching a preset page from the nav bar resets NavPreset to "FA". The quick-start
            // route through the preset center leaves NavPreset as it is and sets NavBar instead.
            GlobalSettings.NavPreset = "FA";
            ResetApps();           
            InitPresetWeather();
        }

        private void CNavBar_GoTerrain(object sender, EventArgs e)
        {
            GlobalSettings.NavPreset = "FA";
            ResetApps();          
            InitPresetTerrain();
        }

        private void CNavBar_GoVeg(object sender, EventArgs e)
        {
            GlobalSettings.NavPreset = "FA";
            ResetApps();           
            InitPresetVeg();
        }

        private void CNavBar_GoAuto(object sender, EventArgs e)
        {
            // Navigation handlers always call ResetApps first. Each Init adds a new panel to apps,
            // so skipping the reset would stack panels on top of each other.
            ResetApps();
            InitAutomation();
        }

        private void CNavBar_GoHome(object sender, EventArgs e)
        {
            ResetApps();
            InitQuickStart();
        }

        private void CNavBar_GoEnh(object sender, EventArgs e)
        {
            ResetApps();
            InitEnhancement();

        }

        private void CNavBar_GoSettings(object sender, EventArgs e)
        {
            ResetApps();
            InitSettings();
        }
        private void CNavBar_GoOptions(object sender, EventArgs e)
        {
            ResetApps();
            InitOptions();
        }

        private void CQuickStart_GoVeg(object sender, EventArgs e)
        {
            ResetApps();
            InitPresetCenter();
        }

        private void CQuickStart_GoManual(object sender, EventArgs e)
        {
            // Quick-start routes set NavBar and reload the nav bar before switching pages. The
            // values are "" for the manual page and "A" for automation, and the preset center uses
            // "W", "T" or "V".
            GlobalSettings.NavBar = "";
            CNavBar.LoadData();
            ResetApps();
            InitManual();
        }

        private void CQuickStart_GoAuto(object sender, EventArgs e)
        {
            GlobalSettings.NavBar = "A";
            CNavBar.LoadData();
            ResetApps();
            InitAutomation();
        }

        private void CPresetCenter_GoWx(object sender, EventArgs e)
        {
            GlobalSettings.NavBar = "W";
            CNavBar.LoadData();
            ResetApps();
            InitPresetWeather();
        }

        private void CPresetCenter_GoTerrain(object sender, EventArgs e)
        {
            GlobalSettings.NavBar = "T";
            CNavBar.LoadData();
            ResetApps();
            InitPresetTerrain();
        }

        private void CPresetCenter_GoVeg(object sender, EventArgs e)
        {
            GlobalSettings.NavBar = "V";
            CNavBar.LoadData();
            ResetApps();
            InitPresetVeg();
        }
        //  REGION: End of Window, Nav and Quick Start Buttons



        //  REGION: Begin Automation and Log Buttons

        private void RunAutomation()
        {
            // Automation start. With the tray option the window stays hidden but minimized and in
            // the taskbar, and a tray icon shows its balloon for 5000 ms. Without the option the
            // window is shown in normal state. Both paths then open the download dialog and start
            // the automation download.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                if (GlobalSettings.EnableSystemTray)
                {
                    WindowState = WindowState.Minimized;
                    ShowInTaskbar = true;
                    // The icon file is loaded from the folder returned by GetFolder. If loading
                    // throws, the catch below logs it and the automation download is not started.
                    System.Drawing.Icon iNotifyIcon = new System.Drawing.Icon(GetFolder() + "\\icon.ico");                  
                    iNotify = new System.Windows.Forms.NotifyIcon();
                    iNotify.Click += new EventHandler(INotify_Click);
                    iNotify.Icon = iNotifyIcon;
                    iNotify.Text = "AccuSeason Advanced Edition - Running";
                    iNotify.Visible = true;
                    iNotify.BalloonTipTitle = "AccuSeason Advanced Edition";
                    iNotify.BalloonTipText = "AccuSeason Advanced Edition - is set on automation mode and will close after 5 minutes.\n\nClick the system try icon to open AccuSeason Advanced Edition to turn of Automation Mode."; 
                    iNotify.BalloonTipIcon = ToolTipIcon.Info;
                    iNotify.ShowBalloonTip(5000);
                    // Interval is in milliseconds, so 180000 ms closes the app through TTimer_Tick
                    // 3 minutes after automation starts, unless the tray icon is clicked first.
                    tTimer.Interval = 180000;
                    tTimer.Enabled = true;
                    tTimer.Start();
                }
                else
                {
                    this.Visibility = Visibility.Visible;
                    WindowState = WindowState.Normal;
                    ShowInTaskbar = true;
                }
                // The download control is added to the alert overlay, which blurs the background
                // while it is shown.
                InitDownloader();
                CDownload.DownloadAutomationFiles();
            }
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "RunAutomation", Ex.ToString()); }
        }


        private void CAutomation_GoOn(object sender, EventArgs e)
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // Turning automation on first registers the scheduled task. With the tray option,
                // the user must acknowledge an alert before CAlert_GoOkAutomation starts the
                // download. Without it, the download starts at once.
                sSchedule = new Schedule();
                sSchedule.ScheduleTask();
                if (GlobalSettings.EnableSystemTray)
                {
                    InitAlert();
                    CAlert.Title = "Automation - Enabled!";
                    CAlert.Message = "You have enabled automation. The next time you start AccuSeason Advanced Edition, the application will start in the Windows system tray. Click the system tray icon to boot AccuSeason into manual mode. Click OK to continue.";
                    CAlert.ShowBeta = false;
                    CAlert.ShowCancel = false;
                    CAlert.ShowDownload = false;
                    CAlert.ShowError = false;
                    CAlert.ShowOk = true;
                    CAlert.GoOk += new EventHandler(CAlert_GoOkAutomation);
                }
                else
                {
                    InitDownloader();
                    CDownload.DownloadAutomationFiles();
                }
            }
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "CAutomation_GoOn", Ex.ToString()); }
        }

        private void CAlert_GoOkAutomation(object sender, EventArgs e)
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                ResetAlerts();
                InitDownloader();
                CDownload.DownloadAutomationFiles();
            }
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "CAlert_GoOkAutomation", Ex.ToString()); }
        }

        private void CAutomation_GoOff(object sender, EventArgs e)
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // Turning automation off follows the same steps as INotify_Click, then shows a
                // confirmation alert. It deletes the scheduled task, clears and saves
                // AutomationOn, disposes the auto-close timer and saves the automation state.
                sSchedule = new Schedule();
                sSchedule.DeleteScheduleTask();
                GlobalSettings.AutomationOn = false;
                sSettings = new Functions.Settings();
                sSettings.SetSettings();
                if (tTimer !=null)
                {
                    // Disposing stops any pending tick, so a timer started by RunAutomation can no
                    // longer close the app.
                    tTimer.Dispose();
                }                
                aAutomate = new Automate();
                aAutomate.SetAutomation();                
                InitAlert();
                CAlert.Title = "Automation - Disabled!";
                CAlert.Message = "Automation has been disabled. Click OK to continue.";
                CAlert.ShowBeta = false;
                CAlert.ShowCancel = false;
                CAlert.ShowDownload = false;
                CAlert.ShowError = false;
                CAlert.ShowOk = true;
                CAlert.GoOk += new EventHandler(CAlert_GoOkDisabled);
            }
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "CAutomation_GoOff", Ex.ToString()); }
        }

        private void CAlert_GoOkDisabled(object sender, EventArgs e)
        {
            try
            {
                // OK on the disabled confirmation only clears the overlay and blur.
                ResetAlerts();
            }
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "CAlert_GoOkDisabled", Ex.ToString()); }
        }

        private void CPresetVeg_GoApply(object sender, EventArgs e)
        {
            // Apply handlers open the download dialog, start the matching preset download, then
            // clear NavApply.
            InitDownloader();
            CDownload.DownloadVegetationPreset();           
            GlobalSettings.NavApply = "";
        }

        private void CPresetVeg_GoRemove(object sender, EventArgs e)
        {
            // Removal handlers delete preset folders by code, "V" here and "T" for terrain, then
            // report through an alert whose OK only clears the overlay.
            rRemove = new Remove();
            rRemove.RemoveFolders("V");
            InitAlert();
            CAlert.Title = "Vegetation Presets Removed";
            CAlert.Message = "Your vegetation presets have been removed. Click OK to continue.";
            CAlert.ShowBeta = false;
            CAlert.ShowCancel = false;
            CAlert.ShowDownload = false;
            CAlert.ShowError = false;
            CAlert.ShowOk = true;
            CAlert.GoOk += new EventHandler(CAlert_GoOkRestoreComplete);
        }

        private void CPresetTerrain_GoApply(object sender, EventArgs e)
        {
            InitDownloader();
            CDownload.DownloadTerrainPreset();
            GlobalSettings.NavApply = "";
        }

        private void CPresetTerrain_GoRemove(object sender, EventArgs e)
        {
            rRemove = new Remove();
            rRemove.RemoveFolders("T");
            InitAlert();
            CAlert.Title = "Terrain Presets Removed";
            CAlert.Message = "Your terrain presets have been removed. Click OK to continue.";
            CAlert.ShowBeta = false;
            CAlert.ShowCancel = false;
            CAlert.ShowDownload = false;
            CAlert.ShowError = false;
            CAlert.ShowOk = true;
            CAlert.GoOk += new EventHandler(CAlert_GoOkRestoreComplete);
        }

        private void CPresetWeather_GoApply(object sender, EventArgs e)
        {
            InitDownloader();
            CDownload.DownloadWeatherPreset();
            GlobalSettings.NavApply = "";
        }

        private void CPresetWeather_GoRemove(object sender, EventArgs e)
        {
            rRemove = new Remove();            
            // Single-theme removal works through the database, where the wxthemes record with Id 1
            // names the installed theme file. When that record exists and has a name, the file is
            // removed and the record is saved with a null name and Installed false. When it is
            // absent or unnamed, nothing is removed, but the alert below is still shown.
            using (LiteDatabase liteDB = new LiteDatabase(GetFolder() + "\\talmerio.db"))
            {
                var wxcolthemes = liteDB.GetCollection<_WeatherTheme>("wxthemes", BsonAutoId.ObjectId);
                wxtheme = wxcolthemes.Query().Where(x => x.Id == 1).FirstOrDefault();
                if (wxtheme != null && !string.IsNullOrEmpty(wxtheme.ThemeName))
                {
                    rRemove.RemoveWeatherThemeFile(wxtheme.ThemeName);

                    // The record is looked up again with Find and updated inside the same open
                    // database. The database is disposed when the using block ends, before the
                    // alert is built.
                    var data = wxcolthemes.Find(x => x.Id == 1).FirstOrDefault();
                    data.ThemeName = null;
                    data.Installed = false;
                    wxcolthemes.Update(data);                   
                }               
            }

            InitAlert();
            CAlert.Title = "Weather Presets Removed";
            CAlert.Message = "Your weather presets have been removed. Click OK to continue.";
            CAlert.ShowBeta = false;
            CAlert.ShowCancel = false;
            CAlert.ShowDownload = false;
            CAlert.ShowError = false;
            CAlert.ShowOk = true;
            CAlert.GoOk += new EventHandler(CAlert_GoOkRestoreComplete);          
        }

        private void CPresetWeather_GoRemoveAll(object sender, EventArgs e)
        {
           rRemove = new Remove();
           // Removing all weather deletes the "W" folders only. Unlike single removal, it leaves
           // the wxthemes record as it is.
           rRemove.RemoveFolders("W");
           InitAlert();
           CAlert.Title = "All Weather Presets Removed";
           CAlert.Message = "All weather presets have been removed. Click OK to continue.";
           CAlert.ShowBeta = false;
           CAlert.ShowCancel = false;
           CAlert.ShowDownload = false;
           CAlert.ShowError = false;
           CAlert.ShowOk = true;
           CAlert.GoOk += new EventHandler(CAlert_GoOkRestoreComplete);
        }

        private void CPresetWeather_GoInstallAll(object sender, EventArgs e)
        {
            InitDownloader();
            // Installs the whole weather group in one download, then clears NavApply like the
            // single-preset apply handlers.
            CDownload.DownloadWeatherGroupPresets();
            GlobalSettings.NavApply = "";
        }

        private void CManual_GoManual(object sender, EventArgs e)
        {
            InitDownloader();
            // The manual weekly preset and, below, the enhanced content use the same
            // dialog-then-download pattern but leave NavApply untouched.
            CDownload.DownloadManualWeeklyPreset();           
        }


        private void CEnhancement_GoInstall(object sender, EventArgs e)
        {
            InitDownloader();
            CDownload.DownloadEnhancedContent();           
        }

        private void CEnhancement_GoRemove(object sender, EventArgs e)
        {
            rRemove = new Remove();           
            // Enhanced content is removed by the folder path held in
            // GlobalSettings.ContentInstallFolder rather than by a folder code.
            rRemove.RemoveFolderPreset(GlobalSettings.ContentInstallFolder);
            InitAlert();
            CAlert.Title = "Enhanced Content Removed";
            CAlert.Message = "Your enhanced content has been removed. Click OK to continue.";
            CAlert.ShowBeta = false;
            CAlert.ShowCancel = false;
            CAlert.ShowDownload = false;
            CAlert.ShowError = false;
            CAlert.ShowOk = true;
            CAlert.GoOk += new EventHandler(CAlert_GoOkRestoreComplete);
        }


        private void CRegistration_GoRegister(object sender, EventArgs e)
        {
            // All three registration outcomes lead into the same settings popup. ResetAlerts first
            // removes the registration control and lifts the blur, and the popup's Init turns the
            // blur back on.
            ResetAlerts();
            InitSettingsPopup();
        }

        private void CRegistration_GoSignIn(object sender, EventArgs e)
        {
            ResetAlerts();
            InitSettingsPopup();
        }

        private void CRegistration_GoOrbxRegister(object sender, EventArgs e)
        {
            ResetAlerts();
            InitSettingsPopup();
        }

        private void CRegistration_GoClose(object sender, EventArgs e)
        {
            Close();
        }

        //  End of Automation and Quick Preset Buttons

        //  REGION: Initial registration and setting

        private void CSettingsPopup_GoCancel(object sender, EventArgs e)
        {
            // Cancelling any step of the setup chain closes the app.
            Close();
        }

        private void CSettingsPopup_GoNext(object sender, EventArgs e)
        {
            // Each Next removes the current popup before the following one is added, so only one
            // setup popup sits in the overlay at a time. The last step only clears the overlay.
            ResetAlerts();
            InitOptionsPopup1();
        }

        private void COptionsPopup1_GoCancel(object sender, EventArgs e)
        {
            Close();
        }

        private void COptionsPopup1_GoNext(object sender, EventArgs e)
        {
            ResetAlerts();
            InitOptionsPopup2();
        }

        private void COptionsPopup2_GoCancel(object sender, EventArgs e)
        {
            Close();
        }

        private void COptionsPopup2_GoNext(object sender, EventArgs e)
        {
            ResetAlerts();
        }

        //  REGION: End initial registration and settings

        //  REGION: Options Buttons

        private void COptions_GoRestore(object sender, EventArgs e)
        {
            // Restore asks first. Cancel and OK each get their own handler, and only OK removes
            // anything.
            InitAlert();
            CAlert.Title = "Are your sure?";
            CAlert.Message = "Are you sure you want to remove all REX AccuSeason files?";
            CAlert.ShowBeta = false;
            CAlert.ShowCancel = true;
            CAlert.ShowDownload = false;
            CAlert.ShowError = false;
            CAlert.ShowOk = true;
            CAlert.GoCancel += new EventHandler(CAlert_GoCancelRestore);
            CAlert.GoOk += new EventHandler(CAlert_GoOkRestore);
        }

        private void CAlert_GoOkRestore(object sender, EventArgs e)
        {
            // A full restore removes all five folder groups ("A", "V", "T", "W", "E") and every
            // weather theme, then clears the preset log. The folder and theme removals are the
            // same set CheckDemoStatus uses for an expired preview.
            ResetAlerts();
            rRemove = new Remove();
            rRemove.RemoveFolders("A");
            rRemove.RemoveFolders("V");
            rRemove.RemoveFolders("T");
            rRemove.RemoveFolders("W");
            rRemove.RemoveFolders("E");
            rRemove.RemoveWeatherThemes();           
            pPresetLog = new PresetLog();
            pPresetLog.ClearPresetLog();
            InitAlert();
            CAlert.Title = "Restore Flight Simulator";
            CAlert.Message = "Flight simulator restoration is completed. Click OK to continue.";
            CAlert.ShowBeta = false;
            CAlert.ShowCancel = false;
            CAlert.ShowDownload = false;
            CAlert.ShowError = false;
            CAlert.ShowOk = true;
            CAlert.GoOk += new EventHandler(CAlert_GoOkRestoreComplete);

        }

        private void CAlert_GoCancelRestore(object sender, EventArgs e)
        {
            ResetAlerts();
        }

        private void CAlert_GoOkRestoreComplete(object sender, EventArgs e)
        {
            ResetAlerts();
        }

        //  REGION: End Updates and Options Buttons

        //  REGION: Settings Buttons

        private async void CSettings_GoUpdate(object sender, EventArgs e)
        {
            // A manual check from Settings reuses the startup check. The returned flag is ignored
            // here because the alert raised inside CheckUpdate already shows the result.
            await CheckUpdate();            
        }

        private void CAlert_GoOkCloseUpdate(object sender, EventArgs e)
        {
            ResetAlerts();
        }

        private void CAlert_GoOkDemo(object sender, EventArgs e)
        {
            Close();
        }


        //  REGION: End Settings Buttons

        //  REGION: Start of Alert Buttons


        private void CAlert_GoDownload(object sender, EventArgs e)
        {
            // For a beta build, the code typed into the alert must equal the BetaCode stored by
            // CheckUpdate. A mismatch shows an error and keeps the alert open. A match, or any
            // non-beta update, opens DownloadUrl through Process.Start and closes the app.
            if (GlobalSettings.Beta == "1")
            {
                if (GlobalSettings.BetaCode == CAlert.BetaCode)
                {
                    CAlert.ShowError = false;
                    System.Diagnostics.Process.Start(GlobalSettings.DownloadUrl);
                    Close();
                }
                else
                {
                    CAlert.ShowError = true;
                    CAlert.ErrorMessage = "Your beta code is not valid, please try again.";
                }
            }
            else
            {
                System.Diagnostics.Process.Start(GlobalSettings.DownloadUrl);
                Close();
            }
        }

        private void CDownload_GoOk(object sender, EventArgs e)
        {
            // Both buttons of the download dialog only clear the overlay and blur.
            ResetAlerts();         
        }

        private void CDownload_GoCancel(object sender, EventArgs e)
        {
            ResetAlerts();           
        }

        private void CAlert_GoCancel(object sender, EventArgs e)
        {
            // Cancel on any alert created by InitAlert removes the overlay controls and lifts the
            // background blur.
            ResetAlerts();
            TurnOffEffects();
        }

        private void CAlert_GoOkLicenseIssue(object sender, EventArgs e)
        {
            // OK on the license alert closes the app.
            Close();
        }

        

        //  REGION: End of Alert Buttons       

        //  REGION: CreateDatabase()       
        private void CreateDatabase()
        {
            // Creates the database file, then seeds season data into it, with
            // CreateInitialDataBase running before any season writer. Autumn and winter add
            // vegetation, terrain and weather data, while spring and summer add vegetation and
            // weather only.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                dDatabase = new Database();
                dDatabase.CreateInitialDataBase();

                dAutumnData = new AutumnData();
                dAutumnData.CreateFallVegetation();
                dAutumnData.CreateFallTerrain();
                dAutumnData.CreateFallWeather();

                dSpringData = new SpringData();
                dSpringData.CreateSpringVegetation();
                dSpringData.CreateSpringWeather();               

                dSummerData = new SummerData();
                dSummerData.CreateSummerVegetation();
                dSummerData.CreateSummerWeather();

                dWinterData = new WinterData();
                dWinterData.CreateWinterVegetation();
                dWinterData.CreateWinterTerrain();
                dWinterData.CreateWinterWeather();

                // Shown only after every seeding step has run. An exception in any step skips the
                // remaining steps and this message, and is logged by the catch below.
                System.Windows.MessageBox.Show("Database Created");
            }          
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "CreateDatabase", Ex.ToString()); }
        }

        //  REGION: Initial Windows
        private void InitTitleBar()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // Each Init method follows one pattern: create a new control, zero its margin,
                // load its data, subscribe to its Go events and add it to a host panel. Here
                // LoadData runs before the events are wired.
                CTitleBar = new TitleBar();
                CTitleBar.Margin = new Thickness(0, 0, 0, 0);
                CTitleBar.LoadData();
                CTitleBar.GoClose += new EventHandler(CTitleBar_GoClose);
                CTitleBar.GoMin += new EventHandler(CTitleBar_GoMin);
                CTitleBar.GoComment += new EventHandler(CTitleBar_GoComment);
                CTitleBar.GoInstalled += new EventHandler(CTitleBar_GoInstalled);               
                titlebar.Children.Add(CTitleBar);

            }
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "InitTitleBar", Ex.ToString()); }
        }

        private void InitNavBar()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                CNavBar = new NavBar();
                CNavBar.Margin = new Thickness(0, 0, 0, 0);
                CNavBar.GoHome += new EventHandler(CNavBar_GoHome);
                CNavBar.GoAuto += new EventHandler(CNavBar_GoAuto);
                CNavBar.GoVeg += new EventHandler(CNavBar_GoVeg);
                CNavBar.GoTerrain += new EventHandler(CNavBar_GoTerrain);
                CNavBar.GoWeather += new EventHandler(CNavBar_GoWeather);
                CNavBar.GoOptions += new EventHandler(CNavBar_GoOptions);
                CNavBar.GoSettings += new EventHandler(CNavBar_GoSettings);
                CNavBar.GoEnh += new EventHandler(CNavBar_GoEnh);          
                // The nav bar loads after all eight events are wired, the reverse of the title
                // bar's order.
                CNavBar.LoadData();
                navbar.Children.Add(CNavBar);
            }
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "InitNavBar", Ex.ToString()); }
        }

        private void InitContent()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                CContent = new Content();
                CContent.Margin = new Thickness(0, 0, 0, 0);
                // The content page exposes no events, so it is left only by another page switch.
                CContent.LoadData();
                apps.Children.Add(CContent);
            }
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "InitContent", Ex.ToString()); }
        }

        private void InitSettings()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                CSettings = new Controls.Settings();
                CSettings.Margin = new Thickness(0, 0, 0, 0);
                CSettings.LoadData();
                // GoUpdate runs the same update check used at startup.
                CSettings.GoUpdate += new EventHandler(CSettings_GoUpdate);
                apps.Children.Add(CSettings);
            }
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "InitSettings", Ex.ToString()); }
        }

        private void InitOptions()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                COptions = new Controls.Options();
                COptions.Margin = new Thickness(0, 0, 0, 0);
                COptions.LoadData();
                // GoRestore starts the confirm-then-remove sequence in COptions_GoRestore.
                COptions.GoRestore += new EventHandler(COptions_GoRestore);
                apps.Children.Add(COptions);
            }
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "InitOptions", Ex.ToString()); }
        }

        // REGION: Initial Quick Start Window
        private void InitQuickStart()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // The quick-start panel has no LoadData call. Its three buttons lead to
                // automation, the manual page and the preset center.
                CQuickStart = new QuickStart();
                CQuickStart.Margin = new Thickness(0, 0, 0, 0);
                CQuickStart.GoAuto += new EventHandler(CQuickStart_GoAuto);
                CQuickStart.GoManual += new EventHandler(CQuickStart_GoManual);
                CQuickStart.GoVeg += new EventHandler(CQuickStart_GoVeg);                
                apps.Children.Add(CQuickStart);
            }
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "InitQuickStart", Ex.ToString()); }
        }

        // REGION: Initial Automation Window
        private void InitAutomation()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                CAutomation = new Automation();
                CAutomation.Margin = new Thickness(0, 0, 0, 0);
                CAutomation.GoOff += new EventHandler(CAutomation_GoOff);
                CAutomation.GoOn += new EventHandler(CAutomation_GoOn);
                // The automation panel loads after its on and off events are wired.
                CAutomation.LoadData();
                apps.Children.Add(CAutomation);
            }
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "InitAutomation", Ex.ToString()); }
        }

        private void InitManual()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                CManual = new Controls.Manual();
                CManual.Margin = new Thickness(0, 0, 0, 0);
                CManual.LoadData();
                CManual.GoManual += new EventHandler(CManual_GoManual);
                apps.Children.Add(CManual);
            }
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "InitManual", Ex.ToString()); }
        }

        private void InitPresetCenter()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // The preset center also has no LoadData. Its buttons reach the vegetation,
                // terrain and weather pages through handlers that set NavBar to "V", "T" or "W".
                CPresetCenter = new PresetCenter();
                CPresetCenter.Margin = new Thickness(0, 0, 0, 0);
                CPresetCenter.GoVeg += new EventHandler(CPresetCenter_GoVeg);
                CPresetCenter.GoTerrain += new EventHandler(CPresetCenter_GoTerrain);
                CPresetCenter.GoWx += new EventHandler(CPresetCenter_GoWx);
                apps.Children.Add(CPresetCenter);
            }
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "InitPresetCenter", Ex.ToString()); }
        }

        // REGION: Initial Vegetation Window
        private void InitPresetVeg()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                CPresetVeg = new PresetVeg();
                CPresetVeg.Margin = new Thickness(0, 0, 0, 0);
                CPresetVeg.LoadData();
                CPresetVeg.GoApply += new EventHandler(CPresetVeg_GoApply);
                CPresetVeg.GoRemove += new EventHandler(CPresetVeg_GoRemove);
                apps.Children.Add(CPresetVeg);
            }
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "InitPresetVeg", Ex.ToString()); }
        }

        // REGION: Initial Terrain Window
        private void InitPresetTerrain()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                CPresetTerrain = new PresetTerrain();
                CPresetTerrain.Margin = new Thickness(0, 0, 0, 0);
                CPresetTerrain.LoadData();
                CPresetTerrain.GoApply += new EventHandler(CPresetTerrain_GoApply);
                CPresetTerrain.GoRemove += new EventHandler(CPresetTerrain_GoRemove);
                apps.Children.Add(CPresetTerrain);
            }
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "InitPresetTerrain", Ex.ToString()); }
        }

        // REGION: Initial Weather Window
        private void InitPresetWeather()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                CPresetWeather = new PresetWeather();
                CPresetWeather.Margin = new Thickness(0, 0, 0, 0);
                CPresetWeather.LoadData();
                CPresetWeather.GoApply += new EventHandler(CPresetWeather_GoApply);
                CPresetWeather.GoInstallAll += new EventHandler(CPresetWeather_GoInstallAll);
                CPresetWeather.GoRemove += new EventHandler(CPresetWeather_GoRemove);
                CPresetWeather.GoRemoveAll += new EventHandler(CPresetWeather_GoRemoveAll);             
                apps.Children.Add(CPresetWeather);
            }
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "InitPresetWeather", Ex.ToString()); }
        }

        private void InitEnhancement()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                CEnhancement = new Enhancement();
                CEnhancement.Margin = new Thickness(0, 0, 0, 0);
                CEnhancement.LoadData();
                CEnhancement.GoInstall += new EventHandler(CEnhancement_GoInstall);
                CEnhancement.GoRemove += new EventHandler(CEnhancement_GoRemove);
                apps.Children.Add(CEnhancement);
            }
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "InitEnhancement", Ex.ToString()); }
        }

        private async Task InitRegistration()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // Registration is the only overlay control whose loading is awaited. The blur is
                // on first, and the control is added to alert only after LoadData completes.
                TurnOnEffects();
                CRegistration = new Registration();
                CRegistration.Margin = new Thickness(0, 0, 0, 0);               
                CRegistration.GoSignIn += new EventHandler(CRegistration_GoSignIn);
                CRegistration.GoRegister += new EventHandler(CRegistration_GoRegister);
                CRegistration.GoOrbxRegister += new EventHandler(CRegistration_GoOrbxRegister);
                CRegistration.GoClose += new EventHandler(CRegistration_GoClose);
                await CRegistration.LoadData();
                alert.Children.Add(CRegistration);
            }
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "InitRegistration", Ex.ToString()); }
        }

        // REGION: Initial and Support Alert Window
        private void InitSettingsPopup()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // The three setup popups share one shape: blur on, load, wire Next and Cancel,
                // then add to the overlay.
                TurnOnEffects();
                CSettingsPopup = new SettingsPopup();
                CSettingsPopup.Margin = new Thickness(0, 0, 0, 0);
                CSettingsPopup.LoadData();
                CSettingsPopup.GoNext += new EventHandler(CSettingsPopup_GoNext);
                CSettingsPopup.GoCancel += new EventHandler(CSettingsPopup_GoCancel);
                alert.Children.Add(CSettingsPopup);
            }
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "InitSettingsPopup", Ex.ToString()); }
        }

        private void InitOptionsPopup1()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                TurnOnEffects();
                COptionsPopup1 = new OptionsPopup1();
                COptionsPopup1.Margin = new Thickness(0, 0, 0, 0);
                COptionsPopup1.LoadData();
                COptionsPopup1.GoNext += new EventHandler(COptionsPopup1_GoNext);
                COptionsPopup1.GoCancel += new EventHandler(COptionsPopup1_GoCancel);
                alert.Children.Add(COptionsPopup1);
            }
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "InitOptionsPopup1", Ex.ToString()); }
        }

        private void InitOptionsPopup2()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                TurnOnEffects();
                COptionsPopup2 = new OptionsPopup2();
                COptionsPopup2.Margin = new Thickness(0, 0, 0, 0);
                COptionsPopup2.LoadData();
                COptionsPopup2.GoNext += new EventHandler(COptionsPopup2_GoNext);
                COptionsPopup2.GoCancel += new EventHandler(COptionsPopup2_GoCancel);
                alert.Children.Add(COptionsPopup2);
            }
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "InitOptionsPopup2", Ex.ToString()); }
        }

        private void InitAlert()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // Every alert is a fresh instance with Cancel wired to CAlert_GoCancel, and with
                // the support link, beta field and download button hidden. Callers then set the
                // title, message, buttons and OK handler. InitAlert does not clear the overlay
                // itself, so callers that need it empty call ResetAlerts first, as
                // CAlert_GoOkRestore does.
                TurnOnEffects();                
                CAlert = new Alert();
                CAlert.Margin = new Thickness(0, 0, 0, 0);               
                CAlert.GoCancel += new EventHandler(CAlert_GoCancel);
                CAlert.ShowSupportLink = false;
                CAlert.ShowBeta = false;
                CAlert.ShowDownload = false;
                alert.Children.Add(CAlert);
            }
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "InitAlert", Ex.ToString()); }
        }


        private void InitDownloader()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                TurnOnEffects();              
                // The download control is created without starting anything. Each caller picks
                // which download method to run right after.
                CDownload = new Download();
                CDownload.Margin = new Thickness(0, 0, 0, 0);              
                CDownload.GoCancel += new EventHandler(CDownload_GoCancel);
                CDownload.GoOk += new EventHandler(CDownload_GoOk);               
                alert.Children.Add(CDownload);

            }
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "InitDownloader", Ex.ToString()); }
        }

        private void InitPresetLog()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // The preset log is added to the log panel, and its Cancel clears it through
                // ResetAlerts.
                CLogPresets = new LogPresets();
                CLogPresets.Margin = new Thickness(0, 0, 0, 0);
                CLogPresets.GoCancel += new EventHandler(CLogPresets_GoCancel);
                CLogPresets.LoadData();
                log.Children.Add(CLogPresets);
            }
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "InitPresetLog", Ex.ToString()); }
        }


        // REGION: Module for removing alerts from XAML Page
        private void ResetAlerts()
        {
            // Lifts the blur and removes every overlay control the fields refer to, plus the
            // preset log. Each removal has its own empty catch, so an exception from one is
            // ignored and the rest still run.
            TurnOffEffects();
            try { alert.Children.Remove(CRegistration); } catch { }
            try { alert.Children.Remove(CAlert); } catch { }
            try { alert.Children.Remove(CSettingsPopup); } catch { }
            try { alert.Children.Remove(COptionsPopup1); } catch { }
            try { alert.Children.Remove(COptionsPopup2); } catch { }
            try { alert.Children.Remove(CDownload); } catch { }
            try { log.Children.Remove(CLogPresets); } catch { }
        }


        private void ResetWindows()
        {
            // Clears the title and nav hosts. It is called only from CloseSplash, before those
            // bars are built.
            try { titlebar.Children.Remove(CTitleBar); } catch { }
            try { navbar.Children.Remove(CNavBar); } catch { }
        }

        // REGION: Module for removing apps from XAML Page
        private void ResetApps()
        {
            // Removes every content panel the fields refer to, plus the preset log. As in
            // ResetAlerts, each removal sits in its own empty catch so one failure does not stop
            // the others.
            try { 
                apps.Children.Remove(CSettings); } catch { }
            try { 
                apps.Children.Remove(COptions); } catch { }
            try { 
                apps.Children.Remove(CQuickStart); } catch { }
            try { 
                apps.Children.Remove(CAutomation); } catch { }
            try { 
                apps.Children.Remove(CManual); } catch { }
            try { 
                apps.Children.Remove(CPresetCenter); 
            } catch { }
            try { 
                apps.Children.Remove(CPresetVeg); 
            } catch { }
            try { 
                apps.Children.Remove(CPresetTerrain); 
            } catch { }             
            try { 
                apps.Children.Remove(CPresetWeather); 
            } catch { }
            try { 
                apps.Children.Remove(CEnhancement); 
            } catch { }
            try { 
                apps.Children.Remove(CContent); 
            } catch { }
            try { 
                log.Children.Remove(CLogPresets); 
            } catch { }
        }

        // REGION: Background Effects Switch Modules
        private void TurnOnEffects()
        {
            // Blurs the three background hosts while an overlay is up, and TurnOffEffects undoes
            // it for the same three. A new Effects is made on every call, so no blur state is kept
            // in this window.
            eEffects = new Effects();
            eEffects.BlurBackgroundOn(apps);
            eEffects.BlurBackgroundOn(navbar);
            eEffects.BlurBackgroundOn(titlebar);
        }

        private void TurnOffEffects()
        {
            eEffects = new Effects();
            eEffects.BlurBackgroundOff(apps);
            eEffects.BlurBackgroundOff(navbar);
            eEffects.BlurBackgroundOff(titlebar);
        }

        private async Task<bool> CheckDemoStatus()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            // Returns true when any product record is valid, a demo and not active. In that case
            // all preset folders and weather themes are removed and the expired-preview alert is
            // raised, with an OK that closes the app. Each matching record repeats the removal and
            // raises its own alert. An exception returns false, so startup carries on as if no
            // preview had expired.
            bool bValid = false;
            try
            {
                pProduct = new Product();
                proddata = await pProduct.CheckDemo();
                foreach (_Product data in proddata)
                {
                    if (data.Valid && data.Demo && !data.Active)
                    {
                        rRemove = new Remove();
                        rRemove.RemoveFolders("A");
                        rRemove.RemoveFolders("V");
                        rRemove.RemoveFolders("T");
                        rRemove.RemoveFolders("W");
                        rRemove.RemoveFolders("E");
                        rRemove.RemoveWeatherThemes();
                        InitAlert();                       
                        CAlert.ShowBeta = false;
                        CAlert.OkButtonText = "Close";
                        CAlert.ShowOk = true;
                        CAlert.ShowCancel = false;
                        CAlert.ShowDownload = false;
                        CAlert.ShowError = false;
                        CAlert.Title = "Public Preview - Expired!";
                        CAlert.Message = data.Message;
                        CAlert.GoOk += new EventHandler(CAlert_GoOkDemo);
                        bValid = true;               
                    }
                }

            }
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "CheckBetaStatus", Ex.ToString()); bValid = false; }
            return bValid;
        }

        private async Task<bool> CheckUpdate()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");    
            try
            {
                pProduct = new Product();
                // Each update record is judged on its own and may raise its own alert. A valid
                // record with a non-empty UpgradeBuild that differs from BuildNum, for example
                // "1.2" against "1.1", sets the flag, stores DownloadUrl, Beta and BetaCode, and
                // shows the download alert. A valid record with an empty UpgradeBuild shows "no
                // update", and a valid record with an equal build raises nothing.
                updatedata = await pProduct.CheckUpdates();

                foreach (_Update data in updatedata)
                {
                    if (data.Valid == true)
                    {
                        if (!string.IsNullOrEmpty(data.UpgradeBuild))
                        {
                            // The test is plain string inequality, so any differing build string
                            // counts as an update, not only a higher one.
                            if (data.UpgradeBuild != GlobalSettings.BuildNum)
                            {
                                bUpdate = true;
                                GlobalSettings.DownloadUrl = data.DownloadUrl;
                                GlobalSettings.Beta = data.Beta;
                                GlobalSettings.BetaCode = data.BetaCode;
                                InitAlert();
                                CAlert.Title = "NEW UPDATE AVAILABLE";
                                CAlert.Message = "There is a new update available for this product.\n\nThe current version you have installed is: " + GlobalSettings.BuildNum + ".\nThe new version is: " + data.UpgradeBuild + "\n\nClick the download button to download the latest update.";
                                CAlert.ShowCancel = false;
                                CAlert.ShowDownload = true;
                                CAlert.ShowOk = true;
                                CAlert.OkButtonText = "Close";
                                CAlert.ShowError = false;
                                if (data.Beta == "1")
                                {
                                    // The beta code field appears only when the record marks the
                                    // build as beta with "1", and CAlert_GoDownload checks the
                                    // same value.
                                    CAlert.ShowBeta = true;                                   
                                }
                                else
                                {
                                    CAlert.ShowBeta = false;
                                }
                                CAlert.GoDownload += new EventHandler(CAlert_GoDownload);
                                CAlert.GoOk += new EventHandler(CAlert_GoOkCloseUpdate);
                                
                            }
                        }
                        else
                        {
                            bUpdate = false;
                            InitAlert();
                            CAlert.Title = "NO UPDATE AVAILABLE";
                            CAlert.Message = "You have the latest version installed.\n\nClick the CONTINUE button to continue.";
                            CAlert.ShowCancel = false;
                            CAlert.ShowDownload = false;
                            CAlert.ShowOk = true;
                            CAlert.OkButtonText = "Continue";
                            CAlert.ShowError = false;
                            CAlert.ShowBeta = false;
                            CAlert.GoOk += new EventHandler(CAlert_GoOkCloseUpdate);
                        }
                    }
                    else
                    {
                        // An invalid record raises a "no update" alert only when AutoUpdate is
                        // off. With AutoUpdate on, an invalid record raises nothing and leaves the
                        // flag as it was.
                        if (GlobalSettings.AutoUpdate == false)
                        {
                            bUpdate = false;
                            InitAlert();
                            CAlert.Title = "NO UPDATE AVAILABLE";
                            CAlert.Message = "You have the latest version installed\n\nClick the CONTINUE button to continue.";
                            CAlert.ShowCancel = false;
                            CAlert.ShowDownload = false;
                            CAlert.ShowOk = true;
                            CAlert.OkButtonText = "Continue";
                            CAlert.ShowError = false;
                            CAlert.ShowBeta = false;
                            CAlert.GoOk += new EventHandler(CAlert_GoOkCloseUpdate);
                        }
                    }
                }
            }
            catch (Exception Ex) { eErrorHandling = new ErrorHandling(); eErrorHandling.ErrorMessage("MainWindow.xaml.cs", "CheckUpdate", Ex.ToString()); bUpdate = false; }
            // With an empty list, or only records that assign nothing, the field's earlier value
            // is returned. An exception returns false.
            return bUpdate;           


        }

        //  REGION: Get Folder
        private string GetFolder()
        {
            // A new Folder is created on each call. The returned path is the base for icon.ico and
            // talmerio.db.
            fFolder = new Functions.Folder();
            return fFolder.GetFolder();
        }
    }
}
