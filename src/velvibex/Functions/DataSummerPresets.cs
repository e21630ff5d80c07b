/*
 * Seeds the local LiteDB file velvibex.db, in the folder returned by Functions.Folder, with four
 * fixed summer presets in the summerpresets collection. InsertSummerPresetData opens the database,
 * inserts records with Ids 1 to 4, adds an index on Id after the first insert, and closes the
 * file. Any exception is reported through the error handler and not thrown to the caller.
 */
using LiteDB;
using System;
using System.Data;
using System.Globalization;
using System.Threading;
using velvibex.Models;

namespace velvibex.Data
{
    /// <summary>
    /// Keeps no data between calls apart from helper references; each call opens and closes the
    /// database itself.
    /// </summary>
    class DataSummerPresets
    {
        DataSet dsData;
        DataView dvData;
        Functions.Folder myFolder;
        Functions.ErrorHandling myErr;

        //----------------------------------------------------------------------------------------

        public void InsertSummerPresetData()
        {
            // The culture change persists on the calling thread after this method returns.
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                // LiteDB creates the file if it does not exist; disposing at the end of the block
                // closes it.
                using (var db = new LiteDatabase(GetFolder() + @"\velvibex.db"))
                {
                    // Readers must use this collection name; the winter presets use the same
                    // record shape in a separate collection.
                    var myCol = db.GetCollection<_Presets>("summerpresets");

                    // Hero and slider file names are identical in every record; PresetFolder and
                    // the text fields are what tell presets apart.
                    var D1Record = new _Presets()
                    {
                        Id = 1,
                        PresetNum = "1",
                        Season = "Summer",
                        PresetName = "Emerald",
                        PresetDesc = "Deep green vistas display throughout the landscape as early Summer has arrived.",
                        PresetFolder = "Emerald",
                        Hero1 = "hero1.jpg",
                        Hero2 = "hero2.jpg",
                        Hero3 = "hero3.jpg",
                        Hero4 = "hero4.jpg",
                        SliderImage = "slider.jpg"
                    };

                    // By LiteDB's convention a property named Id is the document key, so a second
                    // run on the same file fails here on a duplicate key and the catch reports it
                    // before any record is added.
                    myCol.Insert(D1Record);

                    // Built after the first insert, the index still covers that record and all
                    // later ones.
                    myCol.EnsureIndex("Id");

                    var D2Record = new _Presets()
                    {
                        Id = 2,
                        PresetNum = "2",
                        Season = "Summer",
                        PresetName = "Muggy Weather",
                        PresetDesc = "The middle of summer is depicted with mostly mid-tone greens and a bit of browning vegetation which can be common the middle of summer.",
                        PresetFolder = "MuggyWeather",
                        Hero1 = "hero1.jpg",
                        Hero2 = "hero2.jpg",
                        Hero3 = "hero3.jpg",
                        Hero4 = "hero4.jpg",
                        SliderImage = "slider.jpg"
                    };

                    myCol.Insert(D2Record);

                    var D3Record = new _Presets()
                    {
                        Id = 3,
                        PresetNum = "3",
                        Season = "Summer",
                        PresetName = "Peaceful Meadow",
                        PresetDesc = "A wider range of mostly mid-tone greens fill the landscape.",
                        PresetFolder = "PeacefulMeadow",
                        Hero1 = "hero1.jpg",
                        Hero2 = "hero2.jpg",
                        Hero3 = "hero3.jpg",
                        Hero4 = "hero4.jpg",
                        SliderImage = "slider.jpg"
                    };

                    myCol.Insert(D3Record);

                    // PresetNum repeats the Id as text in every record; a new preset would take Id
                    // 5 and PresetNum "5" to keep both unique and matched.
                    var D4Record = new _Presets()
                    {
                        Id = 4,
                        PresetNum = "4",
                        Season = "Summer",
                        PresetName = "Shamrock",
                        PresetDesc = "A narrower range of mostly mid-tone greens fill the landscape.",
                        PresetFolder = "Shamrock",
                        Hero1 = "hero1.jpg",
                        Hero2 = "hero2.jpg",
                        Hero3 = "hero3.jpg",
                        Hero4 = "hero4.jpg",
                        SliderImage = "slider.jpg"
                    };

                    myCol.Insert(D4Record);
                }
            }

            catch (Exception ex)
            {
                myErr = new Functions.ErrorHandling();
                // The label passed is fixed text reported with the exception, not derived from
                // this class.
                myErr.ErrorMessage("Data.cs", "InsertSummerPresetData()", ex.ToString());
            }
        }

        //----------------------------------------------------------------------------------------

        private string GetFolder()
        {
            // A new Folder helper is built on each call, so the database path is fetched fresh
            // every time.
            myFolder = new Functions.Folder();
            return myFolder.GetFolder();
        }

        //----------------------------------------------------------------------------------------
    }
}
