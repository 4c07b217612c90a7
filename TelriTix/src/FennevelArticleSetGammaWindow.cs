/*
 * Provides a dialog that edits one article's gamma through a text box and a slider kept in step
 * with each other. Moving the slider writes formatted text. Every text change restarts a
 * one-second timer, and only when the timer fires is the text validated, clamped to 0..20 and
 * written to the article along with its changed flag. Handlers are detached whenever code sets the
 * text box or slider itself, so these updates don't loop back into each other. Escape restores the
 * gamma captured at construction, while Return or the close button keep the edit; another button
 * copies the value to the other paper articles of the scrap window.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Core;

namespace TelriTix
{
    /// <summary>
    /// FennevelArticleSetGammaWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FennevelArticleSetGammaWindow : Window
    {
        MainWindow win; //스크랩 윈도우
        FennevelArticle da;
        /// <summary>
        /// Gamma as it was when the dialog was built; Escape writes it back.
        /// </summary>
        float fGammaBackup;
        /// <summary>
        /// Created on the first text change and reused afterwards.
        /// </summary>
        private DispatcherTimer GammaTextBoxRefreshTimer;

        public FennevelArticleSetGammaWindow(FennevelArticle _da, MainWindow _win)
        {
            try
            {
                // A theme failure is only traced, so the window is still built with its default
                // look.
                Theme viatheme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1",
                                         "Standard Themes", null, null);
                viatheme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, viatheme);
            }
#pragma warning disable 0168
            catch (Exception ex)
#pragma warning restore 0168
            {
                Trace.WriteLine(ex.Message);
            }
            InitializeComponent();
            da = _da;
            win = _win;
            //감마 값을 저장해 둠, 취소 시 이 값으로 초기화
            fGammaBackup = da.fGammaValue;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Handlers are detached while the initial values are set, so opening the dialog
            // neither starts the timer nor marks the article's gamma as changed.
            tbGammaValue.TextChanged -= tbPaperGammaValue_TextChanged;
            tbGammaValue.Text = da.fGammaValue.ToString("F1");
            tbGammaValue.TextChanged += tbPaperGammaValue_TextChanged;
            silderGammaValue.ValueChanged -= PaperGammaSlider_ValueChanged;
            silderGammaValue.Value = da.fGammaValue;
            silderGammaValue.ValueChanged += PaperGammaSlider_ValueChanged;
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Return closes without restoring the backup, so the gamma already applied by the
            // timer stays.
            if (e.Key == Key.Return)
            {
                this.Close();
            }
            else if (e.Key == Key.Escape)
            {
                // The timer is stopped before the backup is written back, so a pending tick cannot
                // overwrite the restored value.
                if (this.GammaTextBoxRefreshTimer != null)
                {
                    this.GammaTextBoxRefreshTimer.Stop();
                }
                da.fGammaValue = fGammaBackup;
                this.Close();
            }
        }

        private void tbPaperGammaValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Text is not parsed here; each keystroke only pushes the apply step back by
                // restarting the timer.
                GammaTextBoxRefreshTimerStart();
            }
#pragma warning disable 0168
            catch (Exception ex)
#pragma warning restore 0168
            {
                Trace.WriteLine(ex.Message);
            }

        }

        private void PaperGammaSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                // Slider moves only rewrite the text to one decimal (2.46 shows as "2.5"); the
                // article itself is updated later through the text-change timer.
                double dGamma = this.silderGammaValue.Value;
                string text = dGamma.ToString("F1");
                this.tbGammaValue.Text = text;
            }
#pragma warning disable 0168
            catch (Exception ex)
#pragma warning restore 0168
            {
                Trace.WriteLine(ex.Message);
            }

        }

        /// <summary>
        /// Works as a debounce: stopping and restarting resets the 1000 ms countdown, so the tick
        /// fires once, a second after the last change.
        /// </summary>
        public void GammaTextBoxRefreshTimerStart()
        {
            if (this.GammaTextBoxRefreshTimer == null)
            {
                this.GammaTextBoxRefreshTimer = new DispatcherTimer();
                this.GammaTextBoxRefreshTimer.Interval = TimeSpan.FromMilliseconds(1000);
                this.GammaTextBoxRefreshTimer.Tick += new EventHandler(GammaTextBoxRefreshTimer_Tick);
            }

            if (this.GammaTextBoxRefreshTimer.IsEnabled)
            {
                this.GammaTextBoxRefreshTimer.Stop();
            }

            this.GammaTextBoxRefreshTimer.Start();
        }

        void GammaTextBoxRefreshTimer_Tick(object sender, EventArgs e)
        {
            // Stopped at once so each burst of edits is applied a single time.
            GammaTextBoxRefreshTimer.Stop();
            try
            {
                bool bValidText = true;
                string strGamma = tbGammaValue.Text;
                int nFirstDot = strGamma.IndexOf('.');

                int nLastDot = strGamma.LastIndexOf('.');

                // The dot checks accept text with no dot, or one dot followed by at most one
                // character: "2.5" and "2." pass, while "2.55" (dot at 1, 1+2 < 4) and "1.2.3"
                // (first and last dot differ) are rejected.
                if (nFirstDot == -1 && nLastDot == -1)
                {
                    bValidText = true;
                }
                else if (nFirstDot != nLastDot)
                {
                    bValidText = false;
                }
                else if ((nLastDot + 2) < strGamma.Length)
                {
                    bValidText = false;
                }
                else if ((nLastDot + 1) == strGamma.Length)
                {
                    strGamma = strGamma.Replace(".", "");
                    bValidText = true;
                }

                // Rejected text leaves the article and slider untouched; text that passes the
                // checks but is not a number makes double.Parse throw, and the catch only traces
                // it.
                if (bValidText == false)
                {
                    return;
                }

                double dGammaValue = double.Parse(tbGammaValue.Text);

                // Out-of-range values are clamped and the box is rewritten with the handler
                // detached, so the correction does not restart the timer; "25" becomes 20 and
                // shows "20.0".
                if (dGammaValue < 0)
                {
                    dGammaValue = 0;
                    tbGammaValue.TextChanged -= tbPaperGammaValue_TextChanged;
                    tbGammaValue.Text = dGammaValue.ToString("F1");
                    tbGammaValue.TextChanged += tbPaperGammaValue_TextChanged;
                }

                if (dGammaValue > 20)
                {
                    dGammaValue = 20;
                    tbGammaValue.TextChanged -= tbPaperGammaValue_TextChanged;
                    tbGammaValue.Text = dGammaValue.ToString("F1");
                    tbGammaValue.TextChanged += tbPaperGammaValue_TextChanged;
                }

                // The flag is set on every accepted tick, even when the value did not change.
                da.bGammaChanged = true;
                da.fGammaValue = (float)dGammaValue;

                // The slider is synced with its handler detached, otherwise it would rewrite the
                // text and start another timer cycle.
                silderGammaValue.ValueChanged -= PaperGammaSlider_ValueChanged;
                silderGammaValue.Value = dGammaValue;
                silderGammaValue.ValueChanged += PaperGammaSlider_ValueChanged;
            }
#pragma warning disable 0168
            catch (Exception ex)
#pragma warning restore 0168
            {
                Trace.WriteLine(ex.Message);
            }

        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnPaperGammaSetDefault_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Log4NetUtil.ActionLogWriteToFile("E-032-B-0002");
                // Only the text is set; the parent's gamma reaches the article through the usual
                // one-second timer path.
                tbGammaValue.Text = da.ParentArticle.fGammaValue.ToString("F1");
            }
#pragma warning disable 0168
            catch (Exception ex)
#pragma warning restore 0168
            {
                Trace.WriteLine(ex.Message);
            }

        }

        private void tbGammaValue_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-032-M-0001");
        }

        private void silderGammaValue_LostMouseCapture(object sender, MouseEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-032-M-0003");
        }

        private void cbAllArticleApply_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Uses the same text checks and 0..20 clamp as the tick, then copies the value to every
        /// other paper or cropped paper article in both the canvas and page collections.
        /// </summary>
        private void btnAllArticleApply_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                bool bValidText = true;
                string strGamma = tbGammaValue.Text;
                int nFirstDot = strGamma.IndexOf('.');

                int nLastDot = strGamma.LastIndexOf('.');

                if (nFirstDot == -1 && nLastDot == -1)
                {
                    bValidText = true;
                }
                else if (nFirstDot != nLastDot)
                {
                    bValidText = false;
                }
                else if ((nLastDot + 2) < strGamma.Length)
                {
                    bValidText = false;
                }
                else if ((nLastDot + 1) == strGamma.Length)
                {
                    strGamma = strGamma.Replace(".", "");
                    bValidText = true;
                }

                if (bValidText == true)
                {
                    double dGammaValue = double.Parse(tbGammaValue.Text);

                    if (dGammaValue < 0)
                    {
                        dGammaValue = 0;
                    }

                    if (dGammaValue > 20)
                    {
                        dGammaValue = 20;
                    }

                    foreach (FennevelArticle daTemp in win.scrapData.colOnScrapCanvasArticle)
                    {
                        // The dialog's own article is skipped here and keeps whatever the timer
                        // has applied; an article listed in both collections is simply assigned
                        // twice with the same value.
                        if (daTemp != da)
                        {
                            if (daTemp.ParentArticle.nArticleMode == ArticleMode.PaperArticle || daTemp.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle)
                            {
                                daTemp.bGammaChanged = true;
                                daTemp.fGammaValue = (float)dGammaValue;
                            }
                        }
                    }

                    foreach (FennevelArticle daTemp in win.scrapData.colOnScrapPageArticle)
                    {
                        if (daTemp != da)
                        {
                            if (daTemp.ParentArticle.nArticleMode == ArticleMode.PaperArticle || daTemp.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle)
                            {
                                daTemp.bGammaChanged = true;
                                daTemp.fGammaValue = (float)dGammaValue;
                            }
                        }
                    }
                }
            }
#pragma warning disable 0168
            catch (Exception ex)
#pragma warning restore 0168
            {
                Trace.WriteLine(ex.Message);
            }

            // Closes in every case, including rejected text or an exception, and does not restore
            // the backup.
            this.Close();
        }
    }
}
