/*
 * Draws a callout with a title, a message, an optional next button and three optional pointer
 * arrows, and raises GoClose or GoNext from its two buttons. All setup goes through setter-only
 * properties that write directly into the named XAML elements. Nothing is stored in fields, so a
 * caller cannot read any of these values back. Each flag hides its element with Hidden, not
 * Collapsed, so the element keeps its space in the layout whether it is shown or not.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace velvibex.Controls
{
    public partial class ToolTip : UserControl
    {
        #region "Events"
        public event EventHandler GoClose;
        protected virtual void OnGoClose(EventArgs e)
        {
            // The handler receives this control as the sender and the button's RoutedEventArgs as
            // the arguments.
            if (GoClose != null)
                GoClose(this, e);
        }
        public event EventHandler GoNext;
        protected virtual void OnGoNext(EventArgs e)
        {
            if (GoNext != null)
                GoNext(this, e);
        }
        #endregion
        #region "Initialization and Class"
        public ToolTip()
        {
            InitializeComponent();
        }
        #endregion
        #region "Event Handlers"
        private void cmdClose_Click(object sender, RoutedEventArgs e)
        {
            OnGoClose(e);
        }
        private void cmdNext_Click(object sender, RoutedEventArgs e)
        {
            OnGoNext(e);
        }
        #endregion
        #region "Properties"
        /// <summary>
        /// The value goes straight to the lblTitle text, so null or an empty string simply shows no
        /// title.
        /// </summary>
        public String Title
        {
            set
            {
                lblTitle.Text = value;
            }
        }
        public String Message
        {
            set
            {
                lblMessage.Text = value;
            }
        }
        /// <summary>
        /// When false, the button becomes Hidden, so its slot stays reserved and the rest of the
        /// layout does not shift when it is toggled.
        /// </summary>
        public Boolean ShowNext
        {
            set
            {
                if (value == true)
                {
                    cmdNext.Visibility = Visibility.Visible;
                }
                else
                {
                    cmdNext.Visibility = Visibility.Hidden;
                }
            }
        }
        /// <summary>
        /// The three arrow flags are independent, and setting one never changes another, so a
        /// caller that wants a single arrow must set the other two to false.
        /// </summary>
        public Boolean ShowTopCarot
        {
            set
            {
                if (value == true)
                {
                    topCarot.Visibility = Visibility.Visible;
                }
                else
                {
                    topCarot.Visibility = Visibility.Hidden;
                }
            }
        }
        public Boolean ShowBottomLeftCarot
        {
            set
            {
                if (value == true)
                {
                    bottomLeftCarot.Visibility = Visibility.Visible;
                }
                else
                {
                    bottomLeftCarot.Visibility = Visibility.Hidden;
                }
            }
        }
        public Boolean ShowBottomRightCarot
        {
            set
            {
                if (value == true)
                {
                    bottomRightCarot.Visibility = Visibility.Visible;
                }
                else
                {
                    bottomRightCarot.Visibility = Visibility.Hidden;
                }
            }
        }
        #endregion
    }
}
