/*
 * Builds a Word document through Office COM automation from an in-memory page model, then saves it
 * as a Word file, PDF or ODT. Callers fill m_vtPages with CWordPage objects through AddPicture,
 * AddText and AddTable, and fill each returned table with AddRow and AddCell or AddImage. The
 * first nCoverPagesCount pages are cover pages, the next nTablePagesCount are table pages, and the
 * rest are free overlay pages. WordSaveAS renders all three groups, while SaveOnlyWordTable
 * renders only the table pages; both place tables, text boxes and pictures at page-relative
 * positions, link title cells, save, close and quit Word. match_neighbor turns WPF thicknesses
 * into Word border lists, read by index 0 left, 1 top, 2 right and 3 bottom, and GetTable and
 * GetRow emit the same tables as a markup string.
 */
using DevExpress.Xpf.RichEdit;
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using Application = Microsoft.Office.Interop.Word.Application;

namespace TelriTix.FileGenerator
{
	/// <summary>
	/// The export methods read m_vtPages, nCoverPagesCount, nTablePagesCount, nPageSizeType and
	/// tkTableMargin exactly as they stand when called, so the page model, the group counts and the
	/// margins must all be filled in before either export runs.
	/// </summary>
	public class WordGenerator
	{
		
		//단일 Table 출력용
		public bool SaveOnlyWordTable(string _filepath, string fileformat)
		{
			// Exports only the table pages, from m_vtPages[nCoverPagesCount] up to but not
			// including m_vtPages[nCoverPagesCount + nTablePagesCount], to _filepath in the format
			// named by fileformat. Any exception raised by the COM calls is logged, shown in a
			// message box and turned into a false return. A true return means SaveAs2, Close and
			// Quit all completed.
			try
			{
			object oMissing = System.Reflection.Missing.Value;
			string _printer = "";

			Microsoft.Office.Interop.Word._Document oDoc = null;
			Table oTable = null;

			cWordTable wt = null;

			int nCoverInserted = 0;

			// Starts a new Word process through COM and creates a blank document in it; both are
			// closed at the end of the try block by Close and Quit.
			Microsoft.Office.Interop.Word.Application oWord = new Microsoft.Office.Interop.Word.Application();
			oDoc = new Microsoft.Office.Interop.Word.Document();
			

			// The paper is A4 in this method whatever nPageSizeType holds; only WordSaveAS reads
			// nPageSizeType.
			oDoc.PageSetup.PaperSize = WdPaperSize.wdPaperA4;
			oDoc.ActiveWindow.View.Type = WdViewType.wdPrintView;

			// Seeds the empty document with a break so the content that follows starts after it: a
			// next-page section break when a cover page precedes table pages, otherwise only a
			// line break.
			if (nCoverPagesCount == 1 && nTablePagesCount > 0)
			{
				oDoc.Words.Last.InsertBreak(WdBreakType.wdSectionBreakNextPage);
				oDoc.Words.Last.Select();
			}
			else
			{
				oDoc.Words.Last.InsertBreak(WdBreakType.wdLineBreak);
				oDoc.Words.Last.Select();
			}

			// The margins are set through the range at the document end, so they apply to the
			// section holding that range. After a section break, that section is the new table
			// section and not the one before it. tkTableMargin is zero on every side unless a
			// caller sets it.
			oDoc.Words.Last.Select();
			oDoc.Words.Last.PageSetup.LeftMargin = (float)tkTableMargin.Left;
			oDoc.Words.Last.PageSetup.TopMargin = (float)tkTableMargin.Top;
			oDoc.Words.Last.PageSetup.RightMargin = (float)tkTableMargin.Right;
			oDoc.Words.Last.PageSetup.BottomMargin = (float)tkTableMargin.Bottom;
			int shapeindex = 0;

			// Page indices run from nCoverPagesCount for nTablePagesCount pages; with
			// nCoverPagesCount 1 and nTablePagesCount 2, pages 1 and 2 are rendered and page 0 is
			// skipped. Each object is dispatched by m_nType. Text and pictures flagged as
			// last-page-only match none of these branches and are added by the second loop below.
			for (int page = nCoverPagesCount; page < nCoverPagesCount + nTablePagesCount; page++)
			{
				for (int obj = 0; obj < m_vtPages[page].m_vtObj.Count; obj++)
				{
					// Each new table is inserted at the current document end. The range is taken
					// again for every object because each added table moves the end.
					Range range = (Microsoft.Office.Interop.Word.Range)oDoc.Words.Last;

					if (m_vtPages[page].m_vtObj[obj].m_nType == WordObjType.FromTable)
					{
						wt = (cWordTable)m_vtPages[page].m_vtObj[obj];

						// Word receives as many columns as the widest model row. In rows with
						// fewer cells, the trailing Word cells stay empty unless the row is a
						// subtitle row, which is merged into one cell.
						int totalRow = wt.m_vtRow.Count;
						int totalCol = wt.GetColCount();

						oTable = oDoc.Tables.Add(range, totalRow, totalCol, ref oMissing, ref oMissing);

						// The table floats at a position measured from the page: horizontally at
						// wt.Left, and vertically at wt.Top + wt.Y plus the section's top margin.
						// For example, Top 10, Y 100 and a top margin of 20 give 130.
						oTable.Rows.HorizontalPosition = wt.Left;
						oTable.Rows.VerticalPosition = wt.Top + wt.Y + oDoc.Words.Last.PageSetup.TopMargin;
						oTable.Rows.RelativeHorizontalPosition =
						  WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage;
						oTable.Rows.RelativeVerticalPosition =
						  WdRelativeVerticalPosition.wdRelativeVerticalPositionPage;

						int RowIndex = 0;
						int ColIndex = 0;

						// Column widths come from the first row whose cell count is not 1, as
						// found by GetColumsRowindex, so a one-cell subtitle row at the top does
						// not set them. Word column numbers are 1-based, which is why ColIndex is
						// incremented before it is used.
						RowIndex = wt.GetColumsRowindex();

						double width = m_vtPages[0].m_PageWidth;
						width /= 1000;

						float width2 = 0;

						foreach (cWordTable.cWordRow.cWordCell wtc in wt.m_vtRow[RowIndex].m_vtCell)
						{
							ColIndex++;
							oTable.Columns[ColIndex].Width = (float)wtc.Width;
							width2 += oTable.Columns[ColIndex].Width;
						}

						// rowcount and colcount are 1-based Word coordinates, and the model row
						// for Word row r is m_vtRow[r - 1], so m_vtRow[rowcount - 2] is the row
						// above. prevCellType starts as Header, which sends the first row down the
						// non-subtitle top-border path. mergelist holds vertical merges until
						// every cell is filled.
						int rowcount = 0;
						int colcount = 0;
						var prevCellType = EPrevType.Header;
						List<Object[]> mergelist = new List<Object[]>();
						foreach (cWordTable.cWordRow wr in wt.m_vtRow)
						{
							rowcount++;
							// Row heights are minimums: Word can grow a row to fit its text but
							// does not shrink it below wr.Height.
							oTable.Rows[rowcount].Height = wr.Height;
							oTable.Rows[rowcount].HeightRule = WdRowHeightRule.wdRowHeightAtLeast;
						foreach (cWordTable.cWordRow.cWordCell wc in wr.m_vtCell)
							{
								colcount++;
								oTable.Cell(rowcount, colcount).Range.ParagraphFormat.SpaceAfter = 0;

								// A subtitle row uses only its first model cell. It writes that
								// cell's text and font, sets the row borders, merges every Word
								// cell in the row into one and then breaks out of the cell loop,
								// so any further cells in that model row are ignored.
								if (wr.bSubTitle == true)
								{
									byte SubTitleColBackGroundR = wr.HeaderBackGroundR;
									byte SubTitleColBackGroundG = wr.HeaderBackGroundG;
									byte SubTitleColBackGroundB = wr.HeaderBackGroundB;

									// ColorTranslator.ToOle packs only the red, green and blue
									// bytes, so the zero alpha passed to Color.FromArgb has no
									// effect on the resulting Word color.
									oTable.Rows[rowcount].Shading.BackgroundPatternColor = (WdColor)System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(0, SubTitleColBackGroundR, SubTitleColBackGroundG, SubTitleColBackGroundB));
									oTable.Rows[rowcount].Height = wr.Height;
									oTable.Cell(rowcount, colcount).Range.Text = wc.m_string;
									// Model font sizes are stored divided by 100; for example,
									// m_size 0.1 gives a 10-point font.
									oTable.Cell(rowcount, colcount).Range.Font.Size = (float)wc.m_size * 100;
									oTable.Cell(rowcount, colcount).Range.Font.Color = (WdColor)System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(0, wc.m_Red, wc.m_Green, wc.m_Blue));
									oTable.Cell(rowcount, colcount).Range.Font.Name = wc.m_font;

									// Font.Bold receives the integer value of a
									// paragraph-alignment constant. Center is 1, which turns bold
									// on, and left is 0, which turns it off.
									if (wc.m_bBold)
									{
										oTable.Cell(rowcount, colcount).Range.Font.Bold = (int)WdParagraphAlignment.wdAlignParagraphCenter;
									}
									else
									{
										oTable.Cell(rowcount, colcount).Range.Font.Bold = (int)WdParagraphAlignment.wdAlignParagraphLeft;
									}

									// A border entry whose Key is 0 means match_neighbor found no
									// visible width for that side, so the side is left as it is.
									// The indices are 0 left, 1 top, 2 right and 3 bottom.
									if (wr.WdBorder[0].Key != 0)
									{
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderLeft].LineStyle = WdLineStyle.wdLineStyleSingle;
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderLeft].LineWidth = wr.WdBorder[0].Value.m_borderWidth;
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderLeft].Color = wr.WdBorder[0].Value.m_color;
									}

									// How the top edge is chosen. After a header or content row:
									// if every cell of the row above has a nonzero n_SType, the
									// top edge reuses that row's bottom border; otherwise it takes
									// the row's second outline top, WdBorder2[1]. After another
									// subtitle row, it takes the row's own WdBorder[1].
									if (prevCellType != EPrevType.Subtitle)
									{
										// On the first row the index would be -1, so this guard
										// skips the check there; with rowcount 3 the check reads
										// m_vtRow[1], the second model row. A row above with no
										// cells passes the all-nonzero test, because 0 equals 0.
										if (rowcount - 2 >= 0 &&
											wt.m_vtRow[rowcount - 2].m_vtCell.Count(x => !x.n_SType.Equals(0)) == wt.m_vtRow[rowcount - 2].m_vtCell.Count)
										{
											if (!wt.m_vtRow[rowcount - 2].WdBorder[3].Key.Equals(0))
											{
												oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderTop].LineStyle = WdLineStyle.wdLineStyleSingle;
												oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderTop].LineWidth = wt.m_vtRow[rowcount - 2].WdBorder[3].Value.m_borderWidth;
												oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderTop].Color = wt.m_vtRow[rowcount - 2].WdBorder[3].Value.m_color;
											}
										}
										else if (!wr.WdBorder2[1].Key.Equals(0))
										{
											oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderTop].LineStyle = WdLineStyle.wdLineStyleSingle;
											oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderTop].LineWidth = wr.WdBorder2[1].Value.m_borderWidth;
											oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderTop].Color = wr.WdBorder2[1].Value.m_color;
										}
									}
									else if (!wr.WdBorder[1].Key.Equals(0))
									{
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderTop].LineStyle = WdLineStyle.wdLineStyleSingle;
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderTop].LineWidth = wr.WdBorder[1].Value.m_borderWidth;
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderTop].Color = wr.WdBorder[1].Value.m_color;
									}

									if (!wr.WdBorder[2].Key.Equals(0))
									{
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderRight].LineStyle = WdLineStyle.wdLineStyleSingle;
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderRight].LineWidth = wr.WdBorder[2].Value.m_borderWidth;
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderRight].Color = wr.WdBorder[2].Value.m_color;
									}

									if (!wr.WdBorder[3].Key.Equals(0))
									{
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderBottom].LineStyle = WdLineStyle.wdLineStyleSingle;
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderBottom].LineWidth = wr.WdBorder[3].Value.m_borderWidth;
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderBottom].Color = wr.WdBorder[3].Value.m_color;
									}

									prevCellType = EPrevType.Subtitle;

									// The merge collapses the whole row into Word cell 1, so
									// vertical centering and alignment are set on cell 1 rather
									// than on colcount.
									var nCol = oTable.Rows[rowcount].Cells.Count;
									oTable.Rows[rowcount].Cells.Merge();
									oTable.Cell(rowcount, 1).Range.ParagraphFormat.SpaceAfter = 0;
									oTable.Cell(rowcount, 1).VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalCenter;

									// Alignment codes for table cells are 1 center, 2 right and 3
									// left; any other value, including 0, keeps Word's default
									// paragraph alignment.
									if (wc.m_nAlign == 1)
										oTable.Cell(rowcount, 1).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
									else if (wc.m_nAlign == 2)
										oTable.Cell(rowcount, 1).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphRight;
									if (wc.m_nAlign == 3)
										oTable.Cell(rowcount, 1).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;

									break;
								}
								else
								{
									// Content rows get shading only when HeaderVisible is true,
									// which the cWordRow constructor leaves false. Their left,
									// top, right and bottom row borders follow the same Key-0 rule
									// as subtitle rows.
									if (wr.HeaderVisible)
									{
										byte HeaderBackGroundR = wr.HeaderBackGroundR;
										byte HeaderBackGroundG = wr.HeaderBackGroundG;
										byte HeaderBackGroundB = wr.HeaderBackGroundB;

										oTable.Rows[rowcount].Shading.BackgroundPatternColor = (WdColor)System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(0, HeaderBackGroundR, HeaderBackGroundG, HeaderBackGroundB));
									}

									if (wr.WdBorder[0].Key != 0)
									{
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderLeft].LineStyle = WdLineStyle.wdLineStyleSingle;
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderLeft].LineWidth = wr.WdBorder[0].Value.m_borderWidth;
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderLeft].Color = wr.WdBorder[0].Value.m_color;
									}

									// Unlike a subtitle row, a content row whose row above is not
									// all-nonzero in n_SType takes its top edge from its own
									// WdBorder[1], whatever the previous row type was.
									if (rowcount - 2 >= 0 &&
										wt.m_vtRow[rowcount - 2].m_vtCell.Count(x => !x.n_SType.Equals(0)) == wt.m_vtRow[rowcount - 2].m_vtCell.Count) //앞의행에서 서브타이틀이있으면 위아래 적당히 뛰어줌
										{
											if (!wt.m_vtRow[rowcount - 2].WdBorder[3].Key.Equals(0))
											{
												oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderTop].LineStyle = WdLineStyle.wdLineStyleSingle;
												oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderTop].LineWidth = wt.m_vtRow[rowcount - 2].WdBorder[3].Value.m_borderWidth;
												oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderTop].Color = wt.m_vtRow[rowcount - 2].WdBorder[3].Value.m_color;
											}
										}
										else if (!wr.WdBorder[1].Key.Equals(0))
										{
											oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderTop].LineStyle = WdLineStyle.wdLineStyleSingle;
											oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderTop].LineWidth = wr.WdBorder[1].Value.m_borderWidth;
											oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderTop].Color = wr.WdBorder[1].Value.m_color;
										}

									if (wr.WdBorder[2].Key != 0)
									{
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderRight].LineStyle = WdLineStyle.wdLineStyleSingle;
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderRight].LineWidth = wr.WdBorder[2].Value.m_borderWidth;
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderRight].Color = wr.WdBorder[2].Value.m_color;
									}

									if (wr.WdBorder[3].Key != 0)
									{
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderBottom].LineStyle = WdLineStyle.wdLineStyleSingle;
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderBottom].LineWidth = wr.WdBorder[3].Value.m_borderWidth;
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderBottom].Color = wr.WdBorder[3].Value.m_color;
									}

									// Logo sizes are thousandths of the first page's dimensions.
									// For an A4 portrait first page of 595 by 841, m_ImageWidth
									// 200 gives 200 * 0.595 = 119 points and m_ImageHeight 100
									// gives 84.1 points.
									double width3 = m_vtPages[0].m_PageWidth;
									width3 /= 1000;
									double pageheight = m_vtPages[0].m_PageHeight;
									pageheight /= 1000;
									if (wc.m_strLogPath.CompareTo("") != 0)
									{
										// The logo is inserted inline in the cell and then
										// converted to a floating shape so it can be sized freely.
										// Setting Left to the wdShapeCenter constant asks Word to
										// center it horizontally. A logo cell gets no text.
										Microsoft.Office.Interop.Word.Shape LogoimageShape = oTable.Cell(rowcount, colcount).Range.InlineShapes.AddPicture(wc.m_strLogPath, ref oMissing, ref oMissing, ref oMissing).ConvertToShape();
										LogoimageShape.Height = System.Convert.ToSingle(wc.m_ImageHeight * pageheight);
										LogoimageShape.Width = System.Convert.ToSingle(wc.m_ImageWidth * width3);
										LogoimageShape.Left = System.Convert.ToSingle(WdShapePosition.wdShapeCenter);
									}
									else
									{
										// A cell whose row span is not 1 is queued as (row,
										// column, span), and its text is still written now. The
										// merge waits until after the row pass, so every Cell(row,
										// col) call here addresses the unmerged grid.
										if (!wc.m_Rowspan.Equals(1))
										{
											mergelist.Add(new Object[] { rowcount, colcount, wc.m_Rowspan });
										}
										else if (wc.m_bSpanSub)
										{
											byte SubTitleColBackGroundR = wt.m_vtRow[rowcount - 1].HeaderBackGroundR;
											byte SubTitleColBackGroundG = wt.m_vtRow[rowcount - 1].HeaderBackGroundG;
											byte SubTitleColBackGroundB = wt.m_vtRow[rowcount - 1].HeaderBackGroundB;
											oTable.Cell(rowcount, colcount).Shading.BackgroundPatternColor = (WdColor)System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(0, SubTitleColBackGroundR, SubTitleColBackGroundG, SubTitleColBackGroundB));
										}

										oTable.Cell(rowcount, colcount).Range.Text = wc.m_string;
										oTable.Cell(rowcount, colcount).Range.Font.Size = (float)wc.m_size * 100;
										oTable.Cell(rowcount, colcount).Range.Font.Color = (WdColor)System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(0, wc.m_Red, wc.m_Green, wc.m_Blue));
										oTable.Cell(rowcount, colcount).Range.Font.Name = wc.m_font;
										oTable.Cell(rowcount, colcount).Range.ParagraphFormat.SpaceAfter = 0;

										if (wc.m_bBold)
										{
											oTable.Cell(rowcount, colcount).Range.Font.Bold = (int)WdParagraphAlignment.wdAlignParagraphCenter;
										}
										else
										{
											oTable.Cell(rowcount, colcount).Range.Font.Bold = (int)WdParagraphAlignment.wdAlignParagraphLeft;
										}

										// 세로정렬
										oTable.Cell(rowcount, colcount).VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalCenter;

										if (wc.m_nAlign == 1)
											oTable.Cell(rowcount, colcount).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
										else if (wc.m_nAlign == 2)
											oTable.Cell(rowcount, colcount).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphRight;

										if (wc.m_nAlign == 3)
											oTable.Cell(rowcount, colcount).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
									}

									// The cell's right border, taken from its WdBorder[2], is
									// applied after the row borders so it can differ between
									// columns. The cell's left, top and bottom entries are not
									// applied anywhere in this loop.
									if (!wc.WdBorder[2].Key.Equals(0))
									{
										oTable.Cell(rowcount, colcount).Range.Borders[WdBorderType.wdBorderRight].LineStyle = WdLineStyle.wdLineStyleSingle;
										oTable.Cell(rowcount, colcount).Range.Borders[WdBorderType.wdBorderRight].LineWidth = wc.WdBorder[2].Value.m_borderWidth;
										oTable.Cell(rowcount, colcount).Range.Borders[WdBorderType.wdBorderRight].Color = wc.WdBorder[2].Value.m_color;
									}

									// This is set for every content cell, but it matters only to
									// the top-border choice of the next subtitle row.
									prevCellType = EPrevType.Content;
								}
							}

							colcount = 0;
						}

						// Deferred vertical merges: an entry (2, 1, 3) merges Word cells (2,1)
						// through (4,1) and shades the result with the background of m_vtRow[1],
						// the model row where the span starts. A span that runs past the last row
						// makes Cell throw, and the catch returns false.
						foreach (Object[] obj2 in mergelist)
						{
							int x1 = (int)obj2[0];
							int y1 = (int)obj2[1];
							int sum = (int)obj2[2];

							oTable.Cell(x1, y1).Merge(oTable.Cell(x1 + (sum - 1), y1));
							byte bg_r = wt.m_vtRow[x1 - 1].HeaderBackGroundR;
							byte bg_g = wt.m_vtRow[x1 - 1].HeaderBackGroundG;
							byte bg_b = wt.m_vtRow[x1 - 1].HeaderBackGroundB;
							oTable.Cell(x1, y1).Shading.BackgroundPatternColor = (WdColor)System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(0, bg_r, bg_g, bg_b));
						}

						// The table outline is written after all rows and merges. On each outer
						// side with a nonzero key it is the last border setting applied to that
						// edge.
						if (!wt.WdBorder[0].Key.Equals(0))
						{
							oTable.Range.Borders[WdBorderType.wdBorderLeft].LineStyle = WdLineStyle.wdLineStyleSingle;
							oTable.Range.Borders[WdBorderType.wdBorderLeft].LineWidth = wt.WdBorder[0].Value.m_borderWidth;
							oTable.Range.Borders[WdBorderType.wdBorderLeft].Color = wt.WdBorder[0].Value.m_color;
						}

						if (!wt.WdBorder[1].Key.Equals(0))
						{
							oTable.Range.Borders[WdBorderType.wdBorderTop].LineStyle = WdLineStyle.wdLineStyleSingle;
							oTable.Range.Borders[WdBorderType.wdBorderTop].LineWidth = wt.WdBorder[1].Value.m_borderWidth;
							oTable.Range.Borders[WdBorderType.wdBorderTop].Color = wt.WdBorder[1].Value.m_color;
						}

						if (!wt.WdBorder[2].Key.Equals(0))
						{
							oTable.Range.Borders[WdBorderType.wdBorderRight].LineStyle = WdLineStyle.wdLineStyleSingle;
							oTable.Range.Borders[WdBorderType.wdBorderRight].LineWidth = wt.WdBorder[2].Value.m_borderWidth;
							oTable.Range.Borders[WdBorderType.wdBorderRight].Color = wt.WdBorder[2].Value.m_color;
						}

						if (!wt.WdBorder[3].Key.Equals(0))
						{
							oTable.Range.Borders[WdBorderType.wdBorderBottom].LineStyle = WdLineStyle.wdLineStyleSingle;
							oTable.Range.Borders[WdBorderType.wdBorderBottom].LineWidth = wt.WdBorder[3].Value.m_borderWidth;
							oTable.Range.Borders[WdBorderType.wdBorderBottom].Color = wt.WdBorder[3].Value.m_color;
						}
					}
					else if (m_vtPages[page].m_vtObj[obj].m_nType == WordObjType.FormText)
					{
						// Only text objects with m_bTextType false are drawn on table pages. Those
						// with it true are drawn only by WordSaveAS, on overlay pages.
						cWordText cw = (cWordText)m_vtPages[page].m_vtObj[obj];

						if (!cw.m_bTextType)
						{
							// The text box is created from m_rect and then switched to
							// page-relative positioning. Left and Top are assigned again
							// afterwards, so the box sits at the truncated rect coordinates
							// measured from the page edge.
							Microsoft.Office.Interop.Word.Shape WordtextShape =
							  oDoc.Application.ActiveDocument.Shapes.AddTextbox(Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal,
								(float)cw.m_rect.X, (float)cw.m_rect.Y, (float)cw.m_rect.Width, (float)cw.m_rect.Height, ref oMissing);

							WordtextShape.RelativeHorizontalPosition =
							  WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage;
							WordtextShape.RelativeVerticalPosition =
							  WdRelativeVerticalPosition.wdRelativeVerticalPositionPage;

							WordtextShape.Left = (float)(int)cw.m_rect.X;
							WordtextShape.Top = (float)(int)cw.m_rect.Y;

							// Text-box codes differ from table-cell codes: horizontally 0 left, 1
							// center and 2 right, and vertically 0 top, 1 middle and 2 bottom. Any
							// other value keeps Word's default.
							if (cw.m_nAlign == 1)
							{
								WordtextShape.TextFrame.TextRange.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
							}
							else if (cw.m_nAlign == 2)
							{
								WordtextShape.TextFrame.TextRange.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphRight;
							}
							else if (cw.m_nAlign == 0)
							{
								WordtextShape.TextFrame.TextRange.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
							}

							if (cw.m_nVAlign == 1)
							{
								WordtextShape.TextFrame.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorMiddle;
							}
							else if (cw.m_nVAlign == 2)
							{
								WordtextShape.TextFrame.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorBottom;
							}
							else if (cw.m_nVAlign == 0)
							{
								WordtextShape.TextFrame.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorTop;
							}

							WordtextShape.Line.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
							WordtextShape.TextFrame.TextRange.Text = cw.m_string;
							WordtextShape.TextFrame.TextRange.Font.Name = cw.m_font;
							WordtextShape.TextFrame.TextRange.Font.Color = (WdColor)System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(0, cw.m_Red, cw.m_Green, cw.m_Blue));
							// The text-box font size is m_size * 100 less 0.3 points; for example,
							// m_size 0.12 gives 11.7 points.
							WordtextShape.TextFrame.TextRange.Font.Size = (float)cw.m_size * 100 - (float)0.3;

							if (cw.m_bUnderLine)
							{
								WordtextShape.TextFrame.TextRange.Font.Underline = WdUnderline.wdUnderlineSingle;
								WordtextShape.TextFrame.TextRange.Font.UnderlineColor = (WdColor)System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(0, cw.m_TxtDecoColorR, cw.m_TxtDecoColorG, cw.m_TxtDecoColorB));
							}

							if (cw.m_bltalic)
							{
								// -1 is Word's true value for Font.Italic.
								WordtextShape.TextFrame.TextRange.Font.Italic = -1;
							}

							if (cw.m_bBold)
							{
								WordtextShape.TextFrame.TextRange.Font.Bold = (int)WdParagraphAlignment.wdAlignParagraphCenter;
							}
							shapeindex++;
						}
					}
					else if (m_vtPages[page].m_vtObj[obj].m_nType == WordObjType.FormArticle)
					{
						cWordArticle ca = (cWordArticle)m_vtPages[page].m_vtObj[obj];

						// Pictures are added to the document's shape layer at the m_rect size,
						// then made page-relative and repositioned the same way as the text boxes.
						Microsoft.Office.Interop.Word.Shape imageShape = oDoc.Application.ActiveDocument.Shapes.AddPicture(
							ca.m_name, ref oMissing, ref oMissing, (float)ca.m_rect.X, (float)ca.m_rect.Y, (float)ca.m_rect.Width, (float)ca.m_rect.Height, ref oMissing);

						imageShape.RelativeHorizontalPosition =
						  WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage;
						imageShape.RelativeVerticalPosition =
						  WdRelativeVerticalPosition.wdRelativeVerticalPositionPage;

						imageShape.Left = (float)ca.m_rect.X;
						imageShape.Top = (float)ca.m_rect.Y;
						shapeindex++;
					}

				}
			}

			// Last-page-only objects are added in this separate pass, after every table and
			// regular object on the table pages, with the document end selected. Only the
			// table-page range is scanned.
			oDoc.Words.Last.Select();

			for (int page = nCoverPagesCount; page < nCoverPagesCount + nTablePagesCount; page++)
			{
				for (int obj = 0; obj < m_vtPages[page].m_vtObj.Count; obj++)
				{
					if (m_vtPages[page].m_vtObj[obj].m_nType == WordObjType.FormTextLastPage)
					{
						cWordText cw = (cWordText)m_vtPages[page].m_vtObj[obj];

						if (!cw.m_bTextType)
						{
							Microsoft.Office.Interop.Word.Shape WordtextShape =
							  oDoc.Application.ActiveDocument.Shapes.AddTextbox(Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal,
								(float)cw.m_rect.X, (float)cw.m_rect.Y, (float)cw.m_rect.Width, (float)cw.m_rect.Height, ref oMissing);
							WordtextShape.RelativeHorizontalPosition =
							  WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage;
							WordtextShape.RelativeVerticalPosition =
							  WdRelativeVerticalPosition.wdRelativeVerticalPositionPage;

							WordtextShape.Left = (float)(int)cw.m_rect.X;
							WordtextShape.Top = (float)(int)cw.m_rect.Y;

							if (cw.m_nAlign == 1)
							{
								WordtextShape.TextFrame.TextRange.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
							}
							else if (cw.m_nAlign == 2)
							{
								WordtextShape.TextFrame.TextRange.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphRight;
							}
							else if (cw.m_nAlign == 0)
							{
								WordtextShape.TextFrame.TextRange.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
							}

							if (cw.m_nVAlign == 1)
							{
								WordtextShape.TextFrame.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorMiddle;
							}
							else if (cw.m_nVAlign == 2)
							{
								WordtextShape.TextFrame.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorBottom;
							}
							else if (cw.m_nVAlign == 0)
							{
								WordtextShape.TextFrame.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorTop;
							}

							WordtextShape.Line.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
							WordtextShape.TextFrame.TextRange.Text = cw.m_string;
							WordtextShape.TextFrame.TextRange.Font.Name = cw.m_font;
							WordtextShape.TextFrame.TextRange.Font.Color = (WdColor)System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(0, cw.m_Red, cw.m_Green, cw.m_Blue));
							WordtextShape.TextFrame.TextRange.Font.Size = (float)cw.m_size * 100 - (float)0.3; //디자이너에 보이는것보다 조금 크게 나옴

							if (cw.m_bUnderLine)
							{
								WordtextShape.TextFrame.TextRange.Font.Underline = WdUnderline.wdUnderlineSingle;
								WordtextShape.TextFrame.TextRange.Font.UnderlineColor = (WdColor)System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(0, cw.m_TxtDecoColorR, cw.m_TxtDecoColorG, cw.m_TxtDecoColorB));
							}

							if (cw.m_bltalic)
							{
								WordtextShape.TextFrame.TextRange.Font.Italic = -1;
							}

							if (cw.m_bBold)
							{
								WordtextShape.TextFrame.TextRange.Font.Bold = (int)WdParagraphAlignment.wdAlignParagraphCenter;
							}
						}
					}
					else if (m_vtPages[page].m_vtObj[obj].m_nType == WordObjType.FormArticleLastPage)
					{
						cWordArticle ca = (cWordArticle)m_vtPages[page].m_vtObj[obj];

						Microsoft.Office.Interop.Word.Shape imageShape = oDoc.Application.ActiveDocument.Shapes.AddPicture(
							ca.m_name, ref oMissing, ref oMissing, (float)ca.m_rect.X, (float)ca.m_rect.Y, (float)ca.m_rect.Width, (float)ca.m_rect.Height, ref oMissing);

						imageShape.RelativeHorizontalPosition =
						  WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage;
						imageShape.RelativeVerticalPosition =
						  WdRelativeVerticalPosition.wdRelativeVerticalPositionPage;

						imageShape.Left = (float)ca.m_rect.X;
						imageShape.Top = (float)ca.m_rect.Y;
					}
				}
			}

			// Hyperlink pass over the cells of wt and oTable, which now hold the last table
			// created above. i2 and j are 1-based Word coordinates, and j resets after each row.
			// Only cells with m_bTitle set are linked.
			int i2 = 0;
			int j = 0;

			foreach (cWordTable.cWordRow wr in wt.m_vtRow)
			{
				i2++;

				foreach (cWordTable.cWordRow.cWordCell wc in wr.m_vtCell)
				{
					j++;

					if (wc.m_bTitle == true)
					{
						object LinkURL = null;
						object Serial = null;

						// Link sources in order of priority: the row's m_strLinkURL, then the
						// cell's m_TitleUrl, otherwise an in-document link. That link's SubAddress
						// is the row's m_strSerial, a bookmark name such as WordSaveAS adds from a
						// picture's m_strSerail.
						if (wr.m_strLinkURL.CompareTo("") != 0) //하이퍼링크 URL 복사
						{
							LinkURL = wr.m_strLinkURL;

							oDoc.Hyperlinks.Add(oTable.Cell(i2, j).Range, ref LinkURL, ref oMissing, ref oMissing, ref oMissing, ref oMissing);

							// Adding the hyperlink restyles the cell text. Size, color, font and
							// bold are therefore applied again, and the underline is removed.
							oTable.Cell(i2, j).Range.Font.Size = (float)wc.m_size * 100;
							oTable.Cell(i2, j).Range.Font.Color = (WdColor)System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(0, wc.m_Red, wc.m_Green, wc.m_Blue));
							oTable.Cell(i2, j).Range.Font.Name = wc.m_font;

							if (wc.m_bBold)
								oTable.Cell(i2, j).Range.Font.Bold = (int)WdParagraphAlignment.wdAlignParagraphCenter;
							else
								oTable.Cell(i2, j).Range.Font.Bold = (int)WdParagraphAlignment.wdAlignParagraphLeft;

							oTable.Cell(i2, j).Range.Font.Underline = WdUnderline.wdUnderlineNone;

						}
						else if (wc.m_TitleUrl.CompareTo("") != 0) //제목링크 있으면
						{
							if (wc.m_TitleUrl != "")
							{
								LinkURL = wc.m_TitleUrl;

								oDoc.Hyperlinks.Add(oTable.Cell(i2, j).Range, ref LinkURL, ref oMissing, ref oMissing, ref oMissing, ref oMissing);
							}
							else
							{

								LinkURL = wr.m_strLinkURL;

								oDoc.Hyperlinks.Add(oTable.Cell(i2, j).Range, ref LinkURL, ref oMissing, ref oMissing, ref oMissing, ref oMissing);
							}


							oDoc.Hyperlinks.Add(oTable.Cell(i2, j).Range, ref LinkURL, ref oMissing, ref oMissing, ref oMissing, ref oMissing);



							oTable.Cell(i2, j).Range.Font.Size = (float)wc.m_size * 100;
							oTable.Cell(i2, j).Range.Font.Color = (WdColor)System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(0, wc.m_Red, wc.m_Green, wc.m_Blue));
							oTable.Cell(i2, j).Range.Font.Name = wc.m_font;

							if (wc.m_bBold)
								oTable.Cell(i2, j).Range.Font.Bold = (int)WdParagraphAlignment.wdAlignParagraphCenter;
							else
								oTable.Cell(i2, j).Range.Font.Bold = (int)WdParagraphAlignment.wdAlignParagraphLeft;

							oTable.Cell(i2, j).Range.Font.Underline = WdUnderline.wdUnderlineSingle;




							// Links made from a title URL end up blue and underlined, and this
							// blue replaces the model color set just above.
							oTable.Cell(i2, j).Range.Font.Color = WdColor.wdColorBlue;

						}
						else
						{
							// Serial is passed as the third argument, the SubAddress, with no
							// external address, so the link jumps to a place within the document.
							Serial = wr.m_strSerial;

							oDoc.Hyperlinks.Add(oTable.Cell(i2, j).Range, ref oMissing, ref Serial, ref oMissing, ref oMissing, ref oMissing);

							oTable.Cell(i2, j).Range.Font.Size = (float)wc.m_size * 100;
							oTable.Cell(i2, j).Range.Font.Color = (WdColor)System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(0, wc.m_Red, wc.m_Green, wc.m_Blue));
							oTable.Cell(i2, j).Range.Font.Name = wc.m_font;

							if (wc.m_bBold)
								oTable.Cell(i2, j).Range.Font.Bold = (int)WdParagraphAlignment.wdAlignParagraphCenter;
							else
								oTable.Cell(i2, j).Range.Font.Bold = (int)WdParagraphAlignment.wdAlignParagraphLeft;

							oTable.Cell(i2, j).Range.Font.Underline = WdUnderline.wdUnderlineNone;
						}
					}
				}
				j = 0;
			}

			// nCoverInserted is never set in this method, so the first word of the document, which is the
			// break inserted at the start, is always deleted.
			if (nCoverInserted == 0)
			{
				oDoc.Words.First.Select();
				oDoc.Words.First.Delete(ref oMissing, ref oMissing);
			}

			m_StrFileFomat = _filepath;

			// fileformat chooses the SaveAs2 format: "pdf" writes PDF, "odt" writes OpenDocument
			// text, and any other string calls SaveAs2 with no format argument.
			if (fileformat == "pdf")
        {
                oDoc.SaveAs2(_filepath, WdSaveFormat.wdFormatPDF);
            }
            else if (fileformat == "odt")
            {
                oDoc.SaveAs2(_filepath, WdSaveFormat.wdFormatOpenDocumentText);
                
            }
            else
            {
                oDoc.SaveAs2(_filepath);
            }

            if (_printer.CompareTo("") != 0)
				oWord.ActivePrinter = _printer;

			// SaveAs2 has already written the file, so the document is closed with
			// wdDoNotSaveChanges. The Word process is then quit and both references are dropped.
			object saveChanges = WdSaveOptions.wdDoNotSaveChanges;
			object originalFormat =
			  WdOriginalFormat.wdOriginalDocumentFormat;
			object routeDocument = false;

			((_Document)oDoc).Close(ref saveChanges, ref originalFormat, ref routeDocument);
			oDoc = null;

			((_Application)oWord).Quit(ref oMissing, ref oMissing, ref oMissing);
			oWord = null;
			}
			catch (Exception ex)
			{
				// HResult is logged as eight hex digits in two's complement; for example,
				// -2146827284 prints as 800A03EC. In this method a message box also shows the full
				// exception text before false is returned.
				Log4NetUtil.LogMessageToFile(LogLevel.Error, "WordGenerator.WordSaveAS() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")");
				Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
				Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
				Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
				Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());
				MessageBox.Show("워드 저장 에러 문구 : " + ex.ToString());
				return false;
			}

            return true;
		}

		/// <summary>
		/// Exports the whole layout to fn: an optional cover from m_vtPages[0], then the table
		/// pages, then each remaining page as its own section holding pictures and boxed text. The
		/// paper follows nPageSizeType, the orientation follows each page's m_nPageRoate, and the
		/// format follows m_StrFileFomat. Every table built is kept in addedTables for a hyperlink
		/// pass that runs after the overlay pictures have added their bookmarks. Errors are logged
		/// and return false.
		/// </summary>
		public bool WordSaveAS(string fn)
        {
			try
			{
            object oMissing = System.Reflection.Missing.Value;

			Microsoft.Office.Interop.Word._Document oDoc = null;
			Microsoft.Office.Interop.Word.Shape WordimageShape = null;
			Table oTable = null;

			cWordTable wt = null;

			int nCoverInserted = 0;

			// isAddedTable becomes true once any table has been built. addedTables pairs each
			// model table with its Word table, in the order they were created.
			bool isAddedTable = false;
			List<KeyValuePair<cWordTable, Table>> addedTables = new List<KeyValuePair<cWordTable, Table>>();

			// These match the B4 dimensions that CWordPage uses, 1032 by 729.
			float fB4Height = 1032;
			float fB4Width = 729;

			Microsoft.Office.Interop.Word.Application oWord = new Microsoft.Office.Interop.Word.Application();
			oDoc = new Microsoft.Office.Interop.Word.Document();
			

			// 용지 크기 변경
			if (nPageSizeType == 0)
			{
				// nPageSizeType 0, or any value other than 1 or 2, gives A4; the value 2 gives A3.
				oDoc.PageSetup.PaperSize = WdPaperSize.wdPaperA4;
			}
			else if (nPageSizeType == 1)
			{
				// The height is set to 1032 and the width to 729, which is portrait B4.
				oDoc.PageSetup.PageHeight = fB4Height;
				oDoc.PageSetup.PageWidth = fB4Width;
			}
			else if (nPageSizeType == 2) //A3
			{
				oDoc.PageSetup.PaperSize = WdPaperSize.wdPaperA3;
			}
			else
			{
				oDoc.PageSetup.PaperSize = WdPaperSize.wdPaperA4;
			}

			oDoc.ActiveWindow.View.Type = WdViewType.wdPrintView;

			// A cover is drawn only when m_vtPages is non-empty and nCoverPagesCount is exactly 1.
			// Its section gets zero margins and an orientation from m_nPageRoate: 0 portrait, 1
			// landscape, and any other value leaves it unchanged. Each FormCover picture on page 0
			// is stretched to the page's full m_PageWidth by m_PageHeight, starting from its
			// rect's X and Y.
			if (m_vtPages.Count > 0 && nCoverPagesCount == 1)
            {
                CWordPage wp = m_vtPages[0];

                float w = wp.m_PageWidth;
                float h = wp.m_PageHeight;

                oDoc.Words.Last.InsertBreak(WdBreakType.wdLineBreak);
                oDoc.Words.Last.Select();
                oDoc.Words.Last.PageSetup.BottomMargin = 0;
                oDoc.Words.Last.PageSetup.LeftMargin = 0;
                oDoc.Words.Last.PageSetup.RightMargin = 0;
                oDoc.Words.Last.PageSetup.TopMargin = 0;

                if (wp.m_nPageRoate == 0)
                {
                    oDoc.Sections[oDoc.Sections.Count].PageSetup.Orientation = WdOrientation.wdOrientPortrait;
                }
                else if (wp.m_nPageRoate == 1)
                {
                    oDoc.Sections[oDoc.Sections.Count].PageSetup.Orientation = WdOrientation.wdOrientLandscape;
                }

                for (int obj = 0; obj < wp.m_vtObj.Count; obj++)
                {
                    if (wp.m_vtObj[obj].m_nType == WordObjType.FormCover)
                    {
                        cWordArticle ca = (cWordArticle)wp.m_vtObj[obj];

                        oDoc.Application.ActiveDocument.Shapes.AddPicture(
                                    ca.m_name, ref oMissing, ref oMissing, ca.m_rect.X, ca.m_rect.Y, w, h, ref oMissing);

                        // nCoverInserted marks that the first word is now part of the cover, so the
                        // cleanup at the end does not delete it.
                        nCoverInserted = 1;
                    }
                }
            }

            // After the cover, a next-page section break starts the table section when table pages
            // exist; otherwise only a line break is added. The orientation check that follows
            // reads m_vtPages[nCoverPagesCount], so the list must be longer than nCoverPagesCount,
            // or the index throws and the method returns false.
            if (nCoverPagesCount == 1 && nTablePagesCount > 0)
			{
				oDoc.Words.Last.InsertBreak(WdBreakType.wdSectionBreakNextPage);
				oDoc.Words.Last.Select();
			}
			else
			{
				oDoc.Words.Last.InsertBreak(WdBreakType.wdLineBreak);
				oDoc.Words.Last.Select();
			}

			// 페이지 Rotation 체크
			if (m_vtPages[nCoverPagesCount].m_nPageRoate == 0)
			{
				oDoc.Sections[oDoc.Sections.Count].PageSetup.Orientation = WdOrientation.wdOrientPortrait;
			}
			else
			{
				oDoc.Sections[oDoc.Sections.Count].PageSetup.Orientation = WdOrientation.wdOrientLandscape;
			}

			oDoc.Words.Last.Select();
			oDoc.Words.Last.PageSetup.LeftMargin = (float)tkTableMargin.Left;
			oDoc.Words.Last.PageSetup.TopMargin = (float)tkTableMargin.Top;
			oDoc.Words.Last.PageSetup.RightMargin = (float)tkTableMargin.Right;
			oDoc.Words.Last.PageSetup.BottomMargin = (float)tkTableMargin.Bottom;

			int shapeindex = 0;
			
			for (int page = nCoverPagesCount; page < nCoverPagesCount + nTablePagesCount; page++)
			{
				for (int obj = 0; obj < m_vtPages[page].m_vtObj.Count; obj++)
				{
					Range range = (Microsoft.Office.Interop.Word.Range)oDoc.Words.Last;

					if (m_vtPages[page].m_vtObj[obj].m_nType == WordObjType.FromTable)
					{
						wt = (cWordTable)m_vtPages[page].m_vtObj[obj];
						// Tables are built as in SaveOnlyWordTable, with two differences: each
						// table is also recorded in addedTables, and bold is written directly as 1
						// or 0.
						isAddedTable = true;

						int totalRow = wt.m_vtRow.Count;
						int totalCol = wt.GetColCount();

						oTable = oDoc.Tables.Add(range, totalRow, totalCol, ref oMissing, ref oMissing);
						addedTables.Add(new KeyValuePair<cWordTable, Table>(wt, oTable));

						oTable.Rows.HorizontalPosition = wt.Left;
						oTable.Rows.VerticalPosition = wt.Top + wt.Y + oDoc.Words.Last.PageSetup.TopMargin; //표 밀림방지
						oTable.Rows.RelativeHorizontalPosition = WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage;
						oTable.Rows.RelativeVerticalPosition = WdRelativeVerticalPosition.wdRelativeVerticalPositionPage;

						// 표 바닥 여백 제로
						oDoc.Sections[oDoc.Sections.Count].PageSetup.FooterDistance = 0;
						oDoc.Sections[oDoc.Sections.Count].PageSetup.HeaderDistance = 0;

						int RowIndex = 0;
						int ColIndex = 0;

						RowIndex = wt.GetColumsRowindex();

						double width = m_vtPages[0].m_PageWidth;
						width /= 1000;

						float width2 = 0;

						foreach (cWordTable.cWordRow.cWordCell wtc in wt.m_vtRow[RowIndex].m_vtCell)
						{
							ColIndex++;
							oTable.Columns[ColIndex].Width = (float)wtc.Width;
							width2 += oTable.Columns[ColIndex].Width;
						}
						
						int rowcount = 0;
						int colcount = 0;
						var prevCellType = EPrevType.Header;
						List<Object[]> mergelist = new List<Object[]>();
						foreach (cWordTable.cWordRow wr in wt.m_vtRow)
						{
							rowcount++;
							oTable.Rows[rowcount].Height = wr.Height;
							oTable.Rows[rowcount].HeightRule = WdRowHeightRule.wdRowHeightAtLeast;
                            foreach (cWordTable.cWordRow.cWordCell wc in wr.m_vtCell)
							{
								colcount++;
								oTable.Cell(rowcount, colcount).Range.ParagraphFormat.SpaceAfter = 0;

								// 제목부분
								if (wr.bSubTitle == true)
								{
									byte SubTitleColBackGroundR = wr.HeaderBackGroundR;
									byte SubTitleColBackGroundG = wr.HeaderBackGroundG;
									byte SubTitleColBackGroundB = wr.HeaderBackGroundB;

									oTable.Rows[rowcount].Shading.BackgroundPatternColor = (WdColor)System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(0, SubTitleColBackGroundR, SubTitleColBackGroundG, SubTitleColBackGroundB));
									oTable.Rows[rowcount].Height = wr.Height;
									oTable.Cell(rowcount, colcount).Range.Text = wc.m_string;
									oTable.Cell(rowcount, colcount).Range.Font.Size = (float)wc.m_size * 100;
									oTable.Cell(rowcount, colcount).Range.Font.Color = (WdColor)System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(0, wc.m_Red, wc.m_Green, wc.m_Blue));
									oTable.Cell(rowcount, colcount).Range.Font.Name = wc.m_font;


									
									if (wc.m_bBold)
									{
										// The later hyperlink pass writes bold through alignment
										// constants whose values are the same 1 and 0, so both
										// passes produce the same result.
										oTable.Cell(rowcount, colcount).Range.Font.Bold = 1;
									}
									else
									{
										oTable.Cell(rowcount, colcount).Range.Font.Bold = 0;
									}

									if (wr.WdBorder[0].Key != 0)
									{
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderLeft].LineStyle = WdLineStyle.wdLineStyleSingle;
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderLeft].LineWidth = wr.WdBorder[0].Value.m_borderWidth;
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderLeft].Color = wr.WdBorder[0].Value.m_color;
									}

									if (prevCellType != EPrevType.Subtitle)
									{
										if (rowcount - 2 >= 0 &&
											wt.m_vtRow[rowcount - 2].m_vtCell.Count(x => !x.n_SType.Equals(0)) == wt.m_vtRow[rowcount - 2].m_vtCell.Count)
										{
											if (!wt.m_vtRow[rowcount - 2].WdBorder[3].Key.Equals(0))
											{
												oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderTop].LineStyle = WdLineStyle.wdLineStyleSingle;
												oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderTop].LineWidth = wt.m_vtRow[rowcount - 2].WdBorder[3].Value.m_borderWidth;
												oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderTop].Color = wt.m_vtRow[rowcount - 2].WdBorder[3].Value.m_color;
											}
										}
										else if (!wr.WdBorder2[1].Key.Equals(0))
										{
											oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderTop].LineStyle = WdLineStyle.wdLineStyleSingle;
											oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderTop].LineWidth = wr.WdBorder2[1].Value.m_borderWidth;
											oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderTop].Color = wr.WdBorder2[1].Value.m_color;
										}
									}
									else if (!wr.WdBorder[1].Key.Equals(0))
									{
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderTop].LineStyle = WdLineStyle.wdLineStyleSingle;
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderTop].LineWidth = wr.WdBorder[1].Value.m_borderWidth;
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderTop].Color = wr.WdBorder[1].Value.m_color;
									}

									if (!wr.WdBorder[2].Key.Equals(0))
									{
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderRight].LineStyle = WdLineStyle.wdLineStyleSingle;
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderRight].LineWidth = wr.WdBorder[2].Value.m_borderWidth;
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderRight].Color = wr.WdBorder[2].Value.m_color;
									}

									if (!wr.WdBorder[3].Key.Equals(0))
									{
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderBottom].LineStyle = WdLineStyle.wdLineStyleSingle;
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderBottom].LineWidth = wr.WdBorder[3].Value.m_borderWidth;
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderBottom].Color = wr.WdBorder[3].Value.m_color;
									}

									prevCellType = EPrevType.Subtitle;

									var nCol = oTable.Rows[rowcount].Cells.Count;
									oTable.Rows[rowcount].Cells.Merge();
									oTable.Cell(rowcount, 1).Range.ParagraphFormat.SpaceAfter = 0;
									oTable.Cell(rowcount, 1).VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalCenter;

									// 제목부분 내용 정렬
									if (wc.m_nAlign == 1)
										oTable.Cell(rowcount, 1).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
									else if (wc.m_nAlign == 2)
										oTable.Cell(rowcount, 1).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphRight;
									if (wc.m_nAlign == 3)
										oTable.Cell(rowcount, 1).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;

									break;
								}
								else
								{
									//내용 영역 배경칠해주기
									if (wr.HeaderVisible)
									{
										byte HeaderBackGroundR = wr.HeaderBackGroundR;
										byte HeaderBackGroundG = wr.HeaderBackGroundG;
										byte HeaderBackGroundB = wr.HeaderBackGroundB;

										oTable.Rows[rowcount].Shading.BackgroundPatternColor = (WdColor)System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(0, HeaderBackGroundR, HeaderBackGroundG, HeaderBackGroundB));
									}

									if (wr.WdBorder[0].Key != 0)
									{
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderLeft].LineStyle = WdLineStyle.wdLineStyleSingle;
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderLeft].LineWidth = wr.WdBorder[0].Value.m_borderWidth;
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderLeft].Color = wr.WdBorder[0].Value.m_color;
									}

										if (rowcount - 2 >= 0 &&
											wt.m_vtRow[rowcount - 2].m_vtCell.Count(x => !x.n_SType.Equals(0)) == wt.m_vtRow[rowcount - 2].m_vtCell.Count) //앞의행에서 서브타이틀이있으면 위아래 적당히 뛰어줌
										{
											if (!wt.m_vtRow[rowcount - 2].WdBorder[3].Key.Equals(0))
											{
												oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderTop].LineStyle = WdLineStyle.wdLineStyleSingle;
												oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderTop].LineWidth = wt.m_vtRow[rowcount - 2].WdBorder[3].Value.m_borderWidth;
												oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderTop].Color = wt.m_vtRow[rowcount - 2].WdBorder[3].Value.m_color;
											}
										}
										else if (!wr.WdBorder[1].Key.Equals(0))
										{
											oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderTop].LineStyle = WdLineStyle.wdLineStyleSingle;
											oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderTop].LineWidth = wr.WdBorder[1].Value.m_borderWidth;
											oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderTop].Color = wr.WdBorder[1].Value.m_color;
										}

									if (wr.WdBorder[2].Key != 0)
									{
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderRight].LineStyle = WdLineStyle.wdLineStyleSingle;
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderRight].LineWidth = wr.WdBorder[2].Value.m_borderWidth;
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderRight].Color = wr.WdBorder[2].Value.m_color;
									}

									if (wr.WdBorder[3].Key != 0)
									{
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderBottom].LineStyle = WdLineStyle.wdLineStyleSingle;
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderBottom].LineWidth = wr.WdBorder[3].Value.m_borderWidth;
										oTable.Rows[rowcount].Range.Borders[WdBorderType.wdBorderBottom].Color = wr.WdBorder[3].Value.m_color;
									}

									double width3 = m_vtPages[0].m_PageWidth;
									width3 /= 1000;
									double pageheight = m_vtPages[0].m_PageHeight;
									pageheight /= 1000;
									// Logo sizing is the same as in SaveOnlyWordTable: thousandths
									// of m_vtPages[0]'s width and height. Here that first page is
									// the cover page whenever a cover exists.
									if (wc.m_strLogPath.CompareTo("") != 0)
									{
										Microsoft.Office.Interop.Word.Shape LogoimageShape = oTable.Cell(rowcount, colcount).Range.InlineShapes.AddPicture(wc.m_strLogPath, ref oMissing, ref oMissing, ref oMissing).ConvertToShape();
										LogoimageShape.Height = System.Convert.ToSingle(wc.m_ImageHeight * pageheight);
										LogoimageShape.Width = System.Convert.ToSingle(wc.m_ImageWidth * width3);
										LogoimageShape.Left = System.Convert.ToSingle(WdShapePosition.wdShapeCenter);
									}
									else
									{
										if (!wc.m_Rowspan.Equals(1))
										{
											mergelist.Add(new Object[] { rowcount, colcount, wc.m_Rowspan });
										}
										else if (wc.m_bSpanSub)
										{
											byte SubTitleColBackGroundR = wt.m_vtRow[rowcount - 1].HeaderBackGroundR;
											byte SubTitleColBackGroundG = wt.m_vtRow[rowcount - 1].HeaderBackGroundG;
											byte SubTitleColBackGroundB = wt.m_vtRow[rowcount - 1].HeaderBackGroundB;
											oTable.Cell(rowcount, colcount).Shading.BackgroundPatternColor = (WdColor)System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(0, SubTitleColBackGroundR, SubTitleColBackGroundG, SubTitleColBackGroundB));
										}

										oTable.Cell(rowcount, colcount).Range.Text = wc.m_string;
										oTable.Cell(rowcount, colcount).Range.Font.Size = (float)wc.m_size * 100;
										oTable.Cell(rowcount, colcount).Range.Font.Color = (WdColor)System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(0, wc.m_Red, wc.m_Green, wc.m_Blue));
										oTable.Cell(rowcount, colcount).Range.Font.Name = wc.m_font;
										oTable.Cell(rowcount, colcount).Range.ParagraphFormat.SpaceAfter = 0;

										if (wc.m_bBold)
										{
											oTable.Cell(rowcount, colcount).Range.Font.Bold = 1;
										}
										else
										{
											oTable.Cell(rowcount, colcount).Range.Font.Bold = 0;
										}

										// 세로정렬
										oTable.Cell(rowcount, colcount).VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalCenter;

										// 가로 정렬
										if (wc.m_nAlign == 1)
											oTable.Cell(rowcount, colcount).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
										else if (wc.m_nAlign == 2)
											oTable.Cell(rowcount, colcount).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphRight;

										if (wc.m_nAlign == 3)
											oTable.Cell(rowcount, colcount).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
									}

									if (!wc.WdBorder[2].Key.Equals(0))
									{
										oTable.Cell(rowcount, colcount).Range.Borders[WdBorderType.wdBorderRight].LineStyle = WdLineStyle.wdLineStyleSingle;
										oTable.Cell(rowcount, colcount).Range.Borders[WdBorderType.wdBorderRight].LineWidth = wc.WdBorder[2].Value.m_borderWidth;
										oTable.Cell(rowcount, colcount).Range.Borders[WdBorderType.wdBorderRight].Color = wc.WdBorder[2].Value.m_color;
									}

									prevCellType = EPrevType.Content;
								}
							}

							colcount = 0;
						}

						// Vertical merges are deferred as in SaveOnlyWordTable: each queued (row,
						// column, span) merges downward and takes the background of the row where
						// it starts.
						foreach (Object[] obj2 in mergelist)
						{
							int x1 = (int)obj2[0];
							int y1 = (int)obj2[1];
							int sum = (int)obj2[2];

							oTable.Cell(x1, y1).Merge(oTable.Cell(x1 + (sum - 1), y1));
							byte bg_r = wt.m_vtRow[x1 - 1].HeaderBackGroundR;
							byte bg_g = wt.m_vtRow[x1 - 1].HeaderBackGroundG;
							byte bg_b = wt.m_vtRow[x1 - 1].HeaderBackGroundB;
							oTable.Cell(x1, y1).Shading.BackgroundPatternColor = (WdColor)System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(0, bg_r, bg_g, bg_b));
						}

						if (!wt.WdBorder[0].Key.Equals(0))
						{
							oTable.Range.Borders[WdBorderType.wdBorderLeft].LineStyle = WdLineStyle.wdLineStyleSingle;
							oTable.Range.Borders[WdBorderType.wdBorderLeft].LineWidth = wt.WdBorder[0].Value.m_borderWidth;
							oTable.Range.Borders[WdBorderType.wdBorderLeft].Color = wt.WdBorder[0].Value.m_color;
						}

						if (!wt.WdBorder[1].Key.Equals(0))
						{
							oTable.Range.Borders[WdBorderType.wdBorderTop].LineStyle = WdLineStyle.wdLineStyleSingle;
							oTable.Range.Borders[WdBorderType.wdBorderTop].LineWidth = wt.WdBorder[1].Value.m_borderWidth;
							oTable.Range.Borders[WdBorderType.wdBorderTop].Color = wt.WdBorder[1].Value.m_color;
						}

						if (!wt.WdBorder[2].Key.Equals(0))
						{
							oTable.Range.Borders[WdBorderType.wdBorderRight].LineStyle = WdLineStyle.wdLineStyleSingle;
							oTable.Range.Borders[WdBorderType.wdBorderRight].LineWidth = wt.WdBorder[2].Value.m_borderWidth;
							oTable.Range.Borders[WdBorderType.wdBorderRight].Color = wt.WdBorder[2].Value.m_color;
						}

						if (!wt.WdBorder[3].Key.Equals(0))
						{
							oTable.Range.Borders[WdBorderType.wdBorderBottom].LineStyle = WdLineStyle.wdLineStyleSingle;
							oTable.Range.Borders[WdBorderType.wdBorderBottom].LineWidth = wt.WdBorder[3].Value.m_borderWidth;
							oTable.Range.Borders[WdBorderType.wdBorderBottom].Color = wt.WdBorder[3].Value.m_color;
						}
					}
					else if (m_vtPages[page].m_vtObj[obj].m_nType == WordObjType.FormText)
					{
						cWordText cw = (cWordText)m_vtPages[page].m_vtObj[obj];

						// On table pages only text with m_bTextType false is drawn. The overlay
						// loop below draws only text with it true, so a FormText object appears in
						// at most one of the two passes.
						if (!cw.m_bTextType)
						{
							Microsoft.Office.Interop.Word.Shape WordtextShape =
							  oDoc.Application.ActiveDocument.Shapes.AddTextbox(Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal,
								(float)cw.m_rect.X, (float)cw.m_rect.Y, (float)cw.m_rect.Width, (float)cw.m_rect.Height, ref oMissing);
							WordtextShape.RelativeHorizontalPosition =
							  WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage;
							WordtextShape.RelativeVerticalPosition =
							  WdRelativeVerticalPosition.wdRelativeVerticalPositionPage;

							WordtextShape.Left = (float)(int)cw.m_rect.X;
							WordtextShape.Top = (float)(int)cw.m_rect.Y;

							if (cw.m_nAlign == 1)
							{
								WordtextShape.TextFrame.TextRange.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
							}
							else if (cw.m_nAlign == 2)
							{
								WordtextShape.TextFrame.TextRange.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphRight;
							}
							else if (cw.m_nAlign == 0)
							{
								WordtextShape.TextFrame.TextRange.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
							}

							if (cw.m_nVAlign == 1)
							{
								WordtextShape.TextFrame.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorMiddle;
							}
							else if (cw.m_nVAlign == 2)
							{
								WordtextShape.TextFrame.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorBottom;
							}
							else if (cw.m_nVAlign == 0)
							{
								WordtextShape.TextFrame.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorTop;
							}

							WordtextShape.Line.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
							WordtextShape.TextFrame.TextRange.Text = cw.m_string;
							WordtextShape.TextFrame.TextRange.Font.Name = cw.m_font;
							WordtextShape.TextFrame.TextRange.Font.Color = (WdColor)System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(0, cw.m_Red, cw.m_Green, cw.m_Blue));
							WordtextShape.TextFrame.TextRange.Font.Size = (float)cw.m_size * 100 - (float)0.3; //디자이너에 보이는것보다 조금 크게 나옴

							if (cw.m_bUnderLine)
							{
								WordtextShape.TextFrame.TextRange.Font.Underline = WdUnderline.wdUnderlineSingle;
								WordtextShape.TextFrame.TextRange.Font.UnderlineColor = (WdColor)System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(0, cw.m_TxtDecoColorR, cw.m_TxtDecoColorG, cw.m_TxtDecoColorB));
							}

							if (cw.m_bltalic)
							{
								WordtextShape.TextFrame.TextRange.Font.Italic = -1;
							}

							if (cw.m_bBold)
							{
								WordtextShape.TextFrame.TextRange.Font.Bold = (int)WdParagraphAlignment.wdAlignParagraphCenter;
							}
							shapeindex++;
						}
					}
					else if (m_vtPages[page].m_vtObj[obj].m_nType == WordObjType.FormArticle)
					{
						cWordArticle ca = (cWordArticle)m_vtPages[page].m_vtObj[obj];

						Microsoft.Office.Interop.Word.Shape imageShape = oDoc.Application.ActiveDocument.Shapes.AddPicture(
							ca.m_name, ref oMissing, ref oMissing, (float)ca.m_rect.X, (float)ca.m_rect.Y, (float)ca.m_rect.Width, (float)ca.m_rect.Height, ref oMissing);

						imageShape.RelativeHorizontalPosition =
						  WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage;
						imageShape.RelativeVerticalPosition =
						  WdRelativeVerticalPosition.wdRelativeVerticalPositionPage;

						imageShape.Left = (float)ca.m_rect.X;
						imageShape.Top = (float)ca.m_rect.Y;
						shapeindex++;
					}

				}
			}

            oDoc.Words.Last.Select();

			for (int page = nCoverPagesCount; page < nCoverPagesCount + nTablePagesCount; page++)
			{
				for (int obj = 0; obj < m_vtPages[page].m_vtObj.Count; obj++)
				{
					// Last-page-only objects are drawn after the whole table pass; as in
					// SaveOnlyWordTable, only the table-page range is scanned for them.
					if (m_vtPages[page].m_vtObj[obj].m_nType == WordObjType.FormTextLastPage)
					{
						cWordText cw = (cWordText)m_vtPages[page].m_vtObj[obj];

						if (!cw.m_bTextType)
						{
							Microsoft.Office.Interop.Word.Shape WordtextShape =
							  oDoc.Application.ActiveDocument.Shapes.AddTextbox(Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal,
								(float)cw.m_rect.X, (float)cw.m_rect.Y, (float)cw.m_rect.Width, (float)cw.m_rect.Height, ref oMissing);

							WordtextShape.RelativeHorizontalPosition =
							  WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage;
							WordtextShape.RelativeVerticalPosition =
							  WdRelativeVerticalPosition.wdRelativeVerticalPositionPage;

							WordtextShape.Left = (float)(int)cw.m_rect.X;
							WordtextShape.Top = (float)(int)cw.m_rect.Y;

							if (cw.m_nAlign == 1)
							{
								WordtextShape.TextFrame.TextRange.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
							}
							else if (cw.m_nAlign == 2)
							{
								WordtextShape.TextFrame.TextRange.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphRight;
							}
							else if (cw.m_nAlign == 0)
							{
								WordtextShape.TextFrame.TextRange.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
							}

							if (cw.m_nVAlign == 1)
							{
								WordtextShape.TextFrame.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorMiddle;
							}
							else if (cw.m_nVAlign == 2)
							{
								WordtextShape.TextFrame.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorBottom;
							}
							else if (cw.m_nVAlign == 0)
							{
								WordtextShape.TextFrame.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorTop;
							}

							WordtextShape.Line.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
							WordtextShape.TextFrame.TextRange.Text = cw.m_string;
							WordtextShape.TextFrame.TextRange.Font.Name = cw.m_font;
							WordtextShape.TextFrame.TextRange.Font.Color = (WdColor)System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(0, cw.m_Red, cw.m_Green, cw.m_Blue));
							WordtextShape.TextFrame.TextRange.Font.Size = (float)cw.m_size * 100 - (float)0.3;

							if (cw.m_bUnderLine)
							{
								WordtextShape.TextFrame.TextRange.Font.Underline = WdUnderline.wdUnderlineSingle;
								WordtextShape.TextFrame.TextRange.Font.UnderlineColor = (WdColor)System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(0, cw.m_TxtDecoColorR, cw.m_TxtDecoColorG, cw.m_TxtDecoColorB));
							}

							if (cw.m_bltalic)
							{
								WordtextShape.TextFrame.TextRange.Font.Italic = -1;
							}

							if (cw.m_bBold)
							{
								WordtextShape.TextFrame.TextRange.Font.Bold = (int)WdParagraphAlignment.wdAlignParagraphCenter;
							}
						}
					}
					else if (m_vtPages[page].m_vtObj[obj].m_nType == WordObjType.FormArticleLastPage)
					{
						cWordArticle ca = (cWordArticle)m_vtPages[page].m_vtObj[obj];

						Microsoft.Office.Interop.Word.Shape imageShape = oDoc.Application.ActiveDocument.Shapes.AddPicture(
							ca.m_name, ref oMissing, ref oMissing, (float)ca.m_rect.X, (float)ca.m_rect.Y, (float)ca.m_rect.Width, (float)ca.m_rect.Height, ref oMissing);

						imageShape.RelativeHorizontalPosition =
						  WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage;
						imageShape.RelativeVerticalPosition =
						  WdRelativeVerticalPosition.wdRelativeVerticalPositionPage;

						imageShape.Left = (float)ca.m_rect.X;
						imageShape.Top = (float)ca.m_rect.Y;
					}
				}
			}


			//이 밑에 부분에서 첫페이지, 내용, 뒷면 이미지 오브젝트를 오버레이 해 줌

			bool bReuseCurrentSection = false;
			// When there are no cover or table pages, the first overlay page reuses the current
			// section instead of inserting a break, which avoids a leading blank page.
			if ((nCoverPagesCount + nTablePagesCount) == 0)
				bReuseCurrentSection = true;

			// pagePos numbers, in order, the overlay sections that ask for page numbers. With
			// overlay pages A numbered, B not and C numbered, A's footer starts at 1 and C's at 2,
			// and each restarts numbering at its own section.
			int pagePos = 1;

			// Every page after the cover and table groups becomes a new section with zero margins:
			// landscape when m_nPageRoate is 1, portrait otherwise. When bReuseCurrentSection is
			// set, the first such page takes over the section already open instead of inserting a
			// break. The flag is then cleared, so later pages break normally.
			for (int vi = nCoverPagesCount + nTablePagesCount; vi <m_vtPages.Count; vi++)
			{
				if (m_vtPages[vi].m_nPageRoate == 1)
				{
					if (bReuseCurrentSection)
					{
						bReuseCurrentSection = false;
					}
					else
					{
						oDoc.Words.Last.InsertBreak(WdBreakType.wdSectionBreakNextPage);
					}
					oDoc.Words.Last.Select();
					oDoc.Words.Last.PageSetup.BottomMargin = 0;
					oDoc.Words.Last.PageSetup.LeftMargin = 0;
					oDoc.Words.Last.PageSetup.RightMargin = 0;
					oDoc.Words.Last.PageSetup.TopMargin = 0;
					oDoc.Sections[oDoc.Sections.Count].PageSetup.Orientation = WdOrientation.wdOrientLandscape;

					// For page numbers, the header and footer distances are set to zero. The
					// footer is unlinked from the previous section before the centered number is
					// added, so the numbering and its restart at pagePos apply to this section
					// only.
					if (m_vtPages[vi].m_bStartPageNum)
					{
						oDoc.Sections[oDoc.Sections.Count].PageSetup.FooterDistance = 0;
						oDoc.Sections[oDoc.Sections.Count].PageSetup.HeaderDistance = 0;
						HeaderFooter footer = oDoc.Sections[oDoc.Sections.Count].Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary];
						HeaderFooter header = oDoc.Sections[oDoc.Sections.Count].Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary];
						footer.LinkToPrevious = false;
						footer.PageNumbers.Add(WdPageNumberAlignment.wdAlignPageNumberCenter, oMissing);

						footer.PageNumbers.RestartNumberingAtSection = true;
						footer.PageNumbers.StartingNumber = pagePos++;

						header.Range.ParagraphFormat.SpaceAfter = 0;
						header.Range.ParagraphFormat.LineSpacing = 1;
					}
				}
				else
				{
					if (bReuseCurrentSection)
					{
						bReuseCurrentSection = false;
					}
					else
					{
						oDoc.Words.Last.InsertBreak(WdBreakType.wdSectionBreakNextPage);
					}
					oDoc.Words.Last.Select();
					oDoc.Words.Last.PageSetup.BottomMargin = 0;
					oDoc.Words.Last.PageSetup.LeftMargin = 0;
					oDoc.Words.Last.PageSetup.RightMargin = 0;
					oDoc.Words.Last.PageSetup.TopMargin = 0;
					oDoc.Sections[oDoc.Sections.Count].PageSetup.Orientation = WdOrientation.wdOrientPortrait;

					if (m_vtPages[vi].m_bStartPageNum)
					{
						oDoc.Sections[oDoc.Sections.Count].PageSetup.FooterDistance = 0;
						oDoc.Sections[oDoc.Sections.Count].PageSetup.HeaderDistance = 0;
						HeaderFooter footer = oDoc.Sections[oDoc.Sections.Count].Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary];
						HeaderFooter header = oDoc.Sections[oDoc.Sections.Count].Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary];
						footer.LinkToPrevious = false;
						footer.PageNumbers.Add(WdPageNumberAlignment.wdAlignPageNumberCenter, oMissing);

						footer.PageNumbers.RestartNumberingAtSection = true;
						footer.PageNumbers.StartingNumber = pagePos++;

						header.Range.ParagraphFormat.SpaceAfter = 0;
						header.Range.ParagraphFormat.LineSpacing = 1;
					}
				}
				// Objects are drawn in list order. On overlay pages only FormArticle and FormText
				// objects are handled.
				for (int obj = 0; obj < m_vtPages[vi].m_vtObj.Count; obj++)
				{
					if (m_vtPages[vi].m_vtObj[obj].m_nType == WordObjType.FormArticle)
					{
						cWordArticle ca = (cWordArticle)m_vtPages[vi].m_vtObj[obj];

						// A background picture ignores its rect size: it fills the page from the
						// rect's X and Y and sits behind the text. Other pictures keep their rect
						// size and can carry an outline, a URL link or a bookmark.
						if (ca.m_bBackground)
						{
							WordimageShape = oDoc.Application.ActiveDocument.Shapes.AddPicture(
								  ca.m_name, ref oMissing, ref oMissing, ca.m_rect.X, ca.m_rect.Y,
									  m_vtPages[vi].m_PageWidth, m_vtPages[vi].m_PageHeight, ref oMissing);

							WordimageShape.WrapFormat.Type = WdWrapType.wdWrapBehind;
						}
						else
						{
							// 이미지 끼워넣기
							WordimageShape = oDoc.Application.ActiveDocument.Shapes.AddPicture(
							ca.m_name, ref oMissing, ref oMissing, (float)ca.m_rect.X, (float)ca.m_rect.Y,
				(float)ca.m_rect.Width, (float)ca.m_rect.Height, ref oMissing);

							if (ca.m_bOutline)//이미지 테두리
							{
								WordimageShape.Line.Weight = 1;
							}
							// A picture with a URL gets an external hyperlink on the shape. A
							// picture without one gets a bookmark named m_strSerail at the shape's
							// anchor, which is the target of title-cell links whose row serial
							// matches.
							if (ca.m_UrlLink.CompareTo("") != 0) //하이퍼링크 URL 복사
							{
								var _hyperaddress = ca.m_UrlLink;
								oDoc.Hyperlinks.Add(WordimageShape, _hyperaddress, oMissing, oMissing, oMissing, oMissing);
							}
							else // SerialID참조 대상컨텐츠의 내부링크 정보
							{
								var sid = oDoc.Bookmarks;
								sid.Add(ca.m_strSerail, WordimageShape.Anchor);
							}
						}

						// 이미지 오브젝트 시계방향 회전
						string strrotateangle = ca.m_RotateAngle;
						// m_RotateAngle holds one of the strings set by AddPicture. A null or
						// unknown value matches no case and leaves the picture unrotated.
						// Background pictures are rotated in the same way.
						switch (strrotateangle)
						{
							case "0":
								break;
							case "90":
								// 이미지 회전으로 이미지 좌표가 변하는거 보정하기
								WordimageShape.ThreeD.RotationZ = 90;
								// A 90- or 270-degree turn swaps the visible width and height
								// around the same center, so the shape is shifted to put the
								// turned box's corner at the rect's corner. For a 200 by 100 rect,
								// Left drops by 50 and Top increases by 50, so the turned 100 by
								// 200 image starts at the rect's X and Y.
								float pivotx1 = (float)ca.m_rect.Width / 2;
								float pivoty1 = (float)ca.m_rect.Height / 2;
								float diffpivot = pivotx1 - pivoty1;
								float diffpivot2 = pivoty1 - pivotx1;
								WordimageShape.Left -= diffpivot;
								WordimageShape.Top -= diffpivot2;
								break;
							case "180":
								WordimageShape.ThreeD.RotationZ = 180;
								break;
							case "270":
								// 이미지 회전으로 이미지 좌표가 변하는거 보정하기
								WordimageShape.ThreeD.RotationZ = 270;
								float pivotx2 = (float)ca.m_rect.Width / 2;
								float pivoty2 = (float)ca.m_rect.Height / 2;
								float diffpivot3 = pivotx2 - pivoty2;
								float diffpivot4 = pivoty2 - pivotx2;
								WordimageShape.Left -= diffpivot3;
								WordimageShape.Top -= diffpivot4;
								break;
						}
						
					}
					else if (m_vtPages[vi].m_vtObj[obj].m_nType == WordObjType.FormText)
					{
						cWordText cw = (cWordText)m_vtPages[vi].m_vtObj[obj];

						// 텍스트박스 안에 텍스트 일 때
						if (cw.m_bTextType)
						{
							// The value 1 cast to MsoTextOrientation is horizontal orientation,
							// the same as the msoTextOrientationHorizontal used in the other
							// passes.
							int type = 1;

							// The box is created 10 units to the left of the rect, but Left and
							// Top are reset to the truncated rect coordinates once it has been
							// switched to page-relative positioning.
							Microsoft.Office.Interop.Word.Shape outputshape = oDoc.Application.ActiveDocument.Shapes.AddTextbox((Microsoft.Office.Core.MsoTextOrientation)type,
								(float)cw.m_rect.X - 10, (float)cw.m_rect.Y, (float)cw.m_rect.Width, (float)cw.m_rect.Height, ref oMissing);


							outputshape.RelativeHorizontalPosition =
							WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage;
							outputshape.RelativeVerticalPosition =
							  WdRelativeVerticalPosition.wdRelativeVerticalPositionPage;

							outputshape.Left = (float)(int)cw.m_rect.X;
							outputshape.Top = (float)(int)cw.m_rect.Y;

							if (cw.m_nAlign == 1)
							{
								outputshape.TextFrame.TextRange.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
							}
							else if (cw.m_nAlign == 2)
							{
								outputshape.TextFrame.TextRange.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphRight;
							}
							else if (cw.m_nAlign == 0)
							{
								outputshape.TextFrame.TextRange.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
							}

							if (cw.m_nVAlign == 1)
							{
								outputshape.TextFrame.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorMiddle;
							}
							else if (cw.m_nVAlign == 2)
							{
								outputshape.TextFrame.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorBottom;
							}
							else if (cw.m_nVAlign == 0)
							{
								outputshape.TextFrame.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorTop;
							}

							// 박스테두리 유무
							if (cw.m_BorderThickness.Top == 0 ||
								(cw.m_BorderColorR == 255 && cw.m_BorderColorG == 255 && cw.m_BorderColorB == 255))
							{
								// The box outline is hidden when the top thickness is 0 or the
								// border color is pure white. Otherwise a solid line is drawn in
								// the border color with a weight equal to the top thickness; only
								// the Top side of m_BorderThickness is read.
								outputshape.Line.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
							}
							else
							{
								outputshape.Line.Visible = Microsoft.Office.Core.MsoTriState.msoTrue;
								outputshape.Line.DashStyle = Microsoft.Office.Core.MsoLineDashStyle.msoLineSolid;
								outputshape.Line.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(cw.m_BorderColorR, cw.m_BorderColorG, cw.m_BorderColorB));
								outputshape.Line.Weight = ((float)cw.m_BorderThickness.Top);
							}

							if (cw.m_bUnderLine)
							{
								outputshape.TextFrame.TextRange.Font.Underline = WdUnderline.wdUnderlineSingle;
								outputshape.TextFrame.TextRange.Font.UnderlineColor = (WdColor)System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(0, cw.m_TxtDecoColorR, cw.m_TxtDecoColorG, cw.m_TxtDecoColorB));
							}

							if (cw.m_bltalic)
							{
								outputshape.TextFrame.TextRange.Font.Italic = 1;
							}

							// 줄간격으로 조절
							outputshape.TextFrame.TextRange.Text = cw.m_string;
							outputshape.TextFrame.TextRange.Font.Name = cw.m_font;
							outputshape.TextFrame.TextRange.Font.Color = (WdColor)System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(0, cw.m_Red, cw.m_Green, cw.m_Blue));
							// 텍스트 사이즈 조절
							outputshape.TextFrame.TextRange.Font.Size = (float)cw.m_size * 100 - (float)0.3;
							// The line spacing is fixed at 10.2 points whatever the font size.
							outputshape.TextFrame.TextRange.ParagraphFormat.LineSpacing = (float)10.2;

							if (cw.m_bBold)
							{
								outputshape.TextFrame.TextRange.Font.Bold =  1;
							}
						}
					}
				}
			}

			int i2 = 0;
			int j = 0;

			// isAddedTable guards the link pass so that a layout with no tables does not reach a
			// null wt. Every table added is linked in turn.
			if (isAddedTable)
			foreach (var addedTable in addedTables)
			{
				// Each table gets its own pass, with i2 and j reset, walking the same model rows
				// that built it so the Word cell coordinates line up. The link sources and
				// restyling are the same as in SaveOnlyWordTable.
				wt = addedTable.Key;
				oTable = addedTable.Value;
				i2 = 0;
				j = 0;
				foreach (cWordTable.cWordRow wr in wt.m_vtRow)
				{
					i2++;

					foreach (cWordTable.cWordRow.cWordCell wc in wr.m_vtCell)
					{
						j++;

						if (wc.m_bTitle == true)
						{
							object LinkURL = null;
							object Serial = null;

							if (wr.m_strLinkURL.CompareTo("") != 0) //하이퍼링크 URL 복사
							{
								LinkURL = wr.m_strLinkURL;

								oDoc.Hyperlinks.Add(oTable.Cell(i2, j).Range, ref LinkURL, ref oMissing, ref oMissing, ref oMissing, ref oMissing);

								oTable.Cell(i2, j).Range.Font.Size = (float)wc.m_size * 100;
								oTable.Cell(i2, j).Range.Font.Color = (WdColor)System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(0, wc.m_Red, wc.m_Green, wc.m_Blue));
								oTable.Cell(i2, j).Range.Font.Name = wc.m_font;

								if (wc.m_bBold)
									oTable.Cell(i2, j).Range.Font.Bold = (int)WdParagraphAlignment.wdAlignParagraphCenter;
								else
									oTable.Cell(i2, j).Range.Font.Bold = (int)WdParagraphAlignment.wdAlignParagraphLeft;

								oTable.Cell(i2, j).Range.Font.Underline = WdUnderline.wdUnderlineNone;

							}
							else if (wc.m_TitleUrl.CompareTo("") != 0) //제목링크 있으면
							{
								if (wc.m_TitleUrl != "")
								{
									LinkURL = wc.m_TitleUrl;

									oDoc.Hyperlinks.Add(oTable.Cell(i2, j).Range, ref LinkURL, ref oMissing, ref oMissing, ref oMissing, ref oMissing);
								}
								else
								{

									LinkURL = wr.m_strLinkURL;

									oDoc.Hyperlinks.Add(oTable.Cell(i2, j).Range, ref LinkURL, ref oMissing, ref oMissing, ref oMissing, ref oMissing);
								}

								oDoc.Hyperlinks.Add(oTable.Cell(i2, j).Range, ref LinkURL, ref oMissing, ref oMissing, ref oMissing, ref oMissing);

								oTable.Cell(i2, j).Range.Font.Size = (float)wc.m_size * 100;
								oTable.Cell(i2, j).Range.Font.Color = (WdColor)System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(0, wc.m_Red, wc.m_Green, wc.m_Blue));
								oTable.Cell(i2, j).Range.Font.Name = wc.m_font;

								if (wc.m_bBold)
									oTable.Cell(i2, j).Range.Font.Bold = (int)WdParagraphAlignment.wdAlignParagraphCenter;
								else
									oTable.Cell(i2, j).Range.Font.Bold = (int)WdParagraphAlignment.wdAlignParagraphLeft;

								oTable.Cell(i2, j).Range.Font.Underline = WdUnderline.wdUnderlineSingle;

								oTable.Cell(i2, j).Range.Font.Color = WdColor.wdColorBlue;

							}
							else // 내부 링크 대상 콘텐츠
							{

								Serial = wr.m_strSerial;

								oDoc.Hyperlinks.Add(oTable.Cell(i2, j).Range, ref oMissing, ref Serial, ref oMissing, ref oMissing, ref oMissing);

								oTable.Cell(i2, j).Range.Font.Size = (float)wc.m_size * 100;
								oTable.Cell(i2, j).Range.Font.Color = (WdColor)System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(0, wc.m_Red, wc.m_Green, wc.m_Blue));
								oTable.Cell(i2, j).Range.Font.Name = wc.m_font;

								if (wc.m_bBold)
									oTable.Cell(i2, j).Range.Font.Bold = (int)WdParagraphAlignment.wdAlignParagraphCenter;
								else
									oTable.Cell(i2, j).Range.Font.Bold = (int)WdParagraphAlignment.wdAlignParagraphLeft;

								oTable.Cell(i2, j).Range.Font.Underline = WdUnderline.wdUnderlineNone;
							}
						}
					}
					j = 0;
				}
			}

			
			if (nCoverInserted == 0)
			{
				oDoc.Words.First.Select();
				oDoc.Words.First.Delete(ref oMissing, ref oMissing);
			}

			// m_StrFileFomat selects the format by exact match: "odt" gives OpenDocument text,
			// "pdf" gives PDF, and anything else saves with the SaveAs2 defaults. A null value
			// throws here, and the method returns false.
			if (m_StrFileFomat.CompareTo("odt") == 0)
			{
				oDoc.SaveAs2(fn, WdSaveFormat.wdFormatOpenDocumentText);
			}
			else if (m_StrFileFomat.CompareTo("pdf") == 0)
			{
				oDoc.SaveAs2(fn, WdSaveFormat.wdFormatPDF);
			}
			else
			{
				oDoc.SaveAs2(fn);
			}

			
			object saveChanges = WdSaveOptions.wdDoNotSaveChanges;
			object originalFormat =
			  WdOriginalFormat.wdOriginalDocumentFormat;
			object routeDocument = false;

			((_Document)oDoc).Close(ref saveChanges, ref originalFormat, ref routeDocument);

			oDoc = null;

			((_Application)oWord).Quit(ref oMissing, ref oMissing, ref oMissing);
			oWord = null;
			}
			catch (Exception ex)
			{
				// Failures are only logged; unlike SaveOnlyWordTable, no message box is shown
				// before false is returned.
				Log4NetUtil.LogMessageToFile(LogLevel.Error, "WordGenerator.WordSaveAS() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")");
				Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
				Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
				Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
				Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());
				return false;
			}

			return true;

		}

		#region Rowspan 테두리 적용시 return number type list 
		/// <summary>
		/// Maps a WPF Thickness and its colors to four (key, cBorder) pairs in the order left, top,
		/// right, bottom. Each side is scaled by 100 / 12.5 and matched to the WdLineWidth whose
		/// numeric value is nearest. For example, thickness 1 gives 8, which is wdLineWidth100pt;
		/// 0.2 gives 1.6, nearest to 2, which is wdLineWidth025pt; and 0 gives key 0. The export
		/// code treats key 0 as no border.
		/// </summary>
		public static Func<Thickness, byte[][], List<KeyValuePair<int, cWordTable.cBorder>>> match_neighbor = (target, targetcolors) =>
		{
			Thickness tn_reval = new Thickness(
				(target.Left * 100 / 12.5),
				(target.Top * 100 / 12.5),
				(target.Right * 100 / 12.5),
				(target.Bottom * 100 / 12.5)
				);

			// The enum values become dictionary keys 2, 4, 6, 8, 12, 18, 24, 36 and 48, for widths
			// from a quarter point to six points. Key 0 is added with a quarter-point value, so a
			// zero thickness still has an entry but reads as no border.
			var borderlist = Enum.GetValues(typeof(Microsoft.Office.Interop.Word.WdLineWidth)).Cast<Microsoft.Office.Interop.Word.WdLineWidth>().ToDictionary(x => (int)x, x => x);
			borderlist.Add(0, Microsoft.Office.Interop.Word.WdLineWidth.wdLineWidth025pt);

			var returns = new List<KeyValuePair<int, cWordTable.cBorder>>();


         #region Rowspan for Subtitle

         // orl holds, for left, top, right and bottom in that order, the dictionary entry whose
         // key is nearest to the scaled thickness; OrderBy by distance followed by First picks the
         // smallest distance.
         var orl = new[]{borderlist.OrderBy(x => Math.Abs(x.Key - tn_reval.Left)).First(),
         borderlist.OrderBy(x => Math.Abs(x.Key - tn_reval.Top)).First(),
         borderlist.OrderBy(x => Math.Abs(x.Key - tn_reval.Right)).First(),
         borderlist.OrderBy(x => Math.Abs(x.Key - tn_reval.Bottom)).First()
         };

         // A single color is copied to all four sides. Otherwise targetcolors must hold four
         // entries, one per side in the same order, because the loop below reads indices 0 to 3.
         if (targetcolors.GetLength(0).Equals(1))
         {
            var rgb = new byte[] { targetcolors[0][0], targetcolors[0][1], targetcolors[0][2] };

            targetcolors = new byte[4][];
            for (int k = 0; k < 4; k++)
            {
               targetcolors[k] = new byte[3];
               for (int z = 0; z < 3; z++)
               {
                  targetcolors[k][z] = rgb[z];

               }
            }
         }

         // Each side's entry keeps the matched key, which the export code compares with 0,
         // together with a cBorder holding the width and the side's color converted through ToOle.
         for (int i = 0; i < 4; i++)
         {
            var tempbd = new cWordTable.cBorder();
            tempbd.m_borderWidth = orl[i].Value;
            tempbd.m_color = (Microsoft.Office.Interop.Word.WdColor)System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(0, targetcolors[i][0], targetcolors[i][1], targetcolors[i][2]));
            returns.Add(new KeyValuePair<int, cWordTable.cBorder>(orl[i].Key, tempbd));
         }


         #endregion

         return returns;
		};
		#endregion

		/// <summary>
		/// Scans the running processes for a main window title equal to AppId and returns the first
		/// match's process id. It returns int.MaxValue when nothing matches, so callers must test
		/// for that value and not for zero.
		/// </summary>
		public static int GetProcessIdByWindowTitle(string AppId)
		{
			Process[] Pro = Process.GetProcesses();

			for (int i = 0; i < Pro.Length; i++)
			{
				if (Pro[i].MainWindowTitle.Equals(AppId))
				{
					return Pro[i].Id;
				}
			}
			return int.MaxValue;
		}

		[DllImport("user32.dll")]
		private static extern int GetWindowThreadProcessId(int hWnd, out int lpdwProcessId);


		/// <summary>
		/// Base class for page objects. m_nType tells the export loops which subclass to cast to:
		/// FromTable to cWordTable; FormText and FormTextLastPage to cWordText; and FormArticle,
		/// FormArticleLastPage and FormCover to cWordArticle.
		/// </summary>
		public class cWordObj
		{
			public WordObjType m_nType;
		}
		/// <summary>
		/// A positioned text run. CWordPage.AddText has already snapped m_rect to whole numbers,
		/// and m_size is the font size divided by 100. m_bTextType picks the pass that draws it:
		/// false for table pages, true for overlay pages.
		/// </summary>
		protected class cWordText : cWordObj
		{
			public string m_string;
			public Rect m_rect;
			public double m_size;
			public string m_font;
			public byte m_Red;
			public byte m_Green;
			public byte m_Blue;
			public int m_nAlign;
			public int m_nVAlign;
			public bool m_bBold;
			public bool m_bUnderLine;
			public bool m_bltalic;
			public byte m_TxtDecoColorR;
			public byte m_TxtDecoColorG;
			public byte m_TxtDecoColorB;
			public bool m_bTextType;
			public byte m_MainTitleRed;
			public byte m_MainTitleGreen;
			public byte m_MainTitleBlue;
			public Thickness m_BorderThickness;
			public byte m_BorderColorR;
			public byte m_BorderColorG;
			public byte m_BorderColorB;
         public bool m_bIsLastPageOnly;
		}
		/// <summary>
		/// A positioned picture. m_name is the image file path given to Word, m_RotateAngle is "0",
		/// "90", "180", "270" or null, and m_strSerail is the bookmark name used when m_UrlLink is
		/// empty.
		/// </summary>
		protected class cWordArticle : cWordObj
		{
			public string m_name;
			public Rect m_rect;
			public int m_orgW;
			public int m_orgH;
			public string m_format;
			public bool m_bBackground;
         public bool m_bOutline;
			public string m_UrlLink;
			public string m_RotateAngle;
			public bool m_cover;
         public string m_strSerail;
         public bool m_bIsLastPageOnly;
		}

		/// <summary>
		/// A table that can be rendered two ways: the Word export reads m_vtRow and the border
		/// lists directly, while GetTable emits it as a markup string.
		/// </summary>
		public class cWordTable : cWordObj
		{

			public bool ThickBoder;
			public byte TableOutLineColorR;
			public byte TableOutLineColorG;
			public byte TableOutLineColorB;
			/// <summary>
			/// The table outline for each side, from index 0 left to 3 bottom, built by
			/// match_neighbor from the constructor's thickness and color.
			/// </summary>
			public List<KeyValuePair<int, cBorder>> WdBorder;
			public int X;
			public int Y;
			public int Width;
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;

			private const string TABLE_START = "<TABLE BorderFill=\"2\" CellSpacing=\"0\" ColCount=\"{0}\" PageBreak=\"Cell\" RepeatHeader=\"true\" RowCount=\"{1}\"><SHAPEOBJECT InstId=\"1739180487\" Lock=\"false\" NumberingType=\"Table\" TextWrap=\"InFrontOfText\" ZOrder=\"{2}\"><SIZE Height=\"{3}\" HeightRelTo=\"Absolute\" Protect=\"false\" Width=\"{4}\" WidthRelTo=\"Absolute\"/><POSITION AffectLSpacing=\"false\" AllowOverlap=\"false\" FlowWithText=\"true\" HoldAnchorAndSO=\"false\" HorzAlign=\"Left\" HorzOffset=\"{5}\" HorzRelTo=\"Paper\" TreatAsChar=\"false\" VertAlign=\"Top\" VertOffset=\"{6}\" VertRelTo=\"Paper\"/><OUTSIDEMARGIN Left=\"{7}\" Top=\"{8}\" Right=\"{9}\" Bottom=\"{10}\"/></SHAPEOBJECT><INSIDEMARGIN Bottom=\"141\" Left=\"510\" Right=\"510\" Top=\"141\"/>";
			private const string TABLE_BORDER = "<CELLZONELIST Count=\"1\"><CELLZONE BorderFill=\"4\" EndColAddr=\"{0}\" EndRowAddr=\"{1}\" StartColAddr=\"0\" StartRowAddr=\"0\"/></CELLZONELIST>";
			private const string TABLE_END = "</TABLE>";

			public List<cWordRow> m_vtRow = new List<cWordRow>();

			private int maxCol = 0;


			public cWordTable(int X, int Y, int Width, int Left, int Top, int Right, int Bottom, bool ThickBoder, Thickness _TableBoderOutLine, byte R, byte G, byte B)
			{
				this.X = X;
				this.Y = Y;
				this.Width = Width;
				this.Left = Left;
				this.Top = Top;
				this.Right = Right;
				this.Bottom = Bottom;
				m_nType = WordObjType.FromTable;
				this.ThickBoder = ThickBoder;
				TableOutLineColorR = R;
				TableOutLineColorG = G;
				TableOutLineColorB = B;
				// All four outline sides share the single R, G, B color.
				WdBorder = match_neighbor(_TableBoderOutLine, new[] { new[] { R, G, B } });
			}

			/// <summary>
			/// Appends a row built by cWordRow and returns it so the caller can add cells to it.
			/// The second-border arguments default to a zero thickness, which maps every WdBorder2
			/// side to key 0, meaning no border.
			/// </summary>
			public cWordRow AddRow(int Height, byte _HeaderBackGroundR, byte _HeaderBackGroundG, byte _HeaderBackGroundB, byte _HeaderBorderBrushR, byte _HeaderBorderBrushG, byte _HeaderBorderBrushB, Thickness _HeaderBorderOutLine, bool _bSubTitle, string _strLinkURL, string _strSerial, byte _HeaderBorderBrushR2 = 0, byte _HeaderBorderBrushG2 = 0, byte _HeaderBorderBrushB2 = 0, Thickness _HeaderBorderOutLine2 = default(Thickness), bool bDisableTop = false)
			{
				cWordRow wr = new cWordRow(Height, _HeaderBackGroundR, _HeaderBackGroundG, _HeaderBackGroundB, _HeaderBorderBrushR, _HeaderBorderBrushG, _HeaderBorderBrushB, _HeaderBorderOutLine, _bSubTitle, _strLinkURL, _strSerial, _HeaderBorderBrushR2, _HeaderBorderBrushG2, _HeaderBorderBrushB2, _HeaderBorderOutLine2, bDisableTop);
				m_vtRow.Add(wr);
				return wr;
			}

			/// <summary>
			/// Returns the cell count of the widest row. Max throws on an empty m_vtRow, so rows
			/// must be added before the export reads this.
			/// </summary>
			public int GetColCount()
			{
				return m_vtRow.Max(x => x.m_vtCell.Count);
			}


         /// <summary>
         /// Returns the index of the first row whose cell count is not 1, or 0 when there are no
         /// rows or every row has exactly one cell. For example, cell counts 1, 1, 4 give 2.
         /// </summary>
         public int GetColumsRowindex()
         {
            int rownumber = 0;
            var findrow = m_vtRow.FirstOrDefault(x => !x.m_vtCell.Count.Equals(1));

            if (findrow != null)
            {
               
               rownumber = m_vtRow.IndexOf(findrow);
               
            }

            return rownumber;
         }

			/// <summary>
			/// Height of the first row; m_vtRow must not be empty.
			/// </summary>
			public int GetRowHeight()
			{
				return m_vtRow[0].Height;
			}

			/// <summary>
			/// Returns "" for a table without rows. Otherwise it sums the row heights and finds the
			/// widest row: heights 20 and 30 with 3 and 5 cells give a height of 50 and a maxCol of
			/// 5. nObjCount goes into the start tag and is then incremented, and nTextCount
			/// advances once per cell through GetRow.
			/// </summary>
			public string GetTable(ref int nTextCount, ref int nObjCount)
			{
				if (m_vtRow.Count == 0) return "";

				string tableString = "";

				double height = m_vtRow[0].Height;
				maxCol = m_vtRow[0].GetColCount();

				for (int i = 1; i < m_vtRow.Count; i++)
				{
					height += m_vtRow[i].Height;
					if (maxCol < m_vtRow[i].GetColCount())
						maxCol = m_vtRow[i].GetColCount();
				}

				// The placeholders {0} to {10} take, in order: the column count, the row count,
				// the object counter, the total height, Width, X, Y, Left, Top, Right and Bottom.
				tableString += string.Format(TABLE_START, maxCol, m_vtRow.Count, nObjCount, height, Width, X, Y, Left, Top, Right, Bottom);

				// The cell zone covers the 0-based addresses from (0, 0) to (maxCol - 1, row count
				// - 1), which is the whole table.
				if (ThickBoder)
					tableString += string.Format(TABLE_BORDER, maxCol - 1, m_vtRow.Count - 1);

				for (int i = 0; i < m_vtRow.Count; i++)
				{
					tableString += m_vtRow[i].GetRow(ref nTextCount, i, maxCol);
				}

				nObjCount++;

				tableString += TABLE_END;

				return tableString;
			}

			/// <summary>
			/// One table row, with its height, background color, two border sets and link data;
			/// WdBorder and WdBorder2 are read by index, from 0 left to 3 bottom.
			/// </summary>
			public class cWordRow
			{
				public int Height;
				public byte HeaderBackGroundR;
				public byte HeaderBackGroundG;
				public byte HeaderBackGroundB;
				public byte HeaderBorderBrushR;
				public byte HeaderBorderBrushG;
				public byte HeaderBorderBrushB;
				public bool HeaderVisible;
				public List<KeyValuePair<int, cBorder>> WdBorder;
				public byte HeaderBorderBrushR2;
				public byte HeaderBorderBrushG2;
				public byte HeaderBorderBrushB2;
				public List<KeyValuePair<int, cBorder>> WdBorder2;
				public bool bSubTitle;
				public string m_strLinkURL;
				public string m_strSerial;

				private const string ROW_START = "<ROW>";
				private const string ROW_END = "</ROW>";

				public List<cWordCell> m_vtCell = new List<cWordCell>();

				public cWordRow(int _Height, byte _HeaderBackGroundR, byte _HeaderBackGroundG, byte _HeaderBackGroundB, byte _HeaderBorderBrushR, byte _HeaderBorderBrushG, byte _HeaderBorderBrushB, Thickness _HeaderBorderOutLine, bool _bSubTitle, string _strLinkURL, string _strSerial, byte _HeaderBorderBrushR2, byte _HeaderBorderBrushG2, byte _HeaderBorderBrushB2, Thickness _HeaderBorderOutLine2, bool bDisableTop)
				{
					Height = _Height;
					HeaderBackGroundR = _HeaderBackGroundR;
					HeaderBackGroundG = _HeaderBackGroundG;
					HeaderBackGroundB = _HeaderBackGroundB;
					HeaderBorderBrushR = _HeaderBorderBrushR;
					HeaderBorderBrushG = _HeaderBorderBrushG;
					HeaderBorderBrushB = _HeaderBorderBrushB;
					// The first border set uses the HeaderBorderBrush color on every side, and
					// WdBorder2 is built the same way from the second color and thickness.
					WdBorder = match_neighbor(_HeaderBorderOutLine, new[] { new[] { _HeaderBorderBrushR, _HeaderBorderBrushG, _HeaderBorderBrushB } });
					HeaderBorderBrushR2 = _HeaderBorderBrushR2;
					HeaderBorderBrushG2 = _HeaderBorderBrushG2;
					HeaderBorderBrushB2 = _HeaderBorderBrushB2;
					WdBorder2 = match_neighbor(_HeaderBorderOutLine2, new[] { new[] { _HeaderBorderBrushR2, _HeaderBorderBrushG2, _HeaderBorderBrushB2 } });
					// bDisableTop sets the key of WdBorder2's top entry to 0, so the export treats
					// that side as absent, while its width and color are kept.
					if (bDisableTop)
						WdBorder2[1] = new KeyValuePair<int, cBorder>(0, WdBorder2[1].Value);
               m_strSerial = _strSerial;
					m_strLinkURL = _strLinkURL;
					bSubTitle = _bSubTitle;
				}

				/// <summary>
				/// Appends a text cell. Its border list comes from the column thickness and color,
				/// and the Word export draws only the right side of it. AddCell leaves m_Rowspan,
				/// m_bSpanSub and n_SType at their defaults of 1, false and 0.
				/// </summary>
				public void AddCell(double Width, string s, double size, string font, byte R, byte G,
				byte B, int nAlign, bool bBold, bool bFullRow, int nFill,
				byte _HeaderColBorderBrushR, byte _HeaderColBorderBrushG, byte _HeaderColBorderBrushB, Thickness _HeaderColBorderThickness, bool _bTitle, string _strTitleUrlLink, string _strSerial)
				{
					cWordCell wc = new cWordCell();
					wc.Width = Width;
					wc.m_size = size;
					wc.m_font = font;
					wc.m_Red = R;
					wc.m_Blue = B;
					wc.m_Green = G;
					wc.m_string = s;
					wc.m_nAlign = nAlign;
					wc.m_bBold = bBold;
					wc.m_bFullRow = bFullRow;


					wc.m_bTitle = _bTitle;

					wc.m_HeaderColBorderBrushR = _HeaderColBorderBrushR;
					wc.m_HeaderColBorderBrushG = _HeaderColBorderBrushG;
					wc.m_HeaderColBorderBrushB = _HeaderColBorderBrushB;
					wc.WdBorder = match_neighbor(_HeaderColBorderThickness, new[] { new[] { _HeaderColBorderBrushR, _HeaderColBorderBrushG, _HeaderColBorderBrushB } });
					wc.m_strSerial = _strSerial;


					wc.m_nBorderFill = nFill;

					wc.m_TitleUrl = _strTitleUrlLink;


					m_vtCell.Add(wc);
				}

				/// <summary>
				/// Adds a logo cell. The path is stored as given, and that stored value is what
				/// AddPicture receives during export. Image
				/// sizes are in thousandths of the page size, and the margin thickness becomes
				/// black borders.
				/// </summary>
				public void AddImage(int _ImageWidth, int _ImageHeight, string _ImageStretch, HorizontalAlignment _ImageHorizontalAlignment, VerticalAlignment _ImageVerticalAlignment, Thickness _ImageMargin, string strLogPath, double _Width = 0)
				{
					XmlUtil utility = new XmlUtil();


					// The cell gets no text, so GetRow writes an empty paragraph for it. When
					// strLogPath is non-empty, the Word export takes the logo branch for this
					// cell.
					cWordCell wc = new cWordCell();
					wc.Width = _Width;
					wc.m_ImageWidth = _ImageWidth;
					wc.m_ImageHeight = _ImageHeight;
					wc.m_ImageStretch = _ImageStretch;
					wc.m_ImageHorizontalAlignment = _ImageHorizontalAlignment;
					wc.m_ImageVerticalAlignment = _ImageVerticalAlignment;
					wc.WdBorder = match_neighbor(_ImageMargin, new[] { new[] { (byte)0, (byte)0, (byte)0 } });
					wc.m_strLogPath = strLogPath;

					m_vtCell.Add(wc);
				}

				/// <summary>
				/// Builds one row's markup, or returns "" for a row without cells. Each cell spans
				/// one column, or maxCol when m_bFullRow is set. The shape ids are
				/// PARASHAPELIST_COUNT and CHARSHAPELIST_COUNT plus the running nTextCount: with
				/// nTextCount 3 the cell uses 15 and 8, and the counter moves on to 4.
				/// </summary>
				public string GetRow(ref int nTextCount, int rowIndex, int maxCol)
				{
					if (m_vtCell.Count == 0) return "";

					string tableString = ROW_START;

					for (int i = 0; i < m_vtCell.Count; i++)
					{
						int spanCol = 1;
						if (m_vtCell[i].m_bFullRow)
							spanCol = maxCol;

						int nTextCountP = PARASHAPELIST_COUNT;
						nTextCountP = nTextCountP + nTextCount;
						int nTextCountR = CHARSHAPELIST_COUNT;
						nTextCountR = nTextCountR + nTextCount;

						// TABLE_CELL placeholders: {0} column index, {1} column span, {2} row
						// height, {3} row index, {4} cell width, {5} the paragraph built from
						// TEXT_P and {6} the border fill number.
						tableString += string.Format(cWordCell.TABLE_CELL, i, spanCol, Height, rowIndex, m_vtCell[i].Width, string.Format(TEXT_P, nTextCountP, nTextCountR, m_vtCell[i].m_string), m_vtCell[i].m_nBorderFill);

						nTextCount++;
					}

					tableString += ROW_END;

					return tableString;
				}

				public int GetColCount()
				{
					return m_vtCell.Count;
				}

				public class cWordCell
				{
					/// <summary>
					/// Backed by _string, which starts as "", so a cell created without text
					/// returns an empty string and not null.
					/// </summary>
					public string m_string
					{
						get
						{
							return _string;
						}

						set
						{
							_string = value;
						}
					}

					private string _string = "";

					public const string TABLE_CELL = "<CELL BorderFill=\"{6}\" ColAddr=\"{0}\" ColSpan=\"{1}\" Dirty=\"false\" Editable=\"false\" HasMargin=\"false\" Header=\"false\" Height=\"{2}\" Protect=\"false\" RowAddr=\"{3}\" RowSpan=\"1\" Width=\"{4}\"><PARALIST LineWrap=\"Break\" LinkListID=\"0\" LinkListIDNext=\"0\" TextDirection=\"0\" VertAlign=\"Center\">{5}</PARALIST></CELL>";
					public byte m_Red;
					public byte m_Green;
					public byte m_Blue;
					public int m_nAlign;
					public bool m_bBold;
					public bool m_bFullRow;
					public int m_nBorderFill;
					public bool m_bSpanSub;
					//선 확인용 sub 1 table 2 content 3 logo 4 빈행용
					public int n_SType;

					public byte m_HeaderColBorderBrushR;
					public byte m_HeaderColBorderBrushG;
					public byte m_HeaderColBorderBrushB;

					public double Width;
					public bool m_bTitle;
					public string m_TitleUrl;
					public string m_font;
					public double m_size;
					public double m_ImageWidth;
					public double m_ImageHeight;
					public string m_ImageStretch;
					public HorizontalAlignment m_ImageHorizontalAlignment;
					public VerticalAlignment m_ImageVerticalAlignment;
					public Thickness m_ImageMargin;
					/// <summary>
					/// The cell's border list from match_neighbor, from index 0 left to 3 bottom;
					/// the Word export reads only index 2.
					/// </summary>
					public List<KeyValuePair<int, cBorder>> WdBorder;
					public string m_strLogPath = "";
					public string m_strSerial;

					/// <summary>
					/// The number of rows the cell covers; any value other than 1 queues a vertical
					/// merge during export.
					/// </summary>
					public int m_Rowspan = 1;
         }

			}
         /// <summary>
         /// The Word line width and color for one side, as produced by match_neighbor.
         /// </summary>
         public struct cBorder
			{
				// AddCell의 nFill로 쓰는 셀 테두리 채우기 번호: 테두리 없음, 아래 구분선
				public const int None = 1;
				public const int Bottom = 2;
				public Microsoft.Office.Interop.Word.WdLineWidth m_borderWidth;
				public Microsoft.Office.Interop.Word.WdColor m_color;
			}
		}



		/// <summary>
		/// One page of the layout: its objects in drawing order, its dimensions, which the export
		/// passes to Word as points (A4 is 595 by 841), its orientation and its page-number flag.
		/// </summary>
		public class CWordPage
		{
			/// <summary>
			/// AddPicture, AddText and AddTable append to this list in call order, and the export
			/// loops read it in that order.
			/// </summary>
			public List<cWordObj> m_vtObj { get; private set; } = new List<cWordObj>();

         public int index;
			public int Layout;
			public int PageSizeType;
			public int m_nArticleCount = 0;
			public int m_nPageNum;
			public int m_nMargin_Left;
			public int m_nMargin_Top;
			public int m_nMargin_Right;
			public int m_nMargin_Bottom;
			public int m_norgPageSizeWidth;
			public int m_norgPageSizeHeight;
			/// <summary>
			/// Read by WordSaveAS as 0 portrait and 1 landscape. The first constructor also swaps
			/// the width and height for any nonzero value.
			/// </summary>
			public int m_nPageRoate;
			public bool m_bRotate = false;
			/// <summary>
			/// When true, WordSaveAS gives this overlay page's section a centered footer page
			/// number that restarts there.
			/// </summary>
			public bool m_bStartPageNum = false;
			public bool m_bPageMargin;
			public float m_PageHeight;
			public float m_PageWidth;
			public float A4Height = 841;
			public float A4Width = 595;
			public float B4Height = 1032;
			public float B4Width = 729;
			public float A3Height = 1190;
			public float A3Width = 841;

			/// <summary>
			/// Sets the dimensions from the paper type: 0 A4, 1 B4 and 2 A3, while other values
			/// leave both at 0. A rotated page swaps them, so type 0 with nRotate 1 gives a width
			/// of 841 and a height of 595.
			/// </summary>
			public CWordPage(int _index, int _Layout, int _PageSizeType, int nRotate = 0)
			{
				index = _index;
				Layout = _Layout;
				m_nPageRoate = nRotate;
				PageSizeType = _PageSizeType;

				if (PageSizeType == 0)
				{
					m_PageHeight = A4Height;
					m_PageWidth = A4Width;
				}
				else if (PageSizeType == 1)
				{
					m_PageHeight = B4Height;
					m_PageWidth = B4Width;
				}
				else if (PageSizeType == 2)
				{
					m_PageHeight = A3Height;
					m_PageWidth = A3Width;
				}

				float hold = m_PageHeight;

				if (!nRotate.Equals(0))
				{
					m_PageHeight = m_PageWidth;
					m_PageWidth = hold;
				}
			}

			/// <summary>
			/// Sets the dimensions from _nSize without applying rotation. When bPageMargin is true,
			/// it scales the fractional margins by the page width and truncates them: margin_left
			/// 0.05 on A4 gives 0.05 * 595 = 29.75, stored as 29. index and Layout keep their
			/// defaults here.
			/// </summary>
			public CWordPage(int _Layout, int _PagesizeType, int _nSize, int width, int height, bool bPageMargin, double nPageSizeWidth, double margin_left, double margin_top, double margin_right, double margin_bottom, int _nPageRoate)
			{
				m_bPageMargin = bPageMargin;
				m_nPageRoate = _nPageRoate;

				if (_nSize == 0)
				{
					m_PageHeight = A4Height;
					m_PageWidth = A4Width;

				}
				else if (_nSize == 1)
				{
					m_PageHeight = B4Height;
					m_PageWidth = B4Width;
				}
				else if (_nSize == 2)
				{
					m_PageHeight = A3Height;
					m_PageWidth = A3Width;
				}

				if (bPageMargin == true)
				{
					float scaleRate = m_PageWidth;
					m_nMargin_Left = (int)(margin_left * scaleRate);
					m_nMargin_Top = (int)(margin_top * scaleRate);
					m_nMargin_Right = (int)(margin_right * scaleRate);
					m_nMargin_Bottom = (int)(margin_bottom * scaleRate);
				}

				m_nArticleCount = 0;
				m_bStartPageNum = false;
			}

			/// <summary>
			/// Adds nothing when the file does not exist. A cover picture becomes FormCover
			/// whatever bIsLastPageOnly says; other pictures become FormArticle or
			/// FormArticleLastPage. The rect is truncated to whole numbers, and rotate codes 0 to 3
			/// map to "0", "90", "180" and "270"; any other code leaves the angle null.
			/// m_nArticleCount counts each picture added.
			/// </summary>
			public void AddPicture(bool bIsLastPageOnly,string filename,
				Rect rect, int orgW, int orgH, string format, bool bBackground, bool bOutline, string urllink, int rotate, bool cover, string _strSerial)
			{
				if (!File.Exists(filename)) return;

				cWordArticle ca = new cWordArticle();


				if (cover)
				{
					ca.m_nType = WordObjType.FormCover;
				}
				else
				{
					ca.m_nType = WordObjType.FormArticle;
					if (bIsLastPageOnly)
					{
						ca.m_nType = WordObjType.FormArticleLastPage;
					}
				}

				ca.m_name = filename;
				ca.m_rect = new Rect((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height);
				ca.m_orgW = orgW;
				ca.m_orgH = orgH;
				ca.m_cover = cover;
				ca.m_format = format;

				ca.m_bOutline = bOutline;//이미지 테두리
				ca.m_UrlLink = urllink;//이미지 하이퍼 url
				ca.m_strSerail = _strSerial;

				
				ca.m_bBackground = bBackground;

				switch (rotate)//이미지 회전 각 처리
				{
					case 0:
						ca.m_RotateAngle = "0";
						break;
					case 1:
						ca.m_RotateAngle = "90";
						break;
					case 2:
						ca.m_RotateAngle = "180";
						break;
					case 3:
						ca.m_RotateAngle = "270";
						break;
				}
				m_vtObj.Add(ca);

				m_nArticleCount++;
			}

			public void AddText(bool bIsLastPageOnly, Rect rect, string font, string s, byte r, byte g, byte b, bool bBold,
				bool bUnderline, bool _bltalic, double fontsize, int nAlign, int nVAlign, bool bTextType,
				byte _MainTitleBackGroundR, byte _MainTitleBackGroundG, byte _MainTitleBackGroundB, 
				Thickness _BorderThickness, byte _UnderColR = 0, byte _UnderColG = 0, byte _UnderColB = 0, byte _BorderColR = 0, byte _BorderColG = 0, byte _BorderColB = 0)
			{

				// Empty text or a zero-width rect adds nothing.
				if (s == "")
					return;

				if (rect.Width == 0)
				{
					return;
				}

				// 텍스트 왼쪽 밀림방지
				double dFraction = rect.X - (int)rect.X;
				// Snaps the rect to whole units. The fractional part of X is added to the width, X
				// is truncated and, if there was a fraction, moved right by 1; the width is then
				// rounded up. For example, X 10.4 and width 50.3 become X 11 and width 51, since
				// 50.3 + 0.4 = 50.7. Y and height are handled the same way.
				rect.Width = rect.Width + dFraction;
				rect.X = (int)rect.X;

				if (dFraction != 0)
				{
					rect.X = rect.X + 1;
				}

				dFraction = rect.Width - (int)rect.Width;
				rect.Width = (int)rect.Width;

				if (dFraction != 0)
				{
					rect.Width = rect.Width + 1;
				}

				dFraction = rect.Y - (int)rect.Y;
				rect.Height = rect.Height + dFraction;
				rect.Y = (int)rect.Y;

				if (dFraction != 0)
				{
					rect.Y = rect.Y + 1;
				}

				dFraction = rect.Height - (int)rect.Height;
				rect.Height = (int)rect.Height;

				if (dFraction != 0)
				{
					rect.Height = rect.Height + 1;
				}

				// 폰트 좌표 좌우 밀림 방지
				if (s.Length == 1)
				{
					// A one-character string widens the box by 400 and shifts it left to keep its
					// anchor point: by 0 for left (0), 200 for center (1) and 400 for right (2).
					if (nAlign == 0)
						rect.Width = rect.Width + 400 * 1;
					else if (nAlign == 1)
					{
						rect.X = rect.X - 200;
						rect.Width = rect.Width + 400 * 1;
					}
					else if (nAlign == 2)
					{
						rect.X = rect.X - 400;
						rect.Width = rect.Width + 400 * 1;
					}
				}

				cWordText cw = new cWordText();
				cw.m_rect = new Rect((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height);
				cw.m_font = font;
				cw.m_size = fontsize;
				cw.m_Red = r;
				cw.m_Green = g;
				cw.m_Blue = b;
				cw.m_bBold = bBold;
				cw.m_string = s;
				cw.m_nAlign = nAlign;
				cw.m_nVAlign = nVAlign;
				cw.m_nType = WordObjType.FormText;
				cw.m_bTextType = bTextType;
				cw.m_bUnderLine = bUnderline;
				cw.m_bltalic = _bltalic;
				cw.m_TxtDecoColorR = _UnderColR;
				cw.m_TxtDecoColorG = _UnderColG;
				cw.m_TxtDecoColorB = _UnderColB;
				cw.m_MainTitleRed = _MainTitleBackGroundR;
				cw.m_MainTitleGreen = _MainTitleBackGroundG;
				cw.m_MainTitleBlue = _MainTitleBackGroundB;
				cw.m_BorderThickness = _BorderThickness;
				cw.m_BorderColorR = _BorderColR;
				cw.m_BorderColorG = _BorderColG;
				cw.m_BorderColorB = _BorderColB;

            // The last-page flag changes only the type tag: the first export pass skips this text,
            // and the last-page pass draws it.
            if (bIsLastPageOnly)
            {
               cw.m_nType = WordObjType.FormTextLastPage;
            }

            m_vtObj.Add(cw);
			}

			/// <summary>
			/// Creates the table, appends it to the page and returns it for AddRow and AddCell
			/// calls. Rows added later are still seen by the export, because the page holds the
			/// same object.
			/// </summary>
			public cWordTable AddTable(int X, int Y, int Width, int Left, int Top, int Right, int Bottom, bool ThickBoder, Thickness _TableBoderOutLine, byte R, byte G, byte B)
			{
				cWordTable AT = new cWordTable(X, Y, Width, Left, Top, Right, Bottom, ThickBoder, _TableBoderOutLine, R, G, B);
				m_vtObj.Add(AT);
				return AT;
			}
		}


		/// <summary>
		/// Paragraph markup used by GetRow: {0} is the paragraph shape id, {1} the character shape
		/// id and {2} the cell text.
		/// </summary>
		private const string TEXT_P = "<P ParaShape=\"{0}\" Style=\"0\"><TEXT CharShape=\"{1}\"><CHAR>{2}</CHAR></TEXT></P>";
		/// <summary>
		/// Base offsets that GetRow adds to the running text counter to form the shape ids.
		/// </summary>
		private const int PARASHAPELIST_COUNT = 12;
		private const int CHARSHAPELIST_COUNT = 5;

		/// <summary>
		/// Margins for the table section in both exports, applied to the section at the document
		/// end; all zero unless set.
		/// </summary>
		public System.Windows.Thickness tkTableMargin = new Thickness(0, 0, 0, 0);

		public int m_nPageSize;
		/// <summary>
		/// These split m_vtPages into groups: indices below nCoverPagesCount are cover pages, the
		/// next nTablePagesCount are table pages and the rest are overlay pages. WordSaveAS draws a
		/// cover only when nCoverPagesCount is 1.
		/// </summary>
		public int nCoverPagesCount, nTablePagesCount;
		public float m_PageHeight;
		public float m_PageWidth;
		/// <summary>
		/// Read by WordSaveAS to choose between odt, pdf and default Word output.
		/// </summary>
		public string m_StrFileFomat;

		/// <summary>
		/// The paper choice for WordSaveAS: 0 A4, 1 the B4 dimensions, 2 A3 and anything else A4;
		/// the constructor sets it.
		/// </summary>
		public int nPageSizeType = 0;
		/// <summary>
		/// The same value as the divisor match_neighbor applies to thicknesses.
		/// </summary>
		public const double wdLineConstVal = 12.5;

		private MainWindow window;
		
		public enum WordObjType
		{
			FormText, FormLine, FormRect, FormArticle, FromTable, FormCover, FormTextLastPage, FormArticleLastPage
		}


		/// <summary>
		/// The page model both exports read by index; nCoverPagesCount and nTablePagesCount decide
		/// which group each index belongs to.
		/// </summary>
		public List<CWordPage> m_vtPages = new List<CWordPage>();
     
		/// <summary>
		/// Stores the paper type that WordSaveAS uses, along with the owning window; the pages,
		/// counts and margins are filled in separately.
		/// </summary>
		public WordGenerator(MainWindow _window, int _nPageSizeType)
		{
			this.nPageSizeType = _nPageSizeType;
			window = _window;
     }
	}
	}
