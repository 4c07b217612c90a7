/*
 * Carries one media name with paper, online, AriNews and total counts as public fields. Nothing
 * here computes the total from the other three, so it stays 0 unless it is set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.Windows.Automation;
using System.Linq.Expressions;
using System.Printing;
using System.Windows.Threading;
using System.Windows.Media.TextFormatting;

using DevExpress.XtraRichEdit;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;

namespace TelriTix
{
    public class ExcelSaveMediaCount
    {
        public string MediaName;
        public int MediaCountPaper;
        public int MediaCountOnline;
        public int MediaCountAriNews;
        public int MediaCountTotal;
    }
}
