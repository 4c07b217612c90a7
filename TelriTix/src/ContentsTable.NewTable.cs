/*
 * Builds the fixed layout of the contents table: five column headers, plus two lists of article
 * cell templates, one for the first page and one for later pages. All three shared lists are
 * cleared before they are refilled, so calling this again replaces the layout instead of adding to
 * it. Each article cell holds a placeholder token such as %%TITLE%% and a width equal to the width
 * of its header, so header and body columns line up.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;

namespace TelriTix
{
    /// <summary>
    /// 목차스크랩 페이지 테이블 객체
    /// </summary>
    public partial class ContentsTable : INotifyPropertyChanged
    {
        /// <summary>
        /// 기사가 변하지 않는 부분을 준비
        /// </summary>
        public void InitNewTable()
        {
            //컬럼 헤더는 디폴트 스타일.
            colHeader.Clear();
            // This one Font object is shared by every header and cell below. It is 18 units in the
            // platform's default unit for this constructor, which is points.
            Font baseFont = new Font(new FontFamily("맑은 고딕"), 18, System.Drawing.FontStyle.Regular);

            // The widths are 50 + 570 + 110 + 100 + 70 = 900 in total. Changing one header width
            // needs the same change in both cell lists to keep the columns aligned.
            ContentsTableColumnHeader index = new ContentsTableColumnHeader("순서", 50, baseFont, 0);
            index.HeaderHAlign = HorizontalAlignment.Center;

            ContentsTableColumnHeader title = new ContentsTableColumnHeader("제  목", 570, baseFont, 0);
            title.HeaderHAlign = HorizontalAlignment.Center;

            ContentsTableColumnHeader media = new ContentsTableColumnHeader("매체", 110, baseFont, 0);
            media.HeaderHAlign = HorizontalAlignment.Center;

            ContentsTableColumnHeader category = new ContentsTableColumnHeader("카테고리", 100, baseFont, 0);
            category.HeaderHAlign = HorizontalAlignment.Center;

            ContentsTableColumnHeader paperPage = new ContentsTableColumnHeader("페이지", 70, baseFont, 0);
            paperPage.HeaderHAlign = HorizontalAlignment.Center;

            // The order in which the headers are added is the left-to-right column order. The cell
            // lists below are added in the same order.
            colHeader.Add(index);
            colHeader.Add(title);
            colHeader.Add(media);
            colHeader.Add(category);
            colHeader.Add(paperPage);

            //기사의 스타일
            colArticleCell.Clear();

            // The %%INDEX%% style tokens mark where each article's values go in the cell.
            ContentsTableArticleCell index_cell = new ContentsTableArticleCell("%%INDEX%%", 50, baseFont);
            index_cell.CellHAlign = HorizontalAlignment.Center;

            // The title is the only column that is not centred. It keeps its default alignment
            // with an 8-unit left margin, so the text does not touch the cell border.
            ContentsTableArticleCell title_cell = new ContentsTableArticleCell("%%TITLE%%", 570, baseFont);
            title_cell.CellMargin = new Thickness(8, 0, 0, 0);

            ContentsTableArticleCell media_cell = new ContentsTableArticleCell("%%MEDIA%%", 110, baseFont);
            media_cell.CellHAlign = HorizontalAlignment.Center;

            ContentsTableArticleCell category_cell = new ContentsTableArticleCell("%%CATEGORY%%", 100, baseFont);
            category_cell.CellHAlign = HorizontalAlignment.Center;

            ContentsTableArticleCell paperPage_cell = new ContentsTableArticleCell("%%PAPERPAGE%%", 70, baseFont);
            paperPage_cell.CellHAlign = HorizontalAlignment.Center;

            colArticleCell.Add(index_cell);
            colArticleCell.Add(title_cell);
            colArticleCell.Add(media_cell);
            colArticleCell.Add(category_cell);
            colArticleCell.Add(paperPage_cell);



            //2차 이상 페이지에서는 간지 기사가 없음.
            colArticleCell2nd.Clear();

            // These later-page templates are new objects with the same tokens, widths and
            // alignment as the first-page set. Restyling one set leaves the other unchanged.
            ContentsTableArticleCell index_cell2nd = new ContentsTableArticleCell("%%INDEX%%", 50, baseFont);
            index_cell2nd.CellHAlign = HorizontalAlignment.Center;

            ContentsTableArticleCell title_cell2nd = new ContentsTableArticleCell("%%TITLE%%", 570, baseFont);
            title_cell2nd.CellMargin = new Thickness(8, 0, 0, 0);

            ContentsTableArticleCell media_cell2nd = new ContentsTableArticleCell("%%MEDIA%%", 110, baseFont);
            media_cell2nd.CellHAlign = HorizontalAlignment.Center;

            ContentsTableArticleCell category_cell2nd = new ContentsTableArticleCell("%%CATEGORY%%", 100, baseFont);
            category_cell2nd.CellHAlign = HorizontalAlignment.Center;

            ContentsTableArticleCell paperPage_cell2nd = new ContentsTableArticleCell("%%PAPERPAGE%%", 70, baseFont);
            paperPage_cell2nd.CellHAlign = HorizontalAlignment.Center;

            // This list uses the same column order as colHeader.
            colArticleCell2nd.Add(index_cell2nd);
            colArticleCell2nd.Add(title_cell2nd);
            colArticleCell2nd.Add(media_cell2nd);
            colArticleCell2nd.Add(category_cell2nd);
            colArticleCell2nd.Add(paperPage_cell2nd);

        }
    }

}
