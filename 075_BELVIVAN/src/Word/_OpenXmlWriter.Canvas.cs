/*
 * Turns drawing canvas data into Word XML. WritePath reads parallel arrays of segment codes and
 * vertex rows into a DrawingML custom geometry. It first gathers a list that alternates operation
 * names with point arrays while tracking the coordinate bounds. It then writes one scaling guide
 * pair and one connection site per point, and last the path commands in raw vertex units with the
 * bounds as the path size. WriteCanvas writes a canvas either as an anchored DrawingML wpc group
 * or, when the document asks for Word 2007 compatible shapes, as a VML group with a picture-frame
 * shapetype. In both modes it numbers the canvas's shapes after the canvas Id and passes each to
 * WriteShape, asking for formulas only on the first shape of each type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Windows.Media;
using System.Windows;
using Drawing = System.Drawing;
using BELVIVAN.Word.Objects;
using BELVIVAN.Word.Canvas;

namespace BELVIVAN.Word
{
    partial class OpenXmlWriter
    {
        #region Canvas

        /// <summary>
        /// verticies is an n-by-2 array of x,y rows that the segment codes consume strictly in
        /// order. width and height act as a minimum path size that grows to fit the point range.
        /// When either array is null nothing at all is written, not even an empty custGeom.
        /// </summary>
        private void WritePath(XmlWriter writer, int[,] verticies, int[] segments, int width = 0, int height = 0)
        {
            if (verticies == null || segments == null)
                return;
            // Index of the next unread vertex row; every point read by any code advances it, so
            // codes and rows must line up one to one.
            var index = 0;
            // Bounds start at the opposite extremes so the first point read sets all four.
            var minWidth = int.MaxValue;
            var minHeight = int.MaxValue;
            var maxWidth = int.MinValue;
            var maxHeight = int.MinValue;

            // Element name for the next stored point array: set by the verb codes and cleared
            // after each read.
            string operation = string.Empty;

            // Alternates a string element name with the Point[] that belongs to it, so even
            // positions hold names and odd positions their points. The guide, connection and path
            // passes all walk this one list.
            List<object> points = new List<object>();
            // Each moveTo gets a new one-element array, and this always holds the most recent
            // move point; the close handling compares against it.
            var _movePointArr = new Point[1];
            // Starts with the initial array, a single default point at 0,0, so a close before any
            // moveTo still has a move array to pair with.
            var moveArrays = new List<Point[]> { _movePointArr };
            // Non-null only between a code that sizes a read and the read itself at the bottom of
            // the loop.
            Point[] operationPointArr = null;

            for (int k = 0; k < segments.Length; k++)
            {
                switch (segments[k])
                {
                    // A moveTo reads exactly one vertex and records its array in moveArrays, so a
                    // later close entry can be matched to it by reference.
                    case (int)CanvasVertexEnum.MoveTo:
                        operation = "moveTo";
                        operationPointArr = _movePointArr = new Point[1];
                        moveArrays.Add(_movePointArr);
                        break;
                    // Close has two forms. Once every vertex is used, it adds a point-less close
                    // paired with the current move array. While rows remain, the low eight bits of
                    // the code give how many points to read under the name close.
                    case (int)CanvasVertexEnum.Close:
                        operation = "close";
                        if (index >= verticies.GetLength(0))
                        {
                            // The look-back happens only when at least two pairs are stored;
                            // otherwise an empty array forces the plain append below.
                            var lastSegment = points.Count > 3 ? (Point[])points[points.Count - 1] : new Point[0];
                            if (lastSegment.Length == 1 && lastSegment[0] == _movePointArr[0])
                            {
                                // A trailing moveTo to the current move point turns into a close:
                                // its name is replaced and the entry keeps the current move array,
                                // of the same value, for the path loop to pair.
                                points[points.Count - 2] = operation;
                                points[points.Count - 1] = _movePointArr;
                            }
                            else
                            {
                                // The appended close carries the move array itself, which is what
                                // lets the path pass write it as an empty close element.
                                points.Add(operation);
                                points.Add(_movePointArr);
                            }
                        }
                        else
                        {
                            operationPointArr = new Point[segments[k] & 0xff];
                        }
                        break;
                    // Line and Curve only name the operation; the point count comes from the next
                    // code, handled by default. For example, Line followed by a count code of 2
                    // stores one lnTo entry holding two points.
                    case (int)CanvasVertexEnum.Line:
                        operation = "lnTo";
                        break;
                    case (int)CanvasVertexEnum.Curve:
                        operation = "cubicBezTo";
                        break;
                    // Start reads three vertices under whatever name is pending; with none pending
                    // they are consumed for the bounds and index only, not stored.
                    case (int)CanvasVertexEnum.Start:
                        operationPointArr = new Point[3];
                        break;
                    // These codes read nothing and leave any pending operation name in place.
                    case 0:
                    case (int)CanvasVertexEnum.Vertex:
                        break;
                    default:
                        // Any other code below 8192 is taken as a point count; larger unknown
                        // codes are skipped.
                        if (segments[k] < 8192)
                        {
                            operationPointArr = new Point[segments[k]];
                        }
                        break;
                }

                // Reads the sized run of vertices, widening the bounds with each one. For example,
                // rows (10,20) and (40,5) leave the minimum at 10,5 and the maximum at 40,20.
                if (operationPointArr != null)
                {
                    for (int i = 0; i < operationPointArr.Length; i++)
                    {
                        int x = verticies[index, 0];
                        int y = verticies[index, 1];
                        minWidth = (int)Math.Min(x, minWidth);
                        minHeight = (int)Math.Min(y, minHeight);
                        maxWidth = (int)Math.Max(x, maxWidth);
                        maxHeight = (int)Math.Max(y, maxHeight);

                        operationPointArr[i].X = x;
                        operationPointArr[i].Y = y;

                        index++;
                    }
                    // An empty name means the points were read only to keep index and bounds in
                    // step with the codes.
                    if (operation.Length != 0)
                    {
                        points.Add(operation);
                        points.Add(operationPointArr);
                    }
                    // Both are cleared so a later count code with no operation code before it
                    // reads its points without storing them.
                    operationPointArr = null;
                    operation = string.Empty;
                }
            }

            // The path box is the point range plus one unless the caller's size is already larger.
            // For example, x from 10 to 40 with width 0 gives 31, while width 50 stays 50; a range
            // equal to the width still grows it by one.
            if (maxWidth - minWidth >= width)
                width = maxWidth - minWidth + 1;
            if (maxHeight - minHeight >= height)
                height = maxHeight - minHeight + 1;

            // custGeom children go out in the order avLst, gdLst, ahLst, cxnLst, rect, pathLst,
            // with the adjust and handle lists left empty.
            writer.WriteStartElement("custGeom", _nsMainDrawing);

            writer.WriteStartElement("avLst", _nsMainDrawing);
            writer.WriteEndElement();

            // The 124 limit is tested only before each stored array, so the array that crosses it
            // still writes all its guides. The cxnLst pass repeats the same test so the two lists
            // stay aligned.
            var gdIndex = 0;
            writer.WriteStartElement("gdLst", _nsMainDrawing);
            foreach (object t in points)
            {
                if (gdIndex >= 124)
                    break;

                if (t is Point[] { Length: not 0 } pts)
                {
                    // Each point writes its own pair T{gdIndex}/T{gdIndex+1} from that point,
                    // and the index moves on by 2 per point.
                    for (var j = 0; j < pts.Length; j++)
                    {
                        writer.WriteStartElement("gd", _nsMainDrawing);
                        writer.WriteAttributeString("name", $"T{gdIndex}");
                        writer.WriteAttributeString("fmla", $"*/ {pts[j].X} w {width}");

                        writer.WriteEndElement();

                        writer.WriteStartElement("gd", _nsMainDrawing);
                        writer.WriteAttributeString("name", $"T{gdIndex + 1}");
                        writer.WriteAttributeString("fmla", $"*/ {pts[j].Y} h {height}");

                        writer.WriteEndElement();
                        gdIndex += 2;
                    }
                }
            }
            writer.WriteEndElement();

            writer.WriteStartElement("ahLst", _nsMainDrawing);
            writer.WriteEndElement();

            gdIndex = 0;
            // Every stored point also becomes a connection site at angle 0, placed at its two
            // scaled guides.
            writer.WriteStartElement("cxnLst", _nsMainDrawing);

            // Repeats the guide walk exactly so each cxn pos names the guide pair made for the
            // same point.
            foreach (object t in points)
            {
                if (gdIndex >= 124)
                    break;

                if (t is Point[] { Length: not 0 } pts)
                {
                    for (var j = 0; j < pts.Length; j++)
                    {
                        writer.WriteStartElement("cxn", _nsMainDrawing);
                        writer.WriteAttributeString("ang", "0");

                        writer.WriteStartElement("pos", _nsMainDrawing);
                        writer.WriteAttributeString("x", $"T{gdIndex}");
                        writer.WriteAttributeString("y", $"T{gdIndex + 1}");
                        writer.WriteEndElement();

                        writer.WriteEndElement();
                        gdIndex += 2;
                    }
                }
            }
            writer.WriteEndElement();

            // The text rectangle spans the whole shape, from the origin to the built-in right and
            // bottom guides.
            writer.WriteStartElement("rect", _nsMainDrawing);
            writer.WriteAttributeString("b", "b");
            writer.WriteAttributeString("r", "r");
            writer.WriteAttributeString("t", "0");
            writer.WriteAttributeString("l", "0");
            writer.WriteEndElement();

            // Path points are written as raw vertex values; w and h set the path's coordinate
            // space to the computed box, matching the divisors used in the guides.
            writer.WriteStartElement("pathLst", _nsMainDrawing);
            writer.WriteStartElement("path", _nsMainDrawing);
            writer.WriteAttributeString("h", height.ToString());
            writer.WriteAttributeString("w", width.ToString());

            for (int i = 0; i < points.Count; i++)
            {
                if (points[i] is string)
                {
                    // A name with no following array, or with an empty one, writes nothing.
                    var pts = i + 1 < points.Count ? points[i + 1] as Point[] : new Point[0];
                    if (pts != null && pts.Length != 0)
                    {
                        writer.WriteStartElement(points[i].ToString(), _nsMainDrawing);
                        // A close whose single point is one of the recorded move arrays, matched
                        // by reference, or whose point equals the final move point, becomes an
                        // empty close element. The length test compares against the move arrays'
                        // length of one.
                        if (points[i].Equals("close") && pts.Length == _movePointArr.Length && (moveArrays.Contains(pts) || pts[0].Equals(_movePointArr[0])))
                        {
                            writer.WriteEndElement();
                        }
                        else
                        {
                            // Every other entry writes its points as pt children of its named
                            // element, so a cubicBezTo gets exactly as many points as its count
                            // code read.
                            for (int j = 0; j < pts.Length; j++)
                            {
                                writer.WriteStartElement("pt", _nsMainDrawing);
                                writer.WriteAttributeString("x", pts[j].X.ToString());
                                writer.WriteAttributeString("y", pts[j].Y.ToString());
                                writer.WriteEndElement();
                            }

                            writer.WriteEndElement();
                        }
                    }
                }
            }

            // Closes path, pathLst and custGeom in that order.
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement(); ;
        }

        /// <summary>
        /// Writes one canvas and all its shapes, choosing DrawingML or VML by the document's Word
        /// 2007 shape setting. Each shape's Id is overwritten with a number that follows the canvas
        /// Id.
        /// </summary>
        private void WriteCanvas(XmlWriter writer, RtfDrawingCanvas canvas)
        {
            // The twentieths computed here are used only by the VML group's coordsize; for
            // example, a 100 by 50 point canvas gives 2000,1000.
            float originWidth = canvas.Width;
            float originHeight = canvas.Height;

            int widthU = (int)Math.Round(originWidth * 20);    // Point to UTwip
            int heightU = (int)Math.Round(originHeight * 20);  // Point to UTwip

            // Without the Word 2007 setting, the canvas is a DrawingML wpc group inside an
            // mc:AlternateContent Choice that requires the wpc prefix.
            if (!_document.ShapesWord2007Compatible)
            {
                // When the canvas already belongs to a paragraph, only a run is written into it.
                // Otherwise a paragraph is opened here, with properties from a new paragraph built
                // on the canvas owner, and closed at the end.
                var needSkipPr = canvas.ParagraphOwner != null;
                if (!needSkipPr)
                {
                    writer.WriteStartElement("p", _nsMain);
                    var p = new RtfParagraph(canvas.Owner);
                    WriteParagraphProperties(writer, p, null, true, false);
                }

                writer.WriteStartElement("r", _nsMain);
                writer.WriteStartElement("rPr", _nsMain);
                writer.WriteElementString("noProof", _nsMain, string.Empty);
                writer.WriteEndElement();
                writer.WriteStartElement("AlternateContent", _nsMarkup);
                writer.WriteStartElement("Choice", _nsMarkup);
                writer.WriteAttributeString("Requires", "wpc");
                writer.WriteStartElement("drawing", _nsMain);
                writer.WriteStartElement("anchor", _nsDrawing2006);
                writer.WriteAttributeString("distT", "0");
                writer.WriteAttributeString("distB", "0");
                writer.WriteAttributeString("distL", "114300");
                writer.WriteAttributeString("distR", "114300");
                writer.WriteAttributeString("simplePos", "0");
                writer.WriteAttributeString("relativeHeight", "251660288");
                writer.WriteAttributeString("behindDoc", canvas.IsBehindDocument ? "1" : "0");
                writer.WriteAttributeString("locked", canvas.Locked ? "1" : "0");
                writer.WriteAttributeString("layoutInCell", canvas.IsLayoutInCell ? "1" : "0");
                writer.WriteAttributeString("allowOverlap", canvas.IsAllowOverlap ? "1" : "0");
                writer.WriteStartElement("simplePos", _nsDrawing2006);
                writer.WriteAttributeString("x", "0");
                writer.WriteAttributeString("y", "0");
                writer.WriteEndElement();

                // Only a margin-relative position adds canvas.Left to the offset. Page uses
                // HorizontalPosition alone, and every other relation, Column included, is written
                // as character-relative.
                float originHPosition = canvas.HorizontalPosition;
                writer.WriteStartElement("positionH", _nsDrawing2006);
                switch (canvas.HorizontalPositionRelation)
                {
                    case RtfCanvasRelationEnum.Margin:
                        writer.WriteAttributeString("relativeFrom", "margin");
                        originHPosition = canvas.HorizontalPosition + canvas.Left;
                        break;
                    case RtfCanvasRelationEnum.Page:
                        writer.WriteAttributeString("relativeFrom", "page");
                        break;
                    default:
                        writer.WriteAttributeString("relativeFrom", "character");
                        break;
                }
                writer.WriteStartElement("posOffset", _nsDrawing2006);
                // The offset goes through PointToTwips after the same factor of 630 used for the
                // extent below, so position and size share units.
                writer.WriteValue(PointToTwips(630 * originHPosition));
                writer.WriteEndElement();

                writer.WriteEndElement();

                // Mirrors the horizontal case: Margin adds canvas.Top, and anything other than
                // Margin or Page is anchored to the line.
                float originVPosition = canvas.VerticalPosition;
                writer.WriteStartElement("positionV", _nsDrawing2006);
                switch (canvas.VerticalPositionRelation)
                {
                    case RtfCanvasRelationEnum.Margin:
                        writer.WriteAttributeString("relativeFrom", "margin");
                        originVPosition = canvas.VerticalPosition + canvas.Top;
                        break;
                    case RtfCanvasRelationEnum.Page:
                        writer.WriteAttributeString("relativeFrom", "page");
                        break;
                    default:
                        writer.WriteAttributeString("relativeFrom", "line");
                        break;
                }
                writer.WriteStartElement("posOffset", _nsDrawing2006);
                writer.WriteValue(PointToTwips(630 * originVPosition));
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.WriteStartElement("extent", _nsDrawing2006);
                writer.WriteAttributeString("cx", PointToTwips(630 * canvas.Width));
                writer.WriteAttributeString("cy", PointToTwips(630 * canvas.Height));
                writer.WriteEndElement();

                writer.WriteStartElement("effectExtent", _nsDrawing2006);
                writer.WriteAttributeString("l", "0");
                writer.WriteAttributeString("t", "0");
                writer.WriteAttributeString("r", "0");
                writer.WriteAttributeString("b", "0");
                writer.WriteEndElement();

                writer.WriteStartElement("wrapNone", _nsDrawing2006);
                writer.WriteEndElement();

                writer.WriteStartElement("docPr", _nsDrawing2006);
                // docPr takes the canvas Id and the shapes take the numbers after it, so no shape
                // repeats the canvas's id within this canvas.
                writer.WriteAttributeString("id", canvas.Id.ToString());
                writer.WriteAttributeString("name", "Canvas 2");
                writer.WriteEndElement();

                writer.WriteStartElement("cNvGraphicFramePr", _nsDrawing2006);
                writer.WriteStartElement("graphicFrameLocks", _nsMainDrawing);
                writer.WriteAttributeString("xmlns", "a", null, _nsMainDrawing);
                writer.WriteAttributeString("noChangeAspect", "1");
                writer.WriteAttributeString("noMove", "1");
                writer.WriteAttributeString("noResize", "1");
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.WriteStartElement("graphic", _nsMainDrawing);
                writer.WriteAttributeString("xmlns", "a", null, _nsMainDrawing);
                writer.WriteStartElement("graphicData", _nsMainDrawing);
                // The graphicData uri is the canvas namespace, the same namespace as the wpc
                // element it wraps.
                writer.WriteAttributeString("uri", _nsCanvas);
                writer.WriteStartElement("wpc", _nsCanvas);

                // Canvas background and outline are both set to no fill.
                writer.WriteStartElement("bg", _nsCanvas);
                writer.WriteStartElement("noFill", _nsMainDrawing);
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.WriteStartElement("whole", _nsCanvas);
                writer.WriteStartElement("ln", _nsMainDrawing);
                writer.WriteStartElement("noFill", _nsMainDrawing);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();

                // The first canvas registers ShapeType.None with 1 in the shared _shapeIdxs map;
                // later canvases find the entry and leave the map unchanged.
                int shapeIndex = 1;
                if (_shapeIdxs.ContainsKey(ShapeType.None))
                {
                    shapeIndex = 1 + _shapeIdxs[ShapeType.None];
                }
                else
                {
                    _shapeIdxs.Add(ShapeType.None, shapeIndex);
                }

                // Shape ids count on from the canvas Id; for example, canvas Id 10 with three
                // shapes gives 11, 12 and 13. shapeTypeList is local to this canvas, so formulas
                // are requested for the first shape of each type here and again in the next
                // canvas.
                var id = canvas.Id;
                List<ShapeType> shapeTypeList = new List<ShapeType>();
                foreach (RtfShape shape in canvas.Shapes)
                {
                    shape.Id = ++id;
                    var hasFormulas = !shapeTypeList.Contains(shape.ShapeType);
                    WriteShape(writer, shape, hasFormulas);
                    if (hasFormulas) shapeTypeList.Add(shape.ShapeType);
                }

                // Closes wpc, graphicData and graphic, leaving anchor open for the wp14 relative
                // size elements.
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();

                // Relative width and height are both zero percent against the page.
                writer.WriteStartElement("sizeRelH", _nsDrawing2010);
                writer.WriteAttributeString("relativeFrom", "page");
                writer.WriteStartElement("pctWidth", _nsDrawing2010);
                writer.WriteValue(0);
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.WriteStartElement("sizeRelV", _nsDrawing2010);
                writer.WriteAttributeString("relativeFrom", "page");
                writer.WriteStartElement("pctHeight", _nsDrawing2010);
                writer.WriteValue(0);
                writer.WriteEndElement();
                writer.WriteEndElement();

                // Closes anchor; the next four calls close drawing, Choice, AlternateContent and
                // the run, in that order.
                writer.WriteEndElement();

                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();

                // Closes the paragraph only when this method opened it.
                if (!needSkipPr) writer.WriteEndElement();
            }
            else
            {
                // In Word 2007 mode the canvas is a VML group inside w:pict, written into the
                // current element with no run or paragraph opened here.
                writer.WriteStartElement("pict", _nsMain);

                // Unlike the DrawingML branch, Column keeps its own anchor. Any unmatched relation
                // leaves the anchor empty, so no mso-position relative property is added for it.
                string hAnchor;
                switch (canvas.HorizontalPositionRelation)
                {
                    case RtfCanvasRelationEnum.Column:
                        hAnchor = "column";
                        break;
                    case RtfCanvasRelationEnum.Margin:
                        hAnchor = "margin";
                        break;
                    case RtfCanvasRelationEnum.Page:
                        hAnchor = "page";
                        break;
                    default:
                        hAnchor = string.Empty;
                        break;
                }
                string vAnchor;
                switch (canvas.VerticalPositionRelation)
                {
                    case RtfCanvasRelationEnum.Column:
                        vAnchor = "column";
                        break;
                    case RtfCanvasRelationEnum.Margin:
                        vAnchor = "margin";
                        break;
                    case RtfCanvasRelationEnum.Page:
                        vAnchor = "page";
                        break;
                    default:
                        vAnchor = string.Empty;
                        break;
                }
                float hPosition = canvas.HorizontalPosition;
                float vPosition = canvas.VerticalPosition;
                StringBuilder style = new StringBuilder();
                style.AppendFormat("position:{0};", "absolute");
                // Left and Top are added to the positions whatever the relation; for example, Left
                // 10 and HorizontalPosition 5 give margin-left for 15 points through PointToText.
                style.AppendFormat("margin-left:{0};", PointToText(canvas.Left + hPosition));
                style.AppendFormat("margin-top:{0};", PointToText(canvas.Top + vPosition));
                style.AppendFormat("width:{0};", PointToText(canvas.Width));
                style.AppendFormat("height:{0};", PointToText(canvas.Height));
                style.AppendFormat("z-index:{0}", (int)canvas.ZIndex);

                if (hAnchor != string.Empty) style.AppendFormat(";mso-position-horizontal-relative:{0}", hAnchor);
                if (vAnchor != string.Empty) style.AppendFormat(";mso-position-vertical-relative:{0}", vAnchor);

                writer.WriteStartElement("group", _nsVml);
                // The id is the canvas Id as four uppercase hex digits after a fixed prefix; for
                // example, Id 26 gives _x0000_s001A.
                writer.WriteAttributeString("id", "_x0000_s" + canvas.Id.ToString("X4"));
                writer.WriteAttributeString("editas", "canvas");
                writer.WriteAttributeString("style", style.ToString());
                // Sets the group's coordinate space to the canvas size in twentieths of a point.
                writer.WriteAttributeString("coordsize", string.Format("{0},{1}", widthU, heightU));

                writer.WriteStartElement("lock", _nsOffice);
                writer.WriteAttributeString("v", "ext", _nsVml, "edit");
                writer.WriteAttributeString("rotation", "t");
                writer.WriteAttributeString("aspectratio", "t");
                writer.WriteAttributeString("position", "t");
                writer.WriteEndElement();

                // The same two locals are reused as the 21600 unit square of the picture-frame
                // shapetype; the canvas size is not needed after this.
                widthU = 21600; heightU = 21600;
                ShapeType type = ShapeType.PictureFrame;
                writer.WriteStartElement("shapetype", _nsVml);
                writer.WriteAttributeString("id", "_x0000_t" + ((int)type).ToString());
                writer.WriteAttributeString("coordsize", widthU.ToString() + "," + heightU.ToString());
                writer.WriteAttributeString("o", "spt", _nsOffice, ((int)type).ToString());
                writer.WriteAttributeString("o", "preferrelative", _nsOffice, "t");
                // The path draws and closes a rectangle between formula results @4,@5 and @9,@11.
                // The formula list below must keep its order, since each entry is referenced by
                // position.
                writer.WriteAttributeString("path", "m@4@5l@4@11@9@11@9@5xe");
                writer.WriteAttributeString("filled", "f");
                writer.WriteAttributeString("stroked", "f");

                writer.WriteStartElement("stroke", _nsVml);
                writer.WriteAttributeString("joinstyle", "miter");
                writer.WriteEndElement();

                // VML evaluates sum a b c as a + b - c and prod a b c as a * b / c. @0 is the line
                // width in pixels or 0, and @3 is -(@0 + 1) / 2, which @4 and @5 turn into units
                // of the 21600 square. @7 is (@0 - 1) / 2, converted the same way by @8 and @10,
                // and @9 and @11 add the full 21600 to those.
                writer.WriteStartElement("formulas", _nsVml);

                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "if lineDrawn pixelLineWidth 0");
                writer.WriteEndElement();

                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "sum @0 1 0");
                writer.WriteEndElement();

                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "sum 0 0 @1");
                writer.WriteEndElement();

                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "prod @2 1 2");
                writer.WriteEndElement();

                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", string.Format("prod @3 {0} pixelWidth", widthU));
                writer.WriteEndElement();

                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", string.Format("prod @3 {0} pixelHeight", heightU));
                writer.WriteEndElement();

                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "sum @0 0 1");
                writer.WriteEndElement();

                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "prod @6 1 2");
                writer.WriteEndElement();

                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", string.Format("prod @7 {0} pixelWidth", widthU));
                writer.WriteEndElement();

                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", string.Format("sum @8 {0} 0", widthU));
                writer.WriteEndElement();

                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", string.Format("prod @7 {0} pixelHeight", heightU));
                writer.WriteEndElement();

                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", string.Format("sum @10 {0} 0", heightU));
                writer.WriteEndElement();
                writer.WriteEndElement();

                // Disables extrusion, allows gradient fills and uses rectangle connection sites.
                writer.WriteStartElement("path", _nsVml);
                writer.WriteAttributeString("o", "extrusionok", _nsOffice, "f");
                writer.WriteAttributeString("gradientshapeok", "t");
                writer.WriteAttributeString("o", "connecttype", _nsOffice, "rect");
                writer.WriteEndElement();

                // Locks the aspect ratio, then closes the shapetype.
                writer.WriteStartElement("lock", _nsOffice);
                writer.WriteAttributeString("v", "ext", _nsVml, "edit");
                writer.WriteAttributeString("aspectratio", "t");
                writer.WriteEndElement();
                writer.WriteEndElement();

                // Uses the same numbering and once-per-type formula rule as the DrawingML branch,
                // with each shape written directly inside the group.
                var zIndex = canvas.Id;
                List<ShapeType> shapeTypeList = new List<ShapeType>();
                foreach (RtfShape shape in canvas.Shapes)
                {
                    shape.Id = ++zIndex;
                    var hasFormulas = !shapeTypeList.Contains(shape.ShapeType);
                    WriteShape(writer, shape, hasFormulas);
                    if (hasFormulas) shapeTypeList.Add(shape.ShapeType);
                }

                // Closes the group, then pict.
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }
        #endregion
    }
}
