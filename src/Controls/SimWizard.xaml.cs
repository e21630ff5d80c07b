/*
 * Lets the user choose which simulator edition is installed (Windows store, Steam, or a custom
 * folder), storing the edition flags and the Community folder path in GlobalSettings. Each
 * checkbox click goes through SetOptions, which sets one edition flag and clears the other two,
 * then assigns SimFolder and calls SaveSettings. The host calls LoadData to fill the checkboxes
 * from stored settings. The cancel clicks raise GoCancel, and Next saves again before raising
 * GoNext, so the host decides where to navigate.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using velvibex.Functions;
using Newtonsoft.Json.Linq;
using System.Threading;
using System.Globalization;
using System.Windows.Forms;

namespace velvibex.Controls
{
    public partial class SimWizard : System.Windows.Controls.UserControl
    {
        #region "Properties"
        /// <summary>
        /// Created anew for each custom-folder pick and disposed once the dialog closes.
        /// </summary>
        FolderBrowserDialog myFolder;
        Functions.Settings mySet;
        /// <summary>
        /// Created only when a load or save throws, to report the exception text.
        /// </summary>
        ErrorHandling myErr;
        #endregion
        #region "CustomEvents"
        public event EventHandler GoCancel;
        /// <summary>
        /// Raising is skipped when no handler is attached.
        /// </summary>
        protected virtual void OnGoCancel(EventArgs e)
        {
            if (GoCancel != null)
                GoCancel(this, e);
        }
        public event EventHandler GoNext;
        protected virtual void OnGoNext(EventArgs e)
        {
            if (GoNext != null)
                GoNext(this, e);
        }
        #endregion
        #region "Initialization and Class"
        public SimWizard()
        {
            InitializeComponent();
        }
        #endregion
        #region "Eventhandlers"
        #region "Buttons and checkboxes"
        /// <summary>
        /// Unchecking Windows falls back to Steam instead of leaving no edition selected; both
        /// branches end by saving.
        /// </summary>
        private void chkWindows_Click(object sender, RoutedEventArgs e)
        {
            if (chkWindows.IsChecked == true)
            {
                SetOptions(true, false, false);
                GlobalSettings.SimFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Packages\\Microsoft.FlightSimulator_8wekyb3d8bbwe\\LocalCache\\Packages\\Community";
                lblCustomFolder.Text = "";
            }
            else
            {
                SetOptions(false, true, false);
                GlobalSettings.SimFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Microsoft Flight Simulator\\Packages\\Community";
            }
            SaveSettings();
        }
        /// <summary>
        /// Mirror of the Windows handler: unchecking Steam falls back to the Windows edition.
        /// </summary>
        private void chkSteam_Click(object sender, RoutedEventArgs e)
        {
            if (chkSteam.IsChecked == true)
            {
                SetOptions(false, true, false);
                GlobalSettings.SimFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Microsoft Flight Simulator\\Packages\\Community"; ;
                lblCustomFolder.Text = "";
            }
            else
            {
                SetOptions(true, false, false);
                GlobalSettings.SimFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Packages\\Microsoft.FlightSimulator_8wekyb3d8bbwe\\LocalCache\\Packages\\Community";
            }
            SaveSettings();
        }
        private void chkCustom_Click(object sender, RoutedEventArgs e)
        {
            if (chkCustom.IsChecked == true)
            {
                myFolder = new FolderBrowserDialog();
                myFolder.ShowNewFolderButton = false;
                // Modal call that blocks until the user picks a folder or cancels.
                DialogResult eDiag = myFolder.ShowDialog();
                if (eDiag == DialogResult.OK)
                {
                    SetOptions(false, false, true);
                    lblCustomFolder.Text = myFolder.SelectedPath;
                    GlobalSettings.SimFolder = myFolder.SelectedPath;
                }
                else
                {
                    // On cancel only the box is unchecked; the edition flags and SimFolder keep
                    // their earlier values, and the settings are still saved below.
                    chkCustom.IsChecked = false;
                }
                myFolder.Dispose();
            }
            else
            {
                // Unchecking custom falls back to the Windows edition and its fixed path.
                SetOptions(true, false, false);
                GlobalSettings.SimFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Packages\\Microsoft.FlightSimulator_8wekyb3d8bbwe\\LocalCache\\Packages\\Community";
            }
            SaveSettings();
        }
        private void cmdCancel_Click(object sender, RoutedEventArgs e)
        {
            OnGoCancel(e);
        }
        /// <summary>
        /// The close image, the close button and Cancel all raise the same GoCancel event.
        /// </summary>
        private void cmdClose_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            OnGoCancel(e);
        }
        private void xClose_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            OnGoCancel(e);
        }
        private void cmdNext_Click(object sender, RoutedEventArgs e)
        {
            // Saving before raising GoNext stores the current choice before the host moves on.
            SaveSettings();
            OnGoNext(e);
        }
        #endregion
        #endregion
        #region "Methods"
        #region "Data Methods"
        /// <summary>
        /// Entry point for the host. The thread culture is set to en-US before loading, and
        /// failures are reported rather than rethrown, so the control stays usable.
        /// </summary>
        public void LoadData()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                LoadSettings();
            }
            catch (Exception ex)
            {
                myErr = new ErrorHandling();
                myErr.ErrorMessage("SimWizard.xaml.cs", "LoadData()", ex.ToString());
            }
        }
        #endregion
        #region "Internal Methods"
        /// <summary>
        /// Example: SetOptions(false, true, false) checks only Steam, sets SteamEdition true with
        /// the other two flags false, and clears the label. Setting IsChecked in code does not
        /// raise Click, so these handlers are not re-entered.
        /// </summary>
        private void SetOptions(Boolean bWindows, Boolean bSteam, Boolean bCustom)
        {
            chkCustom.IsChecked = bCustom;
            chkSteam.IsChecked = bSteam;
            chkWindows.IsChecked = bWindows;
            GlobalSettings.WindowsEdition = bWindows;
            GlobalSettings.SteamEdition = bSteam;
            GlobalSettings.CustomEdition = bCustom;
            if(bCustom==false)
            {
                lblCustomFolder.Text = "";
            }
            else
            {
                // Shows whatever SimFolder holds at call time; chkCustom_Click calls this before
                // it assigns the new path, and then sets the label itself.
                lblCustomFolder.Text = GlobalSettings.SimFolder;
            }
        }
        /// <summary>
        /// GetSettings fills GlobalSettings, and the checkboxes then mirror its flags. For Windows
        /// and Steam the folder is rebuilt from the current user's profile instead of using the
        /// stored path. Only the remaining case shows the stored path, and that includes the case
        /// where no flag is set.
        /// </summary>
        private void LoadSettings()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                mySet = new Functions.Settings();
                mySet.GetSettings();
                chkCustom.IsChecked = GlobalSettings.CustomEdition;
                chkSteam.IsChecked = GlobalSettings.SteamEdition;
                chkWindows.IsChecked = GlobalSettings.WindowsEdition;
                // Windows is tested first, so if both flags were stored as true, the Windows path
                // is used.
                if(GlobalSettings.WindowsEdition==true)
                {
                    GlobalSettings.SimFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Packages\\Microsoft.FlightSimulator_8wekyb3d8bbwe\\LocalCache\\Packages\\Community";
                }
                else if (GlobalSettings.SteamEdition == true)
                {
                    GlobalSettings.SimFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Microsoft Flight Simulator\\Packages\\Community"; ;
                }
                else
                {
                    lblCustomFolder.Text = GlobalSettings.SimFolder;
                }
            }
            catch (Exception ex)
            {
                myErr = new ErrorHandling();
                myErr.ErrorMessage("SimWizard.xaml.cs", "LoadSettings()", ex.ToString());
            }
        }
        /// <summary>
        /// Called after every checkbox change and on Next. Errors are reported and swallowed, so
        /// the callers go on as though the save succeeded.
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
                myErr = new ErrorHandling();
                myErr.ErrorMessage("SimWizard.xaml.cs", "SaveSettings()", ex.ToString());
            }
        }
        #endregion
        #endregion
    }
}
