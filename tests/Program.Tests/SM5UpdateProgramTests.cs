/*
 * Tests classes of the SM5UpdateProgram assembly, reached through the updater extern alias. It
 * covers how ServerAddress picks from its address pool, LogUtil's day-named text logs,
 * Log4NetUtil's levels, and how ImageTools splits an article image at white bands.
 */
extern alias updater;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using updater::SM5UpdateProgram;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// SM5UpdateProgram, the library whose classes TelriTix uses by name.
    /// </summary>
    public class SM5UpdateProgramTests
    {
        [Fact]
        public void ServerAddressPicksFromItsPool()
        {
            ServerAddress one = new ServerAddress("SM5_SERVICE_SERVER");
            one.AddServerAddress("a.example");
            ServerAddress pool = new ServerAddress("SEARCH_API_SERVER");
            pool.AddServerAddress("b.example");
            pool.AddServerAddress("c.example");

            Assert.Equal("a.example", one.GetServerAddress());
            // With more than one address the call without an index may return any of them, so the
            // test checks only that the result is in the pool.
            Assert.Contains(pool.GetServerAddress(), new[] { "b.example", "c.example" });
            Assert.Equal("c.example", pool.GetServerAddress(1));
            // An index past the two entries gives the first address instead of wrapping. 5 would
            // wrap to index 1, which is c.example, yet b.example comes back.
            Assert.Equal("b.example", pool.GetServerAddress(5));

            ServerAddress empty = new ServerAddress("NONE");
            Assert.Equal("", empty.GetServerAddress());
            // An empty pool gives "" when no index is passed, but throws when asked for index 0.
            Assert.Throws<ArgumentOutOfRangeException>(() => empty.GetServerAddress(0));
        }

        [Fact]
        public void LogUtilAppendsToTheDaysFiles()
        {
            string strLogPath = Path.Combine(TestEnv.TelriTixPath, "Log");
            Directory.CreateDirectory(strLogPath);
            string strDay = DateTime.Now.ToString("yyyyMMdd");

            LogUtil.LogMessageToFile("update start");
            LogUtil.LogMessageToFile("update end");
            LogUtil.ConCheckLogMessageToFile("check");

            string[] lines = File.ReadAllLines(Path.Combine(strLogPath, "UpdateLog_" + strDay + ".txt"));
            // Only the last lines are checked, because the day's file is appended to and may
            // already hold lines from earlier runs. Each line ends with ": " followed by the
            // message.
            Assert.EndsWith(": update start", lines[lines.Length - 2]);
            Assert.EndsWith(": update end", lines[lines.Length - 1]);
            Assert.EndsWith(": check", File.ReadAllLines(Path.Combine(strLogPath, "ConCheckLog_" + strDay + ".txt")).Last());
        }

        [Fact]
        public void Log4NetUtilLogsAtTheGivenLevel()
        {
            MemoryAppender appender = new MemoryAppender();
            BasicConfigurator.Configure(appender);

            Log4NetUtil.LogMessageToFile(LogLevel.Warn, "warn");
            Log4NetUtil.LogMessageToFile(LogLevel.Error, "error");

            // The appender is attached at the root, so events from other loggers are filtered out
            // by logger name.
            LoggingEvent[] events = appender.GetEvents().Where(e => e.LoggerName == typeof(Log4NetUtil).FullName).ToArray();
            Assert.Equal(new[] { Level.Warn, Level.Error }, events.Select(e => e.Level));
            Assert.Equal(new[] { "warn", "error" }, events.Select(e => e.RenderedMessage));
        }

        [Fact]
        public void OnlineArticleImageIsCutAtWhiteRows()
        {
            string path = Path.Combine(TestEnv.NewFolder(), "article.png");
            using (Bitmap bitmap = new Bitmap(100, 300))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.Gray);
                    // Two white bands cross the full width of the gray image, at rows 100 to 110
                    // and 200 to 210.
                    g.FillRectangle(Brushes.White, 0, 100, 100, 11);
                    g.FillRectangle(Brushes.White, 0, 200, 100, 11);
                }
                bitmap.Save(path);
            }

            List<System.Windows.Rect> cuts = ImageTools.SplitOnlineArticleImage(path, 1.0);

            // Pieces start at the top, below the middle of each white gap, and the last has Height 0.
            Assert.Equal(new double[] { 0, 107, 210 }, cuts.Select(r => r.Y));
            Assert.Equal(new double[] { 194, 91, 0 }, cuts.Select(r => r.Height));
            // With 3.0 as the second argument no pieces come back. A missing file gives an empty
            // list, not an exception.
            Assert.Empty(ImageTools.SplitOnlineArticleImage(path, 3.0));
            Assert.Empty(ImageTools.SplitOnlineArticleImage(path + ".missing", 1.0));
        }
    }
}
