/*
 * Checks that ServerInfo.Init picks up Server.ini values written after an earlier Init. The file
 * sits under TestEnv.TelriTixPath, and the Server.ini collection keeps tests that share it from
 * running at once.
 */
using System.IO;
using TelriTix;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// TelriTix's login settings: LoginConfiguration saves Server.ini and calls Init again on the login
    /// window's ServerInfo (TelriTix's own), so the next connection uses them.
    /// </summary>
    [Collection("Server.ini")]
    public class TelriTixSessionTests
    {
        [Fact]
        public void LoginSettingsAreTakenByTheNextConnection()
        {
            // Without this delete, a Server.ini left by another test would feed the first Init,
            // and strDomain would not hold the server name used when UseIP is off.
            File.Delete(Path.Combine(TestEnv.TelriTixPath, "Server.ini"));
            INI iniServer = new INI("Server");
            ServerInfo si = new ServerInfo();
            si.Init();
            // Taken before UseIP is written, so the check at the end can compare against it.
            string strDomain = si.strSM5Server;

            // As LoginConfiguration.btnSave_Click writes them.
            iniServer.SetBoolean("Server", "UseIP", true);
            iniServer.SetBoolean("Server", "bFroxyEnable", false);
            iniServer.SetInteger("Server", "TimeOut", 3000);
            iniServer.SetInteger("Server", "ConnectionLeaseTimeout", 4000);
            iniServer.SetInteger("Server", "MaxIdleTime", 5000);
            iniServer.SetBoolean("API", "AllHttpLog", true);
            // Init reads Server.ini again, so values written since the last Init replace the old
            // ones.
            si.Init();

            Assert.True(si.UseDomainDisable);
            Assert.Equal(si.strSM5ServerIP, si.strSM5Server);
            Assert.Equal(new[] { 3000, 4000, 5000 }, new[] { si.TimeOut, si.ConnectionLeaseTimeout, si.MaxIdleTime });
            Assert.True(si.bAllHttpLog);

            iniServer.SetBoolean("Server", "UseIP", false);
            si.Init();
            Assert.False(si.UseDomainDisable);
            Assert.Equal(strDomain, si.strSM5Server);
            // Removes the file so no later test reads these settings.
            File.Delete(iniServer.FileName);
        }
    }
}
