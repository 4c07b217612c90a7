using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace TelriTix
{
    /// <summary>
    /// Sort arrow at the right of a column header (GridViewColumnHeader or DataGridColumnHeader):
    /// pointing up for ascending, down for descending. It also keeps which column the list is
    /// sorted by (sortBy, the header's Tag) and the Article property that column sorts on.
    /// </summary>
    public class SortAdorner : Adorner
    {
        private static readonly Geometry ascGeometry = Geometry.Parse("M 0 4 L 3.5 0 L 7 4 Z");
        private static readonly Geometry descGeometry = Geometry.Parse("M 0 0 L 3.5 4 L 7 0 Z");

        public ListSortDirection Direction { get; private set; }

        /// <summary>
        /// Tag of the header the list is sorted by; empty until the caller sets it.
        /// </summary>
        public string sortBy = string.Empty;

        /// <summary>
        /// The Article property the sorted column shows, or "" for a column with none.
        /// </summary>
        public string strSortName
        {
            get { return GetSortValueNameByColumnName(sortBy); }
        }

        public SortAdorner(UIElement element, ListSortDirection dir) : base(element)
        {
            this.Direction = dir;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            // A header narrower than the arrow and its margin gets none.
            if (AdornedElement.RenderSize.Width < 20)
                return;

            TranslateTransform transform = new TranslateTransform(AdornedElement.RenderSize.Width - 15, (AdornedElement.RenderSize.Height - 5) / 2);
            drawingContext.PushTransform(transform);

            Geometry geometry = ascGeometry;
            if (this.Direction == ListSortDirection.Descending)
                geometry = descGeometry;
            drawingContext.DrawGeometry(Brushes.Black, null, geometry);

            drawingContext.Pop();
        }

        /// <summary>
        /// The Article property behind a list column, by the column's header name as the lists
        /// name their columns; "" for a column that has no such property (analysis, comment count).
        /// </summary>
        public static string GetSortValueNameByColumnName(string strColumnName)
        {
            switch (strColumnName)
            {
                case "기사 제목":
                case "제목":
                    return "strTitle";
                case "매체명":
                    return "strMediaData";
                case "날짜":
                case "발행일시":
                    return "strMediaDate";
                case "지면정보":
                    return "strPageName";
                case "기자명":
                    return "strReporter";
                case "카테고리":
                    return "strCategory";
                case "키워드":
                    return "strSearchResultKeywords";
            }
            return "";
        }
    }
}
