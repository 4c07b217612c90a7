/*
 * Tests the INI class on real files. Values set through one instance are read back by a fresh one,
 * lines the setters don't touch keep their place, and missing or unparsable values fall back to
 * defaults. Names without a folder become .ini files under TestEnv.TelriTixPath, so the last test
 * uses a GUID name to keep its files apart from others.
 */
using System;
using System.IO;
using TelriTix;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The one INI reader and writer (TelriTix's INI.cs, as TelriTix builds it).
    /// </summary>
    public class INITests
    {
        [Fact]
        public void SetsAreReadBackAndOtherLinesStay()
        {
            string path = Path.Combine(TestEnv.NewFolder(), "Server.ini");
            File.WriteAllLines(path, new[] { "; kept comment", "[Server]", "UseIP=0", "", "[Other]", "Name=신문" });

            INI ini = new INI(path, true);
            // The section is given here as "server" and is read later as "Server" with the key
            // "useip", so section and key lookups ignore case. The existing UseIP=0 line is
            // replaced in place by UseIP=True, which is the bool's ToString form.
            ini.SetBoolean("server", "UseIP", true);
            ini.SetInteger("Server", "TimeOut", 5000);
            ini.SetString("ConCheck", "LastCheckDate", "20240105");

            INI again = new INI(path);
            Assert.True(again.GetBoolean("Server", "useip"));
            Assert.Equal(5000, again.GetInteger("Server", "TimeOut", 10000));
            Assert.Equal("20240105", again.GetString("ConCheck", "LastCheckDate"));
            Assert.Equal("신문", again.GetString("Other", "Name"));

            again.DelString("Server", "TimeOut");
            // TimeOut was added to [Server] and is removed again here. [ConCheck], which did not
            // exist before, was appended after the last section, while the comment, the blank line
            // and the Korean value stay byte for byte.
            Assert.Equal(new[] { "; kept comment", "[Server]", "UseIP=True", "", "[Other]", "Name=신문", "[ConCheck]", "LastCheckDate=20240105" },
                File.ReadAllLines(path));
        }

        [Fact]
        public void MissingOrUnreadableValuesGiveTheDefault()
        {
            string dir = TestEnv.NewFolder();
            INI none = new INI(Path.Combine(dir, "none.ini"), true);
            Assert.Equal("", none.GetString("Update", "CurrentVersion"));
            Assert.Equal(0, none.GetInteger("Check", "CheckServerCount"));
            Assert.Equal(10000, none.GetInteger("Server", "TimeOut", 10000));
            Assert.False(none.GetBoolean("Server", "UseIP"));
            Assert.True(none.GetBoolean("Server", "bFroxyEnable", true));

            string path = Path.Combine(dir, "bad.ini");
            // An integer that doesn't parse ("ten") gives the given default. A boolean reads "1"
            // as true and "0" as false even when the default is true, and other text such as
            // "maybe" gives the default.
            File.WriteAllLines(path, new[] { "[Server]", "TimeOut=ten", "UseIP=1", "bFroxyEnable=0", "Proxy=maybe" });
            INI bad = new INI(path, true);
            Assert.Equal(10000, bad.GetInteger("Server", "TimeOut", 10000));
            Assert.True(bad.GetBoolean("Server", "UseIP"));
            Assert.False(bad.GetBoolean("Server", "bFroxyEnable", true));
            Assert.True(bad.GetBoolean("Server", "Proxy", true));
        }

        [Fact]
        public void NamesAreFilesInTheAppDataFolder()
        {
            string strName = "T" + Guid.NewGuid().ToString("N");
            new INI(strName).SetString("A", "B", "1");
            new INI("Setting", strName).SetString("Scrap", "GroupList", "신문");
            // Separators in the name become folders, so this writes Table/<name>/Table.ini under
            // TelriTixPath. The two-argument form above joins its parts with '_' into
            // Setting_<name>.ini.
            new INI("Table" + Path.DirectorySeparatorChar + strName + Path.DirectorySeparatorChar + "Table").SetInteger("Table", "Count", 2);

            Assert.Equal("1", new INI(Path.Combine(TestEnv.TelriTixPath, strName + ".ini"), true).GetString("A", "B"));
            Assert.Equal("신문", new INI(Path.Combine(TestEnv.TelriTixPath, "Setting_" + strName + ".ini")).GetString("Scrap", "GroupList"));
            Assert.Equal(2, new INI(Path.Combine(TestEnv.TelriTixPath, "Table", strName, "Table.ini"), true).GetInteger("Table", "Count"));
        }
    }
}
