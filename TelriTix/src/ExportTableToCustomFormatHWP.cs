/*
 * Builds a report file from a downloaded form template by filling it with today's date and one
 * entry per scrapped article. The constructor collects the articles once into listArticle.
 * SaveArticleListAsCustomHML asks before overwriting, downloads the form list and the user's form
 * (checking it by CRC), then calls SaveToFile. SaveToFile replaces the date tokens in the form
 * text. It then hands each TABLE or P block that contains SM_TITLE to ReplaceTableRow or ReplaceP,
 * which repeat a template row or paragraph for every article in listArticle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Net;
using System.Windows;
using System.Diagnostics;


namespace TelriTix
{
	public class ExportTableToCustomFormatHWP
	{
		/// <summary>
		/// Supplies the scrap data, the user IDs, the server address lookup and the application
		/// data path used by every step.
		/// </summary>
		private MainWindow window = null;
		/// <summary>
		/// Filled only by the constructor; both replace methods produce exactly one row or
		/// paragraph per entry, in this order.
		/// </summary>
		private List<FennevelArticle> listArticle = new List<FennevelArticle>();
		
		public ExportTableToCustomFormatHWP(MainWindow _window)
		{
			window = _window;
			string strOldDate = "";
			string strOldTitle = "";
			string strOldMedia = "";
			foreach (FennevelArticle da in window.scrapData.colOnScrapPageArticle)
			{
				// Hidden articles, and articles whose parent is in SubTitle mode, never reach the
				// output.
				if (da.IsHideInTable == false && da.ParentArticle.nArticleMode != ArticleMode.SubTitle)
				{
					// Compares only with the last article added, so a run of adjacent articles
					// sharing date, title and media collapses to its first one. The same triple
					// appearing again after a different article is added again.
					if (strOldDate != da.date_table || strOldTitle != da.title_table || strOldMedia != da.medianame_table)
					{
						listArticle.Add(da);
						strOldDate = da.date_table;
						strOldTitle = da.title_table;
						strOldMedia = da.medianame_table;
					}
				}
			}

			// 특정 사용자는 주틀이 보도매체코드순 -> 보도매체명순으로 바뀜
			if (window.ui.strID.Equals("sortuser01"))
			{
				// 보도매체명순 오름차순으로 변경
				listArticle.Sort(
					delegate (FennevelArticle da1, FennevelArticle da2) 
					{
						// CompareTo uses the current culture's string ordering, and List.Sort is
						// unstable, so articles with equal media names may change their relative
						// order.
						return da1.medianame_table.CompareTo(da2.medianame_table);
					}
				);
			}
		}

		/**
		 *  @brief  Output만들어진 파일을 지정된 경로에 저장하는 함수.
		 *  @param  filepath 파일이 저장될 전체경로.
		 *  @return true : 성공 false : 실패.
		 */
		public bool SaveArticleListAsCustomHML(string filepath)
		{
			// With no articles there is nothing to fill, so no file is written.
			if (listArticle.Count == 0)
			{
				return false;
			}

			// 출력물폼 파일에 저장할 파일이 이미 있으면 덮어쓰기 여부 확인
			if (File.Exists(filepath) == true)
			{
				// Takes the text after the last backslash, so only the file name appears in the
				// overwrite prompt.
				string strFileName = filepath.Substring(filepath.LastIndexOf('\\') + 1);
				MessageBoxResult result = CustomMessageBox.Show("'" + strFileName + "' 파일이 존재합니다. 덮어 쓰시겠습니까?",
																Default.MESSAGEBOX_HEADER, 
																MessageBoxButton.OKCancel, 
																true
															);
				if (result == MessageBoxResult.Cancel)
				{
					return false;
				}
			}

			// 출력폼 목록파일인 excel_save.txt을 읽어와서 파일 이름을 가져옴 시도
			string serverUrl = "http://" + window.si.GetServerAddress("SM_SERVICE_DB_SERVER") + "/ver/ScrapMaster3/xlsx/excel_save.txt?dummy=" + new Util().MakeGUID();
			string sourceFile = window.li.strApplicationDataPath + System.IO.Path.DirectorySeparatorChar + "excel_save.txt";    // 다운로드한 로컬 파일
			WebClient webClient = new WebClient();
			try
			{
				if (File.Exists(sourceFile))
				{
					File.Delete(sourceFile);
				}
				// The old local copy is deleted first, so if the download fails the File.Exists
				// check below returns false instead of reusing a stale list.
				webClient.DownloadFile(serverUrl, sourceFile);
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.Message);
				string errmsg = "ExportTableToCustomFormatHWP.SaveArticleListAsCustomHML() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";
				Log4NetUtil.LogMessageToFile(LogLevel.Error, errmsg);
				Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
				Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
				Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
				Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);
			}
			if (File.Exists(sourceFile) == false)
			{
				return false;
			}

			// 다운로드한 excel_save.txt와 로크 원본 파일을 비교해서 다운로드 받을 출력폼 파일을 결정하고 다운로드 시도.
			// 형식: 파일명,,코드,버전,CRC,...
			string docname = "";
			string serverfilename = "";
			string formfilepath = window.li.strApplicationDataPath + System.IO.Path.DirectorySeparatorChar;
			// The form is chosen by the first non-empty ID: group, then premium, then the user's
			// own ID. A group ID "g1" gives style_g1.hwp.
			if (window.ui.strGroupID != "")
				docname = window.ui.strGroupID;
			else if (window.ui.strPremiumID != "")
				docname = window.ui.strPremiumID;
			else
				docname = window.ui.strID;

			formfilepath += "style_" + docname + ".hwp";
			serverfilename = "style_" + docname + ".hwp";
			try
			{
				// Each line is comma-separated; token 0 is the file name, possibly prefixed with
				// "xlsx\", and token 4 is the expected CRC. A line with fewer than five tokens
				// throws, which the catch below logs before SaveToFile still runs.
				string[] lines = System.IO.File.ReadAllLines(sourceFile);
				foreach (string line in lines)
				{
					string[] token = line.Split(',');
					string xlsxfilename = token[0];
					string crc = token[4];
					// If no line names this form, no check or download happens and SaveToFile uses
					// whatever local form file exists.
					if (serverfilename == xlsxfilename.Replace(@"xlsx\", ""))
					{
						serverUrl = "http://" + window.si.GetServerAddress("SM_SERVICE_DB_SERVER") + "/ver/ScrapMaster3/xlsx/" + xlsxfilename.Replace(@"xlsx\", "") + "?dummy=" + new Util().MakeGUID();

						// A local form whose CRC matches the list is reused; a mismatched one is
						// deleted so the download below replaces it.
						bool bFormUpToDate = false;
						if (File.Exists(formfilepath))
						{
							// Both CRC strings are upper-cased, so hex digits compare the same in
							// either case.
							if (new Util().GetCRCFromFile(formfilepath).ToUpper() == crc.ToUpper())
								bFormUpToDate = true;
							else
							{
								File.Delete(formfilepath);
							}
						}
						if (bFormUpToDate == false)
						{
							webClient.DownloadFile(serverUrl, formfilepath);
						}
						if (File.Exists(formfilepath) == false)
						{
							return false;
						}
						// Checks the downloaded or kept file a second time, so a corrupted or
						// incomplete download is rejected rather than used as a template.
						if (new Util().GetCRCFromFile(formfilepath).ToUpper() != crc.ToUpper())
						{
							return false;
						}

						// Only the first matching line in the list is used.
						break;
					}
				}
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.Message);
				string errmsg = "ExportTableToCustomFormatHWP.SaveArticleListAsCustomHML() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";
				Log4NetUtil.LogMessageToFile(LogLevel.Error, errmsg);
				Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
				Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
				Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
				Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);
			}
			
			// 출력폼 파일에 날짜 정보와 txt파일 데이터를 무찔러 넣고 저장
			return SaveToFile(filepath, formfilepath);
		}

		/**
		 * @brief 대상 문자열에 지정된 출력폼파일로부터 읽어온 출력폼 문자열로 변경해서 대상 문자열에 출력폼 문자열을 삽입하고 지정된 파일에 대상문자열을 저장.
		 * @param outfilepath 저장될 파일명.
		 * @param formfilepath 읽어올 파일명.
		 * @return true : 성공 false : 실패.
		 */
		private bool SaveToFile(string outfilepath, string formfilepath)
		{
			bool bRet = false;
			try
			{
				// The form is handled as text markup, so every step below is plain string search
				// and replace.
				string strInputStyleFileData = System.IO.File.ReadAllText(formfilepath);
				//  Custom hwp 양식에 있는 treml 날짜 변경
				strInputStyleFileData = strInputStyleFileData.Replace("SM_DATE2", DateTime.Today.ToString("yyyy년 MM월 dd일 (ddd)", new System.Globalization.CultureInfo("ko-KR")));
				strInputStyleFileData = strInputStyleFileData.Replace("SM_DATE3", DateTime.Today.ToString("MM.dd"));
				strInputStyleFileData = strInputStyleFileData.Replace("SM_DATE4", DateTime.Today.ToString("yyyy. MM. dd[ddd]", new System.Globalization.CultureInfo("ko-KR")));
				strInputStyleFileData = strInputStyleFileData.Replace("SM_DATE5", DateTime.Today.ToString("yyyy. M. d(ddd)", new System.Globalization.CultureInfo("ko-KR")));
				strInputStyleFileData = strInputStyleFileData.Replace("SM_DATE6", DateTime.Today.ToString("yyyy. MM. dd(ddd)", new System.Globalization.CultureInfo("ja-JP")));
				strInputStyleFileData = strInputStyleFileData.Replace("SM_DATE7", DateTime.Today.ToString("yyyy-MM-dd(ddd)", new System.Globalization.CultureInfo("ko-KR")));
				strInputStyleFileData = strInputStyleFileData.Replace("SM_DATE8", DateTime.Today.ToString("yyyy년 M월 d일(ddd)", new System.Globalization.CultureInfo("ko-KR")));
				strInputStyleFileData = strInputStyleFileData.Replace("SM_DATE9", DateTime.Today.ToString("yy. M. d. ddd", new System.Globalization.CultureInfo("ko-KR")));
				// These tokens appear in the markup with their angle brackets entity-escaped, so
				// the whole escaped sequence is matched and removed.
				strInputStyleFileData = strInputStyleFileData.Replace("&lt;SM_YYYY&gt;", DateTime.Today.ToString("yyyy"));
				strInputStyleFileData = strInputStyleFileData.Replace("&lt;SM_YY&gt;", DateTime.Today.ToString("yy"));
				strInputStyleFileData = strInputStyleFileData.Replace("&lt;SM_MM&gt;", DateTime.Today.ToString("MM"));
				strInputStyleFileData = strInputStyleFileData.Replace("&lt;SM_M&gt;", DateTime.Today.Month.ToString());
				strInputStyleFileData = strInputStyleFileData.Replace("&lt;SM_DD&gt;", DateTime.Today.ToString("dd"));
				strInputStyleFileData = strInputStyleFileData.Replace("&lt;SM_D&gt;", DateTime.Today.Day.ToString());
				strInputStyleFileData = strInputStyleFileData.Replace("&lt;SM_WK&gt;", DateTime.Today.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
				strInputStyleFileData = strInputStyleFileData.Replace("&lt;SM_WH&gt;", DateTime.Today.ToString("ddd", new System.Globalization.CultureInfo("ja-JP")));
				strInputStyleFileData = strInputStyleFileData.Replace("&lt;SM_WE&gt;", DateTime.Today.ToString("ddd", new System.Globalization.CultureInfo("en-US")));
				// end is the resume point: each search starts one character after it, so -1 makes
				// the first search start at index 0.
				int start = -1;
				int end = -1;

				// Replace table
				while (true)
				{
					start = strInputStyleFileData.IndexOf("<TABLE ", end + 1);
					if (start < 0)
					{
						break;
					}

					// The span runs from the opening tag to the first closing tag found after it.
					end = strInputStyleFileData.IndexOf("</TABLE>", start);
					if (end < 0)
					{
						break;
					}

					string target = strInputStyleFileData.Substring(start, end - start + "</TABLE>".Length);
					if (target.IndexOf("SM_TITLE") != -1)
					{
						// After the expanded table is spliced in, end is moved past the new text
						// so the next search cannot match inside the inserted rows.
						strInputStyleFileData = strInputStyleFileData.Remove(start, target.Length);
						target = ReplaceTableRow(target);
						strInputStyleFileData = strInputStyleFileData.Insert(start, target);
						end = start + target.Length;
					}
				}

				// Replace <P>
				start = -1;
				end = -1;
				while (true)
				{
					// Runs after the table pass, so paragraphs inside expanded rows already hold
					// article values and no longer match SM_TITLE.
					start = strInputStyleFileData.IndexOf("<P ", end + 1);
					if (start < 0)
					{
						break;
					}

					end = strInputStyleFileData.IndexOf("</P>", start);
					if (end < 0)
					{
						break;
					}

					string target = strInputStyleFileData.Substring(start, end - start + "</P>".Length);
					if (target.IndexOf("SM_TITLE") != -1)
					{
						strInputStyleFileData = strInputStyleFileData.Remove(start, target.Length);
						target = ReplaceP(target);
						strInputStyleFileData = strInputStyleFileData.Insert(start, target);
						end = start + target.Length;
					}
				}

				// Any exception before this point skips the write and makes the method return
				// false.
				System.IO.File.WriteAllText(outfilepath, strInputStyleFileData);
				bRet = true;
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.Message);
				string errmsg = "ExportTableToCustomFormatHWP.SaveToFile() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";
				Log4NetUtil.LogMessageToFile(LogLevel.Error, errmsg);
				Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
				Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
				Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
				Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);
			}
			return bRet;
		}

		/**
		 * @brief <TABLE> 태그 내부의 SM_TITLE 문자열이 포함된 부분을 실제 기사데이터로 변경하는 함수.
		 * @param tablestring 표 부분 문자열
		 * @return 기사데이터에 맞게 바꾼 문자열.
		 */
		private string ReplaceTableRow(string tablestring)
		{
			// Works on a copy of one TABLE span and returns it with the template row replaced by
			// one row per article. Without a row containing SM_TITLE, the span is returned
			// unchanged.
			string strOutString = tablestring;
			int iRowTagStart = -1;
			int iRowTagEnd = -1;
			string forStyle = "";
			string rowAddrStyle = "";
			while (true)
			{
				///<Row> ~ </Row> 찾음
				iRowTagStart = strOutString.IndexOf("<ROW>", iRowTagEnd + 1);
				if (iRowTagStart == -1)
				{
					break;
				}
				// if exist, need replace.
				iRowTagEnd = strOutString.IndexOf("</ROW>", iRowTagStart);
				if (iRowTagEnd == -1)
				{
					break;
				}
				// The row runs to the first closing ROW tag after the opening tag; a row without
				// SM_TITLE is skipped and the search resumes after it.
				string eachRow = strOutString.Substring(iRowTagStart, iRowTagEnd - iRowTagStart + "</ROW>".Length);
				if (eachRow.IndexOf("SM_TITLE") > -1)
				{
					// iRowTagStart still points where this template row began, which becomes the
					// insertion point once the row is removed.
					forStyle = eachRow;
					// remove forstyle.
					strOutString = strOutString.Replace(eachRow, "");

					int iRowAddrStart = -1;
					// Keeps the whole attribute text, such as RowAddr="2", so each copy can swap
					// in its own address. The 9 skipped characters are the length of RowAddr=".
					if ((iRowAddrStart = forStyle.IndexOf("RowAddr=\"")) >= 0)
					{
						int iRowAddrEnd = forStyle.IndexOf("\"", iRowAddrStart + 9);
						rowAddrStyle = forStyle.Substring(iRowAddrStart, iRowAddrEnd - iRowAddrStart + 1);
					}
					break;
				}
			}

			if (forStyle != "")
			{
				// Used when the table has no RowCount, so the first article's RowAddr is 1.
				int increaseRowCount = 1; // 정확하지 않은 폼양식 대응.

				// row count를 얻어옴
				int iIndex = -1;
				if ((iIndex = strOutString.IndexOf("RowCount=\"")) >= 0)
				{
					int iRowEnd = strOutString.IndexOf("\"", iIndex + "RowCount=\"".Length);
					// The template row has been removed, so one is subtracted. For RowCount="3"
					// and 5 articles, increaseRowCount becomes 2 and the new value is
					// RowCount="7".
					increaseRowCount = int.Parse(strOutString.Substring(iIndex + "RowCount=\"".Length, iRowEnd - iIndex - "RowCount=\"".Length));
					increaseRowCount--;
					string newRowCount = "RowCount=\"" + (listArticle.Count + increaseRowCount).ToString() + "\"";

					strOutString = strOutString.Remove(iIndex, iRowEnd - iIndex + 1);
					strOutString = strOutString.Insert(iIndex, newRowCount);
					// RowCount lies before the rows in the text, so the insertion point shifts by
					// the change in length: "3" to "12" moves it one character right.
					iRowTagStart += (newRowCount.Length - (iRowEnd - iIndex + 1));
				}
				XmlUtil util = new XmlUtil();
				int order = 0;
				foreach (FennevelArticle da in listArticle)
				{
					try
					{
						string replacestyle = forStyle;

						// Every text value is XML-escaped before insertion so it cannot break the
						// markup.
						replacestyle = replacestyle.Replace("SM_TITLE", util.XMLCharacterEscape(da.title_table));
						replacestyle = replacestyle.Replace("SM_PAGE2", util.XMLCharacterEscape(da.ParentScrapPage.index));
						replacestyle = replacestyle.Replace("SM_CATEGORY", util.XMLCharacterEscape(da.category_table));
						replacestyle = replacestyle.Replace("SM_USERMEDIACATEGORY", util.XMLCharacterEscape(da.UserMediaCategory));
						// The longer numbered tokens must be replaced before the shorter ones they
						// start with. SM_PAGE2 is handled before SM_PAGE, and the SM_DATE variants
						// were already replaced in SaveToFile.
						replacestyle = replacestyle.Replace("SM_DATE", util.XMLCharacterEscape(da.date_table));
						replacestyle = replacestyle.Replace("SM_REALSIZE", util.XMLCharacterEscape(da.ParentArticle.PaperArticleSizeString));
						replacestyle = replacestyle.Replace("SM_REPORTER", util.XMLCharacterEscape(da.reporter_table));
						replacestyle = replacestyle.Replace("SM_INDEX", (order + 1).ToString());

						string sapages = util.XMLCharacterEscape(da.pagename_table);
						string spages = util.XMLCharacterEscape(da.pagename_table);
						// Drops the page suffix "면". If the result starts with "0", the first
						// character is cut off and the rest is parsed: "071면" gives "71", and "00"
						// gives "". Values not starting with "0" are kept as they are.
						if (sapages != "")
						{
							sapages = sapages.Replace("면", "");
							// 10X -> 071
							if (sapages.Substring(0,1) == "0")
							{
								sapages = sapages.Remove(0, 1);
								sapages = int.Parse(sapages).ToString(); // 071 -> 71
								// 00.. -> 0
								if(sapages == "0")
								{
									sapages = "";
								}
							}
						}

						// Drops one leading non-digit, then parses as a number: "T11" gives "11"
						// and "011" gives "11". A result of zero becomes empty. Text that is still
						// not numeric throws, and the article is skipped.
						if (spages != "")
						{
							spages = spages.Replace("면", "");
							if (spages.Length > 0 && !char.IsDigit(spages[0]))
								spages = spages.Remove(0, 1); // T11 -> 11
							spages = int.Parse(spages).ToString(); // 11 -> 11
													// 00.. -> 0
													if(spages == "0")
							{
								spages = "";
							}
						}
						// SM_PAGE_SA, then SM_PAGE_S, then SM_PAGE must stay in this order;
						// replacing SM_PAGE first would also consume the prefix of the longer
						// tokens.
						replacestyle = replacestyle.Replace("SM_PAGE_SA", sapages);
						replacestyle = replacestyle.Replace("SM_PAGE_S", spages);
						replacestyle = replacestyle.Replace("SM_PAGE", util.XMLCharacterEscape(da.pagename_table));
						string strMedia = util.XMLCharacterEscape(da.medianame_table);
						// Maps a fixed set of full media names to short forms for SM_MEDIA_S; any
						// other name is used unchanged. SM_MEDIA_S is replaced before SM_MEDIA for
						// the same prefix reason.
						switch(strMedia)
						{
							case "조선일보": strMedia = "조선"; break;
							case "중앙일보": strMedia = "중앙"; break;
							case "동아일보": strMedia = "동아"; break;
							case "한겨레신문": strMedia = "한겨레"; break;
							case "경향신문": strMedia = "경향"; break;
							case "한국일보": strMedia = "한국"; break;
							case "서울신문": strMedia = "서울"; break;
							case "국민일보": strMedia = "국민"; break;
							case "세계일보": strMedia = "세계"; break;
							case "매일경제": strMedia = "매경"; break;
							case "한국경제": strMedia = "한경"; break;
							case "서울경제": strMedia = "서경"; break;
							case "아시아투데이": strMedia = "아투"; break;
							case "머니투데이": strMedia = "머니"; break;
							case "파이낸셜뉴스": strMedia = "파이"; break;
							case "전자신문": strMedia = "전자"; break;
							case "디지털타임스": strMedia = "디타"; break;
							case "내일신문": strMedia = "내일"; break;
							case "문화일보": strMedia = "문화"; break;
							case "헤럴드경제": strMedia = "헤경"; break;
							case "아시아경제": strMedia = "아경"; break;
						}
						replacestyle = replacestyle.Replace("SM_MEDIA_S", strMedia);
						replacestyle = replacestyle.Replace("SM_MEDIA", util.XMLCharacterEscape(da.medianame_table));

						// Addresses continue from increaseRowCount: with RowCount="3", the first
						// article gets RowAddr="2", the second RowAddr="3", and so on.
						string contentRowStyle = "RowAddr=\"" + (order + increaseRowCount).ToString() + "\"";
						replacestyle = replacestyle.Replace(rowAddrStyle, contentRowStyle);

						// Inserting at iRowTagStart and advancing past the new text keeps the
						// articles in list order within the table.
						strOutString = strOutString.Insert(iRowTagStart, replacestyle);
						iRowTagStart += replacestyle.Length;
						order++;
					}
					catch (Exception ex)
					{
						System.Diagnostics.Trace.WriteLine(ex.Message);
						// A failing article is left out and order is not advanced, so later rows
						// keep consecutive addresses.
						continue;
					}

				}
				// If any article was skipped, RowCount is rewritten with the number of rows
				// actually inserted: 4 of 5 inserted with increaseRowCount 2 gives RowCount="6".
				if (iIndex >= 0 && order != listArticle.Count)
				{
					int iCountEnd = strOutString.IndexOf("\"", iIndex + "RowCount=\"".Length);
					strOutString = strOutString.Remove(iIndex, iCountEnd - iIndex + 1);
					strOutString = strOutString.Insert(iIndex, "RowCount=\"" + (order + increaseRowCount).ToString() + "\"");
				}
			}
			return strOutString;
		}

		/**
			* @brief <P> 태그 내부의 SM_TITLE 문자열이 포함된 부분을 실제 기사데이터로 변경하는 함수.
			* @param pstring 문단 부분 문자열
			* @return 기사데이터에 맞게 바꾼 문자열.
			*/
		private string ReplaceP(string pstring)
		{
			// Returns one copy of the paragraph per article, concatenated; the caller replaces the
			// original paragraph with the whole result.
			string strOutString = "";
			XmlUtil util = new XmlUtil();

			int order = 1;
			foreach (FennevelArticle da in listArticle)
			{
				try
				{
					// Applies the same token rules as the table rows, except that there is no
					// RowAddr and no row count to maintain.
					string replacestyle = pstring;
					replacestyle = replacestyle.Replace("SM_TITLE", util.XMLCharacterEscape(da.title_table));
					replacestyle = replacestyle.Replace("SM_PAGE2", util.XMLCharacterEscape(da.ParentScrapPage.index));
					replacestyle = replacestyle.Replace("SM_CATEGORY", util.XMLCharacterEscape(da.category_table));
					replacestyle = replacestyle.Replace("SM_USERMEDIACATEGORY", util.XMLCharacterEscape(da.UserMediaCategory));
					replacestyle = replacestyle.Replace("SM_DATE", util.XMLCharacterEscape(da.date_table));
					replacestyle = replacestyle.Replace("SM_REALSIZE", util.XMLCharacterEscape(da.ParentArticle.PaperArticleSizeString));
					replacestyle = replacestyle.Replace("SM_REPORTER", util.XMLCharacterEscape(da.reporter_table));
					replacestyle = replacestyle.Replace("SM_INDEX", order.ToString());

					string sapages = util.XMLCharacterEscape(da.pagename_table);
					string spages = util.XMLCharacterEscape(da.pagename_table);
					if (sapages != "")
					{
						sapages = sapages.Replace("면", "");
						// 10X -> 071
						if (sapages.Substring(0, 1) == "0")
						{
							sapages = sapages.Remove(0, 1);
							sapages = int.Parse(sapages).ToString(); // 071 -> 71
														// 00.. -> 0
														if(sapages == "0")
							{
								sapages = "";
							}
						}
					}

					if (spages != "")
					{
						spages = spages.Replace("면", "");
						if (spages.Length > 0 && !char.IsDigit(spages[0]))
							spages = spages.Remove(0, 1); // T11 -> 11
						spages = int.Parse(spages).ToString(); // 11 -> 11
												// 00.. -> 0
												if(spages == "0")
						{
							spages = "";
						}
					}
					// The same order applies here: the longer page and media tokens are replaced
					// before SM_PAGE and SM_MEDIA.
					replacestyle = replacestyle.Replace("SM_PAGE_SA", sapages);
					replacestyle = replacestyle.Replace("SM_PAGE_S", spages);
					replacestyle = replacestyle.Replace("SM_PAGE", util.XMLCharacterEscape(da.pagename_table));
					string strMedia = util.XMLCharacterEscape(da.medianame_table);
					switch (strMedia)
					{
						case "조선일보": strMedia = "조선"; break;
						case "중앙일보": strMedia = "중앙"; break;
						case "동아일보": strMedia = "동아"; break;
						case "한겨레신문": strMedia = "한겨레"; break;
						case "경향신문": strMedia = "경향"; break;
						case "한국일보": strMedia = "한국"; break;
						case "서울신문": strMedia = "서울"; break;
						case "국민일보": strMedia = "국민"; break;
						case "세계일보": strMedia = "세계"; break;
						case "매일경제": strMedia = "매경"; break;
						case "한국경제": strMedia = "한경"; break;
						case "서울경제": strMedia = "서경"; break;
						case "아시아투데이": strMedia = "아투"; break;
						case "머니투데이": strMedia = "머니"; break;
						case "파이낸셜뉴스": strMedia = "파이"; break;
						case "전자신문": strMedia = "전자"; break;
						case "디지털타임스": strMedia = "디타"; break;
						case "내일신문": strMedia = "내일"; break;
						case "문화일보": strMedia = "문화"; break;
						case "헤럴드경제": strMedia = "헤경"; break;
						case "아시아경제": strMedia = "아경"; break;
					}
					replacestyle = replacestyle.Replace("SM_MEDIA_S", strMedia);
					replacestyle = replacestyle.Replace("SM_MEDIA", util.XMLCharacterEscape(da.medianame_table));
					strOutString += replacestyle;
				}
				catch(Exception ex)
				{
					// An article that throws, such as one with a non-numeric page, adds no
					// paragraph; the other articles are still emitted.
					System.Diagnostics.Trace.WriteLine(ex.Message);
					continue;
				}
			}
			return strOutString;
		}
	}		
}
