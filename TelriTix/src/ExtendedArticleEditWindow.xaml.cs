/*
 * Declares part of an article edit window's state: the main window and the article being edited,
 * several flags, dispatcher timers and a bindable HideTitle property. The HideTitle setter raises
 * PropertyChanged through OnPropertyChanged so that WPF bindings refresh, and isContainHangul
 * scans a string for letters in the OtherLetter Unicode category.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using System.Printing;
using System.Security.Principal;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using Xceed.Wpf.Toolkit;
using System.Windows.Media.Effects;
using System.Windows.Interop;
using System.Management;
using System.Windows.Controls.Primitives;

namespace TelriTix
{
    public partial class ExtendedArticleEditWindow : Window , INotifyPropertyChanged
    {

        public MainWindow window;

        private FennevelArticle fennevelArticle;

        public Article curArticle;

        public List<string> listMediaName
        {
            get;
            set;
        }

        private int nEditMode = 0;
        

        private bool bWaitUpdateInfo = false;//초기화중 기사 텍스트내용 수정을 막기위한것
        private bool bIsLogoInserted = false;
        private bool bIsMediaNameInserted = false;
        private bool bIsMediaDateInserted = false;

        private bool bInit = false;

        private bool textChanging = false;

        private DispatcherTimer TitleChangeTimer;
        private DispatcherTimer RichEditParagraphChangeTimer;

        public bool HideTitle
        {
            get
            {
                return _HideTitle;
            }
            set
            {
                _HideTitle = value;
                // The notification fires on every assignment, even when the value does not change,
                // so bindings refresh each time.
                OnPropertyChanged("HideTitle");
            }
        }
        private bool _HideTitle;

        private DispatcherTimer TitleTBChangeTimer;


        private bool IsMakeArticleProcessing = false;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The method checks for subscribers first, because invoking the event with no handlers
        /// attached would throw a NullReferenceException.
        /// </summary>
        private void OnPropertyChanged(string info)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        private bool AddToScrapListOnly = false;
        public bool bSaveOK = false;

        /// <summary>
        /// Returns true at the first character in the OtherLetter category, so for "abc가" it
        /// matches on the fourth character. That category also holds CJK ideographs and kana, so a
        /// match does not mean the character is Hangul. An empty string returns false, and a null
        /// string throws on ToCharArray.
        /// </summary>
        public bool isContainHangul(string s)
        {
            foreach (char c in s.ToCharArray())
            {
                if (char.GetUnicodeCategory(c) == System.Globalization.UnicodeCategory.OtherLetter)
                {
                    return true;
                }
            }
            return false;
        }

        int ParagraphCountOld = 0;
        private DocumentImage link_di;


        private DispatcherTimer PreviewWaitTimer;
        private bool PreviewRefreshWorking = false;
        private DispatcherTimer PreviewRefreshTimer;
        private bool ApplyKeywordProcessing = false;

    }
}
