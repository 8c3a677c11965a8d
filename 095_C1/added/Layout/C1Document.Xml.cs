// The XML form of a document made in code, in no part: this edition's serializer (C1Serializer with its
// props tables, the XML writer and node reader) writes what the model serializes itself (borders, visual primitives);
// the document, its sections and render objects and the styles have no serialization of their own here, so each is
// written through a small IC1Serializable wrapper named by a type alias (Section, Paragraph, Text, Image, Area,
// Table, Cell, Style). What is written: the measurement units, the document's style, per section its default page
// settings and objects; per object its name, position, layout break and the values set in its style; a paragraph's
// runs (text with a style; a value run is written as its text); an image's picture; a table's column count; the
// objects of areas, cells and sections. Loading clears the document and builds the same objects again, so a
// C1DocumentLayout of the loaded document gives the same pages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using C1.Win.Document.Serialization;
using C1.Win.Interop;

namespace C1.Win.Document
{
    public partial class C1Document
    {
        private const string c_XmlRootName = "C1Document";

        /// <summary>Saves the document (its body of render objects and styles) to a file in its XML form.</summary>
        public void Save(string fileName)
        {
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                Save(stream);
        }

        /// <summary>Saves the document (its body of render objects and styles) to a stream in its XML form.</summary>
        public void Save(Stream stream)
        {
            var settings = new XmlWriterSettings { Indent = true };
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
                new C1Serializer { Aliases = XmlForm.Aliases }.Serialize(writer, new XmlForm.DocumentXml(this), c_XmlRootName);
        }

        /// <summary>Replaces the document's content with the one saved in a file by <see cref="Save(string)"/>.</summary>
        public void Load(string fileName)
        {
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                Load(stream);
        }

        /// <summary>Replaces the document's content with the one saved in a stream by <see cref="Save(Stream)"/>.</summary>
        public void Load(Stream stream)
        {
            XmlNodeWrapperBase root = XmlDocumentWrapper.FromStream(stream).Root.GetFirstChild();
            if (root == null || root.GetName() != c_XmlRootName)
                throw new FormatException("The stream holds no " + c_XmlRootName + " element.");
            Clear();
            new C1Serializer { Aliases = XmlForm.Aliases }.Deserialize(root, new XmlForm.DocumentXml(this));
        }

        private static class XmlForm
        {
            public static readonly TypeAliases Aliases = CreateAliases();

            private static TypeAliases CreateAliases()
            {
                var aliases = new TypeAliases();
                aliases.RegisterTypeAlias(typeof(SectionXml), "Section", 1);
                aliases.RegisterTypeAlias(typeof(ParagraphXml), "Paragraph", 2);
                aliases.RegisterTypeAlias(typeof(TextXml), "Text", 3);
                aliases.RegisterTypeAlias(typeof(ImageXml), "Image", 4);
                aliases.RegisterTypeAlias(typeof(AreaXml), "Area", 5);
                aliases.RegisterTypeAlias(typeof(TableXml), "Table", 6);
                aliases.RegisterTypeAlias(typeof(CellXml), "Cell", 7);
                aliases.RegisterTypeAlias(typeof(StyleXml), "Style", 8);
                return aliases;
            }

            // The wrapper of a render object, by the object's kind.
            private static ObjectXml Wrap(RenderObject ro)
            {
                if (ro is RenderSection) return new SectionXml { Object = ro };
                if (ro is RenderParagraph) return new ParagraphXml { Object = ro };
                if (ro is RenderImage) return new ImageXml { Object = ro };
                if (ro is RenderTable) return new TableXml { Object = ro };
                if (ro is RenderTableCell) return new CellXml { Object = ro };
                if (ro is RenderArea) return new AreaXml { Object = ro };
                throw new NotSupportedException(string.Format("{0} has no XML form.", ro.GetType().Name));
            }

            private static List<ObjectXml> Wrap(RenderObjectCollection objects)
            {
                var list = new List<ObjectXml>();
                foreach (RenderObject ro in objects)
                    list.Add(Wrap(ro));
                return list;
            }

            private static void ReadObjects(C1ReaderBase reader, RenderObjectCollection objects)
            {
                foreach (object item in reader.ReadCollection(new ArrayList(), typeof(ArrayList)))
                    objects.Add(((ObjectXml)item).Object);
            }

            public class DocumentXml : IC1Serializable
            {
                private static readonly C1PropsTable<DocumentXml> s_PropsTable = CreatePropsTable();
                private readonly C1Document _document;

                public DocumentXml(C1Document document)
                {
                    _document = document;
                }

                private static C1PropsTable<DocumentXml> CreatePropsTable()
                {
                    var table = new C1PropsTable<DocumentXml>();
                    table.RegisterProp("MeasurementUnits",
                        (w, o) => w.WriteEnum("MeasurementUnits", o._document.MeasurementUnits),
                        (r, o) => o._document.MeasurementUnits = r.ReadEnum<UnitTypeEnum>());
                    table.RegisterProp("Style",
                        (w, o) => StyleXml.Write(w, o._document.Style),
                        (r, o) => StyleXml.Read(r, o._document.Style));
                    table.RegisterProp("Sections",
                        (w, o) => w.WriteCollection("Sections", Wrap(o._document.Body.Sections), false, false, false, true),
                        (r, o) => ReadObjects(r, o._document.Body.Sections));
                    return table;
                }

