using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using Spire.Pdf;

namespace TelriTix
{
    public partial class PDFGenerator
    {
        #region Fields

        MainWindow window;

        PdfDocument pdoc;
        PdfPageBase current_page = null;
        // 세로 방향 용지 크기 (point). 가로 페이지는 가로/세로를 바꿔서 추가
        SizeF current_Size;

        // 편집 용지의 pixel(96 dpi 기준)을 현재 화면 dpi의 pixel로 바꾸는 비율
        float adj_dpi_x = 1.0f;
        float adj_dpi_y = 1.0f;

        // 감마 보정용 원본/보정 이미지 (메모리 부족시 GC가 가져갈 수 있게 약한 참조로 보관)
        WeakReference weak_bmp;
        WeakReference weak_gamma_bmp;

        #endregion

        #region Constructor

        public PDFGenerator(MainWindow _window, SizeF _pageSize)
        {
            window = _window;
            current_Size = _pageSize;
            pdoc = new PdfDocument();

            double dpiX = 96, dpiY = 96;
            ScreenInfoTools.GetScreenDpi(window, out dpiX, out dpiY);
            adj_dpi_x = (float)(dpiX / 96.0);
            adj_dpi_y = (float)(dpiY / 96.0);
        }

        #endregion

        #region Save

        /// <summary>
        /// nAttempt 0 writes the whole document to filepath. A retry after running out of memory
        /// (nAttempt 1, 2, ...) writes the pages made so far as one part, "name_01.pdf",
        /// "name_02.pdf", ..., into the temp folder; the main window merges the parts, listed in
        /// name order, into filepath (WM_USER_PDF_RETRY_SAVE). With JPG compression on, filepath
        /// is the ".temp.pdf" name, so the parts are "name.temp_01.pdf", ... and the merge
        /// recompresses into "name.pdf".
        /// </summary>
        public void SavePDF(string filepath, int nAttempt)
        {
            if (nAttempt == 0)
            {
                pdoc.SaveToFile(filepath);
                return;
            }

            // 합치기에서 찾는 이름: PDFInfo의 파일 이름에서 ".pdf"를 뺀 것
            string name = Path.GetFileName(filepath).Replace(".pdf", "");

            // 첫 조각을 저장할 때 전에 남은 같은 이름의 조각은 지움
            if (nAttempt == 1)
            {
                foreach (string oldPart in Directory.GetFiles(window.li.strTempPath, name + "_*.pdf"))
                {
                    try
                    {
                        File.Delete(oldPart);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }
                }
            }

            pdoc.SaveToFile(window.li.strTempPath + Path.DirectorySeparatorChar + name + "_" + nAttempt.ToString("D2") + ".pdf");
        }

        #endregion
    }
}
