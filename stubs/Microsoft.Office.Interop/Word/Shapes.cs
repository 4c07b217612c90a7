// Stand-in for Microsoft.Office.Interop.Word.Shapes (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// A document's floating shapes: pictures and text boxes, at their place in points.
using System;

namespace Microsoft.Office.Interop.Word
{
    public class Shapes
    {
        private readonly _Document document;

        internal Shapes(_Document document)
        {
            this.document = document;
        }

        public Shape AddPicture(string fileName, ref object linkToFile, ref object saveWithDocument, object left, object top, object width, object height, ref object anchor)
        {
            return Add(Convert.ToSingle(left), Convert.ToSingle(top), Convert.ToSingle(width), Convert.ToSingle(height));
        }

        public Shape AddTextbox(Microsoft.Office.Core.MsoTextOrientation orientation, float left, float top, float width, float height, ref object anchor)
        {
            return Add(left, top, width, height);
        }

        private Shape Add(float left, float top, float width, float height)
        {
            Shape shape = new Shape(new Range(document, document.content.Length));
            shape.Left = left;
            shape.Top = top;
            shape.Width = width;
            shape.Height = height;
            return shape;
        }
    }
}
