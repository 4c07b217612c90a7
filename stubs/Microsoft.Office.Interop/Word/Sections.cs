// Stand-in for Microsoft.Office.Interop.Word.Sections (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// A document's sections, numbered from 1.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public class Sections
    {
        private readonly List<Section> sections = new List<Section>();

        public int Count
        {
            get { return sections.Count; }
        }

        public Section this[int index]
        {
            get { return sections[index - 1]; }
        }

        internal void Add(Section section)
        {
            sections.Add(section);
        }
    }
}
