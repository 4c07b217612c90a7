using System;
using System.Diagnostics;
using System.Drawing;

namespace TelriTix
{
    /// <summary>
    /// Renders a web page (an article's HTML file) to a bitmap with an off-screen browser control.
    /// Create starts the load; once the document is complete the browser is sized to the whole
    /// page, drawn, scaled, and the bitmap is handed to HtmlImageCapture. On a failure the event
    /// gets a null image.
    /// </summary>
    public class HtmlCapture
    {
        public delegate void HtmlCaptureEvent(object sender, Uri url, Bitmap image);
        public event HtmlCaptureEvent HtmlImageCapture;

        /// <summary>
        /// The browser doing the rendering. Its owner disposes it when the capture is no longer
        /// wanted.
        /// </summary>
        public System.Windows.Forms.WebBrowser web;

        private double dScale = 1.0;

        public HtmlCapture()
        {
            web = new System.Windows.Forms.WebBrowser();
            web.ScrollBarsEnabled = false;
            web.ScriptErrorsSuppressed = true;
            web.DocumentCompleted += web_DocumentCompleted;
        }

        public void Create(string url)
        {
            Create(url, 1.0);
        }

        /// <summary>
        /// Loads url and captures it at the given scale, for example 0.25 gives a quarter-size
        /// image.
        /// </summary>
        public void Create(string url, double scale)
        {
            dScale = scale;
            web.Navigate(url);
        }

        private void web_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            // Frames raise their own completion; only the page itself is captured.
            if (web == null || web.ReadyState != System.Windows.Forms.WebBrowserReadyState.Complete || e.Url != web.Url)
                return;

            Bitmap image = null;
            try
            {
                Rectangle body = web.Document.Body.ScrollRectangle;
                int nWidth = Math.Max(body.Width, 1);
                int nHeight = Math.Max(body.Height, 1);
                web.ClientSize = new Size(nWidth, nHeight);

                Bitmap full = new Bitmap(nWidth, nHeight);
                web.DrawToBitmap(full, new Rectangle(0, 0, nWidth, nHeight));
                image = ImageTools.ScaleBitmap(full, dScale);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                image = null;
            }

            if (HtmlImageCapture != null)
            {
                HtmlImageCapture(this, e.Url, image);
            }
        }
    }
}
