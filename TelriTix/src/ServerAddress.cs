/*
 * Holds a named list of server addresses and hands one out, picked at random, by index, or as the
 * only entry.
 */
using System;
using System.Collections.Generic;

namespace TelriTix
{
    public class ServerAddress
    {
        private string _strName;
        private List<string> _colServerList;

        public string strName { get { return _strName; } set { _strName = value; } }

        public ServerAddress(string name)
        {
            _strName = name;
            if (_colServerList == null)
                _colServerList = new List<string>();
        }

        public string GetServerAddress()
        {
            string strRet = "";

            int nCount = _colServerList.Count;

            if (nCount == 1)
                strRet = _colServerList[0];
            else if (nCount > 1)
            {
                // The generator is seeded with the current millisecond (0–999), and one of the
                // stored addresses is chosen with equal chance. An empty list returns "".
                int nRand = new Random(DateTime.Now.Millisecond).Next(nCount);
                strRet = _colServerList[nRand];
            }

            return strRet;
        }
        public string GetServerAddress(int index)
        {
            string strRet = "";

            int nCount = _colServerList.Count;

            // An index past the end falls back to the first address: with 3 servers, index 5
            // returns entry 0 and index 1 returns entry 1.
            if (nCount == 1 || nCount <= index)
                strRet = _colServerList[0];
            else if (nCount > 1)
                strRet = _colServerList[index];

            return strRet;
        }

        public void AddServerAddress(string _addr, bool _isIP)
        {
            // Addresses are appended in call order, and that order defines the indexes used above.
            _colServerList.Add(_addr);
        }

        public int GetServerCount()
        {
            return _colServerList.Count;
        }
    }
}
