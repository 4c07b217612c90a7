/*
 * Holds a named list of server address strings and hands one out. It can pick one at random, or by
 * index with a fallback to the first entry.
 */
using System;
using System.Collections.Generic;

namespace SM5UpdateProgram
{
    public class ServerAddress
    {
        private string _strName;
        private List<string> _colServerList;

        public string strName {
            get { return _strName; }
            set { _strName = value;}
        }

        public ServerAddress(string name)
        {
            _strName = name;

            // The field is always null at this point, so every instance starts with an empty list.
            if(_colServerList == null)
            {
                _colServerList = new List<string>();
            }
        }

        /// <summary>
        /// An empty list gives "", a single entry is returned directly, and more entries are picked
        /// at random with a Random seeded from the current millisecond.
        /// </summary>
        public string GetServerAddress(bool _ip = false) //ip => 아이피 정보
        {
            string tmpAddress = "";
            int _maxCnt = _colServerList.Count;
            if (_maxCnt == 1)
            {
                tmpAddress = _colServerList[0];
            }
            else if (_maxCnt > 1)
            {
                Random rand = new Random(DateTime.Now.Millisecond);
                int nIndex = rand.Next(_maxCnt);
                tmpAddress = _colServerList[nIndex];
            }
            return tmpAddress;
        }

        public string GetServerAddress(int index) //리스트 순서대로 폴백
        {
            string tmpAddress = "";
            int _maxCnt = _colServerList.Count;
            // An index at or past the end wraps to the first entry: with 3 entries, indexes 0, 1
            // and 2 return each in turn, and index 3 returns entry 0.
            if (_maxCnt == 1 || _maxCnt <= index)
            {
                tmpAddress = _colServerList[0];
            }
            else if (_maxCnt > 1)
            {
                tmpAddress = _colServerList[index];
            }
            return tmpAddress;
        }

        public void AddServerAddress(string _addr)
        {
            _colServerList.Add(_addr);
        }

        public int GetServerCount()
        {
            return _colServerList.Count;
        }
    }
}
