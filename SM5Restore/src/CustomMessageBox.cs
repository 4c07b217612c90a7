/*
 * Shows a modal CustomMessageBoxWindow and returns the user's choice. Every method runs the same
 * steps in the same order. It builds the window, whose constructor picks the visible buttons and
 * icon. It clears Topmost only when asked, and may replace button labels. It then calls
 * ShowDialog, which blocks until the window closes, and reads Result or bResult from the closed
 * window. Nothing is shared between calls, because each call builds and drops its own window.
 */
using System.Windows;

namespace SM5Restore
{
    public static class CustomMessageBox
    {
        /// <summary>
        /// With _topmost true nothing is changed, so the window keeps whatever Topmost value its
        /// own definition gives it; only false is applied. If the user closes the window without
        /// pressing a button, Result keeps its default MessageBoxResult.None.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText, bool _topmost = true)
        {
            CustomMessageBoxWindow messageBox = new CustomMessageBoxWindow(messageBoxText);
            if (_topmost == false) messageBox.Topmost = false;
            messageBox.ShowDialog();
            return messageBox.Result;
        }

        /// <summary>
        /// Same as the text-only overload, but the caption also becomes the window title through
        /// Caption; only OK is shown.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText, string caption, bool _topmost = true)
        {
            CustomMessageBoxWindow messageBox = new CustomMessageBoxWindow(messageBoxText, caption);
            if (_topmost == false) messageBox.Topmost = false;
            messageBox.ShowDialog();
            return messageBox.Result;
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, bool _topmost = true)
        {
            CustomMessageBoxWindow messageBox = new CustomMessageBoxWindow(messageBoxText);
            if (_topmost == false) messageBox.Topmost = false;
            // Owner is set before ShowDialog, so the dialog is tied to that window for the whole
            // time it is shown modally.
            messageBox.Owner = owner;
            messageBox.ShowDialog();
            return messageBox.Result;
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, bool _topmost = true)
        {
            CustomMessageBoxWindow messageBox = new CustomMessageBoxWindow(messageBoxText, caption);
            if (_topmost == false) messageBox.Topmost = false;
            messageBox.Owner = owner;
            messageBox.ShowDialog();
            return messageBox.Result;
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, bool _topmost = true)
        {
            // DisplayButtons uses the button set to choose which of OK, Yes, No and Cancel are
            // visible. Values other than OKCancel, YesNo and YesNoCancel fall back to OK alone.
            CustomMessageBoxWindow messageBox = new CustomMessageBoxWindow(messageBoxText, caption, button);
            if (_topmost == false) messageBox.Topmost = false;
            messageBox.ShowDialog();
            return messageBox.Result;
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, bool _topmost = true)
        {
            // The constructor hides the image and then DisplayImage shows it again, so an icon is
            // always displayed here; even MessageBoxImage.None shows the Information icon.
            CustomMessageBoxWindow messageBox = new CustomMessageBoxWindow(messageBoxText, caption, button, icon);
            if (_topmost == false) messageBox.Topmost = false;
            messageBox.ShowDialog();
            return messageBox.Result;
        }

        public static MessageBoxResult ShowOK(string messageBoxText, string caption, string okButtonText, bool _topmost = true)
        {
            CustomMessageBoxWindow messageBox = new CustomMessageBoxWindow(messageBoxText, caption, MessageBoxButton.OK);
            if (_topmost == false) messageBox.Topmost = false;
            // Labels are set after construction, so they replace the labels the window was built
            // with. Each one is passed through UtilCustomMessageBox.TryAddKeyboardAccellerator
            // before it is shown.
            messageBox.OkButtonText = okButtonText;
            messageBox.ShowDialog();
            return messageBox.Result;
        }

        public static MessageBoxResult ShowOK(string messageBoxText, string caption, string okButtonText, MessageBoxImage icon, bool _topmost = true)
        {
            CustomMessageBoxWindow messageBox = new CustomMessageBoxWindow(messageBoxText, caption, MessageBoxButton.OK, icon);
            if (_topmost == false) messageBox.Topmost = false;
            messageBox.OkButtonText = okButtonText;
            messageBox.ShowDialog();
            return messageBox.Result;
        }

