/*
 * Holds a named list of server address strings and hands one out, either at random or by position.
 */
using System;
using System.Collections.Generic;
namespace SM5Restore
{
    public class ServerAddress
    {
        private string _strName = null;

        private List<string> _colServerList = null;

        public string strName
        {
            get
            {
                return _strName;
            }
            set
            {
                _strName = value;
            }
        }

        public ServerAddress(string name)
        {
            _strName = name;

            // The field starts null, so this check always creates a fresh empty list.
            if (_colServerList == null)
            {
                _colServerList = new List<string>();
            }
        }

        /// <summary>
        /// An empty list returns an empty string, and one entry returns that entry. With more, a
        /// random entry is picked; because the seed is the current millisecond (0–999), calls
        /// within the same millisecond pick the same index.
        /// </summary>
        public string GetServerAddress(bool _ip = false)
        {
            string str = "";

            int nCount = _colServerList.Count;
            if (nCount == 1)
            {
                str = _colServerList[0];
            }
            else if (nCount > 1)
            {
                Random _rnd = new Random(DateTime.Now.Millisecond);
                int index = _rnd.Next(nCount);

                str = _colServerList[index];
            }

            return str;
        }

        public string GetServerAddress(int index)
        {
            string str = "";

            int nCount = _colServerList.Count;

            // An index past the end falls back to the first entry: with three entries, index 5
            // gives entry 0 and index 2 gives entry 2. On an empty list, a non-negative index
            // reaches [0] and throws ArgumentOutOfRangeException.
            if ((nCount == 1) || (nCount <= index))
            {
                str = _colServerList[0];
            }
            else if (nCount > 1)
            {
                str = _colServerList[index];
            }

            return str;
        }

        public void AddServerAddress(string _addr)
        {
            _colServerList.Add(_addr);
        }

        public Int32 GetServerCount()
        {
            return _colServerList.Count;
        }
    }
}
