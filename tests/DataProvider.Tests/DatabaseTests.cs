/*
 * Checks that a new file is created at the version the scripts reach, that reopening an existing
 * file keeps its data, and that user settings are stored, replaced and read back.
 */
using System;
using System.IO;
using DataProvider;
using Xunit;

namespace DataProvider.Tests
{
    public class DatabaseTests : DbTest
    {
        [Fact]
        public void NewDatabaseIsCreatedAtCurrentVersion()
        {
            Assert.True(File.Exists(dbPath));
            Assert.Equal("0.0.0.1", ConfigProvider.DbVersion);
            // An empty update script means no upgrade step applies from the stored version.
            Assert.Equal("", SQLScript.GetUpdateSql(new Version(ConfigProvider.DbVersion)));
        }

        [Fact]
        public void ExistingFileIsOpenedWithoutRunningTheScriptsAgain()
        {
            UserConfigProvider.SetValue("Theme", "dark");
            // Reopening the same path finds the file present, so Open skips the creation scripts
            // and the saved value survives.
            DBHelper.helper.Close();
            DBHelper.helper = DBHelper.Open(dbPath);
            Assert.Equal("dark", UserConfigProvider.GetValue("Theme"));
        }

        [Fact]
        public void UserSettingsAreSetReplacedAndRead()
        {
            Assert.True(UserConfigProvider.SetValue("Language", "zh-CN"));
            Assert.Equal("zh-CN", UserConfigProvider.GetValue("Language"));
            UserConfigProvider.SetValue("Language", "en-US");
            Assert.Equal("en-US", UserConfigProvider.GetValue("Language"));
            // A key that was never set reads back as null.
            Assert.Null(UserConfigProvider.GetValue("NeverSet"));
        }
    }
}
