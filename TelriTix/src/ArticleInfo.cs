/*
 * Builds the data objects behind an article's extra pieces: an info block with date, page,
 * category and size text, a content image, and a logo image. Each of the three ArticleData
 * subclasses owns its WPF elements and binds them to itself or to the parent article. Constructors
 * read display flags and a height ratio from the parent article's window settings, wire the
 * bindings and their converters, and point each element's Tag back at its data object. Clone
 * methods make fresh elements for another display, either re-bound or as value snapshots.
 * ScrapArticle pairs an article with a group name and raises change notifications for both.
 */
using TelriTix.util;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Net.Http;
using System.Security.AccessControl;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Xceed.Wpf.Toolkit.Primitives;


namespace TelriTix
{
	/// <summary>
	/// Info block for one article. The combined textBlock stays bound to live values, while the two
	/// header lines are filled once, during construction.
	/// </summary>
	public class ArticleInfoData : ArticleData
	{
		/// <summary>
		/// Each setter raises a change notification even when the value is unchanged. Bound text
		/// elements pick up font changes at once.
		/// </summary>
		private double _dShowArticleInfoFontSize = 15;
		public double dShowArticleInfoFontSize
		{
			get { return _dShowArticleInfoFontSize; }
			set
			{
				_dShowArticleInfoFontSize = value;
				OnPropertyChanged("dShowArticleInfoFontSize");
			}
		}

		private string _strShowArticleInfoFontName = "맑은 고딕";
		public string strShowArticleInfoFontName
		{
			get { return _strShowArticleInfoFontName; }
			set
			{
				_strShowArticleInfoFontName = value;
				OnPropertyChanged("strShowArticleInfoFontName");
			}
		}

		private bool _bShowArticleInfoFontBold = true;
		public bool bShowArticleInfoFontBold
		{
			get { return _bShowArticleInfoFontBold; }
			set
			{
				_bShowArticleInfoFontBold = value;
				OnPropertyChanged("bShowArticleInfoFontBold");
			}
		}

		/// <summary>
		/// The constructor compares these flags with 1, and only 1 shows the item. The initial
		/// defaults are overwritten at once from the window settings.
		/// </summary>
		private int _nShowArticleInfoDate = 1;
		public int nShowArticleInfoDate
		{
			get { return _nShowArticleInfoDate; }
			set
			{
				_nShowArticleInfoDate = value;
				OnPropertyChanged("nShowArticleInfoDate");
			}
		}

		private int _nShowArticleInfoPage = 1;
		public int nShowArticleInfoPage
		{
			get { return _nShowArticleInfoPage; }
			set
			{
				_nShowArticleInfoPage = value;
				OnPropertyChanged("nShowArticleInfoPage");
			}
		}

		private int _nShowArticleInfoCategory = 1;
		public int nShowArticleInfoCategory
		{
			get { return _nShowArticleInfoCategory; }
			set
			{
				_nShowArticleInfoCategory = value;
				OnPropertyChanged("nShowArticleInfoCategory");
			}
		}

		private int _nShowArticleInfoSize;
		public int nShowArticleInfoSize
		{
			get { return _nShowArticleInfoSize; }
			set
			{
				_nShowArticleInfoSize = value;
				OnPropertyChanged("nShowArticleInfoSize");
			}
		}

		/// <summary>
		/// headerTextPanel stacks the two header lines. dateText, pageText, categoryText and
		/// sizeText receive bound raw values so the constructor can read them. textBlock shows the
		/// converter-built combined text.
		/// </summary>
		public StackPanel headerTextPanel = new StackPanel();
		public TextBlock headerDatePage = new TextBlock();
		public TextBlock headerCategorySize = new TextBlock();

		public TextBlock dateText = new TextBlock();
		public TextBlock dateTextEdited = new TextBlock();
		public TextBlock pageText = new TextBlock();
		public TextBlock categoryText = new TextBlock();
		public TextBlock sizeText = new TextBlock();
		public TextBlock textBlock = new TextBlock();
		