        public static MessageBoxResult ShowOKCancel(string messageBoxText, string caption, string okButtonText, string cancelButtonText, bool _topmost = true)
        {
            CustomMessageBoxWindow messageBox = new CustomMessageBoxWindow(messageBoxText, caption, MessageBoxButton.OKCancel);
            if (_topmost == false) messageBox.Topmost = false;
            messageBox.OkButtonText = okButtonText;
            // Only the labels of the buttons in the chosen set are replaced. Yes and No keep
            // theirs but are hidden by DisplayButtons.
            messageBox.CancelButtonText = cancelButtonText;
            messageBox.ShowDialog();
            return messageBox.Result;
        }

        public static MessageBoxResult ShowOKCancel(string messageBoxText, string caption, string okButtonText, string cancelButtonText, MessageBoxImage icon, bool _topmost = true)
        {
            CustomMessageBoxWindow messageBox = new CustomMessageBoxWindow(messageBoxText, caption, MessageBoxButton.OKCancel, icon);
            if (_topmost == false) messageBox.Topmost = false;
            messageBox.OkButtonText = okButtonText;
            messageBox.CancelButtonText = cancelButtonText;
            messageBox.ShowDialog();
            return messageBox.Result;
        }

        public static MessageBoxResult ShowYesNo(string messageBoxText, string caption, string yesButtonText, string noButtonText, bool _topmost = true)
        {
            CustomMessageBoxWindow messageBox = new CustomMessageBoxWindow(messageBoxText, caption, MessageBoxButton.YesNo);
            if (_topmost == false) messageBox.Topmost = false;
            // Pressing the first button gives MessageBoxResult.Yes and the second gives No;
            // Button_Yes gets the initial focus.
            messageBox.YesButtonText = yesButtonText;
            messageBox.NoButtonText = noButtonText;
            messageBox.ShowDialog();
            return messageBox.Result;
        }

        public static MessageBoxResult ShowYesNo(string messageBoxText, string caption, string yesButtonText, string noButtonText, MessageBoxImage icon, bool _topmost = true)
        {
            CustomMessageBoxWindow messageBox = new CustomMessageBoxWindow(messageBoxText, caption, MessageBoxButton.YesNo, icon);
            if (_topmost == false) messageBox.Topmost = false;
            messageBox.YesButtonText = yesButtonText;
            messageBox.NoButtonText = noButtonText;
            messageBox.ShowDialog();
            return messageBox.Result;
        }

        public static MessageBoxResult ShowYesNoCancel(string messageBoxText, string caption, string yesButtonText, string noButtonText, string cancelButtonText, bool _topmost = true)
        {
            CustomMessageBoxWindow messageBox = new CustomMessageBoxWindow(messageBoxText, caption, MessageBoxButton.YesNoCancel);
            if (_topmost == false) messageBox.Topmost = false;
            messageBox.YesButtonText = yesButtonText;
            messageBox.NoButtonText = noButtonText;
            // Pressing Cancel gives MessageBoxResult.Cancel, which is not the same as closing the
            // window from its title bar: that leaves None.
            messageBox.CancelButtonText = cancelButtonText;
            messageBox.ShowDialog();
            return messageBox.Result;
        }

        public static MessageBoxResult ShowYesNoCancel(string messageBoxText, string caption, string yesButtonText, string noButtonText, string cancelButtonText, MessageBoxImage icon, bool _topmost = true)
        {
            CustomMessageBoxWindow messageBox = new CustomMessageBoxWindow(messageBoxText, caption, MessageBoxButton.YesNoCancel, icon);
            if (_topmost == false) messageBox.Topmost = false;
            messageBox.YesButtonText = yesButtonText;
            messageBox.NoButtonText = noButtonText;
            messageBox.CancelButtonText = cancelButtonText;
            messageBox.ShowDialog();
            return messageBox.Result;
        }

        /// <summary>
        /// Returns the window's five-slot bResult array instead of Result: slot 0 is OK, 1 Yes, 2
        /// Yes1, 3 No, 4 Cancel. A click sets only its own slot before the window closes, so
        /// pressing No returns {false, false, false, true, false}. Closing without a click returns
        /// all false.
        /// </summary>
        public static bool[] Show(string messageBoxText, string caption, string[] arr_names, bool _topmost = true)
        {
            CustomMessageBoxWindow messageBox = new CustomMessageBoxWindow(messageBoxText, caption, arr_names);
            if (_topmost == false) messageBox.Topmost = false;
            messageBox.ShowDialog();
            return messageBox.bResult;
        }
    }
}
