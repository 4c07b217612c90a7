/*
 * Tests how ServerInfo reads a service answer that lists server addresses by name, and how
 * Util.GetCRCFromFile's hex CRC compares with a zip entry's CRC. Init reads Server.ini before an
 * answer is applied, so each server test first rebuilds that file. The Server.ini collection makes
 * xUnit run these tests one at a time, and not alongside other classes in that collection.
 */
using System;
using System.IO;
using System.Text;
using Ionic.Zip;
using TelriTix;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// SM5Restore: the server information it asks for first (TelriTix's ServerInfo, linked in) and
    /// the CRC test that decides which installed files are restored.
    /// </summary>
    [Collection("Server.ini")]
    public class SM5RestoreTests
    {
        /// <summary>
        /// In body.data a server name maps either to an array of addresses or to a single address
        /// string.
        /// </summary>
        private const string Answer = "{\"header\":{\"status\":\"success\"},\"body\":{\"data\":{"
            + "\"SM5_SERVICE_SERVER\":[\"a.example:81\",\"b.example:82\"],\"SEARCH_API_SERVER\":\"c.example:83\"}}}";

        /// <summary>A fresh Server.ini that turns the proxy off.</summary>
        private static INI NewServerIni()
        {
            string path = Path.Combine(TestEnv.TelriTixPath, "Server.ini");
            // File.Delete doesn't throw for a missing file, so this also works on a first run, and
            // it drops settings that other tests left behind.
            File.Delete(path);
            INI ini = new INI(path, true);
            ini.SetBoolean("Server", "bFroxyEnable", false);
            return ini;
        }

        [Fact]
        public void ServiceAnswerGivesTheServers()
        {
            string body = null;
            using (LoopbackServer server = new LoopbackServer((request, text) =>
            {
                body = request.HttpMethod + " " + request.Url.AbsolutePath + " " + text;
                return Encoding.UTF8.GetBytes(Answer);
            }))
            {
                // Server.ini's [API] Change setting points the service domain at this machine.
                NewServerIni().SetString("API", "Change", "http://api.service.example|http://" + server.Address);

                // As MainWindow.GetSM5ServerInfo asks.
                ServerInfo si = new ServerInfo();
                si.Init();
                // strSM5Server, set by Init from the [API] Change line, names the loopback server
                // here, which is why the handler sees this request.
                string strJson = si.GetHttpData("http://" + si.strSM5Server + "/scrapmaster/sm_service.php", "i=0" + "&dummy=" + new Util().MakeGUID(), 1, false, 5000);

                Assert.True(si.SetServerInfoFromJSONString(strJson));
                Assert.StartsWith("POST /scrapmaster/sm_service.php i=0&dummy=", body);
                // With two addresses for SM5_SERVICE_SERVER either may come back. A name absent
                // from the answer gives an empty string.
                Assert.Contains(si.GetServerAddress("SM5_SERVICE_SERVER"), new[] { "a.example:81", "b.example:82" });
                Assert.Equal("c.example:83", si.GetServerAddress("SEARCH_API_SERVER"));
                Assert.Equal("", si.GetServerAddress("NO_SUCH_SERVER"));
            }
        }

        [Fact]
        public void UserServerSettingWinsOverTheAnswer()
        {
            NewServerIni().SetString("UserServer", "SM5_SERVICE_SERVER", "d.example:84");
            ServerInfo si = new ServerInfo();
            si.Init();

            Assert.True(si.SetServerInfoFromJSONString(Answer));
            // The [UserServer] entry that Init read replaces the answer's pool for that name only.
            // SEARCH_API_SERVER still comes from the answer.
            Assert.Equal("d.example:84", si.GetServerAddress("SM5_SERVICE_SERVER"));
            Assert.Equal("c.example:83", si.GetServerAddress("SEARCH_API_SERVER"));
        }

        [Theory]
        [InlineData("")]
        [InlineData("{\"header\":{\"status\":\"success\"},\"body\":{\"data\":{}}}")]
        [InlineData("{\"status\":\"success\"} <html>")]
        public void AnswerWithoutServersIsRefused(string strJson)
        {
            NewServerIni();
            ServerInfo si = new ServerInfo();
            si.Init();
            si.SetServerInfoFromJSONString(Answer);

            // A valid answer was loaded just before this, so the empty result below shows that a
            // refused answer clears the earlier addresses instead of keeping them.
            Assert.False(si.SetServerInfoFromJSONString(strJson));
            Assert.Equal("", si.GetServerAddress("SM5_SERVICE_SERVER"));
        }

        [Fact]
        public void InstalledFileCrcIsComparedWithTheZipEntry()
        {
            string dir = TestEnv.NewFolder();
            string file = Path.Combine(dir, "TelriTix.exe.config");
            Util u = new Util();

            File.WriteAllText(file, "123456789");
            // cbf43926 is the well-known CRC-32 check value for "123456789", and GetCRCFromFile
            // gives it as lowercase hex.
            Assert.Equal("cbf43926", u.GetCRCFromFile(file));

            string zipPath = Path.Combine(dir, "Update.zip");
            using (ZipFile zip = new ZipFile())
            {
                zip.AddFile(file, "");
                zip.Save(zipPath);
            }
            int nCrcEntry;
            using (ZipFile zip = ZipFile.Read(zipPath))
            {
                // ZipEntry.Crc is a signed int, and Convert.ToInt32 with base 16 gives the same
                // sign: cbf43926 reads as -873187034.
                nCrcEntry = zip["TelriTix.exe.config"].Crc;
            }

            // As Zip_ExtractProgress compares: the installed file's hex CRC read as a number.
            Assert.Equal(nCrcEntry, Convert.ToInt32(u.GetCRCFromFile(file), 16));
            File.WriteAllText(file, "123456780");
            Assert.NotEqual(nCrcEntry, Convert.ToInt32(u.GetCRCFromFile(file), 16));
            // A missing file gives an empty string, not an exception.
            Assert.Equal("", u.GetCRCFromFile(Path.Combine(dir, "missing.dll")));
        }
    }
}
