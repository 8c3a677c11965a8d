/*
 * Builds an ElbeLioDocument from a .docx package by reading its parts in a fixed order: content
 * types and relationships, then core properties, styles, theme colors, fonts and numbering, and
 * last the main document body. Each part is read in one forward XmlReader pass. Most body readers
 * start on an element, consume its subtree up to the matching end tag by comparing reader depth,
 * and return an Rtf object for the caller to attach. Relationship ids are resolved through
 * _relationships under the key held in _domain, and images and header or footer parts are opened
 * from the same zip while the body is being read. Shared state such as _merges, _bookmarks,
 * _clrSchema and _fontName links these methods, so parts must be read in the order Load uses, and
 * malformed input becomes a FormatException through DocxTest.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using BELVIVAN.Word.Canvas;
using BELVIVAN.Word.Objects;
using GrapeCity.Documents.Imaging;
using C1.Zip;

namespace BELVIVAN.Word
{
  /// <summary>
  /// Reads a .docx package into a ElbeLioDocument, one forward pass per part with XmlReader. Parsing
  /// helpers throw FormatException through DocxTest when the structure does not match what they
  /// expect, so a malformed part aborts the whole load.
  /// </summary>
  internal class OpenXmlReader
  {
    #region ** constant variables

    /// <summary>
    /// Namespace URIs for the main document markup and for relationship attributes; the parsing
    /// below compares element prefixes through GetName rather than namespace URIs.
    /// </summary>
    internal const string WordMain = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
    internal const string Relationships = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
    #endregion

    #region ** fields

    /// <summary>
    /// Relationship targets per source part. The outer key is "" for the package rels, "document"
    /// for document.xml.rels, or a header or footer file name such as header1. The inner key is the
    /// number left after the first three characters of the id are removed, so rId7 is stored under
    /// 7.
    /// </summary>
    private Dictionary<string, Dictionary<int, string>> _relationships;

    /// <summary>
    /// Content type per file extension, filled from the Default entries of [Content_Types].xml.
    /// </summary>
    private Dictionary<string, string> _extensions;

    /// <summary>
    /// Content type per part name, filled from the Override entries of [Content_Types].xml.
    /// </summary>
    private Dictionary<string, string> _relations;

    /// <summary>
    /// Theme color slots by name, such as dk1 and lt1, plus the bg1, bg2, tx1 and tx2 aliases that
    /// LoadThemes adds; ReadDrawingColor looks schemeClr values up here.
    /// </summary>
    private Dictionary<string, Color> _clrSchema;

    /// <summary>
    /// Packed spans for the table being read: the high 32 bits hold the vertical span in rows and
    /// the low bits the horizontal span in columns. ReadCell fills it, ReadTable applies it at
    /// &lt;/tbl&gt; and clears it when the next table starts.
    /// </summary>
    private Dictionary<RtfCell, long> _merges;

    /// <summary>
    /// Bookmark names in the order bookmarkStart elements were read. Each bookmarkEnd pops one, and
    /// the popped name is used only when the matching start cannot be found by its id.
    /// </summary>
    private Stack<string> _bookmarks;

    /// <summary>
    /// The package being loaded. LoadImage and LoadHeaderFooter open further entries from it while
    /// the body is parsed, so it has to stay open until Load returns.
    /// </summary>
    private C1ZipFile _zip;

    /// <summary>
    /// Font name from the ascii attribute of the styles' default run properties; ReadTextProperties
    /// falls back to it when a run names no font.
    /// </summary>
    private string _fontName;

    /// <summary>
    /// Culture from the lang element of styles.xml; until that is read it holds the current UI
    /// culture.
    /// </summary>
    private CultureInfo _ci;

    /// <summary>
    /// The object every Load step writes into; it is supplied by the caller, not created here.
    /// </summary>
    private ElbeLioDocument _document;
    /// <summary>
    /// Key of _relationships used to resolve r:id values: "document" normally, switched to a header
    /// or footer part name while that part is being read.
    /// </summary>
    private string _domain;
    #endregion

    #region ** object model

    /// <summary>
    /// Only prepares empty lookup tables; nothing is read until Load. _domain starts as "document"
    /// so ids in document.xml resolve through the rels that Load stores under that same key.
    /// </summary>
    public OpenXmlReader(ElbeLioDocument document)
    {
      _relations = new Dictionary<string, string>();
      _extensions = new Dictionary<string, string>();
      _relationships = new Dictionary<string, Dictionary<int, string>>();
      _clrSchema = new Dictionary<string, Color>();
      _bookmarks = new Stack<string>();
      _merges = new Dictionary<RtfCell, long>();
      _ci = CultureInfo.CurrentUICulture;
      _document = document;
      _domain = "document";
    }
    #endregion

    #region ** public methods

    /// <summary>
    /// Opens the package from a path and keeps it open for the whole parse, since images and header
    /// parts are opened from it while the body is read. The using block disposes the zip when
    /// parsing ends, also when a part throws.
    /// </summary>
    public void Load(string fileName)
    {
      using (var zip = new C1ZipFile(fileName))
      {
        zip.CompressionLevel = CompressionLevelEnum.BestCompression;
        Load(zip);
      }
    }

    /// <summary>
    /// Reads the parts in dependency order. Content types and relationships come first so r:id
    /// values can be resolved. Styles, the font table and numbering precede document.xml, whose
    /// paragraphs and tables look styles and list templates up by id. Parts opened without a null
    /// check are required: a missing entry gives a null stream and XmlReader.Create throws.
    /// </summary>
    public void Load(C1ZipFile zip)
    {
      var list = new List<string>();
      // Stored before any part is read, because LoadImage and LoadHeaderFooter take the archive
      // from this field rather than from a parameter.
      _zip = zip;

      // [Content_Types].xml must exist. Its tables are filled, but every part below is opened by a
      // fixed name, not looked up through them.
      using (Stream stream = GetZipStream(zip, "[Content_Types].xml"))
      using (XmlReader reader = XmlReader.Create(stream))
      {
        LoadContextType(reader);
      }

      using (Stream stream = GetZipStream(zip, "_rels/.rels"))
      using (XmlReader reader = XmlReader.Create(stream))
      {
        // Package-level relationships go under the empty key, which the id lookups in LoadImage,
        // LoadHeaderFooter and ReadHyperlink always skip.
        LoadRelationships(reader, String.Empty);
      }

      using (Stream stream = GetZipStream(zip, "word/_rels/document.xml.rels"))
      using (XmlReader reader = XmlReader.Create(stream))
      {
        // The key "document" matches the initial _domain, so relationship ids met in the body
        // resolve against this table.
        LoadRelationships(reader, "document");
      }

      // Core properties are optional; without the part the document info keeps whatever values it
      // already had.
      Stream zipStream = GetZipStream(zip, "docProps/core.xml");
      if (zipStream != null)
      {
        using (zipStream)
        using (XmlReader reader = XmlReader.Create(zipStream))
        {
          LoadCoreProperties(reader);
        }
      }

      zipStream = GetZipStream(zip, "word/settings.xml");
      if (zipStream != null)
      {
        using (zipStream)
        using (XmlReader.Create(zipStream))
        {
        }
      }

      zipStream = GetZipStream(zip, "word/webSettings.xml");
      if (zipStream != null)
      {
        using (zipStream)
        using (XmlReader.Create(zipStream))
        {
        }
      }

      // Styles are read before the font table; LoadFontTable clears _document.Inner.Fonts again,
      // so only the font table's own entries are added after this.
      using (Stream stream = GetZipStream(zip, "word/styles.xml"))
      using (XmlReader reader = XmlReader.Create(stream))
      {
        LoadStyles(reader);
      }

      // The theme is optional. Its color scheme fills _clrSchema, which ReadDrawingColor consults
      // when a color is given as a schemeClr.
      zipStream = GetZipStream(zip, "word/theme/theme1.xml");
      if (zipStream != null)
      {
        using (zipStream)
        using (XmlReader reader = XmlReader.Create(zipStream))
        {
          LoadThemes(reader);
        }
      }

      // The font table is required; a missing part makes XmlReader.Create throw.
      using (Stream stream = GetZipStream(zip, "word/fontTable.xml"))
      using (XmlReader reader = XmlReader.Create(stream))
      {
        LoadFontTable(reader);
      }

      // Numbering is optional. Without the part, LoadNumbering never runs, so
      // _document.Inner.ListTable is left as it was rather than reset.
      zipStream = GetZipStream(zip, "word/numbering.xml");
      if (zipStream != null)
      {
        using (zipStream)
        using (XmlReader reader = XmlReader.Create(zipStream))
        {
          LoadNumbering(reader);
        }
      }

      // The body is read last, after every lookup table it depends on has been filled.
      using (Stream stream = GetZipStream(zip, "word/document.xml"))
      using (XmlReader reader = XmlReader.Create(stream))
      {
        LoadDocument(reader);
      }
    }
    #endregion

    #region ** private methods

    /// <summary>
    /// Convenience overload that discards the entry size.
    /// </summary>
    private static Stream GetZipStream(C1ZipFile zip, string name)
    {
      long length;
      return GetZipStream(zip, name, out length);
    }

    /// <summary>
    /// Looks the entry up first with backslash separators and then with forward slashes, so
    /// word/media/image1.png matches either spelling inside the archive. Returns null with a length
    /// of -1 when neither exists; otherwise length is the uncompressed size and the caller must
    /// dispose the returned stream.
    /// </summary>
    private static Stream GetZipStream(C1ZipFile zip, string name, out long length)
    {
      length = -1;
      var entry = zip.Entries[name.Replace('/', '\\')];

      if (entry == null)
      {
        entry = zip.Entries[name.Replace('\\', '/')];
      }

      if (entry != null)
      {
        length = entry.SizeUncompressed;
        return entry.OpenReader();
      }

      return null;
    }

    /// <summary>
    /// Records the Default entries (extension to content type) and the Override entries (part name
    /// to content type) of [Content_Types].xml. Attributes may come in any order. A repeated
    /// extension or part name makes Dictionary.Add throw ArgumentException, which is not converted
    /// into FormatException.
    /// </summary>
    private void LoadContextType(XmlReader reader)
    {
      while (reader.Read())
      {
        if (reader.NodeType == XmlNodeType.Element)
        {
          switch (reader.Name)
          {
            // The root element carries no data; continue moves straight on to the next node.
            case "Types":
              continue;

            case "Default":
              {
                string extension = null;
                string contentType = null;
                while (reader.MoveToNextAttribute())
                {
                  switch (reader.Name)
                  {
                    case "Extension":
                      extension = reader.Value;
                      break;

                    case "ContentType":
                      contentType = reader.Value;
                      break;
                  }
                }

                DocxTest(extension != null || contentType != null);
                _extensions.Add(extension, contentType);
              }
              break;

            case "Override":
              {
                string partName = null;
                string contentType = null;
                while (reader.MoveToNextAttribute())
                {
                  switch (reader.Name)
                  {
                    case "PartName":
                      partName = reader.Value;
                      break;

                    case "ContentType":
                      contentType = reader.Value;
                      break;
                  }
                }

                DocxTest(partName != null || contentType != null);
                _relations.Add(partName, contentType);
              }
              break;
          }
        }
      }
    }

    /// <summary>
    /// Adds the table under domain before reading, so the key exists even for a part without
    /// Relationship elements. Each id loses its first three characters and the rest is parsed as an
    /// integer, so rId12 stores its Target under 12. A shorter id, a non-numeric remainder or a
    /// repeated number throws inside the try and is turned into FormatException. Adding the same
    /// domain twice makes _relationships.Add throw.
    /// </summary>
    private void LoadRelationships(XmlReader reader, string domain)
    {
      var rels = new Dictionary<int, string>();
      _relationships.Add(domain, rels);
      while (reader.Read())
      {
        if (reader.NodeType == XmlNodeType.Element)
        {
          switch (reader.Name)
          {
            // The root must sit at depth 0 and its first attribute must be the xmlns declaration;
            // any other layout is rejected as malformed.
            case "Relationships":
              DocxTest(reader.Depth == 0);
              DocxTest(reader.MoveToNextAttribute());
              DocxTest(reader.Name == "xmlns");
              break;

            case "Relationship":
              {
                string id = null;
                string type = null;
                string target = null;
                while (reader.MoveToNextAttribute())
                {
                  switch (reader.Name)
                  {
                    case "Id":
                      id = reader.Value;
                      break;

                    case "Type":
                      type = reader.Value;
                      break;

                    case "Target":
                      target = reader.Value;
                      break;

                    // TargetMode is read past without being stored, so external and internal
                    // targets are kept alike.
                    case "TargetMode":
                      break;
                  }
                }

                DocxTest(id != null || type != null);
                try
                {
                  int num = Convert.ToInt32(id.Substring(3));
                  rels.Add(num, target);
                }
                catch
                {
                  DocxTest(false);
                }
              }
              break;
          }
        }
      }
    }

    /// <summary>
    /// Copies core property values into _document.Info. An element only sets a flag; the next Text
    /// node supplies the value and clears that flag. Any other node type clears every flag, so an
    /// empty element such as &lt;dc:title&gt;&lt;/dc:title&gt; cannot pass its flag on to the text
    /// of a later element.
    /// </summary>
    private void LoadCoreProperties(XmlReader reader)
    {
      bool catchTitle = false;
      bool catchCreator = false;
      bool catchDescription = false;
      bool catchSubject = false;
      bool catchKeyword = false;
      bool catchModifiedBy = false;
      bool catchModified = false;
      bool catchCreated = false;
      while (reader.Read())
      {
        switch (reader.NodeType)
        {
          case XmlNodeType.Element:
            switch (reader.Name)
            {
              case "dc:creator":
                catchCreator = true;
                break;

              case "dc:title":
                catchTitle = true;
                break;

              case "dc:subject":
                catchSubject = true;
                break;

              case "cp:keywords":
                catchKeyword = true;
                break;

              case "dc:description":
                catchDescription = true;
                break;

              case "cp:lastModifiedBy":
                catchModifiedBy = true;
                break;

              case "dcterms:created":
                catchCreated = true;
                break;

              case "dcterms:modified":
                catchModified = true;
                break;
            }
            break;

          // Only the first set flag in this chain is consumed per text node; normally only one is
          // set, because the end tag after each value clears them all.
          case XmlNodeType.Text:
            if (catchCreator)
            {
              _document.Info.Author = reader.Value;
              catchCreator = false;
            }
            else if (catchTitle)
            {
              _document.Info.Title = reader.Value;
              catchTitle = false;
            }
            else if (catchSubject)
            {
              _document.Info.Subject = reader.Value;
              catchSubject = false;
            }
            else if (catchKeyword)
            {
              // Keywords are split on commas and semicolons without trimming: "a, b;c" gives "a",
              // " b" and "c".
              _document.Info.Keywords = reader.Value.Split(',', ';');
              catchKeyword = false;
            }
            else if (catchDescription)
            {
              _document.Info.Comment = reader.Value;
              catchDescription = false;
            }
            else if (catchModifiedBy)
            {
              _document.Info.Operator = reader.Value;
              catchModifiedBy = false;
            }
            else if (catchCreated)
            {
              // Both timestamps go through ToDateTimeFromUniversal, which throws FormatException
              // for anything other than the whole-second UTC form it parses.
              _document.Info.CreationTime = ToDateTimeFromUniversal(reader.Value);
              catchCreated = false;
            }
            else if (catchModified)
            {
              _document.Info.RevisionTime = ToDateTimeFromUniversal(reader.Value);
              catchModified = false;
            }
            break;

          // Reached for end tags and whitespace nodes; clearing here keeps a flag set by an
          // element with no text from being applied to unrelated text later.
          default:
            catchModified = catchCreated = catchModifiedBy = catchKeyword = catchSubject = catchDescription = catchCreator = catchTitle = false;
            break;
        }
      }
    }

    /// <summary>
    /// Resolves an image relationship id to a bitmap. All digits of the id are joined into the
    /// relationship number, so rId9 gives 9. The table used is the non-empty key equal to _domain,
    /// otherwise the first non-empty key enumerated; the package-level table under "" is never
    /// used. The target, prefixed with word\, is opened from _zip, and a missing entry throws
    /// FormatException.
    /// </summary>
    private GcBitmap LoadImage(string id)
    {
      var sb = new StringBuilder();
      foreach (var ch in id)
      {
        if (Char.IsDigit(ch))
        {
          sb.Append(ch);
        }
      }

      // An id without any digit makes Int32.Parse throw FormatException directly; a number missing
      // from the chosen table makes the lookup below throw KeyNotFoundException.
      int num = Int32.Parse(sb.ToString());
      var domain = string.Empty;
      foreach (var key in _relationships.Keys)
      {
        if (string.IsNullOrEmpty(key))
          continue;

        // The first non-empty key fills domain; later keys replace it only when their lower-cased
        // form equals _domain, so a matching key wins whatever the enumeration order.
        if (string.IsNullOrEmpty(domain) || key.ToLower().Equals(_domain))
          domain = key;
      }

      var rels = _relationships[domain];
      // A target of media/image1.png gives word\media/image1.png, which GetZipStream finds under
      // either separator style.
      var path = "word\\" + rels[num];
      using (Stream stream = GetZipStream(_zip, path))
      {
        DocxTest(stream != null);
        using (var ms = new MemoryStream())
        {
          // Copying first hands the decoder a seekable stream positioned at 0 that does not depend
          // on the zip entry stream, which is disposed when this method returns.
          stream.CopyTo(ms);
          ms.Position = 0;
          return RtfPicture.LoadImage(ms, path);
        }
      }
    }

    /// <summary>
    /// Fills _clrSchema from the theme's clrScheme. Each a: child inside a named scheme is a color
    /// slot, and ReadDrawingColor consumes that slot's own children, so this loop only sees the
    /// slot elements. The first non-transparent value for a name is kept, and lt1, lt2, dk1 and dk2
    /// are also stored as bg1, bg2, tx1 and tx2.
    /// </summary>
    private void LoadThemes(XmlReader reader)
    {
      var name = string.Empty;
      _clrSchema.Clear();

      while (reader.Read())
      {
        switch (reader.NodeType)
        {
          case XmlNodeType.Element:
            if (reader.Name == "a:clrScheme")
            {
              // The color scheme must sit at depth 2 of the theme part; anywhere else the load is
              // aborted.
              DocxTest(reader.Depth == 2);
              name = string.Empty;
              while (reader.MoveToNextAttribute())
              {
                if (reader.Name == "name")
                  name = reader.Value;

              }
            }
            else if (!string.IsNullOrEmpty(name) && reader.Name.StartsWith("a:"))
            {
              // Removing the two-character prefix turns a:dk1 into the key dk1.
              var cn = reader.Name.Substring(2);
              var vc = ReadDrawingColor(reader);
              // Transparent results, which ReadDrawingColor returns when it finds no usable color,
              // are not stored, so a later slot of the same name can still supply one.
              if (!RtfColor.IsTransparent(vc) && !_clrSchema.ContainsKey(cn))
              {
                _clrSchema.Add(cn, vc);
                switch (cn)
                {
                  case "lt1":
                    _clrSchema.Add("bg1", vc);
                    break;
                  case "lt2":
                    _clrSchema.Add("bg2", vc);
                    break;
                  case "dk1":
                    _clrSchema.Add("tx1", vc);
                    break;
                  case "dk2":
                    _clrSchema.Add("tx2", vc);
                    break;
                }
              }
            }
            break;
          // Clearing the name stops later a: elements outside the color scheme from being read as
          // color slots.
          case XmlNodeType.EndElement:
            if (reader.Name == "a:clrScheme")
            {
              name = string.Empty;
            }

            break;
        }
      }
    }

    /// <summary>
    /// Reads styles.xml. Document defaults become the document font, and each style element creates
    /// an Rtf style of the matching kind; the name, basedOn, pPr, rPr and table children that
    /// follow apply to that style until the next style starts. Fonts and Styles are cleared first,
    /// so the collections only hold what this part defines.
    /// </summary>
    private void LoadStyles(XmlReader reader)
    {
      var font = string.Empty;
      var fontSize = 0f;
      RtfStyle defStyle = null;
      var type = string.Empty;
      var styleId = string.Empty;
      _document.Inner.Fonts.Clear();
      _document.Inner.Styles.Clear();

      while (reader.Read())
      {
        switch (reader.NodeType)
        {
          case XmlNodeType.Element:
            switch (GetName(reader))
            {
              case "docDefaults":
                break;

              // rPrDefault opens the default run properties; the size starts at 12 so a default
              // without sz still gives 12.
              case "rPrDefault":
                font = string.Empty;
                fontSize = 12;
                break;

              // These cases see the default run properties because, before the first style
              // element, defStyle is null and the rPr case below does not consume them; inside a
              // paragraph or character style the rPr is consumed by ReadTextProperties instead.
              case "rFonts":
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "ascii")
                    font = reader.Value;

                }
                break;

              // Sizes are in half-points, so 24 gives 12. sz and szCs share the case, so whichever
              // of the two comes last sets the size.
              case "sz":
              case "szCs":
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val")
                    fontSize = ToInteger(reader.Value) / 2f;

                }
                break;

              case "lang":
                while (reader.MoveToNextAttribute())
                {
                  // An unknown culture name makes the CultureInfo constructor throw
                  // CultureNotFoundException, which ends the load.
                  if (GetName(reader) == "val")
                    _ci = new CultureInfo(reader.Value);

                }
                break;

              case "latentStyles":
              case "lsdException":
                while (reader.MoveToNextAttribute())
                {
                  var _ = reader.Name;
                }
                break;

              // A style element without both type and styleId creates no style.
              case "style":
                type = styleId = string.Empty;
                while (reader.MoveToNextAttribute())
                {
                  switch (GetName(reader))
                  {
                    case "type":
                      type = reader.Value;
                      break;

                    case "default":
                      var num = ToInteger(reader.Value);
                      break;

                    case "styleId":
                      styleId = reader.Value;
                      break;
                  }
                }

                if (string.IsNullOrEmpty(type) || string.IsNullOrEmpty(styleId))
                  break;

                // Kinds other than these four leave defStyle null, so the properties that follow
                // are not attached to any style.
                defStyle = null;
                switch (type)
                {
                  case "paragraph":
                    defStyle = new RtfParagraphStyle(_document.Inner.Styles);
                    break;
                  case "character":
                    defStyle = new RtfCharacterStyle(_document.Inner.Styles);
                    break;
                  case "table":
                    defStyle = new RtfTableStyle(_document.Inner.Styles);
                    break;
                  case "numbering":
                    defStyle = new RtfListStyle(_document.Inner.Styles);
                    break;
                }

                if (defStyle != null)
                {
                  _document.Inner.Styles.Add(defStyle);
                  // Name holds the styleId, the value that pStyle, tblStyle and basedOn elements
                  // carry; the display name from the name element goes to Title.
                  defStyle.Name = styleId;
                }
                type = string.Empty;
                break;

              // The display name is stored only while a style is being built.
              case "name":
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val" && defStyle != null)
                  {
                    defStyle.Title = reader.Value;
                  }
                }
                break;

              // uiPriority is parsed with ToInteger and stored on the current style.
              case "uiPriority":
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val" && defStyle != null)
                  {
                    defStyle.Priority = ToInteger(reader.Value);
                  }
                }
                break;

              case "qFormat":
                if (!(defStyle is RtfParagraphStyle))
                  break;
                break;

              case "basedOn":
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val" && defStyle != null)
                  {
                    // Only styles added earlier in the part can be found, so a base style defined
                    // after the style that refers to it is not linked here.
                    var baseStyle = _document.Inner.Styles[reader.Value];
                    defStyle.BaseStyle = baseStyle;
                  }
                }
                break;

              case "pPr":
                if (!(defStyle is RtfParagraphStyle))
                  break;
                // Only paragraph styles take paragraph properties; for them the whole pPr is
                // consumed by ReadParagraphProperties.
                ReadParagraphProperties(reader, ((RtfParagraphStyle)defStyle).Paragraph);
                break;

              // Each paragraph or character style with an rPr overwrites _document.DefaultFont, so
              // after the loop it holds the font of the last such style read.
              case "rPr":
                if (defStyle is RtfParagraphStyle)
                {
                  ReadTextProperties(reader, ((RtfParagraphStyle)defStyle).String);
                  _document.DefaultFont = ((RtfParagraphStyle)defStyle).String.Font;
                }
                else if (defStyle is RtfCharacterStyle)
                {
                  ReadTextProperties(reader, ((RtfCharacterStyle)defStyle).String);
                  _document.DefaultFont = ((RtfCharacterStyle)defStyle).String.Font;
                }
                break;

              case "tblInd":
                // The indent goes through ToCoordinate, so w="108" gives 5.4; zero or negative
                // values leave the table style's indent unchanged.
                var indent = 0f;
                var type1 = string.Empty;
                while (reader.MoveToNextAttribute())
                {
                  switch (GetName(reader))
                  {
                    case "w":
                      indent = ToCoordinate(reader.Value);
                      break;

                    case "type":
                      type1 = reader.Value;
                      break;
                  }
                }

                if (indent > 0 && defStyle is RtfTableStyle)
                  ((RtfTableStyle)defStyle).Table.Indent = indent;
                break;

              // Cell margins of a table style go into its Cell template through ReadCellMargins,
              // which reads up to </tblCellMar>.
              case "tblCellMar":
                if (!(defStyle is RtfTableStyle))
                  break;
                ReadCellMargins(reader, ((RtfTableStyle)defStyle).Cell);
                break;

              // Table style borders are read by ReadBorder into the style's Table object, up to
              // </tblBorders>.
              case "tblBorders":
                if (!(defStyle is RtfTableStyle))
                  break;
                ReadBorder(reader, ((RtfTableStyle)defStyle).Table);
                break;
            }
            break;

          // The defaults are applied when rPrDefault closes. A named font is set with fontSize, or
          // 12 when that is 0, and is remembered in _fontName; with no name but a size, Times New
          // Roman is used at that size.
          case XmlNodeType.EndElement:
            switch (GetName(reader))
            {
              case "docDefaults":
                break;

              case "rPrDefault":
                if (!String.IsNullOrEmpty(font))
                {
                  fontSize = fontSize == 0 ? 12 : fontSize;
                  _document.SetFont(new Font(font, fontSize), false);
                  _fontName = font;
                }
                else if (fontSize != 0)
                {
                  _document.SetFont(new Font("Times New Roman", fontSize), false);
                }
                break;
            }
            break;
        }
      }
    }

    /// <summary>
    /// Reads fontTable.xml. Each font element builds an RtfFont from its name, panose, charset and
    /// family. When the font closes it is passed to SetFont, and the font that was current before
    /// is passed to SetFont again. The method returns at &lt;/fonts&gt;.
    /// </summary>
    private void LoadFontTable(XmlReader reader)
    {
      RtfFont font = null;
      _document.Inner.Fonts.Clear();

      while (reader.Read())
      {
        switch (reader.NodeType)
        {
          case XmlNodeType.Element:
            switch (GetName(reader))
            {
              case "fonts":
                break;

              // A new font starts with every font element; name is the only attribute read from
              // it.
              case "font":
                font = new RtfFont();
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "name")
                    font.Name = reader.Value;

                }
                break;

              case "panose1":
                // panose1, charset, family and sig are only valid inside a font element; outside
                // one they abort the load.
                DocxTest(font != null);
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val")
                    font.RtfPanose = reader.Value;

                }
                break;

              case "charset":
                DocxTest(font != null);
                while (reader.MoveToNextAttribute())
                {
                  switch (GetName(reader))
                  {
                    case "val":
                      // charset is hexadecimal, so "80" gives 128; a value that is not hex or does
                      // not fit a byte throws from Convert.ToByte.
                      font.CharSet = Convert.ToByte(reader.Value, 16);
                      break;

                    case "characterSet":
                      break;
                  }
                }
                break;

              case "family":
                DocxTest(font != null);
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val")
                    font.RtfFamily = reader.Value;

                }
                break;

              case "sig":
                DocxTest(font != null);
                while (reader.MoveToNextAttribute())
                {
                  switch (GetName(reader))
                  {
                    case "usb0":
                    case "usb1":
                    case "usb2":
                    case "usb3":
                    case "csb0":
                    case "csb1":
                      break;
                  }
                }
                break;
            }
            break;
          case XmlNodeType.EndElement:
            switch (GetName(reader))
            {
              case "font":
                DocxTest(font != null);
                // The RtfFont is converted with the (Font) cast before SetFont; setting inner
                // afterwards keeps the fonts from the table from remaining current.
                Font inner = _document.CurrentFont;
                _document.SetFont((Font)font, false);
                _document.SetFont(inner, false);
                font = null;
                break;

              // Returning at </fonts> ends the pass without reading the rest of the part.
              case "fonts":
                return;
            }
            break;
        }
      }
    }

    /// <summary>
    /// Reads numbering.xml into a new RtfListTable. abstractNum elements become RtfListTemplates
    /// whose lvl children become RtfListLevels; num elements then link a numId to one template by
    /// setting its ListId. nums remembers the first template per abstract id so that link can be
    /// made. ListTable is reset to null first, so a part without a numbering root leaves no list
    /// table.
    /// </summary>
    private void LoadNumbering(XmlReader reader)
    {
      var num1 = -1;
      RtfListTable list = null;
      RtfListTemplate template = null;
      RtfListLevel level = null;
      Dictionary<int, RtfListTemplate> nums = new Dictionary<int, RtfListTemplate>();
      _document.Inner.ListTable = null;

      while (reader.Read())
      {
        switch (reader.NodeType)
        {
          case XmlNodeType.Element:
            switch (GetName(reader))
            {
              case "numbering":
                // The list table is created on the root element and attached to the document
                // before any template is read.
                list = new RtfListTable(_document.Inner);
                _document.Inner.ListTable = list;
                break;

              case "abstractNum":
                DocxTest(list != null);
                template = new RtfListTemplate(list);
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "abstractNumId")
                  {
                    // abstractNumId goes through the auto-base ToInteger: "12" is decimal 12, "1A"
                    // is hexadecimal 26.
                    template.NumId = ToInteger(reader.Value, true);
                    if (!nums.ContainsKey(template.NumId))
                      nums.Add(template.NumId, template);

                    // Every template is added to the list, even when an earlier one with the same
                    // id is the one kept in nums.
                    list.Add(template);
                  }
                }
                break;

              case "multiLevelType":
                DocxTest(list != null);
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val" && list != null)
                  {
                    // multiLevelType sets a flag on the whole list, so the last abstractNum read
                    // decides it.
                    list.IsHybrid = reader.Value.Equals("hybridMultilevel");
                  }
                }
                break;

              case "tmpl":
                DocxTest(template != null);
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val" && template != null)
                  {
                    // tmpl values with only digits are read as decimal, others as hexadecimal, so
                    // "1F" gives 31.
                    template.TemplateId = ToInteger(reader.Value, true);
                  }
                }
                break;

              case "lvl":
                DocxTest(template != null);
                // A level is added to its template only when the lvl element carries an ilvl
                // attribute; its place in the template follows reading order.
                level = new RtfListLevel(template);
                while (reader.MoveToNextAttribute())
                {
                  switch (GetName(reader))
                  {
                    case "ilvl":
                      var num = ToInteger(reader.Value, true);
                      template.Add(level);
                      break;

                    case "tplc":
                      break;

                  }
                }
                break;

              // start, numFmt, lvlText and lvlJc apply to the level opened by the last lvl
              // element; outside a level they abort the load.
              case "start":
                DocxTest(level != null);
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val" && level != null)
                  {
                    level.StartAt = ToInteger(reader.Value, true);
                  }
                }
                break;

              case "numFmt":
                DocxTest(level != null);
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val" && level != null)
                  {
                    // numFmt goes through GetListType, so decimal gives ArabicNumeral and unknown
                    // formats give None.
                    level.ListType = GetListType(reader.Value);
                  }
                }
                break;

              case "lvlText":
                DocxTest(level != null);
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val" && level != null)
                  {
                    level.LevelText = reader.Value;
                  }
                }
                break;

              case "lvlJc":
                DocxTest(level != null);
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val" && level != null)
                  {
                    level.Alignment = GetAlignment(reader.Value);
                  }
                }
                break;

              case "pPr":
                DocxTest(level != null);
                // The level's paragraph properties are read into level.Paragraph; a positive
                // hanging indent also becomes the document's ListLevelIndent, so the last level
                // with one decides it.
                ReadParagraphProperties(reader, level.Paragraph);
                if (level.Paragraph.Hanging > 0)
                  _document.ListLevelIndent = level.Paragraph.Hanging;
                break;

              case "rPr":
                DocxTest(level != null);
                if (level == null)
                  break;
                ReadTextProperties(reader, level.Text);
                break;

              // Picture bullet definitions are skipped with all their children.
              case "numPicBullet":
                ReadIgnored(reader);
                break;

              // num and its abstractNumId child come in that order: num stores numId in num1, then
              // the child copies it to the template its val names. num numId="3" with
              // abstractNumId val="1" sets template 1's ListId to 3. numId 0 or an unknown
              // abstract id changes nothing, and a later num naming the same template overwrites
              // the ListId.
              case "num":
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "numId")
                  {
                    num1 = ToInteger(reader.Value, true);
                  }
                }
                break;

              case "abstractNumId":
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val")
                  {
                    int key = ToInteger(reader.Value, true);
                    if (num1 > 0 && nums.ContainsKey(key))
                    {
                      nums[key].ListId = num1;
                    }
                  }
                }
                break;
            }
            break;

          case XmlNodeType.EndElement:
            switch (GetName(reader))
            {
              // Clearing these stops properties met outside a level or template from being applied
              // to the last one read.
              case "lvl":
                level = null;
                break;

              case "abstractNum":
                template = null;
                break;
            }
            break;
        }
      }
    }

    /// <summary>
    /// Walks document.xml down to the body; ReadSection then reads the whole body into the main
    /// section, and this loop carries on after the body's end tag.
    /// </summary>
    private void LoadDocument(XmlReader reader)
    {
      while (reader.Read())
      {
        if (reader.NodeType == XmlNodeType.Element)
        {
          switch (GetName(reader))
          {
            case "document":
              DocxTest(reader.Depth <= 1);
              break;

            case "body":
              DocxTest(reader.Depth <= 2);
              ReadSection(reader, _document.MainSection);
              break;
          }
        }
      }
    }

    /// <summary>
    /// Loads one header or footer part referenced from a sectPr. The id is resolved as in
    /// LoadImage, giving a path such as word\header1.xml. If the part has its own rels file, it is
    /// loaded under the part's name and _domain switches to that name, so images and links inside
    /// the part resolve against it; _domain is set back to "document" afterwards.
    /// </summary>
    private void LoadHeaderFooter(RtfSection section, string id, string tag)
    {
      var sb = new StringBuilder();
      foreach (var ch in id)
      {
        if (Char.IsDigit(ch))
        {
          sb.Append(ch);
        }
      }

      int num = Int32.Parse(sb.ToString());
      var domain = string.Empty;
      foreach (var key in _relationships.Keys)
      {
        if (string.IsNullOrEmpty(key))
          continue;

        if (string.IsNullOrEmpty(domain) || key.ToLower().Equals(_domain))
          domain = key;
      }

      var rels = _relationships[domain];
      var path = "word\\" + rels[num];
      // header1.xml gives the relationship key header1 and the rels file
      // word/_rels/header1.xml.rels.
      var r_id = Path.GetFileNameWithoutExtension(path);
      Stream stream = GetZipStream(_zip, String.Format("word/_rels/{0}.xml.rels", r_id));
      if (stream != null)
      {
        using (stream)
        using (XmlReader reader = XmlReader.Create(stream))
        {
          LoadRelationships(reader, r_id);
        }

        _domain = r_id;
      }

      // The part itself must exist; a null stream makes XmlReader.Create throw.
      using (Stream st = GetZipStream(_zip, path))
      using (XmlReader reader = XmlReader.Create(st))
      {
        ReadHeaderFooter(reader, section, tag);
      }

      _domain = "document";
    }

    /// <summary>
    /// Reads an hdr or ftr part into the section's Header or Footer. The root element picks the
    /// target; sdt elements are read whole, and every other element goes through ReadObject and is
    /// added when the result is document content. Objects met before the root have no target and
    /// are dropped.
    /// </summary>
    private void ReadHeaderFooter(XmlReader reader, RtfSection section, string tag)
    {
      RtfHeaderFooter ret = null;
      while (reader.Read())
      {
        if (reader.NodeType == XmlNodeType.Element)
        {
          switch (GetName(reader))
          {
            case "hdr":
              ret = section.Header;
              break;

            case "ftr":
              ret = section.Footer;
              break;

            // A structured document tag is read whole by ReadSdt and added through Add rather than
            // to Content.
            case "sdt":
              var sdt = ReadSdt(reader, section);
              if (sdt == null || ret == null)
                continue;
              ret.Add(sdt);
              break;

            default:
              var obj = ReadObject(reader, ret);
              if (obj is IDocumentContent && ret != null)
              {
                ret.Content.Add(obj);
              }
              break;
          }
        }
      }
    }

    /// <summary>
    /// Collects the left or start tab stops of a tabs element, in points, and returns at
    /// &lt;/tabs&gt;. The val test runs when pos is read, so val must come before pos among the
    /// attributes: val="left" pos="720" gives 36, while center, right and other alignments are not
    /// collected.
    /// </summary>
    private float[] ReadTabIndents(XmlReader reader)
    {
      var indents = new List<float>();
      while (reader.Read())
      {
        switch (reader.NodeType)
        {
          case XmlNodeType.Element:
            if (GetName(reader) == "tab")
            {
              var val = String.Empty;
              while (reader.MoveToNextAttribute())
              {
                switch (GetName(reader))
                {
                  case "val":
                    val = reader.Value.Trim().ToLower();
                    break;
                  case "pos":
                    var pos = (float)ToDouble(reader.Value) / 20f;
                    if (val.Equals("left") || val.Equals("start"))
                      indents.Add(pos);
                    break;
                }
              }
            }
            break;
          case XmlNodeType.EndElement:
            if (GetName(reader) == "tabs")
            {
              return indents.ToArray();
            }
            break;
        }
      }
      return indents.ToArray();
    }

    /// <summary>
    /// Shorthand for callers that do not need the alignment.
    /// </summary>
    private RtfSection ReadParagraphProperties(XmlReader reader, RtfParagraph paragraph, bool fillStyle = false) => ReadParagraphProperties(reader, paragraph, fillStyle, out _);

    /// <summary>
    /// Reads a pPr into paragraph and returns null, or a new section when the pPr holds a section
    /// break. The jc value is only handed back through alignment, which is set to Undefined first,
    /// so an empty pPr or one without jc reports Undefined. The loop ends at the first end tag at
    /// or above the pPr's own depth.
    /// </summary>
    private RtfSection ReadParagraphProperties(XmlReader reader, RtfParagraph paragraph, bool fillStyle, out RtfHorizontalAlignment alignment)
    {
      alignment = RtfHorizontalAlignment.Undefined;
      if (reader.IsEmptyElement)
        return null;

      var depth = reader.Depth;
      RtfListText listText = null;

      while (reader.Read())
      {
        switch (reader.NodeType)
        {
          case XmlNodeType.Element:
            switch (GetName(reader))
            {
              case "widowControl":
                var _ = reader.NodeType;
                break;

              case "numPr":
                // The list marker is added to the paragraph right away; ilvl and numId fill it in,
                // and it is completed by Fill at the next end tag, normally </numPr>, because ilvl
                // and numId are usually empty elements with no end tag of their own.
                listText = new RtfListText(paragraph);
                paragraph.Add(listText);

                break;

              // Without a preceding numPr there is no list marker, and level and id values are
              // dropped.
              case "ilvl":
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val" && listText != null)
                  {
                    listText.ListLevel = ToInteger(reader.Value);
                  }
                }
                break;

              case "numId":
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val" && listText != null)
                  {
                    listText.ListId = ToInteger(reader.Value);
                  }
                }
                break;

              // Spacing is twips-based through ToCoordinate, so before="240" gives 12.
              case "spacing":
                while (reader.MoveToNextAttribute())
                {
                  switch (GetName(reader))
                  {
                    case "before":
                      paragraph.SpacesBefore = ToCoordinate(reader.Value);
                      break;
                    case "after":
                      paragraph.SpacesAfter = ToCoordinate(reader.Value);
                      break;
                  }
                }
                break;

              case "outlineLvl":
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val")
                  {
                    //empty
                  }
                }
                break;

              case "pStyle":
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val")
                  {
                    // Only paragraph styles are accepted; a style id of another kind leaves the
                    // paragraph's style unchanged.
                    var style = _document.Inner.Styles[reader.Value];
                    if (style is RtfParagraphStyle)
                    {
                      paragraph.Style = (RtfParagraphStyle)style;
                      _document.SetFont(paragraph.Style.Paragraph.Font, false);
                    }
                  }
                }
                break;

              case "jc":
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val")
                  {
                    alignment = GetAlignment(reader.Value);
                  }
                }
                break;

              // ReadTabIndents reads up to </tabs>, so the tab children never reach this loop.
              case "tabs":
                paragraph.TabIndents = ReadTabIndents(reader);
                break;

              // Indents are twips-based, so left="720" gives 36 and hanging="360" gives 18;
              // leftChars is kept as a plain integer.
              case "ind":
                while (reader.MoveToNextAttribute())
                {
                  switch (GetName(reader))
                  {
                    case "leftChars":
                      paragraph.LeftChars = ToInteger(reader.Value);
                      break;
                    case "left":
                      paragraph.LeftIndent = ToCoordinate(reader.Value);
                      break;
                    case "right":
                      paragraph.RightIndent = ToCoordinate(reader.Value);
                      break;
                    case "hanging":
                      paragraph.Hanging = ToCoordinate(reader.Value);
                      break;
                  }
                }
                break;
              case "sectPr":
                // A section break only counts for a paragraph owned directly by a section; inside
                // a cell or a text box the sectPr is not read.
                var parSection = paragraph.Owner as RtfSection;
                if (parSection == null)
                  break;

                ReadSectionProperies(reader, parSection);
                // The rest of the pPr is not consumed when this returns; ReadParagraph reads on
                // from the current position to the end of the paragraph.
                return new RtfSection(paragraph.DocumentOwner.MainSection);

              // Paragraph mark properties: their font and fore color are copied to the paragraph
              // only when they differ from its current values.
              case "rPr":
                var str = new RtfString(paragraph);
                ReadTextProperties(reader, str);
                if (!str.Font.Equals(paragraph.Font))
                  paragraph.Font = str.Font;

                if (!str.ForeColor.Equals(paragraph.ForeColor))
                  paragraph.ForeColor = str.ForeColor;

                break;
            }
            break;

          // Any end tag first completes a pending list marker, then ends the method when it
          // belongs to the pPr itself or an ancestor.
          case XmlNodeType.EndElement:
            if (listText != null)
            {
              listText.Fill(_document, fillStyle);
              listText = null;
            }
            if (reader.Depth <= depth)
            {
              return null;
            }
            break;
        }
      }
      return null;
    }

    /// <summary>
    /// Reads a p element into an RtfParagraph owned by owner. Runs, hyperlinks, pictures and
    /// bookmarks come through ReadObject and are added to it, while drawing canvases go to the
    /// owner container. When the p closes, the collected alignment and culture are applied. The
    /// result is the paragraph or, for a paragraph carrying a section break, the new section that
    /// later content belongs to; an empty p returns the bare paragraph.
    /// </summary>
    private RtfObject ReadParagraph(XmlReader reader, RtfObject owner, bool fillStyle = false)
    {
      var depth = reader.Depth;
      var name = reader.Name;
      var paragraph = new RtfParagraph(owner);
      if (reader.IsEmptyElement)
        return paragraph;

      var color = Color.FromArgb(0, 0, 0, 0);
      var style = string.Empty;
      var ci = _document.CurrentCulture;
      // align starts from the document's current alignment but is replaced by whatever the pPr
      // reports, including Undefined when the pPr has no jc.
      var align = _document.CurrentAlignment;
      var str = new RtfString(paragraph);
      RtfListText listText = null;
      RtfSection newSection = null;

      while (reader.Read())
      {
        // numPr met directly here, outside pPr, creates a list marker on its start tag and
        // completes it on its end tag; numPr inside pPr is handled by ReadParagraphProperties.
        if (GetName(reader) == "numPr")
        {
          if (reader.NodeType == XmlNodeType.Element)
          {
            listText = new RtfListText(paragraph);
            paragraph.Add(listText);
          }
          else
          {
            listText.Fill(_document, false);
            listText = null;
          }
          continue;
        }

        switch (reader.NodeType)
        {
          case XmlNodeType.Element:
            switch (GetName(reader))
            {
              // An sdt inside a paragraph is not read as a unit; its children reach this loop as
              // if they were direct children of the paragraph.
              case "sdt":
                break;

              case "pPr":
                var section = ReadParagraphProperties(reader, paragraph, fillStyle, out align);
                if (section != null)
                {
                  // The rest of the paragraph is still read. When it closes, the paragraph is added
                  // to the section it ends and the new section is returned in its place.
                  newSection = section;
                }
                break;

              case "rPr":
                var rpr = new RtfString(paragraph);
                ReadTextProperties(reader, rpr);
                // A paragraph-level rPr only contributes its shading, as the paragraph's back
                // filling.
                paragraph.BackFilling = rpr.BackColor;
                break;

              case "shd":
                while (reader.MoveToNextAttribute())
                {
                  switch (GetName(reader))
                  {
                    case "color":
                      color = ToRgbColor(reader.Value, 255);
                      break;
                    case "after":
                      paragraph.BackFilling = ToRgbColor(reader.Value, 255);
                      break;
                  }
                }
                break;

              case "rFonts":
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "ascii")
                    style = reader.Value;
                }
                break;

              // lang directly in the paragraph sets the culture that is applied to every string
              // when the paragraph closes.
              case "lang":
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val")
                    ci = CultureInfo.GetCultureInfo(reader.Value);
                }
                break;

              // A jc outside pPr also sets the alignment and, coming later, replaces the one the
              // pPr reported.
              case "jc":
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val")
                    align = GetAlignment(reader.Value);
                }
                break;

              case "textAlignment":
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val")
                  {
                    var _ = GetAlignment(reader.Value);
                  }
                }
                break;

              case "ilvl":
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val")
                  {
                    // Here the level is stored one higher than the raw value, so ilvl 0 becomes 1;
                    // ReadParagraphProperties stores the raw value.
                    listText.ListLevel = ToInteger(reader.Value) + 1;
                  }
                }
                break;

              case "numId":
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val")
                  {
                    listText.ListId = ToInteger(reader.Value);
                  }
                }
                break;

              // Math content is skipped whole, so its runs are not read as text.
              case "oMath":
                ReadIgnored(reader);
                break;

              default:
                var obj = ReadObject(reader, paragraph);
                if (obj == null)
                  break;
                // Drawing canvases are placed beside the paragraph in its owner container, not
                // inside it; when the owner is not a container the drawing is dropped.
                if (obj is RtfDrawingCanvas)
                {
                  var container = paragraph.Owner as IRtfContainer;
                  if (container == null)
                    break;
                  container.Add(obj);
                }
                else if (obj is RtfParagraphContent)
                {
                  // Grouped content, such as a field returned by ReadText as an
                  // RtfParagraphContent, is unpacked into the paragraph item by item.
                  foreach (var o in (RtfParagraphContent)obj)
                  {
                    paragraph.Add(o);
                  }
                }
                else if (obj is IParagraphContent)
                {
                  paragraph.Add(obj);
                }
                break;
            }
            break;

          case XmlNodeType.EndElement:
            if (reader.Depth <= depth)
            {
              // Inside a table cell the horizontal part of the cell's alignment follows the
              // paragraph while its vertical part stays: a MiddleLeft cell with a centered
              // paragraph becomes MiddleCenter.
              if (align != RtfHorizontalAlignment.Undefined)
              {
                paragraph.Alignment = align;
                var cell = paragraph.Owner as RtfCell;
                if (cell != null)
                {
                  cell.Alignment = SetAlingment(cell.Alignment, align);
                }
              }

              // When the paragraph's lang differs from the document culture, every string in it
              // takes that culture, replacing cultures set per run.
              if (ci != _document.CurrentCulture)
              {
                foreach (var o in paragraph.Content)
                {
                  if (o is RtfString)
                  {
                    ((RtfString)o).Culture = ci;
                  }
                }
              }

              // The paragraph that ends a section is added to its owning section here, because the
              // caller receives the new section instead of the paragraph and does not add it.
              if (newSection != null)
              {
                ((RtfSection)paragraph.Owner).Content.Add(paragraph);
                return newSection;
              }

              return paragraph;
            }
            break;
        }
      }
      // Running out of input inside a paragraph is malformed.
      DocxTest(false);
      return null;
    }

    /// <summary>
    /// Reads rPr into str and always sets str.Font on the closing tag. A missing font name falls
    /// back to _fontName, then to the current document font. A missing size falls back to the
    /// current font size, or 12 pt. Bold and italic are set when the element is present, unless
    /// its val is "0", "false" or "off".
    /// </summary>
    private void ReadTextProperties(XmlReader reader, RtfString str)
    {
      if (reader.IsEmptyElement)
        return;

      var depth = reader.Depth;
      var font = string.Empty;
      var fontSize = 0f;
      var isBold = false;
      var isItalic = false;
      var isStrike = false;
      while (reader.Read())
      {
        switch (reader.NodeType)
        {
          case XmlNodeType.Element:
            switch (GetName(reader))
            {
              case "rStyle":
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val")
                  {
                    _ = _document.Inner.Styles[reader.Value] as RtfCharacterStyle;
                  }
                }
                break;

              // ascii always wins; hAnsi and eastAsia only fill a still-empty name. With ascii="A"
              // hAnsi="B" the font is A, and an ascii that comes last still replaces an earlier
              // fallback.
              case "rFonts":
                while (reader.MoveToNextAttribute())
                {
                  switch (GetName(reader))
                  {
                    case "ascii":
                      font = reader.Value;
                      break;
                    case "hAnsi":
                      if (!string.IsNullOrEmpty(font))
                        break;
                      font = reader.Value;
                      break;
                    case "eastAsia":
                      if (!string.IsNullOrEmpty(font))
                        break;
                      font = reader.Value;
                      break;
                    case "hint":
                      // The string is marked East Asian only when hint is exactly eastAsia.
                      str.IsEastAsia = reader.Value.Equals("eastAsia");
                      break;
                  }
                }
                break;

              // Sizes are half-points, so sz 21 gives 10.5; szCs only applies when no sz has set a
              // size yet.
              case "sz":
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val")
                  {
                    fontSize = ToInteger(reader.Value) / 2f;
                  }
                }
                break;

              case "szCs":
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val" && fontSize == 0)
                  {
                    fontSize = ToInteger(reader.Value) / 2f;
                  }
                }
                break;

              // bCs and iCs are handled exactly like b and i.
              case "b":
              case "bCs":
                isBold = true;
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val")
                    isBold = reader.Value != "0" && reader.Value != "false" && reader.Value != "off";
                }
                break;

              case "i":
              case "iCs":
                isItalic = true;
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val")
                    isItalic = reader.Value != "0" && reader.Value != "false" && reader.Value != "off";
                }
                break;

              case "strike":
                isStrike = true;
                break;

              case "u":
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val")
                  {
                    str.Underline = GetUnderline(reader.Value);
                  }
                }
                break;

              case "vertAlign":
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val")
                  {
                    var align = reader.Value.Trim().ToLower();
                    switch (align)
                    {
                      case "subscript":
                        str.Subscript = true;
                        break;
                      case "superscript":
                        str.Superscript = true;
                        break;
                    }
                  }
                }
                break;

              case "spacing":
                if (!string.IsNullOrEmpty(reader.Value))
                {
                  str.Expand = ToInteger(reader.Value) / 20f;
                }
                break;

              // Hidden text is kept but given a fully transparent fore color.
              case "vanish":
                str.ForeColor = Color.FromArgb(0, 255, 255, 255);
                break;

              // color val must be six hex digits; auto and any other form give transparent white
              // through ToRgbColor.
              case "color":
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val")
                  {
                    str.ForeColor = ToRgbColor(reader.Value, 255);
                  }
                }
                break;

              // Only fill is used from the shading; it becomes the string's opaque back color.
              case "shd":
                while (reader.MoveToNextAttribute())
                {
                  switch (GetName(reader))
                  {
                    case "val":
                    case "color":
                      break;
                    case "fill":
                      str.BackColor = ToRgbColor(reader.Value, 255);
                      break;
                  }
                }
                break;

              case "lang":
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val")
                    str.Culture = CultureInfo.GetCultureInfo(reader.Value);
                }
                break;

              // highlight names go through ToNamedColor, so yellow gives opaque yellow and a name
              // outside its list gives transparent white; whichever of shd fill and highlight
              // comes last sets the back color.
              case "highlight":
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val")
                  {
                    str.BackColor = ToNamedColor(reader.Value);
                  }
                }
                break;
            }
            break;

          case XmlNodeType.EndElement:
            // The style flags combine, so bold and italic together give Bold | Italic.
            if (reader.Depth <= depth)
            {
              var style = RtfFontStyle.Regular;
              if (isBold)
                style = style | RtfFontStyle.Bold;

              if (isItalic)
                style = style | RtfFontStyle.Italic;

              if (isStrike)
                style = style | RtfFontStyle.Strikeout;

              if (String.IsNullOrEmpty(font))
                font = String.IsNullOrEmpty(_fontName) ? _document.CurrentFont.Name : _fontName;

              if (fontSize == 0)
                fontSize = (float)((_document.CurrentFont != null) ? _document.CurrentFont.Size : 12);

              str.Font = new Font(font, fontSize, style);
              return;
            }
            break;
        }
      }
      // Running out of input before </rPr> is malformed.
      DocxTest(false);
    }

    /// <summary>
    /// Reads one run and returns what it holds: an RtfString, a page or line break, a picture, a
    /// drawing or OLE object, or an RtfParagraphContent grouping a field. Text, tabs and symbols
    /// gather in text and become the string's Text when the run closes; a break that shares its run
    /// with text is put straight into the owning paragraph. After a field begins, reading continues
    /// past the run's end through the following runs until the run with the field's end mark
    /// closes.
    /// </summary>
    private RtfObject ReadText(XmlReader reader, RtfObject owner)
    {
      var depth = reader.Depth;
      var rtfStr = new RtfString(owner);
      var text = new StringBuilder();
      var isPgBreak = false;
      RtfPageBreak pageBreak = null;
      RtfInnerContent innerContent = null;
      // Inside a table of contents the TOC field found through GetNearOwner becomes the current
      // field, so separate and end marks update its CharType.
      var tocField = (IRtfTocField)owner.GetNearOwner(typeof(IRtfTocField));
      RtfField field = tocField?.TocField;
      var isBeginMark = false;
      var isInstrText = false;
      var val = String.Empty;
      var code = -1;
      while (reader.Read())
      {
        switch (reader.NodeType)
        {
          case XmlNodeType.Element:
            switch (GetName(reader))
            {
              case "r":
                // A nested r start clears the gathered text; this happens when a field is read
                // across several runs in one call.
                text.Remove(0, text.Length);
                break;

              // Run properties go to rtfStr; while a field spans several runs, each run's rPr
              // replaces the previous font.
              case "rPr":
                ReadTextProperties(reader, rtfStr);
                break;

              // A hyperlink inside a field, as in a table of contents entry, is read whole and
              // returned inside the field's content group.
              case "hyperlink":
                if (field == null)
                  break;

                var tocHyperlink = ReadHyperlink(reader, innerContent);
                innerContent.Add(tocHyperlink);
                return innerContent;

              // isPgBreak stands for a line break: it stays set for column, textWrapping and
              // untyped breaks and is cleared again when the type is page.
              case "br":
                isPgBreak = true;
                while (reader.MoveToNextAttribute())
                {
                  switch (GetName(reader))
                  {
                    case "type":
                      switch (reader.Value)
                      {
                        case "page":
                          // A page break is kept until the run closes, so text after it in the
                          // same run is still read.
                          pageBreak = new RtfPageBreak(owner);
                          isPgBreak = false;
                          break;
                        case "column":
                        case "textWrapping":
                        default:
                          break;
                      }

                      break;

                    case "clear":
                      var _ = reader.Value == "all";
                      break;
                  }
                }
                break;

              // Tabs and text gather in document order in one buffer.
              case "tab":
                text.Append('\t');
                break;

              // char is hexadecimal, so "0041" gives 65 and 'A' is appended when the run closes; a
              // font given here replaces the name of the string's font then.
              case "sym":
                while (reader.MoveToNextAttribute())
                {
                  switch (GetName(reader))
                  {
                    case "font":
                      val = reader.Value;
                      break;
                    case "char":
                      code = ToInteger(reader.Value, 16);
                      break;
                  }
                }
                break;

              // With xml:space="preserve" a space is appended first; if the content then arrives
              // as a SignificantWhitespace node, that space is removed again so whitespace-only
              // text is not doubled.
              case "t":
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader, "xml") == "space" && reader.Value.ToLower().Equals("preserve"))
                  {
                    text.Append(' ');
                  }
                }
                break;

              // begin starts collecting a field instruction, separate stops it, and end clears
              // isInstrText, which lets the closing run return the finished field.
              case "fldChar":
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "fldCharType")
                  {
                    switch (reader.Value)
                    {
                      case "begin":
                        isBeginMark = true;
                        break;
                      case "separate":
                        if (field != null)
                        {
                          field.CharType = FieldCharType.Separate;
                        }

                        isBeginMark = false;
                        break;
                      case "end":
                        if (field != null)
                        {
                          field.CharType = FieldCharType.End;
                        }

                        isInstrText = false;
                        break;
                    }
                  }
                }
                break;

              // isInstrText stays set across runs until the field's end mark.
              case "instrText":
                isInstrText = true;
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader, "xml") == "space" && reader.Value.ToLower().Equals("preserve"))
                  {
                    text.Append(' ');
                  }
                }
                break;

              // A VML picture ends the run early; the rest of the run is left unread and the
              // callers' loops pass over its end tags, which lie deeper than their own depth.
              case "pict":
                return ReadPicture(reader, owner);

              case "drawing":
              case "mc:AlternateContent":
                // After the drawing is read the reader moves on to the run's own end tag, so the
                // rest of the run is skipped.
                var obj = ReadDrawingCanvas(reader, owner);
                while (true)
                {
                  reader.Read();
                  if (reader.Depth <= depth)
                  {
                    break;
                  }
                }
                return obj;
              // An object that yields no result lets reading of the run continue.
              case "object":
                var oleObj = ReadOleObject(reader, owner);
                if (oleObj != null)
                  return oleObj;

                break;
            }
            break;

          case XmlNodeType.SignificantWhitespace:
            if (text.Length > 0 && text[text.Length - 1] == ' ')
              text.Remove(text.Length - 1, 1);

            text.Append(RtfString.GetInside(reader.Value, true));
            break;

          case XmlNodeType.Text:
            // The first word of the instruction selects the field class: "PAGE \* MERGEFORMAT"
            // splits into PAGE, \* and MERGEFORMAT, and all the words are passed to fields that
            // take parameters.
            if (isBeginMark && isInstrText)
            {
              var words = reader.Value.Trim().Split(' ');
              var val1 = words[0];
              switch (val1)
              {
                case "AUTONUM":
                  field = new RtfNumField(owner);
                  break;
                case "SEQ":
                  field = new RtfSequenceField(owner);
                  break;
                case "PAGE":
                  field = new RtfPageField(owner);
                  break;
                case "NUMPAGES":
                  field = new RtfNumPagesField(owner);
                  break;
                case "DATE":
                  field = new RtfDateField(owner);
                  break;
                case "TIME":
                  field = new RtfPageField(owner);
                  break;
                case "FILENAME":
                  field = new RtfFileNameField(owner);
                  break;
                case "PAGEREF":
                  field = new RtfPageRefField(owner);
                  break;
                case "TOC":
                  field = new RtfTocField(owner);
                  if (tocField != null)
                  {
                    tocField.TocField = (RtfTocField)field;
                  }

                  break;
                default:
                  field = null;
                  break;
              }

              if (field != null)
              {
                if (field is IFieldParameters fieldWithParams)
                  fieldWithParams.ReadParameters(words);

                field.CharType = FieldCharType.Begin;

                // The field is wrapped in a content group. Text gathered before the instruction
                // goes in first, and the field's paragraph owner takes the run's font and color
                // before a fresh string starts for what follows.
                innerContent = new RtfParagraphContent(owner);
                if (text.Length > 0)
                {
                  rtfStr.Text = text.ToString();
                  text.Remove(0, text.Length);
                  innerContent.Add(rtfStr);
                }

                if (field.ParagraphOwner != null)
                {
                  field.ParagraphOwner.Font = rtfStr.Font;
                  field.ParagraphOwner.ForeColor = rtfStr.ForeColor;
                }

                innerContent.Add(field);
                rtfStr = new RtfString(owner);
                break;
              }
            }

            // Text of an unrecognized instruction is appended to the run's text like ordinary
            // text.
            text.Append(RtfString.GetInside(reader.Value, false));
            break;

          case XmlNodeType.EndElement:
            if (reader.Depth <= depth)
            {
              // Once the end mark has cleared isInstrText, the closing run returns the whole field
              // group.
              if (innerContent != null && !isInstrText)
                return innerContent;

              if (code >= 0)
              {
                if (!string.IsNullOrEmpty(val))
                {
                  var f = rtfStr.Font;
                  rtfStr.Font = new Font(val, f.Size, f.Style);
                }
                text.Append((char)code);
              }

              rtfStr.Text = text.ToString();

              // A page break in a run that has text goes into the owning paragraph's Content now,
              // before this method returns the string; with any other owner it is dropped.
              if (pageBreak != null)
              {
                if (text.Length == 0)
                  return pageBreak;

                var pageOwner = owner as RtfParagraph;
                if (pageOwner != null)
                {
                  pageOwner.Content.Add(pageBreak);
                }
              }

              if (isPgBreak)
              {
                if (text.Length == 0)
                  return new RtfLineBreak(owner);

                var para = owner as RtfParagraph;
                if (para != null)
                {
                  para.Content.Add(new RtfLineBreak(owner));
                }
              }

              // Outside a field the run ends here. Inside one, the run's text joins the field
              // group only before the separate mark, and the loop goes on into the next run.
              if (!isBeginMark && !isInstrText)
              {
                return rtfStr;
              }

              if (innerContent != null && isBeginMark && rtfStr.Text.Length > 0)
              {
                innerContent.Add(rtfStr);
              }
            }
            break;
        }
      }
      DocxTest(false);
      return null;
    }

    /// <summary>
    /// Reads a hyperlink element into an RtfHyperlink. An anchor sets Target to the bookmark name;
    /// an r:id is resolved through the current relationship table as in LoadImage and, being
    /// handled after the attributes, replaces it. The children are then read by ReadParagraph into
    /// a temporary paragraph whose content, fore color and back filling move onto the link.
    /// </summary>
    private RtfHyperlink ReadHyperlink(XmlReader reader, RtfObject owner)
    {
      var depth = reader.Depth;
      var name = GetName(reader);
      var id = string.Empty;
      var link = new RtfHyperlink(owner);
      while (reader.MoveToNextAttribute())
      {
        // GetName strips both w: and r: prefixes, so r:id arrives as id.
        switch (GetName(reader, "w", "r"))
        {
          case "anchor":
            link.Target = reader.Value;
            break;
          case "history":
            // history is true only for the value 1.
            link.History = ToInteger(reader.Value) == 1;
            break;
          case "id":
            id = reader.Value;
            break;
        }
      }

      if (!string.IsNullOrEmpty(id))
      {
        var sb = new StringBuilder();
        foreach (var ch in id)
        {
          if (Char.IsDigit(ch))
          {
            sb.Append(ch);
          }
        }

        int num = Int32.Parse(sb.ToString());
        var domain = string.Empty;
        foreach (var key in _relationships.Keys)
        {
          if (string.IsNullOrEmpty(key))
            continue;

          if (string.IsNullOrEmpty(domain) || key.ToLower().Equals(_domain))
            domain = key;
        }

        var rels = _relationships[domain];
        link.Target = rels[num];
      }

      var container = ReadParagraph(reader, owner) as RtfParagraph;
      if (container != null)
      {
        var font = container.Font;

        link.ForeColor = container.ForeColor;
        link.BackColor = container.BackFilling;

        foreach (var item in container.Content)
          link.Content.Add(item);
      }

      return link;
    }

    /// <summary>
    /// Reads a tbl element. Table properties, grid column widths and rows are collected; when
    /// &lt;/tbl&gt; closes, the spans in _merges are applied and grid widths go to the cells of the
    /// first row that has unsized plain cells. Called on any other element it returns null.
    /// </summary>
    private RtfTable ReadTable(XmlReader reader, RtfObject owner)
    {
      var name = GetName(reader);
      if (!name.Equals("tbl"))
        return null;

      var table = new RtfTable(owner);
      // _merges is shared with ReadCell and restarted for every table.
      _merges.Clear();

      var style = string.Empty;
      var str = string.Empty;
      var prop = false;
      var priorProp = false;
      var c = Color.FromArgb(0, 0, 0, 0);
      var s = string.Empty;
      var ci = _document.CurrentCulture;
      var align = RtfHorizontalAlignment.Undefined;

      while (reader.Read())
      {
        name = GetName(reader);
        switch (name)
        {
          // prop is true between <tblPr> and </tblPr>, and priorProp between <tblCellMar> and its
          // end inside tblPr; the same case runs for start and end tags, so each flag turns off on
          // its end tag.
          case "tblPr":
            prop = reader.NodeType == XmlNodeType.Element;
            break;
          case "tblCellMar":
            priorProp = prop && reader.NodeType == XmlNodeType.Element;
            break;
          case "tblGrid":
            var __ = reader.NodeType;
            break;

          default:
            switch (reader.NodeType)
            {
              case XmlNodeType.Element:
                name = GetName(reader);
                switch (name)
                {
                  // ReadBorder consumes the border children, so their left and right elements
                  // never reach the cell-margin cases below.
                  case "tblBorders":
                    if (!prop)
                      break;
                    ReadBorder(reader, table);
                    break;

                  case "tblpPr":
                    while (reader.MoveToNextAttribute())
                    {
                      var _ = GetName(reader);
                    }
                    break;

                  case "tblW":
                    while (reader.MoveToNextAttribute())
                    {
                      switch (GetName(reader))
                      {
                        case "w":
                          // The width is twips-based, so w="5000" gives 250; type auto sets 0 when
                          // it is read after w.
                          table.Width = (float)ToCoordinate(reader.Value);
                          break;
                        case "type":
                          if (reader.Value.Equals("auto"))
                          {
                            table.Width = 0;
                          }
                          break;
                      }
                    }
                    break;

                  case "tblOverlap":
                    while (reader.MoveToNextAttribute())
                    {
                      if (GetName(reader) == "val")
                      {
                        //empty
                      }
                    }
                    break;

                  case "tblLayout":
                    while (reader.MoveToNextAttribute())
                    {
                      if (GetName(reader) == "type")
                      {
                        //empty
                      }
                    }
                    break;

                  case "tblInd":
                    while (reader.MoveToNextAttribute())
                    {
                      switch (GetName(reader))
                      {
                        case "w":
                          // Like tblW, the indent is converted from twips.
                          table.Indent = (float)ToCoordinate(reader.Value);
                          break;
                        case "type":
                          if (reader.Value.Equals("auto"))
                          {
                            table.Indent = 0;
                          }
                          break;
                      }
                    }
                    break;
                  // Inside tblCellMar, left and right margins set the document's LeftIndent and
                  // RightIndent from the raw w value, without the division by 20 that ToCoordinate
                  // applies.
                  case "left":
                    while (reader.MoveToNextAttribute())
                    {
                      switch (GetName(reader))
                      {
                        case "w":
                          if (priorProp)
                          {
                            _document.LeftIndent = ((float)ToDouble(reader.Value));
                          }

                          break;

                        case "type":
                          break;
                      }
                    }
                    break;

                  case "right":
                    while (reader.MoveToNextAttribute())
                    {
                      switch (GetName(reader))
                      {
                        case "w":
                          if (priorProp)
                          {
                            _document.RightIndent = ((float)ToDouble(reader.Value));
                          }

                          break;

                        case "type":
                          break;
                      }
                    }
                    break;

                  case "jc":
                    while (reader.MoveToNextAttribute())
                    {
                      if (GetName(reader) == "val")
                      {
                        // Table jc also becomes the document's current alignment, which later
                        // paragraphs start from in ReadParagraph.
                        _document.CurrentAlignment = GetAlignment(reader.Value);
                        table.Alignment = SetAlingment(table.Alignment, _document.CurrentAlignment);
                      }
                    }
                    break;

                  // The table style is looked up by styleId; a style of another kind gives null.
                  case "tblStyle":
                    while (reader.MoveToNextAttribute())
                    {
                      if (GetName(reader) == "val")
                      {
                        table.Style = _document.Inner.Styles[reader.Value] as RtfTableStyle;
                      }
                    }
                    break;

                  // Grid columns give the default widths used at </tbl>; gridCol w="2000" adds
                  // 100.
                  case "gridCol":
                    while (reader.MoveToNextAttribute())
                    {
                      if (GetName(reader) == "w")
                      {
                        table.Widths.Add(ToCoordinate(reader.Value));
                      }
                    }
                    break;

                  // Rows are read whole by ReadRow, which returns on </tr>.
                  case "tr":
                    // align is still Undefined here; rows take their alignment from their own jc.
                    var row = ReadRow(reader, table, align);
                    if (row == null)
                      continue;

                    table.Rows.Add(row);
                    break;
                }
                break;
              case XmlNodeType.EndElement:
                if (GetName(reader).Equals("tbl"))
                {
                  // Each value is unpacked as vertical span from the high 32 bits and horizontal
                  // span from the low 20 bits: gridSpan 3 was stored as 0x100000003, giving 1 and
                  // 3, and a restart followed by two continuations gives 3 and 1. Only spans above
                  // 1 are applied, and cells already merged are skipped.
                  foreach (var cell in _merges.Keys)
                  {
                    var val = _merges[cell];
                    if (cell.IsMerged)
                      continue;

                    int verticalMerge = (int)(val >> 32);
                    int horizontalMerge = (int)(val & 0xFFFFF);
                    if (verticalMerge > 1 || horizontalMerge > 1)
                    {
                      cell.SetMerged(verticalMerge, horizontalMerge, true);
                    }
                  }

                  // Rows are scanned from the top; the first row in which any visible, unmerged
                  // cell has width 0 gets the grid widths by column index, and the scan stops
                  // after that row.
                  if (table.Widths.Count > 0)
                  {
                    int cnt = 0;
                    for (int r = 0; r < table.Rows.Count; r++)
                    {
                      for (int k = 0; k < table.Widths.Count; k++)
                      {
                        var cell = table[r, k];
                        // A cell's Merge is an RtfMergeCellType (RtfCell has no MergeType).
                        if (cell != null && cell.IsVisible && cell.Merge == RtfMergeCellType.None && cell.Width == 0)
                        {
                          cell.Width = table.Widths[k];
                          cnt++;
                        }
                      }

                      if (cnt > 0)
                        break;
                    }
                  }

                  return table;
                }
                break;
            }
            break;
        }
      }
      DocxTest(false);
      return null;
    }

    /// <summary>
    /// Reads a tr into an RtfRow: row exceptions may set cell spacing, trHeight the height, jc the
    /// alignment, and each tc becomes a cell through ReadCell. Returns at &lt;/tr&gt;, or null when
    /// not started on a tr.
    /// </summary>
    private RtfRow ReadRow(XmlReader reader, RtfTable table, RtfHorizontalAlignment align = RtfHorizontalAlignment.Undefined)
    {
      var name = GetName(reader);
      if (!name.Equals("tr"))
        return null;

      var row = new RtfRow(table.Rows);

      var prop = false;
      var priorProp = false;
      var c = Color.FromArgb(0, 0, 0, 0);
      var s = string.Empty;
      var ci = _document.CurrentCulture;

      var longFields = new List<float>();
      while (reader.Read())
      {
        name = GetName(reader);
        switch (name)
        {
          // prop marks tblPrEx and priorProp its tblCellMar; top and bottom widths inside that
          // pair set the row's cell spacing from the raw w value.
          case "tblPrEx":
            prop = reader.NodeType == XmlNodeType.Element;
            break;
          case "tblCellMar":
            priorProp = prop && reader.NodeType == XmlNodeType.Element;
            break;
          case "trPr":
            var _ = reader.NodeType;
            break;

          default:
            switch (reader.NodeType)
            {
              case XmlNodeType.Element:
                name = GetName(reader);
                switch (name)
                {
                  case "top":
                    while (reader.MoveToNextAttribute())
                    {
                      switch (GetName(reader))
                      {
                        case "w":
                          if (priorProp)
                          {
                            row.TopCellSpacing = (float)ToDouble(reader.Value);
                          }
                          break;

                        case "type":
                          break;
                      }
                    }
                    break;

                  case "bottom":
                    while (reader.MoveToNextAttribute())
                    {
                      switch (GetName(reader))
                      {
                        case "w":
                          if (priorProp)
                          {
                            row.BottomCellSpacing = (float)(ToDouble(reader.Value));
                          }
                          break;

                        case "type":
                          break;
                      }
                    }
                    break;

                  case "trHeight":
                    while (reader.MoveToNextAttribute())
                    {
                      if (GetName(reader) == "val")
                      {
                        // Row height is twips-based, so val="400" gives 20.
                        row.Height = ToCoordinate(reader.Value);
                      }
                    }
                    break;

                  // Row jc also updates the document's current alignment.
                  case "jc":
                    while (reader.MoveToNextAttribute())
                    {
                      if (GetName(reader) == "val")
                      {
                        _document.CurrentAlignment = GetAlignment(reader.Value);
                        row.Alignment = SetAlingment(row.Alignment, _document.CurrentAlignment);
                      }
                    }
                    break;

                  // A table nested in a cell is read completely by ReadCell, so its rows never
                  // reach this loop.
                  case "tc":
                    var cell = ReadCell(reader, row);
                    if (cell == null)
                      continue;

                    row.Cells.Add(cell);
                    break;
                }
                break;

              case XmlNodeType.EndElement:
                if (GetName(reader).Equals("tr"))
                {
                  return row;
                }
                break;
            }
            break;
        }
      }
      DocxTest(false);
      return null;
    }

    /// <summary>
    /// Reads a tc into an RtfCell. Properties inside tcPr set borders, margins, width and spans;
    /// vertical alignment and shading are also read, and block content comes through ReadObject.
    /// Returns at &lt;/tc&gt;, or null when not started on a tc.
    /// </summary>
    private RtfCell ReadCell(XmlReader reader, RtfRow row)
    {
      var name = GetName(reader);
      if (!name.Equals("tc"))
        return null;

      var cell = new RtfCell(row.Cells);

      var style = string.Empty;
      var str = string.Empty;
      var prop = false;
      var c = Color.FromArgb(0, 0, 0, 0);
      var s = string.Empty;
      var ci = _document.CurrentCulture;

      var longFields = new List<float>();
      while (reader.Read())
      {
        name = GetName(reader);
        switch (name)
        {
          // prop is true only between <tcPr> and </tcPr>; borders, margins and the width are read
          // only there.
          case "tcPr":
            prop = reader.NodeType == XmlNodeType.Element;
            break;

          case "tblCellMar":
            if (prop)
            {
              var propPrior = reader.NodeType == XmlNodeType.Element;
            }

            break;

          case "tblGrid":
            prop = reader.NodeType == XmlNodeType.Element;
            break;
          default:
            switch (reader.NodeType)
            {
              case XmlNodeType.Element:
                name = GetName(reader);
                switch (name)
                {
                  case "tcBorders":
                    if (!prop)
                      break;
                    ReadBorder(reader, cell);
                    break;

                  case "tcMar":
                    if (!prop)
                      break;
                    ReadCellMargins(reader, cell);
                    break;

                  // tcW w counts only inside tcPr; type auto resets the width to 0 when it follows
                  // w, and ReadTable later treats such cells as unsized.
                  case "tcW":
                    while (reader.MoveToNextAttribute())
                    {
                      switch (GetName(reader))
                      {
                        case "w":
                          if (!prop)
                            break;

                          cell.Width = ToCoordinate(reader.Value);
                          break;
                        case "type":
                          if (reader.Value.Equals("auto"))
                          {
                            cell.Width = 0;
                          }
                          break;
                      }
                    }
                    break;

                  // A horizontal span is stored as one row by spanned columns, for ReadTable to
                  // apply at </tbl>.
                  case "gridSpan":
                    while (reader.MoveToNextAttribute())
                    {
                      if (GetName(reader) == "val")
                      {
                        var spanned = ToInteger(reader.Value);
                        if (spanned > 0)
                        {
                          _merges.Add(cell, 0x100000000 + spanned);
                        }
                      }
                    }
                    break;

                  // vMerge with val restart opens a vertical run of one row. Any other vMerge
                  // extends the first entry whose start row Index plus current length equals
                  // table.Rows.Count, keeping its horizontal span: a restart in a row with Index 0
                  // matches while Rows.Count is 1 and becomes two rows long.
                  case "vMerge":
                    var isFirstMerge = false;
                    while (reader.MoveToNextAttribute())
                    {
                      if (GetName(reader) == "val")
                      {
                        isFirstMerge = reader.Value.Equals("restart");
                      }
                    }
                    if (isFirstMerge)
                    {
                      if (!_merges.ContainsKey(cell))
                        _merges.Add(cell, 0x100000001);
                    }
                    else
                    {
                      foreach (var key in _merges)
                      {
                        var index = key.Key.Row.Index;
                        var val = key.Value;
                        var vm = (int)(val >> 32);

                        if (index + vm == cell.Table.Rows.Count)
                        {
                          int hm = (int)(val & 0xFFFFF);
                          _merges[key.Key] = ((vm + 1L) << 32) + hm;
                          break;
                        }
                      }
                    }
                    break;

                  // Vertical alignment keeps the horizontal part of the existing alignment:
                  // TopRight with center becomes MiddleRight, TopCenter with bottom becomes
                  // BottomCenter. top and other values leave it unchanged.
                  case "vAlign":
                    while (reader.MoveToNextAttribute())
                    {
                      if (GetName(reader) == "val")
                      {
                        var align = reader.Value.Trim().ToLower();
                        switch (align)
                        {
                          case "center":
                            switch (cell.Alignment)
                            {
                              case ContentAlignment.TopCenter:
                              case ContentAlignment.BottomCenter:
                                cell.Alignment = ContentAlignment.MiddleCenter;
                                break;
                              case ContentAlignment.TopRight:
                              case ContentAlignment.BottomRight:
                                cell.Alignment = ContentAlignment.MiddleRight;
                                break;
                              default:
                                cell.Alignment = ContentAlignment.MiddleLeft;
                                break;
                            }
                            break;
                          case "bottom":
                            switch (cell.Alignment)
                            {
                              case ContentAlignment.TopCenter:
                              case ContentAlignment.MiddleCenter:
                                cell.Alignment = ContentAlignment.BottomCenter;
                                break;
                              case ContentAlignment.TopRight:
                              case ContentAlignment.MiddleRight:
                                cell.Alignment = ContentAlignment.BottomRight;
                                break;
                              default:
                                cell.Alignment = ContentAlignment.BottomLeft;
                                break;
                            }
                            break;
                        }
                      }
                    }
                    break;

                  // Only the fill of the cell shading is used, as an opaque back filling.
                  case "shd":
                    while (reader.MoveToNextAttribute())
                    {
                      switch (GetName(reader))
                      {
                        case "val":
                        case "color":
                          break;
                        case "fill":
                          cell.BackFilling = ToRgbColor(reader.Value, 255);
                          break;
                      }
                    }
                    break;

                  case "p":
                  case "pict":
                  case "hyperlink":
                  case "r":
                  case "tbl":
                  case "bookmarkStart":
                  case "bookmarkEnd":
                    var o = ReadObject(reader, cell);
                    cell.Content.Add(o);
                    break;
                }
                break;

              case XmlNodeType.EndElement:
                if (GetName(reader).Equals("tc"))
                {
                  return cell;
                }
                break;
            }
            break;
        }
      }
      DocxTest(false);
      return null;
    }

    /// <summary>
    /// Dispatches on the element name to the matching reader and builds bookmarks inline from their
    /// attributes. Any other element returns null without being consumed, so the caller's loop goes
    /// on into its children.
    /// </summary>
    private RtfObject ReadObject(XmlReader reader, RtfObject owner)
    {
      switch (GetName(reader))
      {
        case "p":
          return ReadParagraph(reader, owner);

        case "pict":
          return ReadPicture(reader, owner);

        case "hyperlink":
          return ReadHyperlink(reader, owner);

        case "r":
          return ReadText(reader, owner);

        case "tbl":
          return ReadTable(reader, owner);

        case "drawing":
          return ReadDrawingCanvas(reader, owner);

        case "bookmarkStart":
          var start = new RtfBookmarkStart(owner);
          while (reader.MoveToNextAttribute())
          {
            switch (GetName(reader))
            {
              case "id":
                start.Identifier = ToInteger(reader.Value);
                break;
              case "name":
                start.Name = reader.Value;
                // Names are pushed so that a bookmarkEnd whose start cannot be found by id can
                // still get a name.
                _bookmarks.Push(start.Name);
                break;
            }
          }
          return start;

        case "bookmarkEnd":
          var end = new RtfBookmarkEnd(owner);
          while (reader.MoveToNextAttribute())
          {
            if (GetName(reader) == "id")
            {
              end.Identifier = ToInteger(reader.Value);
            }
          }

          // The start is searched by id in the owning paragraph, then in the paragraph's owner
          // when that is a collection, then in a section's content. A name is popped from
          // _bookmarks in every case but used only when no start was found.
          RtfBookmarkStart bookmark = null;
          if (owner is RtfParagraph)
          {
            bookmark = GetBookmarkStart(((RtfParagraph)owner).Content, end.Identifier);
            if (bookmark == null)
              owner = ((RtfParagraph)owner).Owner;
          }

          if (bookmark == null && owner is RtfCollection)
          {
            bookmark = GetBookmarkStart((RtfCollection)owner, end.Identifier);
          }

          if (bookmark == null && owner is RtfSection)
          {
            bookmark = GetBookmarkStart(((RtfSection)owner).Content, end.Identifier);
          }

          var name = _bookmarks.Count > 0 ? _bookmarks.Pop() : string.Empty;
          if (bookmark != null)
          {
            end.Name = bookmark.Name;
          }
          else
          {
            end.Name = name;
          }

          return end;
      }

      return null;
    }

    /// <summary>
    /// Searches content, and the items of any IRtfContent inside it, one level deep for the first
    /// bookmark start with the given id; null content gives null.
    /// </summary>
    private RtfBookmarkStart GetBookmarkStart(RtfCollection content, int id)
    {
      if (content == null)
        return null;

      foreach (var c in content)
      {
        if (c is RtfBookmarkStart && ((RtfBookmarkStart)c).Identifier == id)
        {
          return (RtfBookmarkStart)c;
        }

        if (c is IRtfContent)
        {
          foreach (var ci in (IRtfContent)c)
          {
            if (ci is RtfBookmarkStart && ((RtfBookmarkStart)ci).Identifier == id)
            {
              return (RtfBookmarkStart)ci;
            }
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Reads a sectPr into section: page size and margins, page borders, break type, columns and
    /// header or footer references. Header and footer parts are loaded as soon as their reference
    /// is read. At the closing tag default columns are added until the count reaches cols num.
    /// </summary>
    private void ReadSectionProperies(XmlReader reader, RtfSection section)
    {
      var depth = reader.Depth;
      var columns = 0;

      while (reader.Read())
      {
        var name = GetName(reader);
        var nodeType = reader.NodeType;
        switch (nodeType)
        {
          case XmlNodeType.Element:
            switch (name)
            {
              // Sizes are twips-based, so w="12240" gives 612.
              case "pgSz":
                double w = 0, h = 0;
                while (reader.MoveToNextAttribute())
                {
                  switch (GetName(reader))
                  {
                    case "w":
                      w = ToCoordinate(reader.Value);
                      break;
                    case "h":
                      h = ToCoordinate(reader.Value);
                      break;
                  }
                }

                section.PageSize = new Size(w, h);
                break;

              // Margins and header and footer distances are twips-based, so 1440 gives 72.
              case "pgMar":
                while (reader.MoveToNextAttribute())
                {
                  switch (GetName(reader))
                  {
                    case "top":
                      section.TopMargin = ToCoordinate(reader.Value);
                      break;
                    case "right":
                      section.RightMargin = ToCoordinate(reader.Value);
                      break;
                    case "bottom":
                      section.BottomMargin = ToCoordinate(reader.Value);
                      break;
                    case "left":
                      section.LeftMargin = ToCoordinate(reader.Value);
                      break;
                    case "header":
                      section.HeaderY = ToCoordinate(reader.Value);
                      break;
                    case "footer":
                      section.FooterY = ToCoordinate(reader.Value);
                      break;
                    case "gutter":
                      break;
                  }
                }
                break;

              // Page borders are read by ReadBorder into the section, up to </pgBorders>.
              case "pgBorders":
                ReadBorder(reader, section);
                break;

              // evenPage, continuous and oddPage map to break kinds; other values, nextPage
              // included, leave SectionBreak as it was.
              case "type":
                while (reader.MoveToNextAttribute())
                {
                  if (GetName(reader) == "val")
                  {
                    switch (reader.Value)
                    {
                      case "evenPage":
                        section.SectionBreak = RtfSectionBreak.Even;
                        break;
                      case "continuous":
                        section.SectionBreak = RtfSectionBreak.None;
                        break;
                      case "oddPage":
                        section.SectionBreak = RtfSectionBreak.Odd;
                        break;
                    }
                  }
                }
                break;

              // cols must come before its col children, since each col is checked against num:
              // with num 2, a third col aborts the load.
              case "cols":
                while (reader.MoveToNextAttribute())
                {
                  switch (GetName(reader))
                  {
                    case "num":
                      columns = ToInteger(reader.Value);
                      break;
                    case "space":
                      section.ColumnsX = ToCoordinate(reader.Value);
                      break;
                  }
                }
                break;

              // Each col gives its width and the space after it, twips-based.
              case "col":
                var column = new RtfColumn();
                while (reader.MoveToNextAttribute())
                {
                  switch (GetName(reader))
                  {
                    case "w":
                      column.WidthInternal = ToCoordinate(reader.Value);
                      break;
                    case "space":
                      column.RightSpacing = ToCoordinate(reader.Value);
                      break;
                  }
                }
                DocxTest(section.Columns.Count < columns);
                section.Columns.Add(column);
                break;

              // name was taken before the attribute loop, because inside the loop reader.Name is
              // the attribute's name.
              case "headerReference":
              case "footerReference":
                while (reader.MoveToNextAttribute())
                {
                  switch (GetName(reader, "r"))
                  {
                    case "id":
                      LoadHeaderFooter(section, reader.Value, name == "headerReference" ? "hdr" : "ftr");
                      break;
                    case "type":
                      break;
                  }
                }
                break;

            }
            break;

          case XmlNodeType.EndElement:
            if (reader.Depth <= depth)
            {
              // With num 3 and one col element, two default columns are appended here.
              while (section.Columns.Count < columns)
                section.Columns.Add(new RtfColumn());

              return;
            }
            break;

        }
      }
    }

    /// <summary>
    /// Reads an sdt into an RtfSdtContent. Flags follow the sdtPr, sdtEndPr, sdtContent and
    /// docPartObj sections, set on start tags and cleared on end tags; rPr goes to SdtText or
    /// SdtEndText depending on where it stands, and objects are added only inside sdtContent.
    /// Returns at the sdt's end tag.
    /// </summary>
    private RtfSdtContent ReadSdt(XmlReader reader, RtfSection section)
    {
      var sdt = new RtfSdtContent(section);
      var depth = reader.Depth;
      var sdtBegin = false;
      var content = false;
      var sdtEnd = false;
      var sdtProps = false;

      while (reader.Read())
      {
        var name = GetName(reader);
        switch (name)
        {
          case "sdtPr":
            sdtProps = reader.NodeType == XmlNodeType.Element;
            break;

          case "sdtEndPr":
            sdtEnd = reader.NodeType == XmlNodeType.Element;
            break;

          case "sdtContent":
            content = reader.NodeType == XmlNodeType.Element;
            break;

          case "docPartObj":
            sdtBegin = sdtProps && reader.NodeType == XmlNodeType.Element;
            break;

          default:
            switch (reader.NodeType)
            {
              case XmlNodeType.Element:
                switch (name)
                {
                  // rPr inside sdtPr styles the tag's text and inside sdtEndPr its end text; run
                  // properties inside the content are consumed by ReadText and never arrive here.
                  case "rPr":
                    if (sdtProps)
                    {
                      ReadTextProperties(reader, sdt.SdtText);
                      break;
                    }

                    if (!sdtEnd)
                      break;
                    ReadTextProperties(reader, sdt.SdtEndText);
                    break;

                  case "id":
                    while (reader.MoveToNextAttribute())
                    {
                      if (GetName(reader) == "val")
                      {
                        // Only ids inside sdtPr count, and non-numeric ids are ignored.
                        if (sdtProps && int.TryParse(reader.Value, out int value))
                          sdt.Id = value;
                      }
                    }
                    break;
                  // Gallery and unique values count only inside docPartObj within sdtPr.
                  case "docPartGallery":
                    while (reader.MoveToNextAttribute())
                    {
                      if (GetName(reader) == "val" && sdtProps && sdtBegin)
                      {
                        sdt.PartGallery = reader.Value;
                      }
                    }
                    break;

                  case "docPartUnique":
                    while (reader.MoveToNextAttribute())
                    {
                      if (GetName(reader) == "val" && sdtProps && sdtBegin)
                      {
                        sdt.PartUnique = reader.Value;
                      }
                    }
                    break;
                  // Breaks inside the tag become page, column or line breaks; an untyped br
                  // becomes a line break.
                  case "br":
                    RtfBreak br = null;
                    while (reader.MoveToNextAttribute())
                    {
                      switch (GetName(reader))
                      {
                        case "type":
                          switch (reader.Value)
                          {
                            case "page":
                              br = new RtfPageBreak(section);
                              break;
                            case "column":
                              br = new RtfColumnBreak(section);
                              break;
                            case "textWrapping":
                            default:
                              br = new RtfLineBreak(section);
                              break;
                          }

                          break;

                        case "clear":
                          var _ = reader.Value == "all";
                          break;
                      }
                    }

                    if (br == null)
                      br = new RtfLineBreak(section);

                    sdt.Add(br);
                    var para = br.ParagraphOwner;
                    break;

                  default:
                    var obj = ReadObject(reader, sdt);
                    // Content read after the tag's table of contents field has reached its end
                    // mark is dropped.
                    if (obj == null || !content || sdt.TocField != null && sdt.TocField.CharType == FieldCharType.End)
                      break;
                    sdt.Add(obj);
                    break;
                }
                break;

              case XmlNodeType.EndElement:
                if (reader.Depth <= depth)
                {
                  return sdt;
                }
                break;
            }
            break;
        }
      }
      return sdt;
    }

    /// <summary>
    /// Reads body content into section, switching to a new section each time a paragraph with a
    /// section break returns one. The current section collects document content. Returns the
    /// section current at the end.
    /// </summary>
    private RtfSection ReadSection(XmlReader reader, RtfSection section = null)
    {
      var depth = reader.Depth;
      if (section == null)
      {
        // Without a section a new one is created and attached to the main section; LoadDocument
        // always passes the main section itself.
        section = new RtfSection();
        section.Owner = _document.MainSection;
      }

      while (reader.Read())
      {
        var name = GetName(reader);
        var type = reader.NodeType;
        switch (type)
        {
          case XmlNodeType.Element:
            switch (name)
            {
              case "body":
                DocxTest(reader.Depth == 2);
                break;

              // A body-level sectPr applies to whichever section is current when it is read, which
              // after any section breaks is the last one created.
              case "sectPr":
                ReadSectionProperies(reader, section);
                break;
              case "sdt":
                var sdt = ReadSdt(reader, section);
                if (sdt == null)
                  break;
                section.Add(sdt);
                break;
              // A br directly in the body becomes a page, column or line break; untyped breaks are
              // line breaks.
              case "br":
                RtfBreak br = null;
                while (reader.MoveToNextAttribute())
                {
                  switch (GetName(reader))
                  {
                    case "type":
                      switch (reader.Value)
                      {
                        case "page":
                          br = new RtfPageBreak(section);
                          break;
                        case "column":
                          br = new RtfColumnBreak(section);
                          break;
                        case "textWrapping":
                        default:
                          br = new RtfLineBreak(section);
                          break;
                      }

                      break;

                    case "clear":
                      var _ = reader.Value == "all";
                      break;
                  }
                }
                if (br == null)
                  br = new RtfLineBreak(section);
                section.Add(br);
                var para = br.ParagraphOwner;
                break;

              default:
                var o = ReadObject(reader, section);
                if (o is RtfSection)
                {
                  // The new section becomes the target for later content. The paragraph that
                  // carried the sectPr has already been added to the section it ends.
                  _document.MainSection.Content.Add(o);
                  section = (RtfSection)o;
                  continue;
                }

                // Objects that are not document content, including null for unhandled elements,
                // are not added; the loop then reads on into their children.
                if (o is IDocumentContent)
                {
                  section.Content.Add(o);
                }

                break;
            }
            break;

          case XmlNodeType.EndElement:
            if (reader.Depth <= depth)
            {
              return section;
            }
            break;
        }
      }
      return section;
    }

    /// <summary>
    /// Skips the current element and everything inside it, returning on its end tag; an empty
    /// element needs no reading.
    /// </summary>
    private void ReadIgnored(XmlReader reader)
    {
      if (reader.IsEmptyElement)
        return;

      var depth = reader.Depth;
      while (reader.Read())
      {
        if (reader.NodeType == XmlNodeType.EndElement && reader.Depth <= depth)
          return;
      }
    }

    /// <summary>
    /// OLE objects are read like VML pictures, with the ole flag set.
    /// </summary>
    private RtfObject ReadOleObject(XmlReader reader, RtfObject owner)
    {
      return ReadPicture(reader, owner, true);
    }

    /// <summary>
    /// Reads a VML pict or object into an RtfDrawingCanvas. shapetype elements give defaults to the
    /// shapes that follow, and each line, rect, oval or shape adds an RtfShape with position,
    /// style, path, colors and image. When the element closes, a canvas holding a single shape with
    /// a picture returns that picture, sized to the shape; otherwise the canvas is returned.
    /// </summary>
    private RtfObject ReadPicture(XmlReader reader, RtfObject owner, bool ole = false)
    {
      var depth = reader.Depth;
      var src = string.Empty;
      var shape = new RtfDrawingCanvas(owner);

      var isFormula = false;
      var isPath = false;
      var isText = false;
      var type = ShapeType.None;
      var c = Color.FromArgb(0, 0, 0, 0);
      var style = string.Empty;
      var ci = _document.CurrentCulture;
      var sc = Color.FromArgb(0, 255, 255, 255);
      var ec = Color.FromArgb(255, 0, 0, 0);
      var isFilled = false;
      var isLine = true;

      var canvasSize = _document.PageSize;

      RtfShape rshape = null;
      while (reader.Read())
      {
        // formulas, handles and txbxContent set flags on their start tags and clear them on their
        // end tags, so child elements know which section they are in.
        var name = GetName(reader, "v", "w");
        switch (name)
        {
          case "formulas":
            isFormula = reader.NodeType == XmlNodeType.Element;
            break;
          case "handles":
            isPath = reader.NodeType == XmlNodeType.Element;
            break;
          case "txbxContent":
            isText = reader.NodeType == XmlNodeType.Element;
            break;
          default:
            switch (reader.NodeType)
            {
              case XmlNodeType.Element:
                name = GetName(reader, "v", "o", "w");
                switch (name)
                {
                  // group attributes set the canvas id, name, bounds and anchoring.
                  case "group":
                    while (reader.MoveToNextAttribute())
                    {
                      switch (GetName(reader, "o"))
                      {
                        // Ids starting with _x and longer than eight characters: with exactly 12
                        // characters the part after the eighth is read as hex, so _x0000_s1026
                        // gives 0x1026; other lengths are read as decimal. Any other id becomes
                        // the canvas name.
                        case "id":
                          if (reader.Value.ToLower().StartsWith("_x") && reader.Value.Length > 8)
                          {
                            if (reader.Value.Length == 12)
                            {
                              shape.Id = ToInteger(reader.Value.Substring(8), 16);
                              break;
                            }

                            shape.Id = ToInteger(reader.Value.Substring(8));
                          }
                          else
                          {
                            shape.Name = reader.Value;
                          }
                          break;
                        case "spid":
                          if (reader.Value.ToLower().StartsWith("_x") && reader.Value.Length > 8)
                          {
                            if (reader.Value.Length != 12)
                            {
                              shape.Id = ToInteger(reader.Value.Substring(8));
                              break;
                            }

                            shape.Id = ToInteger(reader.Value.Substring(8), 16);
                          }
                          break;
                        case "style":
                          var atts = reader.Value.Split(';');
                          for (int k = 0; k < atts.Length; k++)
                          {
                            var param = atts[k].Split(':');
                            if (param.Length < 2)
                              continue;

                            var key = param[0].Trim().ToLower();
                            switch (key)
                            {
                              case "position":
                                break;

                              // width and height are added to Left and Top as already read, so
                              // margin-left and margin-top must come first in the style:
                              // margin-left:10pt;width:50pt gives Left 10 and Right 60.
                              case "margin-left":
                                shape.Left = ToCoordinate(param[1]);
                                break;

                              case "margin-top":
                                shape.Top = ToCoordinate(param[1]);
                                break;

                              case "width":
                                shape.Right = shape.Left + ToCoordinate(param[1]);
                                break;

                              case "height":
                                shape.Bottom = shape.Top + ToCoordinate(param[1]);
                                break;

                              // Horizontal relations margin, page and paragraph map directly;
                              // column and any other value give Column.
                              case "mso-position-horizontal-relative":
                                var rel = param[1].Trim().ToLower();
                                switch (rel)
                                {
                                  case "margin":
                                    shape.HorizontalPositionRelation = RtfCanvasRelationEnum.Margin;
                                    break;

                                  case "page":
                                    shape.HorizontalPositionRelation = RtfCanvasRelationEnum.Page;
                                    break;

                                  case "paragraph":
                                    shape.HorizontalPositionRelation = RtfCanvasRelationEnum.Para;
                                    break;

                                  case "column":
                                  default:
                                    shape.HorizontalPositionRelation = RtfCanvasRelationEnum.Column;
                                    break;
                                }
                                break;

                              // Vertical relations column, margin and page map directly; line and
                              // any other value give Para.
                              case "mso-position-vertical-relative":
                                rel = param[1].Trim().ToLower();
                                switch (rel)
                                {
                                  case "column":
                                    shape.VerticalPositionRelation = RtfCanvasRelationEnum.Column;
                                    break;

                                  case "margin":
                                    shape.VerticalPositionRelation = RtfCanvasRelationEnum.Margin;
                                    break;

                                  case "page":
                                    shape.VerticalPositionRelation = RtfCanvasRelationEnum.Page;
                                    break;

                                  case "line":
                                  default:
                                    shape.VerticalPositionRelation = RtfCanvasRelationEnum.Para;
                                    break;

                                }
                                break;
                            }
                          }
                          break;
                      }
                    }
                    break;

                  case "lock":
                    while (reader.MoveToNextAttribute())
                    {
                      var _ = GetName(reader, "v");
                    }
                    break;

                  // The shapetype's id suffix gives the shape type number, so _x0000_t202 gives
                  // 202, and an spt attribute replaces it. filled and stroked are remembered for
                  // shapes created afterwards.
                  case "shapetype":
                    while (reader.MoveToNextAttribute())
                    {
                      switch (GetName(reader, "o"))
                      {
                        case "id":
                          if (reader.Value.ToLower().StartsWith("_x") && reader.Value.Length > 8)
                          {
                            type = (ShapeType)ToInteger(reader.Value.Substring(8));
                          }
                          break;
                        case "spt":
                          var type1 = (ShapeType)ToInteger(reader.Value);
                          if (type1 == type)
                            break;
                          type = type1;
                          break;
                        case "preferrelative":
                          var value = reader.Value.ToLower().Equals("t");
                          break;
                        case "filled":
                          isFilled = reader.Value.ToLower().Equals("t");
                          break;
                        case "stroked":
                          isLine = reader.Value.ToLower().Equals("t");
                          break;
                      }
                    }
                    break;

                  case "line":
                  case "rect":
                  case "oval":
                  case "shape":
                    // line, rect and oval fix the type; shape keeps the type from the last
                    // shapetype.
                    if (name.Equals("line") && type != ShapeType.Line)
                    {
                      type = ShapeType.Line;
                    }
                    else if (name.Equals("rect") && type != ShapeType.Rectangle)
                    {
                      type = ShapeType.Rectangle;
                    }
                    else if (name.Equals("oval") && type != ShapeType.Ellipse)
                    {
                      type = ShapeType.Ellipse;
                    }
                    rshape = new RtfShape(shape, type);
                    rshape.IsFilled = isFilled;
                    // A shapetype with stroked other than t gives its shapes a transparent line.
                    if (!isLine)
                      rshape.LineColor = Color.FromArgb(0, 255, 255, 255);

                    shape.Shapes.Add(rshape);
                    while (reader.MoveToNextAttribute())
                    {
                      switch (reader.Name)
                      {
                        case "id":
                          if (reader.Value.ToLower().StartsWith("_x") && reader.Value.Length > 8)
                          {
                            if (reader.Value.Length == 12)
                            {
                              rshape.Id = ToInteger(reader.Value.Substring(8), 16);
                              break;
                            }

                            rshape.Id = ToInteger(reader.Value.Substring(8));
                          }
                          break;
                        case "spid":
                          if (reader.Value.ToLower().StartsWith("_x") && reader.Value.Length > 8)
                          {
                            if (reader.Value.Length == 12)
                            {
                              shape.Id = ToInteger(reader.Value.Substring(8), 16);
                              break;
                            }

                            shape.Id = ToInteger(reader.Value.Substring(8));
                          }
                          break;
                        // type refers to a shapetype as #_x0000_t75; dropping the first nine
                        // characters leaves 75.
                        case "type":
                          rshape.ShapeType = (ShapeType)ToInteger(reader.Value.Substring(9));
                          break;
                        case "style":
                          var params1 = reader.Value.Split(';');
                          for (int k = 0; k < params1.Length; k++)
                          {
                            var pars = params1[k].Split(':');
                            if (pars.Length < 2)
                              continue;

                            var key = pars[0].Trim().ToLower();
                            switch (key)
                            {
                              case "position":
                              case "mso-position-horizontal":
                              case "mso-position-vertical":
                                break;

                              // ToCoordinate handles units in these values: 10pt gives 10, 1in
                              // gives 72, and a bare number is taken as twips.
                              case "left":
                              case "margin-left":
                                rshape.Left = (ToCoordinate(pars[1]));
                                break;

                              case "top":
                              case "margin-top":
                                rshape.Top = (ToCoordinate(pars[1]));
                                break;

                              case "rotation":
                                var angle = ToDouble(pars[1]);
                                rshape.Rotation = (float)(angle * 187746.796875 / 180.0 * Math.PI);
                                break;

                              case "width":
                                rshape.Width = (ToCoordinate(pars[1]));
                                break;

                              case "height":
                                rshape.Height = (ToCoordinate(pars[1]));
                                break;

                              // flip may hold x, y or both, flipping horizontally, vertically or
                              // both.
                              case "flip":
                                var flip = pars[1].Trim().ToLower();
                                if (flip.Contains("x"))
                                  rshape.IsFlipHorizontal = true;

                                if (flip.Contains("y"))
                                  rshape.IsFlipVertical = true;

                                break;

                              case "mso-wrap-style":
                                var wrap = pars[1].Trim().ToLower();
                                switch (wrap)
                                {
                                  case "none":
                                    rshape.IsWrapText = false;
                                    break;
                                  case "tight":
                                    // tight depends on IsFitShapeToText, which a textbox style
                                    // read later can still change.
                                    rshape.IsWrapText = !rshape.IsFitShapeToText;
                                    break;
                                  default:
                                    rshape.IsWrapText = true;
                                    break;
                                }
                                break;

                              // Only the value hidden hides the shape.
                              case "visibility":
                                rshape.IsHidden = pars[1].Trim().ToLower().Equals("hidden");
                                break;
                            }
                          }
                          break;
                        // from and to give end points as x,y coordinate pairs; a value without
                        // exactly one comma is ignored.
                        case "from":
                          var fromPts = reader.Value.Split(',');
                          if (fromPts.Length != 2)
                            break;

                          rshape.Left = ToCoordinate(fromPts[0]);
                          rshape.Top = ToCoordinate(fromPts[1]);
                          break;
                        case "to":
                          var toPts = reader.Value.Split(',');
                          if (toPts.Length != 2)
                            break;

                          rshape.Right = ToCoordinate(toPts[0]);
                          rshape.Bottom = ToCoordinate(toPts[1]);
                          break;
                        // Parses a VML path. Digits accumulate; any other character ends the
                        // number, which is pushed (empty counts as 0). Once 2 × count numbers
                        // wait, they are popped into count points in source order. A command
                        // letter first writes a pending line or curve count into info, then its
                        // own code. In m0,0l100,0x the points are (0,0) and (100,0) and the l run
                        // counts one point. A '-' or '.' also ends a number, and a final number
                        // with nothing after it is never pushed.
                        case "path":
                          rshape.ShapeType = ShapeType.None;
                          var count = 0;
                          var lineCount = -1;
                          var bezierCount = -1;
                          var stack = new Stack<int>();
                          var points = new List<Point>();
                          var info = new List<int>();
                          var digits = new StringBuilder();
                          var vmlPath = reader.Value.Trim();
                          for (int k = 0; k < vmlPath.Length; k++)
                          {
                            var ch = vmlPath[k];
                            if (char.IsDigit(ch))
                            {
                              digits.Append(ch);
                              continue;
                            }

                            int num;
                            if (!int.TryParse(digits.ToString(), out num))
                              num = 0;

                            digits.Remove(0, digits.Length);
                            stack.Push(num);
                            if (count > 0 && stack.Count == 2 * count)
                            {
                              if (lineCount >= 0)
                                lineCount += count;
                              else if (bezierCount >= 0)
                                bezierCount += count / 3;

                              var segment = new List<Point>();
                              for (int m = 0; m < count; m++)
                              {
                                var py = stack.Pop();
                                var px = stack.Pop();
                                segment.Insert(0, new Point(px, py));
                              }
                              points.AddRange(segment);
                            }

                            if (ch == ',')
                              continue;

                            if (lineCount > 0)
                            {
                              info.Add(lineCount);
                              info.Add(0xAC00);
                              lineCount = -1;
                            }
                            else if (bezierCount > 0)
                            {
                              info.Add(0x2000 | bezierCount);
                              info.Add(0xAC00);
                              bezierCount = -1;
                            }

                            switch (ch)
                            {
                              case 'm':
                                info.Add(0x4000);
                                count = 1;
                                stack.Clear();
                                break;
                              case 'x':
                                info.Add(0x6001);
                                count = 0;
                                break;
                              case 'e':
                                info.Add(0x8000);
                                count = 0;
                                break;
                              case 'l':
                                info.Add(0xAC00);
                                lineCount = 0;
                                count = 1;
                                break;
                              case 'c':
                                info.Add(0xAD00);
                                bezierCount = 0;
                                count = 3;
                                break;
                            }
                          }

                          var vertexCount = points.Count;
                          rshape.SegmentInfo = info.ToArray();
                          rshape.Verticies = new int[vertexCount, 2];
                          for (int m = 0; m < vertexCount; m++)
                          {
                            rshape.Verticies[m, 0] = (int)points[m].X;
                            rshape.Verticies[m, 1] = (int)points[m].Y;
                          }
                          break;
                        // Colors accept the names ToNamedColor knows or #RRGGBB; anything else
                        // gives transparent white.
                        case "filled":
                          rshape.IsFill = reader.Value.ToLower().Equals("t");
                          break;
                        case "fillcolor":
                          rshape.FillColor = ToNamedColor(reader.Value);
                          break;
                        case "strokecolor":
                          rshape.LineColor = ToNamedColor(reader.Value);
                          break;
                        case "strokeweight":
                          // strokeweight goes through ToCoordinate and is scaled by 12700, so 1pt
                          // gives 12700.
                          rshape.LineWidth = (int)Math.Round(ToCoordinate(reader.Value) * 12700f);
                          break;
                      }
                    }
                    break;

                  case "f":
                    if (!isFormula)
                      break;

                    while (reader.MoveToNextAttribute())
                    {
                      var prefix = reader.Name == "eqn";
                    }
                    break;

                  case "path":
                    while (reader.MoveToNextAttribute())
                    {
                      switch (GetName(reader, "o"))
                      {
                        case "arrowok":
                          {
                            //empty
                          }
                          break;
                        case "gradientshapeok":
                          {
                            //empty
                          }
                          break;

                        case "extrusionok":
                          {
                            //empty
                          }
                          break;

                        case "connecttype":
                          {
                            var connect = reader.Value.ToLower();
                          }
                          break;

                        case "connectlocs":
                          {
                            //empty
                          }
                          break;
                      }
                    }
                    break;

                  case "h":
                    if (!isPath)
                      break;

                    while (reader.MoveToNextAttribute())
                    {
                      switch (GetName(reader, "v"))
                      {
                        case "position":
                          //empty
                          break;

                        case "polar":
                          //empty
                          break;
                      }
                    }
                    break;

                  // The image is loaded through the current relationship table and becomes the
                  // picture of the shape read last.
                  case "imagedata":
                    string rid = string.Empty;
                    string title = string.Empty;
                    while (reader.MoveToNextAttribute())
                    {
                      switch (GetName(reader, "r", "o"))
                      {
                        case "id":
                          rid = reader.Value;
                          break;
                        case "title":
                          title = reader.Value;
                          break;
                      }
                    }
                    if (string.IsNullOrEmpty(rid))
                      break;

                    var img = LoadImage(rid);
                    if (img == null)
                      break;

                    var picture = new RtfPicture(owner, img);
                    picture.Title = title;
                    rshape.Picture = picture;
                    break;

                  // The wrap type applies to the shape read last.
                  case "wrap":
                    while (reader.MoveToNextAttribute())
                    {
                      if (GetName(reader) == "type" && rshape != null)
                      {
                        rshape.DrawingShape.Wrap = GetWrapType(reader.Value);
                      }
                    }
                    break;

                  // The textbox style may set fit-to-text, where a bare key or t means true, and
                  // the text flow: vertical-ideographic is top to bottom, any other vertical value
                  // bottom to top.
                  case "textbox":
                    while (reader.MoveToNextAttribute())
                    {
                      switch (reader.Name)
                      {
                        case "style":
                          var atts = reader.Value.Split(';');
                          for (int k = 0; k < atts.Length; k++)
                          {
                            var param = atts[k].Split(':');
                            var key = param[0];
                            switch (key)
                            {
                              case "mso-fit-shape-to-text":
                                rshape.IsFitShapeToText = param.Length < 2 || param[1].Equals("t");

                                break;

                              case "layout-flow":
                                if (param.Length > 1)
                                {
                                  if (param[1].Equals("vertical-ideographic"))
                                  {
                                    rshape.TextFlow = RtfTextFlow.TopToBottom;
                                  }
                                  else if (param[1].Contains("vertical"))
                                  {
                                    rshape.TextFlow = RtfTextFlow.BottomToTop;
                                  }
                                }
                                break;

                              case "mso-layout-flow-alt":
                                if (param.Length > 1 && param[1].Equals("bottom-to-top"))
                                {
                                  rshape.TextFlow = RtfTextFlow.BottomToTop;
                                }
                                break;
                            }
                          }
                          break;
                        // Up to four comma-separated insets, left, top, right and bottom, are each
                        // multiplied by 635 and rounded: 2,3 gives 1270 and 1905. A value that
                        // double.TryParse rejects in the current culture, such as one with a unit,
                        // is skipped but still uses up its position.
                        case "inset":
                          var drshape = rshape.DrawingShape as TextBoxShape;
                          if (drshape == null)
                            break;

                          var cnt = 0;
                          var trim = reader.Value.Split(',');
                          for (int k = 0; k < trim.Length; k++)
                          {
                            var s = trim[k];
                            cnt++;
                            if (!double.TryParse(s, out double v))
                              continue;

                            switch (cnt)
                            {
                              case 1:
                                drshape.TextMarginLeft = (int)Math.Round(v * 635);
                                break;
                              case 2:
                                drshape.TextMarginTop = (int)Math.Round(v * 635);
                                break;
                              case 3:
                                drshape.TextMarginRight = (int)Math.Round(v * 635);
                                break;
                              case 4:
                                drshape.TextMarginBottom = (int)Math.Round(v * 635);
                                break;
                            }
                          }
                          break;
                      }
                    }
                    break;

                  // Paragraphs inside txbxContent become the text box's content when the last
                  // shape is a TextBoxShape.
                  case "p":
                    if (!isText)
                      break;

                    var drsp = rshape.DrawingShape as TextBoxShape;
                    if (drsp == null)
                      break;

                    var para = ReadParagraph(reader, rshape) as RtfParagraph;
                    if (para == null)
                      break;

                    drsp.Content.Add(para);
                    break;

                  case "fill":
                    while (reader.MoveToNextAttribute())
                    {
                      if (GetName(reader) == "opacity" && rshape != null)
                      {
                        var op = ToDouble(reader.Value);
                        // Opacity is scaled by 65536, so 0.5 gives 32768.
                        rshape.FillOpacity = (int)Math.Round((double)65536 * op);
                      }
                    }
                    break;

                  case "OLEObject":
                    ReadIgnored(reader);
                    break;

                }
                break;

              case XmlNodeType.EndElement:
                if (reader.Depth <= depth)
                {
                  // A canvas holding one shape with an image is returned as the image itself,
                  // sized to the shape.
                  if (shape.Shapes.Count == 1 && shape.Shapes[0].Picture != null)
                  {
                    var pic = shape.Shapes[0].Picture;
                    pic.Width = shape.Shapes[0].Width;
                    pic.Height = shape.Shapes[0].Height;
                    return pic;
                  }

                  return shape;
                }
                break;

            }
            break;
        }
      }
      DocxTest(false);
      return null;
    }

    /// <summary>
    /// Reads a DrawingML drawing or mc:AlternateContent into an RtfDrawingCanvas. The first switch
    /// tracks positionH, positionV and xfrm sections and skips some elements outright; the second
    /// reads positioning, extent and ids, and builds shapes either from wps shapes through
    /// ReadDrawingShape or from inline and wrapped pictures read by ReadShapePicture. Fallback
    /// content is skipped, so only the Choice branch is read.
    /// </summary>
    private RtfDrawingCanvas ReadDrawingCanvas(XmlReader reader, RtfObject owner)
    {
      var depth = reader.Depth;
      var width = -1f;
      var height = -1f;
      var id = string.Empty;
      var shape = new RtfDrawingCanvas(owner);

      var isV = false;
      var isH = false;

      var prefix = reader.Name;
      var isTransform = false;
      var color = Color.FromArgb(0, 0, 0, 0);
      var style = string.Empty;
      var ci = _document.CurrentCulture;
      var sc = Color.FromArgb(0, 255, 255, 255);
      var ec = Color.FromArgb(255, 0, 0, 0);

      var canvasSize = _document.PageSize;

      RtfShape rshape = null;
      while (reader.Read())
      {
        // continue skips the second switch for these names; every other node is seen by both
        // switches in the same iteration.
        switch (GetName(reader, "mc", "a", "w", "wp", "wpc", "wps"))
        {
          case "positionH":
            isH = reader.NodeType == XmlNodeType.Element;
            break;

          case "positionV":
            isV = reader.NodeType == XmlNodeType.Element;
            break;

          case "cNvGraphicFramePr":
            continue;

          case "xfrm":
            isTransform = reader.NodeType == XmlNodeType.Element;
            break;

          case "extLst":
            isTransform = reader.NodeType == XmlNodeType.Element;
            continue;

          case "solidFill":
            continue;

          case "bg":
            continue;

          case "whole":
            continue;

          case "ln":
            continue;
        }

        switch (reader.NodeType)
        {
          case XmlNodeType.Element:
            switch (GetName(reader, "mc", "a", "a14", "pic", "w", "wp", "wpc", "wps", "wp14"))
            {
              case "Choice":
                while (reader.MoveToNextAttribute())
                {
                  var prefix1 = reader.Name == "Requires";
                }
                break;

              case "anchor":
                while (reader.MoveToNextAttribute())
                {
                  switch (reader.Name)
                  {
                    case "distT":
                    case "distB":
                    case "distL":
                    case "distR":
                    case "simplePos":
                    case "relativeHeight":
                    case "behindDoc":
                    case "locked":
                    case "layoutInCell":
                    case "allowOverlap":
                    default:
                      break;
                  }
                }
                break;

              case "simplePos":
                while (reader.MoveToNextAttribute())
                {
                  switch (reader.Name)
                  {
                    case "x":
                      var x = ToInteger(reader.Value);
                      // simplePos coordinates are divided by 12600 before being stored.
                      shape.Left = (x / 12600f);
                      break;
                    case "y":
                      var y = ToInteger(reader.Value);
                      shape.Top = (y / 12600f);
                      break;
                  }
                }
                break;

              // relativeFrom margin, page, character and column map to relations; any other value
              // leaves the current relation.
              case "positionH":
                isH = reader.NodeType == XmlNodeType.Element;
                while (reader.MoveToNextAttribute())
                {
                  if (reader.Name == "relativeFrom")
                  {
                    var rel = reader.Value.ToLower();
                    switch (rel)
                    {
                      case "margin":
                        shape.HorizontalPositionRelation = RtfCanvasRelationEnum.Margin;
                        break;
                      case "page":
                        shape.HorizontalPositionRelation = RtfCanvasRelationEnum.Page;
                        break;
                      case "character":
                        shape.HorizontalPositionRelation = RtfCanvasRelationEnum.Para;
                        break;
                      case "column":
                        shape.HorizontalPositionRelation = RtfCanvasRelationEnum.Column;
                        break;
                    }
                  }
                }
                break;

              // paragraph and line both map to Para; other values leave the current relation.
              case "positionV":
                isV = reader.NodeType == XmlNodeType.Element;
                while (reader.MoveToNextAttribute())
                {
                  if (reader.Name == "relativeFrom")
                  {
                    var rel = reader.Value.ToLower();
                    switch (rel)
                    {
                      case "margin":
                        shape.VerticalPositionRelation = RtfCanvasRelationEnum.Margin;
                        break;
                      case "page":
                        shape.VerticalPositionRelation = RtfCanvasRelationEnum.Page;
                        break;
                      case "paragraph":
                      case "line":
                        shape.VerticalPositionRelation = RtfCanvasRelationEnum.Para;
                        break;

                    }
                  }
                }
                break;

              // The offset is the text of posOffset, so the reader steps onto that text node;
              // positionH takes precedence when both flags are set.
              case "posOffset":
                if (isH)
                {
                  reader.Read();
                  shape.HorizontalPosition = ToInteger(reader.Value) / 12600f;
                }
                else if (isV)
                {
                  reader.Read();
                  shape.VerticalPosition = ToInteger(reader.Value) / 12600f;
                }
                break;

              // Extent sets Right and Bottom from Left and Top as read so far: cx="1260000" gives
              // a width of 100.
              case "extent":
                while (reader.MoveToNextAttribute())
                {
                  switch (reader.Name)
                  {
                    case "cx":
                      width = ToInteger(reader.Value) / 12600f;
                      shape.Right = shape.Left + width;
                      break;
                    case "cy":
                      height = ToInteger(reader.Value) / 12600f;
                      shape.Bottom = shape.Top + height;
                      break;
                  }
                }
                break;

              case "wsp":
                var sp = ReadDrawingShape(reader, shape);
                if (sp == null)
                  break;

                shape.Shapes.Add(sp);
                rshape = sp;
                break;

              // Inline pictures get a shape with a transparent line; the dist values are stored
              // unscaled as text spacing.
              case "inline":
                rshape = new RtfShape(shape);
                rshape.LineColor = Color.FromArgb(0, 255, 255, 255);
                while (reader.MoveToNextAttribute())
                {
                  switch (reader.Name)
                  {
                    case "distT":
                      rshape.TextTop = ToInteger(reader.Value);
                      break;
                    case "distB":
                      rshape.TextBottom = ToInteger(reader.Value);
                      break;
                    case "distL":
                      rshape.TextLeft = ToInteger(reader.Value);
                      break;
                    case "distR":
                      rshape.TextRight = ToInteger(reader.Value);
                      break;
                  }
                }
                shape.Shapes.Add(rshape);
                break;

              case "effectExtent":
                while (reader.MoveToNextAttribute())
                {
                  switch (reader.Name)
                  {
                    case "l":
                    case "t":
                    case "r":
                    case "b":
                      break;
                  }
                }

                break;

              // docPr supplies the canvas id and name.
              case "docPr":
                while (reader.MoveToNextAttribute())
                {
                  switch (reader.Name)
                  {
                    case "id":
                      shape.Id = ToInteger(reader.Value);
                      break;
                    case "name":
                      shape.Name = reader.Value;
                      break;
                  }
                }
                break;

              case "graphicFrameLocks":
                while (reader.MoveToNextAttribute())
                {
                  switch (reader.Name)
                  {
                    case "noChangeAspect":
                    case "noMove":
                    case "noResize":
                    default:
                      break;
                  }
                }
                break;

              // wrapTight adds an empty shape that a following pic can fill; its own children are
              // skipped.
              case "wrapTight":
                rshape = new RtfShape(shape);
                shape.Shapes.Add(rshape);
                ReadIgnored(reader);
                break;

              case "cNvPr":
                while (reader.MoveToNextAttribute())
                {
                  if (reader.Name == "id")
                  {
                    ToInteger(reader.Value);
                  }
                }
                break;

              case "spLocks":
                while (reader.MoveToNextAttribute())
                {
                  var prefix1 = reader.Name == "noChangeArrowheads";
                }

                break;

              case "spPr":
                while (reader.MoveToNextAttribute())
                {
                  var mode = reader.Name == "mode";
                }
                break;

              case "off":
                if (!isTransform)
                  break;

                while (reader.MoveToNextAttribute())
                {
                  var pref = reader.Name == "x" || reader.Name == "у";
                }

                break;

              case "ext":
                if (!isTransform)
                  break;

                while (reader.MoveToNextAttribute())
                {
                  switch (reader.Name)
                  {
                    case "cx":
                      ToInteger(reader.Value);
                      break;
                    case "cy":
                      ToInteger(reader.Value);
                      break;
                  }
                }
                break;

              case "srgbClr":
                while (reader.MoveToNextAttribute())
                {
                  switch (reader.Name)
                  {
                    case "val":
                      var val = ToRgbColor(reader.Value, 255);
                      break;
                  }
                }
                break;

              // A picture needs a shape to attach to, from inline, wsp or wrapTight; otherwise it
              // is not read here.
              case "pic":
                if (rshape == null)
                  break;

                rshape.Picture = ReadShapePicture(reader, rshape);
                break;

              case "hiddenLine":
                while (reader.MoveToNextAttribute())
                {
                  switch (reader.Name)
                  {
                    case "w":
                    default:
                      break;
                  }
                }
                break;

              case "Fallback":
                ReadIgnored(reader);
                break;
            }
            break;

          // Returns the canvas on its own end tag. An end tag with the same name deeper down, such
          // as a nested mc:AlternateContent, returns null instead.
          case XmlNodeType.EndElement:
            if (reader.Depth <= depth)
            {
              return shape;
            }
            else
            {
              if (reader.Name.Equals(prefix))
                return null;
            }
            break;
        }
      }
      DocxTest(false);
      return null;
    }

    /// <summary>
    /// Reads a wps shape: its name decides the type when spPr closes, off and ext give position and
    /// size, custom geometry becomes path segments, fills and lines set colors, bodyPr sets text
    /// box layout and txbxContent paragraphs fill a text box. Path points are collected as
    /// PathItems and turned into SegmentInfo and Verticies when the shape closes.
    /// </summary>
    private RtfShape ReadDrawingShape(XmlReader reader, RtfObject owner)
    {
      var depth = reader.Depth;
      var shape = new RtfShape(owner);
      shape.LineColor = Color.FromArgb(0, 255, 255, 255);

      var id = string.Empty;
      var prefix = string.Empty;
      var prop = false;
      var line = false;
      var path = false;
      var isBody = false;
      var isText = false;
      var isLine = false;
      var pathCounter = 0;
      var paths = new List<PathItem>();
      var args = new Dictionary<string, string>();

      while (reader.Read())
      {
        switch (GetName(reader, "a", "w", "wp", "wps", "wne"))
        {
          case "spPr":
            if (reader.NodeType == XmlNodeType.Element)
              break;

            // cNvPr comes before spPr, so the name is known here: Text Box 3 makes a text box and
            // Oval 2 an ellipse; other names leave the type unchanged.
            if (id.StartsWith("Line "))
            {
              shape.ShapeType = ShapeType.Line;
              continue;
            }

            if (id.StartsWith("Rectangle "))
            {
              shape.ShapeType = ShapeType.Rectangle;
              continue;
            }

            if (id.StartsWith("Oval "))
            {
              shape.ShapeType = ShapeType.Ellipse;
              continue;
            }

            if (id.StartsWith("Arc "))
            {
              shape.ShapeType = ShapeType.Arc;
              continue;
            }

            if (id.StartsWith("Text Box "))
            {
              shape.ShapeType = ShapeType.TextBox;
              continue;
            }
            continue;

          case "extLst":
            continue;

          case "avLst":
            continue;

          case "gdLst":
            continue;

          case "cxnLst":
            line = reader.NodeType == XmlNodeType.Element;
            continue;

          case "pathLst":
            path = reader.NodeType == XmlNodeType.Element;
            continue;

          // A txbx section makes the shape a text box unless a type was already chosen.
          case "txbx":
            prop = reader.NodeType == XmlNodeType.Element;
            if (!prop || shape.ShapeType != ShapeType.None)
              continue;
            shape.ShapeType = ShapeType.TextBox;
            continue;

          case "txbxContent":
            isText = prop && reader.NodeType == XmlNodeType.Element;
            continue;

          case "solidFill":
            continue;

          case "style":
            // Skip moves to the node after </wps:style>; that node is then handled only by the
            // second switch below, in this same iteration.
            reader.Skip();
            break;

          // isLine is true between <a:ln> and </a:ln>, so colors inside go to the line and colors
          // elsewhere to the fill. A w attribute makes the line opaque black with the raw width
          // until a color inside replaces it.
          case "ln":
            isLine = reader.NodeType == XmlNodeType.Element;
            if (!isLine)
              continue;

            while (reader.MoveToNextAttribute())
            {
              switch (reader.Name)
              {
                case "w":
                  shape.LineColor = Color.FromArgb(255, 0, 0, 0);
                  shape.LineWidth = ToInteger(reader.Value);
                  break;

                case "cmpd":
                  shape.DrawingShape.LineStyle = GetShapeLineStyle(reader.Value);
                  break;
              }
            }
            continue;
        }

        switch (reader.NodeType)
        {
          case XmlNodeType.Element:
            prefix = GetName(reader, "a", "a14", "w", "wp", "wps", "wne");
            switch (prefix)
            {
              case "avLst":
                break;

              // The shape's name is kept in id and decides the shape type when </wps:spPr> is
              // read.
              case "cNvPr":
                while (reader.MoveToNextAttribute())
                {
                  switch (reader.Name)
                  {
                    case "id":
                      shape.Id = ToInteger(reader.Value);
                      break;
                    case "name":
                      id = reader.Value;
                      break;
                  }
                }
                break;

              // txBox="1" sets prop; txbx also sets it on its start tag and clears it on its end
              // tag.
              case "cNvSpPr":
                while (reader.MoveToNextAttribute())
                {
                  if (reader.Name == "txBox")
                  {
                    prop = ToInteger(reader.Value) == 1;
                  }
                }
                break;

              case "spLocks":
                while (reader.MoveToNextAttribute())
                {
                  var prefix1 = reader.Name == "noChangeArrowheads";
                }

                break;

              case "spPr":
                while (reader.MoveToNextAttribute())
                {
                  var forcePrefix = reader.Name == "bwMode";
                }

                break;

              case "xfrm":
                while (reader.MoveToNextAttribute())
                {
                  var forcePrefix = (reader.Name == "flipH" || reader.Name == "flipV");
                }
                break;

              case "off":
                while (reader.MoveToNextAttribute())
                {
                  switch (reader.Name)
                  {
                    case "x":
                      // Offsets and sizes are divided by 12700, so x="127000" gives 10.
                      shape.Left = (ToInteger(reader.Value) / 12700f);
                      break;
                    case "y":
                      shape.Top = (ToInteger(reader.Value) / 12700f);
                      break;
                  }
                }
                break;

              case "ext":
                while (reader.MoveToNextAttribute())
                {
                  switch (reader.Name)
                  {
                    case "cx":
                      shape.Right = (shape.Left + ToInteger(reader.Value) / 12700f);
                      break;
                    case "cy":
                      shape.Bottom = (shape.Top + ToInteger(reader.Value) / 12700f);
                      break;
                  }
                }
                break;

              case "gd":
                var name = string.Empty;
                while (reader.MoveToNextAttribute())
                {
                  switch (reader.Name)
                  {
                    case "name":
                      name = reader.Value;
                      break;
                    case "fmla":
                      if (!string.IsNullOrEmpty(name) && !args.ContainsKey(name))
                      {
                        args.Add(name, reader.Value);
                      }
                      break;
                  }
                }
                break;

              case "cxn":
                while (reader.MoveToNextAttribute())
                {
                  var forcePrefix = reader.Name == "ang";
                }
                break;

              case "pos":
                if (!line)
                  break;

                while (reader.MoveToNextAttribute())
                {
                  var forcePrefix = (reader.Name == "x" || reader.Name == "y");
                }
                break;

              case "rect":
                if (!line)
                  break;

                while (reader.MoveToNextAttribute())
                {
                  var forcePrefix = reader.Name == "l" || reader.Name == "t" || reader.Name == "r" || reader.Name == "b";
                }
                break;

              case "path":
                while (reader.MoveToNextAttribute())
                {
                  switch (reader.Name)
                  {
                    case "w":
                      ToInteger(reader.Value);
                      break;
                    case "h":
                      ToInteger(reader.Value);
                      break;
                  }
                }
                break;

              // Each command gets point slots, one for moveTo, lnTo and close and three for
              // cubicBezTo, filled in order by the pt elements that follow; extra points are
              // ignored.
              case "moveTo":
                paths.Add(new PathItem()
                {
                  Cmd = 0x4000,
                  Pts = new Point[1]
                });

                pathCounter = 0;
                break;

              case "lnTo":
                paths.Add(new PathItem()
                {
                  Cmd = 0xAC00,
                  Pts = new Point[1]
                });

                pathCounter = 0;
                break;

              case "cubicBezTo":
                paths.Add(new PathItem()
                {
                  Cmd = 0xAD00,
                  Pts = new Point[3]
                });

                pathCounter = 0;
                break;

              case "close":
                paths.Add(new PathItem()
                {
                  Cmd = 0x6001,
                  Pts = new Point[1]
                });

                pathCounter = 0;
                break;

              case "pt":
                var x = 0;
                var y = 0;
                while (reader.MoveToNextAttribute())
                {
                  switch (reader.Name)
                  {
                    case "x":
                      x = ToInteger(reader.Value);
                      break;
                    case "y":
                      y = ToInteger(reader.Value);
                      break;
                  }
                }

                // Points count only inside pathLst and only for the last command read.
                if (!path || paths.Count <= 0)
                  break;

                var item = paths[paths.Count - 1];
                if (item.Pts.Length == 0 || pathCounter >= item.Pts.Length)
                  break;

                item.Pts[pathCounter] = new Point(x, y);
                pathCounter++;
                break;

              case "srgbClr":
                while (reader.MoveToNextAttribute())
                {
                  if (reader.Name == "val")
                  {
                    if (isLine)
                    {
                      shape.LineColor = ToRgbColor(reader.Value, 255);
                    }
                    else
                    {
                      shape.FillColor = ToRgbColor(reader.Value, 255);
                    }
                  }
                }
                break;

              // Scheme colors come from ReadSchemaColor, which uses the document's default color
              // schema rather than the theme read into _clrSchema.
              case "schemeClr":
                var color = ReadSchemaColor(reader);
                if (isLine)
                {
                  shape.LineColor = color;
                }
                else
                {
                  shape.FillColor = color;
                }
                break;

              case "hiddenLine":
                ReadIgnored(reader);
                break;

              case "miter":
                while (reader.MoveToNextAttribute())
                {
                  var lim = reader.Name == "lim";
                }
                break;

              // bodyPr switches isBody on for the rest of the shape, so spAutoFit and noAutofit
              // can set fit-to-text.
              case "bodyPr":
                isBody = true;
                while (reader.MoveToNextAttribute())
                {
                  switch (reader.Name)
                  {
                    // rot is stored as read, with no scaling.
                    case "rot":
                      shape.Rotation = (float)ToDouble(reader.Value);
                      break;
                    case "vert":
                      switch (reader.Value)
                      {
                        case "horz":
                          shape.TextFlow = RtfTextFlow.LeftToRight;
                          break;
                        case "eaVert":
                          shape.TextFlow = RtfTextFlow.TopToBottom;
                          break;
                        case "vert270":
                          shape.TextFlow = RtfTextFlow.BottomToTop;
                          break;
                      }
                      break;
                    case "wrap":
                      shape.IsWrapText = reader.Value.Equals("square");
                      break;
                    case "lIns":
                      // Insets are divided by 20 as integers, so 91440 gives 4572.
                      shape.TextLeft = ToInteger(reader.Value) / 20;
                      break;
                    case "tIns":
                      shape.TextTop = ToInteger(reader.Value) / 20;
                      break;
                    case "rIns":
                      shape.TextRight = ToInteger(reader.Value) / 20;
                      break;
                    case "bIns":
                      shape.TextBottom = ToInteger(reader.Value) / 20;
                      break;
                    // IsUseShapeAnchor is true only for anchor ctr.
                    case "anchor":
                      shape.IsUseShapeAnchor = reader.Value.Equals("ctr");
                      break;
                    case "anchorCtr":
                      break;

                    case "upright":
                      break;
                  }
                }
                break;

              case "spAutoFit":
                if (isBody)
                  shape.IsFitShapeToText = true;
                break;

              case "noAutofit":
                if (isBody)
                  shape.IsFitShapeToText = false;
                break;

              case "prstTxWarp":
                if (!isBody)
                  break;

                while (reader.MoveToNextAttribute())
                {
                  if (reader.Name == "prst" && reader.Value.Equals("textNoShape"))
                  {
                    shape.IsWrapText = false;
                  }
                }
                break;

              // Text box paragraphs are read only inside txbxContent and only when the shape's
              // drawing shape is a TextBoxShape.
              case "p":
                if (!isText)
                  break;

                var drsp = shape.DrawingShape as TextBoxShape;
                if (drsp == null)
                  break;

                var para = ReadParagraph(reader, shape) as RtfParagraph;
                if (para == null)
                  break;

                drsp.Content.Add(para);
                break;

              case "pic":
                shape.Picture = ReadShapePicture(reader, shape);
                break;

              case "prstGeom":
                while (reader.MoveToNextAttribute())
                {
                  if (reader.Name == "prst")
                  {
                    var v = reader.Value;
                  }
                }
                break;
            }
            break;

          case XmlNodeType.EndElement:
            if (reader.Depth <= depth)
            {
              // Path items become SegmentInfo codes and Verticies. Each item adds its code, or for
              // close the previous item's code; lnTo then adds its point count, cubicBezTo adds
              // 0x2001, and close adds 0x6001. A final 0x8000 ends the list. moveTo, lnTo, close
              // gives 0x4000, 0xAC00, 1, 0xAC00, 0x6001, 0x8000 with two vertices, since the close
              // slot is not kept.
              if (paths.Count > 0)
              {
                bool first = true;
                int counter = 0;
                var lpt = new Point(0, 0);
                List<int> info = new List<int>();
                List<Point> pts = new List<Point>();
                foreach (var item in paths)
                {
                  info.Add(item.Cmd == 0x6001 ? counter : item.Cmd);
                  if (item.Pts.Length == 0)
                    continue;

                  if (first)
                  {
                    var p = item.Pts[0];
                    first = false;
                  }

                  switch (item.Cmd)
                  {
                    case 0x6001:
                      break;
                    case 0x4000:
                      pts.AddRange(item.Pts);
                      break;
                    case 0xAC00:
                      info.Add(item.Pts.Length);
                      pts.AddRange(item.Pts);
                      break;
                    case 0xAD00:
                      info.Add(0x2001);
                      pts.AddRange(item.Pts);
                      break;
                  }

                  if (item.Cmd == 0x6001)
                    info.Add(item.Cmd);

                  counter = item.Cmd;
                }

                info.Add(0x8000);

                var items = pts.Count;
                shape.SegmentInfo = info.ToArray();
                shape.Verticies = new int[items, 2];
                for (int i = 0; i < items; i++)
                {
                  shape.Verticies[i, 0] = (int)pts[i].X;
                  shape.Verticies[i, 1] = (int)pts[i].Y;
                }
              }
              return shape;
            }
            break;
        }
      }
      DocxTest(false);
      return null;
    }

    /// <summary>
    /// Reads a pic element: blip r:embed names the image, ext gives its size, off the shape's
    /// offset, cNvPr name the title, and noFill clears the line or fill. On the closing tag an
    /// image with an id is loaded and returned as the shape's picture, switching the shape type to
    /// PictureFrame; without an id null is returned.
    /// </summary>
    private RtfPicture ReadShapePicture(XmlReader reader, RtfShape shape)
    {
      var depth = reader.Depth;
      var src = string.Empty;
      Guid guid = Guid.Empty;
      var id = string.Empty;
      var width = 0d;
      var height = 0d;

      var blip = false;
      var ext = false;
      var isLine = false;

      while (reader.Read())
      {
        switch (GetName(reader, "a", "pic"))
        {
          case "nvPicPr":
            var _ = reader.NodeType;
            break;
          case "blipFill":
            blip = reader.NodeType == XmlNodeType.Element;
            break;
          case "extLst":
            break;
          // continue skips the rest of this iteration for xfrm itself; its off and ext children
          // are still read below.
          case "xfrm":
            continue;
          case "avLst":
            break;
          case "stretch":
            break;
          case "spPr":
            break;
          default:
            switch (reader.NodeType)
            {
              case XmlNodeType.EndElement:
                if (reader.Depth <= depth)
                {
                  if (!String.IsNullOrEmpty(id))
                  {
                    var img = LoadImage(id);
                    var picture = new RtfPicture(shape, img);
                    picture.Width = (float)width;
                    picture.Height = (float)height;
                    picture.Title = src;
                    shape.ShapeType = ShapeType.PictureFrame;
                    return picture;
                  }
                  return null;
                }
                break;
              case XmlNodeType.Element:
                switch (GetName(reader, "w", "a", "a14", "pic"))
                {
                  case "cNvPr":
                    while (reader.MoveToNextAttribute())
                    {
                      switch (reader.Name)
                      {
                        case "id":
                          ToInteger(reader.Value);
                          break;
                        case "name":
                          src = reader.Value;
                          break;
                      }
                    }
                    break;
                  case "picLocks":
                    while (reader.MoveToNextAttribute())
                    {
                      switch (reader.Name)
                      {
                        case "noChangeAspect":
                        case "noChangeArrowheads":
                          break;
                      }
                    }
                    break;
                  // The r:embed id is resolved by LoadImage when the pic closes.
                  case "blip":
                    ext = true;
                    while (reader.MoveToNextAttribute())
                    {
                      if (GetName(reader, "r") == "embed")
                      {
                        id = reader.Value;
                      }
                    }
                    break;
                  case "ext":
                    while (reader.MoveToNextAttribute())
                    {
                      switch (GetName(reader, "a"))
                      {
                        case "uri":
                          // An ext uri must be in GUID form; otherwise the Guid constructor throws
                          // FormatException.
                          new Guid(reader.Value);
                          break;
                        case "cx":
                          // cx and cy are divided by 12600 and size the shape only when it has no
                          // positive size yet.
                          width = ToDouble(reader.Value) / 12600f;
                          if (shape.Width <= 0)
                          {
                            shape.Width = ((float)width);
                          }

                          break;
                        case "cy":
                          height = ToDouble(reader.Value) / 12600f;
                          if (shape.Height <= 0)
                          {
                            shape.Height = ((float)height);
                          }
                          break;
                      }
                    }
                    break;
                  case "useLocalDpi":
                    while (reader.MoveToNextAttribute())
                    {
                      if (reader.Name == "val")
                      {
                        ToInteger(reader.Value);
                      }
                    }
                    break;
                  // off positions the owning shape, divided by 12700.
                  case "off":
                    while (reader.MoveToNextAttribute())
                    {
                      switch (reader.Name)
                      {
                        case "x":
                          shape.Left = (ToInteger(reader.Value) / 12700f);
                          break;
                        case "y":
                          shape.Top = (ToInteger(reader.Value) / 12700f);
                          break;
                      }
                    }
                    break;
                  // noFill after an ln element turns the line off, before any ln the fill; isLine
                  // is never cleared, so every noFill after the first ln affects the line.
                  case "noFill":
                    if (isLine)
                    {
                      shape.IsLine = false;
                    }
                    else
                    {
                      shape.IsFilled = false;
                    }
                    break;
                  case "ln":
                    isLine = true;
                    break;
                }
                break;
            }
            break;
        }
      }
      DocxTest(false);
      return null;
    }

    /// <summary>
    /// Reads the side, inside and diagonal border children of the element the reader is on into bo,
    /// until that element's end tag; returns false when input ends first. Sizes and spaces are in
    /// eighths, so sz 4 gives 0.5 and sz 12 gives 1.5, and color auto gives opaque black.
    /// </summary>
    private bool ReadBorder(XmlReader reader, RtfBorderObject bo)
    {
      var name = reader.Name;

      while (reader.Read())
      {
        var nodeType = reader.NodeType;
        switch (nodeType)
        {
          case XmlNodeType.Element:
            var someType = GetName(reader);
            switch (someType)
            {
              case "top":
                while (reader.MoveToNextAttribute())
                {
                  switch (GetName(reader))
                  {
                    case "val":
                      bo.TopBorderStyle = GetBorderStyle(reader.Value);
                      // A style whose numeric value is 0 sets the width to -1; an sz read after
                      // val replaces it.
                      if ((int)bo.TopBorderStyle == 0)
                        bo.TopBorderWidth = -1;

                      break;
                    case "sz":
                      bo.TopBorderWidth = (float)ToDouble(reader.Value) / 8;
                      break;
                    case "space":
                      bo.TopSpace = (float)ToDouble(reader.Value) / 8;
                      break;
                    case "color":
                      bo.TopBorderColor = reader.Value.Equals("auto")
                          ? (Color.FromArgb(255, 0, 0, 0))
                          : ToRgbColor(reader.Value, 255);
                      break;
                  }
                }
                break;

              case "bottom":
                while (reader.MoveToNextAttribute())
                {
                  switch (GetName(reader))
                  {
                    case "val":
                      bo.BottomBorderStyle = GetBorderStyle(reader.Value);
                      if ((int)bo.BottomBorderStyle == 0)
                        bo.BottomBorderWidth = -1;

                      break;
                    case "sz":
                      bo.BottomBorderWidth = (float)ToDouble(reader.Value) / 8;
                      break;
                    case "space":
                      bo.BottomSpace = (float)ToDouble(reader.Value) / 8;
                      break;
                    case "color":
                      bo.BottomBorderColor = reader.Value.Equals("auto")
                          ? (Color.FromArgb(255, 0, 0, 0))
                          : ToRgbColor(reader.Value, 255);
                      break;
                  }
                }
                break;

              case "left":
                while (reader.MoveToNextAttribute())
                {
                  switch (GetName(reader))
                  {
                    case "val":
                      bo.LeftBorderStyle = GetBorderStyle(reader.Value);
                      if ((int)bo.LeftBorderStyle == 0)
                        bo.LeftBorderWidth = -1;

                      break;
                    case "sz":
                      bo.LeftBorderWidth = (float)ToDouble(reader.Value) / 8;
                      break;
                    case "space":
                      bo.LeftSpace = (float)ToDouble(reader.Value) / 8;
                      break;
                    case "color":
                      bo.LeftBorderColor = reader.Value.Equals("auto")
                          ? (Color.FromArgb(255, 0, 0, 0))
                          : ToRgbColor(reader.Value, 255);
                      break;
                  }
                }
                break;

              case "right":
                while (reader.MoveToNextAttribute())
                {
                  switch (GetName(reader))
                  {
                    case "val":
                      bo.RightBorderStyle = GetBorderStyle(reader.Value);
                      if ((int)bo.RightBorderStyle == 0)
                        bo.RightBorderWidth = -1;

                      break;
                    case "sz":
                      bo.RightBorderWidth = (float)ToDouble(reader.Value) / 8;
                      break;
                    case "space":
                      bo.RightSpace = (float)ToDouble(reader.Value) / 8;
                      break;
                    case "color":
                      bo.RightBorderColor = reader.Value.Equals("auto")
                          ? (Color.FromArgb(255, 0, 0, 0))
                          : ToRgbColor(reader.Value, 255);
                      break;
                  }
                }
                break;

              // Inside borders set the grid lines between cells; their val does not reset the
              // width.
              case "insideH":
                while (reader.MoveToNextAttribute())
                {
                  switch (GetName(reader))
                  {
                    case "val":
                      bo.HorizontalGridStyle = GetBorderStyle(reader.Value);
                      break;
                    case "sz":
                      bo.HorizontalGridWidth = (((float)ToDouble(reader.Value)) / 8);
                      break;
                    case "color":
                      bo.HorizontalGridColor = reader.Value.Equals("auto")
                          ? (Color.FromArgb(255, 0, 0, 0))
                          : ToRgbColor(reader.Value, 255);
                      break;
                  }
                }
                break;

              case "insideV":
                while (reader.MoveToNextAttribute())
                {
                  switch (GetName(reader))
                  {
                    case "val":
                      bo.VerticalGridStyle = GetBorderStyle(reader.Value);
                      break;
                    case "sz":
                      bo.VerticalGridWidth = (float)ToDouble(reader.Value) / 8;
                      break;
                    case "color":
                      bo.VerticalGridColor = reader.Value.Equals("auto")
                           ? (Color.FromArgb(255, 0, 0, 0))
                           : ToRgbColor(reader.Value, 255);
                      break;
                  }
                }
                break;

              // Diagonals need bo to be an RtfDiagonalObject; any other type makes the cast throw
              // InvalidCastException.
              case "tr2bl":
                while (reader.MoveToNextAttribute())
                {
                  switch (GetName(reader))
                  {
                    case "val":
                      ((RtfDiagonalObject)bo).ForwardDiagonalStyle = GetBorderStyle(reader.Value);
                      break;
                    case "sz":
                      ((RtfDiagonalObject)bo).ForwardDiagonalWidth = (float)ToDouble(reader.Value) / 8;
                      break;
                    case "color":
                      ((RtfDiagonalObject)bo).ForwardDiagonalColor = reader.Value.Equals("auto")
                           ? (Color.FromArgb(255, 0, 0, 0))
                           : ToRgbColor(reader.Value, 255);
                      break;
                  }
                }
                break;

              case "tl2br":
                while (reader.MoveToNextAttribute())
                {
                  switch (GetName(reader))
                  {
                    case "val":
                      ((RtfDiagonalObject)bo).BackwardDiagonalStyle = GetBorderStyle(reader.Value);
                      break;
                    case "sz":
                      ((RtfDiagonalObject)bo).BackwardDiagonalWidth = (float)ToDouble(reader.Value) / 8;
                      break;
                    case "color":
                      ((RtfDiagonalObject)bo).BackwardDiagonalColor = reader.Value.Equals("auto")
                           ? (Color.FromArgb(255, 0, 0, 0))
                           : ToRgbColor(reader.Value, 255);
                      break;
                  }
                }
                break;
            }
            break;

          case XmlNodeType.EndElement:
            if (reader.Name.Equals(name))
            {
              return true;
            }

            break;
        }
      }
      return false;
    }

    /// <summary>
    /// Reads top, bottom, left and right margins into the cell's padding until the element's end
    /// tag. w is twips-based, so 108 gives 5.4, and type auto sets 0 when it is read after w.
    /// Returns false when input ends first.
    /// </summary>
    private bool ReadCellMargins(XmlReader reader, RtfCell cell)
    {
      var name = reader.Name;
      while (reader.Read())
      {
        var nodeType = reader.NodeType;
        switch (nodeType)
        {
          case XmlNodeType.Element:
            var someType = GetName(reader);
            switch (someType)
            {
              case "top":
                while (reader.MoveToNextAttribute())
                {
                  switch (GetName(reader))
                  {
                    case "w":
                      cell.TopPadding = ToCoordinate(reader.Value);
                      break;
                    case "type":
                      if (reader.Value.Equals("auto"))
                      {
                        cell.TopPadding = (0f);
                      }
                      break;
                  }
                }
                break;

              case "bottom":
                while (reader.MoveToNextAttribute())
                {
                  switch (GetName(reader))
                  {
                    case "w":
                      cell.BottomPadding = ToCoordinate(reader.Value);
                      break;
                    case "type":
                      if (reader.Value.Equals("auto"))
                      {
                        cell.BottomPadding = (0f);
                      }
                      break;
                  }
                }
                break;

              case "left":
                while (reader.MoveToNextAttribute())
                {
                  switch (GetName(reader))
                  {
                    case "w":
                      cell.LeftPadding = ToCoordinate(reader.Value);
                      break;
                    case "type":
                      if (reader.Value.Equals("auto"))
                      {
                        cell.LeftPadding = (0f);
                      }
                      break;
                  }
                }
                break;

              case "right":
                while (reader.MoveToNextAttribute())
                {
                  switch (GetName(reader))
                  {
                    case "w":
                      cell.RightPadding = ToCoordinate(reader.Value);
                      break;
                    case "type":
                      if (reader.Value.Equals("auto"))
                      {
                        cell.RightPadding = (0f);
                      }
                      break;
                  }
                }
                break;
            }
            break;
          case XmlNodeType.EndElement:
            if (reader.Name.Equals(name))
            {
              return true;
            }
            break;
        }
      }

      return false;
    }

    /// <summary>
    /// Resolves a schemeClr against ElbeLioDocument.DefaultColorSchema at the index GetColorIndex
    /// gives for its val. lumMod and shade children, in hundred-thousandths, combine into one
    /// adjustment: lumMod 75000 gives 0.75, shade 50000 gives -0.5, both together 0.25. A nonzero
    /// result goes through GetTintColor.
    /// </summary>
    private Color ReadSchemaColor(XmlReader reader)
    {
      var depth = reader.Depth;
      var ret = Color.FromArgb(0, 0, 0, 0);
      var type = string.Empty;
      var shade = 0;
      var tint = 0;
      var lumineMod = 0d;

      while (reader.MoveToNextAttribute())
      {
        if (reader.Name == "val")
        {
          type = reader.Value.Trim();
        }
      }

      int schemaIndex = ElbeLioDocument.GetColorIndex(type);
      // MoveToElement returns from the attributes to the element, since IsEmptyElement only holds
      // on the element node; an empty schemeClr returns the plain schema color.
      reader.MoveToElement();
      if (reader.IsEmptyElement)
      {
        return ElbeLioDocument.DefaultColorSchema[schemaIndex];
      }

      while (reader.Read())
      {
        switch (reader.NodeType)
        {
          case XmlNodeType.Element:
            var name = GetName(reader, "a");
            switch (name)
            {
              case "shade":
                while (reader.MoveToNextAttribute())
                {
                  if (reader.Name == "val")
                  {
                    shade = ToInteger(reader.Value);
                  }
                }
                break;

              case "lumMod":
                while (reader.MoveToNextAttribute())
                {
                  if (reader.Name == "val")
                  {
                    tint = ToInteger(reader.Value);
                  }
                }
                break;
            }
            break;

          case XmlNodeType.EndElement:
            if (reader.Depth <= depth)
            {
              Color color = ElbeLioDocument.DefaultColorSchema[schemaIndex];
              lumineMod = tint / (double)100000;
              lumineMod += -shade / (double)100000;

              if (lumineMod != 0)
              {
                color = ElbeLioDocument.GetTintColor(color, lumineMod);
              }

              return color;
            }
            break;
        }
      }

      // Reached only when input ends inside the color element.
      return Color.FromArgb(0, 255, 255, 255);
    }

    /// <summary>
    /// Reads a theme color slot until its end tag. A schemeClr found in _clrSchema wins, lightened
    /// by tint if one is given; otherwise a six-digit srgbClr val or sysClr lastClr is used with
    /// the alpha read; otherwise transparent white. tint 40000 gives 0.4, which turns a red channel
    /// of 100 into 162 through ToTintColor.
    /// </summary>
    private Color ReadDrawingColor(XmlReader reader)
    {
      var baseAlpha = 255;
      var prefix = reader.Name;
      var ret = Color.FromArgb(0, 0, 0, 0);
      var vColor = string.Empty;
      var tint = 0d;

      while (reader.Read())
      {
        var nodeType = reader.NodeType;
        switch (nodeType)
        {
          case XmlNodeType.Element:
            var name = GetName(reader, "a");
            switch (name)
            {
              case "sysClr":
                while (reader.MoveToNextAttribute())
                {
                  switch (reader.Name)
                  {
                    case "val":
                      break;
                    case "lastClr":
                      vColor = reader.Value;
                      break;
                  }
                }
                break;

              case "srgbClr":
                while (reader.MoveToNextAttribute())
                {
                  if (reader.Name == "val")
                  {
                    vColor = reader.Value;
                  }
                }
                break;

              case "alpha":
                while (reader.MoveToNextAttribute())
                {
                  if (reader.Name == "val")
                  {
                    baseAlpha = ToInteger(reader.Value);
                  }
                }
                break;

              case "tint":
                while (reader.MoveToNextAttribute())
                {
                  if (reader.Name == "val")
                  {
                    tint = ToDouble(reader.Value) / 100000d;
                  }
                }
                break;

              case "schemeClr":
                while (reader.MoveToNextAttribute())
                {
                  if (reader.Name == "val" && _clrSchema.ContainsKey(reader.Value))
                  {
                    ret = _clrSchema[reader.Value];
                  }
                }
                break;
            }
            break;

          case XmlNodeType.EndElement:
            if (reader.Name.Equals(prefix))
            {
              if (!RtfColor.IsEmpty(ret))
              {
                if (tint != 0)
                  return ToTintColor(ret, tint);

                return ret;
              }
              else if (vColor != string.Empty && vColor.Length == 6)
              {
                return ToRgbColor(vColor, baseAlpha);
              }

              return Color.FromArgb(0, 255, 255, 255);
            }
            break;
        }
      }

      return Color.FromArgb(0, 255, 255, 255);
    }
    #endregion

    #region ** static methods

    /// <summary>
    /// Every structural check in the reader ends here, with one message for all failures.
    /// </summary>
    private static void DocxTest(bool condition)
    {
      if (!condition)
      {
        throw new FormatException(@"Incorrect format of Word Open XML file (*.docx).");
      }
    }

    /// <summary>
    /// The default prefix to strip is w.
    /// </summary>
    internal static string GetName(XmlReader reader) => GetName(reader, "w");

    /// <summary>
    /// Returns the local name when the node's prefix is one of prefixs, and the full qualified name
    /// otherwise: with w and r, r:id gives id while wp:extent stays wp:extent. It works on
    /// attributes too, since it only reads Name and Prefix.
    /// </summary>
    internal static string GetName(XmlReader reader, params string[] prefixs)
    {
      var result = reader.Name;
      for (int i = 0; i < prefixs.Length; i++)
      {
        if (reader.Prefix != prefixs[i])
          continue;

        result = result.Substring(prefixs[i].Length + 1);
      }
      return result;
    }

    /// <summary>
    /// Maps numFmt values case-insensitively after trimming; unknown formats give None.
    /// </summary>
    private static RtfListType GetListType(string format)
    {
      switch (format.Trim().ToLower())
      {
        case "decimal":
          return RtfListType.ArabicNumeral;
        case "bullet":
          return RtfListType.Bullet;
        case "lowerroman":
          return RtfListType.LowerRomanNumeral;
        case "lowerletter":
          return RtfListType.LowerLetter;
        case "upperroman":
          return RtfListType.UpperRomanNumeral;
        case "upperletter":
          return RtfListType.UpperLetter;
        case "none":
          return RtfListType.None;
        case "aiueofullwidth":
          return RtfListType.FullWidthBullet;
        case "decimalenclosedcircle":
          return RtfListType.EnclosedCircle;
        case "ordinal":
          return RtfListType.OrdinalNumber;
        case "ordinaltext":
          return RtfListType.OrdinalTextNumber;
        case "cardinaltext":
          return RtfListType.CardinalTextNumber;
        case "decimalzero":
          return RtfListType.ZeroArabicNumeral;
      }

      return RtfListType.None;
    }

    /// <summary>
    /// Maps compound line values exactly as written; unknown values give Simple.
    /// </summary>
    private static ShapeLineStyle GetShapeLineStyle(string textLineStyle)
    {
      switch (textLineStyle)
      {
        case "sng":
          return ShapeLineStyle.Simple;
        case "dbl":
          return ShapeLineStyle.Double;
        case "thickThin":
          return ShapeLineStyle.ThickThin;
        case "thinThick":
          return ShapeLineStyle.ThinThick;
        case "tri":
          return ShapeLineStyle.Triple;
      }

      return ShapeLineStyle.Simple;
    }

    /// <summary>
    /// Maps preset dash names exactly as written; unknown names give Solid.
    /// </summary>
    private static ShapeDashedLineStyle GetShapeDashedLineStyle(string textLineStyle)
    {
      switch (textLineStyle)
      {
        case "solid":
          return ShapeDashedLineStyle.Solid;
        case "sysDash":
          return ShapeDashedLineStyle.Dash;
        case "sysDot":
          return ShapeDashedLineStyle.Dot;
        case "sysDashDot":
          return ShapeDashedLineStyle.DashDot;
        case "sysDashDotDot":
          return ShapeDashedLineStyle.DashDotDot;
        case "dot":
          return ShapeDashedLineStyle.SquareDot;
        case "dash":
          return ShapeDashedLineStyle.ShortDash;
        case "lgDash":
          return ShapeDashedLineStyle.LongDash;
        case "dashDot":
          return ShapeDashedLineStyle.ShortDashDot;
        case "lgDashDot":
          return ShapeDashedLineStyle.LongDashDot;
        case "lgDashDotDot":
          return ShapeDashedLineStyle.LongDashDotDot;
      }

      return ShapeDashedLineStyle.Solid;
    }

    /// <summary>
    /// Maps VML wrap types; unknown types give Default.
    /// </summary>
    private static ShapeWrapType GetWrapType(string wrapType)
    {
      switch (wrapType)
      {
        case "around":
          return ShapeWrapType.Around;
        case "tight":
          return ShapeWrapType.Tight;
        case "through":
          return ShapeWrapType.Through;
      }

      return ShapeWrapType.Default;
    }

    /// <summary>
    /// Case-insensitive; both and justify give Justify, and unknown values such as start give
    /// Undefined.
    /// </summary>
    private static RtfHorizontalAlignment GetAlignment(string alignment)
    {
      switch (alignment.ToLower())
      {
        case "auto":
        case "none":
          return RtfHorizontalAlignment.Undefined;
        case "left":
          return RtfHorizontalAlignment.Left;
        case "right":
          return RtfHorizontalAlignment.Right;
        case "center":
          return RtfHorizontalAlignment.Center;
        case "justify":
        case "both":
          return RtfHorizontalAlignment.Justify;
      }

      return RtfHorizontalAlignment.Undefined;
    }

    /// <summary>
    /// Replaces the horizontal part of a content alignment and keeps the vertical part: MiddleRight
    /// with Center gives MiddleCenter, BottomLeft with Right gives BottomRight. Justify and
    /// Undefined give TopLeft whatever exist is.
    /// </summary>
    private static ContentAlignment SetAlingment(ContentAlignment exist, RtfHorizontalAlignment align)
    {
      switch (align)
      {
        case RtfHorizontalAlignment.Left:
          switch (exist)
          {
            case ContentAlignment.TopRight:
            case ContentAlignment.TopCenter:
              return ContentAlignment.TopLeft;
            case ContentAlignment.MiddleLeft:
            case ContentAlignment.MiddleRight:
            case ContentAlignment.MiddleCenter:
              return ContentAlignment.MiddleLeft;
            case ContentAlignment.BottomLeft:
            case ContentAlignment.BottomRight:
            case ContentAlignment.BottomCenter:
              return ContentAlignment.BottomLeft;
          }
          return ContentAlignment.TopLeft;

        case RtfHorizontalAlignment.Center:
          switch (exist)
          {
            case ContentAlignment.TopRight:
            case ContentAlignment.TopLeft:
              return ContentAlignment.TopCenter;
            case ContentAlignment.MiddleCenter:
            case ContentAlignment.MiddleRight:
            case ContentAlignment.MiddleLeft:
              return ContentAlignment.MiddleCenter;
            case ContentAlignment.BottomCenter:
            case ContentAlignment.BottomRight:
            case ContentAlignment.BottomLeft:
              return ContentAlignment.BottomCenter;
          }
          return ContentAlignment.TopCenter;

        case RtfHorizontalAlignment.Right:
          switch (exist)
          {
            case ContentAlignment.TopLeft:
            case ContentAlignment.TopCenter:
              return ContentAlignment.TopRight;
            case ContentAlignment.MiddleRight:
            case ContentAlignment.MiddleLeft:
            case ContentAlignment.MiddleCenter:
              return ContentAlignment.MiddleRight;
            case ContentAlignment.BottomRight:
            case ContentAlignment.BottomLeft:
            case ContentAlignment.BottomCenter:
              return ContentAlignment.BottomRight;
          }
          return ContentAlignment.TopRight;

        default:
          return ContentAlignment.TopLeft;
      }
    }

    /// <summary>
    /// Case-insensitive; dot and dotted both give Dotted, unknown values give None.
    /// </summary>
    private static RtfUnderlineStyle GetUnderline(string underline)
    {
      switch (underline.ToLower())
      {
        case "none":
          return RtfUnderlineStyle.None;
        case "single":
          return RtfUnderlineStyle.Single;
        case "words":
          return RtfUnderlineStyle.ByWord;
        case "double":
          return RtfUnderlineStyle.Double;
        case "dotted":
          return RtfUnderlineStyle.Dotted;
        case "hidden":
          return RtfUnderlineStyle.Hidden;
        case "thick":
          return RtfUnderlineStyle.Thick;
        case "dash":
          return RtfUnderlineStyle.Dash;
        case "dashedheavy":
          return RtfUnderlineStyle.DashedHeavy;
        case "dashlong":
          return RtfUnderlineStyle.DashLong;
        case "dashlongheavy":
          return RtfUnderlineStyle.DashLongHeavy;
        case "dot":
          return RtfUnderlineStyle.Dotted;
        case "dotdash":
          return RtfUnderlineStyle.DotDash;
        case "dashdotheavy":
          return RtfUnderlineStyle.DotDashHeavy;
        case "dotdotdash":
          return RtfUnderlineStyle.DotDotDash;
        case "dashdotdotheavy":
          return RtfUnderlineStyle.DotDotDashHeavy;
        case "wave":
          return RtfUnderlineStyle.Wave;
        case "wavydouble":
          return RtfUnderlineStyle.WavyDouble;
        case "wavyheavy":
          return RtfUnderlineStyle.WavyHeavy;
      }

      return RtfUnderlineStyle.None;
    }

    /// <summary>
    /// Exact, case-sensitive match on border values; none and unknown values give Undefined.
    /// </summary>
    private static RtfBorderStyle GetBorderStyle(string borderStyle)
    {
      switch (borderStyle)
      {
        case "none":
          return RtfBorderStyle.Undefined;
        case "single":
          return RtfBorderStyle.Single;
        case "doubleThick":
          return RtfBorderStyle.DoubleThick;
        case "shadowed":
          return RtfBorderStyle.Shadowed;
        case "dotted":
          return RtfBorderStyle.Dotted;
        case "dashed":
          return RtfBorderStyle.Dashed;
        case "dashSmallGap":
          return RtfBorderStyle.DashSmall;
        case "hairline":
          return RtfBorderStyle.Hairline;
        case "triple":
          return RtfBorderStyle.Triple;
        case "double":
          return RtfBorderStyle.Double;
        case "dotDash":
          return RtfBorderStyle.DotDash;
        case "dotDotDash":
          return RtfBorderStyle.DotDotDash;
        case "thickThinSmallGap":
          return RtfBorderStyle.ThickThin;
        case "thinThickSmallGap":
          return RtfBorderStyle.ThinThick;
        case "thinThickThinSmallGap":
          return RtfBorderStyle.ThinThickThin;
        case "thickThinMediumGap":
          return RtfBorderStyle.ThickThinMedium;
        case "thinThickMediumGap":
          return RtfBorderStyle.ThinThickMedium;
        case "thinThickThinMediumGap":
          return RtfBorderStyle.ThinThickThinMedium;
        case "thickThinLargeGap":
          return RtfBorderStyle.ThickThinLarge;
        case "thinThickLargeGap":
          return RtfBorderStyle.ThinThickLarge;
        case "thinThickThinLargeGap":
          return RtfBorderStyle.ThinThickThinLarge;
        case "wavy":
          return RtfBorderStyle.Wavy;
        case "doubleWave":
          return RtfBorderStyle.DoubleWavy;
        case "dashDotStroked":
          return RtfBorderStyle.DashDotStroked;
        case "threeDEmboss":
          return RtfBorderStyle.Emboss;
        case "threeDEngrave":
          return RtfBorderStyle.Engrave;
      }

      return RtfBorderStyle.Undefined;
    }

    /// <summary>
    /// Maps shading pattern names; half-step percentages are named by the truncated number, so
    /// pct12 gives Percent12_5 and pct2 gives Percent2_5. Unknown names give Automatic.
    /// </summary>
    private static RtfPatternType GetPattern(string pattern)
    {
      switch (pattern)
      {
        case "solid":
          return RtfPatternType.Solid;
        case "horzStripe":
          return RtfPatternType.DarkHorizontal;
        case "vertStripe":
          return RtfPatternType.DarkVertical;
        case "reverseDiagStripe":
          return RtfPatternType.DarkForwardDiagonal;
        case "diagStripe":
          return RtfPatternType.DarkBackwardDiagonal;
        case "horzCross":
          return RtfPatternType.DarkCross;
        case "diagCross":
          return RtfPatternType.DarkDiagonalCross;
        case "thinHorzStripe":
          return RtfPatternType.Horizontal;
        case "thinVertStripe":
          return RtfPatternType.Vertical;
        case "thinReverseDiagStripe":
          return RtfPatternType.ForwardDiagonal;
        case "thinDiagStripe":
          return RtfPatternType.BackwardDiagonal;
        case "thinHorzCross":
          return RtfPatternType.Cross;
        case "thinDiagCross":
          return RtfPatternType.DiagonalCross;
        case "pct10":
          return RtfPatternType.Percent10;
        case "pct12":
          return RtfPatternType.Percent12_5;
        case "pct15":
          return RtfPatternType.Percent15;
        case "pct17":
          return RtfPatternType.Percent17_5;
        case "pct2":
          return RtfPatternType.Percent2_5;
        case "pct20":
          return RtfPatternType.Percent20;
        case "pct22":
          return RtfPatternType.Percent22_5;
        case "pct25":
          return RtfPatternType.Percent25;
        case "pct27":
          return RtfPatternType.Percent27_5;
        case "pct30":
          return RtfPatternType.Percent30;
        case "pct32":
          return RtfPatternType.Percent32_5;
        case "pct35":
          return RtfPatternType.Percent35;
        case "pct37":
          return RtfPatternType.Percent37_5;
        case "pct40":
          return RtfPatternType.Percent40;
        case "pct42":
          return RtfPatternType.Percent42_5;
        case "pct45":
          return RtfPatternType.Percent45;
        case "pct47":
          return RtfPatternType.Percent47_5;
        case "pct5":
          return RtfPatternType.Percent5;
        case "pct50":
          return RtfPatternType.Percent50;
        case "pct52":
          return RtfPatternType.Percent52_5;
        case "pct55":
          return RtfPatternType.Percent55;
        case "pct57":
          return RtfPatternType.Percent57_5;
        case "pct60":
          return RtfPatternType.Percent60;
        case "pct62":
          return RtfPatternType.Percent62_5;
        case "pct65":
          return RtfPatternType.Percent65;
        case "pct67":
          return RtfPatternType.Percent67_5;
        case "pct7":
          return RtfPatternType.Percent7_5;
        case "pct70":
          return RtfPatternType.Percent70;
        case "pct72":
          return RtfPatternType.Percent72_5;
        case "pct75":
          return RtfPatternType.Percent75;
        case "pct77":
          return RtfPatternType.Percent77_5;
        case "pct80":
          return RtfPatternType.Percent80;
        case "pct82":
          return RtfPatternType.Percent82_5;
        case "pct85":
          return RtfPatternType.Percent85;
        case "pct87":
          return RtfPatternType.Percent87_5;
        case "pct90":
          return RtfPatternType.Percent90;
        case "pct92":
          return RtfPatternType.Percent92_5;
        case "pct95":
          return RtfPatternType.Percent95;
        case "pct97":
          return RtfPatternType.Percent97_5;
      }

      return RtfPatternType.Automatic;
    }

    /// <summary>
    /// Parses a UTC stamp by replacing T with a space and matching the u pattern, yyyy-MM-dd
    /// HH:mm:ssZ. Fractional seconds, offsets or a missing Z fail, and any failure throws
    /// FormatException through DocxTest, so the initial DateTime.Now is never returned.
    /// </summary>
    private static DateTime ToDateTimeFromUniversal(string value)
    {
      var date = DateTime.Now;
      try
      {
        date = DateTime.ParseExact(value.Replace('T', ' ').Trim(), "u", CultureInfo.InvariantCulture);
      }
      catch
      {
        DocxTest(false);
      }

      return date;
    }

    /// <summary>
    /// A convert string with unit (mm, cm, pt, pc, in, tw) to float
    /// </summary>
    private static float ToCoordinate(string value)
    {
      if (string.IsNullOrEmpty(value))
        return 0;

      // Unit suffixes are case-sensitive: 10pt gives 10, 1in gives 72, 1pc gives 12 and 2.54cm
      // gives 72.
      if (value.EndsWith("pt"))
        return (float)ToDouble(value.Substring(0, value.Length - 2).Trim());

      if (value.EndsWith("in"))
        return (float)(72.0 * ToDouble(value.Substring(0, value.Length - 2).Trim()));

      if (value.EndsWith("pc"))
        return (float)(12.0 * ToDouble(value.Substring(0, value.Length - 2).Trim()));

      if (value.EndsWith("mm"))
        return (float)(72.0 * ToDouble(value.Substring(0, value.Length - 2).Trim()) / 25.4);

      if (value.EndsWith("cm"))
        return (float)(72.0 * ToDouble(value.Substring(0, value.Length - 2).Trim()) / 2.54);

      if (value.EndsWith("tw"))
        return ToInteger(value.Substring(0, value.Length - 2).Trim()) / 20f;

      // tw and bare values must be integers and are divided by 20, so 720 gives 36; a bare decimal
      // or an unknown unit throws FormatException through ToInteger.
      return ToInteger(value, 10) / 20f;
    }

    /// <summary>
    /// Tries int.TryParse first; a value it rejects gets a second try in base 10, whose failure
    /// becomes FormatException.
    /// </summary>
    private static int ToInteger(string value)
    {
      int num;
      if (int.TryParse(value, out num))
        return num;

      return ToInteger(value, 10);
    }

    /// <summary>
    /// Chooses the base from the text: only digits, with an optional leading minus, means decimal,
    /// anything else hexadecimal. "12" gives 12, "-12" gives -12, "1A" gives 26, and "-1A" is taken
    /// as hex and fails.
    /// </summary>
    private static int ToInteger(string value, bool auto)
    {
      int fromBase = 10;
      for (int pos = 0; pos < value.Length; pos++)
      {
        if (!char.IsDigit(value, pos) && (pos != 0 || value[0] != '-'))
        {
          fromBase = 16;
          break;
        }
      }

      return ToInteger(value, fromBase);
    }

    /// <summary>
    /// Converts in the given base; base 16 reads eight-digit values as two's complement, so
    /// FFFFFFFF gives -1. Any conversion failure becomes FormatException.
    /// </summary>
    private static int ToInteger(string value, int fromBase)
    {
      var i = 0;
      try
      {
        i = Convert.ToInt32(value, fromBase);
      }
      catch
      {
        DocxTest(false);
      }

      return i;
    }

    /// <summary>
    /// Uses the invariant culture, so 1.5 parses the same under every UI culture; a failure becomes
    /// FormatException.
    /// </summary>
    private static double ToDouble(string value)
    {
      var d = 0d;
      try
      {
        d = Convert.ToDouble(value, CultureInfo.InvariantCulture);
      }
      catch
      {
        DocxTest(false);
      }
      return d;
    }

    /// <summary>
    /// Indexes 0 to 9 give fixed opaque colors; any other index gives opaque white.
    /// </summary>
    private static Color ToThemeColor(int theme)
    {
      switch (theme)
      {
        case 0: return Color.FromArgb(255, 255, 255, 255);
        case 1: return Color.FromArgb(255, 0, 0, 0);
        case 2: return Color.FromArgb(255, 238, 236, 225);
        case 3: return Color.FromArgb(255, 31, 73, 125);
        case 4: return Color.FromArgb(255, 79, 129, 189);
        case 5: return Color.FromArgb(255, 192, 80, 77);
        case 6: return Color.FromArgb(255, 155, 187, 89);
        case 7: return Color.FromArgb(255, 128, 100, 162);
        case 8: return Color.FromArgb(255, 75, 172, 198);
        case 9: return Color.FromArgb(255, 247, 150, 70);
      }

      return Color.FromArgb(255, 255, 255, 255);
    }

    /// <summary>
    /// Everything from a '[' on is dropped first, so "red [10]" gives red. Names are
    /// case-insensitive; #RRGGBB goes through ToRgbColor, and any other value gives transparent
    /// white.
    /// </summary>
    private static Color ToNamedColor(string colorName)
    {
      switch (colorName.Split('[')[0].Trim().ToLower())
      {
        case "red": return Color.FromArgb(255, 255, 0, 0);
        case "green": return Color.FromArgb(255, 0, 255, 0);
        case "blue": return Color.FromArgb(255, 0, 0, 255);
        case "cian": return Color.FromArgb(255, 0, 255, 255);
        case "yellow": return Color.FromArgb(255, 255, 255, 0);
        case "magenta": return Color.FromArgb(255, 255, 0, 255);
        case "white": return Color.FromArgb(255, 255, 255, 255);
        case "black": return Color.FromArgb(255, 0, 0, 0);
        default:
          if (colorName.StartsWith("#"))
          {
            return ToRgbColor(colorName.Substring(1), 255);
          }

          return Color.FromArgb(0, 255, 255, 255);
      }
    }

    /// <summary>
    /// Needs exactly six hex digits, read in pairs: 1A2B3C gives red 26, green 43 and blue 60. Any
    /// other length gives transparent white, non-hex digits throw FormatException, and alpha is
    /// truncated to a byte.
    /// </summary>
    private static Color ToRgbColor(string colorValue, int alpha)
    {
      if (string.IsNullOrEmpty(colorValue) || colorValue.Length != 6)
        return Color.FromArgb(0, 255, 255, 255);

      int red = ToInteger(colorValue.Substring(0, 2), 16);
      int green = ToInteger(colorValue.Substring(2, 2), 16);
      int blue = ToInteger(colorValue.Substring(4, 2), 16);

      return Color.FromArgb((byte)alpha, (byte)red, (byte)green, (byte)blue);
    }

    /// <summary>
    /// A positive tint blends toward white with factor 1 - tint rounded to two places: tint 0.4
    /// turns 100 into 60 + 102 = 162 and leaves alpha alone. A negative tint scales all four
    /// channels, alpha included: -0.25 turns 200 into 150 and 255 into 191.
    /// </summary>
    private static Color ToTintColor(Color baseColor, double tint)
    {
      if (tint == 0 || double.IsNaN(tint))
        return baseColor;

      byte alpha = baseColor.A;
      byte red = baseColor.R;
      byte green = baseColor.G;
      byte blue = baseColor.B;

      if (tint > 0)
      {
        var factor = Math.Round(1 - tint, 2);
        red = (byte)Math.Round(red * factor + 255 * (1 - factor));
        green = (byte)Math.Round(green * factor + 255 * (1 - factor));
        blue = (byte)Math.Round(blue * factor + 255 * (1 - factor));
      }
      else
      {
        var factor = Math.Round(1 + tint, 2);
        alpha = (byte)Math.Round(alpha * factor);
        red = (byte)Math.Round(red * factor);
        green = (byte)Math.Round(green * factor);
        blue = (byte)Math.Round(blue * factor);
      }

      return Color.FromArgb(alpha, red, green, blue);
    }
    #endregion

    #region ** inner classes

    /// <summary>
    /// One path command from custom geometry: Cmd is the code written to SegmentInfo and Pts holds
    /// the point slots the following pt elements fill.
    /// </summary>
    private class PathItem
    {
      internal int Cmd;

      internal Point[] Pts;
    }
    #endregion
  }
}
