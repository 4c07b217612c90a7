/*
 * Handles the article editor window's UI events, sets up a data holder for media groups, and
 * supplies two hooks for the DevExpress rich-text editor. Font and spacing handlers write
 * action-log codes, and publication-time controls restart the preview refresh timer. Other
 * handlers shrink oversized document images and rescale the editor's zoom to fit its border.
 * MediaGroup raises PropertyChanged on each property assignment for data binding. The command
 * factory wraps the editor's existing command service and returns custom commands for paste,
 * delete and backspace, passing every other command through.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using System.Drawing;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using Microsoft.Win32;
using DevExpress.XtraRichEdit.API.Native;
using System.Windows.Interop;
using System.Windows.Threading;

using DevExpress.Xpf.RichEdit;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.Commands;
using DevExpress.XtraRichEdit.Services;

using DevExpress.Office;

namespace TelriTix
{
    /// <summary>
    /// ExtendedArticleEditWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ExtendedArticleEditWindow : System.Windows.Window, System.ComponentModel.INotifyPropertyChanged
    {
        #region 기본설정값
        private void cbFontContents_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Only writes an action-log code; the chosen font itself is not read here.
            Log4NetUtil.ActionLogWriteToFile("E-024-M-0015");
        }

        private void ceFontContentsColors_ColorChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-024-M-0017");
        }
        private void tbContentsParagraphLineSpace_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-024-M-0018");
        }

        private void tbContentsParagraphSpace_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
        }

        #endregion

        private void cbPubHour_PopupClosed(object sender, DevExpress.Xpf.Editors.ClosePopupEventArgs e)
        {
        }

        private void cbPubMinute_PopupClosed(object sender, DevExpress.Xpf.Editors.ClosePopupEventArgs e)
        {
        }

        private void cbPubTime_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Each edit of the publication time restarts the preview refresh timer so the preview
            // shows the new time.
            PreviewRefreshTimerStart();
        }

        private void btnImageAutoResize_Click(object sender, RoutedEventArgs e)
        {
            //기사 내 이미지 기사폭 라인 남아있는 이미지 크기와 기사폭에 맞게 자동 조절
            DocumentImageCollection imgColl = richEdit.Document.Images;

            // Each image whose current size exceeds 300 wide or 600 high is scaled from its
            // original size by the smaller of the two ratios, which keeps its aspect ratio. For
            // example, an original of 600x400 gives scaleX 0.5 and scaleY 1.5, so both become 0.5
            // and the image ends up 300x200. Images within both limits are not changed.
            foreach (DocumentImage img in imgColl)
            {
                float fMaxWidth = 300;
                float fMaxHeight = 600;
                if (img.Size.Width > fMaxWidth || img.Size.Height > fMaxHeight)
                {
                    float scaleX = fMaxWidth / img.OriginalSize.Width;
                    float scaleY = fMaxHeight / img.OriginalSize.Height;

                    float minScale = Math.Min(scaleX, scaleY);
                    img.ScaleX = minScale;
                    img.ScaleY = minScale;
                }
            }
        }

        private void cbTimePrint_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so an indeterminate (null) state takes the else branch
            // and disables the time pickers.
            if (cbTimePrint.IsChecked == true)
            {
                cbPubHour.IsEnabled = true;
                cbPubMinute.IsEnabled = true;
                
                // The choice is kept in the shared window.setting object, not only in the
                // controls.
                window.setting.bExtendedArticleEditWindowTimeEnable = true;
            }
            else
            {
                cbPubHour.IsEnabled = false;
                cbPubMinute.IsEnabled = false;

                window.setting.bExtendedArticleEditWindowTimeEnable = false;
            }

            // Runs after either branch so the preview reflects whether the time is printed.
            PreviewRefreshTimerStart();
        }

        private void borderRichEdit_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            // Resizing is ignored until the window has finished initializing.
            if (!bInit) return;
            if (borderRichEdit.ActualWidth == Double.NaN) return;
            if (!richEdit.IsInitialized) return;

            double currZoomFactor = richEdit.ActiveView.ZoomFactor;

            double actualNewWidth = borderRichEdit.ActualWidth;

            // Widths below 1 or above 2000 are skipped, which leaves the current zoom and width
            // unchanged.
            if (actualNewWidth < 1) return;
            if (actualNewWidth > 2000) return;

            // A width of 620 corresponds to zoom 1.0. For example, a width of 700 gives 1.129,
            // which rounds to 1.13. The editor width then becomes (int)(1.13*620) = 700 and the
            // zoom becomes 1.13. Rounding to two places keeps the zoom and the width consistent
            // with each other.
            double newRatio = actualNewWidth / 620;
            newRatio = Math.Round(newRatio, 2, MidpointRounding.AwayFromZero);

            richEdit.Width = (int)(newRatio * 620);
            richEdit.ActiveView.ZoomFactor = (float)newRatio;
        }
    }

    /// <summary>
    /// Holds a group's ID and name, its media names as a bindable collection, and a list of
    /// PremiumMedia items. Each property setter raises PropertyChanged with the property's name.
    /// </summary>
    public class MediaGroup : INotifyPropertyChanged
    {
        public MediaGroup(string _id, string _name)
        {
            _GroupID = _id;
            _GroupName = _name;
            // The field initializer has already run, so this clears the collection that was just
            // created.
            colMediaName.Clear();
        }

        private string _GroupName = "";
        private string _GroupID = "";

        private SM5ObservableCollection<string> _colMediaName = new SM5ObservableCollection<string>();

        private List<PremiumMedia> _listMedia = new List<PremiumMedia>();

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The event is raised only when at least one handler is attached.
        /// </summary>
        void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));
        }

        public string GroupName
        {
            get { return _GroupName; }
            set
            {
                _GroupName = value;
                OnPropertyChanged("GroupName");
            }
        }

        public string GroupID {
            get { return _GroupID; }
            set
            {
                _GroupID = value;
                OnPropertyChanged("GroupID");
            }
        }



        public SM5ObservableCollection<string> colMediaName
        {
            get { return _colMediaName; }
            set
            {
                _colMediaName = value;
                OnPropertyChanged("colMediaName");
            }
        }

        /// <summary>
        /// Because this is a plain List, adding or removing items raises no notification; only
        /// assigning a new list does.
        /// </summary>
        public List<PremiumMedia> listMedia
        {
            get { return _listMedia; }
            set
            {
                _listMedia = value;
                OnPropertyChanged("listMedia");
            }
        }
    }


   
    /// <summary>
    /// The editor calls this to get URIs. Stylesheets always get an empty string, and each image
    /// keeps its own Uri.
    /// </summary>
    public class CustomUriProvider : DevExpress.Office.Services.IUriProvider
    {
        public CustomUriProvider()
        {

        }
        #region IUriProvider Members
        public string CreateCssUri(string rootUri, string styleText, string relativeUri)
        {
            return String.Empty;
        }
        public string CreateImageUri(string rootUri, DevExpress.Office.Utils.OfficeImage image, string relativeUri)
        {
            return image.Uri;
        }
        #endregion
    }

    /// <summary>
    /// Wraps the editor's original command factory. Only the three command IDs checked in
    /// CreateCommand are replaced; all others go to the wrapped service.
    /// </summary>
    public class CustomRichEditCommandFactoryService : DevExpress.XtraRichEdit.Services.IRichEditCommandFactoryService
    {
        readonly DevExpress.XtraRichEdit.Services.IRichEditCommandFactoryService service;
        readonly DevExpress.Xpf.RichEdit.RichEditControl control;
        public CustomRichEditCommandFactoryService(DevExpress.Xpf.RichEdit.RichEditControl control, DevExpress.XtraRichEdit.Services.IRichEditCommandFactoryService service)
        {
            // Null arguments are rejected here, so CreateCommand can always fall back to the
            // wrapped service.
            DevExpress.Utils.Guard.ArgumentNotNull(control, "control");
            DevExpress.Utils.Guard.ArgumentNotNull(service, "service");
            this.control = control;
            this.service = service;
        }
        #region IRichEditCommandFactoryService Members
        public DevExpress.XtraRichEdit.Commands.RichEditCommand CreateCommand(DevExpress.XtraRichEdit.Commands.RichEditCommandId id)
        {
            // The custom commands are bound to the same control that this factory was built with.
            if (id == DevExpress.XtraRichEdit.Commands.RichEditCommandId.PasteSelection) return new CustomPasteSelectionCommand(control);
            if (id == DevExpress.XtraRichEdit.Commands.RichEditCommandId.Delete) return new CustomDeleteCommand(control);
            if (id == DevExpress.XtraRichEdit.Commands.RichEditCommandId.BackSpaceKey) return new CustomBackSpaceKeyCommand(control);
            return service.CreateCommand(id);
        }
        #endregion
    }
}
