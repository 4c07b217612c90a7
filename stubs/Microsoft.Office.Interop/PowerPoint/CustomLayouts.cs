// Stand-in for Microsoft.Office.Interop.PowerPoint.CustomLayouts (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. The master's layouts, numbered from 1; a layout is made on first use.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class CustomLayouts
    {
        private readonly List<CustomLayout> layouts = new List<CustomLayout>();

        public CustomLayout this[int index]
        {
            get
            {
                while (layouts.Count < index)
                    layouts.Add(new CustomLayout());
                return layouts[index - 1];
            }
        }
    }
}
