/*
 * A dialog that shows an article's title, media name and date, then saves it as an image, prints
 * it, scraps it into a page or cancels. The constructor applies the theme and stores the main
 * window, article and page, and Window_Loaded copies the article's fields into the text boxes.
 * Only Scrap and Enter write the trimmed title back, mark the article scrapped, attach it to the
 * page when there is one, and return DialogResult true. Every other exit returns false, and each
 * action writes its own code to the action log.
 */
using DevExpress.Xpf.Core;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;


namespace TelriTix
{
    /// <summary>
    /// FennevelScrapArticleEditWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FennevelScrapArticleEditWindow : Window
    {
        MainWindow window;
        Article article;
        Page page;

        /// <summary>
        /// The initializer leaves this null, so the constructor always creates a fresh, empty
        /// collection.
        /// </summary>
        public ObservableCollection<string> colMediaName { get; set; } = null;
        string strMediaClass = "";

        public FennevelScrapArticleEditWindow(MainWindow _window, Article _article, Page _page)
        {
            try
            {
                // Theming runs before InitializeComponent; if building or applying the theme
                // throws, the message is only traced and the window is still created.
                DevExpress.Xpf.Core.Theme newTheme = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes");
                newTheme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, newTheme);
            }
            catch (Exception ee)
            {
                System.Diagnostics.Trace.WriteLine(ee.Message);
            }

            InitializeComponent();

            this.window = _window;
            this.article = _article;
            this.page = _page;

            if (colMediaName == null)
            {
                colMediaName = new ObservableCollection<string>();
            }

            if (window.pi == null)
            {
                strMediaClass = Default.GROUP_NAME;
            }
            else
            {
                strMediaClass = Default.GROUP_NAME;
            }
        }

        /// <summary>
        /// Only the title box is read back later, by Scrap and Enter. Focusing it here also writes
        /// the focus log entry below.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            tbArticleTitle.Text = article.strTitle;
            tbMediaName.Text = article.strMediaData;
            tbPublishDate.Text = article.strMediaDate;

            tbArticleTitle.Focus();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Save and Print compare the raw text, so a title of only spaces passes here, unlike
            // Scrap. Save does not copy the box's text into the article.
            if (tbArticleTitle.Text == "")
            {
                CustomMessageBox.Show("기사 제목을 입력해주세요.", Default.MESSAGEBOX_HEADER, true);
                return;
            }

            Log4NetUtil.ActionLogWriteToFile("N-004-B-0002");
            article.SaveToImageFileWithSaveWindow();

            // Save and Print return false, so the caller gets the same result as from Cancel.
            this.DialogResult = false;
            this.Close();
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            if (tbArticleTitle.Text == "")
            {
                CustomMessageBox.Show("기사 제목을 입력해주세요.", Default.MESSAGEBOX_HEADER, true);
                return;
            }

            Log4NetUtil.ActionLogWriteToFile("N-004-B-0003");
            article.PrintSingleArticle();
            this.DialogResult = false;
            this.Close();
        }

        private void btnScrap_Click(object sender, RoutedEventArgs e)
        {
            if (tbArticleTitle.Text.Trim() == "")
            {
                CustomMessageBox.Show("기사 제목을 입력해주세요.", Default.MESSAGEBOX_HEADER, true);
                return;
            }

            Log4NetUtil.ActionLogWriteToFile("N-004-B-0004");
            article.strTitle = tbArticleTitle.Text.Trim();
            article.bIsScrapped = true;
            // If adding to the page throws, the error is only traced. The article keeps its new
            // title and scrapped flag, Parent_Page stays unset, and the dialog still returns true.
            try
            {
                // With no page, only the title and the flag change.
                if (page != null)
                {
                    page.colArticle.Add(article);
                    article.Parent_Page = page;
                }
            }
            catch (Exception ee)
            {
                System.Diagnostics.Trace.WriteLine(ee.Message);
            }

            this.DialogResult = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("N-004-B-0006");
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// This runs at window level in the preview phase, so Enter or Escape act from whichever
        /// control has focus. Other keys pass through.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                // Enter updates the title and the scrapped flag like Scrap, and adds the article
                // to the page when one was given.
                case Key.Return:
                    if (tbArticleTitle.Text.Trim() == "")
                    {
                        CustomMessageBox.Show("기사 제목을 입력해주세요.", Default.MESSAGEBOX_HEADER, true);
                        return;
                    }

                    Log4NetUtil.ActionLogWriteToFile("N-004-K-0005");
                    article.strTitle = tbArticleTitle.Text.Trim();
                    article.bIsScrapped = true;
                    try
                    {
                        if (page != null)
                        {
                            page.colArticle.Add(article);
                            article.Parent_Page = page;
                        }
                    }
                    catch (Exception ee)
                    {
                        System.Diagnostics.Trace.WriteLine(ee.Message);
                    }

                    this.DialogResult = true;
                    this.Close();
                    break;
                // Escape acts like Cancel but logs a different code.
                case Key.Escape:
                    Log4NetUtil.ActionLogWriteToFile("N-004-K-0007");
                    this.DialogResult = false;
                    this.Close();
                    break;
            }
        }

        private void tbArticleTitle_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // This is logged each time the title box gets keyboard focus, including the Focus call
            // in Window_Loaded.
            Log4NetUtil.ActionLogWriteToFile("N-004-M-0001");
        }
    }
}
