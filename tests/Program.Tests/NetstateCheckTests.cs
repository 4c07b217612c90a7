extern alias netstate;

using System;
using System.Collections.Generic;
using System.IO;
using netstate::NetstateCheck.UTIL;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// 004 NetstateCheck: the test plan it reads from Check.ini and the log of download times.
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

            Assert.Equal(new[] { "Server", "TESTCASE" }, datas.Keys);
            Assert.Equal(new[] { "http://old.example/a.php", "http://127.0.0.1/file_download.php" }, datas["Server"].Values);
            Assert.Equal("img1|img2||img3", datas["TESTCASE"]["LIST"]);
            Assert.Empty(new INI("Check").ReadAll(path + ".missing"));
        }

        [Fact]
        public void DownloadTimesGoToTheRunLog()
        {
            string strToday2 = DateTime.Now.ToString("yyyy-MM-dd HHmmss") + " " + Guid.NewGuid().ToString("N");
            string strLog = Path.Combine(TestEnv.TelriTixPath, "Temp", "test_" + strToday2, "FileDown_" + strToday2 + ".txt");
            Util util = new Util();

            util.CreateLog(strToday2);
            util.WriteLog("earlier run");
            util.CloseLog();

            // CustomMSGbox.WorkApiCheck: one line a file, then the average.
            util.CreateLog(strToday2);
            util.WriteLog(string.Format("{0}.png( {1:f} MB ) : {2} ms", "img1", util.GetFileSize(strLog) / 1024f / 1024f, 120));
            util.WriteLog("");
            util.WriteLog("1 개 파일의 다운로드 평균 속도는 0.12 초 입니다.");
            util.CloseLog();

            Assert.Equal(Path.GetFullPath(strLog), Path.GetFullPath(util.strLogPath));
            Assert.Equal(new[] { "img1.png( 0.00 MB ) : 120 ms", "", "1 개 파일의 다운로드 평균 속도는 0.12 초 입니다." }, File.ReadAllLines(strLog));
        }
    }
}
