/*
 * Connects to and disconnects from a Windows shared network folder, using the path, user ID and
 * password given to the constructor. It calls the Windows networking functions in mpr.dll through
 * P/Invoke. ConnectRemoteServer returns the Win32 result code and logs a readable error name when
 * it fails, and CancelRemoteServer throws on failure. The connection is made without a local drive
 * letter, so the share is reached by its remote path.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;


namespace TelriTix
{
    public class SharedNetworkFolder
    {
        /// <summary>
        /// Mirrors the Win32 NETRESOURCE layout, so field order and types must stay as they are for
        /// marshaling. CharSet.Auto selects the Unicode form on current Windows.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public struct NETRESOURCE
        {
          public uint dwScope;
          public uint dwType;
          public uint dwDisplayType;
          public uint dwUsage;
          public string lpLocalName;
          public string lpRemoteName;
          public string lpComment;
          public string lpProvider;
        }

        /// <summary>
        /// Standard Win32 error codes, used only to turn a failed result into a name in the log
        /// message.
        /// </summary>
        private const int NO_ERROR = 0;
        private const int ERROR_ACCESS_DENIED = 5;
        private const int ERROR_ALREADY_ASSIGNED = 85;
        private const int ERROR_BAD_DEVICE = 1200;
        private const int ERROR_BAD_NET_NAME = 67;
        private const int ERROR_BAD_PROVIDER = 1204;
        private const int ERROR_CANCELLED = 1223;
        private const int ERROR_EXTENDED_ERROR = 1208;
        private const int ERROR_INVALID_ADDRESS = 487;
        private const int ERROR_INVALID_PARAMETER = 87;
        private const int ERROR_INVALID_PASSWORD = 1216;
        private const int ERROR_MORE_DATA = 234;
        private const int ERROR_NO_MORE_ITEMS = 259;
        private const int ERROR_NO_NET_OR_BAD_PATH = 1203;
        private const int ERROR_NO_NETWORK = 1222;
        private const int ERROR_BAD_PROFILE = 1206;
        private const int ERROR_CANNOT_OPEN_PROFILE = 1205;
        private const int ERROR_DEVICE_IN_USE = 2404;
        private const int ERROR_NOT_CONNECTED = 2250;
        private const int ERROR_OPEN_FILES = 2401;
        /// <summary>
        /// Held for the lifetime of the object and passed to every connect call, and the same
        /// netpath is used to cancel.
        /// </summary>
        private String netpath = "";
        private String accessid = "";
        private String accesspw = "";

        [DllImport("mpr.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern int WNetUseConnection(
            IntPtr hwndOwner,
            [MarshalAs(UnmanagedType.Struct)] ref NETRESOURCE lpNetResource,
            String lpPassword,
            String lpUserID,
            uint dwFlags,
            StringBuilder lpAccessName,
            ref int lpBufferSize,
            out uint lpResult
        );

        /// <summary>
        /// Exposed under this name but bound to the WNetCancelConnection2 entry point.
        /// </summary>
        [DllImport("mpr.dll", EntryPoint = "WNetCancelConnection2", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern int WNetCancelConnection2A(
            String lpName,
            int dwFlags,
            int fForce
        );

        public SharedNetworkFolder(String _netpath, String _accessid, String _accesspw)
        {
            netpath = _netpath;
            accessid = _accessid;
            accesspw = _accesspw;
        }

        /// <summary>
        /// 공유 폴더 연결
        /// </summary>
        /// <returns></returns>
        public int ConnectRemoteServer()
        {
            // Size in characters of the buffer that receives the access name; on ERROR_MORE_DATA
            // the call writes the required size back into capacity.
            int capacity = 64;
            uint resultFlags = 0;
            uint connFlags = 0;
            StringBuilder sb = new StringBuilder(capacity);

            // NETRESOURCE 구조체 인스턴스 선언
            NETRESOURCE NetR = new NETRESOURCE();
            // 1 is RESOURCETYPE_DISK, a shared folder. A null local name connects without mapping
            // a drive letter.
            NetR.dwType = 1;
            NetR.lpLocalName = null;
            NetR.lpRemoteName = netpath;
            NetR.lpProvider = null;

            int Result = 0;

            // 사용자 id, 비밀번호
            Result = WNetUseConnection(
                IntPtr.Zero, ref NetR, accesspw, accessid, connFlags,
                sb, ref capacity, out resultFlags
            );
            // The first call may report that the buffer is too small; it is rebuilt at the size
            // written back into capacity and the call is repeated once.
            if (Result == ERROR_MORE_DATA)
            {
                sb = new StringBuilder(capacity);
                Result = WNetUseConnection(
                    IntPtr.Zero, ref NetR, accesspw, accessid, connFlags,
                    sb, ref capacity, out resultFlags
                );
            }

            // A code that matches none of the cases below is still logged, with only the fixed
            // prefix and no name.
            if(Result != NO_ERROR)
            {
                String errorMsg = "SharedNetworkFolder Connection Fail : ";
                switch (Result)
                {
                    case ERROR_ACCESS_DENIED: errorMsg += "ERROR_ACCESS_DENIED"; break;
                    case ERROR_ALREADY_ASSIGNED: errorMsg += "ERROR_ALREADY_ASSIGNED"; break;
                    case ERROR_BAD_DEVICE: errorMsg += "ERROR_BAD_DEVICE"; break;
                    case ERROR_BAD_NET_NAME: errorMsg += "ERROR_BAD_NET_NAME"; break;
                    case ERROR_BAD_PROVIDER: errorMsg += "ERROR_BAD_PROVIDER"; break;
                    case ERROR_CANCELLED: errorMsg += "ERROR_CANCELLED"; break;
                    case ERROR_EXTENDED_ERROR: errorMsg += "ERROR_EXTENDED_ERROR"; break;
                    case ERROR_INVALID_ADDRESS: errorMsg += "ERROR_INVALID_ADDRESS"; break;
                    case ERROR_INVALID_PARAMETER: errorMsg += "ERROR_INVALID_PARAMETER"; break;
                    case ERROR_INVALID_PASSWORD: errorMsg += "ERROR_INVALID_PASSWORD"; break;
                    case ERROR_MORE_DATA: errorMsg += "ERROR_MORE_DATA"; break;
                    case ERROR_NO_MORE_ITEMS: errorMsg += "ERROR_NO_MORE_ITEMS"; break;
                    case ERROR_NO_NET_OR_BAD_PATH: errorMsg += "ERROR_NO_NET_OR_BAD_PATH"; break;
                    case ERROR_NO_NETWORK: errorMsg += "ERROR_NO_NETWORK"; break;
                    case ERROR_BAD_PROFILE: errorMsg += "ERROR_BAD_PROFILE"; break;
                    case ERROR_CANNOT_OPEN_PROFILE: errorMsg += "ERROR_CANNOT_OPEN_PROFILE"; break;
                    case ERROR_DEVICE_IN_USE: errorMsg += "ERROR_DEVICE_IN_USE"; break;
                    case ERROR_NOT_CONNECTED: errorMsg += "ERROR_NOT_CONNECTED"; break;
                    case ERROR_OPEN_FILES: errorMsg += "ERROR_OPEN_FILES"; break;
                }
                Log4NetUtil.LogMessageToFile(LogLevel.Error, errorMsg);
            }

            // Returns the raw Win32 code, 0 on success, so the caller decides what a failure
            // means.
            return Result;
        }

        /// <summary>
        /// 공유 폴더 연결 해제
        /// </summary>
        public void CancelRemoteServer()
        {
            // Flag 1 is CONNECT_UPDATE_PROFILE. fForce 0 does not force the disconnect, so it
            // fails while files on the share are still open.
            int nResult = WNetCancelConnection2A(netpath, 1, 0);
            if (nResult != 0)
            {
                // Win32Exception turns the code into the system error message for the caller.
                Exception ex = new System.ComponentModel.Win32Exception(nResult);
                throw ex;
            }
        } 

    }
}
