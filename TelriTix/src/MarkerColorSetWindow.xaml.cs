/*
 * Edits marker display settings in a modal dialog: fill, stroke and text colors, fill and stroke
 * opacities, text underline, and the fill color and opacity of highlighted keyword marks in the
 * paper view. The caller sets the public fields before showing it, and Window_Loaded copies them
 * into the editors. ApplyButton_Click reads the editors back into the same fields and closes with
 * DialogResult true only when every value parses and each opacity is at most 255; Cancel closes
 * with false. The remaining handlers only write a fixed action code to the log when the user
 * touches a control.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Diagnostics;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Threading;

using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Core;
using TelriTix.Data;

namespace TelriTix
{
    /// <summary>
    /// MarkerColorSetWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MarkerColorSetWindow : Window
    {
        /// <summary>
        /// Public fields carry the settings in and out of the dialog; ApplyButton_Click rejects any
        /// opacity above 255.
        /// </summary>
        public System.Windows.Media.Color FillColor = System.Windows.Media.Colors.Red;
        public int FillOpacity = 100;
        public System.Windows.Media.Color StrokeColor = System.Windows.Media.Colors.Red;
        public int StrokeOpacity = 200;
        public System.Windows.Media.Color TextColor = System.Windows.Media.Colors.Red;
        public bool TextUnderline = true;
        public System.Windows.Media.Color paperViewHighlightKeywordMarkFillColor = System.Windows.Media.Colors.Red;
        public int paperViewHighlightKeywordMarkFillOpacity = 100;

        MainWindow window;
        public MarkerColorSetWindow(MainWindow _window)
        {
            // A theme that fails to load is only traced, so the window still opens.
            try
            {
                DevExpress.Xpf.Core.Theme theme = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, theme);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            InitializeComponent();
            window = _window;
        }

        private void ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Fields are overwritten as each value is read, so if a later parse fails or an
                // opacity is rejected below, the earlier fields already hold the new values even
                // though the dialog stays open.
                FillColor = this.ceFillColor.Color;
                // int.Parse throws on empty or non-numeric text; the catch traces it and leaves
                // the dialog open.
                FillOpacity = int.Parse(this.tbFillOpacity.Text);
                StrokeColor = this.ceStrokeColor.Color;
                StrokeOpacity = int.Parse(this.tbStrokeOpacity.Text);
                TextColor = this.ceTextColor.Color;
                // IsChecked.Value throws if the check box is indeterminate, which the same catch
                // handles.
                TextUnderline = this.cbTextUnderline.IsChecked.Value;
                paperViewHighlightKeywordMarkFillColor = this.cePaperViewHighlightKeywordMarkFillColor.Color;
                paperViewHighlightKeywordMarkFillOpacity = int.Parse(this.tbPaperViewHighlightKeywordMarkFillOpacity.Text);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return;
            }
            // Any opacity above 255 keeps the dialog open without a message; for example, 256 in
            // the stroke box stops at the second check.
            if (FillOpacity > 255)
                return;
            if (StrokeOpacity > 255)
                return;
            if (paperViewHighlightKeywordMarkFillOpacity > 255)
                return;
            // The action code is logged only on a successful apply.
            Log4NetUtil.ActionLogWriteToFile("C-009-B-0005");
            this.DialogResult = true;
            this.Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Loaded fires when the window is shown, not at construction, so the values the caller set
        /// on the fields after creating the dialog are the ones loaded here.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.ceFillColor.Color = this.FillColor;
                this.tbFillOpacity.Text = this.FillOpacity.ToString();
                this.ceStrokeColor.Color = this.StrokeColor;
                this.tbStrokeOpacity.Text = this.StrokeOpacity.ToString();
                this.ceTextColor.Color = this.TextColor;
                this.cbTextUnderline.IsChecked = this.TextUnderline;
                this.cePaperViewHighlightKeywordMarkFillColor.Color = this.paperViewHighlightKeywordMarkFillColor;
                this.tbPaperViewHighlightKeywordMarkFillOpacity.Text = this.paperViewHighlightKeywordMarkFillOpacity.ToString();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// The focus, popup and click handlers below only log which control was used and change no
        /// settings.
        /// </summary>
        private void tbFillOpacity_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-009-M-0002");
        }

        private void tbStrokeOpacity_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-009-M-0004");
        }

        private void ceFillColor_PopupClosed(object sender, ClosePopupEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-009-M-0001");
        }

        private void ceStrokeColor_PopupClosed(object sender, ClosePopupEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-009-M-0003");
        }

        private void ceTextColor_PopupClosed(object sender, ClosePopupEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-009-M-0006");
        }

        private void cbTextUnderline_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-009-M-0007");
        }

        private void cePaperViewHighlightKeywordMarkFillColor_PopupClosed(object sender, ClosePopupEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-009-M-0008");
        }

        private void tbPaperViewHighlightKeywordMarkFillOpacity_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-009-M-0010");
        }
    }
    
}