		public ArticleInfoData(FennevelArticle _article) : base(_article)
		{
			// The flags are copied, not bound, from the settings. A later settings change reaches
			// this object only if these properties are set again.
			nShowArticleInfoDate = _article.ParentArticle.window.setting.nShowArticleInfoDate;
			nShowArticleInfoPage = _article.ParentArticle.window.setting.nShowArticleInfoPage;
			nShowArticleInfoCategory = _article.ParentArticle.window.setting.nShowArticleInfoCategory;
			nShowArticleInfoSize = _article.ParentArticle.window.setting.nShowArticleInfoSize;

			FennevelPanelPosition = FennevelPanelPosition.RightORBottom;
			GridPosition = ArticleDataGridPosition.Top;

			// The order in which bindings are added is the order of the values array the converter
			// receives: serial, page, category, size, the four flags, then date. Reordering these
			// Add calls changes what the converter reads at each index.
			MultiBinding mBinding = new MultiBinding();

			Binding _constSerialBinding = new Binding("strSerial")
			{
				Source = fennevelArticle.ParentArticle
			};
			
			mBinding.Bindings.Add(_constSerialBinding);


			Binding _constPageBinding = new Binding("strPageName")
			{
				Source = fennevelArticle.ParentArticle
			};
			// This is the same Binding object, not a copy. One instance serves both the
			// MultiBinding and pageText.
			Binding _constPageBinding2 = _constPageBinding; 
			
			mBinding.Bindings.Add(_constPageBinding2);

			pageText.SetBinding(TextBlock.TextProperty, _constPageBinding2);


			Binding _constCategoryBinding = new Binding("strCategory")
			{
				Source = fennevelArticle.ParentArticle
			};
			Binding _constCategoryBinding2 = _constCategoryBinding;

			mBinding.Bindings.Add(_constCategoryBinding2);

			categoryText.SetBinding(TextBlock.TextProperty, _constCategoryBinding2);

			Binding _constSizeBinding = new Binding("PaperArticleSizeString")
			{
				Source = fennevelArticle.ParentArticle
			};

			mBinding.Bindings.Add(_constSizeBinding);

			sizeText.SetBinding(TextBlock.TextProperty, _constSizeBinding);

			// The flags come from this object, so the combined text is recomputed when any flag
			// property is set.
			Binding _constShowInfoDateBinding = new Binding("nShowArticleInfoDate")
			{
				Source = this
			};
	
			Binding _constShowInfoPageBinding = new Binding("nShowArticleInfoPage")
			{
				Source = this
			};

			Binding _constShowInfoCategoryBinding = new Binding("nShowArticleInfoCategory")
			{
				Source = this
			};

			Binding _constShowInfoSizeBinding = new Binding("nShowArticleInfoSize")
			{
				Source = this
			};

			Binding _constDateBinding = new Binding("strMediaDate")
			{
				Source = fennevelArticle.ParentArticle
			};
			Binding _constDateBinding2 = _constDateBinding;

			mBinding.Bindings.Add(_constShowInfoDateBinding);
			mBinding.Bindings.Add(_constShowInfoPageBinding);
			mBinding.Bindings.Add(_constShowInfoCategoryBinding);
			mBinding.Bindings.Add(_constShowInfoSizeBinding);
			mBinding.Bindings.Add(_constDateBinding2);

			dateText.SetBinding(TextBlock.TextProperty, _constDateBinding2);

			mBinding.Converter = new ShowArticleInfobyArticleAndInfo();

			// OneWay, so the converter only produces text and nothing is pushed back to the
			// sources.
			mBinding.Mode = BindingMode.OneWay;

			textBlock.SetBinding(TextBlock.TextProperty, mBinding);

			// Replaces the instance created by the field initializer and gives it a Name.
			dateTextEdited = new TextBlock();
			dateTextEdited.Name = "dateTextEdited";
			// Reads the date value the binding has just placed in dateText and strips spaces,
			// dashes and colons. A "yyyy-MM-dd HH:mm" value becomes "yyyyMMddHHmm".
			string strDateDigits = dateText.Text;
			strDateDigits = strDateDigits.Replace(" ", "");
			strDateDigits = strDateDigits.Replace("-", "");
			strDateDigits = strDateDigits.Replace(":", "");

			// The length guard checks the unstripped text. If it passes, the first eight digits
			// are parsed as yyyyMMdd under ko-KR, and ParseExact throws a FormatException if they
			// are not a valid date. Shorter text leaves dateTextEdited empty.
			if (dateText.Text.Length >= 8)
			{
				CultureInfo ci1 = CultureInfo.CreateSpecificCulture("ko-KR");
				DateTime dateMedia = DateTime.ParseExact(strDateDigits.Substring(0, 8), "yyyyMMdd", ci1);
				// Produces the Korean long form with year, month and day markers and the full
				// weekday name.
				dateTextEdited.Text = dateMedia.ToString("yyyy년 M월 d일 dddd", ci1);
			}


			Binding _constFontSizeBinding = new Binding("dShowArticleInfoFontSize")
			{
				Source = this
			};
			textBlock.SetBinding(TextBlock.FontSizeProperty, _constFontSizeBinding);

			Binding _constFontNameBinding = new Binding("strShowArticleInfoFontName")
			{
				Source = this,
				Converter = new FontFamily_FontName()
			};
			textBlock.SetBinding(TextBlock.FontFamilyProperty, _constFontNameBinding);

			Binding _constFontBoldBinding = new Binding("bShowArticleInfoFontBold")
			{
				Source = this,
				Converter = new BoolToFontWeights()
			};
			textBlock.SetBinding(TextBlock.FontWeightProperty, _constFontBoldBinding);

			// A second MultiBinding over the same four flags, in the same order, drives the
			// foreground brush through ArticleInfoFontColorConverter.
			MultiBinding mBinding2 = new MultiBinding();

			Binding _constShowInfoDateBinding2 = new Binding("nShowArticleInfoDate")
			{
				Source = this
			};

			Binding _constShowInfoPageBinding2 = new Binding("nShowArticleInfoPage")
			{
				Source = this
			};

			Binding _constShowInfoCategoryBinding2 = new Binding("nShowArticleInfoCategory")
			{
				Source = this
			};

			Binding _constShowInfoSizeBinding2 = new Binding("nShowArticleInfoSize")
			{
				Source = this
			};

			mBinding2.Bindings.Add(_constShowInfoDateBinding2);
			mBinding2.Bindings.Add(_constShowInfoPageBinding2);
			mBinding2.Bindings.Add(_constShowInfoCategoryBinding2);
			mBinding2.Bindings.Add(_constShowInfoSizeBinding2);

			mBinding2.Converter = new ArticleInfoFontColorConverter();
			mBinding2.Mode = BindingMode.OneWay;
			textBlock.SetBinding(TextBlock.ForegroundProperty, mBinding2);
			textBlock.TextWrapping = TextWrapping.Wrap;


			// Lets code that holds only the element get back to this data object.
			textBlock.Tag = this;

			// The headers are built once with plain string assignments from the current text, not
			// bindings, so they do not change later. If the date is off and the page is on, the
			// line starts with a space, because Text starts as "".
			if (nShowArticleInfoDate == 1)
            {
				headerDatePage.Text = dateTextEdited.Text;
            }

			if (nShowArticleInfoPage == 1)
            {
				headerDatePage.Text += " " + pageText.Text;
            }

			if(nShowArticleInfoCategory == 1)
            {
				headerCategorySize.Text = categoryText.Text;
            }

			if (nShowArticleInfoSize == 1)
            {
				headerCategorySize.Text += " " + sizeText.Text;
            }

			headerDatePage.HorizontalAlignment = HorizontalAlignment.Right;
			headerCategorySize.HorizontalAlignment = HorizontalAlignment.Right;

			// Each header gets its own Binding instances for the same three font properties as
			// textBlock, so all three elements follow the font settings.
			Binding _constFontSizeBinding2 = new Binding("dShowArticleInfoFontSize")
			{
				Source = this
			};
			headerDatePage.SetBinding(TextBlock.FontSizeProperty, _constFontSizeBinding2);


			Binding _constFontNameBinding2 = new Binding("strShowArticleInfoFontName")
			{
				Source = this,
				Converter = new FontFamily_FontName()
			};
			headerDatePage.SetBinding(TextBlock.FontFamilyProperty, _constFontNameBinding2);

			Binding _constFontBoldBinding2 = new Binding("bShowArticleInfoFontBold")
			{
				Source = this,
				Converter = new BoolToFontWeights()
			};
			headerDatePage.SetBinding(TextBlock.FontWeightProperty, _constFontBoldBinding2);

			Binding _constFontSizeBinding3 = new Binding("dShowArticleInfoFontSize")
			{
				Source = this
			};
			headerCategorySize.SetBinding(TextBlock.FontSizeProperty, _constFontSizeBinding3);

			Binding _constFontNameBinding3 = new Binding("strShowArticleInfoFontName")
			{
				Source = this,
				Converter = new FontFamily_FontName()
			};
			headerCategorySize.SetBinding(TextBlock.FontFamilyProperty, _constFontNameBinding3);

			Binding _constFontBoldBinding3 = new Binding("bShowArticleInfoFontBold")
			{
				Source = this,
				Converter = new BoolToFontWeights()
			};
			headerCategorySize.SetBinding(TextBlock.FontWeightProperty, _constFontBoldBinding3);

			
			headerDatePage.TextWrapping = TextWrapping.Wrap;
			headerCategorySize.TextWrapping = TextWrapping.Wrap;


			// Vertical order: the date and page line sits above the category and size line.
			headerTextPanel.Orientation = Orientation.Vertical;
			headerTextPanel.Children.Add(headerDatePage);
			headerTextPanel.Children.Add(headerCategorySize);

			articleDataType = ArticleDataType.Info;
		}

