/*
 * Moves settings between GlobalSettings and settings.json in the program folder. GetSettings fills
 * GlobalSettings from the file. SetSettings and SetInitialSetup each read the whole file, change
 * only their own keys and write it back, so each keeps the keys the other writes. Failures,
 * including malformed JSON, are logged and leave the file unchanged.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace velvibex.Functions
{
    public class Settings
    {
        #region "Properties"
        Folder myFolder;
        ErrorHandling myErr;
        #endregion

        #region "Methods"
        // loads the saved values into GlobalSettings; with nothing saved they stay as they are
        public void GetSettings()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                if (!File.Exists(GetFile()))
                {
                    return;
                }

                JObject mySettings = ReadFile();

                // A missing key casts to null and takes the default after ??; a file holding only
                // SimFolder leaves every flag false and InitialSetup true. Text that is not a
                // boolean makes the cast throw, so earlier properties keep their new values and
                // later ones keep their old ones.
                GlobalSettings.WindowsEdition = (bool?)mySettings["WindowsEdition"] ?? false;
                GlobalSettings.SteamEdition = (bool?)mySettings["SteamEdition"] ?? false;
                GlobalSettings.CustomEdition = (bool?)mySettings["CustomEdition"] ?? false;
                // Missing string keys give null, replacing any value already in GlobalSettings.
                GlobalSettings.SimFolder = (string)mySettings["SimFolder"];
                GlobalSettings.AutoUpdate = (bool?)mySettings["AutoUpdate"] ?? false;
                GlobalSettings.ColorTone = (string)mySettings["ColorTone"];
                GlobalSettings.TreeHeight = (string)mySettings["TreeHeight"];
                GlobalSettings.TreeType = (string)mySettings["TreeType"];
                GlobalSettings.AccuSeason = (bool?)mySettings["AccuSeason"] ?? false;
                GlobalSettings.Hour = (string)mySettings["Hour"];
                GlobalSettings.Latitude = (string)mySettings["Latitude"];
                GlobalSettings.Longitude = (string)mySettings["Longitude"];
                // Only InitialSetup defaults to true, so a file written only by SetSettings still
                // counts as first setup.
                GlobalSettings.InitialSetup = (bool?)mySettings["InitialSetup"] ?? true;
            }
            catch (Exception ex)
            {
                myErr = new ErrorHandling();
                myErr.ErrorMessage("Settings.cs", "GetSettings()", ex.ToString());
            }
        }

        public void SetSettings()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // Reading first keeps the keys this method does not write, such as InitialSetup.
                JObject mySettings = ReadFile();

                mySettings["WindowsEdition"] = GlobalSettings.WindowsEdition;
                mySettings["SteamEdition"] = GlobalSettings.SteamEdition;
                mySettings["CustomEdition"] = GlobalSettings.CustomEdition;
                // Null strings are stored as JSON null and read back as null by GetSettings.
                mySettings["SimFolder"] = GlobalSettings.SimFolder;
                mySettings["AutoUpdate"] = GlobalSettings.AutoUpdate;
                mySettings["ColorTone"] = GlobalSettings.ColorTone;
                mySettings["TreeHeight"] = GlobalSettings.TreeHeight;
                mySettings["TreeType"] = GlobalSettings.TreeType;
                mySettings["AccuSeason"] = GlobalSettings.AccuSeason;
                mySettings["Hour"] = GlobalSettings.Hour;
                mySettings["Latitude"] = GlobalSettings.Latitude;
                mySettings["Longitude"] = GlobalSettings.Longitude;

                // WriteAllText replaces the whole file with the merged object.
                File.WriteAllText(GetFile(), mySettings.ToString());
            }
            catch (Exception ex)
            {
                myErr = new ErrorHandling();
                myErr.ErrorMessage("Settings.cs", "SetSettings()", ex.ToString());
            }
        }

        public void SetInitialSetup()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                JObject mySettings = ReadFile();

                // Only this key changes; every other key is written back as it was read.
                mySettings["InitialSetup"] = GlobalSettings.InitialSetup;

                File.WriteAllText(GetFile(), mySettings.ToString());
            }
            catch (Exception ex)
            {
                myErr = new ErrorHandling();
                myErr.ErrorMessage("Settings.cs", "SetInitialSetup()", ex.ToString());
            }
        }
        #endregion

        #region "Internal Methods"
        /// <summary>
        /// A missing file gives an empty object, so the first save writes only the keys that method
        /// sets. A malformed file makes Parse throw into the caller's catch.
        /// </summary>
        private JObject ReadFile()
        {
            if (File.Exists(GetFile()))
            {
                return JObject.Parse(File.ReadAllText(GetFile()));
            }
            return new JObject();
        }

        private string GetFile()
        {
            // Builds the path anew on each call, replacing the Folder kept in the field.
            myFolder = new Folder();
            return myFolder.GetFolder() + "\\settings.json";
        }
        #endregion
    }
}
