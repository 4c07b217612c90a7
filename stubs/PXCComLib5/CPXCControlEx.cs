// Stand-in for PXCComLib5.CPXCControlEx, the PDF-XChange driver's control COM object (a device
// driver that no package serves). A plain stand-in: TelriTix only casts the object that the
// driver's CLSID creates to it, to see whether the driver is installed.
namespace PXCComLib5
{
    public class CPXCControlEx
    {
    }
}
