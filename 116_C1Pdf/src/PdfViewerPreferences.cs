/*
 * Holds the display settings for a PDF document and writes them out in two steps. The four boolean
 * preferences are stored as strings in _props only when they differ from the defaults in s_props,
 * so an untouched object writes nothing for them. WriteDictionary must run before
 * WriteRootEntries: it emits a separate /ViewerPreferences object and records its object number,
 * which WriteRootEntries then references next to the PageLayout and PageMode entries. Both writers
 * need a document, set through the constructor or the PdfDocument setter. Some layout and mode
 * values also raise the document's minimum PDF version.
 */
using System.Collections.Generic;

using System.ComponentModel;
using C1.Win.Localization;

namespace C1.Pdf
{
  /// <summary>
  /// Represents a collection of settings that are pertinent to the display and printing of a PDF document on the screen.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Appropriate setting of viewer preferences in 
  /// PDF documents ensures consistency with applications distributed by Adobe.
  /// </para>
  /// <para>
  /// Use the <see cref="C1PdfDocument.ViewerPreferences"/> property
  /// to write viewer preferences entries into PDF file.
  /// </para>
  /// </remarks>
  public class PdfViewerPreferences
  {
    /// <summary>
    /// Default value of each boolean preference. It is also the set of accepted names, because
    /// GetValue and SetValue index it directly, and any other name throws KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<string, string> s_props = new Dictionary<string, string>()
    {
      { "HideToolbar", "false" },
      { "HideMenubar", "false" },
      { "FitWindow", "false" },
      { "CenterWindow", "false" }
    };

    private C1PdfDocumentBase _doc;
    private PageLayout _pageLayout;
    private PageMode _pageMode;
    /// <summary>
    /// Only the non-default values, keyed by their PDF key names; WriteDictionary writes exactly
    /// these entries.
    /// </summary>
    private readonly Dictionary<string, string> _props = new Dictionary<string, string>();
    /// <summary>
    /// Object number of the written /ViewerPreferences dictionary, or -1 when none was written;
    /// WriteRootEntries adds the reference only when the number is above -1.
    /// </summary>
    private int _objID = -1;

    internal PdfViewerPreferences()
    {
      _pageLayout = PageLayout.ViewerDefault;
      _pageMode = PageMode.Automatic;
    }

    internal PdfViewerPreferences(C1PdfDocumentBase doc)
      : this()
    {
      this.PdfDocument = doc;
    }

    /// <summary>
    /// Returns the stored override if there is one, otherwise the default from s_props.
    /// </summary>
    private string GetValue(string name)
    {
      string value;
      if (_props.TryGetValue(name, out value))
        return value;
      return s_props[name];
    }

    /// <summary>
    /// Removes the override when the value equals the default, so a property set back to false
    /// drops out of the output. Returns true only when an override is kept. Example:
    /// SetValue("FitWindow", "false") removes the key and returns false, while "true" stores it and
    /// returns true.
    /// </summary>
    private bool SetValue(string name, string value)
    {
      if (s_props[name].Equals(value, System.StringComparison.Ordinal))
      {
        _props.Remove(name);
        return false;
      }
      else
        _props[name] = value;
      return true;
    }

    /// <summary>
    /// Maps the stored text to a tri-state value; any text other than "true" or "false", including
    /// the empty string SetBool writes for null, yields null.
    /// </summary>
    private bool? GetBool(string name)
    {
      switch (this.GetValue(name))
      {
        case "true":
          return true;
        case "false":
          return false;
        default:
          return null;
      }
    }

    /// <summary>
    /// Treats null as false, so the public properties only ever report true or false.
    /// </summary>
    private bool GetBoolValue(string name)
    {
      bool? value = GetBool(name);
      return value.HasValue && value.Value;
    }

    /// <summary>
    /// null becomes an empty string. That differs from the default "false", so SetValue keeps it as
    /// an override.
    /// </summary>
    private bool SetBool(string name, bool? value)
    {
      string svalue;
      if (value.HasValue)
        svalue = value.Value ? "true" : "false";
      else
        svalue = string.Empty;

      return SetValue(name, svalue);
    }

