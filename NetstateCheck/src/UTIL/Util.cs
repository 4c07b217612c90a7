/*
 * Gathers helper routines: building and creating folders under the roaming application-data
 * directory, finding a typed element in a WPF visual tree, sending an HTTP GET or POST and
 * returning the body as text, reading the first MAC address, timing with the high-resolution
 * counter, and writing a text log file. Most methods catch their own exceptions, write the message
 * to Trace and return an empty string, null or zero instead of throwing. The timing methods share
 * static fields across all instances and are called in the order Init, Start, End. The log methods
 * share one instance's stream and are called in the order CreateLog, WriteLog, CloseLog.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.IO;

namespace NetstateCheck.UTIL
{
    public class Util
    {
        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);
        
        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceFrequency(out long lpFrequency);
        /// <summary>
        /// Counter ticks per second, set by InitPerformanceTime; these timing fields are static, so
        /// every Util instance shares one timing session.
        /// </summary>
        private static long lFrequency;
        private static long lBeginTime;
        private static long lEndtime;

        /// <summary>
        /// Log file stream and its writer, opened by CreateLog, used by WriteLog and closed by
        /// CloseLog; both stay null until CreateLog succeeds.
        /// </summary>
        FileStream fs;
        StreamWriter strm;

        public string strLogPath;

        public Util()
        {

        }

        /// 최상위 폴더 구하기
        public string GetAppDataPath()
        {
            try
            {
                // Appends two fixed subfolders to the roaming application-data path using the
                // platform separator; the folder is only named here, not created.
                string EnvironmentAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + System.IO.Path.DirectorySeparatorChar
                                                                                                                    + "Fennevel" + System.IO.Path.DirectorySeparatorChar
                                                                                                                    + @"TelriTix";
                return EnvironmentAppDataPath;
            }
            catch (Exception Error)
            {
                System.Diagnostics.Trace.WriteLine(Error.Message);
                string Exception = "GetAppDataPath Exception (Error Code : " + Error.HResult + "): " + Error.Message
                                     + " - Exception InnerException Message : " + Error.InnerException?.Message;
                return "";
            }
        }
        /// 폴더 생성 하기
        public string MyCreateDirectory(string strRootPath, string strFoldername)
        {
            try
            {
                // Parts are joined with a forward slash, which Windows file APIs accept as a
                // separator, so root C:\Data and name Logs give C:\Data/Logs.
                if (System.IO.Directory.Exists(strRootPath + "/" + strFoldername) == false)
                {
                    System.IO.Directory.CreateDirectory(strRootPath + "/" + strFoldername);
                }

                // The joined path is returned whether the folder was just created or already
                // existed; an empty string signals failure.
                return strRootPath + "/" + strFoldername;
            }
            catch (Exception Error)
            {
                System.Diagnostics.Trace.WriteLine(Error.Message);
                string Exception = "MyCreateDirectory Exception (Error Code : " + Error.HResult + "): " + Error.Message
                                     + " - Exception InnerException Message : " + Error.InnerException?.Message;

                return "";
            }
        }

        public T FindVisualChild<T>(DependencyObject depObj) where T : DependencyObject
        {
            try
            {
                if (depObj != null)
                {
                    // Depth-first search in which each child is tested before its own descendants.
                    // If the first child is not a T but contains one, that nested match is
                    // returned before later siblings are examined.
                    for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                    {
                        DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                        if (child != null && child is T)
                        {
                            return (T)child;
                        }

                        T childItem = FindVisualChild<T>(child);
                        if (childItem != null) return childItem;
                    }
                }
                return null;
            }
            catch (Exception)
            {
                // Any exception during the walk is swallowed and reported as no match.
                return null;
            }
        }

        public async Task<string> GetHttpDataAsync(string strServer, string strQuery, int nMethod = 1, bool convert = false, int timeout = 0)
        {
            // Defaults in milliseconds, used when the caller passes a timeout of zero or less;
            // useproxy is fixed to true, so the system proxy is always applied below.
            bool useproxy = true;
            int Timeout = 3000;
            int Lifetime = 3000;
            int MaxIdleTime = 3000;

            string returnvalue = "";

            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(strQuery);

                Encoding encoding = Encoding.UTF8;
                byte[] byteParam = encoding.GetBytes(sb.ToString());

                // The scheme is fixed to http. With nMethod 0 the query follows a question mark in
                // the address; with any other value it goes into a POST body instead.
                var request = (HttpWebRequest)WebRequest.Create("http://" + strServer + (nMethod == 0 ? "?" + strQuery : ""));
                request.KeepAlive = false;
                // A positive timeout replaces all three defaults at once, so one value governs the
                // request wait, the connection lease and the idle limit.
                if (timeout > 0)
                {
                    request.Timeout = timeout;
                    request.ServicePoint.ConnectionLeaseTimeout = timeout;
                    request.ServicePoint.MaxIdleTime = timeout;
                }
                else
                {
                    request.Timeout = Timeout;
                    request.ServicePoint.ConnectionLeaseTimeout = Lifetime;
                    request.ServicePoint.MaxIdleTime = MaxIdleTime;
                }
                if (nMethod == 0)
                {
                    request.Method = "GET";
                }
                else
                {
                    request.Method = "POST";
                }

                // useproxy = true면 사용자 인터넷 옵션 설정 참조
                if (useproxy == true)
                {
                    request.Proxy = WebRequest.GetSystemWebProxy();
                }
                else
                {
                    request.Proxy = null;
                }

                request.ServicePoint.Expect100Continue = false;
                request.KeepAlive = false;

                // For POST, strQuery is sent as a UTF-8 form-encoded body. ContentLength must equal the byte
                // count, not the character count.
                if (nMethod != 0)
                {
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.ContentLength = byteParam.Length;
                }

                try
                {
                    if (nMethod != 0)
                    {
                        // The body is written and its stream closed before the response is
                        // requested, which completes the POST.
                        Stream stmParam = await request.GetRequestStreamAsync();
                        stmParam.Write(byteParam, 0, byteParam.Length);
                        stmParam.Flush();
                        stmParam.Close();
                    }

                    WebResponse Response = await request.GetResponseAsync();
                    HttpWebResponse webReply = Response as HttpWebResponse;
                    try
                    {
                        using (Stream stm = webReply.GetResponseStream())
                        {
                            // With convert set, the body is decoded with the system default code
                            // page. The StreamReader may switch to an encoding found in a
                            // byte-order mark, which CurrentEncoding reports after reading.
                            if (convert)
                            {
                                Encoding encode = System.Text.Encoding.Default;
                                string resultstrg = string.Empty;

                                using (StreamReader rd = new StreamReader(stm, System.Text.Encoding.Default))
                                {
                                    resultstrg = rd.ReadToEnd();
                                    encode = rd.CurrentEncoding;
                                    rd.Close();
                                }

                                // When the encoding in use is not UTF-8, the text is encoded back
                                // to bytes, converted to UTF-8 and decoded again before it is
                                // returned.
                                if (encode == System.Text.Encoding.UTF8)
                                {
                                    returnvalue = resultstrg;
                                }
                                else
                                {
                                    byte[] sourcebuf2;
                                    sourcebuf2 = encode.GetBytes(resultstrg);
                                    byte[] buf2;
                                    buf2 = Encoding.Convert(encode, Encoding.UTF8, sourcebuf2);
                                    returnvalue = Encoding.UTF8.GetString(buf2);
                                }
                            }
                            else
                            {
                                // Without convert, the body is always decoded as UTF-8, whatever
                                // charset the server declares.
                                returnvalue = new StreamReader(stm, System.Text.Encoding.GetEncoding("utf-8")).ReadToEnd();
                            }

                            stm.Flush();
                            stm.Close();
                        }
                        webReply.Close();
                    }
                    finally
                    {
                        webReply?.Dispose();
                    }
                }
                catch (WebException webEx)
                {
                    System.Diagnostics.Trace.WriteLine(webEx.Message);
                    string Exception = "GetHttpDataAsync WebException (Error Code : " + webEx.HResult + "): " + webEx.Message
                                                            + " - WebException Status Code : " + webEx.Status
                                                            + " - WebException StackTrace : " + webEx.StackTrace
                                                            + " - Script : " + strServer + "?" + strQuery;
                    // ProtocolError means the server answered with an error status, so
                    // webEx.Response holds an HttpWebResponse whose code and description are added
                    // to the message.
                    if (webEx.Status == WebExceptionStatus.ProtocolError)
                    {
                        Exception += " - Response Status Code : " + ((HttpWebResponse)webEx.Response).StatusCode
                                                            + " - Response Status Description : " + ((HttpWebResponse)webEx.Response).StatusDescription;
                    }
                    // Network and HTTP errors yield an empty string, so callers cannot tell a
                    // failed request from an empty body.
                    returnvalue = "";
                }
                finally
                {
                    // Abort runs after every attempt, whether it succeeded or failed.
                    request.Abort();
                }
            }
            catch (Exception Error)
            {
                System.Diagnostics.Trace.WriteLine(Error.Message);
                string Exception = "GetHttpDataAsync Exception (Error Code : " + Error.HResult + "): " + Error.Message
                                     + " - StackTrace : " + Error.StackTrace
                                     + " - Script : " + strServer + "?" + strQuery;
                // Any other failure, such as a server string that does not form a valid URI, also
                // returns an empty string.
                returnvalue = "";
            }

            return returnvalue;
        }

        /// <summary>
        /// 맥어드레스 추출
        /// </summary>
        public string GetMACAddress()
        {
            try
            {
                string macAddresses = "";

                IPGlobalProperties computerProperties = IPGlobalProperties.GetIPGlobalProperties();
                NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
                // No interfaces at all gives null, while interfaces that lack a suitable address
                // give an empty string.
                if (nics == null || nics.Length < 1)
                {
                    return null;
                }

                foreach (NetworkInterface adapter in nics)
                {
                    IPInterfaceProperties properties = adapter.GetIPProperties();
                    PhysicalAddress addr = adapter.GetPhysicalAddress();
                    byte[] bytes = addr.GetAddressBytes();
                    string mac = "";
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        mac = mac + bytes[i].ToString("X2");
                        if (i != bytes.Length - 1)
                        {
                            mac = mac + "-";
                        }
                    }

                    // Only a six-byte address formats to 17 characters (12 hex digits plus 5
                    // dashes), e.g. bytes 00 1A 2B 3C 4D 5E give 00-1A-2B-3C-4D-5E. Empty or
                    // longer addresses are skipped, and the loop stops at the first match.
                    if (mac.Length == 17)
                    {
                        macAddresses += mac;
                        break;
                    }

                }

                return macAddresses;
            }
            catch (Exception Error)
            {
                System.Diagnostics.Trace.WriteLine(Error.Message);
                return "";
            }
        }

        /// 파일 사이즈 구하기
        public long GetFileSize(string filePath)
        {
            // FileInfo here is System.IO.FileInfo; Length throws if the file is missing, and this
            // method does not catch that.
            FileInfo fInfo = new FileInfo(filePath);
            return fInfo.Length;
        }

        public void InitPerformanceTime()
        {
            try
            {
                // Must run before EndPerformanceTime, because this frequency becomes the divisor
                // there.
                QueryPerformanceFrequency(out lFrequency);

            }
            catch (Exception Error)
            {
                System.Diagnostics.Trace.WriteLine(Error.Message);
                string Exception = "InitPerformanceTime Exception (Error Code : " + Error.HResult + "): " + Error.Message
                                     + " - Exception InnerException Message : " + Error.InnerException?.Message;
            }
        }

        public void StartPerformanceTime()
        {
            try
            {
                QueryPerformanceCounter(out lBeginTime);
            }
            catch (Exception Error)
            {
                System.Diagnostics.Trace.WriteLine(Error.Message);
                string Exception = "StartPerformanceTime Exception (Error Code : " + Error.HResult + "): " + Error.Message
                                     + " - Exception InnerException Message : " + Error.InnerException?.Message;
            }
        }

        public double EndPerformanceTime()
        {
            try
            {
                QueryPerformanceCounter(out lEndtime);

                // The tick difference is divided by ticks per millisecond in integer arithmetic,
                // so the result is whole milliseconds. At 10,000,000 ticks per second the divisor
                // is 10,000, and a 25,000,000-tick span gives 2500. If InitPerformanceTime never
                // ran, the divisor is zero, the exception is caught and 0 is returned.
                return (lEndtime - lBeginTime) / (lFrequency / 1000);
            }
            catch (Exception Error)
            {
                System.Diagnostics.Trace.WriteLine(Error.Message);
                string Exception = "EndPerformanceTime Exception (Error Code : " + Error.HResult + "): " + Error.Message
                                     + " - Exception InnerException Message : " + Error.InnerException?.Message;
            }

            return 0;
        }

        /// <summary>
        /// Opens a fresh log file inside a per-value subfolder under the roaming application-data
        /// Temp folder, creating missing folders first; for strToday2 X the file is
        /// Temp/test_X/FileDown_X.txt.
        /// </summary>
        public void CreateLog(string strToday2)
        {
            try
            {
                // 0. 폴더 생성
                string strFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/Fennevel/TelriTix/Temp";
                if (System.IO.Directory.Exists(strFolderPath) == false)
                {
                    System.IO.Directory.CreateDirectory(strFolderPath);
                }

                if (System.IO.Directory.Exists(strFolderPath+"/test_"+strToday2) == false)
                {
                    System.IO.Directory.CreateDirectory(strFolderPath + "/test_" + strToday2);
                }

                // 1. 파일 스트림 생성
                strLogPath = strFolderPath + "/test_" + strToday2 + "/FileDown_" + strToday2 + ".txt";

                // FileMode.Create truncates an existing file, so calling CreateLog again with the
                // same value discards earlier lines.
                fs = new FileStream(strLogPath, FileMode.Create, FileAccess.Write);
                // 2. Stream Writer에 파일 스트림 링크
                strm = new StreamWriter(fs, Encoding.UTF8);
            }
            catch (Exception Error)
            {
                System.Diagnostics.Trace.WriteLine(Error.Message);
            }
        }
        /// <summary>
        /// Writes through the buffered writer, so lines reach disk only when the buffer fills or
        /// CloseLog flushes it. Before CreateLog the writer is null, and the call only traces the
        /// error.
        /// </summary>
        public void WriteLog(string strLog)
        {
            try
            {
                // 3. 파일 쓰기
                strm.WriteLine(strLog);
            }
            catch (Exception Error)
            {
                System.Diagnostics.Trace.WriteLine(Error.Message);
            }
        }
        public void CloseLog()
        {
            try
            {
                // 4. 스트림 종료
                strm.Flush();
                // The writer is closed before the file stream it wraps.
                strm.Close();
                fs.Close();
            }
            catch (Exception Error)
            {
                System.Diagnostics.Trace.WriteLine(Error.Message);
            }
        }
        
    }
}
