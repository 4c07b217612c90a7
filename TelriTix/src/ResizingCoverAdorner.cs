namespace TelriTix
{
    /// <summary>
    /// The resize and crop adorner of an article on the cover editor's canvas: the page template
    /// adorner, which works the same way on any canvas with a zoom ratio.
    /// </summary>
    public class ResizingCoverAdorner : ResizingPageTemplateAdorner
    {
        public ResizingCoverAdorner(FennevelArticle adornedElement, CoverCanvas _coverCanvas) : base(adornedElement, _coverCanvas)
        {
        }
    }
}
