/*
 * Seeds the autumnpresets collection of velvibex.db, in the program folder, with four fixed autumn
 * presets numbered 1 to 4. InsertAutumnPresetData opens the database, inserts the records one
 * after another and closes it when the using block ends. Any exception is logged through
 * ErrorHandling rather than thrown. The records carry fixed Ids, so the collection must be empty
 * beforehand, as it is after Database.CreateInitialDataBase drops it. Otherwise the first insert
 * meets an existing key, throws, and none of the later records are added.
 */
using LiteDB;
using System;
using System.Globalization;
using System.Threading;
using velvibex.Models;

namespace velvibex.Data
{
    class DataAutumnPresets
    {
        Functions.Folder myFolder;
        Functions.ErrorHandling myErr;

        //----------------------------------------------------------------------------------------

        public void InsertAutumnPresetData()
        {
            // Changes the culture of the calling thread itself, so en-US stays in force for later
            // code on that thread after this method returns.
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                // LiteDatabase creates velvibex.db if it does not exist yet. Folder.GetFolder
                // returns the folder without a trailing separator, so the added backslash yields
                // exactly one.
                using (var db = new LiteDatabase(GetFolder() + @"\velvibex.db"))
                {
                    var myCol = db.GetCollection<_Presets>("autumnpresets");

                    // Id and PresetNum hold the same number, once as an int and once as text. The
                    // hero and slider file names are the same in every record; only the Id,
                    // number, name, description and PresetFolder differ.
                    var D1Record = new _Presets()
                    {
                        Id = 1,
                        PresetNum = "1",
                        Season = "Autumn",
                        PresetName = "First Frost",
                        PresetDesc = "The first cool nights bring yellow and light orange tones to mostly green trees.",
                        PresetFolder = "FirstFrost",
                        Hero1 = "hero1.jpg",
                        Hero2 = "hero2.jpg",
                        Hero3 = "hero3.jpg",
                        Hero4 = "hero4.jpg",
                        SliderImage = "slider.jpg"
                    };

                    myCol.Insert(D1Record);

                    // Runs once, between the first and second insert; EnsureIndex creates the
                    // index only when it does not already exist.
                    myCol.EnsureIndex("Id");

                    var D2Record = new _Presets()
                    {
                        Id = 2,
                        PresetNum = "2",
                        Season = "Autumn",
                        PresetName = "Harvest Gold",
                        PresetDesc = "Golden yellows and oranges spread across the landscape as Autumn sets in.",
                        PresetFolder = "HarvestGold",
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
                        Season = "Autumn",
                        PresetName = "Peak Color",
                        PresetDesc = "Autumn at its height with vivid reds, oranges and yellows throughout.",
                        PresetFolder = "PeakColor",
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
                        Season = "Autumn",
                        PresetName = "Falling Leaves",
                        PresetDesc = "Late Autumn with rust and brown tones as trees begin to lose their leaves.",
                        PresetFolder = "FallingLeaves",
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
                // Logs the full exception text; the caller receives no sign that seeding stopped
                // part way.
                myErr = new Functions.ErrorHandling();
                myErr.ErrorMessage("Data.cs", "InsertAutumnPresetData()", ex.ToString());
            }
        }

        //----------------------------------------------------------------------------------------

        private string GetFolder()
        {
            // A new Folder is created on each call and stored in the field.
            myFolder = new Functions.Folder();
            return myFolder.GetFolder();
        }

        //----------------------------------------------------------------------------------------
    }
}
