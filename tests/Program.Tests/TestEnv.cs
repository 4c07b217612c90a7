using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace System.Runtime.CompilerServices
{
    /// <summary>C# 9's module initializer mark, which .NET Framework 4.8 does not define.</summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace Program.Tests
{
    /// <summary>
    /// Points %APPDATA% (Mono reads it from XDG_CONFIG_HOME on every call) at one temporary folder
    /// for the whole run, so the parts' Fennevel\TelriTix files never touch the user's own.
    /// </summary>
    internal static class TestEnv
    {
        public static readonly string AppData = MakeAppData();

        /// <summary>
        /// Runs as the test assembly loads and makes the folder above, so %APPDATA% is set before
        /// any test, whichever runs first, reaches a part that reads it.
        /// </summary>
        [ModuleInitializer]
        internal static void Init()
        {
            Trace.WriteLine("%APPDATA% of the tests: " + AppData);
        }

        public static string TelriTixPath
        {
            get { return Path.Combine(AppData, "Fennevel", "TelriTix"); }
        }

        private static string MakeAppData()
        {
            string path = Path.Combine(Path.GetTempPath(), "ProgramTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", path);
            // xunit runs the tests in an AppDomain of their own, unloaded when they are done.
            AppDomain.CurrentDomain.DomainUnload += (sender, e) =>
            {
                try { Directory.Delete(path, true); } catch (Exception) { }
            };
            return path;
        }

        public static string NewFolder()
        {
            string path = Path.Combine(AppData, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }
    }

    /// <summary>
    /// An HttpListener on 127.0.0.1 that answers every request with handle(request, body).
    /// </summary>
    internal sealed class LoopbackServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        /// <summary>"127.0.0.1:port", as the parts' server addresses are written.</summary>
        public readonly string Address;

        public LoopbackServer(Func<HttpListenerRequest, string, byte[]> handle)
        {
            Address = FreeAddress();
            listener.Prefixes.Add("http://" + Address + "/");
            listener.Start();
            Task.Run(() => Serve(handle));
        }

        /// <summary>"127.0.0.1:port" with a port that nothing listens on.</summary>
        public static string FreeAddress()
        {
            TcpListener tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            string address = "127.0.0.1:" + ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();
            return address;
        }

        /// <summary>The service answer (sm_service.php) that names this server as strServerName.</summary>
        public string ServiceAnswer(string strServerName)
        {
            return "{\"header\":{\"status\":\"success\"},\"body\":{\"data\":{\"" + strServerName + "\":\"" + Address + "\"}}}";
        }

        private void Serve(Func<HttpListenerRequest, string, byte[]> handle)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                byte[] data = handle(context.Request, body);
                context.Response.ContentLength64 = data.Length;
                context.Response.OutputStream.Write(data, 0, data.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
