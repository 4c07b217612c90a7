/*
 * Turns a backup file path into a list entry by reading the file name's first fourteen characters
 * as year (4), month, day, hour, minute and second (2 each) into SaveDateTime, shown as yyyy-MM-dd
 * HH:mm:ss. A name that is too short, non-numeric or an impossible date is traced and leaves
 * FilePath empty, which the backup window checks to skip the file.
 */
using System;

namespace TelriTix
{
    public class SearchInfoBackupFileData 
    {
        public DateTime SaveDateTime;
        public string OldSearchInfoDateTimeString
        {
            get
            {
                return SaveDateTime.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }

        public string FilePath = "";

        public SearchInfoBackupFileData(string _filepath)
        {
            this.FilePath = _filepath;

            string filename = System.IO.Path.GetFileName(_filepath);
            try
            {
                this.SaveDateTime = new DateTime(Int32.Parse(filename.Substring(0, 4)), Int32.Parse(filename.Substring(4, 2)), Int32.Parse(filename.Substring(6, 2)), Int32.Parse(filename.Substring(8, 2)), Int32.Parse(filename.Substring(10, 2)), Int32.Parse(filename.Substring(12, 2)));
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
                this.FilePath = "";
            }
        }
    }
}
