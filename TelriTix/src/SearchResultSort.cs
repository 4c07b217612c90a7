/*
 * Builds, once per process, the option lists for search result page size, sort direction and sort
 * field, each paired with a Korean display label. The static constructor runs on first use and
 * reads NaverMediaEnable from the first open MainWindow, so the field list is fixed from that
 * moment. If no MainWindow is open at that point, the flag stays false.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace TelriTix
{
    public static class SearchResultSort
    {
        public static List<KeyValuePair<string, string>> lt_SearchResultCount;
        private static string[] arrSearchResultSort, arrSearchResultName;

        public static List<KeyValuePair<SearchSortDirection, string>> lt_SearchResultSort;
        public static List<KeyValuePair<SearchSortField, string>> lt_SearchResultName;
        public static KeyValuePair<SearchSortField, string> def_SearchResultName;

        static SearchResultSort()
        {
            lt_SearchResultCount = new List<KeyValuePair<string, string>>();

            arrSearchResultSort = new string[] { "오름차순", "내림차순" };
            arrSearchResultName = new string[] { "기사 제목", "지면정보", "카테고리", "날짜", "기자명", "매체명", "분석", "댓글개수", "" };

            lt_SearchResultSort = new List<KeyValuePair<SearchSortDirection, string>>();
            lt_SearchResultName = new List<KeyValuePair<SearchSortField, string>>();
            def_SearchResultName = new KeyValuePair<SearchSortField, string>(SearchSortField.none, "");

            // Adds page sizes 100, 200, 300, 400 and 500, then 1000, each keyed by its number as a
            // string.
            for (int i = 1; i <= 5; i++)
            {
                lt_SearchResultCount.Add(new KeyValuePair<string, string>((i * 100).ToString(), (i * 100).ToString() + "개씩 보기"));
            }

            lt_SearchResultCount.Add(new KeyValuePair<string, string>("1000", "1000개씩 보기"));

            int nExcept = 1;

            // Position i is cast to the enum value, so the enum's members must be numbered from 0
            // and line up with the label array. nExcept 1 leaves out the last direction member.
            int nLength = Enum.GetNames(typeof(SearchSortDirection)).Length;

            for (int i = 0; i < nLength - nExcept; i++)
            {
                lt_SearchResultSort.Add(new KeyValuePair<SearchSortDirection, string>((SearchSortDirection)i, arrSearchResultSort[i]));
            }

            bool bNaverEnable = false;

            foreach (Window tempWin in Application.Current.Windows)
            {
                if (tempWin is MainWindow)
                {
                    bNaverEnable = (tempWin as MainWindow).setting.NaverMediaEnable;
                    break;
                }
            }

            // With Naver enabled, all but the last two SearchSortField members are listed;
            // otherwise all but the last three. For a nine-name enum, that gives 7 entries or 6
            // entries.
            nExcept = 3;

            if (bNaverEnable)
            {
                nExcept = 2;
            }

            int nLength2 = Enum.GetNames(typeof(SearchSortField)).Length;

            // The count must not exceed the nine labels in arrSearchResultName, or the indexing
            // goes out of range.
            for (int i = 0; i < nLength2 - nExcept; i++)
            {
                lt_SearchResultName.Add(new KeyValuePair<SearchSortField, string>((SearchSortField)i, arrSearchResultName[i]));
            }
        }
    }
}
