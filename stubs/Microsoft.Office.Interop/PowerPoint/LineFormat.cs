// Stand-in for Microsoft.Office.Interop.PowerPoint.LineFormat (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. A line: a shape's outline or a cell border. Made for a row's
// cells, what is set on it is set on each cell's border.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class LineFormat
    {
        private readonly List<LineFormat> targets;
        private MsoTriState visible = MsoTriState.msoTrue;
        private float weight;
        private MsoLineStyle style;
        private MsoLineDashStyle dashStyle;

        public LineFormat()
        {
            ForeColor = new ColorFormat();
        }

        internal LineFormat(List<LineFormat> targets)
        {
            this.targets = targets;
            ForeColor = new ColorFormat(targets.Select(t => t.ForeColor).ToList());
        }

        public ColorFormat ForeColor { get; private set; }

        public MsoTriState Visible
        {
            get { return visible; }
            set { visible = value; Each(t => t.Visible = value); }
        }

        public float Weight
        {
            get { return weight; }
            set { weight = value; Each(t => t.Weight = value); }
        }

        public MsoLineStyle Style
        {
            get { return style; }
            set { style = value; Each(t => t.Style = value); }
        }

        public MsoLineDashStyle DashStyle
        {
            get { return dashStyle; }
            set { dashStyle = value; Each(t => t.DashStyle = value); }
        }

        private void Each(Action<LineFormat> set)
        {
            if (targets != null)
                targets.ForEach(set);
        }
    }
}
