using C1.ElbeLio.Interop.Base;
using C1.ElbeLio.Objects;
using GrapeCity.Documents.Imaging;
using C1.ElbeLio.Canvas;
using C1.ElbeLio.Bookmarks;
using C1.ElbeLio.Export;
using C1.ElbeLio.Rtf;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Shape = C1.ElbeLio.Objects.RtfShape;
using TableCell = C1.ElbeLio.Objects.RtfTableCell;
using TableRow = C1.ElbeLio.Objects.RtfTableRow;
using GrapeCity.Documents.Text;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Pdf;
using GrapeCity.Documents.Common;
#if COMPONENT_WPF
using System.Windows.Documents;
using System.Windows.Markup;
#endif
using System.Drawing;
using System.Linq;
using C1.ElbeLio.Interop;
#if (WINFX || COMPONENT_WPF)
using BELVIVAN;
using BELVIVAN.Document.RichText;
using BELVIVAN.Controls;
#elif GRAPECITY
using Font = C1.ElbeLio.Interop.Documents.Base.C1FontObject;
#else
using C1.Win.FenleVel;
#endif
using C1.ElbeLio.Mal;

using GrapeCity.Documents.Word.DrawingML;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using GDIGraphicsUnit = System.Drawing.GraphicsUnit;
using MetafileFrameUnit = GrapeCity.Documents.Drawing.MetafileFrameUnit;
using GrapeCity.Documents.Word;
using C1.C1RichTextBox;
using LengthUnit = C1.ElbeLio.Interop.LengthUnit;

using PageOrientation = C1.ElbeLio.Objects.PageOrientation;

