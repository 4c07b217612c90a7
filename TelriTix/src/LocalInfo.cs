/*
 * Works out the application's folder layout and reads a few facts about the machine when it is
 * constructed. The constructor finds the folder holding the running executable and a per-user
 * application-data root, and creates that root and an Update folder next to the executable. It
 * then reads the Windows product name and the Internet Explorer major version from the
 * local-machine registry. Most content folders are only built as path strings in InitPath and
 * exist on disk only after FolderCheck is called. Callers read the public fields directly once the
 * object is constructed.
 */
using Microsoft.Win32;
using System;

namespace TelriTix
{
    public class LocalInfo
    {
        public string strAppPath;
        public string strAppUpdatePath;

        public string strApplicationDataPath;

        public string strPagePath;
        public string strArticlePath;
        public string strScrapArticlePath;

        public string strTempPath;

        public string strSkinPath;

        public string strLogoPath;
        public string strCustomLogoPath;

        public string str5mfPath;

        public string strCoverPath;

        public string strPageTemplatePath;

        public string strTablePath;
        public string strTableTemplatePath;

        public string strBackupPath;

        /// <summary>
        /// Windows10 이상인가?
        /// </summary>
        public bool IsWindow10;

        /// <summary>
        /// Registry key under HKEY_LOCAL_MACHINE that GetInternetExplorerMajorVersion opens to read
        /// the browser version values.
        /// </summary>
        private const string InternetExplorerRootKey = @"Software\Microsoft\Internet Explorer";

        /// <summary>
        /// 기본 11로 시작
        /// </summary>
        public int IEMajorVersion = 11;

        /// <summary>
        /// 윈도우 디피아이
        /// </summary>
        public int WindowDPI = 96;

        #region 생성자
        /// <summary>
        /// Any exception from the file system or registry calls in these steps propagates out of
        /// the constructor.
        /// </summary>
        public LocalInfo()
        {
            InitPath();
            CheckWindow10Over();
            CheckIEVersion();

        }

        private void InitPath()
        {
            // Takes the directory of the current process's main module, so a program at
            // <dir>\TelriTix.exe gives <dir>.
            strAppPath = System.IO.Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);

            strApplicationDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            // The root is built one level at a time, giving <ApplicationData>\Fennevel\TelriTix,
            // and each level is created if it is missing.
            strApplicationDataPath += System.IO.Path.DirectorySeparatorChar + "Fennevel";
            if (!System.IO.Directory.Exists(strApplicationDataPath))
            {
                System.IO.Directory.CreateDirectory(strApplicationDataPath);
            }

            strApplicationDataPath += System.IO.Path.DirectorySeparatorChar + "TelriTix";
            if (!System.IO.Directory.Exists(strApplicationDataPath))
            {
                System.IO.Directory.CreateDirectory(strApplicationDataPath);
            }

            // These paths are only composed here and are not created; FolderCheck creates them on
            // disk.
            strPagePath = strApplicationDataPath + System.IO.Path.DirectorySeparatorChar + "Page";
            strArticlePath = strApplicationDataPath + System.IO.Path.DirectorySeparatorChar + "Article";
            strScrapArticlePath = strApplicationDataPath + System.IO.Path.DirectorySeparatorChar + "ScrapArticle";

            strTempPath = strApplicationDataPath + System.IO.Path.DirectorySeparatorChar + "Temp";

            // The skin folder sits beside the executable and is neither created here nor by
            // FolderCheck.
            strSkinPath = strAppPath + System.IO.Path.DirectorySeparatorChar + "skin";

            strLogoPath = strApplicationDataPath + System.IO.Path.DirectorySeparatorChar + "Logo";
            strCustomLogoPath = strApplicationDataPath + System.IO.Path.DirectorySeparatorChar + "CustomLogo";

            str5mfPath = strApplicationDataPath + System.IO.Path.DirectorySeparatorChar + "5mf";

            strCoverPath = strApplicationDataPath + System.IO.Path.DirectorySeparatorChar + "Cover";

            strPageTemplatePath = strApplicationDataPath + System.IO.Path.DirectorySeparatorChar + "PageTemplate";

            strTablePath = strApplicationDataPath + System.IO.Path.DirectorySeparatorChar + "Table";
            // The template folder is nested inside the Table folder, and its name includes the
            // square brackets literally.
            strTableTemplatePath = strTablePath + System.IO.Path.DirectorySeparatorChar + "[Template]";