		/// <summary>
		/// A value snapshot with no bindings. Later changes to the article, the flags or the font
		/// settings do not reach the copy.
		/// </summary>
		public TextBlock CloneTextBlock()
		{
			TextBlock temp = new TextBlock
			{
				Text = textBlock.Text,
				FontSize = textBlock.FontSize,
				FontFamily = textBlock.FontFamily,
				FontWeight = textBlock.FontWeight,
				Foreground = textBlock.Foreground,
				TextWrapping = textBlock.TextWrapping
			};

			return temp;
		}
	}

	/// <summary>
	/// Content image for an article. Its Image source follows strImagePath.
	/// </summary>
	public class ArticleImageData : ArticleData
	{
		/// <summary>
		/// The default height of 25 is copied into Image.Height in the constructor and in clones.
		/// It is not bound, so changing it later does not resize existing images.
		/// </summary>
		private double _dImageHeight = 25;
		public double dImageHeight
        {
			get { return _dImageHeight; }
			set
            {
				_dImageHeight = value;
				OnPropertyChanged("dImageHeight");
			}
        }

		private double _dImageWidth = 0;
		public double dImageWidth
        {
			get { return _dImageWidth; }
			set
            {
				_dImageWidth = value;
				OnPropertyChanged("dImageWidth");

			}
        }
		private string _strImagePath = "";
		public string strImagePath
		{
			get { return _strImagePath; }
			set
			{
				_strImagePath = value;
				OnPropertyChanged("strImagePath");
			}
		}



