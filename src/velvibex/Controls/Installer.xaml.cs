/*
 * Runs a one-shot download-and-install sequence for a list of content files inside a user control.
 * Load stores the list, reads settings and starts a Windows Forms timer. The first tick, about 2.5
 * seconds later, stops the timer and runs DownloadFiles. DownloadFiles saves each file under the
 * local working folder, calls InstallFiles to copy the install folder into the simulator folder
 * and write a log, then deletes the local copy. Status goes to the labels and progress bar, and
 * the host learns of the user's choice through the GoOk and GoClose events; each step reports its
 * own exceptions to the error handler instead of rethrowing them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace velvibex.Controls
{
    /// <summary>
    /// Interaction logic for Installer.xaml
    /// </summary>
    public partial class Installer : UserControl
    {
        private static HttpClient client = new HttpClient();
        /// <summary>
        /// Static, so every instance shares it; Load replaces it with the caller's list, and
        /// DownloadFiles walks it in order.
        /// </summary>
        private static List<Models._ContentFiles> filedata = new List<Models._ContentFiles>();

        /// <summary>
        /// Created anew at each catch site and used only to report the exception text with a file
        /// and method label.
        /// </summary>
        Functions.ErrorHandling myErr;
        Functions.Folder myFolder;
        /// <summary>
        /// Filled by LoadSettings before the timer starts; no member of it is read in this class.
        /// </summary>
        Functions.Settings mySet;

        /// <summary>
        /// Relative path of the file being downloaded (install folder, backslash, file name),
        /// joined to the working folder to form the save target.
        /// </summary>
        private string sFileUrl;

        /// <summary>
        /// A Windows Forms timer raises Tick on the thread that created it, so the handler can
        /// update the WPF controls directly.
        /// </summary>
        System.Windows.Forms.Timer tmrStart;

        //----------------------------------------------------------------------

        public event EventHandler GoClose;

        /// <summary>
        /// Raised only by clicking the OK button, which is enabled again only at the end of
        /// InstallFiles.
        /// </summary>
        public event EventHandler GoOk;

        //----------------------------------------------------------------------

        public Installer()
        {
            InitializeComponent();
        }

        //----------------------------------------------------------------------

        private void cmdClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Both close handlers raise the same GoClose event, so the host cannot tell which
            // control was used.
            OnGoClose(e);
        }

        //----------------------------------------------------------------------

        private void xClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            OnGoClose(e);
        }

        //----------------------------------------------------------------------

        private void cmdOK_Click(object sender, RoutedEventArgs e)
        {
            OnGoOk(e);
        }

        //----------------------------------------------------------------------

        private void WcWeb_DownloadProgressChanged(
        object sender, DownloadProgressChangedEventArgs e)
        {
            // Update progress bar.
            prgDownload.Value = e.ProgressPercentage;
        }

        //----------------------------------------------------------------------

        private async void TmrStart_Tick(object sender, EventArgs e)
        {
            // Disabling first makes the timer fire once; otherwise a second tick during the
            // awaited download would start another run.
            tmrStart.Enabled = false;

            lblFileName.Content = "Starting process...";
            prgDownload.Visibility = Visibility.Visible;

            // No exception surfaces here because DownloadFiles catches its own.
            await this.DownloadFiles();
        }

        //----------------------------------------------------------------------

        protected virtual void OnGoOk(EventArgs e)
        {
            GoOk?.Invoke(this, e);
        }

        //----------------------------------------------------------------------

        protected virtual void OnGoClose(EventArgs e)
        {
            GoClose?.Invoke(this, e);
        }

        //----------------------------------------------------------------------

        public void Load(List<Models._ContentFiles> _Data)
        {
            // Changes the culture of the calling thread, normally the UI thread, and the change
            // stays after Load returns, so later culture-sensitive formatting on that thread, such
            // as the log dates, uses en-US.
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                // OK stays disabled until InstallFiles finishes, so GoOk cannot be raised
                // mid-install.
                this.cmdOK.IsEnabled = false;

                this.lblDir.Text = "We are about to start the process to install the new content into the flight simulator. Please stand by.";

                this.lblFileName.Content = "";
                prgDownload.Visibility = Visibility.Hidden;

                // Stores a reference to the caller's list, not a copy; changes to it before the
                // timer fires are seen by DownloadFiles.
                filedata = _Data;

                LoadSettings();

                tmrStart = new System.Windows.Forms.Timer();
                tmrStart.Enabled = true;
                // Milliseconds, so the download begins about 2.5 seconds after Load.
                tmrStart.Interval = 2500;
                tmrStart.Tick += TmrStart_Tick;
            }

            catch (Exception ex)
            {
                myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("Installer.xaml.cs", "Load", ex.ToString());
            }
        }

        //----------------------------------------------------------------------

        private string GetFolder()
        {
            // Builds a new Folder helper on every call; the path returned is the working folder
            // that downloads go into and are later deleted from.
            myFolder = new Functions.Folder();
            return myFolder.GetFolder();
        }

        //----------------------------------------------------------------------

        private void LoadSettings()
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                mySet = new Functions.Settings();
                // A failure here is only reported; Load still goes on to start the timer and the
                // install proceeds.
                mySet.GetSettings();
            }

            catch (Exception ex)
            {
                myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("Installer.xaml.cs", "LoadSettings", ex.ToString());
            }
        }

        //----------------------------------------------------------------------

        private async System.Threading.Tasks.Task DownloadFiles()
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                this.lblDir.Text = "We are downloading the necessary content files. Please stand by.";
                this.lblFileName.Content = "Downloading files...";
                prgDownload.Value = 0;

                await System.Threading.Tasks.Task.Delay(1000);

                using (WebClient wcWeb = new WebClient())
                {
                    // One WebClient serves every file in turn, and its progress is per download,
                    // so the bar climbs from 0 to 100 again for each file.
                    wcWeb.DownloadProgressChanged
                    += new DownloadProgressChangedEventHandler(WcWeb_DownloadProgressChanged);

                    foreach (var item in filedata)
                    {
                        // An item with no install folder throws into the catch: earlier files stay
                        // downloaded, later ones are not fetched and nothing is installed.
                        if (!string.IsNullOrEmpty(item.installfolder))
                        {
                            // Example: working folder C:\App and installfolder Tex give
                            // C:\App\Tex, created if missing so the download has a target
                            // directory.
                            if (!Directory.Exists(GetFolder() + @"\" + item.installfolder))
                            {
                                System.IO.Directory.CreateDirectory(GetFolder() + @"\" + item.installfolder);
                            }

                            // Overwritten for each item, so after the loop it holds the last
                            // item's folder, and that single folder is what InstallFiles copies
                            // and the cleanup below deletes.
                            Functions.GlobalSettings.InstallFolder = item.installfolder;
                            sFileUrl = item.installfolder + @"\" + item.filesname;

                            this.lblFileName.Content = item.filesname;

                            // Awaited, so files download one after another.
                            await wcWeb.DownloadFileTaskAsync(new
                            Uri(item.urlfiles), GetFolder() + @"\" + sFileUrl);
                        }

                        else
                        {
                            throw new Exception();
                        }
                    }
                }

                this.lblDir.Text = "We are now installing your new content into the flight simulator. Please stand by.";
                this.lblFileName.Content = "Installing files...";
                prgDownload.Value = 0;

                await System.Threading.Tasks.Task.Delay(1500);
                // Not awaited, but InstallFiles runs synchronously up to its first await, which
                // comes after the copy and log, so the deletion below happens only once the copy
                // is done.
                InstallFiles();

                // An empty InstallFolder, for example when the list was empty and the global was
                // never set, throws into the catch and skips the cleanup.
                if (!string.IsNullOrEmpty(Functions.GlobalSettings.InstallFolder))
                {
                    if (Directory.Exists(GetFolder() + @"\" + Functions.GlobalSettings.InstallFolder))
                    {
                        Directory.Delete(GetFolder() + @"\" + Functions.GlobalSettings.InstallFolder, true);
                    }
                }

                else
                {
                    throw new Exception();
                }
            }

            catch (Exception ex)
            {
                myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("Download.xaml.cs", "DownloadFiles", ex.ToString());
            }
        }

        //----------------------------------------------------------------------

        private async void InstallFiles()
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                // Opening with a path alone overwrites any earlier log in the working folder.
                using (StreamWriter myWrite = new StreamWriter(GetFolder() + @"\installlog.txt"))
                {
                    myWrite.WriteLine("TELRETIA - ACCUSEASON - INSTALLATION LOG");
                    myWrite.WriteLine("DATE OF LOG: " + System.DateTime.Now.ToLongDateString() + " - " + System.DateTime.Now.ToLongTimeString());
                    myWrite.WriteLine("-----------------------------------------------------------------------------------------");

                    if (!string.IsNullOrEmpty(Functions.GlobalSettings.InstallFolder))
                    {
                        if (!Directory.Exists(Functions.GlobalSettings.SimFolder + @"\" + Functions.GlobalSettings.InstallFolder))
                        {
                            System.IO.Directory.CreateDirectory(Functions.GlobalSettings.SimFolder + @"\" + Functions.GlobalSettings.InstallFolder);
                        }

                        else
                        {
                            // An existing target is removed with its contents and recreated, so
                            // the simulator folder ends up holding only the newly downloaded files
                            // rather than a merge with older ones.
                            System.IO.Directory.Delete(Functions.GlobalSettings.SimFolder + @"\" + Functions.GlobalSettings.InstallFolder, true);
                            System.IO.Directory.CreateDirectory(Functions.GlobalSettings.SimFolder + @"\" + Functions.GlobalSettings.InstallFolder);
                        }

                        myWrite.WriteLine("ITEM # 1 - Created required folder: " + Functions.GlobalSettings.InstallFolder);
                        myWrite.WriteLine(Environment.NewLine);
                    }

                    else
                    {
                        throw new Exception();
                    }

                    if (!string.IsNullOrEmpty(Functions.GlobalSettings.SimFolder))
                    {
                        if (Directory.Exists(Functions.GlobalSettings.SimFolder))
                        {
                            System.Threading.Thread.Sleep(1000);

                            // Copies the whole downloaded tree with overwrite on; the source must
                            // still exist here, which the call order in DownloadFiles ensures.
                            Microsoft.VisualBasic.FileIO.FileSystem.CopyDirectory
                            (GetFolder() + @"\" + Functions.GlobalSettings.InstallFolder,
                            Functions.GlobalSettings.SimFolder + @"\" + Functions.GlobalSettings.InstallFolder, true);

                            myWrite.WriteLine("ITEM # 2 - COPIED MAIN TEXTURE FOLDER");
                            myWrite.WriteLine(Environment.NewLine);
                            myWrite.WriteLine("FROM: " + GetFolder() + @"\Files\" + Functions.GlobalSettings.InstallFolder);
                            myWrite.WriteLine("TO: " + Functions.GlobalSettings.SimFolder + @"\" + Functions.GlobalSettings.InstallFolder);
                            myWrite.WriteLine(Environment.NewLine);
                            myWrite.WriteLine(Environment.NewLine);
                            myWrite.WriteLine(Environment.NewLine);
                            myWrite.WriteLine("TELRETIA - ACCUSEASON - INSTALL COMPLETE!");
                        }
                    }

                    else
                    {
                        throw new Exception();
                    }
                }

                // First await in this method; control returns to DownloadFiles here, and the UI
                // updates below resume on the UI thread about a second later.
                await System.Threading.Tasks.Task.Delay(1000);

                this.prgDownload.Value = 100;
                this.cmdOK.Content = "Finish";
                this.lblDir.Text = "We have completed the install of the new content. Click Finish to end the process.";
                this.lblFileName.Visibility = Visibility.Hidden;
                // Enabling the relabelled button is the only route to GoOk, so the host can finish
                // only after the install steps above ran without an exception.
                this.cmdOK.IsEnabled = true;
            }

            catch (Exception ex)
            {
                myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("Install.xaml.cs", "InstallFiles()", ex.ToString());
            }
        }

        //----------------------------------------------------------------------
    }
}
