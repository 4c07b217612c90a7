/*
 * Holds one notice's fields as plain public values. The string fields default to empty, so none
 * starts null. The integer fields default to 0, except noshow_date and no_more, which start at 1.
 */
using System.Windows;

using DevExpress.Xpf.Editors;
using System.Windows.Media.Effects;

namespace TelriTix
{
    /// <summary>
    /// 공지사항 정보
    /// </summary>
    public class NoticeData
    {
        public int public_division = 0;
        public int public_area = 0;
        public int public_width = 0;
        public int public_heght = 0;
        public string public_num = "";
        public string public_title = "";
        public string paper_serial = "";
        public string public_service = "";
        public string public_register_date = "";
        public string public_modify_date = "";
        public string public_begin_date = "";
        public string public_end_date = "";
        public string obj_seq = "";
        public string obj_option = "";
        public string flag = "";
        public int noshow_date = 1;
        public int no_more = 1;
    }
}
