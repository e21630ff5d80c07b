using System;
using System.IO;
using System.Linq;
using velvibex.Functions;
using Xunit;

namespace velvibex.Tests
{
    public class ScheduleRestoreTests : IDisposable
    {
        private readonly string sTemp = Directory.CreateTempSubdirectory("velvibex").FullName;
        private readonly string sPath = Environment.GetEnvironmentVariable("PATH");

        public ScheduleRestoreTests()
        {
            // stubs/schtasks stands in for Windows' task scheduler command
            DirectoryInfo myDir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(myDir.FullName, "stubs")))
            {
                myDir = myDir.Parent;
            }
            Environment.SetEnvironmentVariable("PATH", Path.Combine(myDir.FullName, "stubs") + ":" + sPath);
            Environment.SetEnvironmentVariable("SCHTASKS_FILE", sTemp + "/tasks");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("PATH", sPath);
            Environment.SetEnvironmentVariable("SCHTASKS_FILE", null);
            Directory.Delete(sTemp, true);
        }

        private string[] Tasks() => File.ReadAllLines(sTemp + "/tasks");

        [Fact]
        public void DailyTaskAtTheChosenHourStartsTheProgram()
        {
            string sProgram = "\"" + new Folder().GetFolder() + "\\velvibex.exe\"";

            GlobalSettings.Hour = "3 PM";
            new Schedule().ScheduleTask();
            Assert.Equal(new[] { "velvibex\tDAILY\t15:00\t" + sProgram }, Tasks());

            GlobalSettings.Hour = "12 AM";
            new Schedule().ScheduleTask();
            Assert.Equal(new[] { "velvibex\tDAILY\t00:00\t" + sProgram }, Tasks());

            new Schedule().DeleteScheduleTask();
            Assert.Empty(Tasks());
        }

        [Fact]
        public async System.Threading.Tasks.Task RestoreRemovesTheSeasonFolder()
        {
            GlobalSettings.SimFolder = sTemp + "/Community";
            Directory.CreateDirectory(GlobalSettings.SimFolder);
            Directory.CreateDirectory(Path.Combine(GlobalSettings.SimFolder + "\\telretia_accuseason", "vegetation"));

            var myStatus = Assert.Single(await new Restore().RestoreFiles());
            Assert.False(myStatus.Error);
            Assert.Equal("Restore complete!", myStatus.SubHeader);
            Assert.False(Directory.Exists(GlobalSettings.SimFolder + "\\telretia_accuseason"));

            myStatus = Assert.Single(await new Restore().RestoreFiles());
            Assert.False(myStatus.Error);
            Assert.Equal("Nothing to restore", myStatus.SubHeader);
        }

        [Fact]
        public async System.Threading.Tasks.Task RestoreWithoutSimulatorFolderIsAnError()
        {
            GlobalSettings.SimFolder = sTemp + "/missing";

            var myStatus = Assert.Single(await new Restore().RestoreFiles());

            Assert.True(myStatus.Error);
        }
    }
}
