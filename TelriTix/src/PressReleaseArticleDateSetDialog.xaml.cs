/*
 * A WPF dialog picks the date range used when searching articles related to a press release:
 * either one day either side of the release's publication date, or a custom begin and end chosen
 * in two date editors. On load it reads the range stored in the press release's search group and
 * selects the matching mode. On confirm it fills the public result fields, sets DialogResult to
 * true and closes. The editor handlers keep begin no later than end, but only once loading has
 * finished.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

using DevExpress.Xpf.Core;

namespace TelriTix {
    public partial class PressReleaseArticleDateSetDialog : Window {

        private MainWindow window;

        private PressRelease pr;

        /// <summary>
        /// Stays -1 until Window_Loaded sets 0 for the publication-date mode or 1 for the custom
        /// mode.
        /// </summary>
        private int dateMode = -1;

        /// <summary>
        /// Results in yyyyMMdd form, empty until a confirm fills them.
        /// </summary>
        public string strBeginDate = "";
        public string strEndDate = "";

        /// <summary>
        /// Short label for the chosen range, either the fixed publication-date text or both dates
        /// in yyyy.MM.dd form joined by a tilde, ending with a down arrow.
        /// </summary>
        public string strButtonText = "";

        public PressReleaseArticleDateSetDialog ( MainWindow _window, PressRelease _pr ) {

            try {

                // A theme failure is only traced, so the dialog still opens with default styling.
                Theme theme = new Theme ( "TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes" );
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";

                ThemeManager.SetTheme ( this, theme );

            } catch ( Exception excp ) {

                Trace.WriteLine ( excp.Message );

            }

            InitializeComponent ();

            window = _window;
            pr = _pr;

        }

        private void radio_pubdate_Checked ( object sender, RoutedEventArgs e ) {

        }

        /// <summary>
        /// Each Click clears the other radio button, so the two act as one exclusive choice.
        /// </summary>
        private void radio_pubdate_Click ( object sender, RoutedEventArgs e ) {
            radio_user.IsChecked = false;
        }

        private void radio_user_Click ( object sender, RoutedEventArgs e ) {
            radio_pubdate.IsChecked = false;
        }

        /// <summary>
        /// The date editors can be edited only in custom mode.
        /// </summary>
        private void radio_user_Checked ( object sender, RoutedEventArgs e ) {
            deBegin.IsEnabled = true;
            deEnd.IsEnabled = true;
        }

        private void radio_user_Unchecked ( object sender, RoutedEventArgs e ) {
            deBegin.IsEnabled = false;
            deEnd.IsEnabled = false;
        }

        private void bt_confirm_Click ( object sender, RoutedEventArgs e ) {

            // PubDate must begin with a yyyy-MM-dd date; a shorter or unparsable string throws
            // here.
            string pubDateStr = pr.PubDate.Substring ( 0, 10 ).Replace ( "-", "" );
            DateTime pubDate = new DateTime ( int.Parse ( pubDateStr.Substring ( 0, 4 ) ), int.Parse ( pubDateStr.Substring ( 4, 2 ) ), int.Parse ( pubDateStr.Substring ( 6, 2 ) ) );
            TimeSpan ts = new TimeSpan ( 1, 0, 0, 0 );

            if ( radio_pubdate.IsChecked.Value ) {

                // DateTime arithmetic handles month and year boundaries, so the day before the 1st
                // is the last day of the previous month.
                strBeginDate = ( pubDate - ts ).ToString ( "yyyyMMdd" );
                strEndDate = ( pubDate + ts ).ToString ( "yyyyMMdd" );

                strButtonText = "발행일 ±1 ▼";

            } else if ( radio_user.IsChecked.Value ) {

                // Returns without setting DialogResult, so the dialog stays open until both dates
                // are filled.
                if ( deBegin.EditValue == null || deEnd.EditValue == null ) return;

                // A reversed range is collapsed onto the end date.
                if ( ( DateTime ) deBegin.EditValue > ( DateTime ) deEnd.EditValue )
                    deBegin.EditValue = ( DateTime ) deEnd.EditValue;

                strBeginDate = ( ( DateTime ) deBegin.EditValue ).ToString ( "yyyyMMdd" );
                strEndDate = ( ( DateTime ) deEnd.EditValue ).ToString ( "yyyyMMdd" );

                strButtonText = ( ( DateTime ) deBegin.EditValue ).ToString ( "yyyy.MM.dd" ) + "~" + ( ( DateTime ) deEnd.EditValue ).ToString ( "yyyy.MM.dd" ) + " ▼";
            }

            // When neither radio button is checked, the fields keep their earlier values and the
            // dialog still reports success.
            this.DialogResult = true;
            this.Close ();
        }

        private void bt_cancel_Click ( object sender, RoutedEventArgs e ) {
            this.DialogResult = false;
            this.Close ();
        }

        private void Window_Loaded ( object sender, RoutedEventArgs e ) {

            string pubDateStr = pr.PubDate.Substring ( 0, 10 ).Replace ( "-", "" );
            // Both stored dates must be yyyyMMdd strings of at least eight characters.
            string dbBeginDate = pr.RelatedArticleSearchGroup.strBeginDate, dbEndDate = pr.RelatedArticleSearchGroup.strEndDate;

            DateTime pubDate = new DateTime ( int.Parse ( pubDateStr.Substring ( 0, 4 ) ), int.Parse ( pubDateStr.Substring ( 4, 2 ) ), int.Parse ( pubDateStr.Substring ( 6, 2 ) ) );
            DateTime start = new DateTime ( int.Parse ( dbBeginDate.Substring ( 0, 4 ) ), int.Parse ( dbBeginDate.Substring ( 4, 2 ) ), int.Parse ( dbBeginDate.Substring ( 6, 2 ) ) );
            deBegin.EditValue = start;
            DateTime end = new DateTime ( int.Parse ( dbEndDate.Substring ( 0, 4 ) ), int.Parse ( dbEndDate.Substring ( 4, 2 ) ), int.Parse ( dbEndDate.Substring ( 6, 2 ) ) );
            deEnd.EditValue = end;

            TimeSpan ts = new TimeSpan ( 1, 0, 0, 0 );

            // Only a stored range of exactly one day either side of the publication date selects
            // the publication-date mode.
            if ( pubDate - ts == start && pubDate + ts == end ) {
                dateMode = 0;
            } else {
                dateMode = 1;
            }

            if ( dateMode == 0 ) {
                radio_pubdate.IsChecked = true;
            } else if ( dateMode == 1 ) {
                radio_user.IsChecked = true;
            }

            // Set last, so assigning the editors above does not trigger the clamping handlers.
            init = true;

        }

        private bool init = false;

        /// <summary>
        /// Moving begin past end drags end along, and the resulting change event in the other
        /// handler finds the dates equal and changes nothing.
        /// </summary>
        private void deBegin_EditValueChanged ( object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e ) {

            if ( !init ) return;

            if ( deBegin.EditValue == null || deEnd.EditValue == null ) return;

            if ( ( DateTime ) deBegin.EditValue > ( DateTime ) deEnd.EditValue )
                deEnd.EditValue = ( DateTime ) deBegin.EditValue;

        }

        private void deEnd_EditValueChanged ( object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e ) {

            if ( !init ) return;

            if ( deBegin.EditValue == null || deEnd.EditValue == null ) return;

            if ( ( DateTime ) deBegin.EditValue > ( DateTime ) deEnd.EditValue )
                deBegin.EditValue = ( DateTime ) deEnd.EditValue;

        }

    }

}