                void IC1Serializable.Serialize(C1WriterBase writer) { s_PropsTable.Serialize(writer, this); }
                void IC1Serializable.Deserialize(C1ReaderBase reader) { s_PropsTable.Deserialize(reader, this); }
                void IC1Serializable.ReadProp(C1ReaderBase reader) { }
            }

            // The values set in a style (not the inherited ones), each under its property's name.
            public class StyleXml : IC1Serializable
            {
                // The style's property names by key (Style.c_prop*).
                private static readonly string[] s_Names =
                {
                    "Spacing", "Borders", "Padding", "ImageAlign", "BackgroundImageAlign", "BackgroundImage", "BackColor",
                    "Brush", "ForeColor", "FontName", "FontSize", "FontStyle", "FontWeight", "TextDecoration",
                    "TextPosition", "TextAlignHorz", "TextAlignVert", "WordWrap", "WordWrapMode", "LineSpacing",
                    "TreatLastLineNotEndOfParagraph", "EolIsEndOfParagraph", "MeasureTrailingSpaces", "MinOrphanLines",
                    "TextIndent", "CharSpacing", "CharWidth", "HyperlinkAttrs", "ActiveHyperlinkAttrs",
                    "VisitedHyperlinkAttrs", "HoverHyperlinkAttrs", "Rotation", "ShapeLine", "ShapeFillBrush",
                    "ShapeFillColor", "Shadow", "ClientAreaOnly", "Culture", "RightToLeft", "WritingMode", "FontStretch",
                    "TextAngle", "TextFitMode",
                };

                private Style _style;

                public static void Write(C1WriterBase writer, Style style)
                {
                    if (!style.IsEmpty())
                        writer.WriteObject("Style", new StyleXml { _style = style }, false, false);
                }

                public static void Read(C1ReaderBase reader, Style style)
                {
                    reader.ReadObject(new StyleXml { _style = style }, typeof(StyleXml));
                }

                void IC1Serializable.Serialize(C1WriterBase writer)
                {
                    for (int key = 0; key < Style.c_propMax; key++)
                    {
                        if (_style.GetPropIndex(key) < 0)
                            continue;
                        object value = _style.GetPropValue(key);
                        if (value is Thickness)
                            writer.WriteThickness(s_Names[key], (Thickness)value);
                        else if (value is CultureInfo)
                            writer.WriteCultureInfo(s_Names[key], (CultureInfo)value);
                        else
                            writer.WriteObject(s_Names[key], value, false, C1TypeNameEncodingMode.FullName, true);
                    }
                }

                void IC1Serializable.Deserialize(C1ReaderBase reader)
                {
                    while (reader.ReadProp())
                    {
                        int key = Array.IndexOf(s_Names, reader.PropName);
                        if (key < 0)
                            continue;
                        object value;
                        if (key == Style.c_propSpacing || key == Style.c_propPadding)
                            value = reader.ReadThickness();
                        else if (key == Style.c_propCulture)
                            value = reader.ReadCultureInfo();
                        else
                            value = reader.ReadObject(null, null);
                        if (value != null)
                            _style.SetPropValue(key, value);
                    }
                }

                void IC1Serializable.ReadProp(C1ReaderBase reader) { }
            }

            // A render object: its name, position, layout break and style, then what its kind adds.
            public abstract class ObjectXml : IC1Serializable
            {
                public RenderObject Object;

                protected ObjectXml(RenderObject ro)
                {
                    Object = ro;
                }

                protected virtual void WriteContent(C1WriterBase writer)
                {
                }

                protected virtual void ReadContent(C1ReaderBase reader)
                {
                }

                void IC1Serializable.Serialize(C1WriterBase writer)
                {
                    writer.WriteIfNotNullOrEmpty("Name", Object.Name);
                    C1Position position = Object.Position;
                    if (position != null)
                        writer.WriteString("Position", string.Join(";", new string[] { position.X, position.Y, position.Width, position.Height }));
                    writer.WriteEnum("LayoutBreak", Object.LayoutBreak, LayoutBreak.None);
                    StyleXml.Write(writer, Object.Style);
                    WriteContent(writer);
                }

                void IC1Serializable.Deserialize(C1ReaderBase reader)
                {
                    while (reader.ReadProp())
                    {
                        switch (reader.PropName)
                        {
                            case "Name":
                                Object.Name = reader.ReadString();
                                break;
                            case "Position":
                                string[] parts = reader.ReadString().Split(';');
                                Object.Position = new C1Position(parts[0], parts[1], parts[2], parts[3]);
                                break;
                            case "LayoutBreak":
                                Object.LayoutBreak = reader.ReadEnum<LayoutBreak>();
                                break;
                            case "Style":
                                StyleXml.Read(reader, Object.Style);
                                break;
                            default:
                                ReadContent(reader);
                                break;
                        }
                    }
                }

