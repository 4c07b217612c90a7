using System;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;

namespace TelriTix
{
    /// <summary>
    /// Keeps the column order and widths of a data grid in two settings, one value per column
    /// in the grid's column order, joined with '_'.
    /// </summary>
    public static class DataGridColumnUtil
    {
        /// <summary>
        /// Restores the saved display indexes and widths. A setting that does not hold one valid
        /// number per column is ignored.
        /// </summary>
        public static void ColumnInit(DataGrid dg, string strDisplayIndexKey, string strWidthKey)
        {
            double[] arrIndex = ParseList(Properties.Settings.Default[strDisplayIndexKey] as string, dg.Columns.Count);
            // Only a full order 0..n-1 is applied. The columns are placed from the front, so
            // each lands at its index without moving the ones already placed.
            if (arrIndex != null && arrIndex.OrderBy(d => d).SequenceEqual(Enumerable.Range(0, arrIndex.Length).Select(n => (double)n)))
            {
                foreach (int nColumn in Enumerable.Range(0, arrIndex.Length).OrderBy(n => arrIndex[n]))
                    dg.Columns[nColumn].DisplayIndex = (int)arrIndex[nColumn];
            }

            double[] arrWidth = ParseList(Properties.Settings.Default[strWidthKey] as string, dg.Columns.Count);
            if (arrWidth != null)
            {
                for (int i = 0; i < arrWidth.Length; i++)
                    dg.Columns[i].Width = new DataGridLength(arrWidth[i]);
            }
        }

        /// <summary>
        /// Saves the current display indexes and widths and writes the settings file.
        /// </summary>
        public static void SaveColumn(DataGrid dg, string strDisplayIndexKey, string strWidthKey)
        {
            Properties.Settings.Default[strDisplayIndexKey] = string.Join("_", dg.Columns.Select(c => c.DisplayIndex.ToString(CultureInfo.InvariantCulture)));
            Properties.Settings.Default[strWidthKey] = string.Join("_", dg.Columns.Select(c => c.ActualWidth.ToString(CultureInfo.InvariantCulture)));
            Properties.Settings.Default.Save();
        }

        static double[] ParseList(string strList, int nCount)
        {
            string[] arr = (strList ?? "").Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
            if (arr.Length != nCount)
                return null;
            double[] arrValue = new double[nCount];
            for (int i = 0; i < nCount; i++)
            {
                if (!double.TryParse(arr[i], NumberStyles.Float, CultureInfo.InvariantCulture, out arrValue[i]))
                    return null;
            }
            return arrValue;
        }
    }
}
