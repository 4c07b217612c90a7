using Microsoft.Web.WebView2.Core;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace TelriTix.util
{
    public static class WebView2RuntimeCheckUtil
    {
        /// <summary>
        /// Check if the WebView2 runtime is installed
        /// </summary>
        public static bool CheckInstallWebview2Runtime()
        {
            string version = null;
            try
            {
                // Throws WebView2RuntimeNotFoundException when no runtime exists, which is mapped
                // to false below.
                version = CoreWebView2Environment.GetAvailableBrowserVersionString();

                if (String.IsNullOrEmpty(version))
                {
                    return false;
                }

            }
            catch (WebView2RuntimeNotFoundException)
            {
                return false;

            }

            if (version != null)
                if (CoreWebView2Environment.CompareBrowserVersions(version, "108.0.0.0") >= 0)
                {
                    Console.WriteLine("Minimum version found");
                    return true; ;
                }

            return false;
        }

        /// <summary>
        /// Install the WebView2 runtime in silent mode
        /// </summary>
        public static void InstallWebview2Runtime()
        {
            //Auto install Webview2 runtime
            string settingFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "MicrosoftEdgeWebview2Setup.exe");

            // Any exception from starting the installer is swallowed, so the caller gets no
            // failure signal.
            try
            {
                if (File.Exists(settingFile))
                {
                    // WaitForExit blocks the caller until the installer finishes.
                    Process command = Process.Start(settingFile, " /silent /install");
                    command.WaitForExit();
                }
            }

            catch (System.Net.Http.HttpRequestException)
            {
            }
            catch (System.Exception)
            {
                // Do nothing
            }
        }
    }
}
