/*
 * Displays one keyword entry whose DataContext is either a press-release search keyword or a
 * related-article sub-keyword. Clicks on its text and its delete button are forwarded to whichever
 * owner was passed to the constructor. Each handler checks parentSearch first and falls back to
 * parentPR only when parentSearch is null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.IO;
using DevExpress.Xpf.Core;

namespace TelriTix
{
    /// <summary>
    /// CustomKeywordGrid.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CustomKeywordGrid : Grid
    {
        public MainWindow window;
        public PressReleaseSearch parentSearch;
        public PressRelease parentPR;
        public CustomKeywordGrid(MainWindow _window, PressReleaseSearch _parent, PressRelease _parentPR)
        {
            // A failure to register the theme is only traced, so InitializeComponent still runs
            // and the control is built without the theme.
            try
            {
                DevExpress.Xpf.Core.Theme theme = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1");
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                Theme.RegisterTheme(theme);
                ThemeManager.SetTheme(this, theme);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            InitializeComponent();
            window = _window;
            parentSearch = _parent;
            parentPR = _parentPR;
            
        }
        private void TextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (parentSearch != null)
            {
                // Under a search owner the DataContext is expected to be a
                // PressReleaseSearchKeyword; any other type becomes null through the as cast, and
                // that null is passed on.
                PressReleaseSearchKeyword searchData = this.DataContext as PressReleaseSearchKeyword;

                parentSearch.ChangeStateSearchKeyword(searchData);
            }
            else if (parentPR != null)
            {
                if (parentPR.RelatedArticleSearchGroup != null)
                {
                    SearchSubKeyword searchSubData = this.DataContext as SearchSubKeyword;
                    parentPR.RelatedArticleSearchGroup.ChangeStateSearchSubKeyword(searchSubData);
                }
            }
        }

        private void DeleteKeywordButton_Click(object sender, RoutedEventArgs e)
        {
            if (parentSearch != null)
            {
                PressReleaseSearchKeyword searchData = this.DataContext as PressReleaseSearchKeyword;

                parentSearch.RemoveKeyword(searchData);
            }
            else if (parentPR != null)
            {
                if (parentPR.RelatedArticleSearchGroup != null)
                {
                    // Here the DataContext must be a SearchSubKeyword, since its id is read
                    // directly. After the sub-keyword is removed, the main window is told that the
                    // keyword set changed.
                    SearchSubKeyword searchSubData = this.DataContext as SearchSubKeyword;
                    parentPR.RelatedArticleSearchGroup.DelSubKeyword(searchSubData.id);
                    window.PressReleaseArticleSearchKeywordChange();
                }
            }
            
        }
        private void DeleteKeywordButton_Loaded(object sender, RoutedEventArgs e)
        {
            // The sender must be an ImageButton. The delete icon is loaded from the button folder
            // under the skin path held by the main window.
            ImageButton deleteKeyword = sender as ImageButton;
            deleteKeyword.SetImage(0, 0, 15, 15, window.li.strSkinPath + Path.DirectorySeparatorChar + "button" + Path.DirectorySeparatorChar + "btn_delete_keyword.png", 1);
        }

    }
}
