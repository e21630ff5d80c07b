/*
 * Drives a row of image buttons that switch between seven sections, keeping the selected one in
 * the shared GlobalSettings.NavBar code (G, M, F, W, S, A, E). A mouse press on a button stores
 * its code, resets GlobalSettings.PresetNum to "1", repaints every button through SetButtons and
 * then raises the matching Go event for the host to act on. Hover handlers swap in an "over" image
 * only for buttons that are not selected, so hovering never replaces the selected image. All
 * images are loaded from files in an Images\navbar subfolder of the folder that Folder returns.
 */
using velvibex.Functions;
using System;
using System.Windows.Input;

namespace velvibex.Controls
{
    /// <summary>
    /// Interaction logic for NavBar.xaml
    /// </summary>
    public partial class NavBar
    {
        /// <summary>
        /// Each event is raised after the NavBar code and the button images have been updated, with
        /// this control as sender and the mouse event args passed through unchanged; each has a
        /// matching protected virtual On method.
        /// </summary>
        public event EventHandler GoSpring;
        public event EventHandler GoSummer;
        public event EventHandler GoFall;
        public event EventHandler GoWinter;
        public event EventHandler GoSettings;
        public event EventHandler GoAccuSeasons;
        public event EventHandler GoEnhanced;

        /// <summary>
        /// A new Folder replaces this on every GetFolder call, so it carries no state from one
        /// image load to the next.
        /// </summary>
        private Folder myFolder;
        /// <summary>
        /// Created only when SetButtons catches an exception.
        /// </summary>
        private ErrorHandling myErr;

        /// <summary>
        /// SetButtons runs right after InitializeComponent because it needs the cmd image controls
        /// to exist. It paints the buttons from whatever GlobalSettings.NavBar holds when the
        /// control is created, and an unset or unknown code shows Settings as selected.
        /// </summary>
        public NavBar()
        {
            InitializeComponent();
            SetButtons();
        }

        private void cmdSpring_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The code must be stored before SetButtons runs, since SetButtons reads it to choose
            // which button gets its select image. It must also be stored before the event fires,
            // so handlers see the new section.
            GlobalSettings.NavBar = "G";
            // Every section press resets the preset to "1", including a press on the section that
            // is already selected.
            GlobalSettings.PresetNum = "1";
            // set the nav button states
            SetButtons();
            // Raised last, after the images have been repainted.
            OnGoSpring(e);
        }

        private void cmdSpring_MouseEnter(object sender, MouseEventArgs e)
        {
            // Skipping the selected button keeps its select image. Otherwise hovering and then
            // leaving would replace it with the plain image until the next SetButtons call.
            if (GlobalSettings.NavBar != "G")
            {
                ButtonState(cmdSpring, "btn_spring_over.png");
            }
        }

