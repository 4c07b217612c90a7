/*
 * Image helpers for both WPF and GDI+. They load a BitmapImage fully into memory from a URI or a
 * shared-read file stream, look up a GDI+ encoder by MIME type, and find where a tall image can be
 * cut into pages. The splitter walks down the image in steps of width times the aspect ratio and
 * slides each cut down until it lands on a fully white row. For each piece it records the top and
 * the height left below the cut.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;

using System.Windows;
using System.Drawing.Imaging;
using System.Drawing;

namespace SM5UpdateProgram
{
    public static partial class ImageTools
    {
        public static BitmapImage BitmapImageFromUri(Uri source)
        {
            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.UriSource = source;
            bitmap.CacheOption = BitmapCacheOption.OnLoad; //파일 잡고 있지 않게 처리.(2012-12-21)
            bitmap.EndInit();
            return bitmap; 
        }

        /// <summary>
        /// FileShare.ReadWrite lets it read a file that another process holds open for writing.
        /// OnLoad copies the pixels before the stream is disposed, and Freeze lets the bitmap be
        /// used from other threads.
        /// </summary>
        public static BitmapImage BitmapImageFromFileNoCache(string filepath)
        {
            var bitmap = new BitmapImage();
            using (var stream = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                bitmap.BeginInit();
                bitmap.StreamSource = stream;
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.EndInit();
            }
            bitmap.Freeze();
            return bitmap;
        }

        /// <summary>
        /// Linear search with an exact, case-sensitive match such as "image/jpeg"; returns null
        /// when no installed encoder matches.
        /// </summary>
        public static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            int j;
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }

        /// <summary>
        /// Returns one Rect per piece: Y is the piece's top row, Height is the pixels remaining
        /// below its cut, and X and Width are always 0. A last Rect with Height 0 marks a piece
        /// that runs to the bottom. The list is empty when the image is too short, when the step
        /// limit is hit or when loading fails.
        /// </summary>
        public static List<Rect> SplitOnlineArticleImage(string _filepath, double _aspectratio)
        {
            List<Rect> colResult = new List<Rect>();
            
            try
            {
                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(_filepath);
                if (bitmap == null) { return colResult; }
                int width = bitmap.Width;
                int height = bitmap.Height;

                // Example: width 1000 and aspect 1.0 need a height of at least 1050; a
                // 1040-pixel-tall image gives 1.04 and returns an empty list.
                if (((double)bitmap.Height / (double)bitmap.Width) < (_aspectratio + 0.05))
                { 
                    if(bitmap != null) {bitmap.Dispose();bitmap = null; }
                    return colResult;
                }
                // The first target cut is one page height below the top; each later target is one
                // page height below the previous cut.
                int chunk_height = (int)((double)bitmap.Width * _aspectratio);
                int this_height = bitmap.Width;
                int chunk_start = 0;

                int halfline = 0;

                int Cutting_height = chunk_start + chunk_height;

                int loop = 0;

                while (true)
                {
                    // Every pass counts here across the whole image, whether it moves the cut down
                    // one row or records a piece, and reaching the limit discards all pieces found
                    // so far.
                    if(loop >  1000)
                    {
                        if (bitmap != null) { bitmap.Dispose(); bitmap = null; }
                        return new List<Rect>();
                    }

                    // Once the target passes the bottom, the rows from halfline down form the last
                    // piece. Example: chunk_height 1000, halfline 1950 and height 2000 leave 50
                    // rows, a ratio of 0.05, so that sliver joins the previous piece, which is
                    // turned into an open-ended Rect with Height 0. If only one piece exists, the
                    // split is abandoned.
                    if (bitmap.Height <= Cutting_height) //마지막 자르는 경계점이 세로 길이를 넘어감. (전체 작업 끝)
                    {
                        if (colResult.Count > 0)
                        {
                            if(((double)(bitmap.Height-halfline) / (double)chunk_height) < 0.1) //마지막 조각이 1/10 이하인가? //남을 경우.
                            {
                                if(colResult.Count == 1)
                                {
                                    if (bitmap != null) { bitmap.Dispose(); bitmap = null; }
                                    return new List<Rect>();
                                }
                                Rect _last = colResult[colResult.Count-1];
                                colResult.Remove(_last);
                                Rect last = new Rect(0, _last.Top, 0, 0);
                                colResult.Add(last);

                            }
                            else
                            {
                                Rect last = new Rect(0, halfline, 0, 0);
                                colResult.Add(last);
                            }
                        }

                        if (bitmap != null) { bitmap.Dispose(); bitmap = null; }
                        return colResult;
                    }

                    // A row counts as white only if every pixel from column 1 on has R, G and B of
                    // 255; column 0 and alpha are not checked.
                    int guard = 0;
                    bool bContinuousLine = true;
                    for (int k = 1; k < width; ++k)
                    {
                        //http://msdn.microsoft.com/ko-kr/library/system.drawing.bitmap(v=vs.120).aspx //이미지 픽셀 컨트롤 방법.
                        Color Cutting_pixel = bitmap.GetPixel(k, Cutting_height); //경계선에 해당하는 픽셀.
                        if (Cutting_pixel.R != 255 || Cutting_pixel.G != 255 || Cutting_pixel.B != 255)
                        {
                            bContinuousLine = false;
                            break;
                        }
                    }

                    if (bContinuousLine == true)
                    {
                        // guard counts the extra white rows found, up to 20. Reaching the bottom
                        // while still in white returns the pieces found so far without a final
                        // piece.
                        for (int j = 0; j < 20; ++j) //경계선 아래로 다른 색이 나오는지 20픽셀 정도 살핌.
                        {
                            Cutting_height = Cutting_height + 1;
                            if (bitmap.Height <= Cutting_height)//경계선이 이미지 범위를 넘는 지점.
                            {
                                if (bitmap != null) { bitmap.Dispose(); bitmap = null; }
                                return colResult;
                            }

                            bContinuousLine = true;
                            for (int k = 1; k < width; ++k)
                            {
                                Color Cutting_pixel = bitmap.GetPixel(k, Cutting_height);
                                if (Cutting_pixel.R != 255 || Cutting_pixel.G != 255 || Cutting_pixel.B != 255)
                                {
                                    bContinuousLine = false;
                                    break;
                                }
                            }

                            if (bContinuousLine == false)
                                break; //하단에 다른 색 이미지 있으니 확인 끝.       
                            
                            ++guard;
                        }
                        // Example: white rows 500 to 505 and a non-white row 506 leave
                        // Cutting_height 506 and guard 5, so the cut is 506 - 2 = 504. With guard
                        // 2 or less, the cut is the row just above Cutting_height.
                        if (guard > 2)
                        {
                            chunk_start = Cutting_height - (guard / 2); //이미지 경계에 맞춰서 이미지 자르는 시작 높이 지정.
                        }
                        else
                        {
                            chunk_start = Cutting_height - 1; //이미지 경계에 맞춰서 이미지 자르는 시작 높이 지정.
                        }


                        // Records the piece that began at halfline; the next piece starts one row
                        // below this cut.
                        Rect chunk = new Rect(0, halfline, 0, bitmap.Height - chunk_start);
                        colResult.Add(chunk); //chunk 조각 이미지 여기서부터 시작.

                        Cutting_height = chunk_start + chunk_height;
                        halfline = chunk_start + 1;
                    }
                    else
                    {
                        // No white row here, so the next pass tries the row below.
                        ++Cutting_height;
                    }

                    ++loop;
                }
            }
            catch (Exception e)
            {
                // Failures are only traced; any pieces found before the exception are returned.
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
            return colResult;
        }
    }
}
