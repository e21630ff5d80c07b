/*
 * Moves the user profile between GlobalSettings, a JSON file in the user's local application data
 * folder and record 1 of the userprofile collection in velvibex.db. The Save methods write the
 * current GlobalSettings values out; the Validate methods read them back in and set LocalValid.
 * ValidateDatabaseProfile chains into SaveLocalProfile and then ValidateLocalProfile, so a
 * database record also rebuilds the local file. Every method logs its exceptions instead of
 * throwing them.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using LiteDB;
using Newtonsoft.Json.Linq;

namespace velvibex.Functions
{
    // the registered user, kept in a local profile file and in the profile record of velvibex.db
    public class Profile
    {
        #region "Properties"
        Folder myFolder;
        ErrorHandling myErr;
        #endregion

        #region "Methods"
        public void ValidateLocalProfile()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // Cleared first, so a missing file, or a read or parse error, leaves the profile
                // invalid.
                GlobalSettings.LocalValid = false;

                if (File.Exists(GetLocalFile()))
                {
                    JObject myProfile = JObject.Parse(File.ReadAllText(GetLocalFile()));

                    // A missing key casts to null and then fails the check below. Fields read
                    // before an exception keep their new values.
                    GlobalSettings.ServerId = (string)myProfile["ServerId"];
                    GlobalSettings.UserName = (string)myProfile["UserName"];
                    GlobalSettings.Email = (string)myProfile["Email"];
                    GlobalSettings.Store = (string)myProfile["Store"];
                    GlobalSettings.SerialKey = (string)myProfile["SerialKey"];

                    // For example, a ServerId with an empty SerialKey gives false. UserName, Email
                    // and Store play no part in the result.
                    GlobalSettings.LocalValid = !string.IsNullOrEmpty(GlobalSettings.ServerId) && !string.IsNullOrEmpty(GlobalSettings.SerialKey);
                }
            }
            catch (Exception ex)
            {
                myErr = new ErrorHandling();
                myErr.ErrorMessage("Profile.cs", "ValidateLocalProfile()", ex.ToString());
            }
        }

        public void ValidateDatabaseProfile()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // Cleared first. With no record, the local file is not read, so LocalValid stays
                // false and the profile fields keep their earlier values.
                GlobalSettings.LocalValid = false;

                BsonDocument myProfile;
                using (var db = new LiteDatabase(GetFolder() + "\\velvibex.db"))
                {
                    // FindById returns null when no record with _id 1 exists. The document is read
                    // inside the using block and used after the database is closed.
                    myProfile = db.GetCollection("userprofile").FindById(1);
                }

                if (myProfile != null)
                {
                    GlobalSettings.ServerId = myProfile["ServerId"].AsString;
                    GlobalSettings.UserName = myProfile["UserName"].AsString;
                    GlobalSettings.Email = myProfile["Email"].AsString;
                    GlobalSettings.Store = myProfile["Store"].AsString;
                    GlobalSettings.SerialKey = myProfile["SerialKey"].AsString;

                    // force create the local profile, then validate it
                    SaveLocalProfile();
                    // Reading back the file just written sets LocalValid from the same values. If
                    // the write failed, the older file, or none, is read instead.
                    ValidateLocalProfile();
                }
            }
            catch (Exception ex)
            {
                myErr = new ErrorHandling();
                myErr.ErrorMessage("Profile.cs", "ValidateDatabaseProfile()", ex.ToString());
            }
        }

        public void SaveDatabaseProfile()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                using (var db = new LiteDatabase(GetFolder() + "\\velvibex.db"))
                {
                    // Upsert with the fixed _id 1 inserts the record the first time and replaces
                    // it afterwards, so there is only ever one record, the one
                    // ValidateDatabaseProfile looks up.
                    db.GetCollection("userprofile").Upsert(new BsonDocument
                    {
                        ["_id"] = 1,
                        ["ServerId"] = GlobalSettings.ServerId,
                        ["UserName"] = GlobalSettings.UserName,
                        ["Email"] = GlobalSettings.Email,
                        ["Store"] = GlobalSettings.Store,
                        ["SerialKey"] = GlobalSettings.SerialKey
                    });
                }
            }
            catch (Exception ex)
            {
                myErr = new ErrorHandling();
                myErr.ErrorMessage("Profile.cs", "SaveDatabaseProfile()", ex.ToString());
            }
        }

        public void SaveLocalProfile()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // Null properties are written as JSON nulls and read back as null.
                JObject myProfile = new JObject
                {
                    ["ServerId"] = GlobalSettings.ServerId,
                    ["UserName"] = GlobalSettings.UserName,
                    ["Email"] = GlobalSettings.Email,
                    ["Store"] = GlobalSettings.Store,
                    ["SerialKey"] = GlobalSettings.SerialKey
                };

                // The file is replaced whole, not merged.
                File.WriteAllText(GetLocalFile(), myProfile.ToString());
            }
            catch (Exception ex)
            {
                myErr = new ErrorHandling();
                myErr.ErrorMessage("Profile.cs", "SaveLocalProfile()", ex.ToString());
            }
        }
        #endregion

        #region "Internal Methods"
        private string GetFolder()
        {
            myFolder = new Folder();
            return myFolder.GetFolder();
        }

        private string GetLocalFile()
        {
            // The profile file sits in the current user's local application data folder, while
            // velvibex.db sits in the program folder.
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\velvibex_profile.json";
        }
        #endregion
    }
}
