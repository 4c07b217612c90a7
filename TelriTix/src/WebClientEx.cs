using System;
using System.Net;

namespace TelriTix
{
    /// <summary>
    /// A WebClient whose requests give up after the given time in milliseconds, so a page image
    /// download does not hang on a silent server.
    /// </summary>
    public class WebClientEx : WebClient
    {
        private int nTimeout;

        public WebClientEx(int _nTimeout)
        {
            nTimeout = _nTimeout;
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            if (request != null)
            {
                request.Timeout = nTimeout;
            }
            return request;
        }
    }
}
