// Stand-in for DevExpress (XtraRichEdit.API.Native ParagraphProperties): the layout of the paragraphs in
// a range. From BeginUpdateParagraphs a property reads null when the paragraphs differ; what is set is
// applied to each of them by EndUpdateParagraphs. Spacing is in the document's unit.
using System;
using System.Collections.Generic;

namespace DevExpress.XtraRichEdit.API.Native
{
    /// <summary>
    /// This stub keeps only five layout properties, unlike the DevExpress ParagraphProperties,
    /// which also has indents, among other settings.
    /// </summary>
    public class ParagraphProperties
    {
        private ParagraphAlignment? alignment;
        private ParagraphLineSpacing? lineSpacingType;
        private float? fLineSpacing;
        private float? fSpacingBefore;
        private float? fSpacingAfter;

        internal ParagraphProperties()
        {
            Edits = new List<Action<ParagraphProperties>>();
            Paragraphs = new List<Paragraph>();
        }

        /// <summary>
        /// Paragraphs that EndUpdateParagraphs applies the edits to.
        /// </summary>
        internal List<Paragraph> Paragraphs { get; private set; }

        internal List<Action<ParagraphProperties>> Edits { get; private set; }

        public ParagraphAlignment? Alignment
        {
            get { return alignment; }
            set { alignment = value; Edits.Add(p => p.alignment = value); }
        }

        public ParagraphLineSpacing? LineSpacingType
        {
            get { return lineSpacingType; }
            set { lineSpacingType = value; Edits.Add(p => p.lineSpacingType = value); }
        }

        public float? LineSpacing
        {
            get { return fLineSpacing; }
            set { fLineSpacing = value; Edits.Add(p => p.fLineSpacing = value); }
        }

        public float? SpacingBefore
        {
            get { return fSpacingBefore; }
            set { fSpacingBefore = value; Edits.Add(p => p.fSpacingBefore = value); }
        }

        public float? SpacingAfter
        {
            get { return fSpacingAfter; }
            set { fSpacingAfter = value; Edits.Add(p => p.fSpacingAfter = value); }
        }

        internal static ParagraphProperties CreateDefaults()
        {
            ParagraphProperties defaults = new ParagraphProperties();
            defaults.alignment = ParagraphAlignment.Left;
            defaults.lineSpacingType = ParagraphLineSpacing.Single;
            defaults.fLineSpacing = 0;
            defaults.fSpacingBefore = 0;
            defaults.fSpacingAfter = 0;
            return defaults;
        }

        internal ParagraphProperties Clone()
        {
            ParagraphProperties copy = new ParagraphProperties();
            copy.alignment = alignment;
            copy.lineSpacingType = lineSpacingType;
            copy.fLineSpacing = fLineSpacing;
            copy.fSpacingBefore = fSpacingBefore;
            copy.fSpacingAfter = fSpacingAfter;
            return copy;
        }

        internal ParagraphProperties Resolve(ParagraphProperties defaults)
        {
            ParagraphProperties copy = new ParagraphProperties();
            copy.alignment = alignment ?? defaults.alignment;
            copy.lineSpacingType = lineSpacingType ?? defaults.lineSpacingType;
            copy.fLineSpacing = fLineSpacing ?? defaults.fLineSpacing;
            copy.fSpacingBefore = fSpacingBefore ?? defaults.fSpacingBefore;
            copy.fSpacingAfter = fSpacingAfter ?? defaults.fSpacingAfter;
            return copy;
        }

        internal void KeepCommon(ParagraphProperties other)
        {
            if (!Nullable.Equals(alignment, other.alignment)) alignment = null;
            if (!Nullable.Equals(lineSpacingType, other.lineSpacingType)) lineSpacingType = null;
            if (!Nullable.Equals(fLineSpacing, other.fLineSpacing)) fLineSpacing = null;
            if (!Nullable.Equals(fSpacingBefore, other.fSpacingBefore)) fSpacingBefore = null;
            if (!Nullable.Equals(fSpacingAfter, other.fSpacingAfter)) fSpacingAfter = null;
        }

        internal void ApplyTo(ParagraphProperties target)
        {
            foreach (Action<ParagraphProperties> edit in Edits)
            {
                edit(target);
            }
        }
    }
}
