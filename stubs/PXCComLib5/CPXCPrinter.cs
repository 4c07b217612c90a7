// Stand-in for PXCComLib5.CPXCPrinter, the PDF-XChange printer driver's COM object (a device
// driver that no package serves, and not installed here). Creating it fails as COM creation
// does without the driver: "class not registered" (REGDB_E_CLASSNOTREG). The members are
// those TelriTix's FileSaveWindow names.
using System.Runtime.InteropServices;

namespace PXCComLib5
{
    public class CPXCPrinter
    {
        public CPXCPrinter()
        {
            throw new COMException("Class not registered", unchecked((int)0x80040154));
        }

        public object this[string name]
        {
            set { }
        }

        public void ApplyOptions(int context)
        {
        }

        public void SetAsDefaultPrinter()
        {
        }

        public void RestoreDefaultPrinter()
        {
        }
    }
}
