/*
 * Computes the width left for one named GridView column so that it fills the rest of a ListView
 * inside a window. The values are the window, then the ListView, then optional bool values. The
 * parameter reads "ColumnName*reserve*fallbackReserve". The result is the usable window width
 * minus the widths of all other columns and minus the reserve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TelriTix;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows;

namespace TelriTix
{
    public class FillWidthSpecificGridviewColumn : IMultiValueConverter
    {
        object IMultiValueConverter.Convert(
            object[] values,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            double width = 0.00; 
            string columnName = "";
            double reserve = 0;
            ListView listView;
            double usableWidth;
            if (parameter != null)
            {
                string[] separator = { "*" };
                string[] strlist = parameter.ToString().Split(separator, StringSplitOptions.None);
                columnName = strlist[0];

                // The reserve is extra width kept free beside the filled column; without a second
                // part it stays 0.
                if (strlist.Count() > 1)
                {
                    reserve = double.Parse(strlist[1]);
                }

                //바인딩된 가입되어 Listview를 출력하기 위해 바인딩 처리된 bool 계열의 변수 컬럼이 간혹 false로 내려올때 
                //* filling 계산 공간이 침범하느라 전체 줄바뀜이 되어버림. 아래와 같이 예외처리하였음
                List<bool> booleanList = values.Skip(2).OfType<bool>().ToList();
                bool widthSubtractionExcute = true;
                // A single false among the bool values switches to the third part's reserve, or to
                // 0 when there is no third part.
                for (int index = 0; index < booleanList.Count; index++)
                {
                    if (booleanList[index].Equals(false))
                    {
                        widthSubtractionExcute = false;
                        break;
                    }
                }

                if (!widthSubtractionExcute)
                {
                    if (strlist.Count() > 2)
                    {
                        reserve = double.Parse(strlist[2]);
                    }
                    else
                    {
                        reserve = 0;
                    }
                }
            }
            Window parentWindow = values[0] as Window;
            listView = values[1] as ListView;
            // DependencyProperty.UnsetValue makes the binding fall back to its default instead of
            // applying a width.
            if (parentWindow == null || listView == null)
            {
                return DependencyProperty.UnsetValue;
            }

            // Example: a window 800 wide with a left margin of 10 and ScrollWidth 17 gives 800 -
            // 20 - 20 - 17 = 743.
            usableWidth = (parentWindow.Width - (listView.Margin.Left * 2) - 20 - SystemParameters.ScrollWidth);

            #region 특정 컬럼 제외 계산수식(변동가능)
            // The named column is skipped only when its Header is a GridViewColumnHeader whose
            // Name matches. Auto-sized columns (NaN Width) count with their ActualWidth. Without a
            // parameter no column is added.
            foreach (GridViewColumn column in (listView.View as GridView).Columns)
            {
                GridViewColumnHeader header = column.Header as GridViewColumnHeader;

                if (parameter != null)
                {
                    if (header != null)
                    {
                        if (header.Name.CompareTo(columnName).Equals(0))
                        {
                            continue;
                        }
                    }
                    width += double.IsNaN(column.Width) ? column.ActualWidth : column.Width;
                }
            }
            #endregion
            // Example: with 743 usable, other columns totalling 300 and a reserve of 40, the
            // column gets 403. Nothing stops this from going negative.
            width = usableWidth - (width + reserve);

            return width;
        }

        object[] IMultiValueConverter.ConvertBack(
            object value,
            Type[] targetTypes,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
