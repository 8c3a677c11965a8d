/*
 * Wraps annotation objects from a parsed PDF. PdfAnnotationBase.Parse reads /Subtype, drops its
 * leading '/', and picks a factory from a static table in which only Link is registered. Other or
 * missing subtypes yield null. The base constructor stores the object and reads /Rect, /Contents
 * and /NM before the subclass constructor runs, so subclasses can rely on PdfObject being set.
 */
using System.Collections.Generic;
using System.Text;

using C1.Win.Interop;

namespace C1.Pdf.Reader
{
  #region PdfAnnotations class

  internal class PdfAnnotations : List<PdfAnnotationBase>
  {
  }

  #endregion

  #region PdfAnnotation classes

  internal abstract class PdfAnnotationBase : PdfObjectWrapper
  {
    delegate PdfAnnotationBase CreateAnnotationDelegate(PdfObject pdfObject);

    private static readonly Dictionary<string, CreateAnnotationDelegate> s_AnnotationTypes;

    private Rect _rect;
    private string _contents;
    private string _name;

    static PdfAnnotationBase()
    {
      s_AnnotationTypes = new Dictionary<string, CreateAnnotationDelegate>();
      s_AnnotationTypes.Add("Link", (PdfObject po) => new PdfLink(po));
    }

    public PdfAnnotationBase(PdfObject pdfObject)
    {
      this.PdfObject = pdfObject;
      this.PdfObject.TryGetRect("/Rect", out _rect);
      _contents = this.PdfObject.GetString("/Contents");
      _name = this.PdfObject.GetString("/NM");
    }

    public static PdfAnnotationBase Parse(PdfObject pdfObject)
    {
      string type = pdfObject.GetString("/Subtype");
      if (string.IsNullOrEmpty(type))
        return null;

      CreateAnnotationDelegate del;
      // Example: "/Link" is looked up as "Link".
      if (!s_AnnotationTypes.TryGetValue(type.Substring(1), out del))
        return null;

      return del(pdfObject);
    }

    public C1.Win.Interop.Rect Rect
    {
      get { return _rect; }
      set { _rect = value; }
    }

    public string Contents
    {
      get { return _contents; }
      set { _contents = value; }
    }

    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }
  }
  #endregion
}
