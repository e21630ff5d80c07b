/*
 * Seeds the local LiteDB file velvibex.db, found through Functions.Folder, with four fixed winter
 * presets in the winterpresets collection. InsertWinterPresetData follows the same steps as the
 * summer seeder: open the file, insert Ids 1 to 4, index Id after the first insert, then close.
 * Any exception is reported through the error handler, so the caller cannot tell whether the
 * records were written.
 */
using System;
using System.Data;
using System.Globalization;
using System.Threading;
using velvibex.Models;
using LiteDB;

namespace velvibex.Data
{
    /// <summary>
    /// Keeps no data between calls apart from helper references; each call opens and closes the
    /// database on its own.
    /// </summary>
    class DataWinterPresets
    {
        DataSet dsData;
        DataView dvData;
        Functions.Folder myFolder;
        Functions.ErrorHandling myErr;

        //----------------------------------------------------------------------------------------

        public void InsertWinterPresetData()
        {
            // Sets en-US on the calling thread, and that setting remains after the method returns.
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                // Same file as the summer presets, so both seeders write into one database with
                // separate collections.
                using (var db = new LiteDatabase(GetFolder() + @"\velvibex.db"))
                {
                    // Separate from summerpresets, so winter Ids 1 to 4 do not clash with the
                    // summer records that share those numbers.
                    var myCol = db.GetCollection<_Presets>("winterpresets");

                    // As with the summer data, the image file names repeat in each record and
                    // PresetFolder is the field that differs.
                    var D1Record = new _Presets()
                    {
                        Id = 1,
                        PresetNum = "1",
                        Season = "Winter",
                        PresetName = "Cold Snap",
                        PresetDesc = "A great winter preset that mostly contains trees that have lost much of their leaves with some trees that have brown and rust colored foliage.",
                        PresetFolder = "ColdSnap",
                        Hero1 = "hero1.jpg",
                        Hero2 = "hero2.jpg",
                        Hero3 = "hero3.jpg",
                        Hero4 = "hero4.jpg",
                        SliderImage = "slider.jpg"
                    };

                    // With Id as the document key by LiteDB's default mapping, repeating this
                    // insert on an existing file throws here, before any winter record is written,
                    // and the catch reports it.
                    myCol.Insert(D1Record);

                    // Added after the first insert; the index still covers that record and every
                    // later one.
                    myCol.EnsureIndex("Id");

                    var D2Record = new _Presets()
                    {
                        Id = 2,
                        PresetNum = "2",
                        Season = "Winter",
                        PresetName = "Dead Of Winter",
                        PresetDesc = "Winter has truly set in as trees are brown and have lost most of their leaves. This is the perfect TreeScape to create snow scenes.",
                        PresetFolder = "DeadOfWinter",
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
                        Season = "Winter",
                        PresetName = "Winds Of Change",
                        PresetDesc = "Winter is at hand with mostly brown tones, some orange foliage and the occasional yellow tree. Add snow to the scene to have a very nice vista.",
                        PresetFolder = "WindsOfChange",
                        Hero1 = "hero1.jpg",
                        Hero2 = "hero2.jpg",
                        Hero3 = "hero3.jpg",
                        Hero4 = "hero4.jpg",
                        SliderImage = "slider.jpg"
                    };

                    myCol.Insert(D3Record);

                    // Ids run 1 to 4 with PresetNum matching each as text; another preset would
                    // need the next unused Id.
                    var D4Record = new _Presets()
                    {
                        Id = 4,
                        PresetNum = "4",
                        Season = "Winter",
                        PresetName = "Winter Chill",
                        PresetDesc = "A winter oriented vista with a range of mostly brown trees along with rust and orange shades. Looks great with snow in the mix.",
                        PresetFolder = "WinterChill",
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
                // Only the error handler sees the failure; nothing is returned or rethrown.
                myErr.ErrorMessage("Data.cs", "InsertWinterPresetData()", ex.ToString());
            }
        }

        //----------------------------------------------------------------------------------------

        private string GetFolder()
        {
            // The database path comes from a newly created Folder helper on every call.
            myFolder = new Functions.Folder();
            return myFolder.GetFolder();
        }

        //----------------------------------------------------------------------------------------
    }
}
