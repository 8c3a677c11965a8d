/*
 * Writes the DrawingML theme part of a Word package as XML. It covers three areas: a color scheme
 * whose values come from the document's "Office" color schema, a font scheme of major and minor
 * fonts for each script, and a format scheme of fills, lines, effects and background fills.
 * SaveTheme emits every element in a fixed order, pairing each WriteStartElement with a
 * WriteEndElement, and hands each gradient fill to the WriteGradFill overloads. Both methods read
 * the shared _nsMainDrawing namespace, and SaveTheme also reads _document. SaveTheme opens and
 * closes the XML document itself, so the caller should pass a writer that has written nothing yet.
 */
using System;
using System.IO.Compression;
using System.Xml;

namespace BELVIVAN.Word
{
    internal partial class OpenXmlWriter
    {
        /// <summary>
        /// Builds the whole theme tree in one pass with no branching on document content apart from
        /// the color values taken from the schema. All nesting depends on the exact count and order
        /// of the WriteEndElement calls, so moving a block means moving its matching end calls with
        /// it.
        /// </summary>
        private void SaveTheme(XmlWriter writer)
        {
            // Passing false writes the XML declaration with standalone="no". The raw newline that
            // follows only puts a line break between the declaration and the root element.
            writer.WriteStartDocument(false);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement("a", "theme", _nsMainDrawing);
            // Declares the "a" prefix explicitly on the root element, so every later element in
            // _nsMainDrawing is written with that prefix.
            writer.WriteAttributeString("xmlns", "a", null, _nsMainDrawing);
            writer.WriteAttributeString("name", "Office Theme");
            writer.WriteStartElement("themeElements", _nsMainDrawing);
            // The schema is read by index, so it needs at least twelve entries: 0 is lt1, 1 is
            // dk1, 2 is lt2, 3 is dk2, 4 to 9 are accent1 to accent6, 10 is hlink and 11 is
            // folHlink. Note that the dark and light pairs are stored in the opposite order to the
            // one they are written in.
            var schema = _document.GetColorSchema("Office");
            writer.WriteStartElement("clrScheme", _nsMainDrawing);
            writer.WriteAttributeString("name", "Office");
            // dk1 and lt1 are written as system colors (windowText and window), with the schema
            // value kept only as lastClr. The other entries are written as plain sRGB values.
            writer.WriteStartElement("dk1", _nsMainDrawing);
            writer.WriteStartElement("sysClr", _nsMainDrawing);
            writer.WriteAttributeString("val", "windowText");
            writer.WriteAttributeString("lastClr", ElbeLioDocument.GetColorText(schema[1]));
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteStartElement("lt1", _nsMainDrawing);
            writer.WriteStartElement("sysClr", _nsMainDrawing);
            writer.WriteAttributeString("val", "window");
            writer.WriteAttributeString("lastClr", ElbeLioDocument.GetColorText(schema[0]));
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteStartElement("dk2", _nsMainDrawing);
            writer.WriteStartElement("srgbClr", _nsMainDrawing);
            writer.WriteAttributeString("val", ElbeLioDocument.GetColorText(schema[3]));
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteStartElement("lt2", _nsMainDrawing);
            writer.WriteStartElement("srgbClr", _nsMainDrawing);
            writer.WriteAttributeString("val", ElbeLioDocument.GetColorText(schema[2]));
            writer.WriteEndElement();
            writer.WriteEndElement();
            
            // Maps accent number i to schema entry i + 3. For example, i = 1 reads schema[4] for
            // accent1, and i = 6 reads schema[9] for accent6.
            for (int i = 1; i <= 6; i++)
            {
                writer.WriteStartElement("accent" + i.ToString(), _nsMainDrawing);
                writer.WriteStartElement("srgbClr", _nsMainDrawing);
                writer.WriteAttributeString("val", ElbeLioDocument.GetColorText(schema[i + 3]));
                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            writer.WriteStartElement("hlink", _nsMainDrawing);
            writer.WriteStartElement("srgbClr", _nsMainDrawing);
            writer.WriteAttributeString("val", ElbeLioDocument.GetColorText(schema[10]));
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteStartElement("folHlink", _nsMainDrawing);
            writer.WriteStartElement("srgbClr", _nsMainDrawing);
            writer.WriteAttributeString("val", ElbeLioDocument.GetColorText(schema[11]));
            writer.WriteEndElement();
            writer.WriteEndElement();
            // Closes clrScheme before the font scheme starts.
            writer.WriteEndElement();
            writer.WriteStartElement("fontScheme", _nsMainDrawing);
            writer.WriteAttributeString("name", "Office");
            
            // Each row holds a script code, the typeface used for the major font, and an optional
            // typeface for the minor font. When the third column is empty, the minor font reuses
            // the second column. For example, "Thai" gets Angsana New as major and Cordia New as
            // minor, while "Ethi" gets Nyala for both. The rows for "Grek" and "Cyrl" have no
            // typeface at all.
            string[,] fontScheme = new string[,]
            {
                { "Grek", string.Empty, string.Empty },
                { "Cyrl", string.Empty, string.Empty },
                { "Jpan", "ＭＳ Ｐゴシック", string.Empty },
                { "Hang", "맑은 고딕", string.Empty },
                { "Hans", "宋体", string.Empty },
                { "Hant", "微軟正黑體", "新細明體" },
                { "Arab", "Times New Roman", "Arial" },
                { "Hebr", "Times New Roman", "Arial" },
                { "Thai", "Angsana New", "Cordia New" },
                { "Ethi", "Nyala", string.Empty },
                { "Beng", "Vrinda", string.Empty },
                { "Gujr", "Shruti", string.Empty },
                { "Khmr", "MoolBoran", "DaunPenh" },
                { "Knda", "Tunga", string.Empty },
                { "Guru", "Raavi", string.Empty },
                { "Cans", "Euphemia", string.Empty },
                { "Cher", "Plantagenet Cherokee", string.Empty },
                { "Yiii", "Microsoft Yi Baiti", string.Empty },
                { "Tibt", "Microsoft Himalaya", string.Empty },
                { "Thaa", "MV Boli", string.Empty },
                { "Deva", "Mangal", string.Empty },
                { "Telu", "Gautami", string.Empty },
                { "Taml", "Latha", string.Empty },
                { "Syrc", "Estrangelo Edessa", string.Empty },
                { "Orya", "Kalinga", string.Empty },
                { "Mlym", "Kartika", string.Empty },
                { "Laoo", "DokChampa", string.Empty },
                { "Sinh", "Iskoola Pota", string.Empty },
                { "Mong", "Mongolian Baiti", string.Empty },
                { "Viet", "Times New Roman", "Arial" },
            };

            // The major font uses Cambria for Latin text. The ea and cs elements are still
            // written, but with an empty typeface attribute rather than being left out.
            writer.WriteStartElement("majorFont", _nsMainDrawing);
            writer.WriteStartElement("latin", _nsMainDrawing);
            writer.WriteAttributeString("typeface", "Cambria");
            writer.WriteEndElement();
            writer.WriteStartElement("ea", _nsMainDrawing);
            writer.WriteAttributeString("typeface", string.Empty);
            writer.WriteEndElement();
            writer.WriteStartElement("cs", _nsMainDrawing);
            writer.WriteAttributeString("typeface", string.Empty);
            writer.WriteEndElement();
            // Writes one font element per table row, 30 in all. The typeface attribute is always
            // present, even when it is empty, as for the Grek and Cyrl rows.
            for (int i = 0; i < fontScheme.GetLength(0); i++)
            {
                writer.WriteStartElement("font", _nsMainDrawing);
                writer.WriteAttributeString("script", fontScheme[i, 0]);
                writer.WriteAttributeString("typeface", fontScheme[i, 1]);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            // The minor font mirrors the major block but uses Calibri for Latin text.
            writer.WriteStartElement("minorFont", _nsMainDrawing);
            writer.WriteStartElement("latin", _nsMainDrawing);
            writer.WriteAttributeString("typeface", "Calibri");
            writer.WriteEndElement();
            writer.WriteStartElement("ea", _nsMainDrawing);
            writer.WriteAttributeString("typeface", string.Empty);
            writer.WriteEndElement();
            writer.WriteStartElement("cs", _nsMainDrawing);
            writer.WriteAttributeString("typeface", string.Empty);
            writer.WriteEndElement();
            for (int i = 0; i < fontScheme.GetLength(0); i++)
            {
                writer.WriteStartElement("font", _nsMainDrawing);
                writer.WriteAttributeString("script", fontScheme[i, 0]);
                // Picks the minor-specific typeface when there is one, and otherwise falls back to
                // the major typeface for the same script.
                string font = fontScheme[i, 2];
                if (font != string.Empty)
                    writer.WriteAttributeString("typeface", font);
                else
                    writer.WriteAttributeString("typeface", fontScheme[i, 1]);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            // Closes fontScheme; fmtScheme follows as the last child of themeElements.
            writer.WriteEndElement();
            writer.WriteStartElement("fmtScheme", _nsMainDrawing);
            writer.WriteAttributeString("name", "Office");
            // The fill style list is written as a solid placeholder-color fill followed by two
            // gradient fills, giving three entries in that order.
            writer.WriteStartElement("fillStyleLst", _nsMainDrawing);
            writer.WriteStartElement("solidFill", _nsMainDrawing);
            writer.WriteStartElement("schemeClr", _nsMainDrawing);
            writer.WriteAttributeString("val", "phClr");
            writer.WriteEndElement();
            writer.WriteEndElement();

            // Gradient stop tables use four columns: position, tint, shade and satMod. An empty
            // cell leaves that child element out. For example, the first row writes a stop at
            // position 0 with tint 50000, shade 98000 and satMod 300000, while the last row has no
            // shade.
            string[,] gfills1 = new string[,]
            {
                { "0", "50000", "98000", "300000" },
                { "25000", "37000", "98000", "300000" },
                { "100000", "5000", string.Empty, "350000" }
            };

            // The scaled flag reaches WriteGradFill's lin element, so this fill is written with
            // scaled="1" and the gradfill on the next call with scaled="0".
            WriteGradFill(writer, gfills1, true);

            string[,] gfills2 = new string[,]
            {
                { "0", string.Empty, "75000", "160000" },
                { "62000", string.Empty, string.Empty, "125000" },
                { "100000", "80000", string.Empty, "140000" },
            };

            WriteGradFill(writer, gfills2, false);
            // Closes fillStyleLst.
            writer.WriteEndElement();

            // Line style rows hold a width and a preset dash value. The three rows give the three
            // entries of lnStyleLst.
            string[,] ws = new string[,]
            {
                { "6350", "solid" },
                { "25400", "solid" },
                { "34925", "solid" }
            };

            writer.WriteStartElement("lnStyleLst", _nsMainDrawing);
            // The loop count comes from gfills2, which has three rows just as ws does, so rows 0
            // to 2 of ws are read by index.
            for (int i = 0; i < gfills2.GetLength(0); i++)
            {
                writer.WriteStartElement("ln", _nsMainDrawing);
                writer.WriteAttributeString("w", ws[i, 0]);
                // Every line style shares the same round cap, single compound line, centered
                // alignment and placeholder solid color. Only the width and the dash value change
                // per row.
                writer.WriteAttributeString("cap", "rnd");
                writer.WriteAttributeString("cmpd", "sng");
                writer.WriteAttributeString("algn", "ctr");
                writer.WriteStartElement("solidFill", _nsMainDrawing);
                writer.WriteStartElement("schemeClr", _nsMainDrawing);
                writer.WriteAttributeString("val", "phClr");
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteStartElement("prstDash", _nsMainDrawing);
                writer.WriteAttributeString("val", ws[i, 1]);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            
            // Effect rows use thirteen columns: blurRad, stA, endPos, dist, dir, sy, alpha, camera
            // rev, light rig rev, contourW, prstMaterial, bevel w and bevel h. An empty cell means
            // that attribute or element is skipped.
            string[,] effects = new string[,]
            {
                { "63500", string.Empty, string.Empty, "25400", "5400000", string.Empty, "43137", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty },
                { "50800", string.Empty, string.Empty, "38100", "5400000", string.Empty, "45882", "0", "16500000", "12700", "powder", string.Empty, "50800" },
                { "12700", "25000", "28000", "38100", "5400000", "-100000", string.Empty, "0", "0", string.Empty, string.Empty, "139700", "38100" },
            };

            writer.WriteStartElement("effectStyleLst", _nsMainDrawing);
            for (int i = 0; i < effects.GetLength(0); i++)
            {
                writer.WriteStartElement("effectStyle", _nsMainDrawing);
                writer.WriteStartElement("effectLst", _nsMainDrawing);

                string blurRad = effects[i, 0];
                string stA = effects[i, 1];
                string endPos = effects[i, 2];
                string dist = effects[i, 3];
                string dir = effects[i, 4];
                string sy = effects[i, 5];

                // A non-empty stA turns the effect into a reflection instead of an outer shadow.
                // Here only the third row has stA (25000), so rows one and two become outerShdw
                // and row three becomes reflection.
                writer.WriteStartElement((stA != string.Empty) ? "reflection" : "outerShdw", _nsMainDrawing);
                if (blurRad != string.Empty)
                    writer.WriteAttributeString("blurRad", blurRad);
                if (stA != string.Empty)
                    writer.WriteAttributeString("stA", stA);
                if (endPos != string.Empty)
                    writer.WriteAttributeString("endPos", endPos);
                if (dist != string.Empty)
                    writer.WriteAttributeString("dist", dist);
                if (dir != string.Empty)
                    writer.WriteAttributeString("dir", dir);
                if (sy != string.Empty)
                    writer.WriteAttributeString("sy", sy);

                string alpha = effects[i, 6];
                // A black color with the given alpha is added only when column 6 is set. The
                // reflection row has none, so it ends up with no color child.
                if (alpha != string.Empty)
                {
                    writer.WriteStartElement("srgbClr", _nsMainDrawing);
                    writer.WriteAttributeString("val", "000000");
                    writer.WriteStartElement("alpha", _nsMainDrawing);
                    writer.WriteAttributeString("val", alpha);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                // The first end call closes the shadow or reflection element; the second closes
                // effectLst.
                writer.WriteEndElement();
                writer.WriteEndElement();

                string camera = effects[i, 7];
                string lightRig = effects[i, 8];
                string contourW = effects[i, 9];
                string prstMaterial = effects[i, 10];
                string w = effects[i, 11];
                string h = effects[i, 12];

                // scene3d and sp3d are written only when a camera or light rig value exists. The
                // first row has neither, so its effectStyle holds only effectLst.
                if (camera != string.Empty || lightRig != string.Empty)
                {
                    writer.WriteStartElement("scene3d", _nsMainDrawing);
                    if (camera != string.Empty)
                    {
                        writer.WriteStartElement("camera", _nsMainDrawing);
                        writer.WriteAttributeString("prst", "orthographicFront");
                        writer.WriteAttributeString("fov", "0");
                        writer.WriteStartElement("rot", _nsMainDrawing);
                        writer.WriteAttributeString("lat", "0");
                        writer.WriteAttributeString("lon", "0");
                        writer.WriteAttributeString("rev", camera);
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                    if (lightRig != string.Empty)
                    {
                        writer.WriteStartElement("lightRig", _nsMainDrawing);
                        // A light rig value of "0" selects threePt and anything else selects
                        // contrasting. Row two ("16500000") becomes contrasting and row three
                        // ("0") becomes threePt; the same text is also used as the rotation's rev.
                        writer.WriteAttributeString("rig", (lightRig != "0") ? "contrasting" : "threePt");
                        writer.WriteAttributeString("dir", "t");
                        writer.WriteStartElement("rot", _nsMainDrawing);
                        writer.WriteAttributeString("lat", "0");
                        writer.WriteAttributeString("lon", "0");
                        writer.WriteAttributeString("rev", lightRig);
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();

                    // sp3d is written inside the same condition as scene3d. bevelT is always
                    // emitted there, even when both w and h are empty, and contourClr always uses
                    // the placeholder color.
                    writer.WriteStartElement("sp3d", _nsMainDrawing);
                    if (contourW != string.Empty)
                        writer.WriteAttributeString("contourW", contourW);
                    if (prstMaterial != string.Empty)
                        writer.WriteAttributeString("prstMaterial", prstMaterial);
                    writer.WriteStartElement("bevelT", _nsMainDrawing);
                    if (w != string.Empty)
                        writer.WriteAttributeString("w", w);
                    if (h != string.Empty)
                        writer.WriteAttributeString("h", h);
                    writer.WriteEndElement();
                    writer.WriteStartElement("contourClr", _nsMainDrawing);
                    writer.WriteStartElement("schemeClr", _nsMainDrawing);
                    writer.WriteAttributeString("val", "phClr");
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                // Closes effectStyle, so each table row produces exactly one effectStyle.
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            // The background fill list is a solid placeholder fill followed by two gradients,
            // mirroring the structure of fillStyleLst.
            writer.WriteStartElement("bgFillStyleLst", _nsMainDrawing);
            writer.WriteStartElement("solidFill", _nsMainDrawing);
            writer.WriteStartElement("schemeClr", _nsMainDrawing);
            writer.WriteAttributeString("val", "phClr");
            writer.WriteEndElement();
            writer.WriteEndElement();

            string[,] gfills3 = new string[,]
            {
                { "0", string.Empty, "75000", "250000" },
                { "20000", string.Empty, "85000", "175000" },
                { "100000", "5000", string.Empty, "350000" }
            };

            WriteGradFill(writer, gfills3, true);

            string[,] gfills3p = new string[,]
            {
                { "0", string.Empty, "50000", "145000" },
                { "30000", string.Empty, "65000", "155000" },
                { "100000", "60000", string.Empty, "170000" }
            };

            // This also goes through the three-argument overload, so both background gradients get
            // a linear direction rather than a path.
            WriteGradFill(writer, gfills3p, true);

            // These three end calls close bgFillStyleLst, fmtScheme and themeElements, in that
            // order.
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            // objectDefaults and extraClrSchemeLst are written as empty elements, so they are
            // present in the output but carry no content.
            writer.WriteStartElement("objectDefaults", _nsMainDrawing);
            writer.WriteEndElement();
            writer.WriteStartElement("extraClrSchemeLst", _nsMainDrawing);
            writer.WriteEndElement();
            // Closes the theme root. WriteEndDocument then closes anything still left open.
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        /// <summary>
        /// Passes an empty path, which makes WriteGradFill take the linear branch.
        /// </summary>
        private void WriteGradFill(XmlWriter writer, string[,] gfills, bool scaled)
        {
            WriteGradFill(writer, gfills, scaled, string.Empty);
        }

        /// <summary>
        /// Writes one gradFill element with rotWithShape="1" and a gsLst holding one
        /// placeholder-color stop per table row. Each stop gets optional tint, shade and satMod
        /// children, in that order. It then writes either a path element with fillToRect (when path
        /// is non-empty) or a lin element with a fixed angle and the scaled flag. The table needs
        /// at least four columns, and every cell must be non-null because Length is read on each
        /// one.
        /// </summary>
        private void WriteGradFill(XmlWriter writer, string[,] gfills, bool scaled, string path)
        {
            writer.WriteStartElement("gradFill", _nsMainDrawing);
            writer.WriteAttributeString("rotWithShape", "1");
            writer.WriteStartElement("gsLst", _nsMainDrawing);
            for (int i = 0; i < gfills.GetLength(0); i++)
            {
                writer.WriteStartElement("gs", _nsMainDrawing);
                writer.WriteAttributeString("pos", gfills[i, 0]);
                writer.WriteStartElement("schemeClr", _nsMainDrawing);
                writer.WriteAttributeString("val", "phClr");
                // A zero-length cell skips only that child; the stop itself is still written with
                // its position and color.
                if (gfills[i, 1].Length > 0)
                {
                    writer.WriteStartElement("tint", _nsMainDrawing);
                    writer.WriteAttributeString("val", gfills[i, 1]);
                    writer.WriteEndElement();
                }
                if (gfills[i, 2].Length > 0)
                {
                    writer.WriteStartElement("shade", _nsMainDrawing);
                    writer.WriteAttributeString("val", gfills[i, 2]);
                    writer.WriteEndElement();
                }
                if (gfills[i, 3].Length > 0)
                {
                    writer.WriteStartElement("satMod", _nsMainDrawing);
                    writer.WriteAttributeString("val", gfills[i, 3]);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            // A non-empty path sets the path attribute and a fillToRect with all four edges at
            // 100000. Otherwise the fill is linear, and scaled is written as "1" or "0".
            if (path.Length > 0)
            {
                writer.WriteStartElement("path", _nsMainDrawing);
                writer.WriteAttributeString("path", path);
                writer.WriteStartElement("fillToRect", _nsMainDrawing);
                writer.WriteAttributeString("l", "100000");
                writer.WriteAttributeString("t", "100000");
                writer.WriteAttributeString("r", "100000");
                writer.WriteAttributeString("b", "100000");
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            else
            {
                writer.WriteStartElement("lin", _nsMainDrawing);
                writer.WriteAttributeString("ang", "16200000");
                writer.WriteAttributeString("scaled", scaled ? "1" : "0");
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
    }
}
