/*
 * Collects shared helpers for the gauge classes: angle normalization, checks for designer
 * serialization, raw pixel and shadow drawing, color conversion with the invariant culture, unique
 * component naming, and generation and round-tripping of view tags. It also looks up filled shapes
 * by name across face and cover collections. The Load methods act as XML factories that map
 * element names to gauge, decorator and shape classes, load each one and add it to the target
 * collection. The throw helpers never return normally.
 */
using System;
using System.ComponentModel;
using C1.Framework;
using C1.Win.Gauge.Localization;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml;
using System.Globalization;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections;
using System.Resources;

namespace C1.Win.Gauge
{
    internal static partial class GaugeUtil
    {
        internal static void Swap(ref double x, ref double y)
        {
            double t = x;
            x = y;
            y = t;
        }

        // return angle normalized along [0, 360]
        internal static double Mod360(double value)
        {
            // The C# remainder keeps the sign of the dividend, so -30 gives -30 and is lifted to
            // 330, while 725 gives 5 and 720 gives 0.
            double angle = value % 360d;
            
            if (angle < 0)
                angle += 360d;

            return angle;
        }

        internal static bool ShouldSerializeObject(object obj)
        {
            // Returns true at the first property that is not hidden from the serializer and holds
            // a non-default value; an object with no such property yields false.
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(obj);
            foreach (PropertyDescriptor prop in properties)
            {
                if (prop.SerializationVisibility != DesignerSerializationVisibility.Hidden &&
                    prop.ShouldSerializeValue(obj))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// A static counter shared by every GenerateViewTag call.
        /// </summary>
        static long _counter;

        internal static void DrawPixels( Graphics g, int[] pixels, int x, int y, int width, int height )
        {
            // prepare pixels to draw
            GCHandle pins = GCHandle.Alloc(pixels, GCHandleType.Pinned);
            // The array stays pinned for as long as the bitmap wraps its memory. The stride width
            // << 2 allots four bytes per pixel, so a width of 100 gives 400. The array must hold
            // at least width * height values that are already premultiplied ARGB.
            IntPtr scan0 = Marshal.UnsafeAddrOfPinnedArrayElement(pixels, 0);
            Bitmap bm = new Bitmap(width, height, width << 2, PixelFormat.Format32bppPArgb, scan0);
            // Matching the target's DPI keeps DrawImage(bm, x, y) from rescaling the bitmap by a
            // resolution mismatch.
            bm.SetResolution(g.DpiX, g.DpiY);
            // draw pixels
            g.DrawImage(bm, x, y);
            // The bitmap is disposed before the handle is freed, so the pinned memory never moves
            // while the bitmap still refers to it.
            bm.Dispose();

            pins.Free();
        }

        internal static void DrawImageShadow( Graphics g, C1GaugeCustomImage ci, RectangleD rc, double opacity )
        {
            // create a new image attributes
            ColorMatrix colorMatrix = new ColorMatrix();
            // Starting from the identity matrix, zeroing the red, green and blue diagonals and
            // scaling alpha turns every pixel black, with its alpha multiplied by opacity; for
            // example, 0.5 halves it.
            colorMatrix.Matrix00 = 0;
            colorMatrix.Matrix11 = 0;
            colorMatrix.Matrix22 = 0;
            colorMatrix.Matrix33 = (float)opacity;

            ImageAttributes attributes = new ImageAttributes();
            attributes.SetColorMatrix(colorMatrix);

            // draw the image
            Image image = ci.InnerImage;
            int width = image.Width;
            int height = image.Height;

            // A zero-sized image is skipped, but the attributes are disposed in either case.
            if ( width > 0 && height > 0 )
            {
                g.DrawImage(
                    image,
                    rc.ToRectangle(),
                    0,
                    0,
                    width,
                    height,
                    GraphicsUnit.Pixel,
                    attributes);
            }

            attributes.Dispose();
        }


        internal static string FormatColor(Color color)
        {
            // The invariant culture makes FormatColor and ParseColor round-trip the same text on
            // any machine locale.
            return TypeDescriptor.GetConverter(typeof(Color)).ConvertToString(null, CultureInfo.InvariantCulture, color);
        }

        internal static Color ParseColor(string s)
        {
            return (Color)TypeDescriptor.GetConverter(typeof(Color)).ConvertFromString(null, CultureInfo.InvariantCulture, s);
        }

        internal static string CreateUniqueName(IContainer container, string proposedName)
        {
            // conforming names
            if (string.IsNullOrEmpty(proposedName))
                return null;

            // create string builder (estimated capacity)
            StringBuilder sb = new StringBuilder(proposedName.Length);

            // Leading whitespace is skipped, the first kept character must be a letter or
            // underscore, later letters, digits and underscores are kept, inner whitespace is
            // dropped, and any other character ends the name. For example, "  My Gauge-2" becomes
            // "MyGauge", and "123" yields null.
            for (int i = 0; i < proposedName.Length; i++)
            {
                char c = proposedName[i];
                if (sb.Length > 0)
                {
                    // inside name
                    if (char.IsLetterOrDigit(c) || c == '_')
                        sb.Append(c);           // validated
                    else if (char.IsWhiteSpace(c))
                        continue;               // skip this char
                    else
                        break;                  // 'finita'
                }
                else
                {
                    // first char
                    if (char.IsLetter(c) || c == '_')
                        sb.Append(c);           // validated
                    else if (!char.IsWhiteSpace(c))
                        break;                  // 'finita'
                }
            }

            // do we have any chars?
            if (sb.Length == 0)
                return null;

            // drop any ending spaces
            proposedName = sb.ToString();

            // proceed with validated name
            string validName = proposedName;
            // The counter is never reset between passes, so suffixes rise monotonically: if
            // MyGauge and MyGauge1 both exist, the result is MyGauge2.
            int counter = 0;

            // create unique name (see IDE standard)
            bool needValidate;
            do
            {
                needValidate = false;
                // The comparison ignores case and reads Site.Name of every component, so every
                // component in the container must be sited.
                foreach (IComponent component in container.Components)
                {
                    // found duplicate?
                    if (string.Compare(component.Site.Name, validName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // make valid name
                        counter++;
                        // The suffix is appended to the cleaned base name rather than to the
                        // previous candidate, and the scan restarts from the first component.
                        validName = proposedName + counter.ToString(CultureInfo.InvariantCulture);

                        // restart validation with the new name
                        needValidate = true;
                        break;
                    }
                }
            }
            while (needValidate);

            // done
            return validName;
        }

        internal static long GenerateViewTag()
        {
            // For example, counter 1 adds 1 << 48 to the ticks, and counter 16385 (0x4001) adds 1
            // << 48 plus 1, because its low 14 bits are 1 and the bits above them are also 1.
            _counter++;
            // move the low 14 bits of the counter to the high part
            // and add the rest of the counter to the time stamp
            return DateTime.UtcNow.Ticks + ((_counter & 0x3FFF) << 48) + (_counter >> 14);
        }

        internal static long ReadViewTag(XmlNode node)
        {
            XmlAttribute attr = node.Attributes["viewTag"];
            // A missing or empty attribute yields a fresh tag, while malformed hex text makes
            // long.Parse throw.
            if (attr != null && attr.Value.Length > 0)
                return long.Parse(attr.Value, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            else
                return GenerateViewTag();
        }

        internal static void WriteViewTag(XmlWriter writer, long value)
        {
            // Uppercase hex with no prefix is exactly what ReadViewTag parses with HexNumber,
            // including a negative value written as 16 digits.
            writer.WriteAttributeString(
                "viewTag",
                value.ToString("X", CultureInfo.InvariantCulture));
        }

        internal static void AddShapeNames( IList list, ShapeCollection faceShapes, ShapeCollection coverShapes )
        {
            // Face shapes are listed before cover shapes; only filled shapes with a non-empty name
            // are added, and duplicate names are kept.
            for (int i = 0; i < faceShapes.Count; i++)
            {
                C1GaugeFilledShape shape = faceShapes[i] as C1GaugeFilledShape;

                if (shape != null && shape.Name.Length > 0)
                    list.Add(shape.Name);
            }

            for (int i = 0; i < coverShapes.Count; i++)
            {
                C1GaugeFilledShape shape = coverShapes[i] as C1GaugeFilledShape;

                if (shape != null && shape.Name.Length > 0)
                    list.Add(shape.Name);
            }
        }

        /// <summary>
        /// The first case-sensitive match wins, with face shapes searched before cover shapes.
        /// Shapes that are not filled shapes are skipped, so an empty name matches the first
        /// unnamed filled shape, and null means no match.
        /// </summary>
        internal static C1GaugeFilledShape GetShape( string shapeName, ShapeCollection faceShapes, ShapeCollection coverShapes )
        {
            // seek the target shape in face shapes
            for (int i = 0; i < faceShapes.Count; i++)
            {
                C1GaugeFilledShape shape = faceShapes[i] as C1GaugeFilledShape;

                if (shape != null && shape.Name == shapeName)
                    return shape;
            }
            // seek the target shape in cover shapes
            for (int i = 0; i < coverShapes.Count; i++)
            {
                C1GaugeFilledShape shape = coverShapes[i] as C1GaugeFilledShape;

                if (shape != null && shape.Name == shapeName)
                    return shape;
            }
            return null;
        }

        internal static void LoadGauges(XmlNode node, GaugeCollection gauges, string subNodeName)
        {
            XmlNode sub_node = node.SelectSingleNode(subNodeName);
            // A missing subnode leaves the collection untouched; nothing is cleared.
            if (sub_node != null)
            {
                foreach (XmlNode n in sub_node.ChildNodes)
                {
                    if (n.NodeType == XmlNodeType.Element)
                    {
                        C1GaugeBase gauge = null;

                        // Only radialGauge and linearGauge elements are recognized; other element
                        // names are skipped silently.
                        switch (n.Name)
                        {
                            case "radialGauge":
                                gauge = new C1RadialGauge();
                                break;
                            case "linearGauge":
                                gauge = new C1LinearGauge();
                                break;
                        }

                        if (gauge != null)
                        {
                            // Each gauge is fully loaded, attributes and then elements, before it
                            // is added to the collection.
                            gauge.LoadAttributes(n);
                            gauge.LoadElements(n);
                            gauges.Add(gauge);
                        }
                    }
                }
            }
        }

        internal static void LoadDecorators(XmlNode node, DecoratorCollection decorators, string subNodeName)
        {
            XmlNode subnode = node.SelectSingleNode( subNodeName );
            if (subnode != null)
            {
                foreach (XmlNode n in subnode.ChildNodes)
                {
                    if (n.NodeType == XmlNodeType.Element)
                    {
                        C1GaugeDecorator item = null;

                        switch (n.Name)
                        {
                            case "marks":
                                item = new C1GaugeMarks();
                                break;
                            case "labels":
                                item = new C1GaugeLabels();
                                break;
                            case "singleMark":
                                item = new C1GaugeSingleMark();
                                break;
                            case "singleLabel":
                                item = new C1GaugeSingleLabel();
                                break;
                            case "range":
                                item = new C1GaugeRange();
                                break;
                        }

                        if (item != null)
                        {
                            // Unlike clippings in the shape class, decorators and shapes are
                            // loaded first and added afterwards.
                            item.Load(n);
                            decorators.Add(item);
                        }
                    }
                }
            }
        }

        internal static void LoadShapes( XmlNode node, ShapeCollection shapes, string subNodeName )
        {
            XmlNode subnode = node.SelectSingleNode(subNodeName);
            if (subnode != null)
            {
                foreach (XmlNode n in subnode.ChildNodes)
                {
                    if (n.NodeType == XmlNodeType.Element)
                    {
                        C1GaugeBaseShape item = null;

                        // Only these six element names create shapes; any other element is ignored
                        // without error.
                        switch (n.Name)
                        {
                            case "caption":
                                item = new C1GaugeCaption();
                                break;
                            case "ellipse":
                                item = new C1GaugeEllipse();
                                break;
                            case "image":
                                item = new C1GaugeImage();
                                break;
                            case "rectangle":
                                item = new C1GaugeRectangle();
                                break;
                            case "sector":
                                item = new C1GaugeSector();
                                break;
                            case "segment":
                                item = new C1GaugeSegment();
                                break;
                        }

                        if (item != null)
                        {
                            item.Load(n);
                            shapes.Add(item);
                        }
                    }
                }
            }
        }

        internal static void ThrowWrongValueType(string className)
        {
            // The localized format string receives the class name as its only argument, and the
            // same pattern is used by the two helpers below.
            throw new ArgumentException(
                string.Format(Strings.Common.WrongTypeOfValue, className)
                );
        }

        internal static void ThrowNotDerivedFrom(string className)
        {
            throw new ArgumentException(
                string.Format( Strings.Common.NotDerivedFromX, className)
                );
        }

        internal static void ThrowAlreadyAdded(string className)
        {
            throw new ApplicationException(
                string.Format( Strings.Common.ItemAlreadyAdded, className)
                );
        }
    }
}
