/*
 * Provides a reusable message panel whose texts and visible parts the host sets through properties
 * before showing it. Load resets the beta-code entry, the error text and the support link to
 * hidden or empty, and leaves the other texts and button visibilities as last set. The OK button
 * raises GoOK, while the Cancel button and both close elements raise GoClose, leaving any further
 * action to the host's handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace velvibex.Controls
{
    /// <summary>
    /// Interaction logic for Alert.xaml
    /// </summary>
    public partial class Alert : UserControl
    {
        /// <summary>
        /// These events are raised from the click handlers below; the control itself does no
        /// closing or checking of input.
        /// </summary>
        public event EventHandler GoOK;
        public event EventHandler GoCancel;
        public event EventHandler GoClose;

        public Alert()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Cancel raises GoClose, so a host sees Cancel and closing the panel as the same event.
        /// </summary>
        private void cmdCancel_Click(object sender, RoutedEventArgs e)
        {
            OnGoClose(e);
        }

        private void cmdClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            OnGoClose(e);
        }

        private void xClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            OnGoClose(e);
        }

        private void cmdOK_Click(object sender, RoutedEventArgs e)
        {
            OnGoOK(e);
        }

        private void lblActSupportLink_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Opens the support page through the shell, which hands the address to the system's
            // default browser.
            System.Diagnostics.Process.Start("https://www.support.example/support.html");
        }

        private void lblActSupportLink_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover feedback: the link turns purple while the pointer is over it and turns black
            // again in MouseLeave.
            lblActSupportLink.Foreground = Brushes.Purple;
        }

        private void lblActSupportLink_MouseLeave(object sender, MouseEventArgs e)
        {
            lblActSupportLink.Foreground = Brushes.Black;
        }

        /// <summary>
        /// The setter-only properties write straight into the named elements and keep no copy, so
        /// their values cannot be read back.
        /// </summary>
        public string Header
        {
            set
            {
                lblHeader.Content = value;
            }
        }

        public string Subheader
        {
            set
            {
                lblSubHeader.Content = value;
            }
        }

        public string SubTitle
        {
            set
            {
                lblSubTitle.Text = value;
            }
        }

        public string Directions
        {
            set
            {
                lblDir.Text = value;
            }
        }

        public string OKButtonText
        {
            set
            {
                cmdOK.Content = value;
            }
        }

        public string CancelButtonText
        {
            set
            {
                cmdCancel.Content = value;
            }
        }

        /// <summary>
        /// The only readable property, so a host can read what the user typed, for example after
        /// GoOK.
        /// </summary>
        public string BetaCode
        {
            get
            {
                return txtBetaCode.Text;
            }
            set
            {
                txtBetaCode.Text = value;
            }
        }

        public string ErrorMessage
        {
            set
            {
                lblError.Content = value;
            }
        }


        /// <summary>
        /// The Show properties use Hidden rather than Collapsed, so the element keeps its space and
        /// the layout does not move.
        /// </summary>
        public bool ShowOKButton
        {
            set
            {
                if (value == true)
                {
                    cmdOK.Visibility = Visibility.Visible;
                }
                else
                {
                    cmdOK.Visibility = Visibility.Hidden;
                }
            }
        }

        public bool ShowCancelButton
        {
            set
            {
                if (value == true)
                {
                    cmdCancel.Visibility = Visibility.Visible;
                }
                else
                {
                    cmdCancel.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Shows or hides the beta-code box and its label together.
        /// </summary>
        public bool ShowBetaCode
        {
            set
            {
                if (value == true)
                {
                    txtBetaCode.Visibility = Visibility.Visible;
                    lblBetaCode.Visibility = Visibility.Visible;
                }
                else
                {
                    txtBetaCode.Visibility = Visibility.Hidden;
                    lblBetaCode.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// The static label and the clickable link are shown or hidden as a pair.
        /// </summary>
        public bool ShowSupportLink
        {
            set
            {
                if (value == true)
                {
                    lblSupportLink.Visibility = Visibility.Visible;
                    lblActSupportLink.Visibility = Visibility.Visible;
                }
                else
                {
                    lblSupportLink.Visibility = Visibility.Hidden;
                    lblActSupportLink.Visibility = Visibility.Hidden;
                }
            }
        }

        public bool ShowSubTitle
        {
            set
            {
                if (value == true)
                {
                    lblSubTitle.Visibility = Visibility.Visible;
                }
                else
                {
                    lblSubTitle.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Call this before reuse so that an earlier beta code or error message does not carry
        /// over. Properties set after this call override its defaults; for example, setting
        /// ShowBetaCode to true after Load shows the box again.
        /// </summary>
        public void Load()
        {
            txtBetaCode.Visibility = Visibility.Hidden;
            lblBetaCode.Visibility = Visibility.Hidden;
            txtBetaCode.Text = "";
            lblError.Content = "";
            lblSupportLink.Visibility = Visibility.Hidden;
            lblActSupportLink.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Raise an event
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnGoOK(EventArgs e)
        {
            // Copy to a temporary variable to be thread-safe.
            EventHandler GoHandler = GoOK;
            if (GoHandler != null)
                GoHandler(this, e);
        }

        /// <summary>
        /// Raise an event
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnGoCancel(EventArgs e)
        {
            // Copy to a temporary variable to be thread-safe.
            EventHandler GoHandler = GoCancel;
            if (GoHandler != null)
                GoHandler(this, e);
        }

        /// <summary>
        /// Raise an event
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnGoClose(EventArgs e)
        {
            // Copy to a temporary variable to be thread-safe.
            EventHandler GoHandler = GoClose;
            if (GoHandler != null)
                GoHandler(this, e);
        }
    }
}
