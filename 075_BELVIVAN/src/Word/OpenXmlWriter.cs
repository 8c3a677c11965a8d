/*
 * Writes an ElbeLioDocument as a WordprocessingML package into a C1 zip archive. Each part is
 * rendered into a memory stream by its own Save method and stored as a zip entry: relationships,
 * app and core properties, styles, settings, web settings, document body, font table, optional
 * numbering and theme. While the parts are written, the writer collects shared state: per-domain
 * lists of relationship targets, a map from file extension to content type, and a map of images
 * already stored. The relationship files and [Content_Types].xml are written last because they are
 * built from that collected state. Save(C1ZipFile) sets the _zip field that SaveImage writes into,
 * so it must run before any image is saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BELVIVAN.Word.Objects;
using System.Xml;
using System.IO;
using C1.Zip;
using BELVIVAN.Word.Canvas;
using System.Reflection;
using System.Globalization;

namespace BELVIVAN.Word
{
    internal partial class OpenXmlWriter
    {
        /// <summary>
        /// Namespace URIs for the parts written by this partial class. They are passed to
        /// WriteStartElement and emitted as xmlns declarations, so changing a value changes the XML
        /// namespace that every consumer of the package sees.
        /// </summary>
        internal const string _word = "http://schemas.microsoft.com/office/word";
        internal const string _nsMain = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        internal const string _nsRelationships = "http://schemas.openxmlformats.org/package/2006/relationships";
        internal const string _nsOfficeRelationships = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        internal const string _nsPic = "http://schemas.openxmlformats.org/drawingml/2006/picture";
        internal const string _nsContextType = "http://schemas.openxmlformats.org/package/2006/content-types";
        internal const string _nsMainDrawing = "http://schemas.openxmlformats.org/drawingml/2006/main";
        internal const string _nsSheetDrawing = "http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing";
        internal const string _nsCanvas = "http://schemas.microsoft.com/office/word/2010/wordprocessingCanvas";
        internal const string _nsMarkup = "http://schemas.openxmlformats.org/markup-compatibility/2006";
        internal const string _nsExProperties = "http://schemas.openxmlformats.org/officeDocument/2006/extended-properties";
        internal const string _nsPropsVTypes = "http://schemas.openxmlformats.org/officeDocument/2006/docPropsVTypes";
        internal const string _nsCoreProps = "http://schemas.openxmlformats.org/package/2006/metadata/core-properties";
        internal const string _nsSchemaLibrary = "http://schemas.openxmlformats.org/schemaLibrary/2006/main";
        internal const string _nsDc = "http://purl.org/dc/elements/1.1/";
        internal const string _nsDcTerms = "http://purl.org/dc/terms/";
        internal const string _nsDcMiType = "http://purl.org/dc/dcmitype/";
        internal const string _nsXsi = "http://www.w3.org/2001/XMLSchema-instance";
        internal const string _nsMath = "http://schemas.openxmlformats.org/officeDocument/2006/math";
        internal const string _nsVml = "urn:schemas-microsoft-com:vml";
        internal const string _nsWord = "urn:schemas-microsoft-com:office:word";
        internal const string _nsOffice = "urn:schemas-microsoft-com:office:office";
        internal const string _nsDrawing2006 = "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing";
        internal const string _nsDrawing2010 = "http://schemas.microsoft.com/office/word/2010/wordprocessingDrawing";
        internal const string _nsMl2018 = "http://schemas.microsoft.com/office/word/2018/wordml";
        internal const string _nsMl2012 = "http://schemas.microsoft.com/office/word/2012/wordml";
        internal const string _nsMl2010 = "http://schemas.microsoft.com/office/word/2010/wordml";
        internal const string _nsGroup2010 = "http://schemas.microsoft.com/office/word/2010/wordprocessingGroup";
        internal const string _nsInk2010 = "http://schemas.microsoft.com/office/word/2010/wordprocessingInk";
        internal const string _nsMl2006 = "http://schemas.microsoft.com/office/word/2006/wordml";
        internal const string _nsShape2010 = "http://schemas.microsoft.com/office/word/2010/wordprocessingShape";

        /// <summary>
        /// Maps an image's hash code to the media path it was stored under, so SaveImage writes a
        /// bitmap's bytes once and reuses that path on later calls.
        /// </summary>
        private Dictionary<int, string> _media;
        /// <summary>
        /// Maps a file extension to its content type, and each key becomes a Default element in
        /// [Content_Types].xml. The constructor seeds it with rels and xml, and SaveImage adds
        /// image formats as they appear.
        /// </summary>
        private Dictionary<string, string> _extensions;
        /// <summary>
        /// Maps a relationship domain, such as "document", to an ordered list of targets relative
        /// to word/. List order decides the rId each target receives in SaveRelationships, so
        /// entries must not be reordered or removed once added.
        /// </summary>
        private Dictionary<string, List<string>> _relations;
        private List<string> _bookmarks;
        private ElbeLioDocument _document;
        private C1ZipFile _zip;
        private string _style;
        /// <summary>
        /// Name of the part whose relations are currently being collected. SaveImage and Save index
        /// _relations with it, so it must be a key already present there or the dictionary indexer
        /// throws KeyNotFoundException.
        /// </summary>
        private string _domain;
        private bool _pageBreak;
        /// <summary>
        /// Counter for media file names. It is incremented before use, so the first new image
        /// becomes media/image1 with its extension.
        /// </summary>
        private int _imgCnt;
        private int _imgId;
        private Dictionary<ShapeType, int> _shapeIdxs = new Dictionary<ShapeType, int>();

        /// <summary>
        /// Creates the empty collections and registers the two XML content types every package
        /// needs. It also creates the relation list for the "document" domain, which Save then
        /// fills as styles, settings and later parts are written.
        /// </summary>
        public OpenXmlWriter(ElbeLioDocument document)
        {
            _relations = new Dictionary<string, List<string>>();
            _extensions = new Dictionary<string, string>();
            _media = new Dictionary<int, string>();
            _bookmarks = new List<string>();
            _extensions.Add("rels", "application/vnd.openxmlformats-package.relationships+xml");
            _extensions.Add("xml", "application/xml");
            _document = document;
            _domain = "document";
            _relations.Add(_domain, new List<string>());
            _imgId = 1025;
        }

        #region Save
        /// <summary>
        /// Opens a C1ZipFile on fileName, applies best compression to the entries that follow and
        /// delegates to Save(C1ZipFile). The using block disposes the archive after all parts are
        /// added, including when writing throws.
        /// </summary>
        internal void Save(string fileName)
        {
            using (var zip = new C1ZipFile(fileName, true))
            {
                zip.CompressionLevel = CompressionLevelEnum.BestCompression;
                Save(zip);
            }
        }

        /// <summary>
        /// Writes the package parts in a fixed order that matters. Styles, settings and webSettings
        /// are added to the document relation list first so SaveRelationships can give them rId3,
        /// rId2 and rId1. The relationship files and [Content_Types].xml come last because they are
        /// built from _relations and _extensions, which the earlier steps and SaveImage fill.
        /// </summary>
        internal void Save(C1ZipFile zip)
        {
            List<string> types = new List<string>();
            // Kept in a field so SaveImage can add media entries to this same archive while other
            // parts are being written.
            _zip = zip;

            // Main relationships.
            using(var ms = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(ms))
                {
                    SaveMainRelationships(writer);
                    // Flush pushes the XmlWriter's buffered output into the memory stream before
                    // AddEntry uses it; without it the entry could lack its buffered tail. Every
                    // part below follows the same pattern.
                    writer.Flush();
                    AddEntry(zip, ms, "_rels/.rels", 3);
                }
            }

            // Extended properties.
            using (var ms = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(ms))
                {
                    SaveAppProperties(writer);
                    writer.Flush();
                    AddEntry(zip, ms, "docProps/app.xml", 3);
                }
            }

            // Core properties.
            using(var ms = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(ms))
                {
                    SaveCoreProperties(writer);
                    writer.Flush();
                    AddEntry(zip, ms, "docProps/core.xml", 3);
                }
            }
          
            // Style resource
            using(var ms = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(ms))
                {
                    SaveStyles(writer);
                    writer.Flush();
                    // Styles is index 0 in the document relation list, which SaveRelationships
                    // maps to rId3.
                    _relations[_domain].Add("styles.xml");
                    AddEntry(zip, ms, "word/styles.xml", 3);
                }
            }
                

            // Settings
            using(var ms = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(ms))
                {
                    SaveSettings(writer);
                    writer.Flush();
                    // Settings is index 1, which maps to rId2.
                    _relations[_domain].Add("settings.xml");
                    AddEntry(zip, ms, "word/settings.xml", 3);
                }
            }
                

            // WebSettings
            using(var ms = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(ms))
                {
                    SaveWebSettings(writer);
                    writer.Flush();
                    // WebSettings is index 2, which maps to rId1. Targets added after this, such
                    // as images, fontTable, numbering and theme, get the rId of their index plus
                    // one, starting at rId4.
                    _relations[_domain].Add("webSettings.xml");
                    AddEntry(zip, ms, "word/webSettings.xml", 3);
                }
            }

            // Document
            using (var ms = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(ms))
                {
                    // document.xml is not added to the document relation list, because the
                    // package-level .rels from SaveMainRelationships already points to it.
                    SaveDocument(writer);
                    writer.Flush();
                    AddEntry(zip, ms, "word/document.xml", 3);
                }
            }
               

            // FontTable
            using(var ms = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(ms))
                {
                    SaveFontTable(writer);
                    writer.Flush();
                    _relations[_domain].Add("fontTable.xml");
                    AddEntry(zip, ms, "word/fontTable.xml", 3);
                }
            }

            // Numbering
            var listTable = _document.Inner.ListTable;
            // numbering.xml and its relation exist only when the document has a list table;
            // otherwise the package has no numbering part.
            if (listTable != null)
            {
                using (var ms = new MemoryStream())
                {
                    using (var writer = XmlWriter.Create(ms))
                    {
                        SaveNumbering(writer, listTable);
                        writer.Flush();
                        _relations[_domain].Add("numbering.xml");
                        AddEntry(zip, ms, "word/numbering.xml", 3);
                    }
                }
            }
            // Theme
            
            using(var ms = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(ms))
                {
                    SaveTheme(writer);
                    writer.Flush();
                    // The relation target is relative to word/, while the zip entry path carries
                    // the word/ prefix.
                    _relations[_domain].Add(@"theme/theme1.xml");
                    AddEntry(zip, ms, "word/theme/theme1.xml", 3);
                }
            }

            // write relationships
            foreach (var domain in _relations.Keys)
            {
                if (_relations[domain].Count > 0)
                {
                    
                    using (var ms = new MemoryStream())
                    {
                        using (var writer = XmlWriter.Create(ms))
                        {
                            SaveRelationships(writer, domain);
                            writer.Flush();
                            AddEntry(zip, ms, string.Format("word/_rels/{0}.xml.rels", domain), 3);
                        }
                    }
                }
            }

            // write used extensions
            using(var ms = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(ms))
                {
                    // Written after every other part so that each extension registered by
                    // SaveImage is listed as a Default.
                    SaveContextType(writer, types.ToArray());
                    writer.Flush();
                    AddEntry(zip, ms, "[Content_Types].xml", 3);
                }
            }
               
        }
        #endregion

        #region Save MainRelationships
        /// <summary>
        /// Writes the package-level relationships. Ids run in reverse of array order: with cnt = 3,
        /// app.xml gets rId3, core.xml gets rId2 and document.xml gets rId1.
        /// </summary>
        private void SaveMainRelationships(XmlWriter writer)
        {
            // WriteStartDocument(true) emits standalone="yes" in the XML declaration. The raw
            // newline puts the root element on its own line, and every part writer here starts the
            // same way.
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement(string.Empty, "Relationships", _nsRelationships);
            writer.WriteAttributeString("xmlns", _nsRelationships);

            string[,] propList = new string[,] {
                {"docProps/app.xml", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/extended-properties"},
                {"docProps/core.xml", "http://schemas.openxmlformats.org/package/2006/relationships/metadata/core-properties"},
                {"word/document.xml", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument"}
            };
            int cnt = propList.GetLength(0);


            for (int i = 0; i < cnt; i++)
            {
                writer.WriteStartElement("Relationship");
                writer.WriteAttributeString("Id", "rId" + (cnt - i).ToString());
                writer.WriteAttributeString("Type", propList[i, 1]);
                writer.WriteAttributeString("Target", propList[i, 0]);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }
        #endregion

        #region SaveRelationships
        /// <summary>
        /// Writes the relationships of one domain from its target list. GetRelationType derives the
        /// type string from the target, and that string is appended to the officeDocument
        /// relationships URI. Hyperlink targets are marked External so consumers do not look for
        /// them inside the package.
        /// </summary>
        private void SaveRelationships(XmlWriter writer, string domain)
        {
            var _rel = _relations[domain];

            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement(string.Empty, "Relationships", _nsRelationships);
            writer.WriteAttributeString("xmlns", _nsRelationships);

            for (int i = 0; i < _rel.Count; i++)
            {
                // For the document domain, the first three targets get reversed Ids: index 0 →
                // rId3, 1 → rId2 and 2 → rId1. From index 3 on, and in every other domain, the Id
                // is the index plus one, so Ids never collide.
                int r = (i < 3 && domain.Equals("document")) ? 3 - i : i + 1;
                var target = _rel[i].ToString();
                var rtype = GetRelationType(target);

                writer.WriteStartElement("Relationship");
                writer.WriteAttributeString("Id", "rId" + r.ToString());
                writer.WriteAttributeString("Type", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/" + rtype);
                writer.WriteAttributeString("Target", target);
                if (rtype.Equals("hyperlink"))
                {
                    writer.WriteAttributeString("TargetMode", "External");
                }
                writer.WriteEndElement();

            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }
        #endregion

        #region Save AppProperties
        /// <summary>
        /// Writes docProps/app.xml. The page, word, character, line and paragraph counts come from
        /// _document.Statistics. Template, total time, security level and the boolean flags are
        /// fixed values.
        /// </summary>
        private void SaveAppProperties(XmlWriter writer)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement(string.Empty, "Properties", _nsExProperties);
            writer.WriteAttributeString("xmlns", _nsExProperties);
            writer.WriteAttributeString("xmlns", "vt", null, _nsPropsVTypes);
            writer.WriteStartElement("Template");
            writer.WriteValue("Normal");
            writer.WriteEndElement();

            writer.WriteStartElement("TotalTime");
            writer.WriteValue("1");
            writer.WriteEndElement();

            int page, word, charc, charc_s, line, par;
            _document.Statistics(out page, out word, out charc, out charc_s, out line, out par);

            writer.WriteStartElement("Pages");
            writer.WriteValue(page.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("Words");
            writer.WriteValue(word.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("Characters");
            writer.WriteValue(charc.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("Application");
            writer.WriteValue(_document.Creator);
            writer.WriteEndElement();

            writer.WriteStartElement("DocSecurity");
            writer.WriteValue("0");
            writer.WriteEndElement();

            writer.WriteStartElement("Lines");
            writer.WriteValue(line.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("Paragraphs");
            writer.WriteValue(par.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("ScaleCrop");
            writer.WriteValue("false");
            writer.WriteEndElement();

            var _manager = _document.Info.Manager;
            // The Manager element is omitted when Manager is the empty string.
            if (_manager != string.Empty)
            {
                writer.WriteStartElement("Manager");
                writer.WriteValue(_manager);
                writer.WriteEndElement();
            }

            var _company = _document.Info.Company;
            // An empty Company falls back to Environment.UserDomainName of the running process.
            if (_company == string.Empty)
                _company = Environment.UserDomainName;
            writer.WriteStartElement("Company");
            writer.WriteValue(_company);
            writer.WriteEndElement();

            writer.WriteStartElement("LinksUpToDate");
            writer.WriteValue("false");
            writer.WriteEndElement();

            writer.WriteStartElement("CharactersWithSpaces");
            // Adds the two character counts from Statistics: for example, 100 and 20 give 120.
            writer.WriteValue((charc + charc_s).ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("SharedDoc");
            writer.WriteValue("false");
            writer.WriteEndElement();

            writer.WriteStartElement("HyperlinksChanged");
            writer.WriteValue("false");
            writer.WriteEndElement();

            writer.WriteStartElement("AppVersion");

            // An assembly FullName has the form "Name, Version=a.b.c.d, Culture=...,
            // PublicKeyToken=...", so splitting on commas puts " Version=a.b.c.d" at index 1.
            string[] version = Assembly.GetExecutingAssembly().FullName.Split(',');

            // Fallback that is used when any split yields too few parts or the decimal conversion
            // fails.
            string _v = "2.0000";
            if (version.Length > 1)
            {
                version = version[1].Trim().Split('=');
                if (version.Length > 1)
                {
                    version = version[1].Trim().Split('.');
                    if (version.Length > 1)
                    {
                        // Keeps the first version part, adds one dot and then concatenates all
                        // later parts without separators, so a.b.c.d becomes "a.bcd". That string
                        // is parsed as a decimal and formatted with four decimal places.
                        StringBuilder _dm = new StringBuilder();
                        _dm.Append(version[0]).Append('.');
                        for (int j = 1; j < version.Length; j++)
                        {
                            _dm.Append(version[j]);
                        }
                        // The invariant culture makes the dot the decimal separator regardless of
                        // the machine locale. Any conversion error is swallowed and leaves _v at
                        // its fallback.
                        try
                        {
                            _v = Convert.ToDecimal(_dm.ToString(), CultureInfo.InvariantCulture).ToString("0.0000", CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                        }
                    }
                }
            }

            writer.WriteValue(_v);
            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.WriteEndDocument();
        }
        #endregion

        #region Save CoreProperties
        /// <summary>
        /// Writes docProps/core.xml. Title, subject, creator and description use the Dublin Core
        /// namespace, and keywords, lastModifiedBy and revision use the core-properties namespace.
        /// Created and modified are dcterms timestamps marked xsi:type W3CDTF.
        /// </summary>
        private void SaveCoreProperties(XmlWriter writer)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement("cp", "coreProperties", _nsCoreProps);
            writer.WriteAttributeString("xmlns", "cp", null, _nsCoreProps);
            writer.WriteAttributeString("xmlns", "dc", null, _nsDc);
            writer.WriteAttributeString("xmlns", "dcterms", null, _nsDcTerms);
            writer.WriteAttributeString("xmlns", "dcmitype", null, _nsDcMiType);
            writer.WriteAttributeString("xmlns", "xsi", null, _nsXsi);

            writer.WriteStartElement("title", _nsDc);
            writer.WriteValue(_document.Info.Title);
            writer.WriteEndElement();

            writer.WriteStartElement("subject", _nsDc);
            writer.WriteValue(_document.Info.Subject);
            writer.WriteEndElement();

            writer.WriteStartElement("creator", _nsDc);
            writer.WriteValue(_document.Info.Author);
            writer.WriteEndElement();

            // The keywords element is omitted for an empty array. Otherwise the keywords are
            // joined with commas and no spaces, so {"a","b"} becomes "a,b".
            if (_document.Info.Keywords.Length > 0)
            {
                writer.WriteStartElement("keywords", _nsCoreProps);
                StringBuilder _sb = new StringBuilder();
                foreach (var _key in _document.Info.Keywords)
                {
                    if (_sb.Length > 0)
                        _sb.Append(',');
                    _sb.Append(_key);
                }

                writer.WriteValue(_sb.ToString());
                writer.WriteEndElement();
            }

            writer.WriteStartElement("description", _nsDc);
            writer.WriteValue(_document.Info.Comment);
            writer.WriteEndElement();

            writer.WriteStartElement("lastModifiedBy", _nsCoreProps);
            writer.WriteValue(_document.Info.Operator);
            writer.WriteEndElement();

            writer.WriteStartElement("revision", _nsCoreProps);
            writer.WriteValue("2");
            writer.WriteEndElement();

            var time = _document.Info.CreationTime;
            // DateTime.MinValue counts as unset, so the current local time is used before
            // GetUniversalTime formats the value. The modified time below is handled the same way.
            if (time == DateTime.MinValue)
                time = DateTime.Now;

            writer.WriteStartElement("created", _nsDcTerms);
            writer.WriteAttributeString("xsi", "type", _nsXsi, "dcterms:W3CDTF");
            writer.WriteValue(GetUniversalTime(time));
            writer.WriteEndElement();

            time = _document.Info.RevisionTime;
            if (time == DateTime.MinValue)
                time = DateTime.Now;

            writer.WriteStartElement("modified", _nsDcTerms);
            writer.WriteAttributeString("xsi", "type", _nsXsi, "dcterms:W3CDTF");
            writer.WriteValue(GetUniversalTime(time));
            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.WriteEndDocument();
        }
        #endregion

        #region SaveImage

        /// <summary>
        /// Stores an image as a media part of the current domain and returns its path relative to
        /// word/, which is also its relationship target.
        /// </summary>
        private string SaveImage(GrapeCity.Documents.Imaging.GcBitmap img, ImageFormat imgf)
        {
            // Registers the "image/" + extension content type once per extension, so
            // [Content_Types].xml gets one Default entry for it.
            string ext = GetImageExt(imgf);
            if (!_extensions.ContainsKey(ext))
                _extensions.Add(ext, "image/" + ext);

            string fn;
            // Images are keyed by GetHashCode. A hash already in _media reuses the stored file and
            // only adds a relation to the current domain if that domain lacks one, so a picture
            // used in two domains is stored once but referenced from both.
            var hash = img.GetHashCode();
            if (_media.ContainsKey(hash))
            {
                fn = _media[hash];
                if (!_relations[_domain].Contains(fn))
                {
                    _relations[_domain].Add(fn);
                }
                return fn;
            }

            _imgCnt++;
            // For example, if the third new image has the extension png, its path is
            // media/image3.png.
            fn = string.Format("media/image{0}.{1}", _imgCnt, ext);
            _relations[_domain].Add(fn);

            _media.Add(hash, fn);


            using (var ms = new MemoryStream())
            {
                // For a zero-width or zero-height bitmap nothing is written, but an empty entry is
                // still added so the relation target exists in the archive.
                if (img.PixelWidth > 0 && img.PixelHeight > 0)
                {
                    RtfPicture.SaveImage(ms, img, imgf);
                }
                // RtfPicture.SaveImage leaves the stream position after the written bytes, so it
                // is rewound before the stream is handed to AddEntry.
                ms.Seek(0, SeekOrigin.Begin);
                AddEntry(_zip, ms, "word\\" + fn, 0);
            }
            return fn;
        }
        #endregion

        #region Save ContextType
        /// <summary>
        /// Writes [Content_Types].xml. It contains one Default per registered extension, Overrides
        /// for document.xml and app.xml, one Override for each document-domain target except
        /// hyperlinks and images, and finally core.xml.
        /// </summary>
        private void SaveContextType(XmlWriter writer, string[] defaults)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement(string.Empty, "Types", _nsContextType);
            writer.WriteAttributeString("xmlns", _nsContextType);

            foreach (string _ext in _extensions.Keys)
            {
                writer.WriteStartElement("Default");
                writer.WriteAttributeString("Extension", _ext);
                writer.WriteAttributeString("ContentType", _extensions[_ext]);
                writer.WriteEndElement();
            }

            writer.WriteStartElement("Override");
            writer.WriteAttributeString("PartName", "/word/document.xml");
            writer.WriteAttributeString("ContentType", "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml");
            writer.WriteEndElement();

            writer.WriteStartElement("Override");
            writer.WriteAttributeString("PartName", "/docProps/app.xml");
            writer.WriteAttributeString("ContentType", "application/vnd.openxmlformats-officedocument.extended-properties+xml");
            writer.WriteEndElement();

            var mainRelation = _relations[_domain];

            foreach (var relation in mainRelation)
            {
                var rtypeStr = GetRelationType(relation);
                // Hyperlinks are external and images are covered by their extension's Default, so
                // neither gets an Override.
                if (!rtypeStr.StartsWith("hyperlink")
                    && rtypeStr != "image")
                {
                    writer.WriteStartElement("Override");
                    writer.WriteAttributeString("PartName", "/word/" + relation);
                    // A theme's content type lacks the wordprocessingml segment: theme gives
                    // application/vnd.openxmlformats-officedocument.theme+xml, while a type of
                    // styles gives
                    // application/vnd.openxmlformats-officedocument.wordprocessingml.styles+xml.
                    if (rtypeStr == "theme")
                        writer.WriteAttributeString("ContentType", "application/vnd.openxmlformats-officedocument." + rtypeStr + "+xml");
                    else
                        writer.WriteAttributeString("ContentType", "application/vnd.openxmlformats-officedocument.wordprocessingml." + rtypeStr + "+xml");
                    writer.WriteEndElement();
                }
            }

            writer.WriteStartElement("Override");
            writer.WriteAttributeString("PartName", "/docProps/core.xml");
            writer.WriteAttributeString("ContentType", "application/vnd.openxmlformats-package.core-properties+xml");
            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.WriteEndDocument();
        }
        #endregion
    }
}
