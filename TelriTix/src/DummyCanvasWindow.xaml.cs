using DevExpress.Xpf.Core;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace TelriTix {
    /// <summary>
    /// WPF 콘텐츠를 이미지로 렌더링하기 위해 숨겨진 상태로 사용되는 더미 캔버스 윈도우입니다.
    /// </summary>
    /// <remarks>
    /// 목적:
    /// - 사용자 인터페이스에 노출하지 않고 WPF UI 요소를 그릴(Drawing) / 내보낼(Export) 용도로 재사용될 재사용 가능한 Window입니다.
    /// - Drawing/인쇄 과정에서 요소들이 완전히 레이아웃되고 그려지도록 켄버스 데이터를 측정, 배치, 회전(layout/rotate)시킵니다.
    /// - 렌더링된 비트맵을 System.Drawing.Graphics 로 내보내거나, WPF RenderTargetBitmap으로 반환하거나 파일로 저장합니다.
    ///
    /// 동작 개요:
    /// - 생성 시(생성자) TelriTix 테마(ThemeManager)를 이 창에 설정하여 WPF 렌더링에 스타일이 반영되도록 함.
    /// - 호출자가 전달한 메인 창( MainWindow )을 참조하여 설정에 접근함.
    /// - dummycanvas 자식 컬렉션에서 선택적인 Canvas(첫 번째 자식, 페이지 배경)과 Grid(문서 내용)를 식별한다.
    /// - 내보내기/그리기 전에 Canvas/Grid를 측정(Measure), 배치(Arrange), 업데이트(UpdateLayout)하여 레이아웃을 완료.
    /// - 선택적 회전(-90도 또는 +90도 회전)이 가능하도록 LayoutTransform를 적용.
    /// - 완성된 비주얼을 RenderTargetBitmap에 렌더하고 Graphics 또는 파일(PNG/JPEG)로 출력하거나 RenderTargetBitmap으로 반환.
    /// - 작업 완료 후 dummycanvas의 자식들을 비움. DrawOnGraphics와 SaveToImageFile은 창도 닫음.
    ///
    /// 주요 멤버:
    /// - public DummyCanvasWindow(MainWindow _window)
    ///   - WPF Theme (TelriTix)를 이 창에 설정하고 InitializeComponent() 호출.
    ///
    /// - public void DrawOnGraphics(System.Drawing.Graphics gr, System.Windows.Size szPntbleArea1, System.Windows.Size szPntbleAreaMargin, float dLeftMargin, bool bRotate, int Ratio)
    ///   - 호출자가 제공한 GDI+ Graphics에 렌더된 비주얼을 그림. Canvas/Grid 레이아웃을 업데이트하고 필요시 회전하며
    ///     대상 인쇄 영역으로 이미지를 스케일·배치하고 사용한 스트림을 정리한 뒤 창을 닫음.
    ///
    /// - public RenderTargetBitmap DrawOnRenderTargetBitmap(double ratio = 1.0d, bool bRotate = false)
    ///   - (렌더링 단계만) 비주얼을 측정/배치/회전(bRotate 지정 시 -90도)한 뒤 ratio에 맞춰 확장된 픽셀 크기(렌더링 단위를 고해상도로 유지)로
    ///     RenderTargetBitmap을 생성하여 반환하고 dummycanvas 자식들을 비움.
    ///
    /// - public void SaveToImageFile(string _filepath, string _ext, int _dpi)
    ///   - 비주얼을 측정/배치한 뒤 대상 DPI(_dpi)에 맞게 렌더하고 .png/.jpg로 파일에 저장(BmpBitmapEncoder로 바이트 스트림을 만들어
    ///     System.Drawing.Bitmap을 생성해 Save()로 기록). 이후 상태를 정리하고 창을 닫음.
    ///
    /// 내부/핵심 동작:
    /// - 하나 또는 두 개의 렌더 가능 자식(Canvas 및/또는 Grid)을 예상함. 코드는 이들 요소의 Measure/Arrange/UpdateLayout를 호출하여 완전한 레이아웃을 보장.
    /// - 배경을 명시적으로 설정(투명 또는 흰색)하여 Grid에 고정된 배경이 Canvas에 덮어씌워지지 않도록 함.
    /// - DrawOnGraphics의 회전 방식은 bRotatePagePrintDirectionLeft 설정을 사용: 한 방향은 -90도, 다른 방향은 +90도로 회전.
    /// - Graphics 출력에서는 렌더링 원본을 System.Drawing.Bitmap으로 변환해 gr.DrawImage로 전달하여 szPntbleArea1 크기에 맞게 출력.
    /// - Bitmap 파일 출력에서는 _dpi를 받아 출력 픽셀 크기를 계산하며 PNG 또는 JPEG로 저장.
    /// - 내부 메모리 스트림과 GDI+ 객체는 사용 후 Dispose/정리하여 자원 누수 방지.
    ///
    /// 예외 처리:
    /// - 생성자는 테마 설정 실패 시 Trace로 로그. DrawOnRenderTargetBitmap과 SaveToImageFile는 모든 예외를 전파하므로 호출자가 처리해야 함.
    ///
    /// 주의사항:
    /// - 창은 숨겨진 상태로 캔버스를 사용하도록 설계되어 실제 UI에 표시되지 않음 (렌더/출력 전용). dummycanvas 내부의 요소를 임시로 이용.
    /// - 레이아웃과 비주얼 트리 상태를 가정하므로 호출 전에 UI 요소를 추가하고, 내보내기 완료 후 정리.
    /// - 고해상도/확장(ratio) 렌더 시 비트맵 크기가 크게 증가하므로 메모리 소비에 유의.
    /// - 비주얼 내용과 회전(설정된 프린트 방향)의 일치를 보장하려면 bRotate 및 관련 설정 상태 확인 필요.
    /// </remarks>
    public partial class DummyCanvasWindow : Window {
        /// <summary>
        /// This reference gives access to the print direction setting used when rotating in
        /// DrawOnGraphics.
        /// </summary>
        MainWindow window;

        /// <summary>
        /// DummyCanvasWindow 생성자
        /// - WPF 테마(TelriTix)를 설정하여 창 내부의 렌더된 컨텐츠가 앱 스타일과 일치하도록 함.
        /// - 호출자가 전달한 MainWindow (_window)를 참조하여 설정(예: 프린트 방향) 등에 접근.
        /// - 내부에서 XAML으로 정의된 InitializeComponent를 호출하여 창 초기화.
        /// </summary>
        public DummyCanvasWindow(MainWindow _window) {
            try {
                // The theme is set before InitializeComponent so the rendered content picks up the
                // application styles. If setting the theme fails, the error is only traced and the
                // window is still built.
                Theme theme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, theme);
            }
            catch (Exception ex) {
                Trace.WriteLine(ex.Message);
            }

            window = _window;

            InitializeComponent();
        }
    
        /// <summary>
        /// DummyCanvasWindow의 DrawOnGraphics
        /// - 용도: 렌더링된 WPF 비주얼(dummycanvas 내부의 Canvas/Grid)을 호출자가 제공한 GDI+ Graphics(gr)에 그립니다.
        /// - 사전 조건: dummycanvas.Children에 렌더 가능한 WPF 요소(선택적 Canvas + Grid)가 포함되어 있어야 함.
        /// - 매개변수:
        ///   - gr: Graphics 대상. 대상 Bitmap/페이지에 그려짐.
        ///   - szPntbleArea1: 대상 인쇄 가능 영역의 크기. 출력 이미지의 폭/높이로 사용됨.
        ///   - szPntbleAreaMargin: 현재 코드는 이 값을 사용하지 않음.
        ///   - dLeftMargin: 이미지 좌측 여백. 출력 x 위치로 사용됨.
        ///   - bRotate: 렌더 전 90도 회전 여부. 회전 방향은 window.setting.bRotatePagePrintDirectionLeft에 따름.
        ///   - Ratio: 렌더 픽셀 배율. RenderTargetBitmap 생성 시 해상도 배율 역할.
        /// - 핵심 동작:
        ///   1) 자식 항목 분류(선택적 Canvas 배경 + Grid 콘텐츠).
        ///   2) 배경 설정: 선택적 Canvas 사용 시 Grid에 투명 배경, Canvas에 불투명 배경. 없으면 Grid에 불투명 배경.
        ///   3) 적용된 배경으로 Measure/Arrange/UpdateLayout 호출하여 실제 레이아웃 반영.
        ///   4) 필요 시 요소(Canvas 및 Grid)에 RotateTransform 적용.
        ///   5) 요소(들)을 RenderTargetBitmap(96 * Ratio DPI) 에 렌더.
        ///   6) 렌더된 비트맵을 메모리 스트림으로 BMP 저장 → System.Drawing.Bitmap으로 변환.
        ///   7) Graphics에 gr.DrawImage(bitmap, (float)dLeftMargin, 0f, widthF, heightF)로 렌더 → 대상 영역에 맞추어 그림.
        ///   8) 사용된 bitmap의 Dispose()/null 처리 및 MemoryStream 정리.
        ///   9) dummycanvas.Children.Clear()로 기존 렌더 UI 제거.
        ///   10) 마지막에 Close()로 창 종료.
        /// - 반환값: 없음(void).
        /// - 주의/특이사항:
        ///   - 함수는 숨겨진 이 Window를 이용하여 비주얼을 렌더링하므로 호출 전 dummycanvas에 UI가 준비되어 있어야 함.
        ///   - 내부적으로 메모리 스트림과 GDI+ 객체를 정리하지만 호출자는 전달된 Graphics를 별도로 관리해야 함.
        /// </summary>
        /// <remarks>
        /// - 예외는 발생 시 전파되므로 호출자가 처리 필요
        /// </remarks>
        public void DrawOnGraphics(System.Drawing.Graphics gr, Size szPntbleArea1, Size szPntbleAreaMargin, float dLeftMargin, bool bRotate, int Ratio) {
            Canvas canvas = null;
            Grid grid = null;

            //dummycanvas의 자식에 grid를 얻어온다.
            if (dummycanvas.Children.Count == 1)
            {
                grid = dummycanvas.Children[0] as Grid;
            }
            else if (dummycanvas.Children.Count == 2)
            {
                canvas = dummycanvas.Children[0] as Canvas;
                grid = dummycanvas.Children[1] as Grid;
            }

            //만약 canvas가 있다면
            if (canvas != null){
                //grid에 투명칠
                grid.Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
                //canvas에 하얀칠
                canvas.Background = new SolidColorBrush(System.Windows.Media.Colors.White);
                // The element is measured with its own current DesiredSize as the limit and then
                // arranged at the origin, so it renders from (0,0) at that size.
                canvas.Measure(canvas.DesiredSize);
                canvas.Arrange(new Rect(canvas.DesiredSize));

                //회전해야하는 경우 canvas를 회전시킨다.
                if (bRotate) {
                    // The background canvas turns the same way as the grid, so the white page
                    // stays under the rotated content.
                    if (window.setting.bRotatePagePrintDirectionLeft)
                        canvas.LayoutTransform = new RotateTransform(-90);
                    else
                        canvas.LayoutTransform = new RotateTransform(90);
                }
                canvas.UpdateLayout();
            }
            //없다면
            else{
                //grid에 하양칠
                grid.Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            }

            grid.Measure(grid.DesiredSize);
            //실제 arrange한다.
            grid.Arrange(new Rect(grid.DesiredSize));

            //회전해야하는 경우 grid를 회전시킨다.
            if (bRotate){
                if (window.setting.bRotatePagePrintDirectionLeft) {
                    grid.LayoutTransform = new RotateTransform(-90);
                }
                else {
                    grid.LayoutTransform = new RotateTransform(90);
                }
            }
            //화면을 갱신시킨다.
            grid.UpdateLayout();

            //RenderTargetBitmap 을 선언하고
            RenderTargetBitmap rtb = new RenderTargetBitmap((int)grid.DesiredSize.Width * Ratio, (int)grid.DesiredSize.Height * Ratio, 96 * Ratio, 96 * Ratio, System.Windows.Media.PixelFormats.Pbgra32);
            //canvas가 있으면
            if (canvas != null){
                //캔버스를 그린다.
                rtb.Render(canvas);
            }
            //grid를 그린다.
            rtb.Render(grid);

            // The image is encoded as BMP into memory to pass the WPF pixels to a
            // System.Drawing.Bitmap, which GDI+ can draw.
            MemoryStream ms = new MemoryStream();
            BitmapEncoder encoder = new BmpBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(rtb));
            encoder.Save(ms);

            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(ms);

            // The image is stretched to the full printable area and placed at dLeftMargin from the
            // left edge and zero from the top. Its own aspect ratio is not kept.
            gr.DrawImage(bitmap, (float) dLeftMargin, 0.0f, (float) szPntbleArea1.Width, (float) szPntbleArea1.Height);

            // The bitmap is disposed before the stream, because a System.Drawing.Bitmap built from
            // a stream needs that stream for as long as the bitmap exists.
            bitmap.Dispose();
            bitmap = null;
            ms.Dispose();
            ms = null;

            // Clearing detaches the elements so they can be given a new parent later. Close then
            // ends this window, so a DrawOnGraphics call uses up the instance.
            dummycanvas.Children.Clear();
            Close();
        }

        /// <summary>
        /// WPF 비주얼을 WPF의 RenderTargetBitmap로 반환합니다.
        /// </summary>
        public RenderTargetBitmap DrawOnRenderTargetBitmap(double ratio = 1, bool bRotate = false){
            Canvas canvas = null;
            Grid grid = null;

            //dummycanvas의 자식에 grid를 얻어온다.
            if (dummycanvas.Children.Count == 1) {
                grid = dummycanvas.Children[0] as Grid;
            }
            else if (dummycanvas.Children.Count == 2) {
                canvas = dummycanvas.Children[0] as Canvas;
                grid = dummycanvas.Children[1] as Grid;
            }

            if (canvas != null){
                grid.Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
                canvas.Background = new SolidColorBrush(System.Windows.Media.Colors.White);

                canvas.Measure(canvas.DesiredSize);
                canvas.Arrange(new Rect(canvas.DesiredSize));
                canvas.UpdateLayout();
            }
            else{
                grid.Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            }

            // With no canvas present, the grid itself carries the white background, so the output
            // has no transparent areas.
            grid.Measure(grid.DesiredSize);
            grid.Arrange(new Rect(grid.DesiredSize));

            //회전해야하는 경우 grid를 회전시킨다.
            if (bRotate)
                grid.LayoutTransform = new RotateTransform(-90);

            //화면을 갱신시킨다.
            grid.UpdateLayout();

            //RenderTargetBitmap 을 선언하고
            RenderTargetBitmap rtb = new RenderTargetBitmap((int)(grid.DesiredSize.Width * ratio), (int)(grid.DesiredSize.Height * ratio),
                                                             96 * ratio, 96 * ratio, System.Windows.Media.PixelFormats.Pbgra32);

            //canvas가 있으면
            if (canvas != null)
                //캔버스를 그린다.
                rtb.Render(canvas);

            //grid를 그린다.
            rtb.Render(grid);

            // The returned bitmap already holds the rendered pixels, so it stays usable after the
            // children are removed. This window is not closed here.
            dummycanvas.Children.Clear();

            return rtb;
        }
        
        public void SaveToImageFile(string _filepath, string _ext, int _dpi) {
            Canvas canvas = null;
            Grid grid = null;

            //dummycanvas의 자식에 grid를 얻어온다.
            if (dummycanvas.Children.Count == 1) {
                grid = dummycanvas.Children[0] as Grid;
            }
            else if (dummycanvas.Children.Count == 2) {
                canvas = dummycanvas.Children[0] as Canvas;
                grid = dummycanvas.Children[1] as Grid;
            }

            if (canvas != null) {
                grid.Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
                canvas.Background = new SolidColorBrush(System.Windows.Media.Colors.White);

                canvas.Measure(canvas.DesiredSize);
                canvas.Arrange(new Rect(canvas.DesiredSize));
                canvas.UpdateLayout();
            }
            else {
                grid.Background = new SolidColorBrush(System.Windows.Media.Colors.White);
            }

            grid.Measure(grid.DesiredSize);
            grid.Arrange(new Rect(grid.DesiredSize));
            grid.UpdateLayout();

            //dpi를 변경합니다.
            double ratio = _dpi / 96.0;
            //RenderTargetBitmap 을 생성합니다.
            RenderTargetBitmap rtb = new RenderTargetBitmap((int)(grid.Width * ratio), (int)(grid.Height * ratio),
                                                            _dpi, _dpi, System.Windows.Media.PixelFormats.Pbgra32);

            //canvas가 있으면
            if (canvas != null)
                //캔버스를 그린다.
                rtb.Render(canvas);

            //grid를 그린다.
            rtb.Render(grid);

            MemoryStream ms = new MemoryStream();
            BitmapEncoder encoder = new BmpBitmapEncoder();

            encoder.Frames.Add(BitmapFrame.Create(rtb));
            encoder.Save(ms);

            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(ms);

            //확장자를 문자열을 제거합니다.
            string filepath = _filepath.Replace(_ext, "");

            // Only ".png" and ".jpg" are written, and the match is exact and case-sensitive. Any
            // other extension saves no file, but the children are still cleared and the window
            // still closes.
            if (_ext == ".png")
                bitmap.Save(filepath + _ext, System.Drawing.Imaging.ImageFormat.Png);
            else if (_ext == ".jpg")
                bitmap.Save(filepath + _ext, System.Drawing.Imaging.ImageFormat.Jpeg);

            bitmap.Dispose();
            bitmap = null;
            ms.Dispose();
            ms = null;

            dummycanvas.Children.Clear();
            Close();
        }
    }
}
