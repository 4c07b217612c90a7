// Stand-in for DevExpress (Xpf.RichEdit formatting mark options): which formatting marks the editor
// shows. The plain stand-in editor shows its text without marks and only keeps the setting.
using DevExpress.XtraRichEdit;

namespace DevExpress.Xpf.RichEdit
{
    public class FormattingMarkVisibilityOptions
    {
        public RichEditFormattingMarkVisibility ParagraphMark { get; set; }
    }
}
