/*
 * Holds the root parts of a document: body, style, dictionary, outlines, compatibility options and
 * document info, all created in the constructor. Body, dictionary, style and outlines get their
 * Owner set to this instance, so anything inside them can reach the document. The document also
 * keeps an optional measurement device, printer name and unit for laying out the body, and passes
 * device and printer name to GraphicsHolder when measurement graphics are requested. Clear empties
 * the owned parts and resets info and units, but leaves compatibility options, device and printer
 * name alone. Through its interface members the document is its own document owner and the root
 * style owner.
 */
using System.Collections.Generic;
using BELVIVAN.Core;
using BELVIVAN.Document.Util;
using AWin = System.Windows;
using Media = System.Windows.Media;
using ACore = BELVIVAN.Core;
using BELVIVAN.Document.Win;



namespace BELVIVAN.Document
{
  /// <summary>
  /// Represents the content of an <see cref="C1DocumentSource"/>.
  /// </summary>
  public class C1Document : IRenderObjectOwner, IDocumentObjectOwner, IStyleOwner
  {
    /// <summary>
    /// Default unit, used by the field initializer and restored by Clear, so new and cleared
    /// documents both measure in Dip.
    /// </summary>
    private const UnitTypeEnum c_DefMeasurementUnits = UnitTypeEnum.Dip;

    #region Fields
    /// <summary>
    /// Body, dictionary, style and outlines are assigned only in the constructor and never
    /// replaced, so references returned by their properties stay valid across Clear, which only
    /// empties them.
    /// </summary>
    private DocumentBody _body;
    private Dictionary _dictionary;
    private Style _style;
    private CompatibilityOptions _compatibilityOptions;
    private OutlineNodeCollection _outlines;
    /// <summary>
    /// Clear replaces this object instead of emptying it, and the setter also accepts a
    /// replacement, so a DocumentInfo reference taken earlier may no longer be the document's own.
    /// </summary>
    private DocumentInfo _documentInfo;
    /// <summary>
    /// Device and printer name start as null and are not touched by Clear.
    /// </summary>
    private MeasurementDevice _measurementDevice;
    private string _measurementPrinterName;
    private UnitTypeEnum _measurementUnits = c_DefMeasurementUnits;
    #endregion // Fields

    #region Ctor
    /// <summary>
    /// Constructs the new instance of the <see cref="C1Document"/>.
    /// </summary>
    public C1Document()
    {
      // The Owner links let these four parts reach back to this document; CompatibilityOptions and
      // DocumentInfo are created without an owner.
      _body = new DocumentBody() { Owner = this };
      _dictionary = new Dictionary() { Owner = this };
      _style = new Style() { Owner = this };
      _outlines = new OutlineNodeCollection() { Owner = this };
      _compatibilityOptions = new CompatibilityOptions();
      _documentInfo = new DocumentInfo();
    }
    #endregion Ctor

    #region Public methods
    /// <summary>
    /// Builds the graphics from whatever device and printer name are stored at the time of the
    /// call; either may be null.
    /// </summary>
    internal GraphicsHolder CreateMeasurementGraphics()
    {
      MeasurementDevice h;
      string hName;
      return GraphicsHolder.FromDevice(_measurementDevice, _measurementPrinterName, out h, out hName);
    }

    /// <summary>
    /// Finds the <see cref="RenderObject"/> object with specified name.
    /// </summary>
    /// <param name="name">The name of the found object, never null.</param>
    /// <returns>The found object or null of no object has been found.</returns>
    public RenderObject FindRenderObject(string name)
    {
      // The body is compared before FindChildObject is asked, so a body with the requested name
      // wins over any child with the same name; string == compares ordinally and case-sensitively.
      if (Body.Name == name)
        return Body;
      return Body.FindChildObject(name);
    }

