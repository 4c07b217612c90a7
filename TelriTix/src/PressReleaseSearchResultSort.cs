/*
 * Builds static lists that pair sort direction and sort field enum values with Korean display
 * labels, filled once by the static constructor. Each loop skips the last enum name and casts each
 * index straight to the enum, so enum values are taken to run 0, 1, 2 and so on in the same order
 * as the label arrays.
 */
using System;
using System.Collections.Generic;

namespace TelriTix
{
    public static class PressReleaseSearchResultSort
    {
        static string[] arrSearchResultSort = { "오름차순" , "내림차순" };
        static string[] arrSearchResultName = { "보도자료 제목", "보도자료 구분", "작성 부서", "발행일","엠바고" ,"" };
       
        public static List<KeyValuePair<PressReleaseSearchSortDirection, string>> lt_SearchResultSort = new List<KeyValuePair<PressReleaseSearchSortDirection, string>>();
        public static List<KeyValuePair<PressReleaseSearchSortField, string>> lt_SearchResultName = new List<KeyValuePair<PressReleaseSearchSortField, string>>();

        /// <summary>
        /// The entry used when no sort field is chosen: the none field paired with an empty label.
        /// </summary>
        public static KeyValuePair<PressReleaseSearchSortField, string> def_SearchResultName = new KeyValuePair<PressReleaseSearchSortField, string>(PressReleaseSearchSortField.none, "");        // 정렬기준 사용안함
        
        
        static PressReleaseSearchResultSort()
        {
      
            int enum_none = 1;
            int enumCount;

            enumCount = Enum.GetNames(typeof(TelriTix.SearchSortDirection)).Length;
            // Index i is cast to the direction enum and takes arrSearchResultSort[i]; for example,
            // three names give indices 0 and 1 and so both labels, while more than three would
            // read past the array.
            for (int i = 0; i < enumCount - enum_none; i++)
            {
                lt_SearchResultSort.Add(new KeyValuePair<PressReleaseSearchSortDirection, string>((PressReleaseSearchSortDirection)i, arrSearchResultSort[i]));
            }


            enum_none = 1;
            enumCount = Enum.GetNames(typeof(TelriTix.PressReleaseSearchSortField)).Length;

            // Each index takes arrSearchResultName[i], so the field enum can have at most seven
            // names before this reads past the six labels.
            for (int i = 0; i < enumCount - enum_none; i++)
            {
                lt_SearchResultName.Add(new KeyValuePair<PressReleaseSearchSortField, string>((PressReleaseSearchSortField)i, arrSearchResultName[i]));
            }
        }
    }
}
