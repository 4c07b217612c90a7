/*
 * Handles the main window's settings and help buttons. The settings handler opens a modal
 * configuration dialog. When it is accepted, the handler can run an external cleaner and end the
 * process, reset all settings and restart through an updater, or just upload the settings to the
 * server. It then reads the dialog's change flags and, usually after a Yes/No prompt, copies the
 * new header, info-display, font and image-ratio values from the shared `setting` object onto the
 * articles already held in `scrapData`. The help handler opens a modal inquiry window and confirms
 * when the inquiry is sent.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using TelriTix;
using Spire.License;

namespace TelriTix
{
    public partial class MainWindow: Window, INotifyPropertyChanged
    {
        private void configButton_Click(object sender, RoutedEventArgs e)
        {
            // Every exception raised anywhere in the handler, including by the dialog or the
            // article updates, ends here and is only written to trace output. The nested try
            // blocks below catch their own failures, so a failed step does not stop the steps
            // after it.
            try
            {
                //전역설정 창 등장
                ConfigWindow mw = new ConfigWindow(this);
                // Setting the owner ties the modal dialog to the main window. The flags read below
                // are properties of this dialog instance, so they stay readable after ShowDialog
                // returns.
                mw.Owner = this;
                //종료 버튼 클릭시 일 경우에만 임시파일 삭제, 설정 초기화, 서버 업로드를 수행함
                if (mw.ShowDialog() == true)
                {
                    //임시저장파일까지 삭제한 프로그램 종료
                    if (mw.AllCleanTempFile == true)
                    {
                        //오류로그인지 전체 삭제인지 플래그 변수 0 -> 전체 삭제, 다른 숫자->오류로그
                        try
                        {
                            int nDelTerm = 0;//웹 삭제
                            int nLogDelTerm = 30; // 기본 30일
                            // The cleaner gets one argument of three fields joined by '|': the
                            // age limit in days for files, the age limit in days for log files,
                            // and the user id. With 0 and 30 the argument is "0|30|" followed by
                            // the id.
                            Process.Start("SM5Cleaner.exe", nDelTerm.ToString() + "|" + nLogDelTerm.ToString() + "|" + ui.strID);
                        }
                        catch (Exception exp)
                        {
                            // A failure to start the cleaner is only traced, and the shutdown
                            // steps below still run.
                            Trace.WriteLine(exp.Message);
                        }
                        // These log lines are written whether or not the cleaner process started.
                        Log4NetUtil.LogMessageToFile(LogLevel.Info, "모든 임시 저장파일 삭제");
                        Log4NetUtil.LogMessageToFile(LogLevel.Info, "TelriTix 프로그램 종료");
                        Log4NetUtil.LogMessageToFile(LogLevel.Info, "----------------------------------------------------------");

                        try
                        {
                            // The flag is saved before Kill because Kill ends the process at once,
                            // and nothing after it runs. If Save or Kill throws, control falls
                            // through to the reset check and the upload below.
                            TelriTix.Properties.Settings.Default.IsPerfectCompleteClose = true;
                            TelriTix.Properties.Settings.Default.Save();
                            //모든 프로세스 강종
                            Process.GetCurrentProcess().Kill();
                        }
                        catch (Exception exp)
                        {
                            Trace.WriteLine(exp.Message);
                        }
                    }

                    //모든 설정 초기화
                    if (mw.ResetAllSetting == true)
                    {
                        // Settings are reset before the upload so that the server receives the
                        // reset values, not the previous ones.
                        setting.ResetAllSettingData();
                        // The busy text is set to the upload message and afterwards put back to
                        // the general wait message, so later uses of the indicator show the
                        // default text.
                        busyMainLayerWait.IsBusy = true;
                        busyMainLayerWait.BusyContent = "설정을 서버에 전송중입니다...";
                        //서버에 최종 설정정보 전송
                        UploadSettingToServer();
                        busyMainLayerWait.IsBusy = false;
                        busyMainLayerWait.BusyContent = "잠시만 기다려주세요...";

                        Log4NetUtil.LogMessageToFile(LogLevel.Info, "모든 설정 초기화");
                        Log4NetUtil.LogMessageToFile(LogLevel.Info, "TelriTix 프로그램 종료 (재실행)");
                        Log4NetUtil.LogMessageToFile(LogLevel.Info, "----------------------------------------------------------");

                        try
                        {
                            // The order is: save the flag, launch the updater executable from the
                            // directory of the running program, then kill this process. If any
                            // step throws, the handler goes on to the second upload below.
                            TelriTix.Properties.Settings.Default.IsPerfectCompleteClose = true;
                            TelriTix.Properties.Settings.Default.Save();
                            //프로그램 재시작
                            Process.Start(new ProcessStartInfo(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\SM5UpdateProgram.exe") { WindowStyle = ProcessWindowStyle.Normal });
                            //모든 프로세스 강종
                            Process.GetCurrentProcess().Kill();
                        }
                        catch (Exception exp)
                        {
                            Trace.WriteLine(exp.Message);
                        }
                    }

                    //서버에 최종 설정정보 전송
                    busyMainLayerWait.IsBusy = true;
                    // This upload runs for every accepted dialog that did not end the process.
                    // That includes the reset path if its restart step failed, in which case the
                    // settings are uploaded a second time.
                    busyMainLayerWait.BusyContent = "설정을 서버에 전송중입니다...";
                    UploadSettingToServer();
                    busyMainLayerWait.IsBusy = false;
                    busyMainLayerWait.BusyContent = "잠시만 기다려주세요...";
                }

                //이미 스크랩되어진 기사의 헤더를 선택적으로 바꾸어준다.
                if (mw.bIsArticleInfoSetChanged == true)
                {
                    // The count check skips the prompt when neither the page collection nor the
                    // canvas collection holds any articles.
                    if (scrapData.colOnScrapPageArticle.Count > 0 || scrapData.colOnScrapCanvasArticle.Count > 0)
                    {

                        //기사스크랩 설정을 바꾸었을 경우 이전에 스크랩 했던것에대해 "모두 적용하시겠습니까" 사용자에게 물어봄
                        if (CustomMessageBox.Show("기사 헤더 설정이 변경되었습니다. 현재 스크랩된 기사에 모두 적용하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, true) == MessageBoxResult.Yes)
                        {
                            // Both page and canvas articles get the new header mode.
                            foreach (FennevelArticle pscrap in scrapData.colOnScrapPageArticle)
                            {
                                // Only the header mode field is assigned here; no
                                // OnPropertyChanged call follows in this block.
                                pscrap.nSetHeaderMode = setting.nSetConfigHeaderMode;
                            }
                            foreach (FennevelArticle cscrap in scrapData.colOnScrapCanvasArticle)
                            {
                                cscrap.nSetHeaderMode = setting.nSetConfigHeaderMode;
                            }
                        }
                    }
                }

                //기사스크랩정보(날짜, 페이지, 카테고리)를 표시할 것인가 안할 것인가, 기사스크랩 정보를 표시할 경우, 위치는 어떻게 표시할까의 옵션 정보 구현.
                if (mw.bIsArticleInfoOptionChanged == true)
                {
                    if (scrapData.colOnScrapPageArticle.Count > 0 || scrapData.colOnScrapCanvasArticle.Count > 0)
                    {
                        //옵션을 바꾸고 "모두 적용하시겠습니까?" 질문에 예 버튼을 눌렀을 때 실제 적용
                        if (CustomMessageBox.Show("기사 헤더 설정이 변경되었습니다. 현재 스크랩된 기사에 모두 적용하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, true) == MessageBoxResult.Yes)
                        {
                            // The page and canvas collections are updated by two loops with the
                            // same body. A change to one loop likely needs the same change in the
                            // other.
                            foreach (FennevelArticle pscrap in scrapData.colOnScrapPageArticle)
                            {
                                foreach (ArticleData adata in pscrap.colArticleData)
                                {
                                    if (adata is ArticleInfoData)
                                    {
                                        ((ArticleInfoData)adata).nShowArticleInfoDate = setting.nShowArticleInfoDate;
                                        ((ArticleInfoData)adata).nShowArticleInfoPage = setting.nShowArticleInfoPage;
                                        ((ArticleInfoData)adata).nShowArticleInfoCategory = setting.nShowArticleInfoCategory;
                                        ((ArticleInfoData)adata).nShowArticleInfoSize = setting.nShowArticleInfoSize;
                                        // This runs once for each info item in the article. An
                                        // article holding two info items has its header mode
                                        // refreshed twice; one holding none is not refreshed at
                                        // all.
                                        pscrap.SetFennevelArticleHeaderMode(true);
                                    }

                                }

                                // The change notification is raised once per article, after all
                                // its items are updated, even when the article contains no info
                                // item.
                                pscrap.OnPropertyChanged("ArticleDataChanged");
                            }

                            foreach (FennevelArticle cscrap in scrapData.colOnScrapCanvasArticle)
                            {
                                foreach (ArticleData adata in cscrap.colArticleData)
                                {
                                    if (adata is ArticleInfoData)
                                    {
                                        ((ArticleInfoData)adata).nShowArticleInfoDate = setting.nShowArticleInfoDate;
                                        ((ArticleInfoData)adata).nShowArticleInfoPage = setting.nShowArticleInfoPage;
                                        ((ArticleInfoData)adata).nShowArticleInfoCategory = setting.nShowArticleInfoCategory;
                                        ((ArticleInfoData)adata).nShowArticleInfoSize = setting.nShowArticleInfoSize;
                                        cscrap.SetFennevelArticleHeaderMode(true);
                                    }

                                }
                                cscrap.OnPropertyChanged("ArticleDataChanged");
                            }
                        }
                    }
                }
                //기사 크기 형식이 변경되었으면 기 스크랩기사의 insize 문자열에 빈칸을 줌.
                if (mw.bIsSizeFormatChanged == true)
                {
                    // Unlike the other blocks, this one uses colScrapArticle, with no count check
                    // and no prompt. Blanking the string drops each article's stored size text
                    // when the size format changes.
                    foreach (Article article in scrapData.colScrapArticle)
                    {
                        article.PaperArticleSizeString = "";
                    }                    
                }
                

                //기사 스크랩정보(날짜, 페이지, 카테고리)의 폰트정보가 변경되었을 경우, 그 폰트 함께 변경사항을 적용시킨다.
                //혹은 이미지 정보의 이미지 크기 정보가 변경되었을 경우, 이미지 크기도 바꿔준다.
                if (mw.IsChangedArticleInfoFont == true)
                {
                    if (scrapData.colOnScrapPageArticle.Count > 0 || scrapData.colOnScrapCanvasArticle.Count > 0)
                    {
                        //옵션을 바꾸고 "모두 적용하시겠습니까?" 질문에 예 버튼을 눌렀을 때 실제 적용
                        if (CustomMessageBox.Show("기사 헤더 설정이 변경되었습니다. 현재 스크랩된 기사에 모두 적용하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, true) == MessageBoxResult.Yes)
                        {
                            foreach (FennevelArticle pscrap in scrapData.colOnScrapPageArticle)
                            {
                                foreach (ArticleData adata in pscrap.colArticleData)
                                {
                                    if(adata is ArticleInfoData)
                                    {
                                        ((ArticleInfoData)adata).dShowArticleInfoFontSize = setting.dShowArticleInfoFontSize;
                                        ((ArticleInfoData)adata).bShowArticleInfoFontBold = setting.bShowArticleInfoFontBold;
                                        ((ArticleInfoData)adata).strShowArticleInfoFontName = setting.strShowArticleInfoFontName;
                                    }

                                    // This is a separate if, not an else-if, so an item that
                                    // passes both type checks gets both sets of values.
                                    if(adata is ArticleLogoData)
                                    {
                                        ((ArticleLogoData)adata).dImageHeightRatio = setting.dImageHeightRatio;
                                    }                                        
                                }
                                pscrap.OnPropertyChanged("ArticleDataChanged");
                            }

                            foreach (FennevelArticle cscrap in scrapData.colOnScrapCanvasArticle)
                            {
                                foreach (ArticleData adata in cscrap.colArticleData)
                                {
                                    if (adata is ArticleInfoData)
                                    {
                                        ((ArticleInfoData)adata).dShowArticleInfoFontSize = setting.dShowArticleInfoFontSize;
                                        ((ArticleInfoData)adata).bShowArticleInfoFontBold = setting.bShowArticleInfoFontBold;
                                        ((ArticleInfoData)adata).strShowArticleInfoFontName = setting.strShowArticleInfoFontName;
                                    }

                                    // Canvas articles get the same logo height ratio as page
                                    // articles, taken from the same setting value.
                                    if (adata is ArticleLogoData)
                                    {
                                        ((ArticleLogoData)adata).dImageHeightRatio = setting.dImageHeightRatio;
                                    }
                                }

                                // The notification follows the item loop, so each canvas article
                                // is signalled once with all its new font and ratio values in
                                // place.
                                cscrap.OnPropertyChanged("ArticleDataChanged");
                            }
                        }
                    }
                }

                mw = null;
            }
            catch (Exception ex)
            {
                // The user gets no message on failure; only the exception text goes to trace
                // output.
                Trace.WriteLine(ex.Message);
            }
        }


        //차파링크 클릭
        private void linkChopanButton_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.product-site.example/product/firstedition.html");
        }

        //문의 클릭
        private void btnHelpMail_Click(object sender, RoutedEventArgs e)
        {
            // help창 등장
            HelpMailSendWindow mw = new HelpMailSendWindow(this);
            // The inquiry window is made topmost and centred on this window before it is shown
            // modally.
            mw.Topmost = true;
            mw.Owner = this;
            mw.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // The confirmation box appears only when the dialog returns true; false or null closes
            // it silently.
            if (mw.ShowDialog() == true)
            {
                CustomMessageBox.Show("문의 전송 완료", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Information, true);
            }

        }
    }
}
