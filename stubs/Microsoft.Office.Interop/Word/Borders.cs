// Stand-in for Microsoft.Office.Interop.Word.Borders (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// The borders of a range, row or cell, one per side.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public class Borders
    {
        private readonly Dictionary<WdBorderType, Border> sides = new Dictionary<WdBorderType, Border>();

        public Border this[WdBorderType side]
        {
            get
            {
                Border border;
                if (!sides.TryGetValue(side, out border))
                {
                    border = new Border();
                    sides[side] = border;
                }
                return border;
            }
        }
    }
}
