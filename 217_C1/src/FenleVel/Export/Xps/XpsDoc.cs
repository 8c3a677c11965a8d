/*
 * Wraps one XPS package for writing and then reading, backed either by an in-memory stream or by a
 * file. Callers nest writers (sequence, then document, then page), write page XML, images and
 * fonts into the current page, and commit each level in reverse order. Commit closes the writable
 * document once and flushes the package. ReadableDocument then opens a read-side document,
 * registering the package in PackageStore under a unique URI. Outline entries gathered during
 * writing are emitted as a document-structure part when the fixed document is committed, and
 * Dispose commits, closes the package and drops the store registration.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Packaging;
using System.Windows.Xps.Packaging;

using System.Xml;

namespace C1.FenleVel.Export.Xps
{
  internal class XpsDoc : IDisposable
  {
    /// <summary>
    /// Created by the constructors for writing; Commit sets it to null, and ReadableDocument
    /// replaces it with a read-side instance.
    /// </summary>
    private XpsDocument _xpsDocument;
    /// <summary>
    /// Never reset, so Commit closes and flushes at most once per instance.
    /// </summary>
    private bool _xpsDocumentWritten;

    private Package _package;
    private Stream _stream;
    /// <summary>
    /// Empty means memory-backed; Commit checks this to decide whether the package must be closed.
    /// </summary>
    private string _filename = string.Empty;

    /// <summary>
    /// The current writer at each nesting level: set by the matching Add method and cleared by the
    /// matching Commit method.
    /// </summary>
    private IXpsFixedDocumentSequenceWriter _fdSequenceWriter;
    private IXpsFixedDocumentWriter _fdWriter;
    private IXpsFixedPageWriter _fpWriter;

    /// <summary>
    /// Created on the first outline commit, then reused.
    /// </summary>
    private XpsStructure _xpsStructure;
    private List<OutlineEntryBase> _outlineEntries;

    /// Uri of the package added to PackageStore, while _xpsDocument exists.
    private Uri _packageUri;

    /// Index for package URI generation. static in order to avoid exceeding
    /// the upper limit of the number of Packages which can be added to PackageStore.
    static int s_packageStoreDocIndex;

    public XpsDoc()
    {
      _stream = new MemoryStream();
      // With no filename, Commit leaves this package open, so ReadableDocument builds its reader
      // over the same package and stream.
      _package = Package.Open(_stream, FileMode.OpenOrCreate);
      _xpsDocument = new XpsDocument(_package);
    }

    public XpsDoc(string filename)
    {
      _filename = filename;
      _package = Package.Open(_filename);
      _xpsDocument = new XpsDocument(_package);
    }

    #region Dispose



    public void Dispose()
    {
      Dispose(true);
    }

    /// <summary>
    /// Does nothing when disposing is false. Commit runs before the package closes so that pending
    /// parts are flushed first, and the store entry is removed last.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        Commit();

        if (_package != null)
        {
          _package.Close();
          _package = null;
        }

        if (_packageUri != null)
        {
          PackageStore.RemovePackage(_packageUri);
          _packageUri = null;
        }
      }
    }

    #endregion Dispose

    #region XpsDocument

    /// <summary>
    /// Get the XpsDocument to write
    /// </summary>
    public XpsDocument WritableDocument
    {
      get
      {
        return _xpsDocument;
      }
    }

    /// <summary>
    /// Get the XpsDocument to read
    /// </summary>
    public XpsDocument ReadableDocument
    {
      get
      {
        // Committing first closes the writable document, so the null check below then builds the
        // read-side document.
        Commit();

        if (_xpsDocument == null)
        {
          if (_package == null)
          {
            // File-backed packages were closed by Commit, so the file is reopened here with
            // FileMode.Open, which requires it to exist.
            _package = Package.Open(_filename, FileMode.Open);
          }

          // The static counter grows across all instances, so every registered package gets a
          // distinct URI.
          _packageUri = new Uri(string.Format("http://preview.example/in.memory.document{0}", s_packageStoreDocIndex++), UriKind.Absolute);
          PackageStore.AddPackage(_packageUri, _package);

          _xpsDocument = new XpsDocument(_package, CompressionOption.Maximum, _packageUri.ToString());
        }

        return _xpsDocument;
      }
    }

    #endregion XpsDocument

    #region Writers, Readers

    public IXpsFixedDocumentSequenceWriter FixedDocumentSequenceWriter
    {
      get
      {
        return _fdSequenceWriter;
      }
    }

    public IXpsFixedDocumentWriter FixedDocumentWriter
    {
      get
      {
        return _fdWriter;
      }
    }

    public IXpsFixedPageWriter FixedPageWriter
    {
      get
      {
        return _fpWriter;
      }
    }

    public XmlWriter XmlWriter
    {
      get
      {
        return _fpWriter.XmlWriter;
      }
    }
    #endregion Writers, Readers

    #region Document Operations
    /// <summary>
    /// The first call closes the writable document and flushes the package; later calls do nothing.
    /// </summary>
    public void Commit()
    {
      if (_xpsDocumentWritten == false)
      {
        _xpsDocument.Close();
        _xpsDocument = null;
        _package.Flush();

        if (!string.IsNullOrEmpty(_filename))
        {
          _package.Close();
          _package = null;
        }

        _xpsDocumentWritten = true;
      }
    }

    public IXpsFixedDocumentSequenceWriter AddFixedDocumentSequence()
    {
      _fdSequenceWriter = _xpsDocument.AddFixedDocumentSequence();
      return _fdSequenceWriter;
    }

    public void CommitFixedDocumentSequence()
    {
      _fdSequenceWriter.Commit();
      _fdSequenceWriter = null;
    }

    public IXpsFixedDocumentWriter AddFixedDocument()
    {
      _fdWriter = _fdSequenceWriter.AddFixedDocument();
      return _fdWriter;
    }

    public void CommitFixedDocument()
    {
      // Outline entries go out before the document writer commits, because their structure part is
      // added through FixedDocumentWriter.
      _commitOutlineEntries();

      _fdWriter.Commit();
      _fdWriter = null;
    }
    public IXpsFixedPageWriter AddFixedPage()
    {
      _fpWriter = _fdWriter.AddFixedPage();
      return _fpWriter;
    }

    public void CommitFixedPage()
    {
      _fpWriter.Commit();
      _fpWriter = null;
    }

    /// <summary>
    /// Writes the first length bytes into a new image part on the current page and commits it. The
    /// returned image can later be linked to other pages with ReusePageImage.
    /// </summary>
    public XpsImage AddPageImage(XpsImageType imageType, byte[] imageBuffer, int length)
    {
      XpsImage xpsImage = _fpWriter.AddImage(imageType);
      xpsImage.GetStream().Write(imageBuffer, 0, length);
      xpsImage.Commit();

      return xpsImage;
    }

    public XpsImage AddPageImage(XpsImageType imageType, byte[] imageBuffer)
    {
      return AddPageImage(imageType, imageBuffer, imageBuffer.Length);
    }


    /// <summary>
    /// Links an image part that is already written to the current page as a resource, without
    /// writing its bytes again.
    /// </summary>
    public void ReusePageImage(XpsImage xpsImage)
    {
      _fpWriter.AddResource(typeof(XpsImage), xpsImage.Uri);
    }

    public XpsFont AddPageFont(bool obfuscate, bool addRestrictedRelationship, byte[] fontBuffer, int length)
    {
      XpsFont xpsFont = _fpWriter.AddFont(obfuscate, addRestrictedRelationship);
      // When the flag is set, the first 32 bytes are replaced by the scrambled copy, and the rest
      // is written unchanged starting at the copy's length.
      if (obfuscate)
      {
        // Font may be obfuscated by using a combination of:
        //  - Restricted Fonts (restricted license)
        //  - Partial Font Format (subsetting)
        //  - Obfuscated Font (modified encoding)
        byte[] obfuscatedBuffer = _obfuscateFontBuffer(xpsFont, fontBuffer, length);
        xpsFont.GetStream().Write(obfuscatedBuffer, 0, obfuscatedBuffer.Length);
        xpsFont.GetStream().Write(fontBuffer, obfuscatedBuffer.Length, length - obfuscatedBuffer.Length);
      }
      else
      {
        xpsFont.GetStream().Write(fontBuffer, 0, length);
      }
      xpsFont.Commit();

      return xpsFont;
    }

    public XpsFont AddPageFont(bool obfuscate, bool addRestrictedRelationship, byte[] fontBuffer)
    {
      return AddPageFont(obfuscate, addRestrictedRelationship, fontBuffer, fontBuffer.Length);
    }


    public void ReusePageFont(XpsFont xpsFont)
    {
      _fpWriter.AddResource(typeof(XpsFont), xpsFont.Uri);
    }

    #endregion Document Operations

    #region Page Operations

    /// <summary>
    /// Opens the FixedPage root element. It must be closed with PageEnd before CommitFixedPage, and
    /// sizes are formatted through XpsUtil.NumberToString.
    /// </summary>
    public void PageBegin(double width, double height)
    {
      XmlWriter xmlWriter = _fpWriter.XmlWriter;
      xmlWriter.WriteStartElement("FixedPage");
      xmlWriter.WriteAttributeString("Width", _numberToString(width));
      xmlWriter.WriteAttributeString("Height", _numberToString(height));
      xmlWriter.WriteAttributeString("xmlns", "http://schemas.microsoft.com/xps/2005/06");
      xmlWriter.WriteAttributeString("xml", "lang", null, "en-US");
    }

    public void PageEnd()
    {
      _fpWriter.XmlWriter.WriteEndElement();
    }

    private static string _numberToString(double n)
    {
      return XpsUtil.NumberToString(n);
    }
    #endregion Page Operations

    #region Private

    /// <summary>
    /// The key comes from the font part name: the text between the last '/' and the last '.' of its
    /// URI is parsed as a GUID, and its 32-character "N" hex form becomes 16 bytes. Those bytes are
    /// XORed into the first 32 font bytes, read backwards. Returns null when fewer than 32 bytes
    /// are given.
    /// </summary>
    private byte[] _obfuscateFontBuffer(XpsFont xpsFont, byte[] fontBuffer, int fontBufferLength)
    {
      // Microsoft's obfuscation algorithm
      // See http://msdn2.microsoft.com/en-us/library/ms748955.aspx#obfuscation

      if (32 > fontBufferLength)
      {
        return null;
      }

      string uri = xpsFont.Uri.ToString();
      // The +1 skips the slash itself, so the substring starts at the first character of the file
      // name.
      int indexSlash = uri.LastIndexOf('/') + 1;
      int indexPeriod = uri.LastIndexOf('.');
      int driSize = indexPeriod - indexSlash;
      uri = uri.Substring(indexSlash, driSize);
      Guid driGuid = new Guid(uri);
      string driGuid2 = driGuid.ToString("N");

      // Convert "12345678-9012-3456-7890-123456789012" to BYTE[16]:
      //  { 0x12, 0x34, 0x56, 0x78, 0x90, 0x12, 0x34, 0x56, 0x78, 0x90, 0x12, 0x34, 0x56, 0x78, 0x90, 0x12 }
      byte[] driBytes = new byte[16];
      for (int i = 0; i < driBytes.Length; i++)
      {
        driBytes[i] = Convert.ToByte(driGuid2.Substring(i * 2, 2), 16);
      }

      byte[] obfuscatedBuffer = new byte[32];
      for (int i = 0; i < 32; i++)
      {
        // The key is indexed in reverse and wraps every 16 bytes: i=0 uses key byte 15, i=15 uses
        // byte 0, and i=16 uses byte 15 again.
        int j = driBytes.Length - i % driBytes.Length - 1;
        obfuscatedBuffer[i] = (byte)(fontBuffer[i] ^ driBytes[j]);
      }

      return obfuscatedBuffer;
    }
    #endregion Private

    #region Outline Entries
    /// <summary>
    /// Entries are only collected here and are written when CommitFixedDocument runs. The pageIndex
    /// is zero-based.
    /// </summary>
    public void AddOutlineEntry(int level, string description, int pageIndex)
    {
      if (_outlineEntries == null)
      {
        _outlineEntries = new List<OutlineEntryBase>();
      }

      _outlineEntries.Add(new OutlineEntryPage(level, description, pageIndex));
    }

    private void _commitOutlineEntries()
    {
      // With no entries, no structure part is added to the document.
      if (_outlineEntries == null || _outlineEntries.Count == 0)
      {
        return;
      }

      if (_xpsStructure == null)
      {
        _xpsStructure = FixedDocumentWriter.AddDocumentStructure();
      }

      // A null encoding makes XmlTextWriter write UTF-8.
      XmlTextWriter textWriter = new XmlTextWriter(_xpsStructure.GetStream(), null);
      textWriter.WriteStartElement("DocumentStructure", "http://schemas.microsoft.com/xps/2005/06/documentstructure");

      textWriter.WriteStartElement("DocumentStructure.Outline");
      textWriter.WriteStartElement("DocumentOutline");

      textWriter.WriteAttributeString("xml", "lang", null, "en-US");
      foreach (OutlineEntryBase oe in _outlineEntries)
      {
        textWriter.WriteStartElement("OutlineEntry");
        textWriter.WriteAttributeString("OutlineLevel", oe.Level.ToString());
        textWriter.WriteAttributeString("Description", oe.Description);
        if (oe is OutlineEntryPage)
        {
          // The target is the sequence URI relative to the structure part, followed by '#' and the
          // one-based page number, so pageIndex 0 becomes "#1".
          Uri relativeUri = _xpsStructure.RelativeUri(FixedDocumentSequenceWriter.Uri);
          string outlineTarget = string.Format("{0}#{1}"
            , relativeUri
            , ((OutlineEntryPage)oe).PageIndex + 1
            );
          textWriter.WriteAttributeString("OutlineTarget", outlineTarget);
        }
        textWriter.WriteEndElement(); // OutlineEntry
      }

      textWriter.WriteEndElement(); // DocumentOutline
      textWriter.WriteEndElement(); // DocumentStructure.Outline
      textWriter.WriteEndElement(); // DocumentStructure

      textWriter.Flush();
      _xpsStructure.Commit();
    }

    /// <summary>
    /// Holds the level and text shared by outline entries; OutlineEntryPage is the only subclass
    /// shown.
    /// </summary>
    private abstract class OutlineEntryBase
    {
      public int Level;
      public string Description;

      public OutlineEntryBase(int level, string description)
      {
        Level = level;
        Description = description;
      }
    }

    private class OutlineEntryPage : OutlineEntryBase
    {
      public int PageIndex;

      public OutlineEntryPage(int level, string description, int pageIndex)
        : base(level, description)
      {
        PageIndex = pageIndex;
      }
    }
    #endregion Outline Entries
  }
}
