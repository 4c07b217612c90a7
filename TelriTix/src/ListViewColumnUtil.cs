using System;
using System.Windows.Controls;

namespace TelriTix
{
    /// <summary>
    /// Applies the column layout kept in the settings to a list view. The layout is two settings:
    /// the column headers in display order and the widths in the same order, each joined with
    /// '_'. An empty setting leaves the columns as the view defines them.
    /// </summary>
    public static class ListViewColumnUtil
    {
        /// <summary>
        /// strHideColumns holds the headers of the columns to remove, joined with '◆'.
        /// </summary>
        public static void ColumnInit(GridView gv, string strColumnKey, string strWidthKey, string strHideColumns = "")
        {
            if (gv == null)
                return;

            foreach (string strHide in strHideColumns.Split(new char[] { '◆' }, StringSplitOptions.RemoveEmptyEntries))
            {
                GridViewColumn column = FindColumn(gv, strHide);
                if (column != null)
                    gv.Columns.Remove(column);
            }

            string strColumns = Properties.Settings.Default[strColumnKey] as string ?? "";
            int nIndex = 0;
            foreach (string strHeader in strColumns.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries))
            {
                GridViewColumn column = FindColumn(gv, strHeader);
                if (column == null)
                    continue;
                gv.Columns.Move(gv.Columns.IndexOf(column), nIndex);
                nIndex++;
            }

            string strWidths = Properties.Settings.Default[strWidthKey] as string ?? "";
            string[] arrWidth = strWidths.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < arrWidth.Length && i < gv.Columns.Count; i++)
            {
                double dWidth;
                if (double.TryParse(arrWidth[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dWidth))
                    gv.Columns[i].Width = dWidth;
            }
        }

        static GridViewColumn FindColumn(GridView gv, string strHeader)
        {
            foreach (GridViewColumn column in gv.Columns)
            {
                string header = column.Header as string ?? (column.Header as ContentControl)?.Content as string;
                if (header == strHeader)
                    return column;
            }
            return null;
        }
    }
}
