/*
 * Settings panel code-behind: it shows the stored options as groups of check boxes that act like
 * radio buttons, and writes each change straight back to storage. LoadData fills the controls
 * through LoadSettings, which loads the values and then copies the shared GlobalSettings values
 * into the boxes. Every option handler first writes its new value into GlobalSettings and then
 * calls SaveSettings. The Set* helpers keep one box checked per group and the matching
 * GlobalSettings value in step. Update and restore requests are passed to the host through events
 * rather than handled here.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Forms = System.Windows.Forms;
using velvibex.Functions;

namespace velvibex.Controls
{
    /// <summary>
    /// Interaction logic for Settings.xaml
    /// </summary>
    public partial class Settings : UserControl
    {
        /// <summary>
        /// Created anew for each custom-folder pick and disposed right after the dialog closes.
        /// </summary>
        private System.Windows.Forms.FolderBrowserDialog myFolder;
        /// <summary>
        /// Replaced by a new instance on every load and save, so no state carries over between
        /// calls.
        /// </summary>
        Functions.Settings mySet;
        private ErrorHandling myErr;

        /// <summary>
        /// Raised by both the click and the mouse-down handlers of cmdUpdate; the host decides what
        /// an update does.
        /// </summary>
        public event EventHandler GoUpdate;
        public event EventHandler GoChangeTrees;
        public event EventHandler GoRestore;

        public Settings()
        {
            // Only builds the controls; nothing is read from storage until LoadData runs.
            InitializeComponent();           
        }

        private void chkWindows_Click(object sender, RoutedEventArgs e)
        {
            // The two fixed paths toggle: checking chkWindows selects its path, and unchecking it
            // switches to the chkSteam path, so some edition is always selected.
            if (chkWindows.IsChecked == true)
            {
                SetOptions(true, false, false);
                GlobalSettings.SimFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Packages\Microsoft.FlightSimulator_8wekyb3d8bbwe\LocalCache\Packages\Community";
                lblCustomFolder.Text = "";
            }
            else
            {
                SetOptions(false, true, false);
                GlobalSettings.SimFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Microsoft Flight Simulator\Packages\Community";
            }
            // Runs after GlobalSettings is written, because SetSettings takes no arguments and the
            // handlers pass their choice only through that shared state.
            SaveSettings();
        }

        private void chkSteam_Click(object sender, RoutedEventArgs e)
        {
            if (chkSteam.IsChecked == true)
            {
                SetOptions(false, true, false);
                GlobalSettings.SimFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Microsoft Flight Simulator\Packages\Community";
                lblCustomFolder.Text = "";
            }
            else
            {
                SetOptions(true, false, false);
                GlobalSettings.SimFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Packages\Microsoft.FlightSimulator_8wekyb3d8bbwe\LocalCache\Packages\Community";
            }
            SaveSettings();
        }

        private void chkCustom_Click(object sender, RoutedEventArgs e)
        {
            // The dialog opens only when the box was just checked and no custom path is shown. Any
            // other click, including unchecking, falls back to the chkWindows path.
            if (chkCustom.IsChecked == true && lblCustomFolder.Text == "")
            {
                this.myFolder = new System.Windows.Forms.FolderBrowserDialog();
                this.myFolder.ShowNewFolderButton = false;
                Forms.DialogResult result = this.myFolder.ShowDialog();

                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    // SetOptions copies the still-old SimFolder into the label, so the next line
                    // overwrites it with the newly selected path.
                    SetOptions(false, false, true);
                    lblCustomFolder.Text = this.myFolder.SelectedPath;
                    GlobalSettings.SimFolder = this.myFolder.SelectedPath;                       
                }
                else
                {
                    // On cancel, the box is unchecked and GlobalSettings keeps its previous
                    // edition. The save below still runs and rewrites those unchanged values.
                    chkCustom.IsChecked = false;
                }
                this.myFolder.Dispose();
            }
            else
            {
                SetOptions(true, false, false);
                GlobalSettings.SimFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Packages\Microsoft.FlightSimulator_8wekyb3d8bbwe\LocalCache\Packages\Community";
            }
            SaveSettings();
        }

        private void cmdUpdate_Click(object sender, RoutedEventArgs e)
        {
            OnGoUpdate(e);
        }
        private void cmdUpdate_MouseDown(object sender, MouseButtonEventArgs e)
        {
            OnGoUpdate(e);
        }
        private void cmdUpdate_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover brightens the green fill, and the leave handler restores the base shade.
            this.cmdUpdate.Fill = new SolidColorBrush(Color.FromRgb(45, 200, 45));
        }

        private void cmdUpdate_MouseLeave(object sender, MouseEventArgs e)
        {
            this.cmdUpdate.Fill = new SolidColorBrush(Color.FromRgb(45, 157, 45));
        }

        private void chkAutoUpdate_Click(object sender, RoutedEventArgs e)
        {
            if (chkAutoUpdate.IsChecked == true)
            {
                // Stores the check box state as a bool. An indeterminate state counts as false.
                GlobalSettings.AutoUpdate = true;
            }
            else
            {
                GlobalSettings.AutoUpdate = false;
            }
            SaveSettings();
        }

        private void chkCool_Click(object sender, RoutedEventArgs e)
        {
            // Each tree-color handler passes exactly one true flag, so the group behaves like a
            // radio group before saving.
            SetTreeColor(true, false, false);
            SaveSettings();
        }

        private void chkNeutral_Click(object sender, RoutedEventArgs e)
        {
            SetTreeColor(false, true, false);
            SaveSettings();
        }

        private void chkWarm_Click(object sender, RoutedEventArgs e)
        {
            SetTreeColor(false, false, true);
            SaveSettings();
        }

        private void chkHgtShort_Click(object sender, RoutedEventArgs e)
        {
            SetTreeHeight(true, false, false);
            SaveSettings();
        }

        private void chkHgtDefault_Click(object sender, RoutedEventArgs e)
        {
            SetTreeHeight(false, true, false);
            SaveSettings();
        }

        private void chkHgtTall_Click(object sender, RoutedEventArgs e)
        {
            SetTreeHeight(false, false, true);
            SaveSettings();
        }

        private void chkRound_Click(object sender, RoutedEventArgs e)
        {
            SetTreeType(true, false);
            SaveSettings();
        }

        private void chkIrregular_Click(object sender, RoutedEventArgs e)
        {
            SetTreeType(false, true);
            SaveSettings();
        }

        private void lblCompanyUrl_MouseDown(object sender, MouseButtonEventArgs e)
        {

            // Hands the address to the shell so it opens outside the application. Nothing here
            // catches a failure to launch.
            Process.Start("https://www.company.example");

        }

        private void lblSupportUrl_MouseDown(object sender, MouseButtonEventArgs e)
        {

            Process.Start("https://www.support.example");

        }

        private void cmdRestore_MouseDown(object sender, MouseButtonEventArgs e)
        {
            OnGoRestore(e);
        }
        private void cmdRestore_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover lightens the blue fill, and the leave handler sets it back.
            this.cmdRestore.Fill = new SolidColorBrush(Color.FromRgb(40, 185, 255));
        }

        private void cmdRestore_MouseLeave(object sender, MouseEventArgs e)
        {
            this.cmdRestore.Fill = new SolidColorBrush(Color.FromRgb(7, 162, 238));
        }

        public void LoadData()
        {
            // Sets the UI thread's culture so formatting and parsing during load follow en-US
            // rules, whatever the machine's regional settings are.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // The build label is a fixed string, not read from the assembly.
                lblActBuildNumber.Text = "6.1.2023.0322";
                
                LoadSettings();
            }
            catch (Exception ex)
            {
                // Errors are reported through ErrorHandling with the file and method name and are
                // not rethrown, so the panel stays open with whatever was filled before the
                // failure.
                myErr = new ErrorHandling();
                myErr.ErrorMessage("Settings.xaml.cs", "LoadData()", ex.ToString());
            }
        }

        protected virtual void OnGoUpdate(EventArgs e)
        {
            // Copying the delegate to a local first means a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            EventHandler handler = this.GoUpdate;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnGoChangeTrees(EventArgs e)
        {
            EventHandler handler = this.GoChangeTrees;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnGoRestore(EventArgs e)
        {
            EventHandler handler = this.GoRestore;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Callers pass exactly one true flag. The check boxes and the three edition flags in
        /// GlobalSettings are set together so they cannot drift apart.
        /// </summary>
        private void SetOptions(bool bWindows, bool bSteam, bool bCustom)
        {
            chkCustom.IsChecked = bCustom;
            chkSteam.IsChecked = bSteam;
            chkWindows.IsChecked = bWindows;

            GlobalSettings.WindowsEdition = bWindows;
            GlobalSettings.SteamEdition = bSteam;
            GlobalSettings.CustomEdition = bCustom;

            // Clearing the label when custom is off matters because chkCustom_Click uses an empty
            // label as its signal to open the folder dialog.
            if (bCustom == false) { lblCustomFolder.Text = ""; }
            else { lblCustomFolder.Text = GlobalSettings.SimFolder; }
        }

        private void SetTreeColor(bool bCool, bool bNeutral, bool bWarm)
        {
            // Stores a one-letter code, C, N or W. The final else means any call with the first
            // two flags false yields W.
            if (bCool) { GlobalSettings.ColorTone = "C"; }
            else if (bNeutral) { GlobalSettings.ColorTone = "N"; }
            else { GlobalSettings.ColorTone = "W"; }

            chkCool.IsChecked = bCool;
            chkNeutral.IsChecked = bNeutral;
            chkWarm.IsChecked = bWarm;
        }

        private void SetTreeHeight(bool bLow, bool bDefault, bool bTall)
        {
            // Maps the three height flags to S, D or T in the same way, with T as the fallthrough.
            if (bLow) { GlobalSettings.TreeHeight = "S"; }
            else if (bDefault) { GlobalSettings.TreeHeight = "D"; }
            else { GlobalSettings.TreeHeight = "T"; }

            chkHgtShort.IsChecked = bLow;
            chkHgtDefault.IsChecked = bDefault;
            chkHgtTall.IsChecked = bTall;
        }

        private void SetTreeType(bool bRound, bool bIrregular)
        {
            // Only two types exist, so bRound alone decides between R and I.
            if (bRound) { GlobalSettings.TreeType = "R"; }
            else { GlobalSettings.TreeType = "I"; }

            chkRound.IsChecked = bRound;
            chkIrregular.IsChecked = bIrregular;
        }

        private void LoadSettings()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                mySet = new Functions.Settings();
                mySet.GetSettings();

                // The boxes are set directly from the loaded flags rather than through SetOptions,
                // so the loaded edition state is shown as it is stored.
                chkCustom.IsChecked = GlobalSettings.CustomEdition;
                chkSteam.IsChecked = GlobalSettings.SteamEdition;
                chkWindows.IsChecked = GlobalSettings.WindowsEdition;

                // For the two fixed editions the folder is rebuilt from the current user's profile
                // each load, overriding any stored SimFolder. Only the custom case shows the
                // stored path.
                if (GlobalSettings.WindowsEdition)
                {
                    GlobalSettings.SimFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Packages\Microsoft.FlightSimulator_8wekyb3d8bbwe\LocalCache\Packages\Community";
                }
                else if (GlobalSettings.SteamEdition)
                {
                    GlobalSettings.SimFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Microsoft Flight Simulator\Packages\Community";
                }
                else
                {
                    lblCustomFolder.Text = GlobalSettings.SimFolder;
                }

                chkAutoUpdate.IsChecked = GlobalSettings.AutoUpdate;

                // Unknown or null codes fall to default and are normalized. For example, ColorTone
                // "X" selects Neutral, and SetTreeColor writes "N" back into GlobalSettings.
                switch (GlobalSettings.ColorTone)
                {
                    case "C":
                        SetTreeColor(true, false, false);
                        break;
                    case "W":
                        SetTreeColor(false, false, true);
                        break;
                    default:
                        SetTreeColor(false, true, false);
                        break;
                }
                // Same normalization for height: anything other than S or T becomes D, checking
                // chkHgtDefault.
                switch (GlobalSettings.TreeHeight)
                {
                    case "S":
                        SetTreeHeight(true, false, false);
                        break;
                    case "T":
                        SetTreeHeight(false, false, true);
                        break;
                    default:
                        SetTreeHeight(false, true, false);
                        break;
                }
                // Anything other than I, including null, becomes round, and SetTreeType stores
                // "R".
                switch (GlobalSettings.TreeType)
                {
                    case "I":
                        SetTreeType(false, true);
                        break;
                    default:
                        SetTreeType(true, false);
                        break;
                }
            }
            catch (Exception ex)
            {
                myErr = new ErrorHandling();
                myErr.ErrorMessage("Settings.xaml.cs", "LoadSettings()", ex.ToString());
            }
        }

        private void SaveSettings()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // A fresh Functions.Settings is made per save. Because SetSettings gets no
                // arguments, it can only persist what the caller has already placed in
                // GlobalSettings.
                mySet = new Functions.Settings();
                mySet.SetSettings();
            }
            catch (Exception ex)
            {
                // A failed save is reported but not retried or rethrown, so the controls keep
                // showing the new choice even if it was not stored.
                myErr = new ErrorHandling();
                myErr.ErrorMessage("Settings.xaml.cs", "SaveSettings()", ex.ToString());
            }
        }

       
    }
}
