/*
 * Chooses a pack-URI bitmap icon for an article in the search results list. Paper articles get a
 * normal or disabled paper icon depending on ShowPaperSearchArticleContextViewEnable. Online
 * articles get naver, daum, video or plain icons, or their "_disable" variants when the online
 * context view is off. Air-news articles get their own icon. Unlike the scrap converter, naver is
 * also recognised by a link containing "naver.com", and cropped-paper and user-made articles get
 * null here.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Globalization;

namespace TelriTix
{
    /// <summary>
    /// 검색메뉴에서 기사의 종류에 따라서 아이콘을 표시하는 다중값 컨버터
    /// </summary>
    public class SearchArticleIconMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Only values[0] is used; null or a non-Article value returns null.
            if (values[0] is Article)
            {
                Article a = (Article)values[0];

                // Only PaperArticle is handled here, so CropPaperArticle falls through to null in
                // this converter.
                if (a.nArticleMode == ArticleMode.PaperArticle)
                {
                    if (a.ShowPaperSearchArticleContextViewEnable)
                        return new BitmapImage(new Uri("pack://application:,,,/skin/paper_icon.png", UriKind.RelativeOrAbsolute));
                    else
                        return new BitmapImage(new Uri("pack://application:,,,/skin/paper_icon_disable.png", UriKind.RelativeOrAbsolute));
                }
                else if (a.nArticleMode == ArticleMode.OnlineArticle)
                {
                    if (a.ShowOnlineSearchArticleContextViewEnable)
                    {
                        // An article counts as naver if the name is "naver" or the link contains
                        // "naver.com". When the name is not "naver", OnlineRefLink must be
                        // non-null for IndexOf to run. Because this test comes first, an article
                        // named "daum" whose link contains "naver.com" gets the naver icon.
                        if (a.OnlineRefName == "naver" || a.OnlineRefLink.IndexOf("naver.com") != -1)
                        {
                            // If a naver article has an empty link or the setting is off, nothing
                            // is returned here and control continues to the daum and generic
                            // checks below.
                            if (a.OnlineRefLink != "" && a.window.setting.NaverMediaEnable)
                            {
                                if (a.bIsExistVideoClipOnNews)
                                {
                                    return new BitmapImage(new Uri("pack://application:,,,/skin/online_air_video_icon_naver.png", UriKind.RelativeOrAbsolute));
                                }
                                else
                                {
                                    BitmapImage b = new BitmapImage(new Uri("pack://application:,,,/skin/online_naver_icon.png", UriKind.RelativeOrAbsolute));
                                    return b;
                                }
                            }
                        }
                        // Daum is recognised by exact name only, and it is gated by the same
                        // NaverMediaEnable setting as naver.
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
                        // When no portal icon was chosen, the video flag picks the generic video
                        // icon or the plain online icon.
                        if (a.bIsExistVideoClipOnNews)    // 동영상기사
                        {
                            return new BitmapImage(new Uri("pack://application:,,,/skin/online_air_video_icon.png", UriKind.RelativeOrAbsolute));
                        }
                        else  // 인터넷 기사
                        {
                            return new BitmapImage(new Uri("pack://application:,,,/skin/online_icon.png", UriKind.RelativeOrAbsolute));
                        }
                        
                    }
                    else
                    {
                        // The disabled path repeats the enabled logic, including the "naver.com"
                        // link match, but returns the greyed icon files.
                        if (a.OnlineRefName == "naver" || a.OnlineRefLink.IndexOf("naver.com") != -1)
                        {
                            if (a.OnlineRefLink != "" && a.window.setting.NaverMediaEnable)
                            {
                                if (a.bIsExistVideoClipOnNews)
                                    return new BitmapImage(new Uri("pack://application:,,,/skin/online_air_video_icon_disable_naver.png", UriKind.RelativeOrAbsolute));
                                else
                                    return new BitmapImage(new Uri("pack://application:,,,/skin/online_naver_icon_disable.png", UriKind.RelativeOrAbsolute));
                            }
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
                    // Air-news articles use one icon regardless of the other flags.
                    return new BitmapImage(new Uri("pack://application:,,,/skin/airnews_icon.png", UriKind.RelativeOrAbsolute));
                }
            }
            // All other modes, including cropped-paper and user-made articles, show no icon.
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
