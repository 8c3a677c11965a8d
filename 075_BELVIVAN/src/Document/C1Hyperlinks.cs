using System;
using System.Windows;
using BELVIVAN.Document.Serialization;
using C1.Util.Win;
using IO = System.IO;
using Xml = System.Xml;
using BELVIVAN.Document.Util;

namespace BELVIVAN.Document
{
  /// <summary>
  /// Base class for classes representing the point where a hyperlink points to.
  /// </summary>
  public abstract class C1LinkTargetBase : IC1Serializable
  {
    #region Serialization

    #region Serializer
    internal class Serializer: C1Serializer
    {
      //**************
      #region Global type aliases registry

      static TypeAliases s_Aliases;

      static Serializer()
      {
        s_Aliases = new TypeAliases();
        s_Aliases.RegisterTypeAlias(typeof( C1LinkTarget ), "LT", 1);
        s_Aliases.RegisterTypeAlias(typeof(C1LinkTargetPage), "LTP", 2);
        s_Aliases.RegisterTypeAlias(typeof( C1LinkTargetFile ), "LTF", 3);
        s_Aliases.RegisterTypeAlias(typeof(SSRSOpenReportAction), "SSRSORA", 4);
        s_Aliases.RegisterTypeAlias(typeof(SSRSToggleItemAction), "SSRSTIA", 5);
        s_Aliases.RegisterTypeAlias(typeof(SSRSSortAction), "SSRSSA", 6);
        s_Aliases.RegisterTypeAlias(typeof(SSRSReportLocation), "SSRSRL", 7);
        s_Aliases.RegisterTypeAlias(typeof(SSRSDrillthroughReportLocation), "SSRSDRL", 8);
        s_Aliases.RegisterTypeAlias(typeof(SSRSSessionReportLocation), "SSRSSRL", 9);
      }

      /// <summary>
      /// Registers a type to be used in serialization.
      /// </summary>
      /// <param name="type">The type to registered.</param>
      /// <param name="alias">The unique alias of the type to be used in serialization process.</param>
      /// <param name="id">The unique identificator of the type to be used in serialization process.</param>
      /// <remarks>All C1-defined <see cref="ISerializable"/> objects are automatically registered,
      /// just objects that implement <see cref="ISerializable"/> by user application need explicit
      /// registration.
      /// </remarks>
      public static void RegisterType(Type type, string alias, int id)
      {
        s_Aliases.RegisterTypeAlias(type, alias, id);
      }
      #endregion // Global type aliases registry

      //**************

      /// <summary>
      /// Constructs a new instance of the <see cref="Serializer">C1LinkTargetBase.Serializer</see>
      /// class.
      /// </summary>
      public Serializer()
      {
        Aliases = s_Aliases;
      }
    }
    #endregion Serializer

    #region PropsTable
    internal abstract class PropsTable<T> : C1PropsTable<T>
      where T : C1LinkTargetBase
    {
    }
    #endregion
    internal abstract IC1PropsTable GetPropsTable();
    internal virtual void Serialize(C1WriterBase writer)
    {
      GetPropsTable().Serialize(writer, this);
    }
    internal virtual void Deserialize(C1ReaderBase reader)
    {
      GetPropsTable().Deserialize(reader, this);
    }

    #endregion Serialization

    #region Implementation of IC1Serializable
    void IC1Serializable.Serialize(C1WriterBase writer)
    {
      Serialize(writer);
    }

    void IC1Serializable.Deserialize(C1ReaderBase reader)
    {
      Deserialize(reader);
    }

    void IC1Serializable.ReadProp(C1ReaderBase reader)
    {
      // not supported
    }
    #endregion // Implementation of IC1Serializable

