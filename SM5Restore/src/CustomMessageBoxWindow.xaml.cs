/*
 * Implements the modal window behind CustomMessageBox. The constructors load the window and bind
 * it to itself as DataContext. They then fill in the message and caption and choose which buttons
 * and which system icon are visible. Each button handler records the choice twice, in Result as a
 * MessageBoxResult and in the five-slot bResult array, then closes the window, which ends the
 * caller's ShowDialog. If AutoCloseTime is positive when the window loads, a one-shot timer closes
 * it with Result OK instead.
 */
using System.Windows;
using System.Drawing;
using System.Timers;
using System;
using System.Windows.Interop;

namespace SM5Restore
{
    /// <summary>
    /// CustomMessageBoxWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CustomMessageBoxWindow : System.Windows.Window
    {
        /// <summary>
        /// Delay in milliseconds before the window closes itself; the value feeds Timer.Interval,
        /// and zero or a negative value turns auto-close off. It only has effect if set before
        /// Window_Loaded runs, for example 3000 closes the window after about three seconds. The
        /// CustomMessageBox helpers leave it at zero.
        /// </summary>
        public double AutoCloseTime = 0;

        /// <summary>
        /// InitializeComponent has to run before anything else, because the named elements used
        /// afterwards (TextBlock_Message, Image_MessageBox, the buttons) are created by it.
        /// </summary>
        internal CustomMessageBoxWindow(string message)
        {
            // Add the interaction code
            InitializeComponent();

            // Enable data binding
            this.DataContext = this;

            // Update the message
            this.Message = message;

            // Hide the image
            Image_MessageBox.Visibility = Visibility.Hidden;

            // Display the buttons
            DisplayButtons(MessageBoxButton.OK);
        }

        /// <summary>
        /// Same as the message-only constructor, but the caption also becomes the window Title;
        /// only OK is shown.
        /// </summary>
        internal CustomMessageBoxWindow(string message, string caption)
        {
            // Add the interaction code
            InitializeComponent();

            // Enable data binding
            this.DataContext = this;

            // Update the message
            this.Message = message;

            // Update the caption
            this.Caption = caption;

            // Hide the image
            Image_MessageBox.Visibility = Visibility.Hidden;

            // Display the buttons
            DisplayButtons(MessageBoxButton.OK);
        }

        /// <summary>
        /// Passes the button set to DisplayButtons, which also gives keyboard focus to the first
        /// button of that set.
        /// </summary>
        internal CustomMessageBoxWindow(string message, string caption, MessageBoxButton button)
        {
            // Add the interaction code
            InitializeComponent();

            // Enable data binding
            this.DataContext = this;

            // Update the message
            this.Message = message;

            // Update the caption
            this.Caption = caption;

            // Hide the image
            Image_MessageBox.Visibility = Visibility.Hidden;

            // Display the buttons
            DisplayButtons(button);
        }

        /// <summary>
        /// Label array handed to the multi-button constructor. Until it is replaced it holds the
        /// five defaults from _arr_ele, in the same order as the bResult slots.
        /// </summary>
        public string[] arr_ele
        {
            get
            {
                return this._arr_ele;
            }
            set
            {
                this._arr_ele = value;
            }
        }

        internal CustomMessageBoxWindow(string message, string caption, string[] arr_names)
        {
            // Assigned before InitializeComponent, so the labels are already in place when the
            // window content is created.
            this.arr_ele = arr_names;

            // Add the interaction code
            InitializeComponent();

            // Enable data binding
            this.DataContext = this;

            // Update the message
            this.Message = message;

            // Update the caption
            this.Caption = caption;

            // Hide the image
            Image_MessageBox.Visibility = Visibility.Hidden;

            // Display the buttons
            Button_Yes.Visibility = Visibility.Visible;
                // This constructor does not call DisplayButtons and sets visibility itself. It is
                // the only code here that makes Button_Yes1 visible.
                Button_Yes.Focus();

            Button_Yes1.Visibility = Visibility.Visible;
            Button_No.Visibility = Visibility.Visible;
            Button_Cancel.Visibility = Visibility.Visible;

            // Hiding OK leaves Yes, Yes1, No and Cancel, whose handlers set bResult slots 1, 2, 3
            // and 4.
            Button_OK.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Shows the chosen icon with a single OK button.
        /// </summary>
        internal CustomMessageBoxWindow(string message, string caption, MessageBoxImage image)
        {
            // Add the interaction code
            InitializeComponent();

            // Enable data binding
            this.DataContext = this;

            // Update the message
            this.Message = message;

            // Update the caption
            this.Caption = caption;

            // Display the image
            DisplayImage(image);

            // Display the buttons
            DisplayButtons(MessageBoxButton.OK);
        }

        /// <summary>
        /// The image is hidden first and DisplayImage then makes it visible, so the final state
        /// always shows an icon.
        /// </summary>
        internal CustomMessageBoxWindow(string message, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            // Add the interaction code
            InitializeComponent();

            // Enable data binding
            this.DataContext = this;

            // Update the message
            this.Message = message;

            // Update the caption
            this.Caption = caption;

            // Hide the image
            Image_MessageBox.Visibility = Visibility.Hidden;

            // Display the buttons
            DisplayButtons(button);

            // Display the image
            DisplayImage(image);
        }

        /// <summary>
        /// Sets the visibility of the four standard buttons for one button set and focuses its
        /// first button. OK and any value not listed take the default branch, which shows OK alone.
        /// Button_Yes1 is never touched here, so its visibility is left as it was.
        /// </summary>
        private void DisplayButtons(MessageBoxButton button)
        {
            switch (button)
            {
                case MessageBoxButton.OKCancel:
                    Button_OK.Visibility = Visibility.Visible;
                    Button_OK.Focus();
                    Button_Cancel.Visibility = Visibility.Visible;
                    Button_Yes.Visibility = Visibility.Hidden;
                    Button_No.Visibility = Visibility.Hidden;
                    break;
                case MessageBoxButton.YesNo:
                    Button_Yes.Visibility = Visibility.Visible;
                    Button_Yes.Focus();
                    Button_No.Visibility = Visibility.Visible;
                    Button_OK.Visibility = Visibility.Hidden;
                    Button_Cancel.Visibility = Visibility.Hidden;
                    break;
                case MessageBoxButton.YesNoCancel:
                    Button_Yes.Visibility = Visibility.Visible;
                    Button_Yes.Focus();
                    Button_No.Visibility = Visibility.Visible;
                    Button_Cancel.Visibility = Visibility.Visible;
                    Button_OK.Visibility = Visibility.Hidden;
                    break;
                default:
                    Button_OK.Visibility = Visibility.Visible;
                    Button_OK.Focus();
                    Button_Yes.Visibility = Visibility.Hidden;
                    Button_No.Visibility = Visibility.Hidden;
                    Button_Cancel.Visibility = Visibility.Hidden;
                    break;
            }
        }

        /// <summary>
        /// Maps the MessageBoxImage to a System.Drawing system icon. Error and Stop share Hand's
        /// value, Warning shares Exclamation's and Information shares Asterisk's, so those aliases
        /// land in the same cases. None and any other value get the Information icon.
        /// </summary>
        private void DisplayImage(MessageBoxImage image)
        {
            Icon systemIcon;
            switch (image)
            {
                case MessageBoxImage.Exclamation:
                    systemIcon = SystemIcons.Exclamation;
                    break;
                case MessageBoxImage.Hand:
                    systemIcon = SystemIcons.Hand;
                    break;
                case MessageBoxImage.Asterisk:
                    systemIcon = SystemIcons.Information;
                    break;
                case MessageBoxImage.Question:
                    systemIcon = SystemIcons.Question;
                    break;
                default:
                    systemIcon = SystemIcons.Information;
                    break;
            }

            // The system icon is turned into an image source before it is assigned to the Image
            // element, then the element is made visible.
            Image_MessageBox.Source = UtilCustomMessageBox.ToImageSource(systemIcon);
            Image_MessageBox.Visibility = Visibility.Visible;
        }

        #region Properties

        internal string Caption
        {
            get { return this.Title; }
            set { this.Title = value; }
        }

        internal string Message
        {
            get { return this.TextBlock_Message.Text; }
            set { this.TextBlock_Message.Text = value; }
        }

        internal string OkButtonText
        {
            // The getter returns the label's content as text, which is what
            // TryAddKeyboardAccellerator produced, so it may differ from the string that was set.
            // The same holds for the other three button-text properties.
            get { return Label_Ok.Content.ToString(); }
            set { Label_Ok.Content = UtilCustomMessageBox.TryAddKeyboardAccellerator(value); }
        }

        internal string CancelButtonText
        {
            get { return Label_Cancel.Content.ToString(); }
            set { Label_Cancel.Content = UtilCustomMessageBox.TryAddKeyboardAccellerator(value); }
        }

        internal string YesButtonText
        {
            get { return Label_Yes.Content.ToString(); }
            set { Label_Yes.Content = UtilCustomMessageBox.TryAddKeyboardAccellerator(value); }
        }

        internal string NoButtonText
        {
            get { return Label_No.Content.ToString(); }
            set { Label_No.Content = UtilCustomMessageBox.TryAddKeyboardAccellerator(value); }
        }
        #endregion

        #region Result Property

        /// <summary>
        /// Starts as MessageBoxResult.None and stays None if the window closes any way other than a
        /// button or the auto-close timer.
        /// </summary>
        public MessageBoxResult Result { get; set; }
        #endregion

        /// <summary>
        /// Five default labels, in the same order as the bResult slots they pair with.
        /// </summary>
        private string[] _arr_ele = new string[] { "확인", "예", "예1", "아니요", "취소" };

        /// <summary>
        /// One flag per button: 0 OK, 1 Yes, 2 Yes1, 3 No, 4 Cancel. All start false, and a click
        /// sets only its own slot; the auto-close timer sets none of them.
        /// </summary>
        public bool[] bResult = new bool[5];

        #region Button Events

        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            bResult[0] = true;
            this.Result = MessageBoxResult.OK;
            // Close ends ShowDialog in the caller, which then reads Result and bResult from this
            // window.
            Close();
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            bResult[4] = true;
            this.Result = MessageBoxResult.Cancel;
            Close();
        }

        private void Button_Yes_Click(object sender, RoutedEventArgs e)
        {
            bResult[1] = true;
            this.Result = MessageBoxResult.Yes;
            Close();
        }

        private void Button_No_Click(object sender, RoutedEventArgs e)
        {
            bResult[3] = true;
            this.Result = MessageBoxResult.No;
            Close();
   }

        /// <summary>
        /// If AutoCloseTime is positive, starts a timer that fires once (AutoReset false) after
        /// that many milliseconds. The Closed handler disposes the timer when the window closes,
        /// whether a button or the timer closed it.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
           
            if (AutoCloseTime > 0)
            {
                System.Timers.Timer t = new Timer();
                t.Interval = AutoCloseTime;
                t.AutoReset = false;
                t.Elapsed += new ElapsedEventHandler(t_Elapsed);
                this.Closed += (s, args) => t.Dispose();
                t.Start();
            }
        }

        void t_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed is raised on a thread-pool thread, so setting Result and calling Close is
            // moved onto the window's Dispatcher; touching the window directly from the timer
            // thread would throw. Auto-close reports OK but leaves bResult all false.
            this.Dispatcher.Invoke(new Action(() =>
            {
                this.Result = MessageBoxResult.OK;
                Close();
            }), null);
        }

        #endregion

        /// <summary>
        /// Yes and Yes1 both give MessageBoxResult.Yes; only bResult tells them apart, slot 1
        /// against slot 2.
        /// </summary>
        private void Button_Yes1_Click(object sender, RoutedEventArgs e)
        {
            bResult[2] = true;
            this.Result = MessageBoxResult.Yes;
            Close();
        }
    }
}
