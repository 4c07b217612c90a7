/*
 * Chooses a pack-URI bitmap icon for an article in the scrap list. The choice depends on the
 * article mode, the portal name, whether the article has a video clip, and whether its online
 * context view is enabled. Paper and cropped-paper articles share one icon, and air-news articles
 * have their own. Online and user-made articles get portal, video or plain icons, with "_disable"
 * variants when the context view is off. Any other mode, or a first value that is not an Article,
 * gives null.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Globalization;
using System.Windows;

namespace TelriTix
{
    /// <summary>
    /// 스크랩메뉴에서 기사의 종류에 따라서 아이콘을 표시하는 다중값 컨버터
    /// </summary>
    public class ScrapArticleIconMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Only values[0] is inspected; null or any non-Article value gives null.
            if (values[0] is Article)
            {
                Article a = (Article)values[0];

                if (a.nArticleMode == ArticleMode.PaperArticle || a.nArticleMode == ArticleMode.CropPaperArticle)
                {
                    return new BitmapImage(new Uri("pack://application:,,,/skin/paper_icon.png", UriKind.RelativeOrAbsolute));
                }
                else if (a.nArticleMode == ArticleMode.OnlineArticle || a.nArticleMode == ArticleMode.UserMakeArticle)
                {
                    // This flag selects between the normal icons and their "_disable" variants;
                    // both branches make the same portal and video checks in the same order.
                    if (a.ShowOnlineSearchArticleContextViewEnable)
                    {
                        // A portal icon is used only when OnlineRefName is exactly "naver", the
                        // link is non-empty and the NaverMediaEnable setting is on. The
                        // short-circuit means a.window is read only after the first two tests
                        // pass.
                        if (a.OnlineRefName == "naver" && a.OnlineRefLink != "" && a.window.setting.NaverMediaEnable)
                        {
                            if (a.bIsExistVideoClipOnNews)
                                return new BitmapImage(new Uri("pack://application:,,,/skin/online_air_video_icon_naver.png", UriKind.RelativeOrAbsolute));
                            else
                                return new BitmapImage(new Uri("pack://application:,,,/skin/online_naver_icon.png", UriKind.RelativeOrAbsolute));
                        }
                        // The daum icons are also gated by the NaverMediaEnable setting, the same
                        // flag as the naver branch.
                        if (a.OnlineRefName == "daum" && a.OnlineRefLink != "" && a.window.setting.NaverMediaEnable)
                        {
                            if (a.bIsExistVideoClipOnNews)
                            {
                                return new BitmapImage(new Uri("pack://application:,,,/skin/online_air_video_icon_daum.png", UriKind.RelativeOrAbsolute));
                            }
                            else
                            {
                                return new BitmapImage(new Uri("pack://application:,,,/skin/online_daum_icon.png", UriKind.RelativeOrAbsolute));
                            }
                        }
                        // When neither portal branch returned, the video flag alone chooses
                        // between the generic video icon and the plain online icon.
                        if (a.bIsExistVideoClipOnNews)    // 동영상기사
                            return new BitmapImage(new Uri("pack://application:,,,/skin/online_air_video_icon.png", UriKind.RelativeOrAbsolute));
                        else  // 인터넷 기사
                            return new BitmapImage(new Uri("pack://application:,,,/skin/online_icon.png", UriKind.RelativeOrAbsolute));
                    }
                    else
                    {
                        // The disabled path repeats the enabled checks but returns the greyed icon
                        // files.
                        if (a.OnlineRefName == "naver" && a.OnlineRefLink != "" && a.window.setting.NaverMediaEnable)
                        {
                            if (a.bIsExistVideoClipOnNews)
                                return new BitmapImage(new Uri("pack://application:,,,/skin/online_air_video_icon_disable_naver.png", UriKind.RelativeOrAbsolute));
                            else
                                return new BitmapImage(new Uri("pack://application:,,,/skin/online_naver_icon_disable.png", UriKind.RelativeOrAbsolute));
                        }
                        if (a.OnlineRefName == "daum" && a.OnlineRefLink != "" && a.window.setting.NaverMediaEnable)
                        {
                            if (a.bIsExistVideoClipOnNews)
                                return new BitmapImage(new Uri("pack://application:,,,/skin/online_air_video_icon_disable_daum.png", UriKind.RelativeOrAbsolute));
                            else
                                return new BitmapImage(new Uri("pack://application:,,,/skin/online_daum_icon_disable.png", UriKind.RelativeOrAbsolute));
                        }
                        if (a.bIsExistVideoClipOnNews)
                            return new BitmapImage(new Uri("pack://application:,,,/skin/online_air_video_icon_disable.png", UriKind.RelativeOrAbsolute));
                        else
                            return new BitmapImage(new Uri("pack://application:,,,/skin/online_icon_disable.png", UriKind.RelativeOrAbsolute));
                    }
                }
                else if (a.nArticleMode == ArticleMode.AirNewsArticle)
                {
                    // Air-news articles show a single icon regardless of the context-view and
                    // video flags.
                    return new BitmapImage(new Uri("pack://application:,,,/skin/airnews_icon.png", UriKind.RelativeOrAbsolute));
                }
            }
            // Other article modes reach this line, so no icon is shown for them.
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