    #region Public methods
    /// <summary>
    /// Compares current <see cref="C1LinkTargetBase"/> object with another one.
    /// </summary>
    /// <remarks>
    /// Two <see cref="C1LinkTargetBase"/> objects are considered equal if both
    /// of them are <see cref="C1LinkTargetBase"/> objects and their <see cref="DocumentAction"/>
    /// values are equal. Otherwise they are considered different.
    /// </remarks>
    /// <param name="obj">Object to compare with.</param>
    /// <returns>True in case if objects are equal, false otherwise.</returns>
    public override bool Equals(object obj)
    {
      C1LinkTargetBase linkTarget = obj as C1LinkTargetBase;
      return linkTarget != null && object.Equals(DocumentAction, linkTarget.DocumentAction);
    }
    /// <summary>
    /// Gets the has code for a current document.
    /// </summary>
    /// <returns>Hash code for the current <see cref="C1LinkTargetBase"/> object.</returns>
    public override int GetHashCode()
    {
      return DocumentAction != null? DocumentAction.GetHashCode(): 0;
    }
    /// <summary>
    /// Encodes <see cref="C1LinkTargetBase"/> object to a string in BASE64 format.
    /// </summary>
    /// <returns>Encoded <see cref="C1LinkTargetBase"/> object.</returns>
    public string Encode()
    {
      using (IO.MemoryStream ms = new IO.MemoryStream())
      {
        using (Xml.XmlWriter xmlWriter = Xml.XmlWriter.Create(ms, null))
        {
          Serializer srz = new Serializer();
          srz.Serialize(xmlWriter, this, "LT", C1TypeNameEncodingMode.AssemblyName);
          xmlWriter.Flush();
        }
        return "CA:" + Convert.ToBase64String(ms.ToArray());
      }
    }
    /// <summary>
    /// Creates <see cref="C1LinkTargetBase"/> object from encoded information default.
    /// </summary>
    /// <param name="s">String that contains encoded information about <see cref="C1LinkTargetBase"/> object.</param>
    /// <returns> Created <see cref="C1LinkTargetBase"/> if given string contains valid information,
    /// otherwise - null.</returns>
    public static C1LinkTargetBase Parse(string s)
    {
      if (string.IsNullOrEmpty(s) || !s.StartsWith("CA:"))
        return null;
      try
      {
        XDocumentWrapper doc = XDocumentWrapper.FromBase64(s.Substring(3));
        Serializer srz = new Serializer();
        srz.Deserialize(doc.Root.GetFirstChild(), null);
        return srz.RootObject as C1LinkTargetBase;
      }
      catch
      {
        return null;
      }
    }

    #endregion

    /// <summary>
    /// Gets the <see cref="C1DocumentAction"/> object to be performed when user
    /// clicks on link which points to current <see cref="C1LinkTargetBase"/> object.
    /// </summary>
    public virtual C1DocumentAction DocumentAction
    {
      get { return null; }
    }

  }

  /// <summary>
  /// Represents a point in a document where a hyperlink points to.
  /// </summary>
  public class C1LinkTarget : C1LinkTargetBase
  {
    C1DocumentAction _documentAction;
    string _bookmark;

    internal C1LinkTarget()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="C1LinkTarget">C1LinkTarget</see> class.
    /// </summary>
    /// <param name="documentAction">The <see cref="DocumentAction"/> to be performed.</param>
    /// <param name="bookmark">The name of bookmark that specifies a place a hyperlink should jump to.</param>
    /// <remarks>
    /// Bookmark is used to give an user application a hint to navigate to specific part of
    /// a document that contains bookmark with specified name. Therefore specifing of bookmark
    /// is completely ignored by <see cref="C1DocumentViewerBase">C1DocumentViewer control</see>
    /// and <see cref="C1DocumentPreviewControlBase">C1PrintPreviewControl control</see> and only
    /// <see cref="C1DocumentAction">DocumentAction</see> value is used to determine the place in a document
    /// to navigate to.
    /// </remarks>
    public C1LinkTarget(C1DocumentAction documentAction, string bookmark)
    {
      _documentAction = documentAction;
      _bookmark = bookmark;
    }
    #region PropsTable
    class PropsTable : C1LinkTargetBase.PropsTable<C1LinkTarget>
    {
      const string c_DocumentAction = "DA";
      const string c_Bookmark = "B";
      public PropsTable()
      {
        RegisterProp(c_DocumentAction,
          delegate(C1WriterBase w, C1LinkTarget o) { if (o._documentAction != null) w.WriteObject(c_DocumentAction, o._documentAction, false, true); },
          delegate(C1ReaderBase r, C1LinkTarget o) { o._documentAction = (C1DocumentAction)r.ReadObject(null, null); }
        );
        RegisterProp(c_Bookmark,
          delegate(C1WriterBase w, C1LinkTarget o) { w.WriteIfNotNullOrEmpty(c_Bookmark, o._bookmark);  },
          delegate(C1ReaderBase r, C1LinkTarget o) { o._bookmark = r.ReadString(); }
        );
      }
    }
    static readonly PropsTable s_PropsTable = new PropsTable();
    internal override IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }
    #endregion
    /// <summary>
    /// Compares current <see cref="C1LinkTarget"/> object with another one.
    /// </summary>
    /// <remarks>
    /// Two <see cref="C1LinkTarget"/> objects are considered equal if both of them are
    /// <see cref="C1LinkTarget"/> objects, their <see cref="DocumentAction"/> and
    /// and <see cref="Bookmark"/> values are equal. Otherwise they are considered different.
    /// </remarks>
    /// <param name="obj">Object to compare with.</param>
    /// <returns>True in case if objects are equal, false otherwise.</returns>
    public override bool Equals(object obj)
    {
      C1LinkTarget linkTarget = obj as C1LinkTarget;
      return linkTarget != null && base.Equals(linkTarget) && _bookmark == linkTarget._bookmark;
    }

