/*
 * Reads the DPI of the monitor that shows the main window through its WPF presentation source. It
 * returns either the DPI itself or the ratio of 96 to it. Both methods fall back to 96 DPI, or a
 * ratio of 1, when the window has no presentation source yet or the lookup throws.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Diagnostics;
using System.Web;
using System.Net.Http;
using System.Windows.Interop;
using WpfScreenHelper;
using WpfScreenHelper.Enum;

namespace TelriTix
{
    static public class ScreenInfoTools
    {
        static public void GetScreenDpiRatio(MainWindow _win, out double _ratioX, out double _ratioY)
        {

            double rx = 1; // 초기값
            double ry = 1; // 초기값

            //  인치당 픽셀 수 가져오기
            try
            {
                var source = PresentationSource.FromVisual(_win);

                // The source is null until the window has a native handle, for example before it
                // is first shown, and then the defaults of 1 are returned.
                if (source != null)
                {
                    // M11 is the device scale, for example 1.5 at 144 DPI. In that case dpiX is 144
                    // and the ratio is 96 / 144 ≈ 0.667.
                    double dpiX = 96 * source.CompositionTarget.TransformToDevice.M11;
                    double dpiY = 96 * source.CompositionTarget.TransformToDevice.M22;

                    // A ratio below 1 means each device pixel is smaller than a 96 DPI unit, so
                    // multiplying device pixels by it gives WPF units.
                    rx = 96 / dpiX;
                    ry = 96 / dpiY;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            _ratioX = rx;
            _ratioY = ry;
        }


        static public void GetScreenDpi(MainWindow _win, out double _dpiX, out double _dpiY)
        {
            double rx = 96; // 초기값
            double ry = 96; // 초기값

            //  인치당 픽셀 수 가져오기
            try
            {
                var source = PresentationSource.FromVisual(_win);

                if (source != null)
                {
                    // M11 and M22 are the horizontal and vertical device scales; for example 1.25
                    // gives 120 DPI.
                    rx = 96 * source.CompositionTarget.TransformToDevice.M11;
                    ry = 96 * source.CompositionTarget.TransformToDevice.M22;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            _dpiX = rx;
            _dpiY = ry;
        }



    }
}
