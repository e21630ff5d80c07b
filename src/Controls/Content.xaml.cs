/*
 * Fills a season-themed info panel and hands the apply action to its host. LoadData reads
 * GlobalSettings.NavBar to pick an image, a button colour and an alert text. It then reads the
 * matching preset collection from the LiteDB file in the application folder to fill the header and
 * description. The mouse handlers recolour the apply button while the pointer is over it, and
 * clicking the preset element raises GoApply. NavBar, and optionally PresetNum, must be set before
 * LoadData runs, since nothing reads them in the constructor.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LiteDB;
using velvibex.Functions;
using velvibex.Models;

namespace velvibex.Controls
{
    public partial class Content
    {
        #region Event Handler
        /// <summary>
        /// Raised through OnGoApply when the preset element is clicked; the mouse event args are
        /// passed on unchanged as the EventArgs.
        /// </summary>
        public event EventHandler GoApply;
        #endregion

        #region Variables

        /// <summary>
        /// Holds only the image file name, not a path; SetGraphic clears it and joins it to the
        /// folder path.
        /// </summary>
        string sFile;
        /// <summary>
        /// Name of the LiteDB collection chosen from NavBar in GetPreset.
        /// </summary>
        string sPresetName;
        /// <summary>
        /// Replaced with a new Folder on every GetFolder call, so no folder value is cached between
        /// calls.
        /// </summary>
        private Folder myFolder;
        /// <summary>
        /// Stays null until a catch block creates a fresh ErrorHandling to report a caught
        /// exception.
        /// </summary>
        private ErrorHandling myErr = null;
        #endregion
        public Content()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does no work of its own and leaves the handling of GoApply to whoever subscribed.
        /// </summary>
        private void cmdPreset_Click(object sender, MouseButtonEventArgs e)
        {
            OnGoApply(e);
        }

        /// <summary>
        /// Hover shades per season: G, F and W get a brighter variant than the resting colour and M
        /// a darker one, while an unknown NavBar keeps the same green as at rest.
        /// </summary>
        private void cmdApply_MouseEnter(object sender, MouseEventArgs e)
        {
            switch (GlobalSettings.NavBar)
            {
                case "G":
                    cmdApply.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(45, 200, 45));
                    break;
                case "M":
                    cmdApply.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(220, 141, 8));
                    break;
                case "F":
                    cmdApply.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(240, 78, 19));
                    break;
                case "W":
                    cmdApply.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(47, 117, 250));
                    break;
                default:
                    cmdApply.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(45, 157, 45));
                    break;
            }
        }

        /// <summary>
        /// Restores exactly the resting colours that SetGraphic assigns, so a colour changed in one
        /// place must be changed in the other.
        /// </summary>
        private void cmdApply_MouseLeave(object sender, MouseEventArgs e)
        {
            switch (GlobalSettings.NavBar)
            {
                case "G":
                    cmdApply.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(45, 157, 45));
                    break;
                case "M":
                    cmdApply.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(246, 141, 8));
                    break;
                case "F":
                    cmdApply.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(196, 78, 19));
                    break;
                case "W":
                    cmdApply.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(47, 117, 186));
                    break;
                default:
                    cmdApply.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(45, 157, 45));
                    break;
            }
        }
        /// <summary>
        /// SetGraphic runs before GetPreset, and each catches its own exceptions, so a missing
        /// image still lets the preset text load.
        /// </summary>
        public void LoadData()
        {
            // Changes the culture of the calling thread, and it stays set after this method
            // returns.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

            try
            {
                SetGraphic();
                GetPreset();
            }
            catch (Exception e)
            {
                myErr = new ErrorHandling();
                myErr.ErrorMessage("Content.xaml.cs", "LoadData()", e.ToString());
            }
        }

        /// <summary>
        /// Protected virtual so a derived control can change how GoApply is raised; nothing happens
        /// when there are no subscribers.
        /// </summary>
        protected virtual void OnGoApply(EventArgs e)
        {
            if (GoApply != null)
            {
                GoApply(this, e);
            }
        }
        /// <summary>
        /// Returns the base folder; callers append backslash-separated subpaths for the images and
        /// the database file.
        /// </summary>
        private string GetFolder()
        {
            myFolder = new Folder();
            return myFolder.GetFolder();
        }
        private void SetGraphic()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

            try
            {
                sFile = "";
                switch (GlobalSettings.NavBar)
                {
                    case "G":
                        sFile = "info_spring.png";
                        cmdApply.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(45, 157, 45));
                        txtAlert.Text = "Spring vegetation displays in the northern hemisphere and Autumn vegetation displays in the southern hemisphere. Tropical and Temperate areas display tropical and temperate vegetation.";
                        break;
                    case "M":
                        sFile = "info_summer.png";
                        cmdApply.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(246, 141, 8));
                        txtAlert.Text = "Summer vegetation displays in the northern hemisphere and Winter vegetation displays in the southern hemisphere. Tropical and Temperate areas display tropical and temperate vegetation.";
                        break;
                    case "F":
                        sFile = "info_fall.png";
                        cmdApply.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(196, 78, 19));
                        txtAlert.Text = "Autumn vegetation displays in the northern hemisphere and Spring vegetation displays in the southern hemisphere. Tropical and Temperate areas display tropical and temperate vegetation.";
                        break;
                    case "W":
                        sFile = "info_winter.png";
                        cmdApply.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(47, 117, 186));
                        txtAlert.Text = "Winter vegetation displays in the northern hemisphere and Summer vegetation displays in the southern hemisphere. Tropical and Temperate areas display tropical and temperate vegetation.";
                        break;
                    // An empty or unknown NavBar is shown exactly like G, the spring layout.
                    default:
                        sFile = "info_spring.png";
                        cmdApply.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(45, 157, 45));
                        txtAlert.Text = "Spring vegetation displays in the northern hemisphere and Autumn vegetation displays in the southern hemisphere. Tropical and Temperate areas display tropical and temperate vegetation.";
                        break;
                }

                // For NavBar "F" this loads <folder>\Images\main\info_fall.png; an invalid URI or
                // a missing file throws and is reported by the catch below instead of leaving the
                // control.
                imgSeason.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(GetFolder() + "\\Images\\main\\" + sFile));
            }
            catch (Exception e)
            {
                myErr = new ErrorHandling();
                myErr.ErrorMessage("Content.xaml.cs", "SetGraphic()", e.ToString());
            }
        }

        private void GetPreset()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

            try
            {
                // The database is disposed when the block ends, so it is open only while the
                // presets are read.
                using (var db = new LiteDatabase(GetFolder() + "\\velvibex.db"))
                {
                    // Get presets based on navigation bar
                    switch (GlobalSettings.NavBar)
                    {
                        case "M":
                            sPresetName = "summerpresets";
                            break;
                        case "F":
                            sPresetName = "autumnpresets";
                            break;
                        case "W":
                            sPresetName = "winterpresets";
                            break;
                        default:
                            // G has no case of its own and falls here, so G and any unknown value
                            // both read springpresets, matching SetGraphic.
                            sPresetName = "springpresets";
                            break;
                    }

                    var col = db.GetCollection<_Presets>(sPresetName);

                    // With no preset selected, preset number "1" is shown.
                    if (string.IsNullOrEmpty(GlobalSettings.PresetNum))
                    {
                        var presets = col.Query().Where(x => x.PresetNum == "1").ToList();

                        // If several documents match, the last one's text wins; if none match,
                        // txtHeader and txtDesc keep whatever they showed before.
                        foreach (var preset in presets)
                        {
                            txtHeader.Text = preset.PresetName;
                            txtDesc.Text = preset.PresetDesc;
                        }
                    }
                    else
                    {
                        // PresetNum is compared as a string, so "01" would not match a stored "1".
                        var presets = col.Query().Where(x => x.PresetNum == GlobalSettings.PresetNum).ToList();

                        foreach (var preset in presets)
                        {
                            txtHeader.Text = preset.PresetName;
                            txtDesc.Text = preset.PresetDesc;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                myErr = new ErrorHandling();
                myErr.ErrorMessage("Content.xaml.cs", "GetPreset()", e.ToString());
            }
        }
    }
}
