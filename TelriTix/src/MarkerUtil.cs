/*
 * Selects the markers that overlap a newspaper article's outline and moves them into that
 * article's own coordinates. Both GetMarkerListInArticle overloads follow the same steps. They
 * pick a scale from the page path, look up a margin by a four-character code cut from the page
 * file name, and find the leftmost and topmost coordinates of the article polygon. They then keep
 * each marker that has a shifted corner inside the polygon, tested with IsPointInPolygon. The
 * overloads differ only in where the page path and the margin dictionary come from.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace TelriTix
{
    public static class MarkerUtil
    {
        /// <summary>
        /// Reads the page path from window.CurrentViewPage and the margins from
        /// window.DicCodeMargin. A null marker list returns an empty list before either is touched.
        /// </summary>
        public static List<Marker> GetMarkerListInArticle(Article ar, List<Marker> listMarker, MainWindow window)
        {
            List<Marker> lt_marker = new List<Marker>();
            if (listMarker == null)
                return lt_marker;

            double scalesize = 1;
            if (window.CurrentViewPage.strLocalOgnPath.IndexOf("p70.") != -1 || window.CurrentViewPage.strLocalOgnPath.IndexOf("p70") != -1)
            {
                scalesize = 1.4285714285714286;
            }

            // Characters 8 to 11 of the file name form the margin lookup key, so a file name
            // shorter than 12 characters throws here.
            string code = Path.GetFileName(window.CurrentViewPage.strLocalOgnPath).Substring(8, 4);
            int nLeftMargin = 0, nTopMargin = 0;

            // Margins apply only when the code is known and the path contains _cut or cut. A path
            // that also contains org multiplies them by 1.4285714285714286 and rounds, so a stored
            // margin of 7 becomes 10.
            if (window.DicCodeMargin.ContainsKey(code))
            {
                if (window.CurrentViewPage.strLocalOgnPath.IndexOf("_cut") != -1 || window.CurrentViewPage.strLocalOgnPath.IndexOf("cut.") != -1)
                {
                    int[] nMargin = window.DicCodeMargin[code];
                    if (window.CurrentViewPage.strLocalOgnPath.IndexOf("org") != -1)
                    {
                        double dscale = 1.4285714285714286;
                        nLeftMargin = Convert.ToInt32(nMargin[0] * dscale);
                        nTopMargin = Convert.ToInt32(nMargin[1] * dscale);
                    }
                    else
                    {
                        nLeftMargin = nMargin[0];
                        nTopMargin = nMargin[1];
                    }
                }
               
            }

            Point[] lt_point_article = ar.GetCoordinatePointList().ToArray();

            //기사의 구성 좌표중 가장 상단이 y 
            double dyTopMin = -1;
            //기사의 구성 좌표중 가장 좌측이 x
            double dxLeftMin = -1;
            // A -1 sentinel marks each minimum as unset, so the first point always seeds both
            // minimums; with no points they stay -1.
            foreach (Point pt in lt_point_article)
            {
                if (dxLeftMin > pt.X || dxLeftMin == -1)
                    dxLeftMin = pt.X;

                if (dyTopMin > pt.Y || dyTopMin == -1)
                    dyTopMin = pt.Y;
            }

            foreach (Marker marker in listMarker)
            {
                // The margin is multiplied by scalesize before the corners are shifted. With an
                // org margin of 10 on a path containing p70, the corners move by about 14.3 units.
                Point topleft = new Point(marker.Left + nLeftMargin * scalesize, marker.Top + nTopMargin * scalesize);
                Point topright = new Point((marker.Left + marker.Width) + nLeftMargin * scalesize, marker.Top + nTopMargin * scalesize);
                Point bottomleft = new Point(marker.Left + nLeftMargin * scalesize, (marker.Top + marker.Height) + nTopMargin * scalesize);
                Point bottomright = new Point((marker.Left + marker.Width) + nLeftMargin * scalesize, (marker.Top + marker.Height) + nTopMargin * scalesize);

                // A marker is kept if any one of its four shifted corners falls inside the
                // outline, so markers that only partly overlap the article count too.
                if (IsPointInPolygon(lt_point_article, topleft) || IsPointInPolygon(lt_point_article, topright) ||
                    IsPointInPolygon(lt_point_article, bottomleft) || IsPointInPolygon(lt_point_article, bottomright))
                {
                    // The clone leaves the original marker untouched. Its markerRect is moved so
                    // that the article's top-left extreme becomes the origin, then shifted by the
                    // rounded, scaled margin.
                    Marker newmarker = marker.Clone();
                    newmarker.markerRect = new System.Drawing.Rectangle(marker.markerRect.Left - (int)dxLeftMin + Convert.ToInt32(nLeftMargin * scalesize),
                                                                        marker.markerRect.Top - (int)dyTopMin + Convert.ToInt32(nTopMargin * scalesize),
                                                                        marker.markerRect.Width, marker.markerRect.Height);
                    lt_marker.Add(newmarker);
                }
            }
            return lt_marker;
        }

        /// <summary>
        /// Follows the same steps as the overload above, but the page comes from the caller and the
        /// margin table from grid.window. The page file name must again be at least 12 characters
        /// long.
        /// </summary>
        public static List<Marker> GetMarkerListInArticle(Article ar, List<Marker> listMarker, Page page, ArticleViewGrid grid)
        {
            List<Marker> lt_marker = new List<Marker>();
            if (listMarker == null)
                return lt_marker;

            double scalesize = 1;
            if (page.strLocalOgnPath.IndexOf("p70.") != -1 || page.strLocalOgnPath.IndexOf("p70") != -1)
            {
                scalesize = 1.4285714285714286;
            }

            string code = Path.GetFileName(page.strLocalOgnPath).Substring(8, 4);
            int nLeftMargin = 0, nTopMargin =0;

            if (grid.window.DicCodeMargin.ContainsKey(code))
            {
                if (page.strLocalOgnPath.IndexOf("_cut") != -1 || page.strLocalOgnPath.IndexOf("cut.") != -1)
                {
                    int[] nMargin = grid.window.DicCodeMargin[code];
                    if (page.strLocalOgnPath.IndexOf("org") != -1)
                    {
                        double dscale = 1.4285714285714286;
                        nLeftMargin = Convert.ToInt32(nMargin[0] * dscale);
                        nTopMargin = Convert.ToInt32(nMargin[1] * dscale);
                    }
                    else
                    {
                        nLeftMargin = nMargin[0];
                        nTopMargin = nMargin[1];
                    }
                }
            }
           
            Point[] lt_point_article = ar.GetCoordinatePointList().ToArray();

            //기사의 구성 좌표중 가장 상단이 y 
            double dyTopMin = -1;
            //기사의 구성 좌표중 가장 좌측이 x
            double dxLeftMin = -1;
            foreach (Point pt in lt_point_article)
            {
                if(dxLeftMin > pt.X || dxLeftMin == -1)
                    dxLeftMin = pt.X;

                if (dyTopMin > pt.Y || dyTopMin == -1)
                    dyTopMin = pt.Y;
            }

            foreach (Marker marker in listMarker)
            {
                Point topleft = new Point(marker.Left + nLeftMargin * scalesize, marker.Top + nTopMargin * scalesize);
                Point topright = new Point((marker.Left + marker.Width) + nLeftMargin * scalesize, marker.Top + nTopMargin * scalesize);
                Point bottomleft = new Point(marker.Left + nLeftMargin * scalesize, (marker.Top + marker.Height) + nTopMargin * scalesize);
                Point bottomright = new Point((marker.Left + marker.Width) + nLeftMargin * scalesize, (marker.Top + marker.Height) + nTopMargin * scalesize);

                if (IsPointInPolygon(lt_point_article, topleft) || IsPointInPolygon(lt_point_article, topright) ||
                    IsPointInPolygon(lt_point_article, bottomleft) || IsPointInPolygon(lt_point_article, bottomright))
                {
                    Marker newmarker = marker.Clone();
                    newmarker.markerRect = new System.Drawing.Rectangle(marker.markerRect.Left - (int)dxLeftMin + Convert.ToInt32(nLeftMargin * scalesize),
                                                                        marker.markerRect.Top - (int)dyTopMin + Convert.ToInt32(nTopMargin * scalesize),
                                                                        marker.markerRect.Width, marker.markerRect.Height);
                    lt_marker.Add(newmarker);
                }
            }
            return lt_marker;
        }

        /// <summary>
        /// Uses even-odd ray casting: each edge from vertex j to vertex i that straddles the
        /// point's horizontal line toggles the result when the crossing lies left of the point. For
        /// the square (0,0),(10,0),(10,10),(0,10) and the point (5,5), the right edge crosses at
        /// x=10 and the left edge at x=0. Only x=0 is left of 5, so one toggle gives true.
        /// </summary>
        public static bool IsPointInPolygon(Point[] polygon, Point point)
        {
            bool isInside = false;
            // Starting j at the last vertex closes the polygon with an edge back to the first
            // vertex. An empty array skips the loop and returns false.
            int j = polygon.Count() - 1;
            for (int i = 0; i < polygon.Count(); i++)
            {
                // The half-open test, strictly below at one end and at or above at the other,
                // counts a vertex lying on the line only once. It also guarantees that the two Y
                // values differ, so the division below is never by zero.
                if (polygon[i].Y < point.Y && polygon[j].Y >= point.Y || polygon[j].Y < point.Y && polygon[i].Y >= point.Y)
                {
                    if (polygon[i].X + (point.Y - polygon[i].Y) / (polygon[j].Y - polygon[i].Y) * (polygon[j].X - polygon[i].X) < point.X)
                    {
                        isInside = !isInside;
                    }
                }
                j = i;
            }
            return isInside;
        }
    }
}
