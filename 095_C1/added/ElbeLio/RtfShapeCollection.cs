using System;
using System.IO;
using System.Xml;

namespace C1.ElbeLio.Objects
{
    /// <summary>
    /// The shapes of a drawing canvas, in drawing order (the first is the canvas's group frame).
    /// Written one after the other inside the canvas's group (\shp groups).
    /// </summary>
    internal class RtfShapeCollection : RtfCollection
    {
        internal RtfShapeCollection(RtfDrawingCanvas owner)
            : base(owner)
        {
        }

        public new RtfShape this[int index]
        {
            get { return (RtfShape)base[index]; }
            set { base[index] = value; }
        }

        internal override void Read(RtfReader reader)
        {
        }

        internal override void Write(RtfWriter writer)
        {
            for (int i = 0; i < Count; i++)
                this[i].Write(writer);
        }

        internal override void Read(XmlReader reader)
        {
        }

        internal override void Write(XmlWriter writer)
        {
            for (int i = 0; i < Count; i++)
                this[i].Write(writer);
        }

        internal override void Read(TextReader reader)
        {
        }

        internal override void Write(TextWriter writer)
        {
            for (int i = 0; i < Count; i++)
                this[i].Write(writer);
        }

        /// <summary>Fills the given canvas's shapes with copies of these and returns them.</summary>
        public override RtfCollection Clone(RtfObject owner)
        {
            var canvas = owner as RtfDrawingCanvas;
            if (canvas == null)
                throw new FormatException("The owner is RTF drawing canvas only.");
            var clone = canvas.Shapes;
            clone.Clear();
            for (int i = 0; i < Count; i++)
                clone.Add(this[i].Clone());
            return clone;
        }

        internal override bool OnValidate(RtfObject obj)
        {
            if (!(obj is RtfShape))
                throw new ArgumentException("Need RTF shape object.");
            return base.OnValidate(obj);
        }
    }
}
