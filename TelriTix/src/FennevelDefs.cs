namespace TelriTix
{
    /// <summary>
    /// Placeholders of the contents-table cell formats and the fixed words put in their place
    /// when a table is written to PDF.
    /// </summary>
    public static class FennevelDefs
    {
        public const string INDEX = "%%INDEX%%";
        public const string TITLE = "%%TITLE%%";
        public const string TITLE_LINK = "%%TITLE_LINK%%";
        public const string MEDIA = "%%MEDIA%%";
        public const string MEDIA_TYPE = "%%MEDIA_TYPE%%";
        public const string MEDIATYPE_ALIAS = "%%MEDIATYPE_ALIAS%%";
        public const string CATEGORY = "%%CATEGORY%%";
        public const string USERMEDIACATEGORY = "%%USERMEDIACATEGORY%%";
        public const string ARTICLE_SUBTITLE = "%%ARTICLE_SUBTITLE%%";
        public const string LINEBREAK_SUB = "%%LINEBREAK_SUB%%";
        public const string SUBTITLE = "%%Subtitle%%";
        public const string SUBTITLEGROUP = "%%SubtitleGroup%%";
        public const string PAGE = "%%PAGE%%";
        public const string PAGE_L2 = "%%PAGE_L2%%";
        public const string PAGE_M = "%%PAGE_M%%";
        public const string PAPERPAGE = "%%PAPERPAGE%%";
        public const string REPORTER = "%%REPORTER%%";
        public const string DATE = "%%DATE%%";
        public const string YYYY = "%%YYYY%%";
        public const string YY = "%%YY%%";
        public const string MMM = "%%MMM%%";
        public const string MM = "%%MM%%";
        public const string M = "%%M%%";
        public const string DD = "%%DD%%";
        public const string D = "%%D%%";

        /// <summary>
        /// Separator of the "logofile" cell value; it is split again on '◆'.
        /// </summary>
        public const string SPLIT = "◆";
        /// <summary>
        /// Page suffix removed from page names ("A12면" gives "A12").
        /// </summary>
        public const string PYUN = "면";

        // Media kind names used when the table has no MediaTypeNameOption.
        public const string H_PAPER = "지면";
        public const string H_ONLINE = "온라인";
        public const string H_AIRNEWS = "방송";
    }
}
