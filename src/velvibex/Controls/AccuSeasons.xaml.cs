/*
 * Lets the user choose between an automatic season mode and a manual choice of a month and week
 * preset, with the presets read as JSON from a web API. Ticking or clearing chkAutoAccuSeason
 * writes GlobalSettings.AccuSeason, redraws the panel through Load and saves the settings.
 * Switching the mode on also stores the chosen hour and raises GoConfirm, and switching it off
 * deletes the scheduled task. In manual mode Load fills cboSeason with months, choosing a month
 * fetches its weeks into up to five buttons, and clicking a button stores that week's folder in
 * GlobalSettings.AccuDay and raises GoManual. A location fix from lWatcher stores the coordinates
 * and raises GoAutomated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Device.Location;
using System.Threading;
using System.Globalization;
using velvibex.Functions;
using velvibex.Models;
using Microsoft.Win32;

namespace velvibex.Controls
{
    /// <summary>
    /// Interaction logic for AccuSeasons.xaml
    /// </summary>
    public partial class AccuSeasons : UserControl
    {
        /// <summary>
        /// Static, so every instance shares it and reuses it for each request to the preset
        /// service.
        /// </summary>
        private static HttpClient client = new HttpClient();
        /// <summary>
        /// Holds the last month list fetched by GetMonths. It is static, so all instances share it,
        /// and it is set to null when a fetch fails.
        /// </summary>
        private static List<_Seasons> months = new List<_Seasons>();
        /// <summary>
        /// Holds the last week list fetched by GetWeeks for one month, with the same sharing and
        /// null-on-failure rule as months.
        /// </summary>
        private static List<_Seasons> weeks = new List<_Seasons>();
        /// <summary>
        /// Location source. LWatcher_StatusChanged reads its position and stops it once a known
        /// location arrives.
        /// </summary>
        private GeoCoordinateWatcher lWatcher = null;
        /// <summary>
        /// Position of the week item being placed while cboSeason_SelectionChanged walks the week
        /// list. It is reset to zero at the start of each selection.
        /// </summary>
        private int iCount;
        /// <summary>
        /// Folder value behind each week button, read by the matching cmdWkN_Click handler. Hiding
        /// the buttons does not clear these values.
        /// </summary>
        private string sWk1;
        private string sWk2;
        private string sWk3;
        private string sWk4;
        private string sWk5;

        /// <summary>
        /// A new helper object is created each time one is used; these fields only hold the latest
        /// one.
        /// </summary>
        private Functions.Folder myFolder;
        private Functions.ErrorHandling myErr;
        private Functions.Settings mySet;
        private Functions.Schedule mySchedule;

        /// <summary>
        /// GoConfirm fires when automatic mode is switched on, GoAutomated after a location fix,
        /// and GoManual after a week button is chosen.
        /// </summary>
        public event EventHandler GoConfirm;
        public event EventHandler GoAutomated;
        public event EventHandler GoManual;

        public AccuSeasons()
        {
            InitializeComponent();

            // chkAutoAccuSeason_Click reads cboHour.SelectedItem, so the hour list must exist
            // first. LoadHours selects index 0, so that item is not null unless the selection is
            // later cleared.
            LoadHours();
        }

        private void chkAutoAccuSeason_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so comparing it with true treats both false and null
            // as unticked.
            if (chkAutoAccuSeason.IsChecked == true)
            { 
                GlobalSettings.AccuSeason = true;
                // Load runs after the flag changes, so it greys out or enables the manual controls
                // in the same step.
                Load();
                SaveSettings();
                // Stores the hour text as picked in cboHour, such as "3 PM".
                GlobalSettings.Hour = cboHour.SelectedItem.ToString();
                OnGoConfirm(e);
            }
            else
            {
                GlobalSettings.AccuSeason = false;
                Load();
                SaveSettings();

                // Leaving automatic mode also deletes the scheduled task through Schedule.
                mySchedule = new Schedule();
                mySchedule.DeleteScheduleTask();
            }
        }

        private void LWatcher_StatusChanged(object sender, GeoPositionStatusChangedEventArgs e)
        {
            // Only the Ready status is handled. A Ready report with an unknown location does
            // nothing, and the watcher keeps running for a later report.
            if (e.Status == GeoPositionStatus.Ready)
            {

                // Check to see if we have a valid fix or not
                if (lWatcher.Position.Location.IsUnknown)
                {
                }
                else
                {
                    // The coordinates are kept as strings in GlobalSettings and saved before the
                    // watcher is stopped.
                    GlobalSettings.Latitude = lWatcher.Position.Location.Latitude.ToString();
                    GlobalSettings.Longitude = lWatcher.Position.Location.Longitude.ToString();
                    SaveSettings();
                    // Stopping here means the fix is taken once and later position changes are not
                    // handled.
                    lWatcher.Stop();

                    OnGoAutomated(e);
                }
            }
        }

        private async void cboSeason_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Sets en-US formatting on the UI thread so that values converted to text here use one
            // fixed format whatever the system culture is.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                // State is cleared before the null check, so an emptied selection leaves all five
                // week buttons hidden.
                iCount = 0;
                ResetButtons();

                // SelectedItem is null when nothing is chosen, for example while the list is
                // empty.
                if (cboSeason.SelectedItem == null)
                {
                    return;
                }

                var myweeks = new List<_Seasons>();
                // Fetches the weeks for the chosen month text. A null result means the request or
                // the JSON parse failed, and the buttons stay hidden.
                myweeks = await GetWeeks(cboSeason.SelectedItem.ToString());
                if (myweeks != null)
                {
                    foreach (_Seasons item in myweeks)
                    {
                        // Items 0 to 3 go to buttons 1 to 4, and every later item falls into
                        // default and reuses button 5. With six weeks, item 4 is written to button
                        // 5 first and then replaced by item 5. GlobalSettings.AccuMonth ends up
                        // holding the season of the last item placed.
                        switch (iCount)
                        {
                            case 0:
                                ShowButtons(cmdWk1, item.button, true);
                                sWk1 = item.folder.ToString();
                                GlobalSettings.AccuMonth = item.season.ToString();
                                break;
                            case 1:
                                ShowButtons(cmdWk2, item.button, true);
                                sWk2 = item.folder.ToString();
                                GlobalSettings.AccuMonth = item.season.ToString();
                                break;
                            case 2:
                                ShowButtons(cmdWk3, item.button, true);
                                sWk3 = item.folder.ToString();
                                GlobalSettings.AccuMonth = item.season.ToString();
                                break;
                            case 3:
                                ShowButtons(cmdWk4, item.button, true);
                                sWk4 = item.folder.ToString();
                                GlobalSettings.AccuMonth = item.season.ToString();
                                break;
                            default:
                                if (myweeks.Count() > 4)
                                {
                                    ShowButtons(cmdWk5, item.button, true);
                                    sWk5 = item.folder.ToString();
                                    GlobalSettings.AccuMonth = item.season.ToString();
                                }
                                else
                                { 
                                    ShowButtons(cmdWk5, "", false);
                                }
                                break;
                        }
                        iCount = iCount + 1;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are reported through ErrorHandling instead of propagating, because an
                // async void handler has no caller to catch them.
                myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("AccuSeasons.xaml.cs", "cboSeason_SelectionChanged", ex.ToString());
            }
        }

        /// <summary>
        /// Each week button copies its stored folder into GlobalSettings.AccuDay before GoManual
        /// fires, so handlers of GoManual can read the choice.
        /// </summary>
        private void cmdWk1_Click(object sender, RoutedEventArgs e)
        {
            GlobalSettings.AccuDay = sWk1;
            OnGoManual(e);
        }

        private void cmdWk2_Click(object sender, RoutedEventArgs e)
        {
            GlobalSettings.AccuDay = sWk2;
            OnGoManual(e);
        }

        private void cmdWk3_Click(object sender, RoutedEventArgs e)
        {
            GlobalSettings.AccuDay = sWk3;
            OnGoManual(e);
        }

        private void cmdWk4_Click(object sender, RoutedEventArgs e)
        {
            GlobalSettings.AccuDay = sWk4;
            OnGoManual(e);
        }

        private void cmdWk5_Click(object sender, RoutedEventArgs e)
        {
            GlobalSettings.AccuDay = sWk5;
            OnGoManual(e);
        }

        /// <summary>
        /// Sets the panel to match GlobalSettings.AccuSeason. Automatic mode dims and disables the
        /// manual labels and cboSeason, while manual mode enables them and fetches the month list.
        /// The week buttons are hidden in both cases.
        /// </summary>
        public void Load()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                ResetButtons();
                if (GlobalSettings.AccuSeason == true)
                {
                    // Disable the manual settings
                    EnableManualSeasons(lblManualAccuSeasons, false);
                    EnableManualSeasons(lblAccuSeasonManualStep1, false);
                    EnableManualSeasons(lblAccuSeasonManualStep2, false);
                    EnableManualSeasons(cboSeason, false);
                    // Setting IsChecked in code does not raise Click, so this does not loop back
                    // into chkAutoAccuSeason_Click.
                    chkAutoAccuSeason.IsChecked = true;
                }
                else
                {
                    EnableManualSeasons(lblManualAccuSeasons, true);
                    EnableManualSeasons(lblAccuSeasonManualStep1, true);
                    EnableManualSeasons(lblAccuSeasonManualStep2, true);
                    EnableManualSeasons(cboSeason, true);
                    chkAutoAccuSeason.IsChecked = false;
                    // LoadMonths is async void, so Load returns before the months arrive, and any
                    // error is handled inside LoadMonths.
                    LoadMonths();
                }
            }
            catch (Exception ex)
            {
                myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("AccuSeaons.xaml.cs", "Load()", ex.ToString());
            }
        }

        /// <summary>
        /// Raise an event
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnGoAutomated(EventArgs e)
        {
            // Copy to a temporary variable to be thread-safe.
            EventHandler GoHandler = GoAutomated;
            if (GoHandler != null)
                GoHandler(this, e);
        }

        /// <summary>
        /// Raise an event
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnGoManual(EventArgs e)
        {
            // Copy to a temporary variable to be thread-safe.
            EventHandler GoHandler = GoManual;
            if (GoHandler != null)
                GoHandler(this, e);
        }

        /// <summary>
        /// Raise an event
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnGoConfirm(EventArgs e)
        {
            // Copy to a temporary variable to be thread-safe.
            EventHandler GoHandler = GoConfirm;
            if (GoHandler != null)
                GoHandler(this, e);
        }

        private string GetFolder()
        {
            myFolder = new Functions.Folder();
            return myFolder.GetFolder();
        }

        /// <summary>
        /// Calls SetSettings on a new Functions.Settings instance. Failures are reported through
        /// ErrorHandling and not thrown, so callers carry on.
        /// </summary>
        private void SaveSettings()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                mySet = new Functions.Settings();
                mySet.SetSettings();
            }
            catch (Exception ex)
            {
                myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("AccuSeaons.xaml.cs", "SaveSettings()", ex.ToString());
            }
        }

        /// <summary>
        /// Hides all five week buttons and clears their labels before a new week list is shown.
        /// </summary>
        private void ResetButtons()
        {
            ShowButtons(cmdWk1, "", false);
            ShowButtons(cmdWk2, "", false);
            ShowButtons(cmdWk3, "", false);
            ShowButtons(cmdWk4, "", false);
            ShowButtons(cmdWk5, "", false);
        }


        /// <summary>
        /// A disabled control is also dimmed to a quarter of its opacity, so the inactive manual
        /// section looks set apart.
        /// </summary>
        private void EnableManualSeasons(Control cObject, bool bEnabled)
        {
            cObject.IsEnabled = bEnabled;
            if (bEnabled == false)
            {
                cObject.Opacity = 0.25;
            }
            else
            {
                cObject.Opacity = 1;
            }
        }

        /// <summary>
        /// Hidden, unlike Collapsed, keeps the button's layout space, so the other buttons do not
        /// shift. The label is set in both branches, so passing an empty string clears old text.
        /// </summary>
        private void ShowButtons(Button cmdObj, string sLabel, bool bVisible)
        {
            if (bVisible == true)
            {
                cmdObj.Visibility = Visibility.Visible;
            }
            else
            {
                cmdObj.Visibility = Visibility.Hidden;
            }
            cmdObj.Content = sLabel;
        }

        /// <summary>
        /// Fills cboHour with 24 entries in clock order: index 0 is "12 AM", 1 to 11 are "1 AM" to
        /// "11 AM", 12 is "12 PM", and 13 to 23 are "1 PM" to "11 PM". The index therefore equals
        /// the 24-hour hour, so index 15 is "3 PM".
        /// </summary>
        private void LoadHours()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                cboHour.Items.Clear();
                cboHour.Items.Add("12 AM");
                for (int i = 1; i <= 11; i++)
                {
                    cboHour.Items.Add(i.ToString() + " AM");
                }
                cboHour.Items.Add("12 PM");
                for (int i = 1; i <= 11; i++)
                {
                    cboHour.Items.Add(i.ToString() + " PM");
                }

                cboHour.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("AccuSeaons.xaml.cs", "LoadHours()", ex.ToString());
            }
        }

        /// <summary>
        /// After the await, the code resumes on the UI thread's context captured at the call, so
        /// cboSeason can be changed here.
        /// </summary>
        private async void LoadMonths()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                var mymonths = new List<_Seasons>();
                mymonths = await GetMonths();

                // The list is cleared even when the fetch failed, so a failure leaves cboSeason
                // empty.
                cboSeason.Items.Clear();
                if (mymonths != null)
                {
                    foreach (_Seasons item in mymonths)
                    {
                        cboSeason.Items.Add(item.season);
                    }
                }
            }
            catch (Exception ex)
            {
                myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("AccuSeaons.xaml.cs", "LoadMonths()", ex.ToString());
            }
        }

        /// <summary>
        /// Downloads the month list as JSON into the shared months field. Any exception, such as a
        /// network error or bad JSON, sets the field to null, which callers treat as no data.
        /// </summary>
        private static async Task<List<_Seasons>> GetMonths()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                string sWebUrl = "http://presets.example/webapi/api/seasonpresets";

                var results = await client.GetStringAsync(sWebUrl);
                if (results != null)
                {
                    months = Newtonsoft.Json.JsonConvert.DeserializeObject<List<_Seasons>>(results);
                }
            }
            catch
            {
                months = null;
            }
            return months;
            
        }

        /// <summary>
        /// Works like GetMonths but for one month, passed as a query value, and the result replaces
        /// the shared weeks field.
        /// </summary>
        private static async Task<List<_Seasons>> GetWeeks(string _Month)
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                string sWebUrl = "http://presets.example/webapi/api/seasonpresets?month=" + _Month;

                var results = await client.GetStringAsync(sWebUrl);
                if (results != null)
                {
                    weeks = Newtonsoft.Json.JsonConvert.DeserializeObject<List<_Seasons>>(results);
                }
            }
            catch
            {
                weeks = null;
            }
            return weeks;
        }
    }
}
