/*
 * Writes one RtfShape into an Open XML part through an XmlWriter, choosing the encoding by the
 * document's ShapesWord2007Compatible flag. With the flag off it writes a DrawingML wordprocessing
 * shape (wsp) carrying offset, size, preset or custom geometry, fill, outline, an optional text
 * box and body properties, then a separate pic element when the shape has a picture. With the flag
 * on it writes a legacy VML element whose attributes and child elements are first gathered in two
 * dictionaries and then written in one pass. The _shapeIdxs map, kept on the writer, counts shapes
 * per type across calls to number the DrawingML names. Images go through SaveImage before their
 * rId is looked up, and text goes to WriteContent.
 */
using System.Xml.Schema;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Xml;

namespace C1.ElbeLio
{
    internal partial class OpenXmlWriter
    {
        /// <summary>
        /// The first flag is honoured only in the VML branch, where a true value also writes the
        /// shared shapetype definition for text boxes and arcs. Text boxes with no content of their
        /// own and no ResultContent return before anything is written.
        /// </summary>
        private void WriteShape(System.Xml.XmlWriter writer, C1.ElbeLio.Objects.RtfShape shape, bool first)
        {
            // Starts as the FilledShape content, if any; the text box cases may replace it with
            // ResultContent. Both branches later use it to decide whether a text box body is
            // written.
            C1.ElbeLio.Objects.IRtfContent content = null;
            // Set only for text boxes in the DrawingML branch, where it picks wrap="square" over
            // "none".
            bool isWrapText = false;
            // True for arcs, ellipses and freeforms, which get round line joins instead of miter
            // joins.
            bool isSmooth = false;
            // Preset geometry name for prstGeom; left empty for shapes whose outline is written by
            // WritePath.
            string shapeName1 = string.Empty;
            // Display name such as "Oval 2", filled only when ShapesWord2007Compatible is false.
            string shapeName2 = string.Empty;
            C1.ElbeLio.Canvas.DrawingShape drawingShape = shape.DrawingShape;
            // Sequence number for this shape type, one more than the count already stored for the
            // type.
            int num = 1;
            C1.ElbeLio.Canvas.ShapeType key = shape.ShapeType;
            // Picture frames share the None counter, so freeforms and picture frames are numbered
            // in one series.
            if (key == C1.ElbeLio.Canvas.ShapeType.PictureFrame)
                key = C1.ElbeLio.Canvas.ShapeType.None;
            // Trace: the first Ellipse finds no key, stores 1 and keeps num at 1; the next Ellipse
            // reads 1 and gets num 2, which the write-back below stores.
            if (this._shapeIdxs.ContainsKey(key))
            {
                num = 1 + this._shapeIdxs[key];
            }
            else
            {
                int num1 = 1;
                this._shapeIdxs.Add(key, num1);
            }
            // Only filled shapes carry content at this point, so content stays null for every
            // other drawing shape.
            if (drawingShape is C1.ElbeLio.Canvas.FilledShape)
                content = ((C1.ElbeLio.Canvas.FilledShape)drawingShape).Content;
            switch (shape.ShapeType)
            {
                case C1.ElbeLio.Canvas.ShapeType.Arc:
                case C1.ElbeLio.Canvas.ShapeType.BlockArc:
                    if (!this._document.ShapesWord2007Compatible)
                        shapeName2 = string.Format("Arc {0}", (object)num);
                    isSmooth = true;
                    break;
                case C1.ElbeLio.Canvas.ShapeType.Line:
                    if (!this._document.ShapesWord2007Compatible)
                        shapeName2 = string.Format("Line {0}", (object)num);
                    shapeName1 = "line";
                    break;
                case C1.ElbeLio.Canvas.ShapeType.IsocelesTriangle:
                    shapeName1 = "triangle";
                    break;
                case C1.ElbeLio.Canvas.ShapeType.RightTriangle:
                    if (!this._document.ShapesWord2007Compatible)
                        shapeName2 = string.Format("Triangle {0}", (object)num);
                    shapeName1 = "rtTriangle";
                    break;
                case C1.ElbeLio.Canvas.ShapeType.Rectangle:
                case C1.ElbeLio.Canvas.ShapeType.RoundRectangle:
                    if (!this._document.ShapesWord2007Compatible)
                        shapeName2 = string.Format("Rectangle {0}", (object)num);
                    shapeName1 = "rect";
                    break;
                case C1.ElbeLio.Canvas.ShapeType.Ellipse:
                    if (!this._document.ShapesWord2007Compatible)
                        shapeName2 = string.Format("Oval {0}", (object)num);
                    shapeName1 = "ellipse";
                    isSmooth = true;
                    break;
                case C1.ElbeLio.Canvas.ShapeType.TextBox:
                    // A text box with no own content falls back to ResultContent; if that is also
                    // null the shape is skipped.
                    if (content == null || content.Count == 0)
                    {
                        content = shape.ResultContent;
                        if (content == null)
                            return;
                    }
                    if (!this._document.ShapesWord2007Compatible)
                        shapeName2 = string.Format("Text Box {0}", (object)num);
                    // Only the first paragraph counts: wrapping is on when the shape wraps or that
                    // paragraph has WordWrap set.
                    foreach (object obj in content)
                    {
                        if (obj is C1.ElbeLio.Objects.RtfParagraph)
                        {
                            isWrapText = shape.IsWrapText || ((C1.ElbeLio.Objects.RtfParagraph)obj).WordWrap;
                            break;
                        }
                    }
                    shapeName1 = "rect";
                    break;
                // The None and PictureFrame cases set no preset name, so their geometry is written
                // by WritePath.
                case C1.ElbeLio.Canvas.ShapeType.None:
                case C1.ElbeLio.Canvas.ShapeType.PictureFrame:
                    if (!this._document.ShapesWord2007Compatible)
                        shapeName2 = string.Format("Freeform {0}", (object)num);
                    isSmooth = true;
                    break;
            }
            // Stores the number just used, so the next shape of the same type gets num + 1.
            this._shapeIdxs[key] = num;
            if (!this._document.ShapesWord2007Compatible)
            {
                // Rotation is scaled by this factor and written as the xfrm rot attribute only
                // when the result is not zero.
                int num2 = (int)(18.31055 * (double)shape.Rotation);
                // The offset below is taken relative to the GroupLeft/GroupTop of the nearest
                // enclosing RtfDrawingCanvas, so the shape is expected to sit inside one.
                C1.ElbeLio.Objects.RtfDrawingCanvas nearOwner = (C1.ElbeLio.Objects.RtfDrawingCanvas)shape.GetNearOwner(typeof(C1.ElbeLio.Objects.RtfDrawingCanvas));
                writer.WriteStartElement("wsp", this._nsShape2010);
                writer.WriteStartElement("cNvPr", this._nsShape2010);
                System.Xml.XmlWriter xmlWriter1 = writer;
                int num3 = shape.Id;
                string str1 = num3.ToString();
                xmlWriter1.WriteAttributeString("id", str1);
                writer.WriteAttributeString("name", shapeName2);
                writer.WriteEndElement();
                writer.WriteStartElement("cNvSpPr", this._nsShape2010);
                // Marks the shape as a text box whenever content was found, even if it is empty.
                if (content != null)
                    writer.WriteAttributeString("txBox", "1");
                writer.WriteStartElement("spLocks", this._nsMainDrawing);
                writer.WriteAttributeString("noChangeArrowheads", "1");
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteStartElement("spPr", this._nsShape2010);
                writer.WriteAttributeString("bwMode", "auto");
                writer.WriteStartElement("xfrm", this._nsMainDrawing);
                if (num2 != 0)
                    writer.WriteAttributeString("rot", num2.ToString());
                bool isFlipHorizontal = shape.IsFlipHorizontal;
                bool isFlipVertical = shape.IsFlipVertical;
                // A line whose start point lies right of or below the shape's Left/Top was drawn
                // backwards, so it is flipped on that axis in addition to any explicit flip.
                if (drawingShape is C1.ElbeLio.Canvas.LineShape)
                {
                    Point startPoint = ((C1.ElbeLio.Canvas.LineShape)drawingShape).StartPoint;
                    if ((double)startPoint.X > (double)shape.Left)
                        isFlipHorizontal = true;
                    if ((double)startPoint.Y > (double)shape.Top)
                        isFlipVertical = true;
                }
                if (isFlipHorizontal)
                    writer.WriteAttributeString("flipH", "1");
                if (isFlipVertical)
                    writer.WriteAttributeString("flipV", "1");
                writer.WriteStartElement("off", this._nsMainDrawing);
                // Offset and extent are both scaled by 635 before PointToTwips formats them.
                writer.WriteAttributeString("x", this.PointToTwips(635f * (shape.Left - nearOwner.GroupLeft)));
                writer.WriteAttributeString("y", this.PointToTwips(635f * (shape.Top - nearOwner.GroupTop)));
                writer.WriteEndElement();
                writer.WriteStartElement("ext", this._nsMainDrawing);
                writer.WriteAttributeString("cx", this.PointToTwips(635f * shape.Width));
                writer.WriteAttributeString("cy", this.PointToTwips(635f * shape.Height));
                writer.WriteEndElement();
                writer.WriteEndElement();
                // A preset name gives a prstGeom element; otherwise WritePath writes the shape's
                // own geometry.
                if (!string.IsNullOrEmpty(shapeName1))
                {
                    writer.WriteStartElement("prstGeom", this._nsMainDrawing);
                    writer.WriteAttributeString("prst", shapeName1);
                    writer.WriteStartElement("avLst", this._nsMainDrawing);
                    // Only the isosceles triangle gets an adjustment guide, fixing adj at 50000.
                    if (shape.ShapeType == C1.ElbeLio.Canvas.ShapeType.IsocelesTriangle)
                    {
                        writer.WriteStartElement("gd", this._nsMainDrawing);
                        writer.WriteAttributeString("name", "adj");
                        writer.WriteAttributeString("fmla", "val 50000");
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                else
                    this.WritePath(writer, shape);
                // A filled shape gets a solid fill in the FillColor; any other shape gets noFill.
                if (shape.IsFilled)
                {
                    writer.WriteStartElement("solidFill", this._nsMainDrawing);
                    writer.WriteStartElement("srgbClr", this._nsMainDrawing);
                    writer.WriteAttributeString("val", ElbeLioDocument.GetColorText(shape.FillColor));
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                else
                {
                    writer.WriteStartElement("noFill", this._nsMainDrawing);
                    writer.WriteEndElement();
                }
                // No ln element is written for shapes without an outline or with a transparent
                // line color, so the consumer's default applies.
                if (shape.IsLine && !C1.ElbeLio.Objects.RtfColor.IsTransparent(shape.LineColor))
                {
                    writer.WriteStartElement("ln", this._nsMainDrawing);
                    System.Xml.XmlWriter xmlWriter2 = writer;
                    int num4 = shape.LineWidth;
                    string str2 = num4.ToString();
                    xmlWriter2.WriteAttributeString("w", str2);
                    // The compound type is written only for styles other than Single, using
                    // GetShapeLineText.
                    if (drawingShape.LineStyle != C1.ElbeLio.Canvas.ShapeLineStyle.Single)
                        writer.WriteAttributeString("cmpd", this.GetShapeLineText(drawingShape.LineStyle));
                    if (!C1.ElbeLio.Objects.RtfColor.IsTransparent(shape.LineColor))
                    {
                        writer.WriteStartElement("solidFill", this._nsMainDrawing);
                        writer.WriteStartElement("srgbClr", this._nsMainDrawing);
                        writer.WriteAttributeString("val", ElbeLioDocument.GetColorText(shape.LineColor));
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                    // A dash preset is added only when the dashed style is not Solid.
                    if (drawingShape != null && drawingShape.DashedLineStyle != C1.ElbeLio.Canvas.ShapeDashedLineStyle.Solid)
                    {
                        writer.WriteStartElement("prstDash", this._nsMainDrawing);
                        writer.WriteAttributeString("val", this.GetShapeDashedLineText(drawingShape.DashedLineStyle));
                        writer.WriteEndElement();
                    }
                    // Smooth shapes get round joins; the rest get miter joins with a limit of
                    // 800000.
                    if (isSmooth)
                    {
                        writer.WriteStartElement("round", this._nsMainDrawing);
                        writer.WriteEndElement();
                    }
                    else
                    {
                        writer.WriteStartElement("miter", this._nsMainDrawing);
                        writer.WriteAttributeString("lim", "800000");
                        writer.WriteEndElement();
                    }
                    writer.WriteStartElement("headEnd", this._nsMainDrawing);
                    writer.WriteEndElement();
                    writer.WriteStartElement("tailEnd", this._nsMainDrawing);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                // Closes spPr; the text box body and body properties come after it inside the same
                // wsp.
                writer.WriteEndElement();
                // Empty content writes no txbx, though txBox="1" was still set above.
                if (content != null && content.Count > 0)
                {
                    writer.WriteStartElement("txbx", this._nsShape2010);
                    writer.WriteStartElement("txbxContent", this._nsMain);
                    // Tells WriteContent whether the content is paragraph content.
                    bool isParagraph = (object)content is C1.ElbeLio.Objects.RtfParagraphContent;
                    this.WriteContent(writer, content, isParagraph);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                writer.WriteStartElement("bodyPr", this._nsShape2010);
                // Lines get an empty bodyPr; other shapes get text flow, wrap, insets and autofit.
                if (shape.ShapeType != C1.ElbeLio.Canvas.ShapeType.Line)
                {
                    writer.WriteAttributeString("rot", "0");
                    // LeftToRight maps to horz, TopToBottom to eaVert, and any other flow to
                    // vert270.
                    writer.WriteAttributeString("vert", shape.TextFlow == RtfTextFlow.LeftToRight ? "horz" : (shape.TextFlow == RtfTextFlow.TopToBottom ? "eaVert" : "vert270"));
                    writer.WriteAttributeString("wrap", isWrapText ? "square" : "none");
                    writer.WriteAttributeString("lIns", this.PointToTwips(shape.TextLeft));
                    writer.WriteAttributeString("tIns", this.PointToTwips(shape.TextTop));
                    writer.WriteAttributeString("rIns", this.PointToTwips(shape.TextRight));
                    writer.WriteAttributeString("bIns", this.PointToTwips(shape.TextBottom));
                    writer.WriteAttributeString("anchor", "t");
                    writer.WriteAttributeString("anchorCtr", "0");
                    writer.WriteAttributeString("upright", "1");
                    // Fit-to-text shapes get spAutoFit; the rest get noAutofit.
                    writer.WriteStartElement(shape.IsFitShapeToText ? "spAutoFit" : "noAutofit", this._nsShape2010);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                // Closes the wsp element; a picture, if present, is written after it as a separate
                // pic element.
                writer.WriteEndElement();
                if (shape.Picture == null)
                    return;
                // SaveImage has to run before the lookup so the image path is present in the
                // relation list.
                string str3 = this.SaveImage(shape.Picture.Image, shape.Picture.ImageFormat);
                // The rId number is one more than the path's index; index 2 gives rId3, id 3 and
                // "Picture 3".
                int num5 = 1 + this._relations[this._domain].IndexOf(str3);
                float num6 = shape.Width;
                float num7 = shape.Height;
                writer.WriteStartElement("pic", "pic", this._nsPic);
                // Declares the pic prefix on the element itself so the nested pic elements bind to
                // it.
                writer.WriteAttributeString("xmlns", "pic", (string)null, this._nsPic);
                writer.WriteStartElement("nvPicPr", this._nsPic);
                writer.WriteStartElement("cNvPr", this._nsPic);
                writer.WriteAttributeString("id", num5.ToString() ?? "");
                writer.WriteAttributeString("name", string.Format("Picture {0}", (object)num5));
                writer.WriteEndElement();
                writer.WriteStartElement("cNvPicPr", this._nsPic);
                writer.WriteStartElement("picLocks", this._nsMainDrawing);
                writer.WriteAttributeString("noChangeAspect", "1");
                writer.WriteAttributeString("noChangeArrowheads", "1");
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteStartElement("blipFill", this._nsPic);
                writer.WriteStartElement("blip", this._nsMainDrawing);
                writer.WriteAttributeString("r", "embed", this._nsOfficeRelationships, string.Format("rId{0}", (object)num5));
                writer.WriteStartElement("extLst", this._nsMainDrawing);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteStartElement("srcRect", this._nsMainDrawing);
                // Horizontal clips are scaled by 6.5 and vertical clips by 8.25 before
                // PointToTwips formats them.
                double num8 = 6.5;
                double num9 = 8.25;
                // Each non-zero clip writes a srcRect edge and shrinks the displayed size; Width
                // 100 with ClipLeft 10 and ClipRight 5 leaves num6 at 85.
                if ((double)shape.Picture.ClipLeft != 0.0)
                {
                    writer.WriteAttributeString("l", this.PointToTwips((float)num8 * shape.Picture.ClipLeft));
                    num6 -= shape.Picture.ClipLeft;
                }
                if ((double)shape.Picture.ClipRight != 0.0)
                {
                    writer.WriteAttributeString("r", this.PointToTwips((float)num8 * shape.Picture.ClipRight));
                    num6 -= shape.Picture.ClipRight;
                }
                if ((double)shape.Picture.ClipTop != 0.0)
                {
                    writer.WriteAttributeString("t", this.PointToTwips((float)num9 * shape.Picture.ClipTop));
                    num7 -= shape.Picture.ClipTop;
                }
                if ((double)shape.Picture.ClipBottom != 0.0)
                {
                    writer.WriteAttributeString("b", this.PointToTwips((float)num9 * shape.Picture.ClipBottom));
                    num7 -= shape.Picture.ClipBottom;
                }
                writer.WriteEndElement();
                writer.WriteStartElement("stretch", this._nsMainDrawing);
                writer.WriteStartElement("fillRect", this._nsMainDrawing);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteStartElement("spPr", this._nsPic);
                writer.WriteAttributeString("bwMode", "auto");
                writer.WriteStartElement("xfrm", this._nsMainDrawing);
                // The picture's rotation comes from the drawing shape, scaled by 60000, and is
                // written only when non-zero.
                if ((double)drawingShape.Rotation != 0.0)
                    writer.WriteAttributeString("rot", (60000f * drawingShape.Rotation).ToString());
                writer.WriteStartElement("off", this._nsMainDrawing);
                // Unlike the wsp offset, the picture offset uses the shape's absolute Left and
                // Top.
                writer.WriteAttributeString("x", this.PointToTwips(635f * shape.Left));
                writer.WriteAttributeString("y", this.PointToTwips(635f * shape.Top));
                writer.WriteEndElement();
                writer.WriteStartElement("ext", this._nsMainDrawing);
                // The extent uses the width and height left after the clips were subtracted.
                writer.WriteAttributeString("cx", this.PointToTwips(635f * num6));
                writer.WriteAttributeString("cy", this.PointToTwips(635f * num7));
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteStartElement("prstGeom", this._nsMainDrawing);
                writer.WriteAttributeString("prst", "rect");
                writer.WriteStartElement("avLst", this._nsMainDrawing);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteStartElement("noFill", this._nsMainDrawing);
                writer.WriteEndElement();
                writer.WriteStartElement("ln", this._nsMainDrawing);
                writer.WriteStartElement("noFill", this._nsMainDrawing);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteStartElement("extLst", this._nsMainDrawing);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            else
            {
                // The shapetype definition is written only on the first call for text boxes and
                // arcs; its id, "_x0000_t" plus the numeric shape type, is what the type attribute
                // further down points to.
                if (first && (shape.ShapeType == C1.ElbeLio.Canvas.ShapeType.TextBox || shape.ShapeType == C1.ElbeLio.Canvas.ShapeType.Arc))
                {
                    writer.WriteStartElement("shapetype", this._nsVml);
                    writer.WriteAttributeString("id", string.Format("_x0000_t{0}", (object)(int)shape.ShapeType));
                    // The shapetype uses a 21600 by 21600 coordinate space, which the path and
                    // formula strings below also use.
                    writer.WriteAttributeString("coordsize", string.Format("{0},{1}", (object)21600, (object)21600));
                    System.Xml.XmlWriter xmlWriter = writer;
                    string str1 = "o";
                    string str2 = "spt";
                    string nsOffice = this._nsOffice;
                    int shapeTypeNumber = (int)shape.ShapeType;
                    string str3 = shapeTypeNumber.ToString();
                    xmlWriter.WriteAttributeString(str1, str2, nsOffice, str3);
                    if (shape.ShapeType == C1.ElbeLio.Canvas.ShapeType.TextBox)
                    {
                        writer.WriteAttributeString("o", "preferrelative", this._nsOffice, "t");
                        // Traces the rectangle path around the 21600 square.
                        writer.WriteAttributeString("path", string.Format("m,l,{0}r{0},l{0},xe", (object)21600));
                        if (!shape.IsFilled)
                            writer.WriteAttributeString("filled", "f");
                        writer.WriteStartElement("stroke", this._nsVml);
                        writer.WriteAttributeString("joinstyle", "miter");
                        writer.WriteEndElement();
                    }
                    else if (shape.ShapeType == C1.ElbeLio.Canvas.ShapeType.Arc)
                    {
                        // Default adjustment values that the formulas below read as #2, #3 and #4.
                        writer.WriteAttributeString("adj", string.Format("{0},,,{1},{1}", (object)-5898240, (object)21600));
                        writer.WriteAttributeString("path", string.Format("wr-{0},,{0},{1},,,{0},{0}nfewr-{0},,{0},{1},,,{0},{0}l,{0}nsxe", (object)21600, (object)43200));
                        if (!shape.IsFilled)
                            writer.WriteAttributeString("filled", "f");
                        // The three formulas become @0, @1 and @2, in that order, for the handle
                        // positions and polar centres further down.
                        writer.WriteStartElement("formulas", this._nsVml);
                        writer.WriteStartElement("f", this._nsVml);
                        writer.WriteAttributeString("eqn", "val #2");
                        writer.WriteEndElement();
                        writer.WriteStartElement("f", this._nsVml);
                        writer.WriteAttributeString("eqn", "val #3");
                        writer.WriteEndElement();
                        writer.WriteStartElement("f", this._nsVml);
                        writer.WriteAttributeString("eqn", "val #4");
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                        writer.WriteStartElement("path", this._nsVml);
                        writer.WriteAttributeString("arrowok", "t");
                        writer.WriteAttributeString("o", "extrusionok", this._nsOffice, "t");
                        writer.WriteAttributeString("gradientshapeok", "t");
                        writer.WriteAttributeString("o", "connecttype", this._nsOffice, "custom");
                        writer.WriteAttributeString("o", "connectlocs", this._nsOffice, string.Format("0,0;{0},{0};0,{0}", (object)21600));
                        writer.WriteEndElement();
                        // Two handles move the arc's end angles, each around the centre given by
                        // @0,@1.
                        writer.WriteStartElement("handles", this._nsVml);
                        writer.WriteStartElement("h", this._nsVml);
                        writer.WriteAttributeString("position", "@2,#0");
                        writer.WriteAttributeString("polar", "@0,@1");
                        writer.WriteEndElement();
                        writer.WriteStartElement("h", this._nsVml);
                        writer.WriteAttributeString("position", "@2,#1");
                        writer.WriteAttributeString("polar", "@0,@1");
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                // Position and size are rounded to twentieths of the shape's units; Left 12.34
                // becomes 247.
                int num10 = (int)Math.Round((double)shape.Left * 20.0);
                int num11 = (int)Math.Round((double)shape.Top * 20.0);
                // Width gets 5 added after rounding; Width 100 gives 2005.
                int num14 = 5 + (int)Math.Round((double)shape.Width * 20.0);
                int num15 = (int)Math.Round((double)shape.Height * 20.0);
                string str4 = "shape";
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                Dictionary<string, List<string[]>> dictionary2 = new Dictionary<string, List<string[]>>();
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendFormat("position:{0}", (object)"absolute");
                // Left and top are left out of the style when they round to zero.
                if (num10 != 0)
                    stringBuilder.AppendFormat(";left:{0}", (object)num10);
                if (num11 != 0)
                    stringBuilder.AppendFormat(";top:{0}", (object)num11);
                stringBuilder.AppendFormat(";width:{0}", (object)num14);
                stringBuilder.AppendFormat(";height:{0}", (object)num15);
                // Rotation is divided by the constant and then turned from radians into degrees
                // with 180/π; a rotation equal to the constant gives about 57 degrees.
                if ((int)Math.Round((double)shape.Rotation) != 0)
                {
                    float num16 = (float)((double)shape.Rotation / 187746.796875 * 180.0 / 3.1415926535897931);
                    stringBuilder.AppendFormat(";rotation:{0}", (object)(int)Math.Round((double)num16));
                }
                // Both flips together give "flip:x y"; a single flip gives x or y.
                if (shape.IsFlipHorizontal && shape.IsFlipVertical)
                    stringBuilder.Append(";flip:x y");
                else if (shape.IsFlipHorizontal)
                    stringBuilder.Append(";flip:x");
                else if (shape.IsFlipVertical)
                    stringBuilder.Append(";flip:y");
                // Hidden shapes get visibility:hidden; visible shapes add nothing.
                if (shape.IsHidden)
                    stringBuilder.AppendFormat(";visibility:{0}", shape.IsHidden ? (object)"hidden" : (object)"visible");
                // Picks the VML element name, "shape" by default, and fills the attribute and
                // child maps per type.
                switch (shape.ShapeType)
                {
                    case C1.ElbeLio.Canvas.ShapeType.None:
                        dictionary.Add("style", stringBuilder.ToString());
                        // The coordinate space is one less than the style size; Width 100 and
                        // Height 50 give "2004,999".
                        dictionary.Add("coordsize", string.Format("{0},{1}", (object)(num14 - 1), (object)(num15 - 1)));
                        StringBuilder stringBuilder1 = new StringBuilder();
                        int[,] verticies = shape.Verticies;
                        int[] segmentInfo = shape.SegmentInfo;
                        // Builds the VML path by walking segmentInfo while index1 moves through
                        // the vertex rows; each code either sets a pending command, sets how many
                        // vertices to emit, or closes the path.
                        if (verticies != null && segmentInfo != null)
                        {
                            int index1 = 0;
                            string str5 = string.Empty;
                            string str6 = string.Empty;
                            for (int index2 = 0; index2 < segmentInfo.Length; ++index2)
                            {
                                int num17 = 0;
                                // Preloads the vertex under the cursor, or 0,0 once the cursor has
                                // passed the last row.
                                int num18 = index1 < verticies.GetLength(0) ? verticies[index1, 0] : 0;
                                int num19 = index1 < verticies.GetLength(0) ? verticies[index1, 1] : 0;
                                switch (segmentInfo[index2])
                                {
                                    // 16384 queues "m" and emits one vertex.
                                    case 16384:
                                        str5 = "m";
                                        num17 = 1;
                                        break;
                                    // 24577 drops a trailing comma and appends the close mark 'x'.
                                    case 24577:
                                        if (stringBuilder1.Length > 0 && stringBuilder1[stringBuilder1.Length - 1] == ',')
                                            stringBuilder1.Remove(stringBuilder1.Length - 1, 1);
                                        stringBuilder1.Append('x');
                                        break;
                                    // 32768 drops a trailing comma after a line or curve command
                                    // and appends the end mark 'e'.
                                    case 32768:
                                        if (str5.Equals("l") || str5.Equals("c"))
                                        {
                                            if (stringBuilder1[stringBuilder1.Length - 1] == ',')
                                                --stringBuilder1.Length;
                                        }
                                        stringBuilder1.Append('e');
                                        break;
                                    // 44032 queues "l" and 44288 queues "c"; each emits a vertex
                                    // only when the cursor is on the last row, otherwise a later
                                    // count code supplies the points.
                                    case 44032:
                                        num17 = index1 == verticies.GetLength(0) - 1 ? 1 : 0;
                                        str5 = "l";
                                        break;
                                    case 44288:
                                        num17 = index1 == verticies.GetLength(0) - 1 ? 1 : 0;
                                        str5 = "c";
                                        break;
                                    // Codes 1 and 8193 emit one and three vertices; other codes
                                    // below 8192 emit their own value as the count, and anything
                                    // else emits nothing.
                                    case 1:
                                        num17 = segmentInfo[index2];
                                        break;
                                    case 8193:
                                        num17 = 3;
                                        break;
                                    case 0:
                                        break;
                                    default:
                                        if (segmentInfo[index2] < 8192)
                                        {
                                            num17 = segmentInfo[index2];
                                            break;
                                        }
                                        break;
                                }
                                // Each vertex after the first reloads from the cursor and is
                                // separated by a comma.
                                for (int index3 = 0; index3 < num17; ++index3)
                                {
                                    if (index3 > 0 && index1 < verticies.GetLength(0))
                                    {
                                        num18 = verticies[index1, 0];
                                        num19 = verticies[index1, 1];
                                        stringBuilder1.Append(',');
                                    }
                                    // A queued command is written once; repeating the previous
                                    // command writes a comma instead, and then the queue is
                                    // cleared.
                                    if (str5.Length > 0)
                                    {
                                        if (str5.Equals(str6))
                                            stringBuilder1.Append(',');
                                        else
                                            stringBuilder1.Append(str5);
                                        str6 = str5;
                                        str5 = string.Empty;
                                    }
                                    // Zero coordinates are left empty. Trace: vertices
                                    // (0,0),(100,0),(100,50) with codes 16384, 44032, 2, 24577,
                                    // 32768 give "m,l100,,100,50xe".
                                    if (num18 != 0)
                                        stringBuilder1.Append(num18);
                                    stringBuilder1.Append(',');
                                    if (num19 != 0)
                                        stringBuilder1.Append(num19);
                                    ++index1;
                                }
                            }
                        }
                        // A freeform without an outline gets stroked="f" here; the stroke logic
                        // below checks for this key before adding it again.
                        dictionary.Add("path", stringBuilder1.ToString());
                        if (!shape.IsLine)
                        {
                            dictionary.Add("stroked", "f");
                        }
                        // An empty list, so no path child is written because the output loop skips
                        // empty lists.
                        List<string[]> stringArrayList6 = new List<string[]>();
                        dictionary2.Add("path", stringArrayList6);
                        break;
                    case C1.ElbeLio.Canvas.ShapeType.Line:
                        str4 = "line";
                        // Lines use their start and end points for from/to, and a style with only
                        // absolute positioning.
                        Point startPoint = shape.DrawingShape.StartPoint;
                        Point endPoint = shape.DrawingShape.EndPoint;
                        dictionary.Add("style", string.Format("position:{0}", (object)"absolute"));
                        dictionary.Add("from", string.Format("{0},{1}", (object)startPoint.X, (object)startPoint.Y));
                        dictionary.Add("to", string.Format("{0},{1}", (object)endPoint.X, (object)endPoint.Y));
                        break;
                    case C1.ElbeLio.Canvas.ShapeType.Rectangle:
                        str4 = "rect";
                        dictionary.Add("style", stringBuilder.ToString());
                        List<string[]> stringArrayList1 = new List<string[]>();
                        dictionary2.Add("path", stringArrayList1);
                        break;
                    case C1.ElbeLio.Canvas.ShapeType.Ellipse:
                        str4 = "oval";
                        dictionary.Add("style", stringBuilder.ToString());
                        List<string[]> stringArrayList2 = new List<string[]>();
                        dictionary2.Add("path", stringArrayList2);
                        break;
                    case C1.ElbeLio.Canvas.ShapeType.PictureFrame:
                        dictionary.Add("style", stringBuilder.ToString());
                        // Cleared so the element id uses the "_x0000_s" form.
                        shapeName2 = string.Empty;
                        if (shape.Picture != null && shape.Picture.Image != null)
                        {
                            string relativePath = this.SaveImage(shape.Picture.Image, shape.Picture.ImageFormat);
                            // Backslashes become forward slashes before the path is looked up in
                            // the relation list; index plus one gives the rId.
                            string str5 = relativePath.Replace('\\', '/');
                            int num17 = 1 + this._relations[this._domain].IndexOf(str5);
                            List<string[]> stringArrayList3 = new List<string[]>();
                            stringArrayList3.Add(new string[3]
                            {
                                "r",
                                "id",
                                string.Format("rId{0}", (object)num17)
                            });
                            stringArrayList3.Add(new string[3]
                            {
                                "o",
                                "title",
                                shape.Picture.Title
                            });
                            dictionary2.Add("imagedata", stringArrayList3);
                        }
                        else
                        {
                            // A frame without an image gets a fill child with detectmouseclick
                            // instead of imagedata.
                            List<string[]> stringArrayList3 = new List<string[]>();
                            stringArrayList3.Add(new string[3]
                            {
                                "o",
                                "detectmouseclick",
                                "t"
                            });
                            dictionary2.Add("fill", stringArrayList3);
                        }
                        List<string[]> stringArrayList4 = new List<string[]>();
                        // extrusionok is added only when the frame has no picture;
                        // connecttype="none" is always added.
                        if (shape.Picture == null)
                            stringArrayList4.Add(new string[3]
                            {
                                "o",
                                "extrusionok",
                                "t"
                            });
                        stringArrayList4.Add(new string[3]
                        {
                            "o",
                            "connecttype",
                            "none"
                        });
                        dictionary2.Add("path", stringArrayList4);
                        break;
                    case C1.ElbeLio.Canvas.ShapeType.TextBox:
                        // Without wrapping, a fit-to-text box uses mso-wrap-style none and any
                        // other box uses tight.
                        if (!shape.IsWrapText)
                        {
                            if (shape.IsFitShapeToText)
                                stringBuilder.AppendFormat(";mso-wrap-style:{0}", (object)"none");
                            else
                                stringBuilder.AppendFormat(";mso-wrap-style:{0}", (object)"tight");
                        }
                        dictionary.Add("style", stringBuilder.ToString());
                        // Casts the drawing shape to TextBoxShape, so text box shapes are expected
                        // to carry one; empty content falls back to ResultContent.
                        content = ((C1.ElbeLio.Canvas.TextBoxShape)drawingShape).Content;
                        if (content == null || content.Count == 0)
                        {
                            content = shape.ResultContent;
                            break;
                        }
                        break;
                    default:
                        dictionary.Add("style", stringBuilder.ToString());
                        break;
                }
                if (shape.ShapeType != C1.ElbeLio.Canvas.ShapeType.PictureFrame)
                {
                    // Unfilled shapes, or filled shapes with a transparent color, start as
                    // filled="f" unless they carry a fill image. The next block may then switch
                    // this to "t".
                    if (drawingShape is C1.ElbeLio.Canvas.FilledShape && (!shape.IsFilled || C1.ElbeLio.Objects.RtfColor.IsTransparent(shape.FillColor)))
                    {
                        C1.ElbeLio.Canvas.FilledShape filledShape = (C1.ElbeLio.Canvas.FilledShape)shape.DrawingShape;
                        if (filledShape.Fill == null || filledShape.Fill.Image == null)
                            dictionary.Add("filled", "f");
                    }
                    // White and transparent fills get no fillcolor; another fill color forces
                    // filled="t", overwriting the "f" set above instead of adding a second key.
                    if (shape.IsFilled && !C1.ElbeLio.Objects.RtfColor.IsWhite(shape.FillColor) && !C1.ElbeLio.Objects.RtfColor.IsTransparent(shape.FillColor))
                    {
                        if (dictionary.ContainsKey("filled"))
                            dictionary["filled"] = "t";
                        else
                            dictionary.Add("filled", "t");
                        dictionary.Add("fillcolor", ElbeLioDocument.GetColorName(shape.FillColor));
                    }
                    // A stroke is written for a non-transparent line color when the line is on
                    // with width 0, or when the width is positive; anything else ends up with
                    // stroked="f".
                    if (!C1.ElbeLio.Objects.RtfColor.IsTransparent(shape.LineColor) && (shape.IsLine && (int)shape.LineWidth == 0 || (int)shape.LineWidth > 0))
                    {
                        // The ContainsKey check keeps a freeform's earlier stroked="f" from being
                        // added twice.
                        if (!shape.IsLine && !C1.ElbeLio.Objects.RtfColor.IsBlack(shape.LineColor) && !dictionary.ContainsKey("stroked"))
                            dictionary.Add("stroked", "f");
                        if (!C1.ElbeLio.Objects.RtfColor.IsBlack(shape.LineColor))
                            dictionary.Add("strokecolor", ElbeLioDocument.GetColorName(shape.LineColor));
                        // Width 0 is written as "0", 9525 is left out, and other widths are
                        // divided by 12700 with a pt suffix, so 25400 gives 2pt.
                        if (shape.LineWidth == 0)
                            dictionary.Add("strokeweight", "0");
                        else if (shape.LineWidth != (short)9525)
                            dictionary.Add("strokeweight", string.Format("{0}pt", (object)this.GetFloatText((float)shape.LineWidth / 12700f)));
                        // A dashstyle child is written only when GetShapeLineDashed returns text
                        // for the shape's dashing.
                        string shapeLineDashed = this.GetShapeLineDashed((C1.ElbeLio.Canvas.ShapeDashedLineStyle)shape.LineDashing);
                        if (!string.IsNullOrEmpty(shapeLineDashed))
                        {
                            List<string[]> stringArrayList3 = new List<string[]>();
                            stringArrayList3.Add(new string[3]
                            {
                                "",
                                "dashstyle",
                                shapeLineDashed
                            });
                            dictionary2.Add("stroke", stringArrayList3);
                        }
                    }
                    else if (!dictionary.ContainsKey("stroked"))
                        dictionary.Add("stroked", "f");
                    // FillOpacity is in units of 65536, which is skipped; 32768 writes an opacity
                    // of 0.5. This is the only place besides the picture-frame case that adds a
                    // fill child, and those two never meet.
                    if (shape.IsFilled && (int)shape.FillOpacity != 65536)
                    {
                        List<string[]> stringArrayList3 = new List<string[]>();
                        float floatValue = (float)shape.FillOpacity / 65536f;
                        stringArrayList3.Add(new string[3]
                        {
                            "",
                            "opacity",
                            this.GetFloatText(floatValue)
                        });
                        dictionary2.Add("fill", stringArrayList3);
                    }
                }
                writer.WriteStartElement(str4, this._nsVml);
                // Without a name, the id is "_x0000_s" plus the shape Id as four upper-case hex
                // digits; Id 1025 gives "_x0000_s0401".
                if (string.IsNullOrEmpty(shapeName2))
                {
                    System.Xml.XmlWriter xmlWriter = writer;
                    string str5 = "id";
                    string str6 = "_x0000_s{0}";
                    int num17 = shape.Id;
                    string str7 = num17.ToString("X4");
                    xmlWriter.WriteAttributeString(str5, string.Format(str6, (object)str7));
                }
                else
                {
                    writer.WriteAttributeString("id", shapeName2);
                    System.Xml.XmlWriter xmlWriter = writer;
                    string str5 = "spid";
                    string str6 = "_x0000_s{0}";
                    int num17 = shape.Id;
                    string str7 = num17.ToString("X4");
                    xmlWriter.WriteAttributeString(str5, string.Format(str6, (object)str7));
                }
                // Points to the shapetype whose id is built from the same numeric shape type.
                writer.WriteAttributeString("type", string.Format("#_x0000_t{0}", (object)(int)shape.ShapeType));
                foreach (string attributeName in dictionary.Keys)
                    writer.WriteAttributeString(attributeName, dictionary[attributeName]);
                // Each non-empty list becomes one child element; the entry's first item picks the
                // attribute namespace: "r" for relationships, "o" for office, empty for none. Any
                // other prefix is dropped.
                foreach (string elementName in dictionary2.Keys)
                {
                    List<string[]> stringArrayList1 = dictionary2[elementName];
                    if (stringArrayList1.Count > 0)
                    {
                        writer.WriteStartElement(elementName, this._nsVml);
                        foreach (string[] strArray in stringArrayList1)
                        {
                            switch (strArray[0])
                            {
                                case "r":
                                    writer.WriteAttributeString(strArray[0], strArray[1], this._nsOfficeRelationships, strArray[2]);
                                    continue;
                                case "o":
                                    writer.WriteAttributeString(strArray[0], strArray[1], this._nsOffice, strArray[2]);
                                    continue;
                                case "":
                                    writer.WriteAttributeString(strArray[1], strArray[2]);
                                    continue;
                                default:
                                    continue;
                            }
                        }
                        writer.WriteEndElement();
                    }
                }
                // A filled FilledShape with an image or a fill type past Fading gets a fill child
                // here, unless the opacity step already wrote one.
                if (shape.DrawingShape is C1.ElbeLio.Canvas.FilledShape && ((C1.ElbeLio.Canvas.FilledShape)shape.DrawingShape).IsFilled && !dictionary2.ContainsKey("fill"))
                {
                    Image image = ((C1.ElbeLio.Canvas.FilledShape)shape.DrawingShape).Fill.Image;
                    C1.ElbeLio.Canvas.FillType fillType = ((C1.ElbeLio.Canvas.FilledShape)shape.DrawingShape).Fill.FillType;
                    if (image != null || fillType > C1.ElbeLio.Canvas.FillType.Fading)
                    {
                        writer.WriteStartElement("fill", this._nsVml);
                        if (image != null)
                        {
                            // The image is saved under its base format, and its rId is found by
                            // position in the relation list as above.
                            string relativePath = this.SaveImage(image, C1.ElbeLio.Objects.RtfPicture.GetBaseImageFormat(image));
                            int num17 = 1 + this._relations[this._domain].IndexOf(relativePath);
                            writer.WriteAttributeString("r", "id", this._nsOfficeRelationships, string.Format("rId{0}", (object)num17));
                        }
                        if (fillType > C1.ElbeLio.Canvas.FillType.Fading)
                            writer.WriteAttributeString("type", this.GetFillTypeText(fillType));
                        writer.WriteEndElement();
                    }
                }
                // A picture frame gets a textbox only when its content is not empty; other shapes
                // get one whenever content is not null.
                if (content != null && (shape.ShapeType != C1.ElbeLio.Canvas.ShapeType.PictureFrame || content.Count > 0))
                {
                    writer.WriteStartElement("textbox", this._nsVml);
                    RtfTextFlow textFlow = shape.TextFlow;
                    // TopToBottom uses vertical-ideographic, BottomToTop uses vertical with the
                    // bottom-to-top alternate flow, and other flows only mark fit-to-text when it
                    // is set.
                    if (textFlow != RtfTextFlow.TopToBottom)
                    {
                        if (textFlow == RtfTextFlow.BottomToTop)
                        {
                            if (shape.IsFitShapeToText)
                                writer.WriteAttributeString("style", "mso-fit-shape-to-text:t;layout-flow:vertical;mso-layout-flow-alt:bottom-to-top");
                            else
                                writer.WriteAttributeString("style", "layout-flow:vertical;mso-layout-flow-alt:bottom-to-top");
                        }
                        else if (shape.IsFitShapeToText)
                            writer.WriteAttributeString("style", "mso-fit-shape-to-text:t");
                    }
                    else if (shape.IsFitShapeToText)
                        writer.WriteAttributeString("style", "mso-fit-shape-to-text:t;layout-flow:vertical-ideographic");
                    else
                        writer.WriteAttributeString("style", "layout-flow:vertical-ideographic");
                    bool isParagraph = (object)content is C1.ElbeLio.Objects.RtfParagraphContent;
                    C1.ElbeLio.Canvas.TextBoxShape drawingShape1 = shape.DrawingShape as C1.ElbeLio.Canvas.TextBoxShape;
                    // Text box margins are divided by 635 before PointToText formats them; shapes
                    // that are not text boxes get zero insets.
                    if (drawingShape1 != null)
                        writer.WriteAttributeString("inset", string.Format("{0},{1},{2},{3}", (object)this.PointToText((float)((double)drawingShape1.TextMarginLeft / 635.0)), (object)this.PointToText((float)((double)drawingShape1.TextMarginTop / 635.0)), (object)this.PointToText((float)((double)drawingShape1.TextMarginRight / 635.0)), (object)this.PointToText((float)((double)drawingShape1.TextMarginBottom / 635.0))));
                    else
                        writer.WriteAttributeString("inset", string.Format("{0},{1},{2},{3}", (object)0, (object)0, (object)0, (object)0));
                    // An empty list still writes the textbox element, but with no txbxContent
                    // inside it.
                    if (content.Count > 0)
                    {
                        writer.WriteStartElement("txbxContent", this._nsMain);
                        this.WriteContent(writer, content, isParagraph);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                // Closes the VML element opened for the shape, after all of its child elements.
                writer.WriteEndElement();
            }
        }
    }
}
