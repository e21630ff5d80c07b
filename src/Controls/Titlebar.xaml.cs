/*
 * Raises a title bar event whenever the user presses its minimise, close or help element, and
 * leaves the actual window action to the subscribers. Each handler passes its MouseButtonEventArgs
 * on unchanged as the EventArgs, so a subscriber can cast it back to read the mouse details.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace velvibex.Controls
{
    public partial class Titlebar : UserControl
    {
        #region "CustomEvents"
        public event EventHandler GoClose;
        protected virtual void OnGoClose(EventArgs e)
        {
            // The event is raised with this control as the sender, and nothing happens when no
            // handler is attached.
            if (GoClose != null)
                GoClose(this, e);
        }
        public event EventHandler GoMin;
        protected virtual void OnGoMin(EventArgs e)
        {
            if (GoMin != null)
                GoMin(this, e);
        }
        public event EventHandler GoHelp;
        protected virtual void OnGoHelp(EventArgs e)
        {
            if (GoHelp != null)
                GoHelp(this, e);
        }
        #endregion
        #region "Initialization and Class"
        public Titlebar()
        {
            InitializeComponent();
        }
        #endregion
        #region "Eventhandlers"
        #region "Buttons and checkboxes"
        private void cmdMin_MouseDown(object sender, MouseButtonEventArgs e)
        {
            OnGoMin(e);
        }
        /// <summary>
        /// This reacts on mouse-down and not on release, so any pressed mouse button fires GoClose
        /// at once.
        /// </summary>
        private void cmdClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            OnGoClose(e);
        }
        
        private void cmdHelp_MouseDown(object sender, MouseButtonEventArgs e)
        {
            OnGoHelp(e);
        }
        #endregion

        #endregion
    }
}