		public Image image = new Image();
		/// <summary>
		/// The source is bound through CheckArticleImageLocalPath, so setting strImagePath later
		/// updates the displayed image.
		/// </summary>
		public ArticleImageData(FennevelArticle _article) : base(_article)
		{
			Binding _imagePathBinding = new Binding("strImagePath")
			{
				Source = this,
				Converter = new CheckArticleImageLocalPath()
			};

			image.SetBinding(Image.SourceProperty, _imagePathBinding);
			image.Height = dImageHeight;


			articleDataType = ArticleDataType.Image;
			image.Tag = this;
		}

		/// <summary>
		/// Unlike CloneTextBlock, the clone gets its own binding to the same path and follows later
		/// path changes. Its height is copied once, and no Tag is set.
		/// </summary>
		public Image CloneImage()
        {
			Image tempImage = new Image();

			Binding _imagePathBinding = new Binding("strImagePath")
			{
				Source = this,
				Converter = new CheckArticleImageLocalPath()
			};

			tempImage.SetBinding(Image.SourceProperty, _imagePathBinding);
			tempImage.Height = dImageHeight;

			return tempImage;
		}
	}


	/// <summary>
	/// Logo image for an article. It either follows the parent article's logo path through a
	/// converter, or, when bExLogo is set, shows a file loaded once from strExLogoPath.
	/// </summary>
	public class ArticleLogoData : ArticleData
	{
		private double _dImageHeight = 25;
		public double dImageHeight
		{
			get { return _dImageHeight; }
			set
			{
				_dImageHeight = value;
				OnPropertyChanged("dImageHeight");
			}
		}

