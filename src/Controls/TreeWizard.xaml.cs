/*
 * Lets the user pick a tree color tone, height and shape through three groups of check boxes, each
 * group acting as a single choice. Each click writes a one-letter code into the shared
 * GlobalSettings, ticks only the matching box, and then calls SetSettings on a new
 * Functions.Settings. The boxes reflect stored values only after LoadData runs GetSettings and
 * mirrors GlobalSettings onto them. Next saves again and raises GoNext or GoRender, while cancel
 * and both close elements raise GoCancel for the host.
 */
using velvibex.Functions;
using System;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace velvibex.Controls
{
    /// <summary>
    /// Interaction logic for TreeWizard.xaml
    /// </summary>
    public partial class TreeWizard : UserControl
    {
        private Functions.Settings mySet;
        private ErrorHandling myErr;

        /// <summary>
        /// Chooses which event Next raises: false, the default, gives GoNext. It can only be
        /// changed through EnableRenderer.
        /// </summary>
        private bool bRender = false;

        public event EventHandler GoCancel;
        public event EventHandler GoNext;
        public event EventHandler GoRender;

        public TreeWizard()
        {
            InitializeComponent();
        }

        private void chkCool_Click(object sender, RoutedEventArgs e)
        {
            // Each choice is saved straight away, so nothing is lost if the host closes the page
            // without pressing Next.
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

        private void cmdNext_Click(object sender, RoutedEventArgs e)
        {
            // Saves before raising the event, even if no choice changed since the last click.
            SaveSettings();
            
            // With EnableRenderer set to true, pressing Next raises GoRender and GoNext is not
            // raised.
            if(!bRender) { OnGoNext(e); }
            else { OnGoRender(e); }
        }

        private void cmdCancel_Click(object sender, RoutedEventArgs e)
        {
            OnGoCancel(e);
        }

        private void cmdClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            OnGoCancel(e);
        }

        private void xClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            OnGoCancel(e);
        }

        public void LoadData()
        {
            // The culture change stays on the calling thread after this method returns.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

            try
            {
                // LoadSettings catches its own exceptions, so this handler only sees failures
                // outside its try block.
                LoadSettings();
            }
            catch (Exception ex)
            {
                myErr = new ErrorHandling();
                myErr.ErrorMessage("TreeWizard.xaml.cs", "LoadData()", ex.ToString());
            }
        }

        public string NextButtonText { set { cmdNext.Content = value; } }
        /// <summary>
        /// Write-only, like NextButtonText above. Callers can set it but cannot read it back.
        /// </summary>
        public bool EnableRenderer { set { bRender = value; } }

        protected virtual void OnGoCancel(EventArgs e)
        {
            // With no subscribers, raising the event does nothing.
            if (GoCancel != null) { GoCancel(this, e); }
        }

        protected virtual void OnGoNext(EventArgs e)
        {
            if (GoNext != null) { GoNext(this, e); }
        }

        protected virtual void OnGoRender(EventArgs e)
        {
            if (GoRender != null) { GoRender(this, e); }
        }

        private void SetTreeColor(bool bCool, bool bNeutral, bool bWarm)
        {
            // The first true flag wins. If all three are false, the tone becomes "W" but no box is
            // ticked.
            if (bCool) { GlobalSettings.ColorTone = "C"; }
            else if (bNeutral) { GlobalSettings.ColorTone = "N"; }
            else { GlobalSettings.ColorTone = "W"; }

            // A click toggles the clicked box before the handler runs. Setting every box from the
            // flags re-ticks a box that was clicked while already ticked, so the group behaves
            // like radio buttons.
            chkCool.IsChecked = bCool;
            chkNeutral.IsChecked = bNeutral;
            chkWarm.IsChecked = bWarm;
        }

        private void SetTreeHeight(bool bLow, bool bDefault, bool bTall)
        {
            // Same precedence as the color group: "S", then "D", and "T" otherwise.
            if (bLow) { GlobalSettings.TreeHeight = "S"; }
            else if (bDefault) { GlobalSettings.TreeHeight = "D"; }
            else { GlobalSettings.TreeHeight = "T"; }

            chkHgtShort.IsChecked = bLow;
            chkHgtDefault.IsChecked = bDefault;
            chkHgtTall.IsChecked = bTall;
        }

        private void SetTreeType(bool bRound, bool bIrregular)
        {
            // Any call without bRound stores "I".
            if (bRound) { GlobalSettings.TreeType = "R"; }
            else { GlobalSettings.TreeType = "I"; }

            chkRound.IsChecked = bRound;
            chkIrregular.IsChecked = bIrregular;
        }

        private void LoadSettings()
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

            try
            {
                mySet = new Functions.Settings();
                mySet.GetSettings();

                // A missing or unknown code falls back to neutral. For example, "X" becomes "N" in
                // GlobalSettings through SetTreeColor. That corrected value is not saved until the
                // next click or Next.
                switch(GlobalSettings.ColorTone)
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

                // Any height code other than "S" or "T" is treated as the default, "D".
                switch(GlobalSettings.TreeHeight)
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

                // Any type code other than "I" is treated as round, "R".
                switch(GlobalSettings.TreeType)
                {
                    case "I":
                        SetTreeType(false, true);
                        break;
                    default:
                        SetTreeType(true, false);
                        break;
                }
            }
            catch(Exception ex)
            {
                myErr = new ErrorHandling();
                myErr.ErrorMessage("TreeWizard.xaml.cs", "LoadSettings()", ex.ToString());
            }
        }

        private void SaveSettings()
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

            try
            {
                // A new Settings object is created on every save. A failure is reported and
                // swallowed, so the click or Next action still goes on.
                mySet = new Functions.Settings();
                mySet.SetSettings();
            }
            catch(Exception ex)
            {
                myErr = new ErrorHandling();
                myErr.ErrorMessage("TreeWizard.xaml.cs", "SaveSettings()", ex.ToString());
            }
        }

    }
}
