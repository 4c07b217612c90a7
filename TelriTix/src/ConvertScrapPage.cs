/*
 * Holds a scrap page's text and a list of per-article texts, both starting empty rather than null.
 */
using TelriTix.Data;
using System.Collections.Generic;
using System.Windows;

namespace TelriTix
{
    public class ConvertScrapPage
    {
        public string ScrapPageString = "";
        public List<string> listScrapArticleString = new List<string>();
    }
}
