using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using TelriTix;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// TelriTix's search jobs where their logic runs without WPF: the auto-search groups read back
    /// from SearchInfo, the names of the SearchInfo backups, the press-release sort options, and
    /// the search request's round trip.
    /// </summary>
    public class TelriTixSearchTests
    {
        [Fact]
        public void AutoSearchGroupsComeBackFromSearchInfo()
        {
            // As AutoSearchConfigExWindow writes the list and AutoSearchRightNow reads it
            // (SearchInfo_<id>.ini under the test's %APPDATA%).
            INI ini = new INI("SearchInfo", "user7");
            ini.SetString("AutoSearch", "Group", "기본 그룹◆경제◆◆정치◆");
            AutoSearchGroup asg = new AutoSearchGroup();
            asg.GetGroupList(new INI("SearchInfo", "user7").GetString("AutoSearch", "Group"));

            Assert.Equal(new[] { "기본 그룹", "경제", "정치" }, asg.colGroup);
            Assert.Equal(-1, asg.AddGroup("경제"));
            Assert.Equal(3, asg.AddGroup("사회"));

            AutoSearchKey key = new AutoSearchKey(asg) { GroupID = 2 };
            Assert.Equal("정치", key.GroupName);
            Assert.Equal("#AAA9DEDD", key.GroupColor);
            Assert.Equal("#AADFDFDF", asg.GetGroupColorString("기본 그룹"));

            AutoSearchKey lost = new AutoSearchKey(asg) { GroupID = 9 };
            Assert.Equal("", lost.GroupName);
            Assert.Equal("White", lost.GroupColor);
            Assert.Equal("#00FFFFFF", asg.GetGroupColorString("없는 그룹"));
        }

        [Fact]
        public void BackupNamesGiveTheirSaveTime()
        {
            string folder = Path.Combine(TestEnv.NewFolder(), "SearchInfoBackup");
            SearchInfoBackupFileData backup = new SearchInfoBackupFileData(Path.Combine(folder, "20240131093005.ini"));
            Assert.Equal("2024-01-31 09:30:05", backup.OldSearchInfoDateTimeString);
            Assert.EndsWith("20240131093005.ini", backup.FilePath);

            // SearchInfoBackupFileWindow leaves out a name that is no time (FilePath "").
            Assert.Equal("", new SearchInfoBackupFileData(Path.Combine(folder, "20241340093005.ini")).FilePath);
            Assert.Equal("", new SearchInfoBackupFileData(Path.Combine(folder, "SearchInfo_u7.ini")).FilePath);
        }

        [Fact]
        public void PressReleaseSortOptionsSendTheAnswerFields()
        {
            // PressReleaseSearch.MakeSearchQueryJSON sends the names of the chosen options.
            Assert.Equal(new[] { "title", "division", "department", "pubDate", "embargo" },
                PressReleaseSearchResultSort.lt_SearchResultName.Select(x => x.Key.ToString()));
            Assert.Equal(new[] { "보도자료 제목", "보도자료 구분", "작성 부서", "발행일", "엠바고" },
                PressReleaseSearchResultSort.lt_SearchResultName.Select(x => x.Value));
            Assert.Equal(new[] { "a", "d" }, PressReleaseSearchResultSort.lt_SearchResultSort.Select(x => x.Key.ToString()));
        }

        [Fact]
        public async Task SearchQueryAndAnswerKeepTheirHangulAndNoServerAnswersEmpty()
        {
            // As SearchGroupPage.SearchExAsync posts the query XML to SEARCH_API_SERVER/nsearch/listUTF8.
            string query = "<smQuery><keyword>삼성-전자 반도체</keyword></smQuery>";
            string received = null;
            using (LoopbackServer server = new LoopbackServer((request, text) =>
            {
                received = WebUtility.UrlDecode(text.Split('&')[0].Substring("smQuery=".Length));
                return Encoding.UTF8.GetBytes("{\"title\":\"반도체 수출\"}");
            }))
            {
                ServerInfo si = new ServerInfo();
                Assert.True(si.SetServerInfoFromJSONString(server.ServiceAnswer("SEARCH_API_SERVER")));
                string url = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/nsearch/listUTF8";
                string param = "smQuery=" + WebUtility.UrlEncode(query) + "&dummy=" + new Util().MakeGUID();

                Assert.Equal("{\"title\":\"반도체 수출\"}", await si.GetHttpDataAsync(url, param, 1, false, 0));
                Assert.Equal(query, received);
            }

            // With the server gone the answer is "", which the result parse takes as no articles.
            Assert.Equal("", await new ServerInfo().GetHttpDataAsync("http://" + LoopbackServer.FreeAddress() + "/nsearch/listUTF8", "smQuery=x", 1, false, 2000));
        }
    }
}
