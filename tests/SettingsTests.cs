/*
 * Saves two settings, changes them in memory, then loads config.xml again. The saved values must
 * come back, and DbFile must still be db.obj.
 */
using MyChurchManager.Controller;
using Xunit;

namespace MyChurchManager.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SavedSettingsLoadAgain()
        {
            var config = ConfigurationCtrl.Instance;
            config.parameters.Language = "deutsch";
            config.parameters.BirthdayEntryCount = 7;
            config.SaveConfig();

            config.parameters.Language = "english";
            config.parameters.BirthdayEntryCount = 10;
            // Loading config.xml must replace the in-memory changes with the values SaveConfig
            // wrote.
            config.LoadConfig("config.xml");

            Assert.Equal("deutsch", config.parameters.Language);
            Assert.Equal(7, config.parameters.BirthdayEntryCount);
            Assert.Equal("db.obj", config.parameters.DbFile);
        }
    }
}
