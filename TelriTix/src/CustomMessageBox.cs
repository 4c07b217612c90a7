using System.Windows;
using SM5Restore;


namespace TelriTix
{
    /// <summary>
    /// Every helper shows a modal CustomMessageBoxWindow and returns once it is closed; _topmost
    /// false only clears Topmost, so the window's own default applies otherwise.
    /// </summary>
    public static class CustomMessageBox
    {
        //Show Message Box //////////////////////////////////////////////////////
        public static MessageBoxResult Show(string messageBoxText ,bool _topmost = true)
        {
            // We create a MessageBox window and show it as a modal
            CustomMessageBoxWindow customMessageBox = new CustomMessageBoxWindow(messageBoxText);
            // Topmost is changed before ShowDialog, as changes after that call would only take
            // effect once the dialog closed.
            if(!_topmost)
            {
                customMessageBox.Topmost = false;
            }
            customMessageBox.ShowDialog();

            return customMessageBox.Result;
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, bool _topmost = true)
        {
            // We create a MessageBox window and show it as a modal
            CustomMessageBoxWindow customMessageBox = new CustomMessageBoxWindow(messageBoxText, caption);
            if(!_topmost)
            {
                customMessageBox.Topmost = false;
            }
            customMessageBox.ShowDialog();
            
            return customMessageBox.Result;
        }

        public static MessageBoxResult Show(Window owner,string messageBoxText, bool _topmost = true)
        {
            // We create a MessageBox window and show it as a modal
            CustomMessageBoxWindow customMessageBox = new CustomMessageBoxWindow(messageBoxText);
            if(!_topmost)
            {
                customMessageBox.Topmost = false;
            }
            // Setting Owner keeps the dialog above that window and tied to its lifetime; it has to
            // happen before ShowDialog.
            customMessageBox.Owner = owner;
            customMessageBox.ShowDialog();
            return customMessageBox.Result;
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, bool _topmost = true)
        {
            // We create a MessageBox window and show it as a modal
            CustomMessageBoxWindow customMessageBox = new CustomMessageBoxWindow(messageBoxText, caption);
            if(!_topmost)
            {
                customMessageBox.Topmost = false;
            }
            customMessageBox.Owner = owner;
            customMessageBox.ShowDialog();

            return customMessageBox.Result;
        }

