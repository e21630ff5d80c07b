/*
 * A WPF control that shows preset thumbnails five at a time from a LiteDB collection, chosen by
 * the GlobalSettings.NavBar code. Clicking a thumbnail, its caption or its hourglass outlines that
 * slot and writes the slot's record Id and PresetNum into GlobalSettings. It then raises GoPreset.
 * LoadData must run first: it resets paging to Ids 1..5, fills the slots, then InitPagerButtons
 * counts the records and sets the arrow state. The arrow handlers shift the Id window and reload
 * through LoadImages. They rely on the page counters and the fnSeason token that InitPagerButtons
 * sets.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows;
using LiteDB;
using velvibex.Functions;
using velvibex.Models;

namespace velvibex.Controls
{
    public partial class ImageNavBar : UserControl
    {
        /// <summary>
        /// Raised after a slot click, once GlobalSettings already holds the chosen PresetId and
        /// PresetNum, so subscribers can read them straight away.
        /// </summary>
        public event EventHandler GoPreset;

        /// <summary>
        /// Arrow gates: both stay false until InitPagerButtons runs, so clicks on the arrows before
        /// LoadData do nothing.
        /// </summary>
        private bool bLeftEnabled;
        private bool bRightEnabled;
        /// <summary>
        /// Slot position, 1 to 5, used while LoadImages walks the query result; it stops at 6 so
        /// further records are ignored.
        /// </summary>
        private int iCounter;
        /// <summary>
        /// Inclusive record-Id window of the current page, which LoadImages queries with Id &gt;=
        /// iStart and Id &lt;= iEnd.
        /// </summary>
        private int iStart;
        private int iEnd;
        /// <summary>
        /// Record count of the current collection, refreshed by both InitPagerButtons and
        /// LoadImages.
        /// </summary>
        private int iRecCount;
        /// <summary>
        /// Number of five-record pages, for example 12 records give 3; 0 when the collection is
        /// empty.
        /// </summary>
        private int iPacks;
        /// <summary>
        /// One-based current page; the arrow handlers compare it with iPacks to decide when to grey
        /// an arrow out.
        /// </summary>
        private int iPacksCounter;
        /// <summary>
        /// LiteDB collection name derived from GlobalSettings.NavBar.
        /// </summary>
        private string sPresetName;

        /// <summary>
        /// Record Id shown in each slot, 0 when the slot is empty; copied to
        /// GlobalSettings.PresetId on click.
        /// </summary>
        private int iNum0;
        private int iNum1;
        private int iNum2;
        private int iNum3;
        private int iNum4;

        /// <summary>
        /// PresetNum of each slot, null when the slot is empty; copied to GlobalSettings.PresetNum
        /// on click.
        /// </summary>
        private string sNum0;
        private string sNum1;
        private string sNum2;
        private string sNum3;
        private string sNum4;

        private string sFileLeft;
        private string sFileRight;
        /// <summary>
        /// Season token used in the pager arrow file names; it is set only by InitPagerButtons and
        /// read by the arrow handlers.
        /// </summary>
        private string fnSeason;

        private Folder myFolder;
        private ErrorHandling myErr;

        public ImageNavBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Every slot has three handlers, for its image, caption and hourglass, and they all run
        /// the same steps. The stroke colour is set before RectShow shows only this slot's
        /// rectangle. Clicking an empty slot publishes Id 0 and a null PresetNum.
        /// </summary>
        private void Img0_MouseDown(object sender, MouseButtonEventArgs e)
        {
            RectSelect(Rect0);
            RectShow(Visibility.Visible, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden);
            GlobalSettings.PresetId = iNum0;
            GlobalSettings.PresetNum = sNum0;
            // Passes the mouse event args on as plain EventArgs.
            OnGoPreset(e);
        }

        private void txtImg0_MouseDown(object sender, MouseButtonEventArgs e)
        {
            RectSelect(Rect0);
            RectShow(Visibility.Visible, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden);
            GlobalSettings.PresetId = iNum0;
            GlobalSettings.PresetNum = sNum0;
            OnGoPreset(e);
        }

        private void HrGlass0_MouseDown(object sender, MouseButtonEventArgs e)
        {
            RectSelect(Rect0);
            RectShow(Visibility.Visible, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden);
            GlobalSettings.PresetId = iNum0;
            GlobalSettings.PresetNum = sNum0;
            OnGoPreset(e);
        }

        private void Img1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            RectSelect(Rect1);
            RectShow(Visibility.Hidden, Visibility.Visible, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden);
            GlobalSettings.PresetId = iNum1;
            GlobalSettings.PresetNum = sNum1;
            OnGoPreset(e);
        }

        private void txtImg1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            RectSelect(Rect1);
            RectShow(Visibility.Hidden, Visibility.Visible, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden);
            GlobalSettings.PresetId = iNum1;
            GlobalSettings.PresetNum = sNum1;
            OnGoPreset(e);
        }

        private void HrGlass1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            RectSelect(Rect1);
            RectShow(Visibility.Hidden, Visibility.Visible, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden);
            GlobalSettings.PresetId = iNum1;
            GlobalSettings.PresetNum = sNum1;
            OnGoPreset(e);
        }

        private void Img2_MouseDown(object sender, MouseButtonEventArgs e)
        {
            RectSelect(Rect2);
            RectShow(Visibility.Hidden, Visibility.Hidden, Visibility.Visible, Visibility.Hidden, Visibility.Hidden);
            GlobalSettings.PresetId = iNum2;
            GlobalSettings.PresetNum = sNum2;
            OnGoPreset(e);
        }

        private void txtImg2_MouseDown(object sender, MouseButtonEventArgs e)
        {
            RectSelect(Rect2);
            RectShow(Visibility.Hidden, Visibility.Hidden, Visibility.Visible, Visibility.Hidden, Visibility.Hidden);
            GlobalSettings.PresetId = iNum2;
            GlobalSettings.PresetNum = sNum2;
            OnGoPreset(e);
        }

        private void HrGlass2_MouseDown(object sender, MouseButtonEventArgs e)
        {
            RectSelect(Rect2);
            RectShow(Visibility.Hidden, Visibility.Hidden, Visibility.Visible, Visibility.Hidden, Visibility.Hidden);
            GlobalSettings.PresetId = iNum2;
            GlobalSettings.PresetNum = sNum2;
            OnGoPreset(e);
        }

        private void Img3_MouseDown(object sender, MouseButtonEventArgs e)
        {
            RectSelect(Rect3);
            RectShow(Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Visible, Visibility.Hidden);
            GlobalSettings.PresetId = iNum3;
            GlobalSettings.PresetNum = sNum3;
            OnGoPreset(e);
        }

        private void txtImg3_MouseDown(object sender, MouseButtonEventArgs e)
        {
            RectSelect(Rect3);
            RectShow(Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Visible, Visibility.Hidden);
            GlobalSettings.PresetId = iNum3;
            GlobalSettings.PresetNum = sNum3;
            OnGoPreset(e);
        }

        private void HrGlass3_MouseDown(object sender, MouseButtonEventArgs e)
        {
            RectSelect(Rect3);
            RectShow(Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Visible, Visibility.Hidden);
            GlobalSettings.PresetId = iNum3;
            GlobalSettings.PresetNum = sNum3;
            OnGoPreset(e);
        }

        private void Img4_MouseDown(object sender, MouseButtonEventArgs e)
        {
            RectSelect(Rect4);
            RectShow(Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Visible);
            GlobalSettings.PresetId = iNum4;
            GlobalSettings.PresetNum = sNum4;
            OnGoPreset(e);
        }

        private void txtImg4_MouseDown(object sender, MouseButtonEventArgs e)
        {
            RectSelect(Rect4);
            RectShow(Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Visible);
            GlobalSettings.PresetId = iNum4;
            GlobalSettings.PresetNum = sNum4;
            OnGoPreset(e);
        }

        private void HrGlass4_MouseDown(object sender, MouseButtonEventArgs e)
        {
            RectSelect(Rect4);
            RectShow(Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Visible);
            GlobalSettings.PresetId = iNum4;
            GlobalSettings.PresetNum = sNum4;
            OnGoPreset(e);
        }

        /// <summary>
        /// Moves back one page if the left arrow is active, then greys the arrow out once the first
        /// page is reached.
        /// </summary>
        private void imgLeft_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (bLeftEnabled == true)
            {
                // True on any valid page, because iPacksCounter never goes above iPacks while the
                // right arrow is active.
                if (iPacks >= iPacksCounter)
                {
                    bLeftEnabled = true;
                    bRightEnabled = true;
                    // Reverses the right arrow's shift exactly, so 6..11 goes back to 1..5.
                    iStart = iStart - 5;
                    iEnd = iEnd - 6;
                    LoadImages(iStart, iEnd);
                    PagerButtonImage(imgLeft, fnSeason, "back", true);
                    PagerButtonImage(imgRight, fnSeason, "next", true);
                    iPacksCounter = iPacksCounter - 1;
                }

                // Clamps the counter to 1 so a page count below one can never carry into later
                // clicks.
                if (iPacksCounter <= 1)
                {
                    bLeftEnabled = false;
                    PagerButtonImage(imgLeft, fnSeason, "back", false);
                    iPacksCounter = 1;
                }
            }
        }

        /// <summary>
        /// Moves forward one page if the right arrow is active, then disables the arrow when the
        /// last page is reached.
        /// </summary>
        private void imgRight_MouseDown(object sender, MouseButtonEventArgs e)
        {

            if (bRightEnabled == true)
            {
                if (iPacks >= iPacksCounter)
                {
                    bRightEnabled = true;
                    bLeftEnabled = true;
                    // Start moves by 5 and end by 6, so from 1..5 the window becomes 6..11.
                    // LoadImages still fills only the first five records it gets.
                    iStart = iStart + 5;
                    iEnd = iEnd + 6;
                    LoadImages(iStart, iEnd);
                    PagerButtonImage(imgRight, fnSeason, "next", true);
                    PagerButtonImage(imgLeft, fnSeason, "back", true);
                    iPacksCounter = iPacksCounter + 1;
                }

                // The right arrow is disabled only on an exact match with iPacks; the left
                // handler's decrement always lowers the counter below that again.
                if (iPacks == iPacksCounter)
                {
                    bRightEnabled = false;
                    PagerButtonImage(imgRight, fnSeason, "next", false);
                }
            }
        }

        /// <summary>
        /// Entry point that puts the control on page one, slot 0. Exceptions are reported through
        /// ErrorHandling rather than thrown to the caller.
        /// </summary>
        public void LoadData()
        {
            // Sets the calling thread's culture to en-US; the change stays on that thread after
            // the method returns.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                iStart = 1;
                iEnd = 5;
                iCounter = 0;
                iPacks = 0;
                iPacksCounter = 1;
                bLeftEnabled = false;
                bRightEnabled = false;
                // The selection is reset to 1 whether or not a record with Id 1 exists.
                GlobalSettings.PresetNum = "1";
                GlobalSettings.PresetId = 1;

                // Images load before InitPagerButtons, so fnSeason is not yet set at this point.
                // The arrows stay inert until the pager setup that follows has run.
                LoadImages(iStart, iEnd);
                RectSelect(Rect0);
                RectShow(Visibility.Visible, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden);
                InitPagerButtons();
            }
            catch (Exception ex)
            {
                myErr = new ErrorHandling();
                myErr.ErrorMessage("ImageNavBar.xaml.cs", "LoadData()", ex.ToString());
            }
        }

        /// <summary>
        /// Raises GoPreset with this control as sender; nothing happens if there are no
        /// subscribers.
        /// </summary>
        protected virtual void OnGoPreset(EventArgs e)
        {
            GoPreset?.Invoke(this, e);
        }

        /// <summary>
        /// Base folder for the database, the preset images and the navigation images; a new Folder
        /// is created on each call.
        /// </summary>
        private string GetFolder()
        {
            myFolder = new Folder();
            return myFolder.GetFolder();
        }

        /// <summary>
        /// Blanks all five slots before a reload, so slots with no matching record show no picture,
        /// no caption and an Id of 0.
        /// </summary>
        private void ResetText()
        {
            txtImg0.Text = "";
            txtImg1.Text = "";
            txtImg2.Text = "";
            txtImg3.Text = "";
            txtImg4.Text = "";

            Img0.Source = null;
            Img1.Source = null;
            Img2.Source = null;
            Img3.Source = null;
            Img4.Source = null;

            iNum0 = iNum1 = iNum2 = iNum3 = iNum4 = 0;
            sNum0 = sNum1 = sNum2 = sNum3 = sNum4 = null;
        }

        /// <summary>
        /// Builds the thumbnail path as base\Presets\season\folder\file from the record's own
        /// fields. Uri needs an absolute path here, or it throws.
        /// </summary>
        private void ButtonImage(Image imgButton, string sSeason, string sFolder, string sFile)
        {
            imgButton.Source = new BitmapImage(new Uri(GetFolder() + "\\Presets\\" + sSeason + "\\" + sFolder + "\\" + sFile));
        }

        /// <summary>
        /// Loads the arrow image thumb_nav_{season}_{button}_active.png, or the _inactive file when
        /// bActive is false.
        /// </summary>
        private void PagerButtonImage(Image imgButton, string sSeason, string sButton, bool bActive)
        {
            if (bActive == true)
            {
                imgButton.Source = new BitmapImage(new Uri(GetFolder() + "\\Images\\imagebar\\thumb_nav_" + sSeason + "_" + sButton + "_active.png"));
            }
            else
            {
                imgButton.Source = new BitmapImage(new Uri(GetFolder() + "\\Images\\imagebar\\thumb_nav_" + sSeason + "_" + sButton + "_inactive.png"));
            }
        }

        /// <summary>
        /// Outlines a slot rectangle in a colour set by the NavBar code. It uses the same
        /// M/F/W/default mapping as InitPagerButtons and LoadImages.
        /// </summary>
        private void RectSelect(System.Windows.Shapes.Rectangle rectObject)
        {
            switch (GlobalSettings.NavBar)
            {
                case "M":
                    rectObject.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(246, 141, 8));
                    break;
                case "F":
                    rectObject.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(196, 78, 19));
                    break;
                case "W":
                    rectObject.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(47, 117, 186));
                    break;
                default:
                    rectObject.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(45, 157, 45));
                    break;
            }
        }

        /// <summary>
        /// Sets all five outline visibilities in one call, so selecting a slot also hides the
        /// previous selection.
        /// </summary>
        private void RectShow(Visibility vRect0, Visibility vRect1, Visibility vRect2, Visibility vRect3, Visibility vRect4)
        {
            Rect0.Visibility = vRect0;
            Rect1.Visibility = vRect1;
            Rect2.Visibility = vRect2;
            Rect3.Visibility = vRect3;
            Rect4.Visibility = vRect4;
        }

        /// <summary>
        /// Works out the page count and the starting arrow state for the current season collection.
        /// It also sets fnSeason, which the arrow handlers need.
        /// </summary>
        private void InitPagerButtons()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                // The database is opened per call and disposed at the end of the using block.
                using (var db = new LiteDatabase(GetFolder() + "\\" + "velvibex.db"))
                {
                    // Any NavBar value other than M, F or W falls back to the spring collection
                    // and images.
                    switch (GlobalSettings.NavBar)
                    {
                        case "M":
                            sPresetName = "summerpresets";
                            fnSeason = "summer";
                            break;
                        case "F":
                            sPresetName = "autumnpresets";
                            fnSeason = "fall";
                            break;
                        case "W":
                            sPresetName = "winterpresets";
                            fnSeason = "winter";
                            break;
                        default:
                            sPresetName = "springpresets";
                            fnSeason = "spring";
                            break;
                    }

                    var presets = db.GetCollection<_Presets>(sPresetName);
                    iRecCount = presets.Count();
                    // Decimal division keeps the fraction for Math.Ceiling; integer division would
                    // turn 12/5 into 2 rather than 3.
                    iPacks = Convert.ToInt32(Math.Ceiling(Convert.ToDecimal(iRecCount) / 5));

                    // More than five records means there is a second page, so only the right arrow
                    // starts active; with five or fewer both arrows are inactive.
                    if (iRecCount > 5)
                    {
                        bLeftEnabled = false;
                        bRightEnabled = true;
                        PagerButtonImage(imgRight, fnSeason, "next", true);
                        PagerButtonImage(imgLeft, fnSeason, "back", false);
                    }
                    else
                    {
                        bLeftEnabled = false;
                        bRightEnabled = false;
                        sFileRight = "thumb_nav_" + fnSeason + "_next_inactive.png";
                        PagerButtonImage(imgRight, fnSeason, "next", false);
                        PagerButtonImage(imgLeft, fnSeason, "back", false);
                    }
                }
            }
            catch (Exception ex)
            {
                myErr = new ErrorHandling();
                myErr.ErrorMessage("ImageNavBar.xaml.cs", "LoadPagers()", ex.ToString());
            }
        }

        /// <summary>
        /// Fills the five slots from the season collection with records whose Id lies in the
        /// inclusive range. Errors are reported, not thrown, and leave the slots as ResetText left
        /// them.
        /// </summary>
        private void LoadImages(int iStartRec, int iEndRec)
        {

            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                // Clearing first means a short page, such as three matches, leaves slots 3 and 4
                // empty rather than showing the previous page.
                ResetText();
                using (var db = new LiteDatabase(GetFolder() + "\\" + "velvibex.db"))
                {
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
                            sPresetName = "springpresets";
                            break;
                    }

                    var presets = db.GetCollection<_Presets>(sPresetName);
                    iRecCount = presets.Count();
                    // Selects by Id value, not by position, so the page shows whichever records
                    // have Ids inside the window.
                    var myList = presets.Query().Where(x => x.Id >= iStartRec && x.Id <= iEndRec).ToList();

                    // Slots are filled in the order the query returns the records, starting at
                    // slot 0.
                    iCounter = 1;
                    foreach (_Presets item in myList)
                    {
                        if (iCounter == 1)
                        {
                            iNum0 = item.Id;
                            sNum0 = item.PresetNum;
                            ButtonImage(Img0, item.Season, item.PresetFolder, item.SliderImage);
                            txtImg0.Text = item.PresetName;
                        }

                        if (iCounter == 2)
                        {
                            iNum1 = item.Id;
                            sNum1 = item.PresetNum;
                            ButtonImage(Img1, item.Season, item.PresetFolder, item.SliderImage);
                            txtImg1.Text = item.PresetName;
                        }

                        if (iCounter == 3)
                        {
                            iNum2 = item.Id;
                            sNum2 = item.PresetNum;
                            ButtonImage(Img2, item.Season, item.PresetFolder, item.SliderImage);
                            txtImg2.Text = item.PresetName;
                        }

                        if (iCounter == 4)
                        {
                            iNum3 = item.Id;
                            sNum3 = item.PresetNum;
                            ButtonImage(Img3, item.Season, item.PresetFolder, item.SliderImage);
                            txtImg3.Text = item.PresetName;
                        }

                        if (iCounter == 5)
                        {
                            iNum4 = item.Id;
                            sNum4 = item.PresetNum;
                            ButtonImage(Img4, item.Season, item.PresetFolder, item.SliderImage);
                            txtImg4.Text = item.PresetName;
                        }

                        // The counter stops at 6, so a sixth or later record in a wider window
                        // matches no slot and is skipped.
                        if (iCounter <= 5)
                        {
                            iCounter = iCounter + 1;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                myErr = new ErrorHandling();
                myErr.ErrorMessage("ImageNavBar.xaml.cs", "LoadImages()", ex.ToString());
            }
        }
    }
}
