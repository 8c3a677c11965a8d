/*
 * Models the PDF actions the parser reads. PdfActionBase.Parse reads the /S entry of an action
 * dictionary, strips its leading '/', and looks the rest up in a static table of factories. Only
 * GoTo and URI are registered, so any other or missing type yields null. The created action then
 * reads its own entries: GoTo parses /D through PdfDest.Parse, and URI accepts its target either
 * as a string or as bytes decoded with PdfParser.GetString.
 */
using System.Collections.Generic;
using System;

namespace C1.Pdf.Reader
{
  #region PdfActions class

  internal class PdfActions : List<PdfActionBase>
  {
  }
  #endregion

  #region PdfAction classes

  internal abstract class PdfActionBase
  {
    /// <summary>
    /// Factory signature shared by the entries of s_ActionTypes.
    /// </summary>
    delegate PdfActionBase CreateActionDelegate(PdfParser parser, Dictionary<string, object> dict);

    private static readonly Dictionary<string, CreateActionDelegate> s_ActionTypes;
    private PdfActions _next;

    static PdfActionBase()
    {
      s_ActionTypes = new Dictionary<string, CreateActionDelegate>();
      s_ActionTypes.Add("GoTo", (p, d) => new PdfActionGoTo(p, d));
      s_ActionTypes.Add("URI", (p, d) => new PdfActionUri(p, d));
    }

    public PdfActionBase(PdfParser parser, Dictionary<string, object> dict)
    {
    }

    /// <summary>
    /// Holds the following actions; Parse does not fill it.
    /// </summary>
    public PdfActions Next
    {
      get { return _next; }
      set { _next = value; }
    }

    public static PdfActionBase Parse(PdfParser parser, Dictionary<string, object> dict)
    {
      object objType;
      if (!dict.TryGetValue("/S", out objType))
        return null;
      string type = objType as string;
      if (string.IsNullOrEmpty(type))
        return null;

      CreateActionDelegate del;
      // Substring(1) drops the '/', e.g. "/GoTo" is looked up as "GoTo".
      if (!s_ActionTypes.TryGetValue(type.Substring(1), out del))
        return null;

      return del(parser, dict);
    }
  }

  internal class PdfActionGoTo : PdfActionBase
  {
    private PdfDest _dest;

    public PdfActionGoTo(PdfParser parser, Dictionary<string, object> dict)
      : base(parser, dict)
    {
      object objDest;
      if (dict.TryGetValue("/D", out objDest))
        _dest = PdfDest.Parse(parser, objDest);
    }

    public PdfDest Dest
    {
      get { return _dest; }
      set { _dest = value; }
    }
  }

  internal class PdfActionUri : PdfActionBase
  {
    private string _uri;

    public PdfActionUri(PdfParser parser, Dictionary<string, object> dict)
      : base(parser, dict)
    {
      object objURI;
      if (dict.TryGetValue("/URI", out objURI))
      {
        _uri = objURI as string;
        if (_uri == null)
        {
          byte[] buf = objURI as byte[];
          if (buf != null)
            _uri = PdfParser.GetString(buf);
        }
      }
    }

    public string Uri
    {
      get { return _uri; }
      set { _uri = value; }
    }
  }

  #endregion
}
