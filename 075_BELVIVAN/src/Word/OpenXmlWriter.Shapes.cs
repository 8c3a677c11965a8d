/*
 * Writes one RtfShape as WordprocessingML drawing markup, in one of two forms. When the document's
 * ShapesWord2007Compatible flag is off it emits a DrawingML wsp element (offset, extent, preset or
 * custom geometry, fill, outline, text box body) and, if the shape has a picture, a following pic
 * element. When the flag is on it emits a VML element: an optional shapetype definition, then a
 * shape, line, rect or oval carrying a CSS-like style string, fill and stroke attributes, child
 * elements and a textbox. Per-type counters in _shapeIdxs number the shape names across calls.
 * Picture relationship ids come from the image's position in _relations[_domain], so SaveImage
 * must run before each lookup.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Xml;
using System.Text;
using System.Windows;
using BELVIVAN.Word.Canvas;
using BELVIVAN.Word.Objects;
using C1.C1Zip;
using System.Linq;
using GrapeCity.Documents.Imaging;


namespace BELVIVAN.Word
{
    internal partial class OpenXmlWriter
    {
        #region shapes
        /// <summary>
        /// Emits the markup for a single shape. The first flag only matters in the VML form, where
        /// it allows a reusable shapetype definition to be written before the shape. The DrawingML
        /// form returns nothing and shares only the counters and relation lists with other calls.
        /// </summary>
        private void WriteShape(XmlWriter writer, RtfShape shape, bool first)
        {
            // Text to place inside the shape. It starts from a FilledShape's Content and, for text
            // boxes, may fall back to ResultContent. Any non-null value also marks the DrawingML
            // shape as a text box.
            IRtfContent content = null;
            // Set only for text boxes, from the first paragraph's wrap flag or the shape's own. It
            // selects wrap="square" rather than "none" in bodyPr.
            bool isWrap = false;
            // True for arcs, block arcs, ellipses and freeform or picture shapes. It picks a round
            // line join instead of a miter join for the outline.
            bool isadjust = false;
            // Preset geometry name for prstGeom. An empty value means the shape is drawn from its
            // own path by WritePath instead.
            string msShapeType = string.Empty;
            // Display name such as "Oval 3". It is built only when ShapesWord2007Compatible is
            // off, so in the VML form it stays empty.
            string id = string.Empty;

            DrawingShape drawing = shape.DrawingShape;

            int idx = 1;

            // Picture frames share the None counter, so freeforms and picture frames are numbered
            // in one sequence. Every other type, including RoundRectangle apart from Rectangle and
            // BlockArc apart from Arc, keeps its own counter.
            ShapeType t = shape.ShapeType;
            if (t == ShapeType.PictureFrame)
            {
                t = ShapeType.None;
            }
            // The counter holds the last number used for the type, so the next shape gets one
            // more. For example, after two rectangles the entry is 2 and the third becomes
            // "Rectangle 3". A type not seen before starts at 1.
            if (_shapeIdxs.ContainsKey(t))
            {
                idx = 1 + _shapeIdxs[t];
            }
            else
            {
                _shapeIdxs.Add(t, idx);
            }

            if (drawing is FilledShape)
                content = ((FilledShape) drawing).Content;

            // The switch uses the real shape type rather than the merged counter key. It fills in
            // the name, the preset geometry and the flags used further down.
            switch (shape.ShapeType)
            {
                case ShapeType.Arc:
                case ShapeType.BlockArc:
                    if (!_document.ShapesWord2007Compatible)
                    {
                        id = string.Format("Arc {0}", idx);
                    }
                    isadjust = true;
                    break;
                case ShapeType.Line:
                    if (!_document.ShapesWord2007Compatible)
                    {
                        id = string.Format("Line {0}", idx);
                    }
                    msShapeType = "line";
                    break;
                // Isosceles triangles get a preset but no name. Later they get an explicit adj
                // guide of 50000.
                case ShapeType.IsocelesTriangle:
                    msShapeType = "triangle";
                    break;
                case ShapeType.RightTriangle:
                    if (!_document.ShapesWord2007Compatible)
                    {
                        id = string.Format("Triangle {0}", idx);
                    }
                    msShapeType = "rtTriangle";
                    break;
                case ShapeType.Rectangle:
                case ShapeType.RoundRectangle:
                    if (!_document.ShapesWord2007Compatible)
                    {
                        id = string.Format("Rectangle {0}", idx);
                    }
                    msShapeType = "rect";
                    break;
                case ShapeType.Ellipse:
                    if (!_document.ShapesWord2007Compatible)
                    {
                        id = string.Format("Oval {0}", idx);
                    }
                    msShapeType = "ellipse";
                    isadjust = true;
                    break;
                case ShapeType.TextBox:
                    // An empty or missing text box body falls back to ResultContent. If that is
                    // also null, nothing at all is written for the shape, and the counter update
                    // after the switch is skipped.
                    if (content == null || content.Count == 0)
                    {
                        content = shape.ResultContent;
                        if (content == null)
                        {
                            return;
                        }
                    }
                    if (!_document.ShapesWord2007Compatible)
                    {
                        id = string.Format("Text Box {0}", idx);
                    }
                    // Only the first paragraph in the content decides wrapping. Non-paragraph
                    // items before it are passed over.
                    foreach (object curr in content)
                    {
                        if (curr is RtfParagraph)
                        {
                            isWrap = shape.IsWrapText || ((RtfParagraph) curr).WordWrap;
                            break;
                        }
                    }
                    msShapeType = "rect";
                    break;
                case ShapeType.None:
                case ShapeType.PictureFrame:
                    if (!_document.ShapesWord2007Compatible)
                    {
                        id = string.Format("Freeform {0}", idx);
                    }
                    isadjust = true;
                    break;
            }
            // Stores the number just used, so the next shape of the same counter key continues
            // from here.
            _shapeIdxs[t] = idx;
            if (!_document.ShapesWord2007Compatible)
            {
                // The shape's rotation is scaled by a fixed factor and truncated to an integer. A
                // result of zero leaves out the rot attribute.
                var rotation = (int)(18.31055 * shape.Rotation);
                // The offset written below is relative to the nearest enclosing RtfDrawingCanvas.
                // Its GroupLeft and GroupTop are subtracted from the shape's Left and Top.
                var domain = (RtfDrawingCanvas)shape.GetNearOwner(typeof(RtfDrawingCanvas));
                writer.WriteStartElement("wsp", _nsShape2010);
                writer.WriteStartElement("cNvPr", _nsShape2010);
                writer.WriteAttributeString("id", shape.Id.ToString());
                writer.WriteAttributeString("name", id);
                writer.WriteEndElement();
                writer.WriteStartElement("cNvSpPr", _nsShape2010);
                // Any non-null content marks the shape as a text box here, even if the content is
                // empty. The txbx element itself is written only for non-empty content.
                if (content != null)
                {
                    writer.WriteAttributeString("txBox", "1");
                }
                writer.WriteStartElement("spLocks", _nsMainDrawing);
                writer.WriteAttributeString("noChangeArrowheads", "1");
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteStartElement("spPr", _nsShape2010);
                writer.WriteAttributeString("bwMode", "auto");
                writer.WriteStartElement("xfrm", _nsMainDrawing);
                if (rotation != 0)
                {
                    writer.WriteAttributeString("rot", rotation.ToString());
                }
                bool isflipH = shape.IsFlipHorizontal;
                bool isflipV = shape.IsFlipVertical;
                // For a line, a start point to the right of or below the shape's top-left corner
                // turns on flipping. For example, a start point (50,10) with Left 20 adds flipH,
                // so the line keeps its direction inside an unflipped box.
                if (drawing is LineShape)
                {
                    Point pt = ((LineShape) drawing).StartPoint;
                    if (pt.X > shape.Left)
                    {
                        isflipH = true;
                    }
                    if (pt.Y > shape.Top)
                    {
                        isflipV = true;
                    }
                }
                if (isflipH)
                {
                    writer.WriteAttributeString("flipH", "1");
                }
                if (isflipV)
                {
                    writer.WriteAttributeString("flipV", "1");
                }
                writer.WriteStartElement("off", _nsMainDrawing);
                // Position and size are multiplied by 635 and then passed through PointToTwips
                // before being written as x, y, cx and cy.
                writer.WriteAttributeString("x",
                    PointToTwips((shape.Left - domain.GroupLeft) * 635f));
                writer.WriteAttributeString("y", PointToTwips((shape.Top - domain.GroupTop) * 635f));
                writer.WriteEndElement();
                writer.WriteStartElement("ext", _nsMainDrawing);
                writer.WriteAttributeString("cx", PointToTwips(shape.Width * 635f));
                writer.WriteAttributeString("cy", PointToTwips(shape.Height * 635f));
                writer.WriteEndElement();
                writer.WriteEndElement();
                // Shapes with a preset name get prstGeom with an avLst. Arcs, block arcs,
                // freeforms and picture frames have no preset and get a custom geometry from
                // WritePath.
                if (!string.IsNullOrEmpty(msShapeType))
                {
                    writer.WriteStartElement("prstGeom", _nsMainDrawing);
                    writer.WriteAttributeString("prst", msShapeType);
                    writer.WriteStartElement("avLst", _nsMainDrawing);
                    if (shape.ShapeType == ShapeType.IsocelesTriangle)
                    {
                        writer.WriteStartElement("gd", _nsMainDrawing);
                        writer.WriteAttributeString("name", "adj");
                        writer.WriteAttributeString("fmla", "val 50000");
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                else
                {
                    WritePath(writer, shape);
                }
                // A filled shape writes its fill colour in the text form from
                // ElbeLioDocument.GetColorText. An unfilled one writes an explicit noFill.
                if (shape.IsFilled)
                {
                    writer.WriteStartElement("solidFill", _nsMainDrawing);
                    writer.WriteStartElement("srgbClr", _nsMainDrawing);
                    writer.WriteAttributeString("val", ElbeLioDocument.GetColorText(shape.FillColor));
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                else
                {
                    writer.WriteStartElement("noFill", _nsMainDrawing);
                    writer.WriteEndElement();
                }
                if (shape.IsLine && !RtfColor.IsTransparent(shape.LineColor))
                {
                    // The outline width is written unchanged from LineWidth, with no unit
                    // conversion.
                    writer.WriteStartElement("ln", _nsMainDrawing);
                    writer.WriteAttributeString("w", shape.LineWidth.ToString());
                    // The shape's line style is a ShapeLineStyle (no LineWeight type exists).
                    if (drawing.LineStyle != ShapeLineStyle.Simple)
                    {
                        writer.WriteAttributeString("cmpd", GetShapeLineText(drawing.LineStyle));
                    }
                    if (!RtfColor.IsTransparent(shape.LineColor))
                    {
                        writer.WriteStartElement("solidFill", _nsMainDrawing);
                        writer.WriteStartElement("srgbClr", _nsMainDrawing);
                        writer.WriteAttributeString("val", ElbeLioDocument.GetColorText(shape.LineColor));
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                    // A dash preset is written only for non-solid dashing. Solid lines rely on the
                    // default.
                    if (drawing != null && drawing.DashedLineStyle != ShapeDashedLineStyle.Solid)
                    {
                        writer.WriteStartElement("prstDash", _nsMainDrawing);
                        writer.WriteAttributeString("val", GetShapeDashedLineText(drawing.DashedLineStyle));
                        writer.WriteEndElement();
                    }
                    // Curved shapes get a round join. All others get a miter join with a fixed
                    // limit.
                    if (isadjust)
                    {
                        writer.WriteStartElement("round", _nsMainDrawing);
                        writer.WriteEndElement();
                    }
                    else
                    {
                        writer.WriteStartElement("miter", _nsMainDrawing);
                        writer.WriteAttributeString("lim", "800000");
                        writer.WriteEndElement();
                    }
                    // Empty head and tail elements are written so the line carries no arrowheads.
                    writer.WriteStartElement("headEnd", _nsMainDrawing);
                    writer.WriteEndElement();
                    writer.WriteStartElement("tailEnd", _nsMainDrawing);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                // The text goes inside txbx/txbxContent. It is passed to WriteContent with a flag
                // that is true only when the content is an RtfParagraphContent.
                if (content != null && content.Count > 0)
                {
                    writer.WriteStartElement("txbx", _nsShape2010);
                    writer.WriteStartElement("txbxContent", _nsMain);
                    bool contentInCell = content is RtfParagraphContent;
                    WriteContent(writer, content, contentInCell);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                // A bodyPr element is written for every shape, but lines get it with no attributes
                // or autofit child.
                writer.WriteStartElement("bodyPr", _nsShape2010);
                if (shape.ShapeType != ShapeType.Line)
                {
                    writer.WriteAttributeString("rot", "0");
                    // The text direction follows TextFlow. LeftToRight gives "horz", TopToBottom
                    // gives "eaVert", and any other flow gives "vert270".
                    writer.WriteAttributeString("vert", shape.TextFlow == RtfTextFlow.LeftToRight ? "horz" :
                        shape.TextFlow == RtfTextFlow.TopToBottom ? "eaVert" : "vert270");
                    writer.WriteAttributeString("wrap", isWrap ? "square" : "none");
                    writer.WriteAttributeString("lIns", PointToTwips(shape.TextLeft));
                    writer.WriteAttributeString("tIns", PointToTwips(shape.TextTop));
                    writer.WriteAttributeString("rIns", PointToTwips(shape.TextRight));
                    writer.WriteAttributeString("bIns", PointToTwips(shape.TextBottom));
                    writer.WriteAttributeString("anchor", "t");
                    writer.WriteAttributeString("anchorCtr", "0");
                    writer.WriteAttributeString("upright", "1");
                    // Fit-to-text shapes get spAutoFit; otherwise autofit is turned off.
                    writer.WriteStartElement(shape.IsFitShapeToText ? "spAutoFit" : "noAutofit", _nsShape2010);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
                // A picture is written as a separate pic element after the wsp element has been
                // closed.
                if (shape.Picture != null)
                {
                    // SaveImage has to run first, because the relationship number is the image
                    // URI's position in the current part's relation list plus one. The same number
                    // serves as the picture's cNvPr id and as its "rId" reference.
                    string imageUri = SaveImage(shape.Picture.Image, shape.Picture.ImageFormat);
                    int picId = 1 + _relations[_domain].IndexOf(imageUri);

                    float picwidth = shape.Width;
                    float picheight = shape.Height;

                    writer.WriteStartElement("pic", "pic", _nsPic);
                    // Declares the pic prefix on the element itself, so the pic namespace is in
                    // scope for its children.
                    writer.WriteAttributeString("xmlns", "pic", null, _nsPic);
                    writer.WriteStartElement("nvPicPr", _nsPic);
                    writer.WriteStartElement("cNvPr", _nsPic);
                    writer.WriteAttributeString("id", picId.ToString());
                    writer.WriteAttributeString("name", string.Format("Picture {0}", picId));
                    writer.WriteEndElement();
                    writer.WriteStartElement("cNvPicPr", _nsPic);
                    writer.WriteStartElement("picLocks", _nsMainDrawing);
                    writer.WriteAttributeString("noChangeAspect", "1");
                    writer.WriteAttributeString("noChangeArrowheads", "1");
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteStartElement("blipFill", _nsPic);
                    writer.WriteStartElement("blip", _nsMainDrawing);
                    writer.WriteAttributeString("r", "embed", _nsOfficeRelationships, string.Format("rId{0}", picId));
                    writer.WriteStartElement("extLst", _nsMainDrawing);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteStartElement("srcRect", _nsMainDrawing);
                    // Each non-zero clip amount is scaled by a fixed factor (one for width,
                    // another for height) for srcRect. The same amount is also subtracted from the
                    // displayed size. For example, Width 100 with ClipLeft 10 and ClipRight 5
                    // gives a picture width of 85 for cx.
                    float picWidthTwips = 6.5f;
                    float picHeightTwips = 8.25f;
                    if (shape.Picture.ClipLeft != 0)
                    {
                        writer.WriteAttributeString("l", PointToTwips(picWidthTwips * shape.Picture.ClipLeft));
                        picwidth -= shape.Picture.ClipLeft;
                    }
                    if (shape.Picture.ClipRight != 0)
                    {
                        writer.WriteAttributeString("r", PointToTwips(picWidthTwips * shape.Picture.ClipRight));
                        picwidth -= shape.Picture.ClipRight;
                    }
                    if (shape.Picture.ClipTop != 0)
                    {
                        writer.WriteAttributeString("t", PointToTwips(picHeightTwips * shape.Picture.ClipTop));
                        picheight -= shape.Picture.ClipTop;
                    }
                    if (shape.Picture.ClipBottom != 0)
                    {
                        writer.WriteAttributeString("b", PointToTwips(picHeightTwips * shape.Picture.ClipBottom));
                        picheight -= shape.Picture.ClipBottom;
                    }
                    writer.WriteEndElement();
                    writer.WriteStartElement("stretch", _nsMainDrawing);
                    writer.WriteStartElement("fillRect", _nsMainDrawing);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteStartElement("spPr", _nsPic);
                    writer.WriteAttributeString("bwMode", "auto");
                    writer.WriteStartElement("xfrm", _nsMainDrawing);
                    // The picture's rotation comes from the DrawingShape and is multiplied by
                    // 60000, not taken from the shape's own scaled rotation used above.
                    if (drawing.Rotation != 0)
                    {
                        writer.WriteAttributeString("rot",
                            (60000f * drawing.Rotation).ToString());
                    }
                    writer.WriteStartElement("off", _nsMainDrawing);
                    // The picture offset uses the shape's absolute Left and Top, without
                    // subtracting the canvas group origin as the wsp offset does.
                    writer.WriteAttributeString("x",
                        PointToTwips(635f * shape.Left));
                    writer.WriteAttributeString("y",
                        PointToTwips(635f * shape.Top));
                    writer.WriteEndElement();
                    writer.WriteStartElement("ext", _nsMainDrawing);
                    writer.WriteAttributeString("cx", PointToTwips(635f * picwidth));
                    writer.WriteAttributeString("cy", PointToTwips(635f * picheight));
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteStartElement("prstGeom", _nsMainDrawing);
                    writer.WriteAttributeString("prst", "rect");
                    writer.WriteStartElement("avLst", _nsMainDrawing);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    // The picture frame itself gets no fill and no outline. Only the image is
                    // shown.
                    writer.WriteStartElement("noFill", _nsMainDrawing);
                    writer.WriteEndElement();
                    writer.WriteStartElement("ln", _nsMainDrawing);
                    writer.WriteStartElement("noFill", _nsMainDrawing);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteStartElement("extLst", _nsMainDrawing);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
            }
            else
            {
                // In the VML form a shapetype definition is written only when first is set, and
                // only for text boxes and arcs. Its id "_x0000_t" plus the numeric shape type is
                // what the shape's type attribute points at later.
                if (first)
                {
                    if (shape.ShapeType == ShapeType.TextBox || shape.ShapeType == ShapeType.Arc)
                    {
                        writer.WriteStartElement("shapetype", _nsVml);
                        writer.WriteAttributeString("id", string.Format("_x0000_t{0}", (int) shape.ShapeType));
                        writer.WriteAttributeString("coordsize", string.Format("{0},{1}", 21600, 21600));
                        writer.WriteAttributeString("o", "spt", _nsOffice, ((int) shape.ShapeType).ToString());
                        if (shape.ShapeType == ShapeType.TextBox)
                        {
                            writer.WriteAttributeString("o", "preferrelative", _nsOffice, "t");
                            // The text box shapetype uses a plain rectangular path over the 21600
                            // by 21600 coordinate space, with a miter stroke join.
                            writer.WriteAttributeString("path", string.Format("m,l,{0}r{0},l{0},xe", 21600));
                            if (!shape.IsFilled)
                            {
                                writer.WriteAttributeString("filled", "f");
                            }
                            writer.WriteStartElement("stroke", _nsVml);
                            writer.WriteAttributeString("joinstyle", "miter");
                            writer.WriteEndElement();
                        }
                        else if (shape.ShapeType == ShapeType.Arc)
                        {
                            // The arc shapetype defines adjust values, a path, three formulas that
                            // copy adjust values, a path element and two polar handles, all built
                            // from fixed literals.
                            writer.WriteAttributeString("adj", string.Format("{0},,,{1},{1}", -5898240, 21600));
                            writer.WriteAttributeString("path",
                                string.Format(
                                    "wr-{0},,{0},{1},,,{0},{0}nfewr-{0},,{0},{1},,,{0},{0}l,{0}nsxe",
                                    21600, 43200));
                            if (!shape.IsFilled)
                            {
                                writer.WriteAttributeString("filled", "f");
                            }
                            writer.WriteStartElement("formulas", _nsVml);
                            writer.WriteStartElement("f", _nsVml);
                            writer.WriteAttributeString("eqn", "val #2");
                            writer.WriteEndElement();
                            writer.WriteStartElement("f", _nsVml);
                            writer.WriteAttributeString("eqn", "val #3");
                            writer.WriteEndElement();
                            writer.WriteStartElement("f", _nsVml);
                            writer.WriteAttributeString("eqn", "val #4");
                            writer.WriteEndElement();
                            writer.WriteEndElement();
                            writer.WriteStartElement("path", _nsVml);
                            writer.WriteAttributeString("arrowok", "t");
                            writer.WriteAttributeString("o", "extrusionok", _nsOffice, "t");
                            writer.WriteAttributeString("gradientshapeok", "t");
                            writer.WriteAttributeString("o", "connecttype", _nsOffice, "custom");
                            writer.WriteAttributeString("o", "connectlocs", _nsOffice,
                                string.Format("0,0;{0},{0};0,{0}", 21600));
                            writer.WriteEndElement();
                            writer.WriteStartElement("handles", _nsVml);
                            writer.WriteStartElement("h", _nsVml);
                            writer.WriteAttributeString("position", "@2,#0");
                            writer.WriteAttributeString("polar", "@0,@1");
                            writer.WriteEndElement();
                            writer.WriteStartElement("h", _nsVml);
                            writer.WriteAttributeString("position", "@2,#1");
                            writer.WriteAttributeString("polar", "@0,@1");
                            writer.WriteEndElement();
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                    }
                }
                // Position and size are multiplied by 20 and rounded. The width also gets 5 added.
                // For example, Left 12.34 becomes 247, and Width 10 becomes 205.
                int shapeLeft = (int) Math.Round(shape.Left * 20f);
                int shapeTop = (int) Math.Round(shape.Top * 20f);

                Int32 shapeWidth = 5 +
                                   (int) Math.Round(shape.Width * 20f);
                Int32 shapeHeight = (int) Math.Round(shape.Height * 20f);

                string vmlType = "shape";
                // attrVal holds the attributes of the main VML element. vmlVal maps a child
                // element name to triples of {prefix, name, value}. Prefix "r" goes to the
                // relationships namespace, "o" to the Office namespace, and an empty prefix to no
                // namespace.
                Dictionary<string, string> attrVal = new Dictionary<string, string>();
                Dictionary<string, List<string[]>> vmlVal = new Dictionary<string, List<string[]>>();
                List<string[]> temp;

                StringBuilder style = new StringBuilder(128);
                // Zero left and top are left out of the style. Width, height and position are
                // always present.
                style.AppendFormat("position:{0}", "absolute");
                if (shapeLeft != 0)
                {
                    style.AppendFormat(";left:{0}", shapeLeft);
                }
                if (shapeTop != 0)
                {
                    style.AppendFormat(";top:{0}", shapeTop);
                }
                style.AppendFormat(";width:{0}", shapeWidth);
                style.AppendFormat(";height:{0}", shapeHeight);
                // Rotation is added only when the rounded value is non-zero. It is converted by a
                // fixed divisor and a radians-to-degrees factor, then rounded to a whole number.
                if ((int) Math.Round(shape.Rotation) != 0)
                {
                    float radian = (float) (shape.Rotation / 187746.8f * 180f / Math.PI);
                    style.AppendFormat(";rotation:{0}", (int) Math.Round(radian));
                }
                // Both flips together produce "flip:x y". A single flip writes just its axis.
                if (shape.IsFlipHorizontal && shape.IsFlipVertical)
                {
                    style.Append(";flip:x y");
                }
                else if (shape.IsFlipHorizontal)
                {
                    style.Append(";flip:x");
                }
                else if (shape.IsFlipVertical)
                {
                    style.Append(";flip:y");
                }
                if (shape.IsHidden)
                {
                    style.AppendFormat(";visibility:{0}", shape.IsHidden ? "hidden" : "visible");
                }
                switch (shape.ShapeType)
                {
                    // A freeform gets its coordinate space from the rounded size minus one. Its
                    // path is built from Verticies and SegmentInfo: each segment code either sets
                    // a command or gives how many vertices to consume next.
                    case ShapeType.None:
                        attrVal.Add("style", style.ToString());
                        attrVal.Add("coordsize", string.Format("{0},{1}", shapeWidth - 1, shapeHeight - 1));
                        StringBuilder vmlPath = new StringBuilder();
                        int[,] vert = shape.Verticies;
                        int[] type = shape.SegmentInfo;
                        // Worked example: vertices (0,0),(100,0),(100,50) with codes Move, Line,
                        // 2, Close, End give "m,l100,,100,50xe". Zero coordinates become empty
                        // fields, and a command letter repeated from the previous one is replaced
                        // by a comma.
                        if (vert != null && type != null)
                        {
                            int idVert = 0;
                            string moveType = string.Empty;
                            string moveDir = string.Empty;
                            for (int i = 0; i < type.Length; i++)
                            {
                                int cnt = 0;
                                // The current vertex is read before the segment code is handled.
                                // Indexes past the end of the array read as 0.
                                int vertx = idVert < vert.GetLength(0) ? vert[idVert, 0] : 0;
                                int verty = idVert < vert.GetLength(0) ? vert[idVert, 1] : 0;
                                switch (type[i])
                                {
                                    //Move
                                    case 0x4000:
                                        // A move consumes exactly one vertex.
                                        moveType = "m";
                                        cnt = 1;
                                        break;
                                    //Close
                                    case 0x6001:
                                        // Close drops a trailing comma before appending x, so the
                                        // path does not end a coordinate list with an empty field.
                                        if (vmlPath.Length > 0 && vmlPath[vmlPath.Length - 1] == ',')
                                        {
                                            vmlPath.Remove(vmlPath.Length - 1, 1);
                                        }
                                        vmlPath.Append('x');
                                        break;
                                    //End
                                    case 0x8000:
                                        // End trims a trailing comma only if the pending command
                                        // is a line or curve. It then appends e.
                                        if (moveType.Equals("l") || moveType.Equals("c"))
                                        {
                                            if (vmlPath[vmlPath.Length - 1] == ',')
                                            {
                                                vmlPath.Length--;
                                            }
                                        }
                                        vmlPath.Append('e');
                                        break;
                                    //Line
                                    case 0xac00:
                                        // A line or curve code consumes one vertex by itself only
                                        // when the current vertex is the last one. Otherwise the
                                        // vertex count comes from the following count code.
                                        cnt = (idVert == vert.GetLength(0) - 1) ? 1 : 0;
                                        moveType = "l";
                                        break;
                                    //Bezier
                                    case 0xad00:
                                        cnt = (idVert == vert.GetLength(0) - 1) ? 1 : 0;
                                        moveType = "c";
                                        break;
                                    case 1:
                                        cnt = type[i];
                                        break;
                                    // This code consumes three vertices, the number a single cubic
                                    // curve needs.
                                    case 0x2001:
                                        cnt = 3;
                                        break;
                                    case 0:
                                        break;
                                    default:
                                        // Any other value below 0x2000 is taken as a vertex count.
                                        // Larger unknown codes are ignored.
                                        if (type[i] < 0x2000)
                                        {
                                            cnt = type[i];
                                            break;
                                        }
                                        break;
                                }
                                for (int j = 0; j < cnt; j++)
                                {
                                    // The first vertex of a run uses the values read before the
                                    // switch. Later ones are re-read and separated from the
                                    // previous pair by a comma.
                                    if (j > 0 && idVert < vert.GetLength(0))
                                    {
                                        vertx = vert[idVert, 0];
                                        verty = vert[idVert, 1];
                                        vmlPath.Append(',');
                                    }
                                    // A pending command is written once, before the first vertex
                                    // that follows it. If it equals the previous command, a comma
                                    // is written instead of the letter.
                                    if (moveType.Length > 0)
                                    {
                                        if (moveType.Equals(moveDir))
                                        {
                                            vmlPath.Append(',');
                                        }
                                        else
                                        {
                                            vmlPath.Append(moveType);
                                        }
                                        moveDir = moveType;
                                        moveType = string.Empty;
                                    }
                                    if (vertx != 0)
                                    {
                                        vmlPath.Append(vertx);
                                    }
                                    vmlPath.Append(',');
                                    if (verty != 0)
                                    {
                                        vmlPath.Append(verty);
                                    }
                                    idVert++;
                                }
                            }
                        }
                        attrVal.Add("path", vmlPath.ToString());
                        // A freeform with no line gets stroked="f" here. The stroke logic below
                        // checks for this key so it does not add it twice.
                        if (!shape.IsLine)
                        {
                            attrVal.Add("stroked", "f");
                        }
                        // An empty list is registered for path. Child elements with empty lists
                        // are skipped when writing, so nothing is emitted for it.
                        temp = new List<string[]>();
                        vmlVal.Add("path", temp);
                        break;
                    case ShapeType.Line:
                        // A line is written as a VML line element. It uses only absolute
                        // positioning and raw from and to points taken from the DrawingShape, not
                        // the computed left, top and size.
                        vmlType = "line";
                        var from = shape.DrawingShape.StartPoint;
                        var to = shape.DrawingShape.EndPoint;
                        attrVal.Add("style", string.Format("position:{0}", "absolute"));
                        attrVal.Add("from", string.Format("{0},{1}", from.X, from.Y));
                        attrVal.Add("to", string.Format("{0},{1}", to.X, to.Y));
                        break;
                    case ShapeType.Rectangle:
                        vmlType = "rect";
                        attrVal.Add("style", style.ToString());
                        temp = new List<string[]>();
                        vmlVal.Add("path", temp);
                        break;
                    case ShapeType.Ellipse:
                        vmlType = "oval";
                        attrVal.Add("style", style.ToString());
                        temp = new List<string[]>();
                        vmlVal.Add("path", temp);
                        break;
                    case ShapeType.PictureFrame:
                        attrVal.Add("style", style.ToString());
                        // Picture frames are written without a name. The image becomes an
                        // imagedata child with its relationship id and title.
                        id = string.Empty;
                        if (shape.Picture != null && shape.Picture.Image != null)
                        {
                            string imageUri = SaveImage(shape.Picture.Image, shape.Picture.ImageFormat);
                            // Backslashes in the saved image URI are turned into forward slashes
                            // before the lookup in the relation list. The lookup gives the rId
                            // number.
                            imageUri = imageUri.Replace('\\', '/');
                            int picId = 1 + _relations[_domain].IndexOf(imageUri);
                            temp = new List<string[]>();
                            temp.Add(new string[] {"r", "id", string.Format("rId{0}", picId)});
                            temp.Add(new string[] {"o", "title", shape.Picture.Title});
                            vmlVal.Add("imagedata", temp);
                        }
                        else
                        {
                            // A picture frame without an image gets a fill child carrying
                            // o:detectmouseclick instead.
                            temp = new List<string[]>();
                            temp.Add(new string[] {"o", "detectmouseclick", "t"});
                            vmlVal.Add("fill", temp);
                        }
                        temp = new List<string[]>();
                        // extrusionok is added only when there is no picture at all.
                        // connecttype="none" is always added to the path child.
                        if (shape.Picture == null)
                        {
                            temp.Add(new string[] {"o", "extrusionok", "t"});
                        }
                        temp.Add(new string[] {"o", "connecttype", "none"});
                        vmlVal.Add("path", temp);
                        break;
                    case ShapeType.TextBox:
                        // A text box that does not wrap gets mso-wrap-style "none" when it fits
                        // the shape to its text, and "tight" otherwise.
                        if (!shape.IsWrapText)
                        {
                            if (shape.IsFitShapeToText)
                            {
                                style.AppendFormat(";mso-wrap-style:{0}", "none");
                            }
                            else
                            {
                                style.AppendFormat(";mso-wrap-style:{0}", "tight");
                            }
                        }
                        attrVal.Add("style", style.ToString());
                        // The text box body comes from the TextBoxShape, with the same fallback to
                        // ResultContent as in the DrawingML form.
                        content = ((TextBoxShape) drawing).Content;
                        if (content == null || content.Count == 0)
                        {
                            content = shape.ResultContent;
                        }
                        break;
                    default:
                        attrVal.Add("style", style.ToString());
                        break;
                }
                if (shape.ShapeType != ShapeType.PictureFrame)
                {
                    // An unfilled shape, or a filled shape with a transparent colour, is marked
                    // filled="f", unless its fill carries an image. Only a FilledShape drawing
                    // has a fill.
                    if ((drawing is FilledShape) && (!shape.IsFilled || RtfColor.IsTransparent(shape.FillColor)))
                    {
                        FilledShape fShape = (FilledShape) shape.DrawingShape;
                        if (fShape.Fill == null || fShape.Fill.Image == null)
                        {
                            attrVal.Add("filled", "f");
                        }
                    }
                    // A real fill colour, neither white nor transparent, sets filled to "t",
                    // overriding an earlier "f". It also adds fillcolor in the name form from
                    // ElbeLioDocument.GetColorName. A white fill writes no fill colour.
                    if (shape.IsFilled && !RtfColor.IsWhite(shape.FillColor) && !RtfColor.IsTransparent(shape.FillColor))
                    {
                        if (attrVal.ContainsKey("filled"))
                        {
                            attrVal["filled"] = "t";
                        }
                        else
                        {
                            attrVal.Add("filled", "t");
                        }
                        attrVal.Add("fillcolor", ElbeLioDocument.GetColorName(shape.FillColor));
                    }
                    // Stroke details are written when the line colour is visible and either the
                    // shape has a line of zero width or the width is positive. Otherwise the shape
                    // is marked stroked="f", unless that key is already set.
                    if (!RtfColor.IsTransparent(shape.LineColor) &&
                        (shape.IsLine && shape.LineWidth == 0 || shape.LineWidth > 0))
                    {
                        if (!shape.IsLine && !RtfColor.IsBlack(shape.LineColor))
                        {
                            if (!attrVal.ContainsKey("stroked"))
                            {
                                attrVal.Add("stroked", "f");
                            }
                        }
                        // Black is the default stroke colour, so it is left out. Any other colour
                        // is written by name.
                        if (!RtfColor.IsBlack(shape.LineColor))
                        {
                            attrVal.Add("strokecolor", ElbeLioDocument.GetColorName(shape.LineColor));
                        }
                        // A zero width is written as "0". The width 9525 writes no strokeweight.
                        // Any other width is divided by 12700 and written in points, so 25400
                        // becomes "2pt" when GetFloatText writes the number.
                        if (shape.LineWidth == 0)
                        {
                            attrVal.Add("strokeweight", "0");
                        }
                        else if (shape.LineWidth != 9525)
                        {
                            attrVal.Add("strokeweight", String.Format("{0}pt", GetFloatText(shape.LineWidth / 12700.0f)));
                        }
                        // Dashing is written as a dashstyle attribute on a stroke child, and only
                        // when GetShapeLineDashed returns a non-empty name.
                        String lineDashedType = GetShapeLineDashed((ShapeDashedLineStyle) shape.LineDashing);
                        if (!String.IsNullOrEmpty(lineDashedType))
                        {
                            temp = new List<string[]>();
                            temp.Add(new string[] {"", "dashstyle", lineDashedType});
                            vmlVal.Add("stroke", temp);
                        }
                    }
                    else if (!attrVal.ContainsKey("stroked"))
                    {
                        attrVal.Add("stroked", "f");
                    }
                    // Opacity is FillOpacity divided by 65536, so 32768 becomes 0.5. A fully
                    // opaque value of 0x10000 writes no fill child.
                    if (shape.IsFilled && shape.FillOpacity != 0x10000)
                    {
                        temp = new List<string[]>();
                        float alpha = shape.FillOpacity / 65536.0f;
                        temp.Add(new string[] {"", "opacity", GetFloatText(alpha)});
                        vmlVal.Add("fill", temp);
                    }
                }
                writer.WriteStartElement(vmlType, _nsVml);
                if (string.IsNullOrEmpty(id))
                {
                    // The VML id is "_x0000_s" plus the shape Id as at least four upper-case hex
                    // digits. For example, Id 26 gives "_x0000_s001A".
                    writer.WriteAttributeString("id", string.Format("_x0000_s{0}", shape.Id.ToString("X4")));
                }
                else
                {
                    writer.WriteAttributeString("id", id);
                    writer.WriteAttributeString("spid", string.Format("_x0000_s{0}", shape.Id.ToString("X4")));
                }
                // The type reference uses the numeric shape type and matches the id of a shapetype
                // definition written earlier for the same type.
                writer.WriteAttributeString("type", string.Format("#_x0000_t{0}", (int) shape.ShapeType));
                foreach (string key in attrVal.Keys)
                {
                    writer.WriteAttributeString(key, attrVal[key]);
                }
                // Each non-empty child list becomes one VML child element, whose attributes are
                // placed in the namespace selected by the prefix of each triple.
                foreach (string key in vmlVal.Keys)
                {
                    temp = vmlVal[key];
                    if (temp.Count > 0)
                    {
                        writer.WriteStartElement(key, _nsVml);
                        foreach (string[] val in temp)
                        {
                            switch (val[0])
                            {
                                case "r":
                                    writer.WriteAttributeString(val[0], val[1], _nsOfficeRelationships, val[2]);
                                    break;
                                case "o":
                                    writer.WriteAttributeString(val[0], val[1], _nsOffice, val[2]);
                                    break;
                                case "":
                                    writer.WriteAttributeString(val[1], val[2]);
                                    break;
                            }
                        }
                        writer.WriteEndElement();
                    }
                }

                // A filled FilledShape gets a separate fill child only if no fill child has been
                // registered already, for example for opacity. It also needs either a fill image
                // or a fill type other than Brush.
                if (drawing is FilledShape && ((FilledShape)drawing).IsFilled&& !vmlVal.ContainsKey("fill"))
                {
                    GcBitmap image = ((FilledShape)shape.DrawingShape).Fill.Image;
                    FillType type2 = ((FilledShape)shape.DrawingShape).Fill.FillType;
                    if ((image != null) || (type2 != FillType.Brush))
                    {
                        writer.WriteStartElement("fill", _nsVml);
                        if (image != null)
                        {
                            // The fill image is saved with an unknown format. Its relationship id
                            // is then taken from its position in the current part's relation list.
                            string str = SaveImage(image, ImageFormat.Unknown);
                            int picid = 1 + _relations[_domain].IndexOf(str);
                            writer.WriteAttributeString("r", "id", _nsOfficeRelationships, string.Format("rId{0}", picid));
                        }
                        if (type2 != FillType.Brush)
                        {
                            writer.WriteAttributeString("type", GetFillTypeText(type2));
                        }
                        writer.WriteEndElement();
                    }
                }

                // Any non-null content gets a VML textbox. A picture frame gets one only if its
                // content is non-empty.
                if (content != null)
                {
                    if (shape.ShapeType != ShapeType.PictureFrame || content.Count > 0)
                    {
                        writer.WriteStartElement("textbox", _nsVml);
                        // TopToBottom and BottomToTop flows set the matching vertical layout
                        // styles. Other flows get only the fit-to-text flag, or no style attribute
                        // at all.
                        switch (shape.TextFlow)
                        {
                            case RtfTextFlow.TopToBottom:
                                if (shape.IsFitShapeToText)
                                {
                                    writer.WriteAttributeString("style", "mso-fit-shape-to-text:t;layout-flow:vertical-ideographic");
                                }
                                else
                                {
                                    writer.WriteAttributeString("style", "layout-flow:vertical-ideographic");
                                }
                                break;
                            case RtfTextFlow.BottomToTop:
                                if (shape.IsFitShapeToText)
                                {
                                    writer.WriteAttributeString("style", "mso-fit-shape-to-text:t;layout-flow:vertical;mso-layout-flow-alt:bottom-to-top");
                                }
                                else
                                {
                                    writer.WriteAttributeString("style", "layout-flow:vertical;mso-layout-flow-alt:bottom-to-top");
                                }
                                break;
                            default:
                                if (shape.IsFitShapeToText)
                                {
                                    writer.WriteAttributeString("style", "mso-fit-shape-to-text:t");
                                }
                                break;
                        }
                        bool contentInCell = content is RtfParagraphContent;
                        TextBoxShape boxShape = shape.DrawingShape as TextBoxShape;
                        // Text box margins are divided by 635 and formatted by PointToText into
                        // the inset list. Shapes that are not text boxes get a zero inset.
                        if (boxShape != null)
                        {
                            writer.WriteAttributeString("inset", string.Format("{0},{1},{2},{3}",
                                PointToText(boxShape.TextMarginLeft / 635f),
                                PointToText(boxShape.TextMarginTop / 635f),
                                PointToText(boxShape.TextMarginRight / 635f),
                                PointToText(boxShape.TextMarginBottom / 635f)));
                        }
                        else
                        {
                            writer.WriteAttributeString("inset", string.Format("{0},{1},{2},{3}", 0, 0, 0, 0));
                        }
                        // The txbxContent element is written only for non-empty content. An empty
                        // textbox element can still be written with just its style and inset.
                        if (content.Count > 0)
                        {
                            writer.WriteStartElement("txbxContent", _nsMain);
                            WriteContent(writer, content, contentInCell);
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();
            }
        }
        #endregion
    }
}