    /// <summary>
    /// Clears all contents of the document without changing it's overal parameters.
    /// </summary>
    /// <remarks>
    /// Note that this method doesn't change the <see cref="CompatibilityOptions"/> of the document.
    /// </remarks>
    public void Clear()
    {
      // Compatibility options, measurement device and printer name are kept; only contents,
      // document info and units are reset.
      _style.Clear();
      _dictionary.Clear();
      _outlines.Clear();
      _body.Clear();
      _documentInfo = new DocumentInfo();
      // Device and printer name are not reset along with the unit, so after Clear they may no
      // longer agree with it as the MeasurementUnits remarks expect.
      _measurementUnits = c_DefMeasurementUnits;
    }
    #endregion Public methods

    #region Properties
    /// <summary>
    /// Optional name of the disregistered printer on which calculation of the body layouts will base.
    /// </summary>
    public string MeasurementPrinterName
    {
      get { return _measurementPrinterName; }
      set { _measurementPrinterName = value; }
    }
    /// <summary>
    /// Optional disregistered device on which calculation of the body layouts will base.
    /// </summary>
    public MeasurementDevice MeasurementDevice
    {
      get { return _measurementDevice; }
      set { _measurementDevice = value; }
    }
    /// <summary>
    /// Gets or sets the unit that is used for measurements in the document.
    /// </summary>
    /// <remarks>
    /// The measurement units are used for calculation of the layout of the <see cref="C1Document.Body"/>.
    /// Note that the <see cref="MeasurementDevice"/> and <see cref="MeasurementPrinterName"/>
    /// should be aligned with this property.
    /// </remarks>
    public UnitTypeEnum MeasurementUnits
    {
      get { return _measurementUnits; }
      // The setter changes no other field; keeping device and printer name in step with the unit
      // is left to the caller.
      set { _measurementUnits = value; }
    }
    /// <summary>
    /// Gets the <see cref="Style"/> object holding style information about all elements of the document.
    /// </summary>
    public Style Style
    {
      get { return _style; }
    }
    /// <summary>
    /// Gets the <see cref="DocumentBody"/> holding actual document content.
    /// </summary>
    public DocumentBody Body
    {
      get { return _body; }
    }
    /// <summary>
    /// Gets or sets the <see cref="DocumentInfo"/> object holding common document properties.
    /// </summary>
    public DocumentInfo DocumentInfo
    {
      get { return _documentInfo; }
      set { _documentInfo = value; }
    }
    /// <summary>
    /// Gets the <see cref="BELVIVAN.Document.CompatibilityOptions">CompatibilityOptions</see> object holding
    /// compatibility options which describe how this document should be treated when read by
    /// different applications.
    /// </summary>
    public CompatibilityOptions CompatibilityOptions
    {
      get { return _compatibilityOptions; }
    }
    /// <summary>
    /// Gets the <see cref="Dictionary"/> object holding objects that are referenced from elsewhere
    /// in the document.
    /// </summary>
    public Dictionary Dictionary
    {
      get { return _dictionary; }
    }
    /// <summary>
    /// Gets the <see cref="OutlineNodeCollection"/> describing outlines of the document.
    /// </summary>
    public OutlineNodeCollection Outlines
    {
      get { return _outlines; }
    }
    #endregion Properties

    #region Implementation of IDocumentObjectOwner
    /// <summary>
    /// Returning this ends the owner chain, so any object owned directly or indirectly by the
    /// document resolves to this instance.
    /// </summary>
    C1Document IDocumentObjectOwner.Document
    {
      get { return this; }
    }
    #endregion

    #region Implementation of IStyleOwner
    /// <summary>
    /// Null makes the document the top of style lookup: no ambient parent style lies above it.
    /// </summary>
    Style IStyleOwner.GetAmbientParentStyle()
    {
      return null;
    }

    /// <summary>
    /// The explicit members only forward to the public Style and Dictionary properties, so both
    /// views return the same objects.
    /// </summary>
    Style IStyleOwner.Style
    {
      get { return this.Style; }
    }

    Dictionary IStyleOwner.Dictionary
    {
      get { return this.Dictionary; }
    }
    #endregion
  }
}
