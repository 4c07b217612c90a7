// Stand-in for DevExpress (Office.Utils OfficeImage): a picture held by a document, with the address it
// was loaded from (empty for pictures inserted from memory).
namespace DevExpress.Office.Utils
{
    public class OfficeImage
    {
        internal OfficeImage(System.Drawing.Image nativeImage, string uri)
        {
            NativeImage = nativeImage;
            Uri = uri ?? "";
        }

        internal System.Drawing.Image NativeImage { get; private set; }

        public string Uri { get; private set; }
    }
}
