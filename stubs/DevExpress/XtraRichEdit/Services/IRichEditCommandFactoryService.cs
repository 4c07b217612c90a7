// Stand-in for DevExpress (XtraRichEdit.Services IRichEditCommandFactoryService): the editor service that
// creates the command for a command id; the editor asks it for the Delete, Backspace and paste commands.
using DevExpress.XtraRichEdit.Commands;

namespace DevExpress.XtraRichEdit.Services
{
    public interface IRichEditCommandFactoryService
    {
        RichEditCommand CreateCommand(RichEditCommandId id);
    }
}
