// Plain stand-in of the maker's graphics surface API (GcGraphics), for GcPdf's graphics back end in 095
// (C1GcGraphics, which the PDF filter draws with): only the members it calls. Drawing into a PDF page's content needs
// the whole engine, so the drawing calls throw NotSupportedException; what only sets state (the transform, the clip
// stack, a path's figures) is kept as given. The document engine hands over its own path enums (fill mode, figure
// end, arc size, sweep direction), which the stand-in keeps as System.Enum. The path and arc types are internal (seen by
// 095 alone): the WPF edition (075) compiles its own PathEx into this namespace, where they would hide its IPath.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Numerics;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("C1.Win.Document")]

namespace GrapeCity.Documents.Drawing
{
    /// <summary>A brush that fills with one colour.</summary>
    public abstract class Brush
    {
    }

    /// <summary>A brush that fills with one colour.</summary>
    public class SolidBrush : Brush
    {
        public SolidBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    public partial class Pen
    {
        /// <summary>A one-unit pen of the colour.</summary>
        public static explicit operator Pen(Color color)
        {
            return new Pen(color);
        }
    }

    /// <summary>How an image is fitted into its bounds.</summary>
    public class ImageAlign
    {
        private ImageAlign(bool stretch)
        {
            StretchImage = stretch;
        }

        public bool StretchImage { get; }

        /// <summary>The image is scaled to fill the bounds.</summary>
        public static readonly ImageAlign ScaleImage = new ImageAlign(true);
    }

    /// <summary>An arc of an ellipse from the current point to Point.</summary>
    internal struct ArcSegment
    {
        public Enum ArcSize;
        public PointF Point;
        public float RotationAngle;
        public SizeF Size;
        public Enum SweepDirection;
    }

    /// <summary>A path of figures built on a graphics.</summary>
    internal interface IPath : IDisposable
    {
        void SetFillMode(Enum fillMode);
        void BeginFigure(PointF point);
        void AddLine(PointF point);
        void AddBezier(PointF p1, PointF p2, PointF p3);
        void AddQuadraticBezier(PointF p1, PointF p2);
        void AddArc(ArcSegment arc);
        void EndFigure(Enum figureEnd);
        void Close();
    }

    /// <summary>An encoded image (PNG, JPEG, ...), with its size in pixels and its resolution read with GDI+.</summary>
    public class Image : IImage
    {
        private Image(byte[] data, int width, int height, float dpiX, float dpiY)
        {
            Data = data;
            Width = width;
            Height = height;
            HorizontalResolution = dpiX;
            VerticalResolution = dpiY;
        }

        /// <summary>The encoded bytes.</summary>
        public byte[] Data { get; }
        public int Width { get; }
        public int Height { get; }
        public float HorizontalResolution { get; }
        public float VerticalResolution { get; }

        /// <summary>Reads an encoded image from the stream (the frame index selects a frame of a multi-frame image).</summary>
        public static Image FromStream(Stream stream, bool loadImmediately, int frameIndex)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            byte[] data = buffer.ToArray();
            using (var image = System.Drawing.Image.FromStream(new MemoryStream(data)))
                return new Image(data, image.Width, image.Height, image.HorizontalResolution, image.VerticalResolution);
        }

        public void Dispose()
        {
        }
    }

    public partial class GcGraphics
    {
        private readonly Stack<Clip> _clips = new Stack<Clip>();

        /// <summary>The transform applied to what is drawn next.</summary>
        public Matrix3x2 Transform { get; set; } = Matrix3x2.Identity;

        /// <summary>A clip pushed on the graphics; disposing it pops it (and the clips pushed after it).</summary>
        public class Clip : IDisposable
        {
            private GcGraphics _owner;

            internal Clip(GcGraphics owner, RectangleF? bounds, IPath path)
            {
                _owner = owner;
                Bounds = bounds;
                Path = path;
            }

            /// <summary>The clip rectangle, or null for a path clip.</summary>
            public RectangleF? Bounds { get; }

            /// <summary>The clip path, or null for a rectangle clip.</summary>
            internal IPath Path { get; }

            public void Dispose()
            {
                if (_owner == null)
                    return;
                while (_owner._clips.Count > 0 && _owner._clips.Pop() != this)
                {
                }
                _owner = null;
            }
        }

        public Clip PushClip(RectangleF bounds)
        {
            var clip = new Clip(this, bounds, null);
            _clips.Push(clip);
            return clip;
        }

        internal Clip PushClip(IPath path)
        {
            var clip = new Clip(this, null, path);
            _clips.Push(clip);
            return clip;
        }

        /// <summary>A new empty path on this graphics.</summary>
        internal IPath CreatePath()
        {
            return new Path();
        }

        internal void FillPath(IPath path, Brush brush, RectangleF? bounds = null, Matrix3x2? transform = null)
        {
            throw NotSupported();
        }

        public void FillEllipse(RectangleF rect, Brush brush, RectangleF? bounds = null, Matrix3x2? transform = null)
        {
            throw NotSupported();
        }

        public void FillRectangle(RectangleF rect, Brush brush, RectangleF? bounds = null, Matrix3x2? transform = null)
        {
            throw NotSupported();
        }

        public void DrawLine(float x1, float y1, float x2, float y2, Color color, float width, DashStyle dashStyle)
        {
            throw NotSupported();
        }

        public void DrawEllipse(RectangleF rect, Color color, float width, float[] dashPattern)
        {
            throw NotSupported();
        }

        public void DrawRectangle(RectangleF rect, Color color, float width, float[] dashPattern)
        {
            throw NotSupported();
        }

        internal void DrawPath(IPath path, Pen pen)
        {
            throw NotSupported();
        }

        public void DrawImage(IImage image, RectangleF destination, RectangleF? clip, ImageAlign align, float opacity)
        {
            throw NotSupported();
        }

        public void DrawGlyphs(Text.Font font, ushort[] glyphs, float[] advances, string[] glyphUtf16, int length, Color color, Matrix3x2 transform)
        {
            throw NotSupported();
        }

        private static NotSupportedException NotSupported()
        {
            return new NotSupportedException("Drawing into GcGraphics needs the GcPdf engine; this is a plain stand-in.");
        }

        /// <summary>A path's figures are kept by the engine; the stand-in only takes them.</summary>
        private class Path : IPath
        {
            public void SetFillMode(Enum fillMode) { }
            public void BeginFigure(PointF point) { }
            public void AddLine(PointF point) { }
            public void AddBezier(PointF p1, PointF p2, PointF p3) { }
            public void AddQuadraticBezier(PointF p1, PointF p2) { }
            public void AddArc(ArcSegment arc) { }
            public void EndFigure(Enum figureEnd) { }
            public void Close() { }
            public void Dispose() { }
        }
    }
}
