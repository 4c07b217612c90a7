// Stand-in for PXCComLib5.PXCOptionPaperSizePreset, option values of the PDF-XChange printer driver
// (a device driver that no package serves). Only the members TelriTix uses. The numbers
// are the stand-in's own: the driver's are not documented here, and the
// stand-in printer reads none of them.
namespace PXCComLib5
{
    public enum PXCOptionPaperSizePreset
    {
        capsPaperIndexA3,
        capsPaperIndexA4,
        capsPaperIndexB4
    }
}