		private double _dImageWidth = 0;
		public double dImageWidth
		{
			get { return _dImageWidth; }
			set
			{
				_dImageWidth = value;
				OnPropertyChanged("dImageWidth");

			}
		}

		private bool _bExLogo = false;
		public bool bExLogo
		{
			get { return _bExLogo; }
			set
			{
				_bExLogo = value;
				OnPropertyChanged("bExLogo");
			}
		}


		public Image image = new Image();
		/// <summary>
		/// Set only by the path-and-code constructor. CloneImage reloads the file from
		/// strExLogoPath for external logos.
		/// </summary>
		public string strExLogoPath = "";
		public string strExLogoCode = "";

		/// <summary>
		/// Copied from the window settings and bound into the logo MultiBinding, so setting it
		/// re-runs the converter.
		/// </summary>
		public double _dImageHeightRatio = 1;
		public double dImageHeightRatio
		{
			get { return _dImageHeightRatio; }
			set
			{
				_dImageHeightRatio = value;
				OnPropertyChanged("dImageHeightRatio");

			}
		}
		/// <summary>
		/// Bound-logo constructor. The base height goes on the element, and the ratio goes to the
		/// converter.
		/// </summary>
		public ArticleLogoData(FennevelArticle _article) : base(_article)
		{
			FennevelPanelPosition = FennevelPanelPosition.LeftORTop;
			GridPosition = ArticleDataGridPosition.Top;

			image.Height = dImageHeight;
			dImageHeightRatio = _article.ParentArticle.window.setting.dImageHeightRatio;
			
			// CheckLogoImageConverter receives four values in this order: the parent logo path,
			// the Image element itself, dImageHeight and dImageHeightRatio. The Binding with an
			// empty path and Source=image passes the element object.
			MultiBinding logoImageBinding = new MultiBinding();

			Binding _logoPathBinding = new Binding("strArticleLogoImageLocalPath")
			{
				Source = fennevelArticle.ParentArticle
			};
			Binding _imageBinding = new Binding("")
			{
				Source = image
			};

			Binding _heightBinding = new Binding("dImageHeight")
			{
				Source = this
			};

			Binding _heightRatioBinding = new Binding("dImageHeightRatio")
			{
				Source = this
			};

			logoImageBinding.Bindings.Add(_logoPathBinding);
			logoImageBinding.Bindings.Add(_imageBinding);
			logoImageBinding.Bindings.Add(_heightBinding);
			logoImageBinding.Bindings.Add(_heightRatioBinding);

			logoImageBinding.Converter = new CheckLogoImageConverter();


			image.SetBinding(Image.SourceProperty, logoImageBinding);
			image.Tag = this;
			articleDataType = ArticleDataType.Logo;
		}

