/*
 * Appends one line per error to errorlog.txt in the program folder: the en-US local time, file,
 * method and error text, joined by " - ". AppendText creates a missing log, and any failure while
 * logging is swallowed.
 */
using System;
using System.Globalization;
using System.IO;

namespace velvibex.Functions
{
    public class ErrorHandling
    {
        private Folder myFolder;

        // appends a dated line to the error log beside the program
        public void ErrorMessage(string sFile, string sMethod, string sError)
        {
            try
            {
                myFolder = new Folder();

                using (StreamWriter myWrite = File.AppendText(myFolder.GetFolder() + "\\errorlog.txt"))
                {
                    myWrite.WriteLine(DateTime.Now.ToString(CultureInfo.GetCultureInfo("en-US")) + " - " + sFile + " - " + sMethod + " - " + sError);
                }
            }
            catch
            {
            }
        }
    }
}
