/*
 * Saves the program folder as the REXPath value under the current user's velvibex key.
 * CreateSubKey opens the key if it exists and creates it otherwise, and SetValue overwrites any
 * earlier value. Failures are logged, not thrown.
 */
using System;
using System.Globalization;
using System.Threading;

namespace velvibex.Functions
{
    public class Registry
    {
        Folder myFolder;
        ErrorHandling myErr;

        // records the program's folder under HKEY_CURRENT_USER\Software\velvibex (Windows only)
        public void SetREXPath()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                myFolder = new Folder();

                using (var myKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\velvibex"))
                {
                    myKey.SetValue("REXPath", myFolder.GetFolder());
                }
            }
            catch (Exception ex)
            {
                myErr = new ErrorHandling();
                myErr.ErrorMessage("Registry.cs", "SetREXPath()", ex.ToString());
            }
        }
    }
}
