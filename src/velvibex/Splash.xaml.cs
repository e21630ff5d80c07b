/*
 * Splash window that raises GoClose once, three seconds after it is constructed. The
 * DispatcherTimer ticks on the UI thread, and stopping it in the first tick keeps the event from
 * firing again. Nothing in this class closes the window; GoClose subscribers must do that.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace velvibex
{
    public partial class Splash : Window
    {
        #region "CustomEvents"
        public event EventHandler GoClose;
        protected virtual void OnGoClose(EventArgs e)
        {
            // With no subscribers, raising the event does nothing.
            if (GoClose != null)
                GoClose(this, e);
        }
        #endregion
        #region "Initialization and Class"
        private readonly DispatcherTimer tmrClose;

        public Splash()
        {
            InitializeComponent();

            tmrClose = new DispatcherTimer
            {
                Interval = TimeSpan.FromSeconds(3)
            };
            tmrClose.Tick += TmrClose_Tick;
            tmrClose.Start();
        }
        #endregion
        #region "Eventhandlers"
        private void TmrClose_Tick(object sender, EventArgs e)
        {
            tmrClose.Stop();
            OnGoClose(e);
        }
        #endregion
    }
}
