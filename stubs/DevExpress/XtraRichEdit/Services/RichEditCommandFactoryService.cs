// Stand-in for DevExpress (XtraRichEdit.Services): the rich-text editor's own command factory service.
using DevExpress.Xpf.RichEdit;
using DevExpress.XtraRichEdit.Commands;

namespace DevExpress.XtraRichEdit.Services
{
    internal class RichEditCommandFactoryService : IRichEditCommandFactoryService
    {
        private readonly RichEditControl control;

        internal RichEditCommandFactoryService(RichEditControl control)
        {
            this.control = control;
        }

        public RichEditCommand CreateCommand(RichEditCommandId id)
        {
            switch (id)
            {
                // Other ids give null here, unlike DevExpress, which builds each command.
                case RichEditCommandId.PasteSelection: return new PasteSelectionCommand(control);
                case RichEditCommandId.Delete: return new DeleteCommand(control);
                case RichEditCommandId.BackSpaceKey: return new BackSpaceKeyCommand(control);
                default: return null;
            }
        }
    }
}
