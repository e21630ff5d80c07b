using System.IO;
using System.Linq;
using LiteDB;
using velvibex.Models;
using Xunit;

namespace velvibex.Tests
{
    public class PresetDatabaseTests
    {
        // the sequence of MainWindow.DoNotUse, which made the shipped velvibex.db
        private static void DoNotUse()
        {
            new Functions.Database().CreateInitialDataBase();
            new Data.DataAutumnPresets().InsertAutumnPresetData();
            new Data.DataSpringPresets().InsertSpringPresetData();
            new Data.DataSummerPresets().InsertSummerPresetData();
            new Data.DataWinterPresets().InsertWinterPresetData();
        }

        [Fact]
        public void EverySeasonAnswersTheContentQuery()
        {
            File.Delete(SettingsProfileTests.AppFile("velvibex.db"));
            File.Delete(SettingsProfileTests.AppFile("errorlog.txt"));

            DoNotUse();
            DoNotUse();

            Assert.False(File.Exists(SettingsProfileTests.AppFile("errorlog.txt")));
            using var db = new LiteDatabase(SettingsProfileTests.AppFile("velvibex.db"));
            foreach (var (sCollection, sSeason) in new[] { ("springpresets", "Spring"), ("summerpresets", "Summer"), ("autumnpresets", "Autumn"), ("winterpresets", "Winter") })
            {
                var col = db.GetCollection<_Presets>(sCollection);
                var preset = Assert.Single(col.Query().Where(x => x.PresetNum == "1").ToList());
                Assert.Equal(sSeason, preset.Season);
                Assert.False(string.IsNullOrEmpty(preset.PresetName));
                Assert.Equal(4, col.Count());
            }
        }
    }
}
