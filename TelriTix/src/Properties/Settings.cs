/*
 * Declares each per-user value as a typed property over the settings base indexer, with the text
 * its DefaultSettingValue attribute supplies when nothing is stored. Every getter casts the
 * indexer's object to the property type, and every setter writes back under the same string key.
 * The string key and the property name must therefore stay identical. Enum defaults are written as
 * member names and converted by name when first read.
 */
using System.Configuration;

namespace TelriTix.Properties
{
    /// <summary>
    /// The program's own settings, kept per user by the .NET settings provider (user.config);
    /// Default is the one shared instance and Save writes it. Each value starts at its
    /// DefaultSettingValue.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized marks this single instance so reads and writes through it are locked. This
        /// lets other threads share Default with the UI. The static initializer creates it once,
        /// when the class is first used.
        /// </summary>
        static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            // Every caller gets this same object, so a value set in one place is seen everywhere
            // at once.
            get { return defaultInstance; }
        }

        /// <summary>
        /// An empty default means no id is stored. The getter then returns an empty string, not
        /// null.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string id
        {
            // The key must be spelled exactly as the property. An unknown key makes the indexer
            // throw SettingsPropertyNotFoundException.
            get { return (string)this["id"]; }
            set { this["id"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool idSave
        {
            get { return (bool)this["idSave"]; }
            // Assigning through the indexer raises SettingChanging, which a handler may cancel,
            // and then PropertyChanged for this key.
            set { this["idSave"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string pw
        {
            // The plain and the encoded password are separate keys in the same store. Nothing in
            // this class converts one into the other or keeps them in step.
            get { return (string)this["pw"]; }
            set { this["pw"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string pw_enc
        {
            get { return (string)this["pw_enc"]; }
            set { this["pw_enc"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool pwSave
        {
            // Like idSave, this flag starts False and is a key of its own, apart from the value it
            // belongs to.
            get { return (bool)this["pwSave"]; }
            set { this["pwSave"] = value; }
        }

        /// <summary>
        /// False while the program runs, so a start after a crash finds it False.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool IsPerfectCompleteClose
        {
            // The default True makes a first start, with nothing stored yet, count as a clean
            // close rather than a start after a crash.
            get { return (bool)this["IsPerfectCompleteClose"]; }
            set { this["IsPerfectCompleteClose"] = value; }
        }

        /// <summary>
        /// Left and top both read 0 until a position is saved.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public double WindowPosLeft
        {
            get { return (double)this["WindowPosLeft"]; }
            set { this["WindowPosLeft"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public double WindowPosTop
        {
            get { return (double)this["WindowPosTop"]; }
            set { this["WindowPosTop"] = value; }
        }

        /// <summary>
        /// The open and save folders are separate keys, so each keeps its own last path and both
        /// start empty.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastFileOpenPath
        {
            get { return (string)this["LastFileOpenPath"]; }
            set { this["LastFileOpenPath"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastFileSavePath
        {
            get { return (string)this["LastFileSavePath"]; }
            set { this["LastFileSavePath"] = value; }
        }

        /// <summary>
        /// "NULL" is converted into DockingMode by member name, so the enum must keep a member
        /// spelled NULL for this default to load.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("NULL")]
        public DockingMode DockingModeNewspaper
        {
            get { return (DockingMode)this["DockingModeNewspaper"]; }
            set { this["DockingModeNewspaper"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("NULL")]
        public DockingMode DockingModeSearch
        {
            // The newspaper, search and scrap-edit views each have their own docking key, all
            // starting at NULL.
            get { return (DockingMode)this["DockingModeSearch"]; }
            set { this["DockingModeSearch"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("NULL")]
        public DockingMode DockingModeScrapEdit
        {
            get { return (DockingMode)this["DockingModeScrapEdit"]; }
            set { this["DockingModeScrapEdit"] = value; }
        }

        /// <summary>
        /// Width of the article view against the search list; 1 splits evenly.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public double ArticleViewGridRatioSearch
        {
            get { return (double)this["ArticleViewGridRatioSearch"]; }
            set { this["ArticleViewGridRatioSearch"] = value; }
        }

        /// <summary>
        /// Four list-mode flags, one per view (paper view, search, scrap edit, press release), each
        /// starting False and stored apart.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ScrapListModeInPaperView
        {
            get { return (bool)this["ScrapListModeInPaperView"]; }
            set { this["ScrapListModeInPaperView"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ScrapListModeInSearch
        {
            get { return (bool)this["ScrapListModeInSearch"]; }
            set { this["ScrapListModeInSearch"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ScrapListModeInScrapEdit
        {
            get { return (bool)this["ScrapListModeInScrapEdit"]; }
            set { this["ScrapListModeInScrapEdit"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ScrapListModeInPressRelease
        {
            get { return (bool)this["ScrapListModeInPressRelease"]; }
            set { this["ScrapListModeInPressRelease"] = value; }
        }

        /// <summary>
        /// The four list widths each start at 300. They are separate keys, so a width stored for
        /// one view does not carry into another.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("300")]
        public double ScrapListWidthInPaperView
        {
            get { return (double)this["ScrapListWidthInPaperView"]; }
            set { this["ScrapListWidthInPaperView"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("300")]
        public double ScrapListWidthInSearch
        {
            get { return (double)this["ScrapListWidthInSearch"]; }
            set { this["ScrapListWidthInSearch"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("300")]
        public double ScrapListWidthInScrapEdit
        {
            get { return (double)this["ScrapListWidthInScrapEdit"]; }
            set { this["ScrapListWidthInScrapEdit"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("300")]
        public double ScrapListWidthInPressRelease
        {
            get { return (double)this["ScrapListWidthInPressRelease"]; }
            set { this["ScrapListWidthInPressRelease"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ScrapTempBoxDefaultOpenMode
        {
            get { return (bool)this["ScrapTempBoxDefaultOpenMode"]; }
            set { this["ScrapTempBoxDefaultOpenMode"] = value; }
        }

        /// <summary>
        /// "Bottom" is converted into TempBoxMode by name, so that member name must stay as it is.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Bottom")]
        public TempBoxMode ScrapTempBoxPositionMode
        {
            get { return (TempBoxMode)this["ScrapTempBoxPositionMode"]; }
            set { this["ScrapTempBoxPositionMode"] = value; }
        }

        /// <summary>
        /// The temporary box starts at 200 by 200, with width and height stored as separate
        /// doubles.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public double ScrapTempBoxSizeX
        {
            get { return (double)this["ScrapTempBoxSizeX"]; }
            set { this["ScrapTempBoxSizeX"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public double ScrapTempBoxSizeY
        {
            get { return (double)this["ScrapTempBoxSizeY"]; }
            set { this["ScrapTempBoxSizeY"] = value; }
        }

        /// <summary>
        /// 0 keeps the editor's own zoom.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public double MultiScrapEditViewRatio
        {
            get { return (double)this["MultiScrapEditViewRatio"]; }
            set { this["MultiScrapEditViewRatio"] = value; }
        }

        /// <summary>
        /// 0 keeps the editor's own zoom.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public double ThumbnailViewRatio
        {
            get { return (double)this["ThumbnailViewRatio"]; }
            set { this["ThumbnailViewRatio"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("100")]
        public int ScrapBackgroundDefault_ImageSizeRatio
        {
            // The (int) cast is an unboxing, so the stored object must be exactly an int. The
            // defaults 100, 100 and 0 are parsed from text into that type.
            get { return (int)this["ScrapBackgroundDefault_ImageSizeRatio"]; }
            set { this["ScrapBackgroundDefault_ImageSizeRatio"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("100")]
        public int ScrapBackgroundDefault_ImageAlphaRatio
        {
            get { return (int)this["ScrapBackgroundDefault_ImageAlphaRatio"]; }
            set { this["ScrapBackgroundDefault_ImageAlphaRatio"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int ScrapBackgroundDefault_ImageDrawType
        {
            get { return (int)this["ScrapBackgroundDefault_ImageDrawType"]; }
            set { this["ScrapBackgroundDefault_ImageDrawType"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ScrapBackgroundDefault_bOffsetBackground
        {
            get { return (bool)this["ScrapBackgroundDefault_bOffsetBackground"]; }
            set { this["ScrapBackgroundDefault_bOffsetBackground"] = value; }
        }

        /// <summary>
        /// Column layouts, read by name through the indexer (ListViewColumnUtil, DataGridColumnUtil).
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string lvSearchLayerArticleListColumn
        {
            // Renaming one of these properties changes its key. Callers that look it up by the old
            // name then fail, and a value saved under the old name is no longer read.
            get { return (string)this["lvSearchLayerArticleListColumn"]; }
            set { this["lvSearchLayerArticleListColumn"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string lvSearchLayerArticleListColumnWidth
        {
            // Each layout key has a matching Width key. An empty string means nothing has been
            // saved yet for that list.
            get { return (string)this["lvSearchLayerArticleListColumnWidth"]; }
            set { this["lvSearchLayerArticleListColumnWidth"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string lvScrapLayerFennevelArticleListColumn
        {
            get { return (string)this["lvScrapLayerFennevelArticleListColumn"]; }
            set { this["lvScrapLayerFennevelArticleListColumn"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string lvScrapLayerFennevelArticleListColumnWidth
        {
            get { return (string)this["lvScrapLayerFennevelArticleListColumnWidth"]; }
            set { this["lvScrapLayerFennevelArticleListColumnWidth"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string lvScrapArticleListColumn
        {
            get { return (string)this["lvScrapArticleListColumn"]; }
            set { this["lvScrapArticleListColumn"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string lvScrapArticleListColumnWidth
        {
            get { return (string)this["lvScrapArticleListColumnWidth"]; }
            set { this["lvScrapArticleListColumnWidth"] = value; }
        }

        /// <summary>
        /// This key ends in DisplayIndex rather than Column, unlike the other layout pairs. A name
        /// built from a shared suffix would not find it.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string lvScrapLayerScrapListColumnDisplayIndex
        {
            get { return (string)this["lvScrapLayerScrapListColumnDisplayIndex"]; }
            set { this["lvScrapLayerScrapListColumnDisplayIndex"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string lvScrapLayerScrapListColumnWidth
        {
            // Empty by default, like every layout string here, so a first start finds no saved
            // column widths for the scrap list.
            get { return (string)this["lvScrapLayerScrapListColumnWidth"]; }
            set { this["lvScrapLayerScrapListColumnWidth"] = value; }
        }
    }
}