namespace C1.ElbeLio
{
    internal partial class OpenXmlWriter
    {
        void WritePath(XmlWriter writer, int[,] verticies, int[] segments, int width = 0, int height = 0)
        {
            if (verticies == null || segments == null)
                return;
            // convert a path (verticies and segment counts) from 
            // the RTF format to the DrawingML format:
            int i = 0;
            int minx = int.MaxValue;
            int miny = int.MaxValue;
            int maxx = int.MinValue;
            int maxy = int.MinValue;
            string seg = string.Empty;
            int j, k;
            List<object> segs = new List<object>();
            Point[] movetoStart = new Point[1] { Point.Empty };
            // every moveTo gets its own array; a close that pairs with one of them takes no points
            var movetoStarts = new List<Point[]> { movetoStart };
            Point[] pts = null;
            for (k = 0; k < segments.Length; k++)
            {
                switch (segments[k])
                {
                    case 0x4000:
                        seg = "moveTo";
                        pts = movetoStart = new Point[1];
                        movetoStarts.Add(movetoStart);
                        break;
                    case 0x6001:
                        seg = "close";
                        var prev = segs.Count > 3 ? (Point[])segs[segs.Count - 1] : new Point[0];
                        if (i < verticies.GetLength(0))
                            pts = new Point[segments[k] & 0xFF];
                        else if (prev.Length == 1 && prev[0].Equals(movetoStart[0]))
                            segs[segs.Count - 2] = seg;
                        else
                        {
                            segs.Add(seg);
                            segs.Add(movetoStart);
                        }
                        break;
                    case 0xAC00:
                        seg = "lnTo";
                        break;
                    case 0xAD00:
                        seg = "cubicBezTo";
                        break;
                    case 0x2001:
                        pts = new Point[3];
                        break;
                    case 0:
                        break;
                    case 0x8000:
                        break;
                    default:
                        if (segments[k] < 0x2000)
                            pts = new Point[segments[k]];
                        break;
                }
                if (pts != null)
                {
                    for (j = 0; j < pts.Length; j++)
                    {
                        int pointX = verticies[i, 0];
                        int pointY = verticies[i, 1];

                        minx = Math.Min(pointX, minx);
                        miny = Math.Min(pointY, miny);
                        maxx = Math.Max(pointX, maxx);
                        maxy = Math.Max(pointY, maxy);
                        pts[j].X = pointX;
                        pts[j].Y = pointY;
                        i++;
                    }
                    if (seg.Length != 0)
                    {
                        segs.Add(seg);
                        segs.Add(pts);
                    }
                    pts = null;
                    seg = string.Empty;
                }
            }
            if (maxx - minx >= width) width = maxx - minx + 1;
            if (maxy - miny >= height) height = maxy - miny + 1;

            writer.WriteStartElement("custGeom", _nsMainDrawing);
            writer.WriteStartElement("avLst", _nsMainDrawing);
            writer.WriteEndElement();
            j = 0;

            #region Guides
            writer.WriteStartElement("gdLst", _nsMainDrawing);
            foreach (var segment in segs)
            {
                if (j >= 124) break;
                if (!(segment is Point[])) continue;
                var points = (Point[])segment;
                if (points.Length == 0) continue;
                for (int l = 0; l < points.Length; l++)
                {
                    writer.WriteStartElement("gd", _nsMainDrawing);
                    writer.WriteAttributeString("name", $"T{j}");
                    writer.WriteAttributeString("fmla", $"*/ {points[l].X} w {width}");
                    writer.WriteEndElement();
                    writer.WriteStartElement("gd", _nsMainDrawing);
                    writer.WriteAttributeString("name", $"T{j + 1}");
                    writer.WriteAttributeString("fmla", $"*/ {points[l].Y} h {height}");
                    writer.WriteEndElement();
                    j += 2;
                }
            }
            writer.WriteEndElement();
            #endregion

            writer.WriteStartElement("ahLst", _nsMainDrawing);
            writer.WriteEndElement();

            #region Connection Sites
            j = 0;
            writer.WriteStartElement("cxnLst", _nsMainDrawing);
            foreach (var segment in segs)
            {
                if (j >= 124) break;
                if (!(segment is Point[])) continue;
                var points = (Point[])segment;
                if (points.Length == 0) continue;
                for (int l = 0; l < points.Length; l++)
                {
                    writer.WriteStartElement("cxn", _nsMainDrawing);
                    writer.WriteAttributeString("ang", "0");
                    writer.WriteStartElement("pos", _nsMainDrawing);
                    writer.WriteAttributeString("x", $"T{j}");
                    writer.WriteAttributeString("y", $"T{j + 1}");
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    j += 2;
                }
            }
            writer.WriteEndElement();
            #endregion

            writer.WriteStartElement("rect", _nsMainDrawing);
            writer.WriteAttributeString("b", "b");
            writer.WriteAttributeString("r", "r");
            writer.WriteAttributeString("t", "0");
            writer.WriteAttributeString("l", "0");
            writer.WriteEndElement();
            writer.WriteStartElement("pathLst", _nsMainDrawing);
            writer.WriteStartElement("path", _nsMainDrawing);
            writer.WriteAttributeString("h", height.ToString());
            writer.WriteAttributeString("w", width.ToString());
            Point[] emptySegment = new Point[0];
            for (j = 0; j < segs.Count; j++)
            {
                if (!(segs[j] is string)) continue;
                Point[] segpoints = j + 1 < segs.Count ? (segs[j + 1] as Point[]) : emptySegment;
                if (segpoints == null || segpoints.Length == 0) continue;
                writer.WriteStartElement(segs[j].ToString(), _nsMainDrawing);
                // MSO changes the way the path is closed back to the movetoStart if possible
                if (segs[j].Equals("close") && segpoints.Length == movetoStart.Length && (movetoStarts.Contains(segpoints) || segpoints[0].Equals(movetoStart[0])))
                    writer.WriteEndElement();
                else
                {
                    for (k = 0; k < segpoints.Length; k++)
                    {
                        writer.WriteStartElement("pt", _nsMainDrawing);
                        writer.WriteAttributeString("x", segpoints[k].X.ToString());
                        writer.WriteAttributeString("y", segpoints[k].Y.ToString());
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
            }

            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
        }


        void WriteCanvas(XmlWriter writer, RtfDrawingCanvas canvas)
        {
            int width = (int)Math.Round(canvas.Width * 20f);
            int height = (int)Math.Round(canvas.Height * 20f);

            if (!_document.ShapesWord2007Compatible)
            {
                var hadParagraphOwner = canvas.ParagraphOwner != null;
                if (!hadParagraphOwner)
                {
                    writer.WriteStartElement("p", _nsMain);
                    WriteParagraphProperties(writer, new RtfParagraph(canvas.Owner), null, true, false);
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

                    {
                        float hpos = canvas.HorizontalPosition;
                        writer.WriteStartElement("positionH", _nsDrawing2006);
                        switch (canvas.HorizontalPositionRelation)
                        {
                            case RtfCanvasRelationEnum.Margin:
                                writer.WriteAttributeString("relativeFrom", "margin");
                                hpos += canvas.Left;
                                break;
                            case RtfCanvasRelationEnum.Page:
                                writer.WriteAttributeString("relativeFrom", "page");
                                break;
                            case RtfCanvasRelationEnum.Column:
                            default:
                                writer.WriteAttributeString("relativeFrom", "character");
                                break;
                        }
                        writer.WriteStartElement("posOffset", _nsDrawing2006);
                        writer.WriteValue(PointToTwips(630f * hpos));
                        writer.WriteEndElement(); // posOffset
                        writer.WriteEndElement(); // positionH
                    }
                    {
                        float vpos = canvas.VerticalPosition;
                        writer.WriteStartElement("positionV", _nsDrawing2006);
                        switch (canvas.VerticalPositionRelation)
                        {
                            case RtfCanvasRelationEnum.Margin:
                                writer.WriteAttributeString("relativeFrom", "margin");
                                vpos += canvas.Top;
                                break;
                            case RtfCanvasRelationEnum.Page:
                                writer.WriteAttributeString("relativeFrom", "page");
                                break;
                            case RtfCanvasRelationEnum.Column:
                            default:
                                writer.WriteAttributeString("relativeFrom", "line");
                                break;
                        }
                        writer.WriteStartElement("posOffset", _nsDrawing2006);
                        writer.WriteValue(PointToTwips(630f * vpos));
                        writer.WriteEndElement(); // posOffset
                        writer.WriteEndElement(); // positionV
                    }

                    writer.WriteStartElement("extent", _nsDrawing2006);
                    writer.WriteAttributeString("cx", PointToTwips(630f * canvas.Width));
                    writer.WriteAttributeString("cy", PointToTwips(630f * canvas.Height));
                    writer.WriteEndElement(); // extent

                    writer.WriteStartElement("effectExtent", _nsDrawing2006);
                    writer.WriteAttributeString("l", "0");
                    writer.WriteAttributeString("t", "0");
                    writer.WriteAttributeString("r", "0");
                    writer.WriteAttributeString("b", "0");
                    writer.WriteEndElement();

                    writer.WriteStartElement("wrapNone", _nsDrawing2006);
                    writer.WriteEndElement(); // wrapNone

                    writer.WriteStartElement("docPr", _nsDrawing2006);
                    writer.WriteAttributeString("id", canvas.Id.ToString());
                    writer.WriteAttributeString("name", "Canvas 2");
                    writer.WriteEndElement(); // docPr

                    writer.WriteStartElement("cNvGraphicFramePr", _nsDrawing2006);
                    writer.WriteStartElement("graphicFrameLocks", _nsMainDrawing);
                    writer.WriteAttributeString("xmlns", "a", null, _nsMainDrawing);
                    writer.WriteAttributeString("noChangeAspect", "1");
                    writer.WriteAttributeString("noMove", "1");
                    writer.WriteAttributeString("noResize", "1");
                    writer.WriteEndElement(); // graphicFrameLocks
                    writer.WriteEndElement(); // cNvGraphicFramePr

                    writer.WriteStartElement("graphic", _nsMainDrawing);
                    writer.WriteAttributeString("xmlns", "a", null, _nsMainDrawing);
                    writer.WriteStartElement("graphicData", _nsMainDrawing);
                    writer.WriteAttributeString("uri", _nsCanvas);

                    writer.WriteStartElement("wpc", _nsCanvas);

                    writer.WriteStartElement("bg", _nsCanvas);
                    writer.WriteStartElement("noFill", _nsMainDrawing);
                    writer.WriteEndElement();
                    writer.WriteEndElement(); // bg

                    writer.WriteStartElement("whole", _nsCanvas);
                    writer.WriteStartElement("ln", _nsMainDrawing);
                    writer.WriteStartElement("noFill", _nsMainDrawing);
                    writer.WriteEndElement();
                    writer.WriteEndElement(); // ln

                    writer.WriteEndElement(); // whole

                    int j = 1;
                    if (_shapeIdxs.ContainsKey(ShapeType.None))
                        j += _shapeIdxs[ShapeType.None];
                    else
                        _shapeIdxs.Add(ShapeType.None, j);
                    int i = 0;
                    int shapeID = canvas.Id;
                    var shapeTypes = new List<ShapeType>();
                    foreach (RtfShape shape in canvas.Shapes)
                    {
                        shape.Id = ++shapeID;
                        i++;
                        var serialize = !shapeTypes.Contains(shape.ShapeType);
                        WriteShape(writer, shape, serialize);
                        if (serialize)
                            shapeTypes.Add(shape.ShapeType);
                    }


                    writer.WriteEndElement(); // wpc
                    writer.WriteEndElement(); // graphicData
                    writer.WriteEndElement(); // graphic
                    writer.WriteStartElement("sizeRelH", _nsDrawing2010);
                    writer.WriteAttributeString("relativeFrom", "page");
                    writer.WriteStartElement("pctWidth", _nsDrawing2010);
                    writer.WriteValue(0);
                    writer.WriteEndElement(); // pctWidth
                    writer.WriteEndElement(); // sizeRelH


                    writer.WriteStartElement("sizeRelV", _nsDrawing2010);
                    writer.WriteAttributeString("relativeFrom", "page");
                    writer.WriteStartElement("pctHeight", _nsDrawing2010);
                    writer.WriteValue(0);
                    writer.WriteEndElement(); // pctHeight
                    writer.WriteEndElement(); // sizeRelV
                    writer.WriteEndElement(); // anchor
                    writer.WriteEndElement(); // drawing
                    writer.WriteEndElement(); // Choice
                writer.WriteEndElement(); // AlternateContent
                writer.WriteEndElement(); // run
                if (!hadParagraphOwner)
                {
                    writer.WriteEndElement(); // paragraph
                }
            }
            else
            {
                writer.WriteStartElement("pict", _nsMain);
                string hpos;
                switch (canvas.HorizontalPositionRelation)
                {
                    case RtfCanvasRelationEnum.Column: hpos = "column"; break;
                    case RtfCanvasRelationEnum.Margin: hpos = "margin"; break;
                    case RtfCanvasRelationEnum.Page: hpos = "page"; break;
                    default: hpos = string.Empty; break;
                }
                string vpos;
                switch (canvas.VerticalPositionRelation)
                {
                    case RtfCanvasRelationEnum.Column: vpos = "column"; break;
                    case RtfCanvasRelationEnum.Margin: vpos = "margin"; break;
                    case RtfCanvasRelationEnum.Page: vpos = "page"; break;
                    default: vpos = string.Empty; break;
                }

                float xpos = canvas.HorizontalPosition;
                float ypos = canvas.VerticalPosition;
                var style = new StringBuilder();
                style.AppendFormat("position:{0};", "absolute");
                style.AppendFormat("margin-left:{0};", PointToText(canvas.Left + xpos));
                style.AppendFormat("margin-top:{0};", PointToText(canvas.Top + ypos));
                style.AppendFormat("width:{0};", PointToText(canvas.Width));
                style.AppendFormat("height:{0};", PointToText(canvas.Height));
                style.AppendFormat("z-index:{0}", (int)canvas.ZIndex);
                if (hpos != string.Empty)
                    style.AppendFormat(";mso-position-horizontal-relative:{0}", hpos);
                if (vpos != string.Empty)
                    style.AppendFormat(";mso-position-vertical-relative:{0}", vpos);


                writer.WriteStartElement("group", _nsVml);

                writer.WriteAttributeString("id", "_x0000_s" + canvas.Id.ToString("X4"));
                writer.WriteAttributeString("editas", "canvas");
                writer.WriteAttributeString("style", style.ToString());
                writer.WriteAttributeString("coordsize", string.Format("{0},{1}", width, height));

                writer.WriteStartElement("lock", _nsOffice);
                writer.WriteAttributeString("v", "ext", _nsVml, "edit");
                writer.WriteAttributeString("rotation", "t");
                writer.WriteAttributeString("aspectratio", "t");
                writer.WriteAttributeString("position", "t");
                writer.WriteEndElement();  // lock

                width = 21600;
                height = 21600;

                ShapeType shapeType = ShapeType.PictureFrame;
                writer.WriteStartElement("shapetype", _nsVml);
                writer.WriteAttributeString("id", "_x0000_t" + ((int)shapeType).ToString());
                writer.WriteAttributeString("coordsize", width.ToString() + "," + height.ToString());
                writer.WriteAttributeString("o", "spt", _nsOffice, ((int)shapeType).ToString());
                writer.WriteAttributeString("o", "preferrelative", _nsOffice, "t");
                writer.WriteAttributeString("path", "m@4@5l@4@11@9@11@9@5xe");
                writer.WriteAttributeString("filled", "f");
                writer.WriteAttributeString("stroked", "f");

                writer.WriteStartElement("stroke", _nsVml);
                writer.WriteAttributeString("joinstyle", "miter");
                writer.WriteEndElement();

                writer.WriteStartElement("formulas", _nsVml);

                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "if lineDrawn pixelLineWidth 0");
                writer.WriteEndElement(); // f

                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "sum @0 1 0");
                writer.WriteEndElement(); // f

                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "sum 0 0 @1");
                writer.WriteEndElement(); // f

                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "prod @2 1 2");
                writer.WriteEndElement(); // f

                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", string.Format("prod @3 {0} pixelWidth", width));
                writer.WriteEndElement(); // f

                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", string.Format("prod @3 {0} pixelHeight", height));
                writer.WriteEndElement(); // f

                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "sum @0 0 1");
                writer.WriteEndElement(); // f

                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "prod @6 1 2");
                writer.WriteEndElement(); // f

                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", string.Format("prod @7 {0} pixelWidth", width));
                writer.WriteEndElement(); // f

                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", string.Format("sum @8 {0} 0", width));
                writer.WriteEndElement(); // f

                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", string.Format("prod @7 {0} pixelHeight", height));
                writer.WriteEndElement(); // f

                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", string.Format("sum @10 {0} 0", height));
                writer.WriteEndElement(); // f

                writer.WriteEndElement(); // formulas

                writer.WriteStartElement("path", _nsVml);
                writer.WriteAttributeString("o", "extrusionok", _nsOffice, "f");
                writer.WriteAttributeString("gradientshapeok", "t");
                writer.WriteAttributeString("o", "connecttype", _nsOffice, "rect");
                writer.WriteEndElement(); // path

                writer.WriteStartElement("lock", _nsOffice);
                writer.WriteAttributeString("v", "ext", _nsVml, "edit");
                writer.WriteAttributeString("aspectratio", "t");
                writer.WriteEndElement(); // lock

                writer.WriteEndElement(); // shapetype

                int shapeID = canvas.Id;
                List <ShapeType> shapeTypes = new List<ShapeType>();
                foreach (Shape shape in canvas.Shapes)
                {
                    shape.Id = ++shapeID;

                    var serialize = !shapeTypes.Contains(shape.ShapeType);
                    WriteShape(writer, shape, serialize);
                    if (serialize)
                        shapeTypes.Add(shape.ShapeType);
                }

                writer.WriteEndElement(); // group
                writer.WriteEndElement(); // pict
            }
        }
    }
}