    /// <summary>
    /// Converts the mode to its PDF name, and the result comes from the PageMode property. With
    /// nonFullScreen set, FullScreen and UseAttachments throw. UseOC raises the document's minimum
    /// version to 1.5, and UseAttachments raises it to 1.6.
    /// </summary>
    private string PageModeToString(PageMode pageMode, bool nonFullScreen)
    {
      switch (PageMode)
      {
        case PageMode.Automatic:
          // Automatic depends on the bookmarks present at write time: with any entry in _valid the
          // document opens with outlines, otherwise with none.
          if (_doc.Bookmarks._valid.Count > 0)
            return "/UseOutlines";
          else
            return "/UseNone";
        case PageMode.UseNone:
          return "/UseNone";
        case PageMode.UseOutlines:
          return "/UseOutlines";
        case PageMode.UseThumbs:
          return "/UseThumbs";
        case PageMode.FullScreen:
          if (nonFullScreen)
            throw new System.Exception("Cannot set FullScreen for NonFullScreenPageMode.");
          return "/FullScreen";
        case PageMode.UseOC:
          _doc.SetMinPdfVersion("1.5");
          return "/UseOC";
        case PageMode.UseAttachments:
          if (nonFullScreen)
            throw new System.Exception("Cannot set UseAttachments for NonFullScreenPageMode.");
          _doc.SetMinPdfVersion("1.6");
          return "/UseAttachments";
      }
      return null;
    }

    /// <summary>
    /// Reverse of PageModeToString. Unknown names fall back to UseNone, and so do FullScreen and
    /// UseAttachments when nonFullScreen is true. Automatic is never produced.
    /// </summary>
    private PageMode PageModeFromString(string value, bool nonFullScreen)
    {
      switch (value)
      {
        case "/UseNone":
          return PageMode.UseNone;
        case "/UseOutlines":
          return PageMode.UseOutlines;
        case "/UseThumbs":
          return PageMode.UseThumbs;
        case "/FullScreen":
          if (!nonFullScreen)
            return PageMode.FullScreen;
          break;
        case "/UseAttachments":
          if (nonFullScreen)
            break;
          return PageMode.UseAttachments;
        case "/UseOC":
          return PageMode.UseOC;
      }
      return PageMode.UseNone;
    }

    internal C1PdfDocumentBase PdfDocument
    {
      set
      {
        _doc = value;
      }
    }

    /// <summary>
    /// Writes the object only when at least one boolean is non-default. Otherwise it resets _objID
    /// so that a later WriteRootEntries omits the reference. Keys keep the spelling stored in
    /// _props, such as HideToolbar.
    /// </summary>
    internal void WriteDictionary()
    {
      if (_props.Count == 0)
      {
        _objID = -1;
        return;
      }
      _objID = _doc.BeginObj("ViewerPreferences");
      _doc.BeginDict();
      _doc.AddDictEntry("Type", "/ViewerPreferences");
      foreach (var item in _props)
        _doc.AddDictEntry(item.Key, item.Value);
      
      _doc.EndDict();
      _doc.EndObj();
    }

