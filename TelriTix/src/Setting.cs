namespace TelriTix
{
    /// <summary>
    /// Option values of NewConfigWindow, kept as int in SettingData.
    /// </summary>
    public static class Setting
    {
        /// <summary>
        /// nTypeArticleSaveFileName: the radio buttons 0, 1 and 2.
        /// </summary>
        public enum TYPE_ARTICLE_FILENAME
        {
            TIME_STAMP = 0,
            ORG_ARTICLENAME = 1,
            PAGENAME_IDX = 2
        }

        /// <summary>
        /// nMarkerDefaultMode: 0 fills the highlight, 1 underlines it.
        /// </summary>
        public enum HIGHLIGHT_MODE
        {
            FILLCOLOR = 0,
            SUBRAYLINE = 1
        }
    }
}
