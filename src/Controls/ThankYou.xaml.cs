/*
 * Shows the last step of a setup flow and tells the host control which way the user left it. The
 * start button clears the global initial-setup flag, calls SetInitialSetup on a new
 * Functions.Settings, and then raises GoStartNow. The cancel button and two close elements all
 * raise GoCancel and save nothing. A failure while saving is reported through ErrorHandling and is
 * not rethrown, so GoStartNow still fires after it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using velvibex.Functions;
using Newtonsoft.Json.Linq;
using System.Threading;
using System.Globalization;

namespace velvibex.Controls
{
    public partial class ThankYou : UserControl
    {
        #region "Properties"
        /// <summary>
        /// Both fields are set to a new instance on each save, and the previous one is replaced.
        /// </summary>
        Functions.Settings mySet;
        ErrorHandling myErr;
        #endregion
        #region "CustomEvents"
        public event EventHandler GoCancel;
        protected virtual void OnGoCancel(EventArgs e)
        {
            if (GoCancel != null)
                GoCancel(this, e);
        }
        public event EventHandler GoStartNow;
        protected virtual void OnGoStartNow(EventArgs e)
        {
            if (GoStartNow != null)
                GoStartNow(this, e);
        }
        #endregion
        #region "Initialization and Class"
        public ThankYou()
        {
            InitializeComponent();
        }
        #endregion
        #region "Eventhandlers"
        #region "Buttons and checkboxes"
        private void cmdStartNow_Click(object sender, RoutedEventArgs e)
        {
            // The flag is cleared before SaveSettings runs, so it already reads false when
            // SetInitialSetup is called.
            GlobalSettings.InitialSetup = false;
            SaveSettings();
            OnGoStartNow(e);
        }
        private void cmdCancel_Click(object sender, RoutedEventArgs e)
        {
            OnGoCancel(e);
        }
        private void cmdClose_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            OnGoCancel(e);
        }
        private void xClose_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            OnGoCancel(e);
        }
        #endregion
        #endregion
        #region "Methods"
        #region "Data Methods"
        private void SaveSettings()
        {
            // This change is never undone, so later formatting and parsing on this thread also use
            // en-US.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                mySet = new Functions.Settings();
                mySet.SetInitialSetup();
            }
            catch (Exception ex)
            {
                // The error is reported with the file and method names, and then swallowed.
                myErr = new ErrorHandling();
                myErr.ErrorMessage("ThankYou.xaml.cs", "SaveSettings()", ex.ToString());
            }
        }
        #endregion
        #endregion
    }
}
