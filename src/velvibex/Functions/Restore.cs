/*
 * RestoreFiles deletes the telretia_accuseason folder inside GlobalSettings.SimFolder and returns
 * a status list for the caller to show. Each outcome adds exactly one entry: simulator folder
 * missing, folder removed, nothing installed, or failure. Exceptions are logged and turned into an
 * error entry instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using velvibex.Models;

namespace velvibex.Functions
{
    // removes the installed season folder from the simulator's Community folder
    public class Restore
    {
        ErrorHandling myErr;

        public async Task<List<_RestoreStatus>> RestoreFiles()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            List<_RestoreStatus> myStatus = new List<_RestoreStatus>();
            // With SimFolder null the concatenation still succeeds, but Directory.Exists(null)
            // below returns false, so the simulator folder counts as not found.
            string sSeasonFolder = GlobalSettings.SimFolder + "\\telretia_accuseason";

            try
            {
                if (!Directory.Exists(GlobalSettings.SimFolder))
                {
                    myStatus.Add(new _RestoreStatus
                    {
                        SubHeader = "Simulator folder not found!",
                        Message = "The simulator's Community folder could not be found. Please check the simulator settings or contact our support team.",
                        Error = true
                    });
                }
                else if (Directory.Exists(sSeasonFolder))
                {
                    // Task.Run moves the recursive delete of the folder and everything in it onto
                    // the thread pool, so the awaiting caller is not blocked. An exception, such
                    // as one caused by a file in use, comes back through the await into the catch,
                    // possibly after some files are already gone.
                    await Task.Run(() => Directory.Delete(sSeasonFolder, true));

                    myStatus.Add(new _RestoreStatus
                    {
                        SubHeader = "Restore complete!",
                        Message = "The seasonal preset has been removed from the flight simulator, which now shows its default vegetation.",
                        Error = false
                    });
                }
                else
                {
                    myStatus.Add(new _RestoreStatus
                    {
                        SubHeader = "Nothing to restore",
                        Message = "No seasonal preset is installed in the flight simulator.",
                        Error = false
                    });
                }
            }
            catch (Exception ex)
            {
                myErr = new ErrorHandling();
                myErr.ErrorMessage("Restore.cs", "RestoreFiles()", ex.ToString());

                myStatus.Add(new _RestoreStatus
                {
                    SubHeader = "Restore failed!",
                    Message = "The seasonal preset could not be removed from the flight simulator. Please close the simulator and try again, or contact our support team.",
                    Error = true
                });
            }

            return myStatus;
        }
    }
}