        private void cmdSpring_MouseLeave(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavBar != "G")
            {
                ButtonState(cmdSpring, "btn_spring.png");
            }
        }

        /// <summary>
        /// Same sequence as the Spring handler, using code M.
        /// </summary>
        private void cmdSummer_MouseDown(object sender, MouseButtonEventArgs e)
        {
            GlobalSettings.NavBar = "M";
            GlobalSettings.PresetNum = "1";
            // set the nav button states
            SetButtons();
            OnGoSummer(e);
        }

        private void cmdSummer_MouseEnter(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavBar != "M")
            {
                ButtonState(cmdSummer, "btn_summer_over.png");
            }
        }

        private void cmdSummer_MouseLeave(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavBar != "M")
            {
                ButtonState(cmdSummer, "btn_summer.png");
            }
        }

        private void cmdFall_MouseDown(object sender, MouseButtonEventArgs e)
        {
            GlobalSettings.NavBar = "F";
            GlobalSettings.PresetNum = "1";
            // set the nav button states
            SetButtons();
            OnGoFall(e);
        }

        private void cmdFall_MouseEnter(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavBar != "F")
            {
                ButtonState(cmdFall, "btn_fall_over.png");
            }
        }

        private void cmdFall_MouseLeave(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavBar != "F")
            {
                ButtonState(cmdFall, "btn_fall.png");
            }
        }

        private void cmdWinter_MouseDown(object sender, MouseButtonEventArgs e)
        {
            GlobalSettings.NavBar = "W";
            GlobalSettings.PresetNum = "1";
            // set the nav button states
            SetButtons();
            OnGoWinter(e);
        }

        private void cmdWinter_MouseEnter(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavBar != "W")
            {
                ButtonState(cmdWinter, "btn_winter_over.png");
            }
        }

        private void cmdWinter_MouseLeave(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavBar != "W")
            {
                ButtonState(cmdWinter, "btn_winter.png");
            }
        }

        /// <summary>
        /// Settings uses code S, which SetButtons has no case for. It reaches the default branch,
        /// and that branch is where the Settings select image is set.
        /// </summary>
        private void cmdSettings_MouseDown(object sender, MouseButtonEventArgs e)
        {
            GlobalSettings.NavBar = "S";
            GlobalSettings.PresetNum = "1";
            // set the nav button states
            SetButtons();
            OnGoSettings(e);
        }

        private void cmdSettings_MouseEnter(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavBar != "S")
            {
                ButtonState(cmdSettings, "btn_settings_over.png");
            }
        }

        private void cmdSettings_MouseLeave(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavBar != "S")
            {
                ButtonState(cmdSettings, "btn_settings.png");
            }
        }

        /// <summary>
        /// Code A marks the AccuSeason button as selected.
        /// </summary>
        private void cmdAccuSeason_MouseDown(object sender, MouseButtonEventArgs e)
        {
            GlobalSettings.NavBar = "A";
            GlobalSettings.PresetNum = "1";
            // set the nav button states
            SetButtons();
            OnGoAccuSeasons(e);
        }

        private void cmdAccuSeason_MouseEnter(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavBar != "A")
            {
                ButtonState(cmdAccuSeason, "btn_accu_over.png");
            }
        }

        private void cmdAccuSeason_MouseLeave(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavBar != "A")
            {
                ButtonState(cmdAccuSeason, "btn_accu.png");
            }
        }

        /// <summary>
        /// Code E marks the Enhanced button as selected; the hover handlers below apply the same
        /// rule as the other buttons.
        /// </summary>
        private void cmdEnhanced_MouseDown(object sender, MouseButtonEventArgs e)
        {
            GlobalSettings.NavBar = "E";
            GlobalSettings.PresetNum = "1";
            // set the nav button states
            SetButtons();
            OnGoEnhanced(e);
        }

        private void cmdEnhanced_MouseEnter(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavBar != "E")
            {
                ButtonState(cmdEnhanced, "btn_enhancements_over.png");
            }
        }

        private void cmdEnhanced_MouseLeave(object sender, MouseEventArgs e)
        {
            if (GlobalSettings.NavBar != "E")
            {
                ButtonState(cmdEnhanced, "btn_enhancements.png");
            }
        }

        /// <summary>
        /// Each On method raises its event only when at least one handler is attached, passing this
        /// control as sender. Because it is protected virtual, a subclass can override it to change
        /// or suppress the raise.
        /// </summary>
        protected virtual void OnGoSpring(EventArgs e)
        {
            if (GoSpring != null)
            {
                GoSpring(this, e);
            }
        }

        protected virtual void OnGoSummer(EventArgs e)
        {
            if (GoSummer != null)
            {
                GoSummer(this, e);
            }
        }

        protected virtual void OnGoFall(EventArgs e)
        {
            if (GoFall != null)
            {
                GoFall(this, e);
            }
        }

        protected virtual void OnGoWinter(EventArgs e)
        {
            if (GoWinter != null)
            {
                GoWinter(this, e);
            }
        }

        protected virtual void OnGoSettings(EventArgs e)
        {
            if (GoSettings != null)
            {
                GoSettings(this, e);
            }
        }
        protected virtual void OnGoAccuSeasons(EventArgs e)
        {
            if (GoAccuSeasons != null)
            {
                GoAccuSeasons(this, e);
            }
        }

        protected virtual void OnGoEnhanced(EventArgs e)
        {
            if (GoEnhanced != null)
            {
                GoEnhanced(this, e);
            }
        }


        /// <summary>
        /// Returns the base folder from a fresh Folder instance; ButtonState prefixes it to every
        /// image path.
        /// </summary>
        private string GetFolder()
        {
            myFolder = new Folder();

            return myFolder.GetFolder();
        }

        /// <summary>
        /// imgButton is one of this control's Image elements, and sFile is a file name inside the
        /// navbar image folder.
        /// </summary>
        private void ButtonState(System.Windows.Controls.Image imgButton, string sFile)
        {
            // Builds a path of the form folder\Images\navbar\file and loads it as a new
            // BitmapImage on every call, with no caching. Exceptions here are only caught when
            // ButtonState is called from SetButtons; from the hover handlers they propagate.
            imgButton.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(GetFolder() + @"\Images\navbar\" + sFile));
        }

        /// <summary>
        /// Sets all seven images in one pass, so exactly one button shows its select image and the
        /// rest show their plain image. This also clears any hover image left behind.
        /// </summary>
        private void SetButtons()
        {
            // Sets the calling thread's culture to en-US. That thread is the UI thread here, so
            // the change lasts beyond this method.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

            try
            {
                // The case follows the code stored by the MouseDown handlers. For example, after a
                // Fall press the code is F, so only cmdFall gets btn_fall_select.png.
                switch (GlobalSettings.NavBar)
                {
                    case "G":
                        ButtonState(cmdSpring, @"btn_spring_select.png");
                        ButtonState(cmdSummer, @"btn_summer.png");
                        ButtonState(cmdFall, @"btn_fall.png");
                        ButtonState(cmdWinter, @"btn_winter.png");
                        ButtonState(cmdSettings, @"btn_settings.png");
                        ButtonState(cmdAccuSeason, @"btn_accu.png");
                        ButtonState(cmdEnhanced, @"btn_enhancements.png");
                        break;
                    case "M":
                        ButtonState(cmdSpring, @"btn_spring.png");
                        ButtonState(cmdSummer, @"btn_summer_select.png");
                        ButtonState(cmdFall, @"btn_fall.png");
                        ButtonState(cmdWinter, @"btn_winter.png");
                        ButtonState(cmdSettings, @"btn_settings.png");
                        ButtonState(cmdAccuSeason, @"btn_accu.png");
                        ButtonState(cmdEnhanced, @"btn_enhancements.png");
                        break;
                    case "F":
                        ButtonState(cmdSpring, @"btn_spring.png");
                        ButtonState(cmdSummer, @"btn_summer.png");
                        ButtonState(cmdFall, @"btn_fall_select.png");
                        ButtonState(cmdWinter, @"btn_winter.png");
                        ButtonState(cmdSettings, @"btn_settings.png");
                        ButtonState(cmdAccuSeason, @"btn_accu.png");
                        ButtonState(cmdEnhanced, @"btn_enhancements.png");
                        break;
                    case "W":
                        ButtonState(cmdSpring, @"btn_spring.png");
                        ButtonState(cmdSummer, @"btn_summer.png");
                        ButtonState(cmdFall, @"btn_fall.png");
                        ButtonState(cmdWinter, @"btn_winter_select.png");
                        ButtonState(cmdSettings, @"btn_settings.png");
                        ButtonState(cmdAccuSeason, @"btn_accu.png");
                        ButtonState(cmdEnhanced, @"btn_enhancements.png");
                        break;
                    case "A":
                        ButtonState(cmdSpring, @"btn_spring.png");
                        ButtonState(cmdSummer, @"btn_summer.png");
                        ButtonState(cmdFall, @"btn_fall.png");
                        ButtonState(cmdWinter, @"btn_winter.png");
                        ButtonState(cmdSettings, @"btn_settings.png");
                        ButtonState(cmdAccuSeason, @"btn_accu_select.png");
                        ButtonState(cmdEnhanced, @"btn_enhancements.png");
                        break;
                    case "E":
                        ButtonState(cmdSpring, @"btn_spring.png");
                        ButtonState(cmdSummer, @"btn_summer.png");
                        ButtonState(cmdFall, @"btn_fall.png");
                        ButtonState(cmdWinter, @"btn_winter.png");
                        ButtonState(cmdSettings, @"btn_settings.png");
                        ButtonState(cmdAccuSeason, @"btn_accu.png");
                        ButtonState(cmdEnhanced, @"btn_enhancements_select.png");
                        break;
                    // Handles S and any other value, null included, by selecting Settings.
                    default:
                        ButtonState(cmdSpring, @"btn_spring.png");
                        ButtonState(cmdSummer, @"btn_summer.png");
                        ButtonState(cmdFall, @"btn_fall.png");
                        ButtonState(cmdWinter, @"btn_winter.png");
                        ButtonState(cmdSettings, @"btn_settings_select.png");
                        ButtonState(cmdAccuSeason, @"btn_accu.png");
                        ButtonState(cmdEnhanced, @"btn_enhancements.png");
                        break;
                }
            }
            catch (Exception ex)
            {
                // If one image fails to load, the buttons set before it keep their new images and
                // the later ones keep their old images. The exception text is passed to
                // ErrorHandling together with this file and method name.
                myErr = new ErrorHandling();
                myErr.ErrorMessage("NavBar.xaml.cs", "SetButtons()", ex.ToString());
            }
        }
    }
}
