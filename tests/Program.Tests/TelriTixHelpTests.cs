/*
 * Tests ServerInfo.UploadFilesWithParamAsyncForHelpMail against a loopback server. Its key=value
 * strings become form fields, the files that exist become attachments, and the reply text is
 * returned as it came.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using TelriTix;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// TelriTix's help mail: HelpMailSendWindow hands its fields and attachments to
    /// ServerInfo.UploadFilesWithParamAsyncForHelpMail, which posts them as one form.
    /// </summary>
    public class TelriTixHelpTests
    {
        [Fact]
        public async Task HelpMailPostsTheFieldsAndTheAttachmentsThatExist()
        {
            string path = null, contentType = null, body = null;
            string folder = TestEnv.NewFolder();
            string shot = Path.Combine(folder, "shot.png");
            File.WriteAllText(shot, "PNGDATA");

            string ret;
            using (LoopbackServer server = new LoopbackServer((request, text) =>
            {
                // RawUrl keeps the query string, so the path check below confirms the URL is
                // posted to exactly as given.
                path = request.RawUrl;
                contentType = request.ContentType;
                body = text;
                return Encoding.UTF8.GetBytes("<result:result>success</result:result>");
            }))
            {
                string domain = "http://" + server.Address;
                // As SendHelpMail builds them: key=value, the value may hold '=' itself.
                List<string> param = new List<string> { "smId=u7", "title=[기타] 문의", "content=연락처 : a=b" };
                // gone.txt is never created. A missing file sends no part, which is why attach2
                // must not appear.
                List<string> files = new List<string> { shot, Path.Combine(folder, "gone.txt") };
                ret = await new ServerInfo().UploadFilesWithParamAsyncForHelpMail(domain, domain + "/sm5/send.helpEmail?dummy=1", param, files);
            }

            Assert.Contains("<result:result>success</result:result>", ret);
            Assert.Equal("/sm5/send.helpEmail?dummy=1", path);
            // Fields and files go as one multipart/form-data body, so the checks search the raw
            // body text for names and values.
            Assert.StartsWith("multipart/form-data", contentType);
            Assert.Contains("smId", body);
            Assert.Contains("u7", body);
            Assert.Contains("[기타] 문의", body);
            Assert.Contains("연락처 : a=b", body);
            Assert.Contains("attach1", body);
            Assert.Contains("shot.png", body);
            Assert.Contains("PNGDATA", body);
            Assert.DoesNotContain("attach2", body);
        }
    }
}
