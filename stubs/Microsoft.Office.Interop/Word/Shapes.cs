// Stand-in for Microsoft.Office.Interop.Word.Shapes (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// A document's floating shapes: pictures and text boxes, at their place in points.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public class Shapes
    {
        private readonly _Document document;
        private readonly List<Shape> shapes = new List<Shape>();

        internal Shapes(_Document document)
        {
            this.document = document;
        }

        public Shape AddPicture(string fileName, ref object linkToFile, ref object saveWithDocument, object left, object top, object width, object height, ref object anchor)
        {
            Shape shape = new Shape(new Range(document, document.content.Length));
            shape.PictureFileName = fileName;
            shape.Left = Convert.ToSingle(left);
            shape.Top = Convert.ToSingle(top);
            shape.Width = Convert.ToSingle(width);
            shape.Height = Convert.ToSingle(height);
            shapes.Add(shape);
            return shape;
        }

        public Shape AddTextbox(Microsoft.Office.Core.MsoTextOrientation orientation, float left, float top, float width, float height, ref object anchor)
        {
            Shape shape = new Shape(new Range(document, document.content.Length));
            shape.Left = left;
            shape.Top = top;
            shape.Width = width;
            shape.Height = height;
            shapes.Add(shape);
            return shape;
        }
    }
}
