/*
 * Provides shared helpers for exporters that work with document structure. An instance method
 * renders a single fragment to an offscreen image through the DX graphics wrapper, using the
 * measurement units of the filter's Document. Static helpers load such images into GcBitmap
 * objects. They also classify colors as opaque black, opaque white, transparent or empty, and
 * reduce a brush to one representative color. No state is kept between calls.
 */
using System;
using System.IO;
using BELVIVAN.Document.Export;
using BELVIVAN.Document.Util;
using System.Drawing;
using GrapeCity.Documents.Imaging;

namespace BELVIVAN.Document.Export
{
    /// <summary>
    /// Abstract base class for exporting whole documents with structure.
    /// </summary>
    public abstract class StructureFilter : ExportFilter
    {
        /// <summary>
        /// A const string value representing the string 'Mismatch objects.'
        /// </summary>
        internal const string c_MismatchObjects = "Mismatch objects.";

        /// <summary>
        /// Converts the fragment bounds from document units to pixels, starts an offscreen image of
        /// that size at the given dpi, draws the fragment into it and returns the finished image;
        /// the graphics object is disposed on return.
        /// </summary>
        internal C1Image GetFragmentImage(RenderFragment rf, System.Windows.Point dpi)
        {
            using (var g = new BELVIVAN.Document.Util.C1DXGraphics())
            {
                var rect = g.ToPixels(rf.Bounds, Document.MeasurementUnits);
                g.BeginGetImage(new System.Windows.Size(rect.Width, rect.Height), dpi);
                System.Windows.Rect rf_rect;
                // For a 100×50 px shape fragment the drawing rect becomes (1,1,98,48); Math.Max
                // keeps a side at zero rather than negative when it is under 2 px.
                if (rf is RenderShapeFragment)
                {
                    // ShapeFragment draws the border around the shape. This border would be out of the clipping area,
                    // so we apply a 1-px shift for the fragment to fit the clipping area.
                    rf_rect = new System.Windows.Rect(1d, 1d, Math.Max(0d, rect.Width - 2d), Math.Max(0d, rect.Height - 2d));
                }
                else
                {
                    rf_rect = new System.Windows.Rect(0d, 0d, rect.Width, rect.Height);
                }

                rf.Draw(g, rf_rect, null, null);
                return g.EndGetImage(false);
            }
        }

        static internal GcBitmap GetBitmap(C1Image image)
        {
            // The data stream is disposed as soon as LoadImage returns.
            using (Stream s = image.GetData())
            {
                return LoadImage(s);
            }
        }

        static internal GcBitmap LoadImage(Stream stream)
        {
            GcBitmap bmp = new GcBitmap();
            bmp.Load(stream);
            return bmp;
        }

        /// <summary>
        /// The black and white tests require full opacity, so a black with A=128 counts as neither
        /// black nor transparent; only alpha decides transparency.
        /// </summary>
        static internal bool IsColorBlack(System.Drawing.Color clr)
        {
            return (clr.A == 255 && clr.R == 0 && clr.G == 0 && clr.B == 0);
        }

        static internal bool IsColorWhite(System.Drawing.Color clr)
        {
            return (clr.A == 255 && clr.R == 255 && clr.G == 255 && clr.B == 255);
        }

        static internal bool IsColorTransparent(System.Drawing.Color clr)
        {
            return clr.A == 0;
        }

        static internal bool IsColorTransparent(System.Windows.Media.Color clr)
        {
            return clr.A == 0;
        }

        /// <summary>
        /// Empty needs all four channels at zero, which is stricter than transparent, since that
        /// test ignores RGB.
        /// </summary>
        static internal bool IsColorEmpty(System.Windows.Media.Color clr)
        {
            return (clr.A == 0 && clr.R == 0 && clr.G == 0 && clr.B == 0);
        }

        static internal bool IsColorBlack(System.Windows.Media.Color clr)
        {
            return (clr.A == 255 && clr.R == 0 && clr.G == 0 && clr.B == 0);
        }

        static internal bool IsColorWhite(System.Windows.Media.Color clr)
        {
            return (clr.A == 255 && clr.R == 255 && clr.G == 255 && clr.B == 255);
        }

        /// <summary>
        /// Gradient and linear brushes collapse to the average of their two colors; any other brush
        /// type, including null, yields opaque white.
        /// </summary>
        static internal System.Windows.Media.Color BrushToColor(C1Brush b)
        {
            if (b is C1SolidBrush)
            {
                return ((C1SolidBrush)b).Color;
            }
            else if (b is C1GradientBrush)
            {
                return MixColors(((C1GradientBrush)b).Color1, ((C1GradientBrush)b).Color2);
            }
            else if (b is C1LinearBrush)
            {
                return MixColors(((C1LinearBrush)b).Color1, ((C1LinearBrush)b).Color2);
            }
            else
            {
                return System.Windows.Media.Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF);
            }
        }

        static internal System.Windows.Media.Color MixColors(System.Windows.Media.Color clr1, System.Windows.Media.Color clr2)
        {
            // Each channel sum is at most 510, so halving always fits a byte; integer division
            // truncates, e.g. red 0 and 255 give 127.
            return System.Windows.Media.Color.FromArgb(
                (byte)((clr1.A + clr2.A) / 2),
                (byte)((clr1.R + clr2.R) / 2),
                (byte)((clr1.G + clr2.G) / 2),
                (byte)((clr1.B + clr2.B) / 2));
        }
    }
}
