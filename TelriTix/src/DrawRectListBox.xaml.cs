using DevExpress.Xpf.Core;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace TelriTix
{
    /// <summary>
    /// DrawRectListBox.xaml에 대한 상호 작용 논리
    /// 
    /// 하이라이팅을 그리기 위한 리스트 박스
    /// 각 리스트박스는 단 하나의 아이템만 가진다.
    /// 아이템의 타입은 DrawRect으로 정해져 있다.
    /// 슬라이드 스크랩 하이라이팅 그릴때 사용.
    /// </summary>
    public partial class DrawRectListBox : ListBox, INotifyPropertyChanged
    {
        /// <summary>
        /// Registered with no metadata, so the default is 0.0 and no change callback runs.
        /// </summary>
        public static readonly DependencyProperty RatioWidthProperty =
        DependencyProperty.Register("RatioWidth", typeof(double), typeof(DrawRectListBox), null);

        public static readonly DependencyProperty RatioHeightProperty =
        DependencyProperty.Register("RatioHeight", typeof(double), typeof(DrawRectListBox), null);

        public double RatioWidth
        {
            get { return (double)GetValue(RatioWidthProperty); }
            set { SetValue(RatioWidthProperty, value); }
        }

        public double RatioHeight
        {
            get { return (double)GetValue(RatioHeightProperty); }
            set { SetValue(RatioHeightProperty, value); }
        }

        /// <summary>
        /// 프로퍼티 바인딩(XAML에서만 실행)
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged by name; the dependency properties above notify bindings without
        /// it.
        /// </summary>
        public void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));//DependencyProperty는 이과정 없어도 잘 작동되나..
        }

        public DrawRectListBox()
        {
            InitializeComponent();
        }

        //스크롤바 감추기
        private void ListBox_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // 리스트박스 내부 스크롤뷰어를 반환하여 리스트박스가 갖고 있는 스크롤바 감추기.
            ScrollViewer _sc = FennevelTools.FindVisualChild<ScrollViewer>(sender as DependencyObject);
            // Walks every ScrollViewer under the list box, not only the first, passing the
            // previous one to resume the search.
            while(_sc!=null)
            {
                _sc.Margin = new Thickness(0);
                _sc.Focusable = false;
                // With hit testing off, mouse input passes through the overlay to the elements
                // beneath.
                _sc.IsHitTestVisible = false;
                _sc = FennevelTools.FindVisualChild<ScrollViewer>(sender as DependencyObject, _sc);
            }
        }
    }
}