    /// <summary>
    /// Adds PageLayout, PageMode and ViewerPreferences entries to whatever dictionary the caller
    /// currently has open on the document; this method opens none itself.
    /// </summary>
    internal void WriteRootEntries()
    {
      string pageLayout;
      switch (PageLayout)
      {
        // ViewerDefault writes no entry, which leaves the layout choice to the viewer.
        case PageLayout.ViewerDefault:
          pageLayout = string.Empty;
          break;
        case PageLayout.SinglePage:
          pageLayout = "/SinglePage";
          break;
        case PageLayout.OneColumn:
          pageLayout = "/OneColumn";
          break;
        case PageLayout.TwoColumnLeft:
          pageLayout = "/TwoColumnLeft";
          break;
        case PageLayout.TwoColumnRight:
          pageLayout = "/TwoColumnRight";
          break;
        // The two-page layouts also raise the document's minimum PDF version to 1.5.
        case PageLayout.TwoPageLeft:
          pageLayout = "/TwoPageLeft";
          _doc.SetMinPdfVersion("1.5");
          break;
        case PageLayout.TwoPageRight:
          pageLayout = "/TwoPageRight";
          _doc.SetMinPdfVersion("1.5");
          break;
        default:
          pageLayout = string.Empty;
          break;
      }
      if (pageLayout.Length > 0)
        _doc.AddDictEntry("PageLayout", pageLayout);

      // nonFullScreen is false here, so FullScreen and UseAttachments are accepted. An empty name
      // or /UseNone writes no entry, so Automatic without bookmarks adds nothing.
      string pageMode = PageModeToString(PageMode, false);
      if (!string.IsNullOrEmpty(pageMode) && pageMode != "/UseNone")
        _doc.AddDictEntry("PageMode", pageMode);

      // Relies on WriteDictionary having already run in the same save.
      if (_objID > -1)
        _doc.AddDictEntry("ViewerPreferences", _doc.FmtReference(_objID));
    }

    /// <summary>
    /// Gets or sets how the document should be displayed when opened.
    /// </summary>
    [C1Description(typeof(Strings), "PdfViewerPreferences.PageMode", "Gets or sets how the document should be displayed when opened.")]
    [DefaultValue(PageMode.Automatic)]
    public PageMode PageMode
    {
      get
      {
        return _pageMode;
      }
      set
      {
        _pageMode = value;
      }
    }

    /// <summary>
    /// Gets or sets the page layout to be used when the document is opened.
    /// </summary>
    [C1Description(typeof(Strings), "PdfViewerPreferences.PageLayout", "Gets or sets the page layout to be used when the document is opened.")]
    [DefaultValue(PageLayout.ViewerDefault)]
    public PageLayout PageLayout
    {
      get
      {
        return _pageLayout;
      }
      set
      {
        _pageLayout = value;
      }
    }

    /// <summary>
    /// Gets or sets whether to hide the viewer tool bars when the document is active.
    /// </summary>
    [C1Description(typeof(Strings), "PdfViewerPreferences.HideToolBar", "Gets or sets whether to hide the viewer tool bars when the document is active.")]
    [DefaultValue(false)]
    public bool HideToolBar
    {
      get
      {
        // The key is spelled HideToolbar to match s_props, while the property itself is
        // HideToolBar.
        return GetBoolValue("HideToolbar");
      }
      set
      {
        this.SetBool("HideToolbar", value);
      }
    }

    /// <summary>
    /// Gets or sets whether to hide the viewer menu bar when the document is active.
    /// </summary>
    [C1Description(typeof(Strings), "PdfViewerPreferences.HideMenuBar", "Gets or sets whether to hide the viewer menu bar when the document is active.")]
    [DefaultValue(false)]
    public bool HideMenuBar
    {
      get
      {
        return this.GetBoolValue("HideMenubar");
      }
      set
      {
        this.SetBool("HideMenubar", value);
      }
    }

    /// <summary>
    /// Gets or sets whether to resize the document's window to fit the size of the first displayed page.
    /// </summary>
    [C1Description(typeof(Strings), "PdfViewerPreferences.FitWindow", "Gets or sets whether to resize the document's window to fit the size of the first displayed page.")]
    [DefaultValue(false)]
    public bool FitWindow
    {
      get
      {
        return this.GetBoolValue("FitWindow");
      }
      set
      {
        this.SetBool("FitWindow", value);
      }
    }

    /// <summary>
    /// Gets or sets whether to position the document's window in the center of the screen.
    /// </summary>
    [C1Description(typeof(Strings), "PdfViewerPreferences.CenterWindow", "Gets or sets whether to position the document's window in the center of the screen.")]
    [DefaultValue(false)]
    public bool CenterWindow
    {
      get
      {
        return this.GetBoolValue("CenterWindow");
      }
      set
      {
        this.SetBool("CenterWindow", value);
      }
    }
  }
}