    /// <summary>
    /// Gets the has code for a current document.
    /// </summary>
    /// <returns>Hash code for the current <see cref="C1LinkTarget"/> object.</returns>
    public override int GetHashCode()
    {
      return base.GetHashCode() ^ (_bookmark == null? 0 : _bookmark.GetHashCode());
    }

    /// <summary>
    /// Gets the <see cref="C1DocumentAction"/> object to be performed when user
    /// clicks on link which points to current <see cref="C1LinkTarget"/> object.
    /// </summary>
    public override C1DocumentAction DocumentAction
    {
      get { return _documentAction; }
    }
    /// <summary>
    /// Gets the name of bookmark that specifies a place where a hyperlink should jump to.
    /// </summary>
    /// <remarks>
    /// Bookmark is used to give an user application a hint to navigate to specific part of
    /// a document that contains bookmark with specified name. Therefore specifing of bookmark
    /// is completely ignored by <see cref="C1DocumentViewerBase">C1DocumentViewer control</see>
    /// and <see cref="C1DocumentPreviewControlBase">C1PrintPreviewControl control</see> and only
    /// <see cref="C1DocumentAction">DocumentAction</see> value is used to determine the place in a document
    /// to navigate to.
    /// </remarks>
    public string Bookmark
    {
      get { return _bookmark; }
    }
  }

  /// <summary>
  /// Represents a point in a paginated document where a hyperlink points to.
  /// </summary>
  public class C1LinkTargetPage : C1LinkTargetBase
  {
    C1DocumentAction _documentAction;
    int _pageIndex;
    Rect _pageBounds;

    internal C1LinkTargetPage()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="C1LinkTargetPage">C1LinkTargetPage</see> class.
    /// </summary>
    /// <param name="documentAction">The <see cref="DocumentAction"/> to be performed.</param>
    /// <param name="pageIndex">The index of a page within paginated document, starting from zero.</param>
    /// <param name="pageBounds">The bounds of a specific area within document page.</param>
    /// <remarks>
    /// If <see cref="Rect.Empty"/> value is passed to <paramref name="pageBounds"/> parameter,
    /// specific area in a page is ignored, only page with specified <paramref name="pageIndex"/>
    /// value is navigated to.
    /// </remarks>
    public C1LinkTargetPage(C1DocumentAction documentAction, int pageIndex, Rect pageBounds)
    {
      _documentAction = documentAction;
      _pageIndex = pageIndex;
      _pageBounds = pageBounds;
    }

    #region PropsTable
    class PropsTable : C1LinkTargetBase.PropsTable<C1LinkTargetPage>
    {
      const string c_DocumentAction = "DA";
      const string c_PageIndex = "P";
      const string c_PageBounds = "B";
      public PropsTable()
      {
        RegisterProp(c_DocumentAction,
          delegate(C1WriterBase w, C1LinkTargetPage o) { if (o._documentAction != null) w.WriteObject(c_DocumentAction, o._documentAction, false, true); },
          delegate(C1ReaderBase r, C1LinkTargetPage o) { o._documentAction = (C1DocumentAction)r.ReadObject(null, null); }
        );
        RegisterProp(c_PageIndex,
          delegate(C1WriterBase w, C1LinkTargetPage o) { w.WriteInt(c_PageIndex, o._pageIndex); },
          delegate(C1ReaderBase r, C1LinkTargetPage o) { o._pageIndex = r.ReadInt(); }
        );
        RegisterProp(c_PageBounds,
          delegate(C1WriterBase w, C1LinkTargetPage o) { w.WriteRect(c_PageBounds, o._pageBounds); },
          delegate(C1ReaderBase r, C1LinkTargetPage o) { o._pageBounds = r.ReadRect(); }
        );
      }
    }
    static readonly PropsTable s_PropsTable = new PropsTable();
    internal override IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }
    #endregion
    /// <summary>
    /// Compares current <see cref="C1LinkTargetPage"/> object with another one.
    /// </summary>
    /// <remarks>
    /// Two <see cref="C1LinkTargetPage"/> objects are considered equal if both of them are
    /// <see cref="C1LinkTargetPage"/> objects, their <see cref="DocumentAction"/>, <see cref="PageIndex"/>
    /// and <see cref="PageBounds"/> values are equal.
    /// Otherwise they are considered different.
    /// </remarks>
    /// <param name="obj">Object to compare with.</param>
    /// <returns>True in case if objects are equal, false otherwise.</returns>
    public override bool Equals(object obj)
    {
      C1LinkTargetPage linkTarget = obj as C1LinkTargetPage;
      return linkTarget != null && base.Equals(linkTarget) && _pageIndex == linkTarget._pageIndex && _pageBounds == linkTarget._pageBounds;
    }
    /// <summary>
    /// Gets the has code for a current document.
    /// </summary>
    /// <returns>Hash code for the current <see cref="C1LinkTargetPage"/> object.</returns>
    public override int GetHashCode()
    {
      return base.GetHashCode() ^ _pageIndex ^ _pageBounds.GetHashCode();
    }
    /// <summary>
    /// Gets the <see cref="C1DocumentAction"/> object to be performed when user
    /// clicks on link which points to current <see cref="C1LinkTargetPage"/> object.
    /// </summary>
    public override C1DocumentAction DocumentAction
    {
      get { return _documentAction; }
    }
    /// <summary>
    /// Gets the index of a page within paginated document, starting from zero.
    /// </summary>
    public int PageIndex
    {
      get { return _pageIndex; }
    }
    /// <summary>
    /// Gets the bounds of a specific area within document page.
    /// </summary>
    /// <remarks>
    /// If <see cref="Rect.Empty"/> value is passed, specific area in a page is ignored,
    /// only page with specified <see cref="PageIndex"/> value is navigated to.
    /// </remarks>
    public Rect PageBounds
    {
      get { return _pageBounds; }
    }
  }

  /// <summary>
  /// Represents a point in a document that refers to outside fie.
  /// </summary>
  public class C1LinkTargetFile : C1LinkTargetBase
  {
    string _fileName;
    string _command;
    string _parameters;
    string _directory;

    internal C1LinkTargetFile()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="C1LinkTargetFile">C1LinkTargetFile</see> class
    /// using name of the file to be opened.
    /// </summary>
    /// <param name="fileName">The name of a file to be opened.</param>
    /// <remarks>
    /// Given this constructor all optional arguments will have default values and so
    /// when user clicks on a link which points to current <see cref="C1LinkTargetFile"/> object
    /// the <paramref name="fileName"/> value will be passed to ShellExecute Win API function
    /// which will launch an associated application with specified file as a parameter.
    /// </remarks>
    public C1LinkTargetFile(string fileName)
    {
      _fileName = fileName;
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="C1LinkTargetFile">C1LinkTargetFile</see> class
    /// using name of the file to be opened and a command to be performed on the application.
    /// </summary>
    /// <param name="fileName">The name of a file to be opened.</param>
    /// <param name="command">A command to be performed on the application associated with the file.</param>
    /// <remarks>
    /// Given this constructor all optional arguments except <paramref name="command"/> will
    /// have default values and so when user clicks on a link which points to current
    /// <see cref="C1LinkTargetFile"/> object the <paramref name="fileName"/> and <paramref name="command"/>
    /// values will be passed to ShellExecute Win API function which will launch an associated
    /// application with specified file as a parameter and perform specified command on it.
    /// </remarks>
    public C1LinkTargetFile(string fileName, string command)
    {
      _fileName = fileName;
      _command = command;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="C1LinkTargetFile">C1LinkTargetFile</see> class
    /// using name of the file to be opened and a command to be performed on the application.
    /// </summary>
    /// <param name="fileName">The name of a file to be opened.</param>
    /// <param name="command">A command to be performed on the application associated with the file.</param>
    /// <param name="parameters">Parameters to be passed to the application.</param>
    /// <param name="directory">The default directory.</param>
    public C1LinkTargetFile(string fileName, string command, string parameters, string directory)
    {
      _fileName = fileName;
      _command = command;
      _parameters = parameters;
      _directory = directory;
    }

    /// <summary>
    /// Compares current <see cref="C1LinkTargetFile"/> object with another one.
    /// </summary>
    /// <param name="obj">Object to compare with.</param>
    /// <returns>True in case if objects are equal, false otherwise.</returns>
    public override bool Equals(object obj)
    {
      C1LinkTargetFile linkTarget = obj as C1LinkTargetFile;
      return linkTarget != null && base.Equals(linkTarget) && _fileName == linkTarget._fileName
        && _command == linkTarget._command && _parameters == linkTarget._parameters && _directory == linkTarget._directory;
    }

    /// <summary>
    /// Gets the has code for a current document.
    /// </summary>
    /// <returns>Hash code for the current <see cref="C1LinkTargetFile"/> object.</returns>
    public override int GetHashCode()
    {
      return base.GetHashCode() ^ (_fileName == null? 0 : _fileName.GetHashCode());
    }

    #region PropsTable
    class PropsTable : C1LinkTargetBase.PropsTable<C1LinkTargetFile>
    {
      const string c_FileName = "F";
      const string c_Command = "C";
      const string c_Parameters = "P";
      const string c_Directory = "D";
      public PropsTable()
      {
        RegisterProp(c_FileName,
          delegate(C1WriterBase w, C1LinkTargetFile o) { w.WriteIfNotNullOrEmpty(c_FileName, o._fileName); },
          delegate(C1ReaderBase r, C1LinkTargetFile o) { o._fileName = r.ReadString(); }
        );
        RegisterProp(c_Command,
          delegate(C1WriterBase w, C1LinkTargetFile o) { w.WriteIfNotNullOrEmpty(c_Command, o._command); },
          delegate(C1ReaderBase r, C1LinkTargetFile o) { o._command = r.ReadString(); }
        );
        RegisterProp(c_Parameters,
          delegate(C1WriterBase w, C1LinkTargetFile o) { w.WriteIfNotNullOrEmpty(c_Parameters, o._parameters); },
          delegate(C1ReaderBase r, C1LinkTargetFile o) { o._parameters = r.ReadString(); }
        );
        RegisterProp(c_Directory,
          delegate(C1WriterBase w, C1LinkTargetFile o) { w.WriteIfNotNullOrEmpty(c_Directory, o._directory); },
          delegate(C1ReaderBase r, C1LinkTargetFile o) { o._directory = r.ReadString(); }
        );
      }
    }
    static readonly PropsTable s_PropsTable = new PropsTable();
    internal override IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }
    #endregion

    /// <summary>
    /// Performs specified command on application associated with the <see cref="FileName"/> using
    /// ShellExecute Win API function.
    /// </summary>
    public void Open()
    {
      Win32.ShellExecute(IntPtr.Zero, Command, FileName, Parameters, Directory, 10);
    }
    /// <summary>
    /// Gets the file which is to pass to ShellExecute Win API function, has no default value.
    /// </summary>
    public string FileName
    {
      get { return _fileName; }
    }

    /// <summary>
    /// Gets the command which is to pass to ShellExecute Win API function, has default value
    /// of <c>open</c>.
    /// </summary>
    public string Command
    {
      get { return _command ?? "open"; }
    }

    /// <summary>
    /// Gets the parameters which are to pass to ShellExecute Win API function, has default
    /// value of <c>null</c>.
    /// </summary>
    public string Parameters
    {
      get { return _parameters; }
    }
    /// <summary>
    /// Gets the default directory which is to pass to ShellExecute Win API function, has default
    /// value of <c>null</c>.
    /// </summary>
    public string Directory
    {
      get { return _directory; }
    }
  }
  /// <summary>
  /// Represents a hyperlink defined for a range of text in a document.
  /// </summary>
  public class C1Hyperlink
  {
    internal const C1HyperlinkStateEnum c_DefState = C1HyperlinkStateEnum.Normal;

    string _statusText;
    C1LinkTargetBase _linkTarget;
    object _tag;

    C1HyperlinkStateEnum _state;

    #region Ctors
    /// <summary>
    /// Initializes a new instance of the <see cref="C1Hyperlink">C1Hyperlink</see> class.
    /// </summary>
    public C1Hyperlink()
    {
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="C1Hyperlink">C1Hyperlink</see> class.
    /// </summary>
    /// <param name="linkTarget">The <see cref="LinkTarget"/> for the hyperlink.</param>
    public C1Hyperlink(C1LinkTargetBase linkTarget)
    {
      _linkTarget = linkTarget;
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="C1Hyperlink">C1Hyperlink</see> class.
    /// </summary>
    /// <param name="linkTarget">The <see cref="LinkTarget"/> for the hyperlink.</param>
    /// <param name="statusText">
    /// The <see cref="StatusText"/> to be dissplayed in user application when the
    /// mouse cursor hovers the hyperlink. 
    /// </param>
    public C1Hyperlink(C1LinkTargetBase linkTarget, string statusText)
    {
      _linkTarget = linkTarget;
      _statusText = statusText;
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="C1Hyperlink">C1Hyperlink</see> class.
    /// </summary>
    /// <param name="linkTarget">The <see cref="LinkTarget"/> for the hyperlink.</param>
    /// <param name="statusText">
    /// The <see cref="StatusText"/> to be dissplayed in user application when the
    /// mouse cursor hovers the hyperlink. 
    /// </param>
    /// <param name="tag">The associated data.</param>
    public C1Hyperlink(C1LinkTargetBase linkTarget, string statusText, object tag)
    {
      _linkTarget = linkTarget;
      _statusText = statusText;
      _tag = tag;
    }
    #endregion Ctors

    #region Public methods

    /// <summary>
    /// Copies the hyperlink settings from the <paramref name="source" /> hyperlink object.
    /// </summary>
    /// <param name="source">The hyperlink to copy settings from.</param>
    public void AssignFrom(C1Hyperlink source)
    {
      _statusText = source._statusText;
      _linkTarget = source._linkTarget;
      _tag = source._tag;
      _state = source._state;
    }
    /// <summary>
    /// Create a clone of the hyperlink object.
    /// </summary>
    /// <returns>The new instance of the <see cref="C1Hyperlink"/> class with copy
    /// of all settings from the source object.</returns>
    public C1Hyperlink Clone()
    {
      C1Hyperlink result = new C1Hyperlink();
      result.AssignFrom(this);
      return result;
    }
    #endregion Public methods

    #region Properties
    /// <summary>
    /// Gets or sets the hyerlink status text for displaying hints.
    /// </summary>
    /// <remarks>
    /// The status text can be used by user application to give a user a hint about
    /// where a hyperlink would take him when it is clicked. On Windows systems the status
    /// text usually appears in the status bar on bottom of the screen.
    /// </remarks>
    public string StatusText
    {
      get { return _statusText; }
      set { _statusText = value; }
    }
    /// <summary>
    /// Gets or sets the location in a document to which a user should be navigated when he
    /// clicks a hyperlink.
    /// </summary>
    /// <remarks>
    /// When user clicks a hyperlink, the current document in a <see cref="C1DocumentViewerBase">
    /// C1DocumentViewer control</see> or <see cref="C1DocumentPreviewControlBase">
    /// C1PrintPreviewControl control</see> is navigated to the part of a document specified by a
    /// <see cref="LinkTarget"/>. Different classes derived from <see cref="C1LinkTargetBase"/>
    /// allow to specify different parts of a document to be navigated.
    /// </remarks>
    public C1LinkTargetBase LinkTarget
    {
      get { return _linkTarget; }
      set { _linkTarget = value; }
    }
    /// <summary>
    /// Gets or sets the data associated with the hyperlink that can be retrieved
    /// from the corresponding event to be handled.
    /// </summary>
    public object Tag
    {
      get { return _tag; }
      set { _tag = value; }
    }
    /// <summary>
    /// Returns state of the hyperlink.
    /// </summary>
    /// <para>The hyperlink can be in "normal" or "visited" state</para>
    /// <para>Property is reserved for future use.</para>
    internal C1HyperlinkStateEnum State
    {
      get { return _state; }
      set { _state = value; }
    }
    #endregion Properties
  }
}
