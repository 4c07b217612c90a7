/*
 * Dialog that lets the user tick addresses in the shared address book, pre-ticks the ones in a
 * comma-separated list, and returns the ticked ones in listSelectedMail. It sets the bIsSelected
 * flags directly on window.mailData, and every close clears them again.
 */
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace TelriTix
{
    /// <summary>
    /// AutoMailSelectWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AutoMailSelectWindow : Window
    {
        MainWindow window;
        private Mail mailData;

        public List<MailAddr> listSelectedMail = new List<MailAddr>();

        public AutoMailSelectWindow(MainWindow _window, String _maillist)
        {
            InitializeComponent();

            window = _window;
            mailData = window.mailData;

            // Empty pieces such as those from ",," are dropped, but entries are not trimmed. The
            // comparison below is exact, so " a@b" with a leading space ticks nothing.
            String[] s_emails = _maillist.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (MailGroup g in mailData.colMailGroup)
            {
                foreach (MailAddr m in g.colMailAddr)
                {
                    foreach(string e in s_emails)
                    {
                        if(m.strMailAddr == e)
                        {
                            m.bIsSelected = true;
                            break;
                        }
                    }
                }
            }

            treeMail.ItemsSource = mailData.colMailGroup;
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // Collects references to the shared MailAddr objects before Window_Closing resets
            // their flags. After the dialog closes, listSelectedMail, not bIsSelected, tells which
            // addresses were chosen.
            foreach (MailGroup g in mailData.colMailGroup)
            {
                foreach (MailAddr m in g.colMailAddr)
                {
                    if (m.bIsSelected)
                    {
                        listSelectedMail.Add(m);
                    }
                }
            }
            this.DialogResult = true;
            this.Close();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Runs on every close path, including after Add, so every address in the shared book is
        /// left unflagged.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            foreach (MailGroup g in mailData.colMailGroup)
            {
                foreach (MailAddr m in g.colMailAddr)
                {
                    m.bIsSelected = false;
                }
            }
        }
    }
}
