/*
 * Checks two requests the news views make. One is the page-view log that ServerInfo posts to the
 * SM_SERVICE_DB_SERVER address. The other is the ev2 parameter, which Util encrypts with a key
 * derived from the user id.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using TelriTix;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// TelriTix's paper, online and broadcast views: what they send the servers (through ServerInfo
    /// and Util).
    /// </summary>
    public class NewsViewTests
    {
        [Fact]
        public async Task OpenedPageIsLoggedAsAPageView()
        {
            string body = null;
            string answer = "success";
            // The handler records the path and the posted body, so the assertions can see the form
            // fields. The lambda captures answer as a variable, so changing it later changes the
            // next reply.
            using (LoopbackServer server = new LoopbackServer((request, text) =>
            {
                body = request.Url.AbsolutePath + "?" + text;
                return Encoding.UTF8.GetBytes(answer);
            }))
            {
                ServerInfo si = new ServerInfo();
                Assert.True(si.SetServerInfoFromJSONString(server.ServiceAnswer("SM_SERVICE_DB_SERVER")));

                // As MainWindow.OpenPage sends it for the page it shows.
                Assert.True(await si.SendScrapNPageViewLog("1234", "user1", "ab01", "20240105ab01A01", "5.1", 0));
                Assert.StartsWith("/member_log/user_connection.php?member_num=1234&userid=user1&", body);
                Assert.Contains("&media_code=ab01&page_serial=20240105ab01A01&", body);
                Assert.Contains("&type=page&sm_ver=5.1&", body);

                // A "fail" reply makes the same call return false, so the result follows the
                // server's answer and not merely a completed request.
                answer = "fail";
                Assert.False(await si.SendScrapNPageViewLog("1234", "user1", "ab01", "20240105ab01A01", "5.1", 0));
            }
        }

        [Fact]
        public void OnlineAndBroadcastListsAreAskedInTheUsersKey()
        {
            Util util = new Util();
            string query = "mode=artList&mdOid=on01&date=20240105";

            // As OnlineMedium and AirNewsMedium put it into ev2: URL-escaped Base64.
            string ev2 = util.AirNewsAPIParamEncrypt(query, "user1");
            Assert.DoesNotContain("+", ev2);
            Assert.DoesNotContain("/", ev2);
            Assert.DoesNotContain("=", ev2);

            // The encryption is reversed step by step: unescape, Base64-decode, then TripleDES in
            // ECB mode. The key is the 16-byte MD5 of the UTF-8 user id, and the default PKCS7
            // padding applies.
            byte[] data = Convert.FromBase64String(Uri.UnescapeDataString(ev2));
            using (MD5 md5 = MD5.Create())
            using (TripleDES des = TripleDES.Create())
            {
                des.Key = md5.ComputeHash(Encoding.UTF8.GetBytes("user1"));
                des.Mode = CipherMode.ECB;
                Assert.Equal(query, Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(data, 0, data.Length)));
            }
            // The key depends on the user, so the same query gives a different ev2 for user2.
            Assert.NotEqual(ev2, util.AirNewsAPIParamEncrypt(query, "user2"));
        }
    }
}