		/// <summary>
		/// External-logo constructor. The bitmap is loaded once with no binding. new Uri throws a
		/// UriFormatException for a relative or malformed path.
		/// </summary>
		public ArticleLogoData(FennevelArticle _article, string _path, string _code) : base(_article)
		{

			FennevelPanelPosition = FennevelPanelPosition.LeftORTop;
			GridPosition = ArticleDataGridPosition.Top;

			bExLogo = true;
			strExLogoCode = _code;
			strExLogoPath = _path;

			BitmapImage exLogoImage =  ImageTools.BitmapImageFromUri(new Uri(_path));
			image.Source = exLogoImage;
			// The ratio is read straight from the settings, not from dImageHeightRatio, which
			// stays 1 here. With the default 25 and a ratio of 1.2, the height is 30.
			image.Height = dImageHeight * _article.ParentArticle.window.setting.dImageHeightRatio;

			image.Tag = this;
			articleDataType = ArticleDataType.Logo;
		}

		/// <summary>
		/// Writes the given article's setting ratio into dImageHeightRatio, and that setter raises
		/// a change notification for this object's own bindings too. In both branches the clone's
		/// height is dImageHeight without the ratio.
		/// </summary>
		public Image CloneImage(FennevelArticle _article)
        {
			Image tempImage = new Image();
			tempImage.Height = dImageHeight;
			dImageHeightRatio = _article.ParentArticle.window.setting.dImageHeightRatio;

			if (!bExLogo)
            {
				// Rebuilds the same four-value binding, with tempImage as the element value so the
				// converter is handed the clone rather than the original image.
				MultiBinding logoImageBinding = new MultiBinding();
				Binding _logoPathBinding = new Binding("strArticleLogoImageLocalPath")
				{
					Source = fennevelArticle.ParentArticle
				};
				Binding _imageBinding = new Binding("")
				{
					Source = tempImage
				};

				Binding _heightBinding = new Binding("dImageHeight")
				{
					Source = this
				};

				Binding _heightRatioBinding = new Binding("dImageHeightRatio")
				{
					Source = this
				};

				logoImageBinding.Bindings.Add(_logoPathBinding);
				logoImageBinding.Bindings.Add(_imageBinding);
				logoImageBinding.Bindings.Add(_heightBinding);
				logoImageBinding.Bindings.Add(_heightRatioBinding);
				
				logoImageBinding.Converter = new CheckLogoImageConverter();

				tempImage.SetBinding(Image.SourceProperty, logoImageBinding);
			}
			else
            {
				// Loads a separate BitmapImage from the stored path, so the clone does not share
				// the original's Source object.
				BitmapImage exLogoImage = ImageTools.BitmapImageFromUri(new Uri(strExLogoPath));
				tempImage.Source = exLogoImage;
			}

			return tempImage;
		}
	}


	/// <summary>
	/// Pairs an article with the name of a group. Both setters raise PropertyChanged so bound views
	/// refresh.
	/// </summary>
	public class ScrapArticle : INotifyPropertyChanged
	{
		private Article _article;

		public Article article
		{
			get { return _article; }
			set { _article = value; OnPropertyChanged("article"); }
		}

		private string _strGroupName;
		public string strGroupName
		{
			get { return _strGroupName; }
			set { _strGroupName = value; OnPropertyChanged("strGroupName"); }
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the event only when a handler is subscribed. Setters call it even when the value
		/// is unchanged.
		/// </summary>
		public void OnPropertyChanged(string info)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}
	}


}