                void IC1Serializable.ReadProp(C1ReaderBase reader) { }
            }

            // An object with objects in it: a section, an area, a table, a cell.
            public abstract class ContainerXml : ObjectXml
            {
                protected ContainerXml(RenderObject ro) : base(ro) { }

                protected override void WriteContent(C1WriterBase writer)
                {
                    if (Object.HasChildObjects)
                        writer.WriteCollection("Objects", Wrap(Object.ChildObjects), false, false, false, true);
                }

                protected override void ReadContent(C1ReaderBase reader)
                {
                    if (reader.PropName == "Objects")
                        ReadObjects(reader, Object.ChildObjects);
                }
            }

            public class SectionXml : ContainerXml
            {
                public SectionXml() : base(new RenderSection()) { }

                protected override void WriteContent(C1WriterBase writer)
                {
                    PageLayout layout = ((RenderSection)Object).PageLayouts.Default;
                    C1PageSettings ps = layout == null ? null : layout.PageSettings;
                    if (ps != null)
                        writer.WriteString("PageSettings", string.Join(";", new string[] { ps.Width, ps.Height, ps.LeftMargin, ps.TopMargin, ps.RightMargin, ps.BottomMargin }));
                    base.WriteContent(writer);
                }

                protected override void ReadContent(C1ReaderBase reader)
                {
                    if (reader.PropName == "PageSettings")
                    {
                        string[] parts = reader.ReadString().Split(';');
                        var ps = new C1PageSettings
                        {
                            Width = parts[0], Height = parts[1],
                            LeftMargin = parts[2], TopMargin = parts[3], RightMargin = parts[4], BottomMargin = parts[5],
                        };
                        ((RenderSection)Object).PageLayouts.Default = new PageLayout(ps);
                    }
                    else
                        base.ReadContent(reader);
                }
            }

            public class AreaXml : ContainerXml
            {
                public AreaXml() : base(new RenderArea()) { }
            }

            public class CellXml : ContainerXml
            {
                public CellXml() : base(new RenderTableCell()) { }
            }

            public class TableXml : ContainerXml
            {
                public TableXml() : base(new RenderTable()) { }

                protected override void WriteContent(C1WriterBase writer)
                {
                    // The column count first: the cells are read into rows of it.
                    writer.WriteInt("ColumnCount", ((RenderTable)Object).ColumnCount);
                    base.WriteContent(writer);
                }

                protected override void ReadContent(C1ReaderBase reader)
                {
                    if (reader.PropName == "ColumnCount")
                        ((RenderTable)Object).ColumnCount = reader.ReadInt();
                    else
                        base.ReadContent(reader);
                }
            }

            public class ParagraphXml : ObjectXml
            {
                public ParagraphXml() : base(new RenderParagraph()) { }

                protected override void WriteContent(C1WriterBase writer)
                {
                    var runs = new List<TextXml>();
                    foreach (RenderParagraphObject po in ((RenderParagraph)Object).Content)
                        runs.Add(new TextXml { Object = po });
                    writer.WriteCollection("Content", runs, false, false, false, true);
                }

                protected override void ReadContent(C1ReaderBase reader)
                {
                    if (reader.PropName != "Content")
                        return;
                    RenderParagraphContent content = ((RenderParagraph)Object).Content;
                    foreach (object item in reader.ReadCollection(new ArrayList(), typeof(ArrayList)))
                        content.Add(((TextXml)item).Object);
                }
            }

            // A run of a paragraph: its text and style (a run of another kind is written as its text).
            public class TextXml : IC1Serializable
            {
                public RenderParagraphObject Object = new RenderParagraphText();

                void IC1Serializable.Serialize(C1WriterBase writer)
                {
                    writer.WriteString("Text", Object.TextContent ?? string.Empty);
                    StyleXml.Write(writer, Object.Style);
                }

                void IC1Serializable.Deserialize(C1ReaderBase reader)
                {
                    while (reader.ReadProp())
                    {
                        if (reader.PropName == "Text")
                            ((RenderParagraphText)Object).Text = reader.ReadString();
                        else if (reader.PropName == "Style")
                            StyleXml.Read(reader, Object.Style);
                    }
                }

                void IC1Serializable.ReadProp(C1ReaderBase reader) { }
            }

            public class ImageXml : ObjectXml
            {
                public ImageXml() : base(new RenderImage()) { }

                protected override void WriteContent(C1WriterBase writer)
                {
                    var ri = (RenderImage)Object;
                    writer.WriteIfNotNullOrEmpty("ImageName", ri.ImageName);
                    // Only an image set on the object; one named from the dictionary is found by its name.
                    C1Image image = string.IsNullOrEmpty(ri.ImageName) ? ri.Image : null;
                    if (image != null)
                        writer.WriteBytes("Picture", image.Data);
                }

                protected override void ReadContent(C1ReaderBase reader)
                {
                    var ri = (RenderImage)Object;
                    if (reader.PropName == "ImageName")
                        ri.ImageName = reader.ReadString();
                    else if (reader.PropName == "Picture")
                        ri.Image = new C1Image(reader.ReadBytes());
                }
            }
        }
    }
}
