using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace TelriTix
{
    /// <summary>
    /// Reads and writes one INI file. A name is a file under %APPDATA%\Fennevel\TelriTix:
    /// INI("ExSetting") is ExSetting.ini, INI("Setting", id) is Setting_id.ini and
    /// INI("Table\[Template]\Table") is Table\[Template]\Table.ini. A rooted path, or a path given
    /// with bFullPath, is used as it is. Every Get reads the file again and every Set rewrites it,
    /// keeping its other lines, so several INI objects on one file stay in step. Sections and keys
    /// match without regard to case, and a missing file reads as empty.
    /// </summary>
    public class INI
    {
        private static readonly object lockFile = new object();

        private string _strFileName;

        public string FileName { get { return _strFileName; } }

        public INI(string strName)
        {
            _strFileName = Path.IsPathRooted(strName) ? strName : MakePath(strName);
        }

        public INI(string strName, string strUserID)
        {
            _strFileName = MakePath(strName + "_" + strUserID);
        }

        public INI(string strPath, bool bFullPath)
        {
            _strFileName = bFullPath ? strPath : MakePath(strPath);
        }

        private static string MakePath(string strName)
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Path.DirectorySeparatorChar + "Fennevel"
                + Path.DirectorySeparatorChar + "TelriTix" + Path.DirectorySeparatorChar + strName + ".ini";
        }

        public string GetString(string strSection, string strKey, string strDefault = "")
        {
            List<string> lines = ReadLines(_strFileName);
            int nEnd;
            int nLine = FindKey(lines, strSection, strKey, out nEnd);

            return nLine == -1 ? strDefault : lines[nLine].Substring(lines[nLine].IndexOf('=') + 1).Trim();
        }

        public int GetInteger(string strSection, string strKey, int nDefault = 0)
        {
            int n;
            return int.TryParse(GetString(strSection, strKey), out n) ? n : nDefault;
        }

        /// <summary>
        /// "1" and "True" read as true, "0" and "False" as false, in any case; anything else gives
        /// the default.
        /// </summary>
        public bool GetBoolean(string strSection, string strKey, bool bDefault = false)
        {
            string str = GetString(strSection, strKey);
            bool b;
            if (str == "1" || str == "0")
                return str == "1";
            return bool.TryParse(str, out b) ? b : bDefault;
        }

        public void SetString(string strSection, string strKey, string strValue)
        {
            lock (lockFile)
            {
                List<string> lines = ReadLines(_strFileName);
                int nEnd;
                int nLine = FindKey(lines, strSection, strKey, out nEnd);
                string strLine = strKey + "=" + strValue;

                if (nLine != -1)
                    lines[nLine] = strLine;
                else if (nEnd != -1)
                    lines.Insert(nEnd, strLine);
                else
                {
                    lines.Add("[" + strSection + "]");
                    lines.Add(strLine);
                }
                WriteLines(lines);
            }
        }

        public void SetInteger(string strSection, string strKey, int nValue)
        {
            SetString(strSection, strKey, nValue.ToString());
        }

        public void SetBoolean(string strSection, string strKey, bool bValue)
        {
            SetString(strSection, strKey, bValue.ToString());
        }

        public void DelString(string strSection, string strKey)
        {
            lock (lockFile)
            {
                List<string> lines = ReadLines(_strFileName);
                int nEnd;
                int nLine = FindKey(lines, strSection, strKey, out nEnd);
                if (nLine == -1)
                    return;

                lines.RemoveAt(nLine);
                WriteLines(lines);
            }
        }

        /// <summary>
        /// Every section of the file at strPath with its keys, in file order; a key given twice
        /// keeps its last value. Lines before the first section are skipped.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> ReadAll(string strPath)
        {
            Dictionary<string, Dictionary<string, string>> datas = new Dictionary<string, Dictionary<string, string>>();
            Dictionary<string, string> section = null;

            foreach (string line in ReadLines(strPath))
            {
                string str = line.Trim();
                if (IsSection(str))
                {
                    string strName = str.Substring(1, str.Length - 2).Trim();
                    if (!datas.TryGetValue(strName, out section))
                        datas.Add(strName, section = new Dictionary<string, string>());
                }
                else if (section != null && IsKeyLine(str))
                {
                    section[str.Substring(0, str.IndexOf('=')).Trim()] = str.Substring(str.IndexOf('=') + 1).Trim();
                }
            }

            return datas;
        }

        /// <summary>
        /// Returns the line of the key in the section, or -1. nEnd is the line after the
        /// section's last entry, where a new key goes, or -1 when the section is missing.
        /// </summary>
        private static int FindKey(List<string> lines, string strSection, string strKey, out int nEnd)
        {
            bool bInSection = false;
            nEnd = -1;

            for (int i = 0; i < lines.Count; i++)
            {
                string str = lines[i].Trim();
                if (IsSection(str))
                {
                    bInSection = string.Equals(str.Substring(1, str.Length - 2).Trim(), strSection, StringComparison.OrdinalIgnoreCase);
                    if (bInSection)
                        nEnd = i + 1;
                }
                else if (bInSection && str != "")
                {
                    nEnd = i + 1;
                    if (IsKeyLine(str) && string.Equals(str.Substring(0, str.IndexOf('=')).Trim(), strKey, StringComparison.OrdinalIgnoreCase))
                        return i;
                }
            }

            return -1;
        }

        private static bool IsSection(string str)
        {
            return str.StartsWith("[") && str.EndsWith("]");
        }

        private static bool IsKeyLine(string str)
        {
            return str.IndexOf('=') > 0 && !str.StartsWith(";") && !str.StartsWith("#");
        }

        private static List<string> ReadLines(string strPath)
        {
            try
            {
                lock (lockFile)
                {
                    if (File.Exists(strPath))
                        return new List<string>(File.ReadAllLines(strPath, Encoding.Default));
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            return new List<string>();
        }

        private void WriteLines(List<string> lines)
        {
            try
            {
                string strDir = Path.GetDirectoryName(_strFileName);
                if (strDir != "" && !Directory.Exists(strDir))
                    Directory.CreateDirectory(strDir);

                File.WriteAllLines(_strFileName, lines, Encoding.Default);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
    }
}
