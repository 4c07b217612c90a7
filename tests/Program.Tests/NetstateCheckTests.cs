/*
 * Checks two NetstateCheck pieces, reached through the netstate extern alias. INI.ReadAll turns
 * Check.ini into a dictionary of sections, each mapping keys to values. Util keeps a run log:
 * CreateLog opens it in a per-run Temp folder, WriteLog appends lines to it and CloseLog ends it.
 */
extern alias netstate;

using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using netstate::NetstateCheck.UTIL;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// NetstateCheck: the test plan it reads from Check.ini and the log of download times.
    /// </summary>
    public class NetstateCheckTests
    {
        [Fact]
        public void CheckIniGivesTheServerAndTheFileList()
        {
            string path = Path.Combine(TestEnv.NewFolder(), "Check.ini");
            File.WriteAllLines(path, new[] { "Server=ignored", "[Server]", "URL=http://old.example/a.php", "URL2 = http://127.0.0.1/file_download.php",
                "; comment", "[TESTCASE]", "LIST=x", "LIST=img1|img2||img3" });

            // As MainWindow.Window_Loaded reads it.
            Dictionary<string, Dictionary<string, string>> datas = new INI("Check").ReadAll(path);

            // The stray Server=ignored line before any section is dropped and the comment line is
            // skipped, so only the two sections remain, in file order.
            Assert.Equal(new[] { "Server", "TESTCASE" }, datas.Keys);
            // The spaces around '=' in the URL2 line are trimmed from both the key and the value.
            Assert.Equal(new[] { "http://old.example/a.php", "http://127.0.0.1/file_download.php" }, datas["Server"].Values);
            // LIST appears twice, and the later line wins.
            Assert.Equal("img1|img2||img3", datas["TESTCASE"]["LIST"]);
            // A missing file gives an empty dictionary, not an exception.
            Assert.Empty(new INI("Check").ReadAll(path + ".missing"));
        }

        [Fact]
        public void DownloadTimesGoToTheRunLog()
        {
            // The GUID after the timestamp makes each run's folder and log name unique, since both
            // are built from this string.
            string strToday2 = DateTime.Now.ToString("yyyy-MM-dd HHmmss") + " " + Guid.NewGuid().ToString("N");
            string strTempPath = Path.Combine(TestEnv.TelriTixPath, "Temp", "test_" + strToday2);
            string strLog = Path.Combine(strTempPath, "FileDown_" + strToday2 + ".txt");
            Util util = new Util();

            util.CreateLog(strToday2);
            util.WriteLog("earlier run");
            util.CloseLog();

            // CustomMSGbox.WorkApiCheck: each file is downloaded into the run's folder and measured
            // there, one line a file, then the average. The server sends 768 KB, 0.75 MB in the log.
            byte[] png = new byte[768 * 1024];
            using (LoopbackServer server = new LoopbackServer((request, body) => png))
            using (WebClient client = new WebClient())
            {
                // Opening the log again under the same name starts it empty: the "earlier run"
                // line is absent from the final file. The run folder this leaves in place is also
                // where DownloadFile writes, and DownloadFile doesn't create folders.
                util.CreateLog(strToday2);
                string strFilePath = strTempPath + "/img1.png";
                client.DownloadFile(new Uri("http://" + server.Address + "/file_download.php?filepath=img1&userid=testuser"), strFilePath);
                // 786,432 bytes divided twice by 1024 is 0.75, which {1:f} prints as "0.75". The
                // 120 ms is a fixed figure, not a measured one.
                util.WriteLog(string.Format("{0}.png( {1:f} MB ) : {2} ms", "img1", util.GetFileSize(strFilePath) / 1024f / 1024f, 120));
                util.WriteLog("");
                util.WriteLog("1 개 파일의 다운로드 평균 속도는 0.12 초 입니다.");
                util.CloseLog();
            }

            Assert.Equal(Path.GetFullPath(strLog), Path.GetFullPath(util.strLogPath));
            Assert.Equal(new[] { "img1.png( 0.75 MB ) : 120 ms", "", "1 개 파일의 다운로드 평균 속도는 0.12 초 입니다." }, File.ReadAllLines(strLog));
        }
    }
}