        //Show OK ///////////////////////////////////////////////////////////////

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, bool _topmost = true)
        {
            // We create a MessageBox window and show it as a modal
            CustomMessageBoxWindow customMessageBox = new CustomMessageBoxWindow(messageBoxText, caption, button);
            if(!_topmost)
            {
                customMessageBox.Topmost = false;
            }
            customMessageBox.ShowDialog();

            return customMessageBox.Result;
        }


        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, bool _topmost = true)
        {
            // We create a MessageBox window and show it as a modal
            CustomMessageBoxWindow customMessageBox = new CustomMessageBoxWindow(messageBoxText, caption, button, icon);
            if(!_topmost)
            {
                customMessageBox.Topmost = false;
            }
            customMessageBox.ShowDialog();

            return customMessageBox.Result;
        }

        public static MessageBoxResult ShowOK(string messageBoxText, string caption, string okButtonText, bool _topmost = true)
        {
            // We create a MessageBox window and show it as a modal
            CustomMessageBoxWindow customMessageBox = new CustomMessageBoxWindow(messageBoxText, caption, MessageBoxButton.OK);
            if(!_topmost)
            {
                customMessageBox.Topmost = false;
            }
            // Button texts are assigned after construction but before ShowDialog so they are in
            // place when the dialog first draws.
            customMessageBox.OkButtonText = okButtonText;
            customMessageBox.ShowDialog();

            return customMessageBox.Result;
        }

        public static MessageBoxResult ShowOK(string messageBoxText, string caption, string okButtonText, MessageBoxImage icon, bool _topmost = true)
        {
            // We create a MessageBox window and show it as a modal
            CustomMessageBoxWindow customMessageBox = new CustomMessageBoxWindow(messageBoxText, caption, MessageBoxButton.OK, icon);
            if(!_topmost)
            {
                customMessageBox.Topmost = false;
            }
            customMessageBox.OkButtonText = okButtonText;
            customMessageBox.ShowDialog();

            return customMessageBox.Result;
        }
        //Show OK Cancel ////////////////////////////////////////////////////////

        public static MessageBoxResult ShowOKCancel(string messageBoxText, string caption, string okButtonText, string cancelButtonText, bool _topmost = true)
        {
            // We create a MessageBox window and show it as a modal
            CustomMessageBoxWindow customMessageBox = new CustomMessageBoxWindow(messageBoxText, caption, MessageBoxButton.OKCancel);
            if(!_topmost)
            {
                customMessageBox.Topmost = false;
            }
            // Both texts replace the defaults for the OK and Cancel buttons of this dialog only.
            customMessageBox.OkButtonText = okButtonText;
            customMessageBox.CancelButtonText = cancelButtonText;
            customMessageBox.ShowDialog();

            return customMessageBox.Result;
        }


        public static MessageBoxResult ShowOKCancel(string messageBoxText, string caption, string okButtonText, string cancelButtonText, MessageBoxImage icon, bool _topmost = true)
        {
            // We create a MessageBox window and show it as a modal
            CustomMessageBoxWindow customMessageBox = new CustomMessageBoxWindow(messageBoxText, caption, MessageBoxButton.OKCancel, icon);
            if(!_topmost)
            {
                customMessageBox.Topmost = false;
            }
            customMessageBox.OkButtonText = okButtonText;
            customMessageBox.CancelButtonText = cancelButtonText;
            customMessageBox.ShowDialog();

            return customMessageBox.Result;
        }

        //Show Yes No ////////////////////////////////////////////////////////

        public static MessageBoxResult ShowYesNo(string messageBoxText, string caption, string yesButtonText, string noButtonText,
            bool _topmost = true)
        {
            // We create a MessageBox window and show it as a modal
            CustomMessageBoxWindow customMessageBox = new CustomMessageBoxWindow(messageBoxText, caption, MessageBoxButton.YesNo);
            if(!_topmost)
            {
                customMessageBox.Topmost = false;
            }
            // Yes and No texts apply only because the button set is YesNo; the dialog still
            // returns the standard Yes or No result.
            customMessageBox.YesButtonText = yesButtonText;
            customMessageBox.NoButtonText = noButtonText;
            customMessageBox.ShowDialog();

            return customMessageBox.Result;
        }


        public static MessageBoxResult ShowYesNo(string messageBoxText, string caption, string yesButtonText, string noButtonText, MessageBoxImage icon, bool _topmost = true)
        {
            // We create a MessageBox window and show it as a modal
            CustomMessageBoxWindow customMessageBox = new CustomMessageBoxWindow(messageBoxText, caption, MessageBoxButton.YesNo, icon);
            if(!_topmost)
            {
                customMessageBox.Topmost = false;
            }
            customMessageBox.YesButtonText = yesButtonText;
            customMessageBox.NoButtonText = noButtonText;
            customMessageBox.ShowDialog();

            return customMessageBox.Result;
        }

        //Show Yes No Cancel //////////////////////////////////////////////////
        public static MessageBoxResult ShowYesNoCancel(string messageBoxText, string caption, string yesButtonText, string noButtonText, string cancelButtonText, bool _topmost = true)
        {
            // We create a MessageBox window and show it as a modal
            CustomMessageBoxWindow customMessageBox = new CustomMessageBoxWindow(messageBoxText, caption, MessageBoxButton.YesNoCancel);
            if(!_topmost)
            {
                customMessageBox.Topmost = false;
            }
            // All three labels are set for the Yes, No and Cancel buttons before the dialog opens.
            customMessageBox.YesButtonText = yesButtonText;
            customMessageBox.NoButtonText = noButtonText;
            customMessageBox.CancelButtonText = cancelButtonText;
            customMessageBox.ShowDialog();

            return customMessageBox.Result;
        }


        public static MessageBoxResult ShowYesNoCancel(string messageBoxText, string caption, string yesButtonText, string noButtonText, string cancelButtonText, MessageBoxImage icon, bool _topmost = true)
        {
            // We create a MessageBox window and show it as a modal
            CustomMessageBoxWindow customMessageBox = new CustomMessageBoxWindow(messageBoxText, caption, MessageBoxButton.YesNoCancel, icon);
            if(!_topmost)
            {
                customMessageBox.Topmost = false;
            }
            customMessageBox.YesButtonText = yesButtonText;
            customMessageBox.NoButtonText = noButtonText;
            customMessageBox.CancelButtonText = cancelButtonText;
            customMessageBox.ShowDialog();

            return customMessageBox.Result;
        }


        /// <summary>
        /// Builds the dialog from arr_names and returns bResult rather than a MessageBoxResult, so
        /// callers read one bool per name.
        /// </summary>
        public static bool[] Show(string messageBoxText, string caption, string[] arr_names,bool _topmost = true)
        {
            // We create a MessageBox window and show it as a modal
            CustomMessageBoxWindow customMessageBox = new CustomMessageBoxWindow(messageBoxText, caption, arr_names);
            if(!_topmost)
            {
                customMessageBox.Topmost = false;
            }
            customMessageBox.ShowDialog();

            return customMessageBox.bResult;
        }
    }
}