            strBackupPath = strApplicationDataPath + System.IO.Path.DirectorySeparatorChar + "Backup";

            // Update is the only folder under the executable's directory that is created here, so
            // construction needs write access to that directory.
            strAppUpdatePath = strAppPath + System.IO.Path.DirectorySeparatorChar + "Update";
            if (!System.IO.Directory.Exists(strAppUpdatePath))
            {
                System.IO.Directory.CreateDirectory(strAppUpdatePath);
            }
        }

        /// <summary>
        /// Creates every data folder from InitPath that does not yet exist, so it can be called
        /// repeatedly without effect once they exist. It must run after the constructor because it
        /// relies on the paths that InitPath fills in.
        /// </summary>
        public void FolderCheck()
        {
            if (!System.IO.Directory.Exists(strPagePath))
            {
                System.IO.Directory.CreateDirectory(strPagePath);
            }

            if (!System.IO.Directory.Exists(strArticlePath))
            {
                System.IO.Directory.CreateDirectory(strArticlePath);
            }

            if (!System.IO.Directory.Exists(strScrapArticlePath))
            {
                System.IO.Directory.CreateDirectory(strScrapArticlePath);
            }

            if (!System.IO.Directory.Exists(strTempPath))
            {
                System.IO.Directory.CreateDirectory(strTempPath);
            }

            if (!System.IO.Directory.Exists(strLogoPath))
            {
                System.IO.Directory.CreateDirectory(strLogoPath);
            }

            if (!System.IO.Directory.Exists(strCustomLogoPath))
            {
                System.IO.Directory.CreateDirectory(strCustomLogoPath);
            }

            if (!System.IO.Directory.Exists(str5mfPath))
            {
                System.IO.Directory.CreateDirectory(str5mfPath);
            }

            if (!System.IO.Directory.Exists(strCoverPath))
            {
                System.IO.Directory.CreateDirectory(strCoverPath);
            }

            if (!System.IO.Directory.Exists(strPageTemplatePath))
            {
                System.IO.Directory.CreateDirectory(strPageTemplatePath);
            }

            if (!System.IO.Directory.Exists(strTablePath))
            {
                System.IO.Directory.CreateDirectory(strTablePath);
            }

            if (!System.IO.Directory.Exists(strTableTemplatePath))
            {
                System.IO.Directory.CreateDirectory(strTableTemplatePath);
            }

            if (!System.IO.Directory.Exists(strBackupPath))
            {
                System.IO.Directory.CreateDirectory(strBackupPath);
            }
        }

        private void CheckWindow10Over()
        {
            // Reads the ProductName value from the Windows NT CurrentVersion key.
            var osName = (string)Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion").GetValue("ProductName");

            // This is a case-sensitive prefix test, so a product name such as "Windows 10 Pro"
            // sets the flag, and any name with a different prefix clears it.
            IsWindow10 = osName.StartsWith("Windows 10");
        }

        private void CheckIEVersion()
        {
            // Replaces the default of 11 with the registry result, which can be 0 when the version
            // cannot be read.
            IEMajorVersion = GetInternetExplorerMajorVersion();
        }
        #endregion

        public static int GetInternetExplorerMajorVersion()
        {
            int result = 0;

            try
            {
                // Returns null when the key is absent, which is why it is checked before use.
                RegistryKey ieKey = Registry.LocalMachine.OpenSubKey(InternetExplorerRootKey);
                if (ieKey != null)
                {
                    // Uses svcVersion first and falls back to Version only when svcVersion is
                    // missing.
                    object value = ieKey.GetValue("svcVersion", null) ?? ieKey.GetValue("Version", null);
                    if (value != null)
                    {
                        string version = value.ToString();
                        // Only the text before the first dot is parsed, so "11.0.19041.1" gives
                        // "11" and a result of 11.
                        int separator = version.IndexOf('.');
                        // A value with no dot leaves the result at 0, and TryParse also stores 0
                        // when the leading part is not a number.
                        if (separator != -1)
                        {
                            int.TryParse(version.Substring(0, separator), out result);
                        }
                    }
                }
            }
            catch (System.Security.SecurityException)
            {
                // The user lacks appropriate permissions to read the registry key.
            }
            catch (UnauthorizedAccessException)
            {
                // The user lacks appropriate permissions to read the registry key.
            }

            // Returns 0 when the key or value is missing, cannot be parsed, or access is refused.
            return result;
        }
    }
}
