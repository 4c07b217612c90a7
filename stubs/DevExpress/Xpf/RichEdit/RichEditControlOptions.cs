// Stand-in for DevExpress (Xpf.RichEdit editor options): the options of the rich-text editor that
// TelriTix sets.
namespace DevExpress.Xpf.RichEdit
{
    public class RichEditControlOptions
    {
        public RichEditControlOptions()
        {
            FormattingMarkVisibility = new FormattingMarkVisibilityOptions();
        }

        public FormattingMarkVisibilityOptions FormattingMarkVisibility { get; private set; }
    }
}
