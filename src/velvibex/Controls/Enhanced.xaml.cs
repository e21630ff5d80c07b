/*
 * Shows one content item at a time from a web service, with Back/Next paging and an
 * install/uninstall button whose label and colour follow the item's state. LoadData fetches
 * through GetContentList, fills the labels and image, and copies the item's id and install flags
 * into Functions.GlobalSettings. The install button is a shape (cmdInstall) with a text block over
 * it (txtInstall). Both forward clicks through OnGoInstall to the GoInstall event and share the
 * same hover colours. iCounter is the 1-based position and is kept between 1 and iTotalCount,
 * which comes from the last response.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace velvibex.Controls
{
    public partial class Enhanced : UserControl
    {
        /// <summary>
        /// A single HttpClient is shared by every instance of the control.
        /// </summary>
        private static HttpClient client = new HttpClient();

        /// <summary>
        /// Static, so all instances share it; GetContentList overwrites it on each fetch and sets
        /// it to null on failure.
        /// </summary>
        private static List<Models._ContentList> contentdata = new List<Models._ContentList>();
        /// <summary>
        /// True when the current item's useraction is "Install"; it selects green rather than blue
        /// hover colours.
        /// </summary>
        private bool bInstall;
        private string sContentId;

        Functions.ErrorHandling myErr;

        /// <summary>
        /// 1-based index of the item shown; it is also the value passed as both start and end in
        /// the request URL.
        /// </summary>
        private int iCounter = 1;
        /// <summary>
        /// Stays 0 until the first successful load; LoadData then sets it from the item's
        /// totalcount.
        /// </summary>
        private int iTotalCount = 0;

        //--------------------------------------------------------------------

        public event EventHandler GoInstall;

        //--------------------------------------------------------------------

        public Enhanced()
        {
            InitializeComponent();
        }

        //--------------------------------------------------------------------

        private void cmdInstall_MouseDown(object sender, MouseButtonEventArgs e)
        {
            OnGoInstall(e);
        }

        //--------------------------------------------------------------------

        private void cmdInstall_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover switches to a brighter shade of the current base colour; the MouseLeave
            // handlers restore the base colour LoadData set.
            if (bInstall == true)
            {
                cmdInstall.Fill = new SolidColorBrush(Color.FromRgb(45, 200, 45));
            }

            else
            {
                cmdInstall.Fill = new SolidColorBrush(Color.FromRgb(40, 185, 255));
            }
        }

        //--------------------------------------------------------------------

        private void cmdInstall_MouseLeave(object sender, MouseEventArgs e)
        {
            if (bInstall == true)
            {
                cmdInstall.Fill = new SolidColorBrush(Color.FromRgb(45, 157, 45));
            }

            else
            {
                cmdInstall.Fill = new SolidColorBrush(Color.FromRgb(7, 162, 238));
            }
        }

        //--------------------------------------------------------------------

        private void txtInstall_MouseDown(object sender, MouseButtonEventArgs e)
        {
            OnGoInstall(e);
        }

        //--------------------------------------------------------------------

        private void txtInstall_MouseEnter(object sender, MouseEventArgs e)
        {
            if (bInstall == true)
            {
                cmdInstall.Fill = new SolidColorBrush(Color.FromRgb(45, 200, 45));
            }

            else
            {
                cmdInstall.Fill = new SolidColorBrush(Color.FromRgb(40, 185, 255));
            }
        }

        //--------------------------------------------------------------------

        private void txtInstall_MouseLeave(object sender, MouseEventArgs e)
        {
            if (bInstall == true)
            {
                cmdInstall.Fill = new SolidColorBrush(Color.FromRgb(45, 157, 45));
            }

            else
            {
                cmdInstall.Fill = new SolidColorBrush(Color.FromRgb(7, 162, 238));
            }
        }

        //--------------------------------------------------------------------

        private async void cmdNext_Click(object sender, RoutedEventArgs e)
        {
            // Next past the end is clamped back. With 5 items and iCounter at 5, it becomes 6,
            // fails the check, is reset to 5, and item 5 is reloaded with Next disabled.
            iCounter++;

            if (iCounter <= iTotalCount)
            {
                cmdNext.IsEnabled = true;
                cmdBack.IsEnabled = true;
            }

            else
            {
                cmdNext.IsEnabled = false;
                cmdBack.IsEnabled = true;

                iCounter = iTotalCount;
            }

            // LoadData may turn Next off again when iCounter equals the item's totalcount, so Next
            // is disabled on the last item even when this branch enabled it.
            await LoadData(iCounter);
        }

        //--------------------------------------------------------------------

        private async void cmdBack_Click(object sender, RoutedEventArgs e)
        {
            iCounter--;

            // The lower bound is 1. From 2, iCounter drops to 1 and Back is disabled; from 1, it
            // stays at 1 and item 1 is reloaded.
            if (iCounter <= 1)
            {
                iCounter = 1;
                cmdBack.IsEnabled = false;
            }

            else
            {
                cmdBack.IsEnabled = true;
            }

            if (iCounter <= iTotalCount)
            {
                cmdNext.IsEnabled = true;
            }

            else
            {
                cmdNext.IsEnabled = false;
            }

            await LoadData(iCounter);
        }

        //--------------------------------------------------------------------

        public async Task<bool> Load()
        {
            // Sets the calling thread's culture to en-US before loading.
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                // LoadData reads the iCounter field rather than its argument when fetching, so
                // this loads whatever position iCounter holds (1 on a new control).
                await LoadData(1);
            }

            catch (Exception)
            {
            }

            // Returns true whether or not the load succeeded; failures only show in the error
            // label and in ErrorHandling.
            return true;
        }

        //--------------------------------------------------------------------

        protected virtual void OnGoInstall(EventArgs e)
        {
            // Raises GoInstall only when at least one handler is attached.
            GoInstall?.Invoke(this, e);
        }

        //--------------------------------------------------------------------

        private async Task<bool> LoadData(int _Counter)
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                // Install is disabled while loading, so a click cannot act on the previous item's
                // global state.
                this.cmdInstall.IsEnabled = false;

                this.lblErrormsg.Visibility = Visibility.Visible;
                this.lblErrormsg.Text = "Loading - please stand by";

                this.lblLoading.Visibility = Visibility.Visible;

                // The fetch uses iCounter, while _Counter only feeds the "x of y" label.
                contentdata = await GetContentList(iCounter);

                if (contentdata != null)
                {
                    // The request asks for start=end=iCounter, so one item is expected; if more
                    // come back, the last one's values are the ones left on screen.
                    foreach (var item in contentdata)
                    {
                        Functions.GlobalSettings.ContentId = item.contentid;
                        lblContentName.Text = item.contentname;
                        lblContentDesc.Text = item.contentdesc;
                        lblCounts.Text = _Counter.ToString() + " of " + item.totalcount;

                        // Any useraction other than exactly "Install" (case-sensitive) is treated
                        // as uninstall.
                        if (item.useraction == "Install")
                        {
                            bInstall = true;
                            Functions.GlobalSettings.ContentInstall = true;
                            Functions.GlobalSettings.ContentRefuse = false;
                            txtInstall.Text = "Install Content";
                            cmdInstall.Fill = new SolidColorBrush(Color.FromRgb(45, 157, 45));
                        }

                        else
                        {
                            bInstall = false;
                            Functions.GlobalSettings.ContentInstall = false;
                            Functions.GlobalSettings.ContentRefuse = true;
                            txtInstall.Text = "Uninstall Content";
                            cmdInstall.Fill = new SolidColorBrush(Color.FromRgb(7, 162, 238));
                        }

                        // Convert.ToInt32 throws on non-numeric text. That is caught below and
                        // leaves the loading state on screen with Install disabled.
                        iTotalCount = Convert.ToInt32(item.totalcount);

                        if (iCounter == Convert.ToInt32(item.totalcount))
                        {
                            cmdNext.IsEnabled = false;
                        }

                        else
                        {
                            cmdNext.IsEnabled = true;
                        }

                        string url = item.imgurl;
                        BitmapImage iImg = new BitmapImage();
                        iImg.BeginInit();
                        // UriKind.Absolute means a relative or empty imgurl throws here, before
                        // the image is assigned.
                        iImg.UriSource = new Uri(url, UriKind.Absolute);
                        iImg.EndInit();
                        ImgGraphic.Source = iImg;
                    }

                    this.cmdInstall.IsEnabled = true;
                    this.lblErrormsg.Visibility = Visibility.Hidden;
                    this.lblLoading.Visibility = Visibility.Hidden;
                }

                else
                {
                    // The empty exception sends control to the catch, which logs it; the error
                    // text stays visible and Install stays disabled.
                    lblErrormsg.Text = "Data not found. Please contact support.";
                    this.lblLoading.Visibility = Visibility.Hidden;
                    throw new Exception();
                }
            }

            catch (Exception ex)
            {
                // Errors are reported through ErrorHandling and not rethrown, so callers always
                // get true.
                myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("Enhanced.cs", "LoadData()", ex.ToString());
            }

            return true;
        }

        //--------------------------------------------------------------------

        private static async Task<List<Models._ContentList>> GetContentList(int _Counter)
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                // Serial key and server id are URL-escaped, and a null value becomes an empty
                // parameter.
                string sWebUrl = "https://contentservices.example/webapi/api/accuseason?prodkey=" +
                Uri.EscapeDataString(Functions.GlobalSettings.SerialKey ?? "") + "&userid=" + Uri.EscapeDataString(Functions.GlobalSettings.ServerId ?? "") +
                "&start=" + _Counter.ToString() + "&end=" + _Counter.ToString();

                // GetStringAsync throws on a non-success HTTP status, which leads to the catch and
                // a null result.
                string results = await client.GetStringAsync(sWebUrl);

                if (results != null)
                {
                    // A JSON body of "null" deserializes to null, which LoadData handles as "Data
                    // not found".
                    contentdata = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Models._ContentList>>(results);
                }
            }

            catch (Exception ex)
            {
                Functions.ErrorHandling myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("Enhanced.cs", "GetContentList()", ex.ToString());
                // Null tells LoadData that the fetch failed; the shared list is cleared as well.
                contentdata = null;
            }

            return contentdata;
        }

        //--------------------------------------------------------------------
    }
}
