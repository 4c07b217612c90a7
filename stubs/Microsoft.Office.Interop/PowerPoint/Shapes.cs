// Stand-in for Microsoft.Office.Interop.PowerPoint.Shapes (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. A slide's shapes, numbered from 1 in the order they are added.
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Shapes
    {
        private readonly List<Shape> shapes = new List<Shape>();

        public Shape this[int index]
        {
            get { return shapes[index - 1]; }
        }

        public Shape AddPicture(string fileName, MsoTriState linkToFile, MsoTriState saveWithDocument, float left, float top, float width, float height)
        {
            return Add(left, top, width, height);
        }

        public Shape AddTable(int numRows, int numColumns, float left, float top, float width, float height)
        {
            Shape shape = Add(left, top, width, height);
            shape.Table = new Table(numRows, numColumns);
            return shape;
        }

        public Shape AddTextbox(MsoTextOrientation orientation, float left, float top, float width, float height)
        {
            return Add(left, top, width, height);
        }

        public Shape AddLabel(MsoTextOrientation orientation, float left, float top, float width, float height)
        {
            return Add(left, top, width, height);
        }

        private Shape Add(float left, float top, float width, float height)
        {
            Shape shape = new Shape();
            shape.Left = left;
            shape.Top = top;
            shape.Width = width;
            shape.Height = height;
            shapes.Add(shape);
            return shape;
        }
    }
}
