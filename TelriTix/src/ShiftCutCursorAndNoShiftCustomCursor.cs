using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Input;

namespace TelriTix
{
    /// <summary>
    /// The cursor of a resize handle: the cross used for cutting while a crop mode
    /// (nCutFennevelArticleMode not 0) is on, the handle's own sizing cursor otherwise.
    /// </summary>
    public class ShiftCutCursorAndNoShiftCustomCursor : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Cursor customCursor = values.Length > 1 ? values[1] as Cursor : null;
            if (values[0] is int && (int)values[0] != 0)
                return Cursors.Cross;

            return customCursor;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
