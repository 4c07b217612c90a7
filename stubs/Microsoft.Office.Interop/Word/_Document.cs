// Stand-in for Microsoft.Office.Interop.Word._Document (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// A document: its sections (each with its page setup) and the text that breaks
// and deletions leave. SaveAs2 writes no file.
// Only the members WordGenerator calls.
using System.Text;

namespace Microsoft.Office.Interop.Word
{
    public class _Document
    {
        internal readonly StringBuilder content = new StringBuilder();

        public _Document()
        {
            Sections = new Sections();
            Sections.Add(new Section());
            Words = new Words(this);
            Tables = new Tables();
            Hyperlinks = new Hyperlinks();
            Bookmarks = new Bookmarks();
            ActiveWindow = new Window();
            Application = new Application();
            Application.ActiveDocument = this;
            Shapes = new Shapes(this);
        }

        public Application Application { get; private set; }

        public Window ActiveWindow { get; private set; }

        public PageSetup PageSetup
        {
            get { return Sections[1].PageSetup; }
        }

        public Sections Sections { get; private set; }

        public Words Words { get; private set; }

        public Tables Tables { get; private set; }

        public Shapes Shapes { get; private set; }

        public Hyperlinks Hyperlinks { get; private set; }

        public Bookmarks Bookmarks { get; private set; }

        public void SaveAs2(string fileName)
        {
        }

        public void SaveAs2(string fileName, WdSaveFormat fileFormat)
        {
        }

        public void Close(ref object saveChanges, ref object originalFormat, ref object routeDocument)
        {
            if (Application.ActiveDocument == this)
                Application.ActiveDocument = null;
        }
    }
}
