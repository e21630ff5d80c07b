/*
 * Seeds the springpresets collection of velvibex.db, in the program folder, with four fixed spring
 * presets numbered 1 to 4. InsertSpringPresetData opens the database, inserts each record in turn
 * and disposes the database at the end of the using block. Exceptions are logged through
 * ErrorHandling rather than thrown. Because the Ids are fixed, the collection has to be empty
 * first, as after Database.CreateInitialDataBase drops it; otherwise record 1 clashes with the
 * existing key and the remaining records are never inserted.
 */
using LiteDB;
using System;
using System.Globalization;
using System.Threading;
using velvibex.Models;

namespace velvibex.Data
{
    class DataSpringPresets
    {
        Functions.Folder myFolder;
        Functions.ErrorHandling myErr;

        //----------------------------------------------------------------------------------------

        public void InsertSpringPresetData()
        {
            // The culture is set on the current thread, not just for this call, so it remains
            // en-US for anything that runs on that thread afterwards.
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                // The database file is created if it is missing; GetFolder returns no trailing
                // separator, so the backslash here is the only one.
                using (var db = new LiteDatabase(GetFolder() + @"\velvibex.db"))
                {
                    var myCol = db.GetCollection<_Presets>("springpresets");

                    // Id and PresetNum carry the same value as int and as text. Every record uses
                    // the same hero and slider file names; only Id, number, name, description and
                    // PresetFolder change.
                    var D1Record = new _Presets()
                    {
                        Id = 1,
                        PresetNum = "1",
                        Season = "Spring",
                        PresetName = "Early Bloom",
                        PresetDesc = "Light green buds and the first blossoms appear across the landscape as Spring begins.",
                        PresetFolder = "EarlyBloom",
                        Hero1 = "hero1.jpg",
                        Hero2 = "hero2.jpg",
                        Hero3 = "hero3.jpg",
                        Hero4 = "hero4.jpg",
                        SliderImage = "slider.jpg"
                    };

                    myCol.Insert(D1Record);

                    // The index is ensured once, after the first record; if an index by that name
                    // already exists it is left as it is.
                    myCol.EnsureIndex("Id");

                    var D2Record = new _Presets()
                    {
                        Id = 2,
                        PresetNum = "2",
                        Season = "Spring",
                        PresetName = "April Showers",
                        PresetDesc = "Fresh mid-tone greens follow the spring rains, with a few trees still bare.",
                        PresetFolder = "AprilShowers",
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
                        Season = "Spring",
                        PresetName = "Fresh Growth",
                        PresetDesc = "Bright young leaves fill the landscape with light and lime greens.",
                        PresetFolder = "FreshGrowth",
                        Hero1 = "hero1.jpg",
                        Hero2 = "hero2.jpg",
                        Hero3 = "hero3.jpg",
                        Hero4 = "hero4.jpg",
                        SliderImage = "slider.jpg"
                    };

                    myCol.Insert(D3Record);

                    var D4Record = new _Presets()
                    {
                        Id = 4,
                        PresetNum = "4",
                        Season = "Spring",
                        PresetName = "Late Spring",
                        PresetDesc = "Trees are in full leaf with deeper greens as Summer approaches.",
                        PresetFolder = "LateSpring",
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
                // The exception text is logged only; nothing tells the caller how many records
                // were added.
                myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("Data.cs", "InsertSpringPresetData()", ex.ToString());
            }
        }

        //----------------------------------------------------------------------------------------

        private string GetFolder()
        {
            // Each call makes a new Folder and stores it in the field.
            myFolder = new Functions.Folder();
            return myFolder.GetFolder();
        }

        //----------------------------------------------------------------------------------------
    }
}
