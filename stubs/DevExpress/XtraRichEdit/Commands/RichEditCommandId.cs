// Stand-in for DevExpress (XtraRichEdit.Commands RichEditCommandId): the editor commands that the command
// factory service is asked for.
namespace DevExpress.XtraRichEdit.Commands
{
    public enum RichEditCommandId
    {
        PasteSelection,
        Delete,
        BackSpaceKey
    }
}
