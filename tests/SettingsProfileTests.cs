using System;
using System.IO;
using velvibex.Functions;
using Xunit;

// the program's files live in one folder beside the program: the tests take turns
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace velvibex.Tests
{
    public class SettingsProfileTests : IDisposable
    {
        private readonly string sTemp = Directory.CreateTempSubdirectory("velvibex").FullName;

        public SettingsProfileTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateDirectory(sTemp + "/local").FullName);
            foreach (string sName in new[] { "settings.json", "velvibex.db", "errorlog.txt" })
            {
                File.Delete(AppFile(sName));
            }
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
            Directory.Delete(sTemp, true);
        }

        internal static string AppFile(string sName) => new Folder().GetFolder() + "\\" + sName;

        [Fact]
        public void FailingCallIsLoggedWithFileAndMethod()
        {
            File.WriteAllText(AppFile("settings.json"), "{ not json");

            new Settings().GetSettings();

            string sLog = File.ReadAllText(AppFile("errorlog.txt"));
            Assert.Contains("Settings.cs - GetSettings() - Newtonsoft.Json.JsonReaderException", sLog);
        }

        [Fact]
        public void SettingsAreSavedAndReadBack()
        {
            GlobalSettings.SteamEdition = true;
            GlobalSettings.SimFolder = "C:\\Steam\\Community";
            GlobalSettings.ColorTone = "W";
            GlobalSettings.AccuSeason = true;
            GlobalSettings.Hour = "3 PM";
            GlobalSettings.InitialSetup = false;
            new Settings().SetInitialSetup();
            new Settings().SetSettings();

            GlobalSettings.SteamEdition = false;
            GlobalSettings.SimFolder = null;
            GlobalSettings.ColorTone = null;
            GlobalSettings.AccuSeason = false;
            GlobalSettings.Hour = null;
            GlobalSettings.InitialSetup = true;
            new Settings().GetSettings();

            Assert.True(GlobalSettings.SteamEdition);
            Assert.Equal("C:\\Steam\\Community", GlobalSettings.SimFolder);
            Assert.Equal("W", GlobalSettings.ColorTone);
            Assert.True(GlobalSettings.AccuSeason);
            Assert.Equal("3 PM", GlobalSettings.Hour);
            Assert.False(GlobalSettings.InitialSetup);
        }

        [Fact]
        public void FirstRunWithNothingSavedLeavesSimFolderNull()
        {
            GlobalSettings.SimFolder = null;
            GlobalSettings.AccuSeason = false;

            new Settings().GetSettings();

            Assert.Null(GlobalSettings.SimFolder);
            Assert.False(GlobalSettings.AccuSeason);
            Assert.False(File.Exists(AppFile("errorlog.txt")));
        }

        [Fact]
        public void DatabaseProfileWithNoLocalProfileValidatesAndWritesLocal()
        {
            GlobalSettings.ServerId = "42";
            GlobalSettings.UserName = "pilot";
            GlobalSettings.Email = "pilot@mail.example";
            GlobalSettings.Store = "Store";
            GlobalSettings.SerialKey = "KEY-1";
            new Profile().SaveDatabaseProfile();
            GlobalSettings.ServerId = GlobalSettings.SerialKey = GlobalSettings.UserName = null;

            new Profile().ValidateLocalProfile();
            Assert.False(GlobalSettings.LocalValid);

            new Profile().ValidateDatabaseProfile();
            Assert.True(GlobalSettings.LocalValid);
            Assert.Equal("KEY-1", GlobalSettings.SerialKey);

            // the local profile now stands alone
            File.Delete(AppFile("velvibex.db"));
            GlobalSettings.ServerId = GlobalSettings.SerialKey = GlobalSettings.UserName = null;
            GlobalSettings.LocalValid = false;
            new Profile().ValidateLocalProfile();
            Assert.True(GlobalSettings.LocalValid);
            Assert.Equal("42", GlobalSettings.ServerId);
            Assert.Equal("pilot", GlobalSettings.UserName);
            Assert.Single(Directory.GetFiles(sTemp));
        }

        [Fact]
        public void NoProfileAtAllLeavesLocalValidFalse()
        {
            GlobalSettings.LocalValid = true;

            new Profile().ValidateLocalProfile();
            new Profile().ValidateDatabaseProfile();

            Assert.False(GlobalSettings.LocalValid);
        }

        [Fact]
        public void RegisterFieldsAreCleanedAndChecked()
        {
            Validate myVal = new Validate();

            Assert.Equal("", myVal.StringCleaner(null));
            Assert.Equal("pilot name", myVal.StringCleaner("  pilot\t name\r\n"));
            Assert.True(myVal.ValidateEmptyString(""));
            Assert.True(myVal.ValidateEmptyString("   "));
            Assert.False(myVal.ValidateEmptyString("pilot"));
            Assert.True(myVal.ValidateEmail("pilot@mail.example"));
            Assert.False(myVal.ValidateEmail("pilot@mail"));
            Assert.False(myVal.ValidateEmail("pilot mail@mail.example"));
            Assert.False(myVal.ValidateEmail("pilot@@mail.example"));
        }
    }
}
