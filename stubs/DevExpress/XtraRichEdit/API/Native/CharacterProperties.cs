// Stand-in for DevExpress (XtraRichEdit.API.Native CharacterProperties): the font of a range. From
// BeginUpdateCharacters a property reads null when the range mixes values; what is set is applied to
// the whole range by EndUpdateCharacters. The document's defaults and each character's own font are
// held in the same type.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.XtraRichEdit.API.Native
{
    /// <summary>
    /// CharacterProperties is a class in this stub whose setters only queue edits, unlike
    /// DevExpress, where it is an interface that also offers properties such as BackColor,
    /// Superscript and Subscript.
    /// </summary>
    public class CharacterProperties
    {
        private string strFontName;
        private float? fFontSize;
        private Color? colForeColor;
        private bool? bBold;
        private bool? bItalic;
        private UnderlineType? underline;
        private StrikeoutType? strikeout;

        internal CharacterProperties()
        {
            Edits = new List<Action<CharacterProperties>>();
        }

        /// <summary>
        /// Range that EndUpdateCharacters applies the edits to.
        /// </summary>
        internal DocumentRange Range { get; set; }

        internal List<Action<CharacterProperties>> Edits { get; private set; }

        public string FontName
        {
            get { return strFontName; }
            set { strFontName = value; Edits.Add(c => c.strFontName = value); }
        }

        public float? FontSize
        {
            get { return fFontSize; }
            set { fFontSize = value; Edits.Add(c => c.fFontSize = value); }
        }

        public Color? ForeColor
        {
            get { return colForeColor; }
            set { colForeColor = value; Edits.Add(c => c.colForeColor = value); }
        }

        public bool? Bold
        {
            get { return bBold; }
            set { bBold = value; Edits.Add(c => c.bBold = value); }
        }

        public bool? Italic
        {
            get { return bItalic; }
            set { bItalic = value; Edits.Add(c => c.bItalic = value); }
        }

        public UnderlineType? Underline
        {
            get { return underline; }
            set { underline = value; Edits.Add(c => c.underline = value); }
        }

        public StrikeoutType? Strikeout
        {
            get { return strikeout; }
            set { strikeout = value; Edits.Add(c => c.strikeout = value); }
        }

        internal static CharacterProperties CreateDefaults()
        {
            CharacterProperties defaults = new CharacterProperties();
            defaults.strFontName = "Times New Roman";
            defaults.fFontSize = 12;
            defaults.colForeColor = Color.Black;
            defaults.bBold = false;
            defaults.bItalic = false;
            defaults.underline = UnderlineType.None;
            defaults.strikeout = StrikeoutType.None;
            return defaults;
        }

        internal CharacterProperties Clone()
        {
            CharacterProperties copy = new CharacterProperties();
            copy.strFontName = strFontName;
            copy.fFontSize = fFontSize;
            copy.colForeColor = colForeColor;
            copy.bBold = bBold;
            copy.bItalic = bItalic;
            copy.underline = underline;
            copy.strikeout = strikeout;
            return copy;
        }

        /// <summary>
        /// The values in force: this character's own, else the document's defaults.
        /// </summary>
        internal CharacterProperties Resolve(CharacterProperties defaults)
        {
            CharacterProperties copy = new CharacterProperties();
            copy.strFontName = strFontName ?? defaults.strFontName;
            copy.fFontSize = fFontSize ?? defaults.fFontSize;
            copy.colForeColor = colForeColor ?? defaults.colForeColor;
            copy.bBold = bBold ?? defaults.bBold;
            copy.bItalic = bItalic ?? defaults.bItalic;
            copy.underline = underline ?? defaults.underline;
            copy.strikeout = strikeout ?? defaults.strikeout;
            return copy;
        }

        /// <summary>
        /// Keeps the values that all of the given properties share; the others become null.
        /// </summary>
        internal void KeepCommon(CharacterProperties other)
        {
            if (strFontName != other.strFontName) strFontName = null;
            if (!Nullable.Equals(fFontSize, other.fFontSize)) fFontSize = null;
            if (!Nullable.Equals(colForeColor, other.colForeColor)) colForeColor = null;
            if (!Nullable.Equals(bBold, other.bBold)) bBold = null;
            if (!Nullable.Equals(bItalic, other.bItalic)) bItalic = null;
            if (!Nullable.Equals(underline, other.underline)) underline = null;
            if (!Nullable.Equals(strikeout, other.strikeout)) strikeout = null;
        }

        internal void ApplyTo(CharacterProperties target)
        {
            foreach (Action<CharacterProperties> edit in Edits)
            {
                edit(target);
            }
        }
    }
}
