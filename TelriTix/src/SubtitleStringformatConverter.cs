/*
 * Turns an integer level from a binding into a heading label: 2 gives 소제목, 4 gives 대제목, and any
 * other number gives an empty string. Converting back throws NotSupportedException.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;


namespace TelriTix
{
    [ValueConversion(typeof(Int32), typeof(String))]


    /// <summary>
    /// 목차에서 대제목,소제목을 가시화 하기 위함
    /// </summary>
    public class SubtitleStringformatConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// int->string
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string returnStr = "";

            // The unboxing cast needs a boxed int, so a null or any other type throws instead of
            // returning a label.
            switch ((int)value)
            {
                case 2://탭 2단계
                    returnStr = "소제목";
                    break;
                case 4://탭 4단계
                    returnStr = "대제목";
                    break;
            }

            return returnStr;
        }

        /// <summary>
        /// 역변환은 지원하지 않음
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
