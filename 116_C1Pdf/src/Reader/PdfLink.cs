/*
 * Extracts a link annotation's target as a URL, a page number, or a page together with a
 * destination point. A direct /Dest array takes priority. Only when /Dest is absent is the /A
 * action dictionary read, and there only /URI and /GoTo actions are handled. Anything not found
 * leaves _surl null, _page zero and _destPoint at (0, 0).
 */
using System;
using System.Collections.Generic;
using System.Text;
using C1.Win.Interop;

namespace C1.Pdf.Reader
{
  internal class PdfLink : PdfAnnotationBase
  {
    private string _surl;
    private int _page;
    private C1.Win.Interop.Point _destPoint = new C1.Win.Interop.Point(0, 0);

    public PdfLink(PdfObject pdfObject) : base(pdfObject)
    {
      // Parse Destination
      if (this.PdfObject.HasKey("/Dest"))
      {
        Array dest = this.PdfObject.GetArray("/Dest");
        if (dest != null && dest.Length > 1)
        {
          // The second element of /Dest is treated as a URL when it is a string that is not a
          // name, or as a zero-based page index stored one-based when it is an int.
          if (dest.GetValue(1).GetType() == typeof(string) && !dest.GetValue(1).ToString().StartsWith("/"))
            _surl = dest.GetValue(1).ToString();
          else if (dest.GetValue(1).GetType() == typeof(int))
            _page = (int)dest.GetValue(1) + 1;

          // X and Y are taken from elements 2 and 3 when they are numbers.
          if (dest.Length > 3)
          {
            // Coordinates are truncated to int, e.g. 72.9 becomes 72.
            if (dest.GetValue(2) is double || dest.GetValue(2) is int)
              _destPoint.X = (int)Convert.ToDouble(dest.GetValue(2));
            if (dest.GetValue(3) is double || dest.GetValue(3) is int)
              _destPoint.Y = (int)Convert.ToDouble(dest.GetValue(3));
          }
        }
      }
      // Parse Action
      else if (this.PdfObject.HasKey("/A"))
      {
        Dictionary<string, object> dict = this.PdfObject.GetDictionary("/A");
        object objType;
        if (dict.TryGetValue("/S", out objType))
        {
          string type = objType as string;
          if (!string.IsNullOrEmpty(type)) 
          {
            if(type == "/URI")
            {
              object objUri;
              if (dict.TryGetValue("/URI", out objUri))
              {
                string uri = objUri as string;
                // A value that is not a string, or an empty one, is tried as a byte array and
                // decoded with PdfParser.GetString.
                if (string.IsNullOrEmpty(uri))
                {
                  byte[] buf = objUri as byte[];
                  if (buf != null)
                    uri = PdfParser.GetString(buf);
                }
                _surl = uri;
              }
            }
            else if (type == "/GoTo")
            {
              object objDest;
              if (dict.TryGetValue("/D", out objDest))
              {
                // The page here comes from the first destination element cast to PdfDictionary,
                // and it is that object's number rather than a page index. A non-null first
                // element of any other type makes the cast throw InvalidCastException.
                PdfDest dest = PdfDest.Parse(this.PdfObject.Parser, objDest);
                if (dest != null && dest.Params.Array != null && dest.Params.Array.Length > 0)
                {
                  object objPg = dest.Params.Array.GetValue(0);
                  if (objPg != null)
                    _page = ((PdfDictionary)objPg).ObjNum;

                  Array dpoints = dest.Params.Array;
                  if (dpoints.Length > 3)
                  {
                    // Only double coordinates are taken here. An int coordinate leaves the point
                    // unchanged, and PdfNull sets it to 0.
                    if (dpoints.GetValue(2).GetType() == typeof(double))
                      _destPoint.X = (int) (double) dpoints.GetValue(2);
                    else if (dpoints.GetValue(2).GetType() == typeof(PdfNull))
                      _destPoint.X = 0;

                    if (dpoints.GetValue(3).GetType() == typeof(double))
                      _destPoint.Y = (int) (double) dpoints.GetValue(3);
                    else if (dpoints.GetValue(3).GetType() == typeof(PdfNull))
                      _destPoint.Y = 0;
                  }
                }
              }
            }
          }
        }
      }
    }

    public string SURL
    {
      get { return _surl; }
    }
    public int Page
    {
      get { return _page; }
    }
    public C1.Win.Interop.Point DestPoint
    {
      get { return _destPoint; }
    }
    
  }
}
