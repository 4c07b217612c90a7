/*
 * Defines a layout item base class that ties an item to a FennevelArticle and holds its panel
 * position, data type and grid position. It also defines a text item that owns a WPF TextBlock.
 * ArticleTextData binds the block's text, size, weight and font family to its own properties, so
 * setting one raises PropertyChanged and updates the block. Double-clicks on the block are marked
 * handled, and CloneTextBlock copies the current look into an unbound TextBlock.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows;
using System.ComponentModel;

using System.Windows.Media;

using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;


namespace TelriTix
{
    /// <summary>
    /// Base for items placed on a layout panel, tied to the FennevelArticle passed in. GridPosition
    /// starts at Top.
    /// </summary>
    public class ArticleData : INotifyPropertyChanged
    {
        /// <summary>
        /// Subclasses set their own articleDataType after this base constructor has set None.
        /// </summary>
        public ArticleData(FennevelArticle _article)
        {
            fennevelArticle = _article;
            articleDataType = ArticleDataType.None;
        }

        public FennevelPanelPosition FennevelPanelPosition;
        public ArticleDataType articleDataType;
        public ArticleDataGridPosition GridPosition = ArticleDataGridPosition.Top;

        public FennevelArticle fennevelArticle;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The event fires only when there are subscribers; the bindings in ArticleTextData depend
        /// on it to refresh the TextBlock.
        /// </summary>
        public void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));
        }


        /// <summary>
        /// 다블 클릭 이벤트 처리.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void textBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicks with a count above one, such as double-clicks, are marked handled so the
            // routed event stops bubbling. Single clicks pass through untouched.
            if (e.ClickCount > 1)
            {
                e.Handled = true;
                
            }
        }


    }
    
    public class ArticleTextData : ArticleData
    {
        public ArticleTextData(FennevelArticle _article) : base(_article)
        {
            articleDataType = ArticleDataType.Text;
            // The placeholder text is set before the bindings exist, and each binding reads the
            // current value when it is attached.
            strText = "더블클릭하여 텍스트를 수정해주세요.";

            // With this object as Source no DataContext is needed, but each path string must match
            // a property name exactly. WPF binding errors do not throw, so a wrong name just
            // leaves the block unbound.
            Binding textBinding = new Binding("strText");
            textBinding.Source = this;
            textBlock.SetBinding(TextBlock.TextProperty, textBinding);

            Binding fontSizeBinding = new Binding("dShowArticleInfoFontSize");
            fontSizeBinding.Source = this;
            textBlock.SetBinding(TextBlock.FontSizeProperty, fontSizeBinding);

            Binding fontWeightBinding = new Binding("bShowArticleInfoFontBold");
            fontWeightBinding.Source = this;
            fontWeightBinding.Converter = new BoolToFontWeights();
            textBlock.SetBinding(TextBlock.FontWeightProperty, fontWeightBinding);


            Binding fontNameBinding = new Binding("strShowArticleInfoFontName");
            fontNameBinding.Source = this;
            fontNameBinding.Converter = new FontFamily_FontName();
            textBlock.SetBinding(TextBlock.FontFamilyProperty, fontNameBinding);
            
            textBlock.TextWrapping = TextWrapping.Wrap;

            //위치조절중 선택여부 확인을 위해 추가함.
            textBlock.MouseLeftButtonDown += textBlock_MouseLeftButtonDown;

            // The Tag points back to this data object, so handlers that only receive the TextBlock
            // can reach it.
            textBlock.Tag = this;
        }

        /// <summary>
        /// Field initializers run before the constructor body, so the block already exists when the
        /// bindings are attached.
        /// </summary>
        public TextBlock textBlock = new TextBlock();
        private double _dShowArticleInfoFontSize = 15;
        private string _strShowArticleInfoFontName = "맑은 고딕";
        /// <summary>
        /// This backing field is public; writing it directly skips OnPropertyChanged, so the bound
        /// FontWeight keeps its old value.
        /// </summary>
        public bool _bShowArticleInfoFontBold = true;        

        public double dShowArticleInfoFontSize { get { return _dShowArticleInfoFontSize; } set { _dShowArticleInfoFontSize = value; OnPropertyChanged("dShowArticleInfoFontSize"); } }
        public string strShowArticleInfoFontName { get { return _strShowArticleInfoFontName; } set { _strShowArticleInfoFontName = value; OnPropertyChanged("strShowArticleInfoFontName"); } }
        public bool bShowArticleInfoFontBold { get { return _bShowArticleInfoFontBold; } set { _bShowArticleInfoFontBold = value; OnPropertyChanged("bShowArticleInfoFontBold"); } }
               

        private string _strText;
        public string strText { get { return _strText; } set { _strText = value; OnPropertyChanged("strText"); } }

        /// <summary>
        /// Copies current values only. The clone has no bindings, Tag or click handler, so it does
        /// not follow later changes; Foreground and FontFamily are the same instances as on the
        /// source block.
        /// </summary>
        public TextBlock CloneTextBlock()
        {
            TextBlock textBlockClone = new TextBlock()
            {
                Text = textBlock.Text,
                FontSize = textBlock.FontSize,
                FontFamily = textBlock.FontFamily,
                FontWeight = textBlock.FontWeight,
                Foreground = textBlock.Foreground,
                TextWrapping = textBlock.TextWrapping
            };

            return textBlockClone;
        }
    }

    
}
