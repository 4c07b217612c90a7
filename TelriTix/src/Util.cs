using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;

namespace TelriTix
{
    /// <summary>
    /// Helpers shared by the programs: ids, checksums, machine information, ciphers, the text forms
    /// that XmlUtil writes, and the Win32 window messages.
    /// </summary>
    public class Util
    {
        /// <summary>
        /// Progress bar message that sets the position (WM_USER + 2).
        /// </summary>
        public const uint PBM_SETPOS = 0x0402;

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "PostMessage")]
        public static extern bool PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "PostMessage")]
        public static extern bool PostMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        public string MakeGUID()
        {
            return Guid.NewGuid().ToString().Replace("-", "");
        }

        /// <summary>
        /// The file's CRC-32 as eight lower-case hex digits, or "" when it can't be read.
        /// </summary>
        public string GetCRCFromFile(string strPath)
        {
            try
            {
                if (File.Exists(strPath))
                {
                    using (FileStream fs = new FileStream(strPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        return ToHex(new CRC32().ComputeHash(fs));
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            return "";
        }

        /// <summary>
        /// The file's MD5 as lower-case hex, sent with an upload so the server can check it.
        /// </summary>
        public string CalculateChecksum(string strPath)
        {
            try
            {
                using (MD5 md5 = MD5.Create())
                using (FileStream fs = new FileStream(strPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    return ToHex(md5.ComputeHash(fs));
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return "";
            }
        }

        private static string ToHex(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in bytes)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }

        /// 최상위 폴더 구하기
        public string GetAppDataPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Path.DirectorySeparatorChar
                + "Fennevel" + Path.DirectorySeparatorChar + "TelriTix";
        }

        /// <summary>
        /// 맥어드레스 추출: the first adapter with a six-byte address, as "00-11-22-33-44-55".
        /// </summary>
        public string GetMACAddress()
        {
            try
            {
                foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                {
                    string mac = BitConverter.ToString(adapter.GetPhysicalAddress().GetAddressBytes());
                    if (mac.Length == 17)
                    {
                        return mac;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            return "";
        }

        public string GetMACAddressCRC()
        {
            return ToHex(new CRC32().ComputeHash(Encoding.UTF8.GetBytes(GetMACAddress())));
        }

        public string GetIPAddress()
        {
            try
            {
                foreach (IPAddress ip in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(ip))
                    {
                        return ip.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            return "";
        }

        public string GetComputerName()
        {
            return Environment.MachineName;
        }

        public string GetSM5Version()
        {
            return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
        }

        public static bool IsFileLocked(string strPath)
        {
            if (!File.Exists(strPath))
                return false;

            try
            {
                using (new FileStream(strPath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                }
            }
            catch (IOException)
            {
                return true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Drops the characters a file name can't hold.
        /// </summary>
        public string CleanFileName(string strFileName)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                strFileName = strFileName.Replace(c.ToString(), "");
            }
            return strFileName;
        }

        /// <summary>
        /// Turns the five XML entities (lt, gt, quot, apos, amp) back into their characters. The
        /// amp entity goes last, so an entity that was escaped twice comes out escaped once.
        /// </summary>
        public string convertXmlEscapeChars(string str)
        {
            return str.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&amp;", "&");
        }

        /// <summary>
        /// Drops the width and height attributes of every img tag and limits its size by style
        /// instead, so a picture keeps its proportions within nMaxWidth x nMaxHeight.
        /// </summary>
        public string HtmlImgTagMaxWidthSet(string strHtml, int nMaxWidth = 400, int nMaxHeight = 600)
        {
            return Regex.Replace(strHtml, @"<img\b[^>]*>", m =>
                Regex.Replace(m.Value, @"\s(width|height)\s*=\s*(""[^""]*""|'[^']*'|[^\s>]+)", "", RegexOptions.IgnoreCase)
                    .Insert(4, " style=\"max-width:" + nMaxWidth + "px; max-height:" + nMaxHeight + "px;\""), RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// TripleDES (ECB, PKCS7) of the UTF-8 text with a 16- or 24-character key, as Base64.
        /// </summary>
        public string TripleDES_Encrypt(string strText, string strKey)
        {
            using (TripleDES des = MakeTripleDES(Encoding.UTF8.GetBytes(strKey)))
            {
                byte[] data = Encoding.UTF8.GetBytes(strText);
                return Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(data, 0, data.Length));
            }
        }

        public string TripleDES_Decrypt(string strText, string strKey)
        {
            using (TripleDES des = MakeTripleDES(Encoding.UTF8.GetBytes(strKey)))
            {
                byte[] data = Convert.FromBase64String(strText.Trim());
                return Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
            }
        }

        private static TripleDES MakeTripleDES(byte[] key)
        {
            TripleDES des = TripleDES.Create();
            des.Key = key;
            des.Mode = CipherMode.ECB;
            des.Padding = PaddingMode.PKCS7;
            return des;
        }

        /// <summary>
        /// AES of the UTF-8 text with a 16-character key (also the IV), as Base64; used for the
        /// saved password.
        /// </summary>
        public string Encrypt(string strText, string strKey)
        {
            using (Aes aes = MakeAes(strKey))
            {
                byte[] data = Encoding.UTF8.GetBytes(strText);
                return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length));
            }
        }

        public string Decrypt(string strText, string strKey)
        {
            using (Aes aes = MakeAes(strKey))
            {
                byte[] data = Convert.FromBase64String(strText);
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
            }
        }

        private static Aes MakeAes(string strKey)
        {
            Aes aes = Aes.Create();
            aes.Key = Encoding.UTF8.GetBytes(strKey);
            aes.IV = aes.Key;
            return aes;
        }

        /// <summary>
        /// The search API's "ev2" parameter: the query in TripleDES under the MD5 of the user id,
        /// Base64 and URL-escaped. "" when it fails.
        /// </summary>
        public string AirNewsAPIParamEncrypt(string strParam, string strUserID)
        {
            try
            {
                using (MD5 md5 = MD5.Create())
                using (TripleDES des = MakeTripleDES(md5.ComputeHash(Encoding.UTF8.GetBytes(strUserID))))
                {
                    byte[] data = Encoding.UTF8.GetBytes(strParam);
                    return Uri.EscapeDataString(Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(data, 0, data.Length)));
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return "";
            }
        }

        // The StringTo* members read the text forms that XmlUtil writes: numbers joined by ",",
        // colors as "A,R,G,B" and fonts as "family|size|bold|italic|underline".

        public System.Windows.Media.Color StringToColor(string str)
        {
            byte[] argb = Array.ConvertAll(str.Split(','), s => byte.Parse(s.Trim()));
            return System.Windows.Media.Color.FromArgb(argb[0], argb[1], argb[2], argb[3]);
        }

        public System.Drawing.Color StringToDColor(string str)
        {
            int[] argb = Array.ConvertAll(str.Split(','), s => int.Parse(s.Trim()));
            return System.Drawing.Color.FromArgb(argb[0], argb[1], argb[2], argb[3]);
        }

        public System.Drawing.Font StringToFont(string str)
        {
            string[] s = str.Split('|');
            System.Drawing.FontStyle style = System.Drawing.FontStyle.Regular;
            if (bool.Parse(s[2]))
                style |= System.Drawing.FontStyle.Bold;
            if (s.Length > 3 && bool.Parse(s[3]))
                style |= System.Drawing.FontStyle.Italic;
            if (s.Length > 4 && bool.Parse(s[4]))
                style |= System.Drawing.FontStyle.Underline;

            return new System.Drawing.Font(s[0], float.Parse(s[1]), style, System.Drawing.GraphicsUnit.Pixel);
        }

        public Size StringToSize(string str)
        {
            double[] d = SplitNumbers(str);
            return new Size(d[0], d[1]);
        }

        public Point StringToPoint(string str)
        {
            double[] d = SplitNumbers(str);
            return new Point(d[0], d[1]);
        }

        public Rect StringToRect(string str)
        {
            double[] d = SplitNumbers(str);
            return new Rect(d[0], d[1], d[2], d[3]);
        }

        public System.Drawing.Rectangle StringToRectangle(string str)
        {
            double[] d = SplitNumbers(str);
            return new System.Drawing.Rectangle((int)d[0], (int)d[1], (int)d[2], (int)d[3]);
        }

        public Thickness StringToThickness(string str)
        {
            double[] d = SplitNumbers(str);
            return new Thickness(d[0], d[1], d[2], d[3]);
        }

        private static double[] SplitNumbers(string str)
        {
            return Array.ConvertAll(str.Split(','), s => double.Parse(s.Trim()));
        }
    }
}
