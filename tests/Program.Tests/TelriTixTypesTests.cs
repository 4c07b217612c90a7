/*
 * Checks that UserInfo reads the login answer and service paper answers. Also checks the order of
 * media kind and name lists, the disabled-name filter, and the sort of auto-search keys and backup
 * names by their comparers.
 */
using System.Collections.Generic;
using System.Linq;
using TelriTix;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// TelriTix's login answer, media list order and the sort rules the search and backup lists use.
    /// </summary>
    public class TelriTixTypesTests
    {
        /// <summary>
        /// A login answer with Conn 0000. The tests make the other answers by replacing
        /// "&lt;Conn&gt;0000", so the other fields stay the same.
        /// </summary>
        private const string LOGIN_OK = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><result><Conn>0000</Conn><MemberNum>1234</MemberNum>"
            + "<GroupID>G7</GroupID><PremiumID>prem01</PremiumID><PremiumVersion>6</PremiumVersion><FtpAddr>files.example</FtpAddr>"
            + "<PastTerm>30</PastTerm><CustomizationInfo>OrgImgUse|AddExLogo|UseNewPremiumTab</CustomizationInfo></result>";

        [Fact]
        public void LoginAnswerAdmitsOnlyItsSuccessCodes()
        {
            UserInfo ui = new UserInfo();
            Assert.True(ui.SetUserInfoFromXml(LOGIN_OK, "pw!"));
            Assert.Equal(1234, ui.nMemberNumber);
            Assert.Equal("G7", ui.strGroupID);
            Assert.Equal("prem01", ui.strPremiumID);
            Assert.Equal(6, ui.nPremiumVersion);
            Assert.Equal(30, ui.nPastTerm);
            Assert.Equal("pw!", ui.strPW);
            Assert.True(ui.bAddExLogo && ui.UseNewPremiumTab);
            Assert.False(ui.UseOldPremiumTab || ui.bYonhapnewsEnable || ui.OnlineBlockOriginView);
            Assert.True(ui.strCutomizationInfo.IndexOf("OrgImgUse") != -1);

            // Conn 0003 is also accepted as a success.
            Assert.True(new UserInfo().SetUserInfoFromXml(LOGIN_OK.Replace("<Conn>0000", "<Conn>0003"), "pw"));

            // For each refused code, the code is kept in strMacAgreement and strPW stays "". The
            // password is kept only when the login is accepted.
            foreach (string code in new[] { "0001", "0002", "0004", "no_pay" })
            {
                UserInfo refused = new UserInfo();
                Assert.False(refused.SetUserInfoFromXml(LOGIN_OK.Replace("<Conn>0000", "<Conn>" + code), "pw"));
                Assert.Equal(code, refused.strMacAgreement);
                Assert.Equal("", refused.strPW);
            }

            // Both an empty answer and an answer with no Conn element are rejected.
            Assert.False(new UserInfo().SetUserInfoFromXml("", "pw"));
            Assert.False(new UserInfo().SetUserInfoFromXml("<result><MemberNum>1</MemberNum></result>", "pw"));
        }

        [Fact]
        public void ServicePaperAnswersAddTheirCodesOnce()
        {
            UserInfo ui = new UserInfo();
            // "0101" appears twice here, but the assert below shows it stored once.
            string papers = "<resources><ServicePaper><Paper>0101</Paper><Paper>0204</Paper><Paper>0101</Paper></ServicePaper></resources>";
            Assert.True(ui.MakeServicePaperByXML(papers));
            // The CodeList form gives pipe-separated fields with the code second. Its code 0101 is
            // already in the list, so nothing new is added.
            Assert.True(ui.MakeServicePaperByXML("<CodeList><Code>1|0101|A&B신문|1종합지|100</Code></CodeList>"));
            Assert.Equal(new[] { "0101", "0204" }, ui.listServicePaper);
            // XML that is cut off makes the call return false.
            Assert.False(ui.MakeServicePaperByXML("<resources><ServicePaper>"));
        }

        [Fact]
        public void MediaKindsAndNamesSortAsTheMediaListShowsThem()
        {
            SM5ObservableCollection<MediumKind> kinds = new SM5ObservableCollection<MediumKind>();
            // The first character becomes strOrder and the rest becomes strKind. For example,
            // "3경제지" gives order "3" and kind 경제지, so it sorts last.
            foreach (string kind in new[] { "3경제지", "0헤드라인", "1종합지", "2지방지" })
                kinds.Add(new MediumKind() { strKind = kind.Substring(1), strOrder = kind.Substring(0, 1) });
            kinds.Sort(new MediumKindComparer());
            Assert.Equal(new[] { "헤드라인", "종합지", "지방지", "경제지" }, kinds.Select(x => x.strKind));

            MediumKind papers = kinds[1];
            foreach (string name in new[] { "한국일보", "경향신문", "동아일보" })
                papers.colServicePaper.Add(new MediumName() { strName = name });
            // Before the sort, index 2 is 동아일보. After the sort it stays in colServicePaper but is
            // left out of colServicePaperExceptSearchOnlyPaper.
            papers.colServicePaper[2].bIsEnabled = false;
            papers.colServicePaper.Sort(new MediumNameComparer());
            Assert.Equal(new[] { "경향신문", "동아일보", "한국일보" }, papers.colServicePaper.Select(x => x.strName));
            Assert.Equal(new[] { "경향신문", "한국일보" }, papers.colServicePaperExceptSearchOnlyPaper.Select(x => x.strName));

            MediumGroup group = new MediumGroup() { strGroupName = "지면" };
            foreach (MediumKind kind in kinds)
                group.colServicePaper.Add(kind);
            // Only the 종합지 kind has names, so the copy keeps that kind alone.
            Assert.Equal(new[] { "종합지" }, group.CopyWithoutEmptyMediumKind().colServicePaper.Select(x => x.strKind));
        }

        [Fact]
        public void SearchKeysAndBackupsSortByTheirKeys()
        {
            List<AutoSearchKey> keys = new List<AutoSearchKey>();
            // Each pair is GroupID, ListIndex.
            foreach (int[] gi in new[] { new[] { 1, 0 }, new[] { 0, 2 }, new[] { 0, 10 }, new[] { -1, 5 } })
                keys.Add(new AutoSearchKey(null) { GroupID = gi[0], ListIndex = gi[1] });
            keys.Sort(new AutoSearchKeyGroupComparer());
            // Order is GroupID+1 in two digits, then "_", then ListIndex in three digits. So
            // GroupID -1 with index 5 gives "00_005" and sorts first, and GroupID 1 with index 0
            // gives "02_000".
            Assert.Equal(new[] { "00_005", "01_002", "01_010", "02_000" }, keys.Select(x => x.Order));

            List<SearchInfoBackupFileData> backups = new List<SearchInfoBackupFileData>();
            foreach (string name in new[] { "20240105093000.ini", "20241231235959.ini", "20230101000000.ini" })
                backups.Add(new SearchInfoBackupFileData(name));
            backups.Sort(new SearchInfoBackupFileDataDateTimeComparer());
            // The names are parsed as timestamps and sorted newest first.
            Assert.Equal(new[] { "20241231235959.ini", "20240105093000.ini", "20230101000000.ini" }, backups.Select(x => x.FilePath));
        }
    }
}
