/*
 * Runs the main window of a WPF desktop app that shows seasonal presets and installs them into a
 * simulator folder. Startup hides the window behind a splash. When the splash raises GoClose, the
 * window is sized, its fixed panels are built, settings load, and a chain of server checks (demo
 * status, profile, product update, new content) picks which overlay to show. Every screen is a
 * control that is created fresh, wired to handlers here, added to a named panel and later removed
 * by a matching Reset method, while EffectsOn and EffectsOff blur the panels behind overlays.
 * State shared across screens lives in Functions.GlobalSettings, and the web calls share one
 * static HttpClient and turn any failure into null.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace velvibex
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Controls built by the Init methods and taken off screen by the Reset methods. Each Init
        /// assigns a new instance, so a field always refers to the most recently created control,
        /// whether or not that control is still in its panel.
        /// </summary>
        private Controls.Titlebar cTitlebar;
        private Controls.ImageCarousel cImageCarousel;
        private Controls.ImageNavBar cImageNavBar;
        private Controls.NavBar cNavBar;
        private Controls.Content cContent;
        private Controls.Register cRegister;
        private Controls.Alert cAlert;
        private Controls.Settings cSettings;
        private Controls.SimWizard cSimWizard;
        private Controls.TreeWizard cTreeWizard;
        private Controls.ThankYou cThankYou;
        private Controls.Download cDownload;
        private Controls.AccuSeasons cAccuSeasons;
        private Controls.Installer cInstaller;
        private Controls.Enhanced cEnhanced;
        /// <summary>
        /// Six help tips, each shown in its own panel from tooltip1 to tooltip6. They appear one at
        /// a time through the chain that starts at the title bar help button.
        /// </summary>
        private Controls.ToolTip cToolTip1;
        private Controls.ToolTip cToolTip2;
        private Controls.ToolTip cToolTip3;
        private Controls.ToolTip cToolTip4;
        private Controls.ToolTip cToolTip5;
        private Controls.ToolTip cToolTip6;
        /// <summary>
        /// Splash shown while the main window is hidden. CloseSplash closes it.
        /// </summary>
        private Splash cSplash;
        /// <summary>
        /// Helper objects from the Functions and Data namespaces. Each is assigned a new instance
        /// at the point of use rather than kept between calls.
        /// </summary>
        private Functions.Folder myFolder;
        private Functions.ErrorHandling myErr;
        private Functions.Database myDb;
        private Data.DataAutumnPresets myDbAutumn;
        private Data.DataSummerPresets myDbSummer;
        private Data.DataSpringPresets myDbSpring;
        private Data.DataWinterPresets myDbWinter;
        private Functions.Profile myProf;
        private Functions.Effects myEff;
        private Functions.Settings mySet;
        private Functions.Registry myReg;
        private Functions.Schedule mySchedule;
        private Functions.Restore myRestore;

        private bool bRanEnhanced = false; // used for triggering a reset on the enhanced panel

        // ********************* OBJECTS *********************
        // web objects info
        private static readonly HttpClient client = new HttpClient();
        /// <summary>
        /// Static holders for the last deserialized server replies. Each web method writes its own
        /// field and returns it, and sets it to null when the request or the parse fails. A later
        /// reader therefore sees the outcome of the latest call, and some callers assign the same
        /// field again from the return value.
        /// </summary>
        private static Models._UserProfile userdata = new Models._UserProfile();
        private static Models._ProductUpdate produpdate = new Models._ProductUpdate();
        private static Models._DemoVersion demo = new Models._DemoVersion();
        private static Models._TreePresets treepresets = new Models._TreePresets();
        private static Models._TreeSpecies treespecies = new Models._TreeSpecies();
        private static Models._TreeFallback treefallback = new Models._TreeFallback();
        private static Models._ContentUpdates newcontent = new Models._ContentUpdates();
        private static List<Models._ContentFiles> contentdata = new List<Models._ContentFiles>();
        private static Models._ContentList contentlist = new Models._ContentList();

        public MainWindow()
        {
            // Builds the XAML-defined panels (titlebar, navbar, content, carousel, wizard, alert
            // and others) that every Init and Reset method below adds to or removes from.
            InitializeComponent();

            // Sets the process-wide ServicePointManager protocol to TLS 1.2. This happens before
            // any request goes out through the shared HttpClient, which first happens in
            // CloseSplash.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            // Single-instance guard. It counts processes on this machine with this process's name,
            // itself included, so a count above one means another copy is running. In that case
            // this window closes and returns before the global settings and the splash are set up.
            Process currentProcess = Process.GetCurrentProcess();
            if (Process.GetProcessesByName(currentProcess.ProcessName, currentProcess.MachineName).Length > 1)
            {
                Close();
                return;
            }

            // Starting values for GlobalSettings. AccuSeason and AccuManual start false and are
            // later read by CloseSplash, CContent_GoApply and InitDownload, or overwritten by the
            // AccuSeasons handlers.
            Functions.GlobalSettings.NavBar = "G";
            Functions.GlobalSettings.InitialSetup = true;
            Functions.GlobalSettings.AccuSeason = false;
            Functions.GlobalSettings.AccuManual = false;

            // Startup continues in CloseSplash once the splash raises GoClose, so the constructor
            // returns with the main window hidden.
            InitSplash();

        }

        /// <summary>
        /// Hides the main window and shows the splash. Nothing else in startup runs until the
        /// splash raises GoClose.
        /// </summary>
        private void InitSplash()
        {

            // Pins the current thread to en-US, so culture-sensitive parsing and formatting in the
            // following code do not follow the user's regional settings. Most methods below repeat
            // this at their start.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {

                // The window stays hidden until CloseSplash sets it back to visible.
                this.Visibility = Visibility.Hidden;

                cSplash = new Splash
                {
                    Visibility = Visibility.Visible,
                };

                // This is the only link from the splash to the rest of startup. Without this
                // handler the main window is never shown.
                cSplash.GoClose += CtlSplash_GoClose;

            }
            catch (Exception ex)
            {
                // A failure here is logged with the file and method name instead of escaping the
                // constructor. The window then stays hidden.
                myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("MainWindow.xaml.cs", "InitSplash()", ex.ToString());
            }
        }

        private void CtlSplash_GoClose(object sender, EventArgs e)
        {
            // Forwards to CloseSplash, which does all its work asynchronously.
            CloseSplash();
        }

        /// <summary>
        /// Second half of startup. It sizes the window, rebuilds the fixed panels, loads settings
        /// and the registry path, then awaits server checks in a fixed order: demo status first,
        /// then local and server profile, then product update. Only when all of these pass does it
        /// move on to first-use setup, the automated download or the content check. Each outcome
        /// opens at most one overlay, and the content check may open none.
        /// </summary>
        private async void CloseSplash()
        {

            // The splash is closed before the main window is shown again, so the two are never
            // visible together from here.
            cSplash.Close();
            this.Visibility = Visibility.Visible;

            // window resizer
            if (SystemParameters.WorkArea.Height < 863)
            {
                boxRes.Height = SystemParameters.WorkArea.Height - 100;
                this.WindowStartupLocation = WindowStartupLocation.Manual;
            }
            else
            {
                boxRes.Height = 863;
                boxRes.Width = 1152;
            }

            // reset all panels
            ResetWindows();
            ResetContent();
            ResetAlerts();
            ResetCarousels();
            ResetImageNavBar();
            ResetSettings();
            ResetEnhanced();

            // initalize panels
            InitTitleBar();
            InitNavBar();
            InitImageNavBar();
            InitContent();
            InitImageCarousel();

            // check for serail key
            mySet = new Functions.Settings();
            // Settings are loaded before the checks below, which read GlobalSettings values such
            // as SimFolder and AccuSeason.
            mySet.GetSettings();

            // set rex path
            myReg = new Functions.Registry();
            // Runs before the demo and profile checks, so the path is in place for any screen
            // those checks open.
            myReg.SetREXPath();

            // check to see if demo version
            demo = new Models._DemoVersion();
            // Demo mode is on only when the reply deserializes and its Demo field is the string
            // "1". A failed request yields null and is treated as the full version.
            demo = await CheckDemoVersion();

            if (demo != null && demo.Demo == "1")
            {
                Functions.GlobalSettings.Demo = true;
            }
            else
            {
                Functions.GlobalSettings.Demo = false;
            }

            if (!Functions.GlobalSettings.Demo)
            {

                // check for local profile
                myProf = new Functions.Profile();
                myProf.ValidateLocalProfile();

                if (!Functions.GlobalSettings.LocalValid)
                {
                    // check server for profile
                    myProf.ValidateDatabaseProfile(); // will force create to local if exists
                }
                else
                {
                    // save local profile to db
                    myProf.SaveDatabaseProfile();
                }

                // if local and/or server good get ready to launch
                if (Functions.GlobalSettings.LocalValid)
                {
                    Models._UserProfile myuser = new Models._UserProfile();
                    // Server check of the registration. A null result from a request or parse
                    // failure sends the user to registration, Valid equal to "1" continues, and
                    // any other value shows the re-register alert.
                    myuser = await ValidateServerProfile();

                    if (myuser != null)
                    {

                        if (myuser.Valid == "1")
                        {

                            Models._ProductUpdate myprod = new Models._ProductUpdate();
                            // An update counts as available when the server returns a build number
                            // that is not null, not empty, and differs from the build number
                            // hard-coded in this method and in the request URLs. The beta flag,
                            // beta code and download URL are stored for CAlert_GoOKInstallUpdate.
                            // If the server returns the same build, UpdateAvailable is set to
                            // false.
                            myprod = await CheckProductUpdate();

                            if (myprod != null && myprod.CurrentBuildNum != "6.1.2023.0322" && myprod.CurrentBuildNum != "")
                            {
                                Functions.GlobalSettings.Beta = myprod.Beta;
                                Functions.GlobalSettings.BetaCode = myprod.BetaCode;
                                Functions.GlobalSettings.DownloadUrl = myprod.DownloadUrl;
                                Functions.GlobalSettings.UpdateAvailable = true;
                            }
                            else
                            {
                                Functions.GlobalSettings.UpdateAvailable = false;
                            }

                            // An available update takes priority. On this path the first-use
                            // wizard, the automated download and the content check do not run.
                            if (Functions.GlobalSettings.UpdateAvailable)
                            {
                                // LAUNCH ALERT - UPDATE AVAILABLE
                                InitAlert();
                                // The beta-code entry is shown only when the stored Beta flag is
                                // the string "1". Any other value hides it.
                                if (Functions.GlobalSettings.Beta == "1")
                                {
                                    cAlert.ShowBetaCode = true;
                                }
                                else
                                {
                                    cAlert.ShowBetaCode = false;
                                }
                                cAlert.ShowCancelButton = true;
                                cAlert.ShowOKButton = true;
                                cAlert.OKButtonText = "Download";
                                cAlert.ShowSupportLink = false;
                                cAlert.Header = "Product Update";
                                cAlert.Subheader = "New product update available";
                                cAlert.Directions = "There is a new update for this product. Please click the DOWNLOAD button to download and install the latest update.";
                                // Cancel only dismisses the alert. OK goes to the beta-code
                                // comparison and the download.
                                cAlert.GoCancel += CAlert_GoClose;
                                cAlert.GoOK += CAlert_GoOKInstallUpdate;
                            }
                            else
                            {
                                // A null SimFolder marks first use and starts the chain of
                                // simulator wizard, tree wizard and thank-you screen. That chain
                                // ends in CThankYou_GoStartNow.
                                if (Functions.GlobalSettings.SimFolder == null)
                                {

                                    // LAUNCH SIMULATOR WIZARD - MAKING FIRST TIME USE
                                    InitSimWizard();

                                }
                                else
                                {
                                    // With automation enabled, the download overlay opens at once.
                                    // Otherwise the server is asked whether new content is
                                    // available.
                                    if (Functions.GlobalSettings.AccuSeason)
                                    {
                                        // AUTOMATION ENABLED
                                        InitDownload();
                                    }
                                    else
                                    {
                                        // CHECK SERVER FOR NEW CONTENT
                                        CheckNewContentUpdates();
                                    }

                                }
                            }

                        }
                        else
                        {
                            // RE-REGISTER
                            InitAlert();
                            // OK reopens the registration control. No cancel button is offered,
                            // and closing the alert runs only the GoClose handler that InitAlert
                            // attached.
                            cAlert.ShowCancelButton = false;
                            cAlert.ShowOKButton = true;
                            cAlert.ShowSupportLink = true;
                            cAlert.Header = "Validation";
                            cAlert.Subheader = "Registration validation error!";
                            cAlert.Directions = "We are unable to validate your registration with our servers. Please click OK to try again or contact our support team.";
                            cAlert.GoOK += CAlert_GoOKRegister;
                        }

                    }
                    else
                    {
                        // No readable server reply is handled the same way as an unregistered
                        // user.
                        InitRegister();
                    }

                }
                else
                {
                    // NOT REGISTERED - LAUNCH THE VALIDATION WIZARD
                    InitRegister();
                }

            }
            else
            {
                // DEMO ALERT
                InitAlert();
                // Demo builds stop here, because both OK and GoClose exit the application. GoClose
                // also carries CAlert_GoClose from InitAlert, which runs first because event
                // handlers fire in the order they were added.
                cAlert.ShowCancelButton = false;
                cAlert.ShowOKButton = true;
                cAlert.ShowSupportLink = true;
                cAlert.Header = "Test Version";
                cAlert.Subheader = "Test Version - Expired!";
                cAlert.Directions = "This test version of the software has expired. Please contact support for additional assistance.";
                cAlert.GoOK += CAlert_GoOKClose;
                cAlert.GoClose += CAlert_GoOKClose;
            }

        }

        // ********************* WINDOW CONTROLS *********************
        private void velvibex_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove is valid only while the left button is down, so presses of other buttons
            // are ignored. This lets the window be dragged by any area that raises this event.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
        private void CTitlebar_GoMin(object sender, EventArgs e)
        {
            // Only minimizes. The app keeps running and keeps its current overlays.
            this.WindowState = WindowState.Minimized;
        }

        private void CTitlebar_GoHelp(object sender, EventArgs e)
        {
            // Starts the help-tip chain at the first tip. Each tip's Next handler opens the
            // following one.
            InitToolTip1(); // help tip
        }
        private void CTitlebar_GoClose(object sender, EventArgs e)
        {
            // Closing the main window from the title bar ends the app, and any overlay still open
            // goes with it.
            Close();
        }

        // ********************* NAV *********************
        private void CNavBar_GoWinter(object sender, EventArgs e)
        {

            // reset all panels
            ResetContent();
            // Removes every panel in the main area, including the settings and enhanced views that
            // share the screen with the season panels. Switching from those views back to a season
            // leaves none of them behind.
            ResetImageNavBar();
            ResetCarousels();
            ResetSettings();
            ResetEnhanced();

            // initalize panels
            InitImageNavBar();
            // Rebuilt in the same order as at startup. The nav bar itself is not recreated.
            InitContent();
            InitImageCarousel();

        }

        /// <summary>
        /// The four season handlers run identical steps and pass no season of their own. Anything
        /// season-specific is left to the rebuilt controls' LoadData calls.
        /// </summary>
        private void CNavBar_GoSummer(object sender, EventArgs e)
        {

            // reset all panels
            ResetContent();
            ResetImageNavBar();
            ResetCarousels();
            ResetSettings();
            ResetEnhanced();

            // initalize panels
            InitImageNavBar();
            InitContent();
            InitImageCarousel();
        }

        private void CNavBar_GoSpring(object sender, EventArgs e)
        {

            // reset all panels
            ResetContent();
            ResetImageNavBar();
            ResetCarousels();
            ResetSettings();
            ResetEnhanced();

            // initalize panels
            InitImageNavBar();
            InitContent();
            InitImageCarousel();
        }

        private void CNavBar_GoFall(object sender, EventArgs e)
        {

            // reset all panels
            ResetContent();
            ResetImageNavBar();
            ResetCarousels();
            ResetSettings();
            ResetEnhanced();

            // initalize panels
            InitImageNavBar();
            InitContent();
            InitImageCarousel();

        }

        /// <summary>
        /// AccuSeasons shares the settings panel with the settings view. ResetSettings removes
        /// both, so after a nav step that panel holds only the control built by that step.
        /// </summary>
        private void CNavBar_GoAccuSeasons(object sender, EventArgs e)
        {

            // reset all panels
            ResetContent();
            ResetImageNavBar();
            ResetCarousels();
            ResetSettings();
            ResetEnhanced();

            InitAccuSeasons();

        }

        /// <summary>
        /// Awaits InitEnhanced, so the enhanced control finishes loading inside this handler. The
        /// reset order differs from the other nav handlers, but the same five panels are removed.
        /// </summary>
        private async void CNavBar_GoEnhanced(object sender, EventArgs e)
        {

            // reset all panels
            ResetEnhanced();
            ResetSettings();
            ResetCarousels();
            ResetContent();
            ResetImageNavBar();

            await InitEnhanced();

        }

        /// <summary>
        /// Opens the settings view in place of the season panels. The manual update check and the
        /// restore start from its events.
        /// </summary>
        private void CNavBar_GoSettings(object sender, EventArgs e)
        {

            // reset all panels
            ResetCarousels();
            ResetContent();
            ResetImageNavBar();
            ResetSettings();
            ResetEnhanced();

            InitSettings();

        }

        /// <summary>
        /// Reloads the existing content and carousel controls in place, rather than recreating
        /// them, when a preset is picked in the image nav bar.
        /// </summary>
        private void CImageNavBar_GoPreset(object sender, EventArgs e)
        {
            cContent.LoadData();
            cImageCarousel.LoadData();
        }

        // ********************* WIZARDS *********************
        
        private void CTreeWizard_GoClose(object sender, EventArgs e)
        {
            // Closing the tree wizard returns to the main view without installing anything.
            ResetWizards();
            EffectsOff();
        }

        /// <summary>
        /// While AccuSeason automation is on, the user gets an alert instead of the tree wizard.
        /// Otherwise the tree wizard opens in render mode, and its GoRender leads to
        /// CTreeWizard_GoRender and the download overlay.
        /// </summary>
        private void CContent_GoApply(object sender, EventArgs e)
        {

            ResetWizards();
            // Any wizard and blur left from an earlier step are cleared before the alert or the
            // wizard below adds its own.
            EffectsOff();

            if (Functions.GlobalSettings.AccuSeason)
            {
                // show information about things - close alert - or automation and CLOSE software
                InitAlert();
                cAlert.Header = "Automation";
                cAlert.Subheader = "Automation active";
                cAlert.Directions = "You have the AccuSeason dynamic automation enabled. Please disable this feature if you wish to install manually selected presets.";
                cAlert.ShowBetaCode = false;
                cAlert.ShowCancelButton = false;
                cAlert.ShowOKButton = true;
                cAlert.ShowSupportLink = false;
                cAlert.OKButtonText = "Close";
                cAlert.GoOK += CAlert_GoOKCloseAutomation;
            }
            else
            {

                // TREE WIZARD
                InitTreeWizard();
                // Render-mode wiring: GoRender installs, and GoCancel only closes the wizard. In
                // the first-use path, cancelling the same control exits the app instead.
                cTreeWizard.GoRender += CTreeWizard_GoRender;
                cTreeWizard.GoCancel += CTreeWizard_GoClose;
                // The button label matches the mode chosen on the next line: Install here, Next in
                // the first-use path.
                cTreeWizard.NextButtonText = "Install";
                cTreeWizard.EnableRenderer = true; // don't go to the next page - instead go directly to render

            }


        }

        // ********************* ALERTS *********************
        private void CAlert_GoOKCloseAutomation(object sender, EventArgs e)
        {
            // Only clears the overlay. The automation setting is left unchanged, so Apply keeps
            // showing this alert until automation is turned off elsewhere.
            ResetAlerts();
            EffectsOff();
        }

        private void CDownload_GoOk(object sender, EventArgs e)
        {
            // Closing the download overlay only clears overlays and blur. It changes no settings.
            ResetAlerts();
            EffectsOff();
        }

        // ********************* REGISTRATION *********************
        
        private void CRegister_GoRegister(object sender, EventArgs e)
        {
            // Registration succeeded, so first-use setup continues with the simulator wizard.
            ResetWizards();
            EffectsOff();
            InitSimWizard();
        }

        private void CRegister_GoCancel(object sender, EventArgs e)
        {
            // Cancelling registration exits the application.
            Close();
        }

        /// <summary>
        /// Registration failed. The validation alert is shown, and its OK reopens the registration
        /// control through CAlert_GoOKRegisterAgain.
        /// </summary>
        private void CRegister_GoError(object sender, EventArgs e)
        {
            ResetWizards();
            EffectsOff();
            // RE-REGISTER
            InitAlert();
            cAlert.ShowCancelButton = false;
            cAlert.ShowOKButton = true;
            cAlert.ShowSupportLink = true;
            cAlert.Header = "Validation";
            cAlert.Subheader = "Registration validation error!";
            cAlert.Directions = "We are unable to validate your registration with our servers. Please click OK to try again or contact our support team.";
            cAlert.GoClose += CAlert_GoClose;
            cAlert.GoOK += CAlert_GoOKRegisterAgain;
        }

        private void CAlert_GoOKRegisterAgain(object sender, EventArgs e)
        {
            // Same steps as CAlert_GoOKRegister, used by the alert opened after a registration
            // error.
            ResetAlerts();
            EffectsOff();
            InitRegister();
        }

        // ********************* SIMULATOR SETTINGS *********************
        private void CSimWizard_GoNext(object sender, EventArgs e)
        {
            
            // Second step of the first-use chain. The tree wizard opens in page mode: its Next
            // leads to the thank-you screen and its Cancel exits the app.
            ResetWizards();
            EffectsOff();

            InitTreeWizard();
            cTreeWizard.GoNext += CTreeWizard_GoNext;
            cTreeWizard.GoCancel += CTreeWizard_GoCancel;
            // Page-mode label, paired with the renderer switch on the next line.
            cTreeWizard.NextButtonText = "Next";
            cTreeWizard.EnableRenderer = false; // go to the next page of the wizard

        }

        private void CSimWizard_GoCancel(object sender, EventArgs e)
        {
            Close();
        }

        // ********************* APPLY PRESETS *********************
        private void CTreeWizard_GoRender(object sender, EventArgs e)
        {
            // Leaving the wizard also clears the blur before InitDownload applies its own.
            ResetWizards();
            EffectsOff();
            // With automation off, InitDownload passes this flag to Download.Load, so false
            // selects the non-manual mode.
            Functions.GlobalSettings.AccuManual = false; // apply seasonal tree preset
            InitDownload(); // install the seasonal preset
        }

        private void CTreeWizard_GoNext(object sender, EventArgs e)
        {
            // The tree wizard's Next in page mode leads only to the thank-you screen. Nothing is
            // installed at this step.
            ResetWizards();
            EffectsOff();
            InitThankYou();
        }

        private void CTreeWizard_GoCancel(object sender, EventArgs e)
        {
            Close();
        }

        private void CThankYou_GoStartNow(object sender, EventArgs e)
        {
            // Last first-use step. The profile is saved to the server database and locally, then
            // the overlays are cleared and the content check runs, which may show a new-content
            // alert.
            myProf = new Functions.Profile();
            myProf.SaveDatabaseProfile();
            myProf.SaveLocalProfile();
            ResetWizards();
            EffectsOff();
            CheckNewContentUpdates();
            
        }

        private void CThankYou_GoCancel(object sender, EventArgs e)
        {
            Close();
        }

        // ********************* SETTINGS *********************
        private void CSettings_GoUpdate(object sender, EventArgs e)
        {
            // Manual check from the settings view. Unlike startup, it also shows an alert when no
            // update exists.
            ProductUpdateCheck();
        }

        /// <summary>
        /// Restores files through Functions.Restore and shows one alert per returned status entry.
        /// The support link is added for entries flagged as errors. A null list is turned into an
        /// exception so the catch logs it, and no alert is shown in that case.
        /// </summary>
        private async void CSettings_GoRestore(object sender, EventArgs e)
        {

            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {

                List<Models._RestoreStatus> restoredata = new List<Models._RestoreStatus>();
                myRestore = new Functions.Restore();

                restoredata = await myRestore.RestoreFiles();

                if (restoredata != null)
                {

                    // Each entry calls InitAlert, so cAlert ends up pointing at the alert for the
                    // last entry.
                    foreach (var myrestore in restoredata)
                    {
                        // RESTORE SUCCESS ALERT
                        InitAlert();
                        cAlert.Subheader = myrestore.SubHeader;
                        cAlert.Directions = myrestore.Message;
                        cAlert.Header = "Restore";
                        cAlert.ShowBetaCode = false;
                        cAlert.ShowCancelButton = false;
                        cAlert.ShowOKButton = true;
                        cAlert.OKButtonText = "Ok";

                        if (myrestore.Error)
                        {
                            cAlert.ShowSupportLink = true;
                        }

                        // OK on a restore alert also rebuilds the enhanced panel when an enhanced
                        // install ran before it.
                        cAlert.GoOK += CAlert_GoOKRestore;

                    }

                }
                else
                {
                    throw new Exception();
                }
            }
            catch (Exception ex)
            {
                myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("MainWindow.xaml.cs", "CSettings_GoRestore", ex.ToString());
            }
            
        }

        /// <summary>
        /// Shared OK handler for restore and uninstall alerts. When bRanEnhanced is set, the flag
        /// is cleared and the enhanced panel is recreated and reloaded before the overlay is
        /// removed, so each install action triggers one rebuild.
        /// </summary>
        private async void CAlert_GoOKRestore(object sender, EventArgs e)
        {

            if(bRanEnhanced)
            {
                bRanEnhanced = false;
                ResetEnhanced();
                await InitEnhanced();
            }

            ResetAlerts();
            EffectsOff();

        }

        private void CAlert_GoOKRegister(object sender, EventArgs e)
        {

            // Removes the alert and its blur before InitRegister adds the registration control and
            // blurs again.
            ResetAlerts();
            EffectsOff();
            InitRegister();

        }

        private void CAlert_GoOKInstallUpdate(object sender, EventArgs e)
        {

            // Starts the download only when the beta code stored from the server equals the value
            // held by the alert. Non-beta updates go through the same comparison. On a mismatch
            // the alert stays open and shows an error.
            if (Functions.GlobalSettings.BetaCode == cAlert.BetaCode)
            {
                // The download URL is handed to Process.Start, and the app closes right after, so
                // nothing else runs on this path.
                Process.Start(Functions.GlobalSettings.DownloadUrl);
                Close();
            }
            else
            {
                cAlert.ErrorMessage = "Beta code doesn't match, please try again.";
            }

        }


        // ********************* ACCUSEASONS *********************
        private void CAccuSeasons_GoManual(object sender, EventArgs e)
        {
            // Manual AccuSeason mode. InitDownload passes AccuManual true to the download overlay
            // unless automation is on.
            ResetAlerts();
            EffectsOff();
            Functions.GlobalSettings.AccuManual = true;
            InitDownload();
        }

        private void CAccuSeasons_GoConfirm(object sender, EventArgs e)
        {

            // Builds the confirmation text with the scheduled hour from GlobalSettings.Hour.
            // GoClose on this alert undoes the setting, and GoOK creates the task.
            string sDir = "By enabling schedule automation you are authorizing Larkfield AccuSeason to create a scheduled task within Windows to run daily at " + Functions.GlobalSettings.Hour + " to install the latest seasonal preset into the flight sim.";
            sDir += Environment.NewLine;
            sDir += Environment.NewLine;
            sDir += "Click CANCEL to cancel this operation.";
            sDir += Environment.NewLine;
            sDir += "Click CONTINUE to schedule this task.";

            // LAUNCH ALERT - CONFIRM SCHEDULED TASK
            InitAlert();
            cAlert.ShowCancelButton = true;
            cAlert.ShowOKButton = true;
            cAlert.OKButtonText = "Ok";
            cAlert.ShowSupportLink = false;
            cAlert.Header = "AccuSeason Automation";
            cAlert.Subheader = "Enable scheduled automation";
            cAlert.Directions = sDir;
            cAlert.GoClose += CAlert_GoCancelScheduleTask;
            cAlert.GoOK += CAlert_GoOKScheduleTask;
        }

        /// <summary>
        /// Sets AccuSeason back to false and writes the settings back through SetSettings, so the
        /// stored value matches the declined automation.
        /// </summary>
        private void CAlert_GoCancelScheduleTask(object sender, EventArgs e)
        {
            ResetAlerts();
            EffectsOff();
            // restore previous setting
            Functions.GlobalSettings.AccuSeason = false;
            mySet = new Functions.Settings();
            mySet.SetSettings();
        }

        /// <summary>
        /// Creates the scheduled task, then runs the same non-manual download as the automated path
        /// once, right away.
        /// </summary>
        private void CAlert_GoOKScheduleTask(object sender, EventArgs e)
        {
            ResetAlerts();
            EffectsOff();
            mySchedule = new Functions.Schedule();
            mySchedule.ScheduleTask();
            // task scheduled - now run the automated install
            Functions.GlobalSettings.AccuManual = false;
            InitDownload();
        }

        private void CAccuSeasons_GoAutomated(object sender, EventArgs e)
        {
            // Same download as after scheduling, without creating a task.
            ResetAlerts();
            EffectsOff();
            Functions.GlobalSettings.AccuManual = false;
            InitDownload();
        }

        // ********************* CONTENT UPDATE *********************
        private void CAlert_GoOKNewContent(object sender, EventArgs e)
        {
            ResetAlerts();
            EffectsOff();
            // ContentInstall and ContentRefuse are always set to opposite values.
            // NewContentHandler and GetFileContent read them to report the choice to the server.
            Functions.GlobalSettings.ContentInstall = true;
            Functions.GlobalSettings.ContentRefuse = false;
            NewContentHandler();
        }

        private void CAlert_GoCancelNewContent(object sender, EventArgs e)
        {
            ResetAlerts();
            EffectsOff();
            // A refusal still goes through NewContentHandler, so the server is told about it. No
            // installer is shown because ContentInstall is false.
            Functions.GlobalSettings.ContentInstall = false;
            Functions.GlobalSettings.ContentRefuse = true;
            NewContentHandler();
        }

        // ********************* ENHANCED INSTALLER *********************
        private async void CInstaller_GoOk(object sender, EventArgs e)
        {

            // Same rebuild rule as CAlert_GoOKRestore. The installer's OK recreates the enhanced
            // panel after an enhanced install.
            if (bRanEnhanced)
            {
                bRanEnhanced = false;
                ResetEnhanced();
                await InitEnhanced();
            }

            ResetAlerts();
            EffectsOff();

        }

        /// <summary>
        /// Asks the server which content the user has installed for the current ContentId and
        /// stores the install folder it returns. If ContentRefuse is set, that folder under
        /// SimFolder is deleted and an uninstall alert is shown. Whenever the lookup succeeds and
        /// the refusal case has a folder name, NewContentHandler then reports to the server and
        /// opens the installer only when ContentInstall is set.
        /// </summary>
        private async void CEnhanced_GoInstall(object sender, EventArgs e)
        {
            try
            {

                // Set before any await, so the OK handler of whatever alert or installer follows
                // rebuilds the enhanced panel.
                bRanEnhanced = true;

                // CHECK TO SEE IF A FILE EXISTS
                contentlist = await GetUserInstalledFile();

                if (contentlist != null)
                {

                    // Written to GlobalSettings even when the steps below fail, so later readers
                    // see this folder name.
                    Functions.GlobalSettings.InstallFolder = contentlist.installfolder;

                    if (Functions.GlobalSettings.ContentRefuse)
                    {

                        if (!string.IsNullOrEmpty(contentlist.installfolder))
                        {

                            // Deletes the folder and everything in it: with SimFolder C:\Sim and
                            // install folder Pack, the path is C:\Sim\Pack. A missing folder is
                            // skipped, and the alert is still shown.
                            if (System.IO.Directory.Exists(Functions.GlobalSettings.SimFolder + "\\" + contentlist.installfolder))
                            {
                                System.IO.Directory.Delete(Functions.GlobalSettings.SimFolder + "\\" + contentlist.installfolder, true);
                            }

                            // ALERT USER
                            InitAlert();
                            cAlert.Header = "Uninstalled";
                            cAlert.Subheader = "Enhanced content removed";
                            cAlert.Directions = "Your enhanced content has been removed from the flight simulator.";
                            cAlert.ShowBetaCode = false;
                            cAlert.ShowCancelButton = false;
                            cAlert.ShowOKButton = true;
                            cAlert.OKButtonText = "Ok";
                            cAlert.GoOK += CAlert_GoOKRestore;

                            // Runs after the alert is added. With ContentInstall false this only
                            // sends the report, so the uninstall alert stays the only overlay.
                            NewContentHandler();

                        }
                        else
                        {
                            // A refusal with no install folder goes to the catch and is logged. No
                            // alert and no server report follow.
                            throw new Exception();
                        }

                    }
                    else
                    {

                        // Not a refusal, so the handler decides from ContentInstall whether the
                        // installer opens.
                        NewContentHandler();

                    }

                }
                else
                {
                    // A failed or unreadable lookup is logged the same way.
                    throw new Exception();
                }
            }
            catch (Exception ex)
            {
                myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("MainWindow.xaml.cs", "CEnhanced_GoInstall", ex.ToString());
            }
            
        }

        // ********************* SHARED ALERT TRIGGER *********************
        private void CAlert_GoClose(object sender, EventArgs e)
        {

            // Default close handler that InitAlert attaches to every alert.
            ResetAlerts();
            EffectsOff();

        }

        private void CAlert_GoOKClose(object sender, EventArgs e)
        {

            // Exits the whole application. The demo alert uses it for both OK and close.
            Close();

        }

        // ********************* HELP TIPS *********************
        private void CToolTip1_GoNext(object sender, EventArgs e)
        {
            // Each Next removes every tip before showing the next, so the previous tip is gone
            // when the next appears.
            ResetToolTips();
            InitToolTip2();
        }

        private void CToolTip1_GoClose(object sender, EventArgs e)
        {
            // Close on any tip ends the whole chain.
            ResetToolTips();
        }

        private void CToolTip2_GoNext(object sender, EventArgs e)
        {
            ResetToolTips();
            InitToolTip3();
        }

        private void CToolTip2_GoClose(object sender, EventArgs e)
        {
            ResetToolTips();
        }

        private void CToolTip3_GoClose(object sender, EventArgs e)
        {
            ResetToolTips();
        }

        private void CToolTip3_GoNext(object sender, EventArgs e)
        {
            ResetToolTips();
            InitToolTip4();
        }

        private void CToolTip4_GoNext(object sender, EventArgs e)
        {
            ResetToolTips();
            InitToolTip5();
        }

        private void CToolTip4_GoClose(object sender, EventArgs e)
        {
            ResetToolTips();
        }

        private void CToolTip5_GoClose(object sender, EventArgs e)
        {
            ResetToolTips();
        }

        private void CToolTip5_GoNext(object sender, EventArgs e)
        {
            ResetToolTips();
            InitToolTip6();
        }

        /// <summary>
        /// The last tip hides its Next button. If GoNext is still raised, it only closes the chain.
        /// </summary>
        private void CToolTip6_GoNext(object sender, EventArgs e)
        {
            ResetToolTips();
        }

        private void CToolTip6_GoClose(object sender, EventArgs e)
        {
            ResetToolTips();
        }

        // *********************************************************
        // ********************* PROCESSED STUFF *******************
        // *********************************************************

        private void DoNotUse()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {

                myDb = new Functions.Database();
                myDb.CreateInitialDataBase();


                // update all sqlite - only one time

                myDbAutumn = new Data.DataAutumnPresets();
                myDbAutumn.InsertAutumnPresetData();

                myDbSpring = new Data.DataSpringPresets();
                myDbSpring.InsertSpringPresetData();

                myDbSummer = new Data.DataSummerPresets();
                myDbSummer.InsertSummerPresetData();

                myDbWinter = new Data.DataWinterPresets();
                myDbWinter.InsertWinterPresetData();

            }
            catch (Exception ex)
            {
                myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("MainWindow.xaml.cs", "DoNotUse", ex.ToString());
            }
        }

        // ********************* NAV FOR INITIALIZING CONTROLS *********************

        private void InitTitleBar()
        {

            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {

                // Title bar buttons map to minimize, the help tips and closing the window.
                cTitlebar = new Controls.Titlebar
                {
                    Margin = new Thickness(0, 0, 0, 0)
                };

                cTitlebar.GoClose += CTitlebar_GoClose;
                cTitlebar.GoHelp += CTitlebar_GoHelp;
                cTitlebar.GoMin += CTitlebar_GoMin;

                titlebar.Children.Add(cTitlebar);

            }
            catch (Exception ex)
            {
                // Errors in building a panel are logged, and the rest of the caller's steps
                // continue with that panel missing.
                myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("MainWindow.xaml.cs", "InitTitleBar", ex.ToString());
            }
        }

        private void InitImageCarousel()
        {

            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {

                // Created with its data loaded before it is added to the carousel panel.
                cImageCarousel = new Controls.ImageCarousel
                {
                    Margin = new Thickness(0, 0, 0, 0)
                };

                cImageCarousel.LoadData();

                carousel.Children.Add(cImageCarousel);

            }
            catch (Exception ex)
            {
                myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("MainWindow.xaml.cs", "InitImageCarousel", ex.ToString());
            }
        }

        private void InitContent()
        {

            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {

                // GoApply links the content panel to CContent_GoApply, which either shows the
                // automation alert or opens the tree wizard in render mode.
                cContent = new Controls.Content
                {
                    Margin = new Thickness(0, 0, 0, 0)
                };

                cContent.GoApply += CContent_GoApply;
                cContent.LoadData();
                content.Children.Add(cContent);

            }
            catch (Exception ex)
            {
                myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("MainWindow.xaml.cs", "InitContent", ex.ToString());
            }
        }

        private void InitImageNavBar()
        {

            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {

                // The GoPreset handler reloads whatever content and carousel controls exist at
                // that moment, so it depends on InitContent and InitImageCarousel having run in
                // the same pass.
                cImageNavBar = new Controls.ImageNavBar
                {
                    Margin = new Thickness(0, 0, 0, 0)
                };

                cImageNavBar.GoPreset += CImageNavBar_GoPreset;
                cImageNavBar.LoadData();

                imgnavbar.Children.Add(cImageNavBar);

            }
            catch (Exception ex)
            {
                myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("MainWindow.xaml.cs", "InitImageNavBar", ex.ToString());
            }
        }

        private void InitNavBar()
        {

            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {

                // All seven nav events are wired here. The nav bar is created only at startup and
                // is not rebuilt by the nav handlers.
                cNavBar = new Controls.NavBar
                {
                    Margin = new Thickness(0, 0, 0, 0)
                };

                cNavBar.GoFall += CNavBar_GoFall;
                cNavBar.GoSettings += CNavBar_GoSettings;
                cNavBar.GoSpring += CNavBar_GoSpring;
                cNavBar.GoSummer += CNavBar_GoSummer;
                cNavBar.GoWinter += CNavBar_GoWinter;
                cNavBar.GoAccuSeasons += CNavBar_GoAccuSeasons;
                cNavBar.GoEnhanced += CNavBar_GoEnhanced;

                navbar.Children.Add(cNavBar);

            }
            catch (Exception ex)
            {
                myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("MainWindow.xaml.cs", "InitNavBar", ex.ToString());
            }
        }

        private void InitAccuSeasons()
        {

            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {

                cAccuSeasons = new Controls.AccuSeasons
                {
                    Margin = new Thickness(0, 0, 0, 0)
                };

                cAccuSeasons.GoAutomated += CAccuSeasons_GoAutomated;
                cAccuSeasons.GoManual += CAccuSeasons_GoManual;
                cAccuSeasons.GoConfirm += CAccuSeasons_GoConfirm;

                // Load runs after the three handlers are attached and before the control is added
                // to the settings panel.
                cAccuSeasons.Load();

                settings.Children.Add(cAccuSeasons);

            }
            catch (Exception ex)
            {
                myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("MainWindow.xaml.cs", "InitAccuSeasons", ex.ToString());
            }

        }

        private void InitSettings()
        {

            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {

                // Settings view. GoUpdate leads to the manual update check and GoRestore to the
                // file restore.
                cSettings = new Controls.Settings
                {
                    Margin = new Thickness(0, 0, 0, 0)
                };

                cSettings.GoUpdate += CSettings_GoUpdate;
                cSettings.GoRestore += CSettings_GoRestore;
                cSettings.LoadData();
                settings.Children.Add(cSettings);

            }
            catch (Exception ex)
            {
                myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("MainWindow.xaml.cs", "InitSettings", ex.ToString());
            }

        }

        // ********************* WIZARDS CONTROLS *********************
        private void InitRegister()
        {

            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {

                // Wizard controls go into the wizard panel and blur the main panels behind them.
                // ResetWizards and EffectsOff undo both.
                cRegister = new Controls.Register
                {
                    Margin = new Thickness(0, 0, 0, 0)
                };

                cRegister.GoCancel += CRegister_GoCancel;
                cRegister.GoRegister += CRegister_GoRegister;
                cRegister.GoError += CRegister_GoError;

                // Data is loaded after the three handlers are attached and before the control is
                // shown.
                cRegister.LoadData();

                wizard.Children.Add(cRegister);

                // apply blur
                EffectsOn();

            }
            catch (Exception ex)
            {
                myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("MainWindow.xaml.cs", "InitRegister", ex.ToString());
            }
        }

        private void InitSimWizard()
        {

            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {

                // Cancel exits the app, and Next continues to the tree wizard in page mode.
                cSimWizard = new Controls.SimWizard
                {
                    Margin = new Thickness(0, 0, 0, 0)
                };

                cSimWizard.GoCancel += CSimWizard_GoCancel;
                cSimWizard.GoNext += CSimWizard_GoNext;
                cSimWizard.LoadData();

                wizard.Children.Add(cSimWizard);

                // apply blur
                EffectsOn();

            }
            catch (Exception ex)
            {
                myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("MainWindow.xaml.cs", "InitSimWizard", ex.ToString());
            }
        }

        /// <summary>
        /// Tree wizard events and mode are wired by the callers, because the same control serves
        /// both the first-use chain and the apply-preset path with different handlers.
        /// </summary>
        private void InitTreeWizard()
        {

            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {

                cTreeWizard = new Controls.TreeWizard
                {
                    Margin = new Thickness(0, 0, 0, 0)
                };

                cTreeWizard.LoadData();

                wizard.Children.Add(cTreeWizard);

                // apply blur
                EffectsOn();
            }
            catch (Exception ex)
            {
                myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("MainWindow.xaml.cs", "InitTreeWizard", ex.ToString());
            }
        }

        private void InitThankYou()
        {

            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {

                // Only two events: StartNow saves the profile and checks for content, and Cancel
                // exits the app.
                cThankYou = new Controls.ThankYou
                {
                    Margin = new Thickness(0, 0, 0, 0)
                };

                cThankYou.GoCancel += CThankYou_GoCancel;
                cThankYou.GoStartNow += CThankYou_GoStartNow;

                wizard.Children.Add(cThankYou);

                // apply blur
                EffectsOn();

            }
            catch (Exception ex)
            {
                myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("MainWindow.xaml.cs", "InitThankYou", ex.ToString());
            }
        }

        // ********************* ALERT CONTROLS *********************
        private void InitDownload()
        {

            // Download overlay in the alert panel. Unlike the Init methods above, this one has no
            // try block, so an error here reaches the caller.
            cDownload = new Controls.Download
            {
                Margin = new Thickness(0, 0, 0, 0)
            };

            cDownload.GoOk += CDownload_GoOk;

            if (Functions.GlobalSettings.AccuSeason)
            {
                cDownload.Load(false); // don't know what manual mode is if automation is on
            }
            else
            {
                // With automation off, the flag set by whichever handler opened the download
                // decides the mode: true from the manual AccuSeasons choice, false from the
                // others.
                cDownload.Load(Functions.GlobalSettings.AccuManual);
            }

            alert.Children.Add(cDownload);

            // apply blur
            EffectsOn();
        }

        private void InitInstaller()
        {

            // Installer overlay. NewContentHandler supplies its file list through Load right after
            // this call.
            cInstaller = new Controls.Installer
            {
                Margin = new Thickness(0, 0, 0, 0)
            };

            cInstaller.GoOk += CInstaller_GoOk;

            alert.Children.Add(cInstaller);

            // apply blur
            EffectsOn();

        }

        /// <summary>
        /// Adds the enhanced control to its panel before awaiting Load, so it is on screen while
        /// loading. The result is always true, and callers only await it.
        /// </summary>
        private async Task<Boolean> InitEnhanced()
        {

            cEnhanced = new Controls.Enhanced
            {
                Margin = new Thickness(0, 0, 0, 0)
            };

            cEnhanced.GoInstall += CEnhanced_GoInstall;
            enhance.Children.Add(cEnhanced);
            await cEnhanced.Load();

            return true;

        }

        // ********************* HELP CONTROLS *********************
        private void InitToolTip1()
        {

            // Every tip sets its caret and Next visibility itself. Only the last tip hides Next.
            cToolTip1 = new Controls.ToolTip
            {
                Margin = new Thickness(0, 0, 0, 0)
            };

            cToolTip1.GoClose += CToolTip1_GoClose;
            cToolTip1.GoNext += CToolTip1_GoNext;

            cToolTip1.Title = "Navigation";
            cToolTip1.Message = "Use this bar to navigate between different seasons.";
            cToolTip1.ShowBottomLeftCarot = true;
            cToolTip1.ShowBottomRightCarot = false;
            cToolTip1.ShowTopCarot = false;
            cToolTip1.ShowNext = true;

            tooltip1.Children.Add(cToolTip1);

        }

        private void InitToolTip2()
        {

            cToolTip2 = new Controls.ToolTip
            {
                Margin = new Thickness(0, 0, 0, 0)
            };

            cToolTip2.Title = "Settings";
            cToolTip2.Message = "Click this button to modify key settings to change your experience as well as general settings.";
            cToolTip2.ShowBottomLeftCarot = false;
            cToolTip2.ShowBottomRightCarot = true;
            cToolTip2.ShowTopCarot = false;
            cToolTip2.ShowNext = true;

            cToolTip2.GoClose += CToolTip2_GoClose;
            cToolTip2.GoNext += CToolTip2_GoNext;

            tooltip2.Children.Add(cToolTip2);

        }

        private void InitToolTip3()
        {

            cToolTip3 = new Controls.ToolTip
            {
                Margin = new Thickness(0, 0, 0, 0)
            };

            cToolTip3.Title = "Automate AccuSeason";
            cToolTip3.Message = "Automated Dynamic Seasons provides an accurate representation of foliage as it changes throughout the year. This is done automatically and based on the current date and requires no user interaction.";
            cToolTip3.ShowBottomLeftCarot = false;
            cToolTip3.ShowBottomRightCarot = true;
            cToolTip3.ShowTopCarot = false;
            cToolTip3.ShowNext = true;

            cToolTip3.GoNext += CToolTip3_GoNext;
            cToolTip3.GoClose += CToolTip3_GoClose;

            tooltip3.Children.Add(cToolTip3);

        }

        private void InitToolTip4()
        {

            cToolTip4 = new Controls.ToolTip
            {
                Margin = new Thickness(0, 0, 0, 0)
            };

            cToolTip4.Title = "Preset Selection";
            cToolTip4.Message = "Select the various presets here within each season, and if applicable, click the left/right arrows to navigate to next/previous banks.";
            cToolTip4.ShowBottomLeftCarot = false;
            cToolTip4.ShowBottomRightCarot = true;
            cToolTip4.ShowTopCarot = false;
            cToolTip4.ShowNext = true;

            cToolTip4.GoClose += CToolTip4_GoClose;
            cToolTip4.GoNext += CToolTip4_GoNext;

            tooltip4.Children.Add(cToolTip4);

        }

        private void InitToolTip5()
        {

            cToolTip5 = new Controls.ToolTip
            {
                Margin = new Thickness(0, 0, 0, 0)
            };

            cToolTip5.Title = "Landscape Biome";
            cToolTip5.Message = "Click the numbers to page through different screenshots representing the selected landscape biome.";
            cToolTip5.ShowBottomLeftCarot = true;
            cToolTip5.ShowBottomRightCarot = false;
            cToolTip5.ShowTopCarot = false;
            cToolTip5.ShowNext = true;

            cToolTip5.GoNext += CToolTip5_GoNext;
            cToolTip5.GoClose += CToolTip5_GoClose;

            tooltip5.Children.Add(cToolTip5);

        }

        private void InitToolTip6()
        {

            cToolTip6 = new Controls.ToolTip
            {
                Margin = new Thickness(0, 0, 0, 0)
            };

            cToolTip6.Title = "Apply Experience";
            cToolTip6.Message = "Click the Apply to Sim button to apply your preset to the simulator.";
            cToolTip6.ShowBottomLeftCarot = false;
            cToolTip6.ShowBottomRightCarot = true;
            cToolTip6.ShowTopCarot = false;
            cToolTip6.ShowNext = false;

            cToolTip6.GoClose += CToolTip6_GoClose;
            cToolTip6.GoNext += CToolTip6_GoNext;

            tooltip6.Children.Add(cToolTip6);

        }

        private void InitAlert()
        {

            // Every alert gets a new control with CAlert_GoClose already attached to GoClose. Load
            // runs here, before callers set text, buttons and further handlers on the returned
            // cAlert.
            cAlert = new Controls.Alert
            {
                Margin = new Thickness(0, 0, 0, 0)
            };

            cAlert.GoClose += CAlert_GoClose;
            cAlert.Load();
            alert.Children.Add(cAlert);

            // apply blur
            EffectsOn();
        }

        // ********************* AREA RESETS *********************
        private void ResetToolTips()
        {

            // Each removal has its own try block, so a failure on one panel does not skip the
            // others. Errors are swallowed.
            try { tooltip1.Children.Remove(cToolTip1); }
            catch { }

            try { tooltip2.Children.Remove(cToolTip2); }
            catch { }

            try { tooltip3.Children.Remove(cToolTip3); }
            catch { }

            try { tooltip4.Children.Remove(cToolTip4); }
            catch { }

            try { tooltip5.Children.Remove(cToolTip5); }
            catch { }

            try { tooltip6.Children.Remove(cToolTip6); }
            catch { }

        }

        private void ResetWindows()
        {

            // Only startup calls this, for the title bar and the nav bar.
            try { titlebar.Children.Remove(cTitlebar); }
            catch { }

            try { navbar.Children.Remove(cNavBar); }
            catch { }

        }

        private void ResetImageNavBar()
        {
            try { imgnavbar.Children.Remove(cImageNavBar); }
            catch { }
        }

        private void ResetCarousels()
        {
            try { carousel.Children.Remove(cImageCarousel); }
            catch { }
        }

        private void ResetContent()
        {
            try { content.Children.Remove(cContent); }
            catch { }
        }

        private void ResetSettings()
        {
            // Both views that can occupy the settings panel are removed.
            try { settings.Children.Remove(cSettings); }
            catch { }

            try { settings.Children.Remove(cAccuSeasons); }
            catch { }

        }

        private void ResetEnhanced()
        {
            try { enhance.Children.Remove(cEnhanced); }
            catch { }
        }

        private void ResetWizards()
        {

            // Removes all four wizard controls at once, whichever one is showing.
            try { wizard.Children.Remove(cRegister); } catch { }
            try { wizard.Children.Remove(cSimWizard); } catch { }
            try { wizard.Children.Remove(cTreeWizard); } catch { }
            try { wizard.Children.Remove(cThankYou); } catch { }


        }

        private void ResetAlerts()
        {

            // The alert, download and installer overlays share the alert panel and are cleared
            // together.
            try { alert.Children.Remove(cAlert); } catch { }
            try { alert.Children.Remove(cDownload); } catch { }
            try { alert.Children.Remove(cInstaller); } catch { }

        }

        // ********************* FOLDER FUNCTION *********************
        private string GetFolder()
        {
            myFolder = new Functions.Folder();
            return myFolder.GetFolder();
        }

        // ********************* EFFECTS FUNCTION *********************
        private void EffectsOn()
        {
            // Blurs the seven main panels. The wizard, alert and tooltip panels are left out, so
            // the overlay stays sharp above the blurred view.
            myEff = new Functions.Effects();
            myEff.BlurBackgroundOn(titlebar);
            myEff.BlurBackgroundOn(carousel);
            myEff.BlurBackgroundOn(content);
            myEff.BlurBackgroundOn(imgnavbar);
            myEff.BlurBackgroundOn(navbar);
            myEff.BlurBackgroundOn(settings);
            myEff.BlurBackgroundOn(enhance);

        }

        private void EffectsOff()
        {
            // Clears the blur on the same seven panels. Each overlay handler calls this after
            // removing its control.
            myEff = new Functions.Effects();
            myEff.BlurBackgroundOff(titlebar);
            myEff.BlurBackgroundOff(carousel);
            myEff.BlurBackgroundOff(content);
            myEff.BlurBackgroundOff(imgnavbar);
            myEff.BlurBackgroundOff(navbar);
            myEff.BlurBackgroundOff(settings);
            myEff.BlurBackgroundOff(enhance);
        }

        // ********************* REMOTE FUNCTIONS *********************

        private async void ProductUpdateCheck()
        {

            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {

                Models._ProductUpdate myprod = new Models._ProductUpdate();
                myprod = await CheckProductUpdate();

                // Same availability rule as at startup: a non-empty build number that differs from
                // the hard-coded one.
                if (myprod.CurrentBuildNum != "6.1.2023.0322" && myprod.CurrentBuildNum != "")
                {
                    Functions.GlobalSettings.Beta = myprod.Beta;
                    Functions.GlobalSettings.BetaCode = myprod.BetaCode;
                    Functions.GlobalSettings.DownloadUrl = myprod.DownloadUrl;
                    Functions.GlobalSettings.UpdateAvailable = true;
                }
                else
                {
                    Functions.GlobalSettings.UpdateAvailable = false;
                }

                if (Functions.GlobalSettings.UpdateAvailable)
                {
                    // LAUNCH ALERT - UPDATE AVAILABLE
                    InitAlert();

                    if (Functions.GlobalSettings.Beta == "1")
                    {
                        cAlert.ShowBetaCode = true;
                    }
                    else
                    {
                        cAlert.ShowBetaCode = false;
                    }

                    cAlert.ShowCancelButton = true;
                    cAlert.ShowOKButton = true;
                    cAlert.OKButtonText = "Download";
                    cAlert.ShowSupportLink = false;
                    cAlert.Header = "Product Update";
                    cAlert.Subheader = "New product update available";
                    cAlert.Directions = "There is a new update for this product. Please click the DOWNLOAD button to download and install the latest update.";
                    // Same alert text and handlers as the startup update alert.
                    cAlert.GoCancel += CAlert_GoClose;
                    cAlert.GoOK += CAlert_GoOKInstallUpdate;
                }
                else
                {
                    // LAUNCH ALERT - NO UPDATE AVAILABLE
                    InitAlert();
                    cAlert.ShowBetaCode = false;
                    cAlert.ShowCancelButton = false;
                    cAlert.ShowOKButton = true;
                    cAlert.OKButtonText = "Ok";
                    cAlert.ShowSupportLink = false;
                    cAlert.Header = "Product Update";
                    cAlert.Subheader = "Product is current!";
                    cAlert.Directions = "There are no new updates to this product. Click the OK button to continue.";
                    // OK only dismisses the up-to-date alert.
                    cAlert.GoOK += CAlert_GoClose;
                    
                }
            }
            catch(Exception ex)
            {
                myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("MainWindow.xaml.cs", "ProductUpdateCheck", ex.ToString());
            }

        }

        /// <summary>
        /// Asks the server for new content. Only a reply with valid set opens an alert; otherwise
        /// nothing is shown. The content id, name, description and install folder are copied into
        /// GlobalSettings, where GetFileContent and GetUserInstalledFile later read the id.
        /// </summary>
        private async void CheckNewContentUpdates()
        {

            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {

                // get information from server
                Models._ContentUpdates data = new Models._ContentUpdates();
                data = await CheckNewContent();

                if (data.valid)
                {

                    // The description gets a trailing line break before it becomes the alert text.
                    string sDir = data.contentdesc;
                    sDir += Environment.NewLine;
                    Functions.GlobalSettings.InstallFolder = data.installfolder;
                    Functions.GlobalSettings.ContentId = data.contentid;
                    Functions.GlobalSettings.ContentName = data.contentname;
                    Functions.GlobalSettings.ContentDesc = data.contentdesc;

                    // set alert
                    InitAlert();
                    cAlert.ShowBetaCode = false;
                    cAlert.ShowCancelButton = true;
                    cAlert.ShowOKButton = true;
                    cAlert.ShowSubTitle = true;
                    cAlert.CancelButtonText = "Ignore";
                    cAlert.OKButtonText = "Install";
                    cAlert.Header = "New Content Update";
                    cAlert.Subheader = data.contentname;
                    cAlert.SubTitle = "New content is available to download and install.";
                    cAlert.Directions = sDir;
                    // GoClose reports a refusal through CAlert_GoCancelNewContent, and GoOK
                    // reports an install through CAlert_GoOKNewContent. Both then call
                    // NewContentHandler.
                    cAlert.GoClose += CAlert_GoCancelNewContent;
                    cAlert.GoOK += CAlert_GoOKNewContent;

                }

            }
            catch(Exception ex)
            {
                myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("MainWindow.xaml.cs", "CheckNewContentUpdates", ex.ToString());
            }


        }

        /// <summary>
        /// Sends the user's install or refuse choice to the server through GetFileContent. Only
        /// when ContentInstall is true does it open the installer with the returned file list. A
        /// null list is logged through the catch, and a refusal with a non-null list ends without
        /// any overlay.
        /// </summary>
        private async void NewContentHandler()
        {

            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {

                contentdata = await GetFileContent();

                if (contentdata != null)
                {

                    if (Functions.GlobalSettings.ContentInstall)
                    {
                        // show the installer
                        InitInstaller();
                        cInstaller.Load(contentdata);
                    }

                   
                }
                else
                {
                    throw new Exception();
                }

            }
            catch (Exception ex)
            {
                myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("MainWindow.xaml.cs", "NewContentHandler", ex.ToString());
            }


        }

        // ********************* WEB FUNCTIONS ****************************
        private static async Task<Models._UserProfile> ValidateServerProfile()
        {

            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                // Looks up the user by the server id and serial key held in GlobalSettings.
                string sWebUrl = "http://seasonservices.example/webapi/api/userprofile?prodid=30&userid=" + Functions.GlobalSettings.ServerId + "&key=" + Functions.GlobalSettings.SerialKey;
                // GetStringAsync throws on a non-success status code, so a reply such as 404 lands
                // in the catch and yields null, along with network and JSON failures.
                var results = await client.GetStringAsync(sWebUrl);

                if (results != null)
                {
                    userdata = JsonConvert.DeserializeObject<Models._UserProfile>(results);
                }

            }
            catch
            {
                // Any failure returns null, which CloseSplash treats the same as an unregistered
                // user.
                userdata = null;
            }

            return userdata;

        }

        private static async Task<Models._ProductUpdate> CheckProductUpdate()
        {

            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                // Sends the hard-coded build number. The callers compare the returned
                // CurrentBuildNum against the same value.
                string sWebUrl = "http://seasonservices.example/webapi/api/productupdate?prodid=30&buildnum=6.1.2023.0322";
                var results = await client.GetStringAsync(sWebUrl);

                if (results != null)
                {
                    produpdate = JsonConvert.DeserializeObject<Models._ProductUpdate>(results);
                }

            }
            catch
            {
                produpdate = null;
            }

            return produpdate;

        }

        private static async Task<Models._DemoVersion> CheckDemoVersion()
        {

            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                string sWebUrl = "http://seasonservices.example/webapi/api/demo?prodid=30&buildnum=6.1.2023.0322";
                var results = await client.GetStringAsync(sWebUrl);

                if (results != null)
                {
                    // The static demo field is written here and assigned again by CloseSplash from
                    // the return value.
                    demo = JsonConvert.DeserializeObject<Models._DemoVersion>(results);
                }

            }
            catch
            {
                demo = null;
            }

            return demo;

        }

        private static async Task<Models._ContentUpdates> CheckNewContent()
        {

            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                // The serial key and server id are escaped, and a null value becomes an empty
                // string, so a missing value still yields a well-formed query.
                string sWebUrl = "https://seasonservices.example/webapi/api/accuseason?prodkey=" + Uri.EscapeDataString(Functions.GlobalSettings.SerialKey ?? "") + "&userid=" + Uri.EscapeDataString(Functions.GlobalSettings.ServerId ?? "");
                var results = await client.GetStringAsync(sWebUrl);

                if (results != null)
                {
                    newcontent = JsonConvert.DeserializeObject<Models._ContentUpdates>(results);
                }

            }
            catch
            {
                newcontent = null;
            }

            return newcontent;

        }

        private static async Task<List<Models._ContentFiles>> GetFileContent()
        {

            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                
                // Encodes the choice as opposite flags: ContentInstall true gives installed=1 and
                // refuseinstall=0, and false gives installed=0 and refuseinstall=1.
                string sInstall = "";
                string sRefuse = "";

                if (Functions.GlobalSettings.ContentInstall)
                {
                    sInstall = "1";
                    sRefuse = "0";
                }
                else
                {
                    sInstall = "0";
                    sRefuse = "1";
                }

                // Same base query as CheckNewContent, plus the content id and both flags.
                string sWebUrl = "https://seasonservices.example/webapi/api/accuseason?prodkey=" + Uri.EscapeDataString(Functions.GlobalSettings.SerialKey ?? "") + "&userid=" + Uri.EscapeDataString(Functions.GlobalSettings.ServerId ?? "") + "&contentid=" + Functions.GlobalSettings.ContentId + "&refuseinstall=" + sRefuse + "&installed=" + sInstall;
                var results = await client.GetStringAsync(sWebUrl);


                if (results != null)
                {
                    // Stored in the static field that NewContentHandler also assigns from the
                    // return value.
                    contentdata = JsonConvert.DeserializeObject<List<Models._ContentFiles>>(results);
                }

            }
            catch
            {
                contentdata = null;
            }

            return contentdata;

        }

        private static async Task<Models._ContentList> GetUserInstalledFile()
        {

            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                // Same query as CheckNewContent with the content id added. The reply supplies the
                // install folder that CEnhanced_GoInstall uses.
                string sWebUrl = "https://seasonservices.example/webapi/api/accuseason?prodkey=" + Uri.EscapeDataString(Functions.GlobalSettings.SerialKey ?? "") + "&userid=" + Uri.EscapeDataString(Functions.GlobalSettings.ServerId ?? "") + "&contentid=" + Functions.GlobalSettings.ContentId;
                var results = await client.GetStringAsync(sWebUrl);

                if (results != null)
                {
                    contentlist = JsonConvert.DeserializeObject<Models._ContentList>(results);
                }

            }
            catch
            {
                // A null result makes CEnhanced_GoInstall throw into its catch and log the
                // failure.
                contentlist = null;
            }

            return contentlist;

        }
    }
}
