/*
 * Turns an article's stored coordinates into a WPF PointCollection that outlines the article on a
 * page thumbnail. It reads four bound values in fixed order: a month/page string, a dictionary of
 * crop offsets keyed by four characters of that string, the article, and a page-size tag. The crop
 * offset is scaled up when the tag contains "org", and a ratio of 0.7 is used when the tag
 * contains "p70". Both are then handed to the article's GetCoordinateCollection, and fewer than
 * four resulting points yields null.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media;
using System.Collections.Generic;

namespace TelriTix
{
    // 검색메뉴에서 미리보기 썸네일에서 한 기사의 좌표를 얻어오는 다중값 컨버터
    public class ArticleCutPolygonPoints : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
                return null;

            string NewspaperMonth = values[0] as string;  // 월별
            Dictionary<string, int[]> dicMediaCutXY = values[1] as Dictionary<string, int[]>; // 이미지 자름 정보 딕셔너리
            Article article = values[2] as Article;
            string strNewspaperPage = values[3] as string; //p1, p2, p70_p1, p70_p2, p100_p1, p100_p2, p120_p1, p120_p2

            PointCollection pts;
            int nCutX = 0;
            int nCutY = 0;

            // 신문사 페이지
            if (NewspaperMonth == null || NewspaperMonth.Length < 12)
                return null;
            // Four characters starting at index 8 form the dictionary key; the length check of at
            // least 12 characters above keeps this Substring from throwing.
            string NewspaperPage2 = NewspaperMonth.Substring(8, 4);

            int[] nxy;
            if (dicMediaCutXY.TryGetValue(NewspaperPage2, out nxy))
            {
                // The offsets are taken only from a four-element array; any other length leaves
                // both offsets at 0.
                if (nxy.Length == 4)
                {
                    nCutX = nxy[0];
                    nCutY = nxy[1];
                }
                
                if(strNewspaperPage.IndexOf("org")!=-1)
                {
                    // For "org" pages the offsets are multiplied by 1000/700 (about 1.4286) and
                    // rounded, so an offset of 70 becomes 100.
                    double TempRatio = 1000.0 / 700;
                    nCutX = System.Convert.ToInt32(nCutX * TempRatio);
                    nCutY = System.Convert.ToInt32(nCutY * TempRatio);
                }
            }


            // Pages tagged "p70" use a 0.7 coordinate ratio and all others use 1.0.
            double TempRatio2 = 1.0;
            if (strNewspaperPage.IndexOf("p70") != -1)
                TempRatio2 = 0.7;


            pts = article.GetCoordinateCollection(TempRatio2, nCutX, nCutY);   // 좌표를 구함
            // A polygon needs at least four points here, so shorter collections return null and
            // nothing is drawn.
            if(pts.Count < 4)
            {
                return null;
            }

            return pts;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
