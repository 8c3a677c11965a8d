/*
 * Holds the settings that decide how a checkbox field draws its mark: a style, one symbol
 * character and one optional image for each of the checked, unchecked and indeterminate states,
 * and a font for the symbols. Persistence goes through a single static props table that pairs each
 * property name with a writer and a reader delegate; ShouldSerialize and Reset compare against or
 * restore the c_Def constants. Public setters ignore assignments that change nothing. Otherwise
 * they tell the owning CheckBoxField to drop the matching cached images or style cache, then
 * notify it of the change. AfterRender and ResetValue are passed on only to images that are
 * present.
 */
#nullable disable
namespace BELVIVAN.Report
{
  using System;
  using System.ComponentModel;
  using BELVIVAN.Document.Serialization;
  using BELVIVAN.Document.Util;
  using BELVIVAN.Report.Serialization;


  /// <summary>
  /// Defines how checkboxes are rendered.
  /// </summary>
  public class CheckMark : IC1Serializable
  {
    /// <summary>
    /// Font holder whose fallback is a fixed 9-point WingDings font; the base is constructed with
    /// null.
    /// </summary>
    private class CheckMarkFontHolder : FontHolder
    {
      private const string c_DefFontName = "WingDings";
      private const float c_DefFontSize = 9F;

      /// <summary>
      /// One static font shared by every holder, returned by GetDefaultFont.
      /// </summary>
      private static readonly BELVIVAN.Document.Util.Font DefFont = new BELVIVAN.Document.Util.Font(c_DefFontName, c_DefFontSize);

      public CheckMarkFontHolder() : base(null) { }

      internal override BELVIVAN.Document.Util.Font GetDefaultFont()
      {
        return DefFont;
      }
    }


    /// <summary>
    /// These defaults serve as field initializers, as the values ShouldSerialize compares against,
    /// and as the values Reset restores.
    /// </summary>
    private const CheckMarkStyle c_DefStyle = CheckMarkStyle.CheckBox;
    private const char c_DefCheckedSymbol = '\0';
    private const char c_DefUncheckedSymbol = '\0';
    private const char c_DefIndeterminateSymbol = '\0';

    /// <summary>
    /// A single table serves all instances, because its delegates take the CheckMark as a parameter
    /// and hold no per-object state.
    /// </summary>
    private static readonly PropsTable s_PropsTable = new PropsTable();

    internal class PropsTable : C1PropsTable<CheckMark>
    {
      private const string c_Style = "Style";
      private const string c_CheckedSymbol = "CheckedSymbol";
      private const string c_UncheckedSymbol = "UncheckedSymbol";
      private const string c_IndeterminateSymbol = "IndeterminateSymbol";
      private const string c_CheckedImage = "CheckedImage";
      private const string c_UncheckedImage = "UncheckedImage";
      private const string c_IndeterminateImage = "IndeterminateImage";
      private const string c_Font = "Font";

      public PropsTable()
      {
        // Each writer is given the current value together with its default; each reader assigns
        // straight to the backing field, so loading skips the setters and sends no owner
        // notifications.
        RegisterProp(c_Style, 
          delegate(C1WriterBase w, CheckMark o) { w.WriteEnum(c_Style, o._style, CheckMarkStyle.CheckBox); },
          delegate(C1ReaderBase r, CheckMark o) { o._style = r.ReadEnum<CheckMarkStyle>(); });
        RegisterProp(c_CheckedSymbol,
          delegate(C1WriterBase w, CheckMark o) { w.WriteChar(c_CheckedSymbol, o._checkedSymbol, c_DefCheckedSymbol); },
          delegate(C1ReaderBase r, CheckMark o) { o._checkedSymbol = r.ReadChar(); });
        RegisterProp(c_UncheckedSymbol,
          delegate(C1WriterBase w, CheckMark o) { w.WriteChar(c_UncheckedSymbol, o._uncheckedSymbol, c_DefUncheckedSymbol); },
          delegate(C1ReaderBase r, CheckMark o) { o._uncheckedSymbol = r.ReadChar(); });
        RegisterProp(c_IndeterminateSymbol,
          delegate(C1WriterBase w, CheckMark o) { w.WriteChar(c_IndeterminateSymbol, o._indeterminateSymbol, c_DefIndeterminateSymbol); },
          delegate(C1ReaderBase r, CheckMark o) { o._indeterminateSymbol = r.ReadChar(); });
        // An image is written only when its holder exists. The reader always creates a new
        // PictureHolder before reading, so a loaded image replaces any existing one.
        RegisterProp(c_CheckedImage,
          delegate(C1WriterBase w, CheckMark o) { if (o._checkedImage != null) w.WriteObject(c_CheckedImage, o._checkedImage, false, false); },
          delegate(C1ReaderBase r, CheckMark o) { o._checkedImage = new PictureHolder(); r.ReadObject(o._checkedImage, null); });
        RegisterProp(c_UncheckedImage,
          delegate(C1WriterBase w, CheckMark o) { if (o._uncheckedImage != null) w.WriteObject(c_UncheckedImage, o._uncheckedImage, false, false); },
          delegate(C1ReaderBase r, CheckMark o) { o._uncheckedImage = new PictureHolder(); r.ReadObject(o._uncheckedImage, null); });
        RegisterProp(c_IndeterminateImage,
          delegate(C1WriterBase w, CheckMark o) { if (o._indeterminateImage != null) w.WriteObject(c_IndeterminateImage, o._indeterminateImage, false, false); },
          delegate(C1ReaderBase r, CheckMark o) { o._indeterminateImage = new PictureHolder(); r.ReadObject(o._indeterminateImage, null); });
        // The font is written only when ShouldSerializeFont is true. Reading fills the existing
        // _font in place, so the holder object returned by Font stays the same.
        RegisterProp(c_Font,
          delegate(C1WriterBase w, CheckMark o) { if (o.ShouldSerializeFont()) w.WriteFont(c_Font, o._font); },
          delegate(C1ReaderBase r, CheckMark o) { r.ReadFont(o._font); });
      }
    }
    
    /// <summary>
    /// Setters and OnPropertyChanged dereference the owner, so it must not be null for them to
    /// work.
    /// </summary>
    private CheckBoxField _owner;
    private CheckMarkStyle _style = c_DefStyle;
    private char _checkedSymbol = c_DefCheckedSymbol;
    private char _uncheckedSymbol = c_DefUncheckedSymbol;
    private char _indeterminateSymbol = c_DefIndeterminateSymbol;

    /// <summary>
    /// A null holder means no image for that state; Reset and the ResetXxxImage methods set it back
    /// to null.
    /// </summary>
    private PictureHolder _checkedImage;
    private PictureHolder _uncheckedImage;
    private PictureHolder _indeterminateImage;

    private CheckMarkFontHolder _font;

    /// <summary>
    /// Each instance gets its own font holder, which the Font setter later copies into rather than
    /// replaces.
    /// </summary>
    internal CheckMark(CheckBoxField owner)
    {
      _owner = owner;
      _font = new CheckMarkFontHolder();
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal bool ShouldSerialize()
    {
      // True when any part differs from its default. For example, setting only CheckedSymbol to
      // 'x' makes it true, while all defaults with null images make it false.
      return _style != c_DefStyle ||
        _checkedSymbol != c_DefCheckedSymbol ||
        _uncheckedSymbol != c_DefUncheckedSymbol ||
        _indeterminateSymbol != c_DefIndeterminateSymbol ||
        ShouldSerializeCheckedImage() ||
        ShouldSerializeUncheckedImage() ||
        ShouldSerializeIndeterminateImage() ||
        _font.ShouldSerialize();
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal void Reset()
    {
      // Restores the defaults directly, so the owner is not notified and its caches are not reset.
      _style = c_DefStyle;
      _checkedSymbol = c_DefCheckedSymbol;
      _uncheckedSymbol = c_DefUncheckedSymbol;
      _indeterminateSymbol = c_DefIndeterminateSymbol;
      ResetCheckedImage();
      ResetUncheckedImage();
      ResetIndeterminateImage();
      _font.Reset();
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    private bool ShouldSerializeCheckedImage()
    {
      // A null image counts as nothing to save.
      return _checkedImage != null && _checkedImage.ShouldSerialize();
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    private void ResetCheckedImage()
    {
      _checkedImage = null;
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    private bool ShouldSerializeUncheckedImage()
    {
      return _uncheckedImage != null && _uncheckedImage.ShouldSerialize();
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    private void ResetUncheckedImage()
    {
      _uncheckedImage = null;
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    private bool ShouldSerializeIndeterminateImage()
    {
      return _indeterminateImage != null && _indeterminateImage.ShouldSerialize();
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    private void ResetIndeterminateImage()
    {
      _indeterminateImage = null;
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    private bool ShouldSerializeFont()
    {
      return _font.ShouldSerialize();
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    private void ResetFont()
    {
      _font.Reset();
    }



    internal IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }

    /// <summary>
    /// Both directions go through the shared props table, so adding a persisted property only
    /// requires a new RegisterProp entry.
    /// </summary>
    void IC1Serializable.Serialize(C1WriterBase writer)
    {
      GetPropsTable().Serialize(writer, this);
    }

    void IC1Serializable.Deserialize(C1ReaderBase reader)
    {
      GetPropsTable().Deserialize(reader, this);
    }

    /// <summary>
    /// Empty, since every property is handled by the props table.
    /// </summary>
    void IC1Serializable.ReadProp(C1ReaderBase reader)
    {
    }



    /// <summary>
    /// Gets or sets the style of the checkmark to be rendered.
    /// </summary>
    [DefaultValue(CheckMarkStyle.CheckBox)]
    public CheckMarkStyle Style
    {
      get { return _style; }
      set
      {
        // The equality check means assigning the current style raises nothing.
        if (_style == value) return;
        _style = value;
        // A new style invalidates the owner's cached images for all three states.
        _owner.ResetCheckedImage();
        _owner.ResetUncheckedImage();
        _owner.ResetIndeterminateImage();
        OnPropertyChanged("Style");
      }
    }

    /// <summary>
    /// Gets or sets the symbol to be rendered if the checkmark is checked.
    /// </summary>
    [DefaultValue(c_DefCheckedSymbol)]
    public char CheckedSymbol
    {
      get { return _checkedSymbol; }
      set
      {
        // Only a real change is stored and reported.
        if (_checkedSymbol == value) return;
        _checkedSymbol = value;
        OnPropertyChanged("CheckedSymbol");
      }
    }

    /// <summary>
    /// Gets or sets the symbol to be rendered if the checkmark is unchecked.
    /// </summary>
    [DefaultValue(c_DefUncheckedSymbol)]
    public char UncheckedSymbol
    {
      get { return _uncheckedSymbol; }
      set
      {
        if (_uncheckedSymbol == value) return;
        _uncheckedSymbol = value;
        OnPropertyChanged("UncheckedSymbol");
      }
    }

    /// <summary>
    /// Gets or sets the symbol to be rendered if the checkmark is indeterminate.
    /// </summary>
    [DefaultValue(c_DefIndeterminateSymbol)]
    public char IndeterminateSymbol
    {
      get { return _indeterminateSymbol; }
      set
      {
        if (_indeterminateSymbol == value) return;
        _indeterminateSymbol = value;
        OnPropertyChanged("IndeterminateSymbol");
      }
    }

    /// <summary>
    /// Gets or sets the image to be rendered if the checkmark is checked.
    /// </summary>
    public object CheckedImage
    {
      get { return _checkedImage; }
      set
      {
        // IsSameAs lets an assignment that changes nothing return early. Otherwise the value is
        // turned into a holder through FromObject, using the base path of the owner's parent
        // report, and only the owner's checked-image cache is reset.
        if (PictureHolder.IsSameAs(_checkedImage, value)) return;
        _checkedImage = PictureHolder.FromObject(value, FlexReport.GetActualBasePath(_owner.ParentReport));
        _owner.ResetCheckedImage();
        OnPropertyChanged("CheckedImage");
      }
    }

    /// <summary>
    /// Gets or sets the image to be rendered if the checkmark is unchecked.
    /// </summary>
    public object UncheckedImage
    {
      get { return _uncheckedImage; }
      set
      {
        // Same pattern as CheckedImage, but it resets only the owner's unchecked-image cache.
        if (PictureHolder.IsSameAs(_uncheckedImage, value)) return;
        _uncheckedImage = PictureHolder.FromObject(value, FlexReport.GetActualBasePath(_owner.ParentReport));
        _owner.ResetUncheckedImage();
        OnPropertyChanged("UncheckedImage");
      }
    }

    /// <summary>
    /// Gets or sets the image to be rendered if the checkmark is indeterminate.
    /// </summary>
    public object IndeterminateImage
    {
      get { return _indeterminateImage; }
      set
      {
        // Same pattern again, and it resets only the owner's indeterminate-image cache.
        if (PictureHolder.IsSameAs(_indeterminateImage, value)) return;
        _indeterminateImage = PictureHolder.FromObject(value, FlexReport.GetActualBasePath(_owner.ParentReport));
        _owner.ResetIndeterminateImage();
        OnPropertyChanged("IndeterminateImage");
      }
    }

    /// <summary>
    /// Gets or sets the font of the symbol to be rendered.
    /// </summary>
    public FontHolder Font
    {
      get { return _font; }
      set
      {
        // AssignFrom copies into the existing holder and returns false when nothing changed, in
        // which case no cache reset or notification follows.
        if (!_font.AssignFrom(value)) return;
        // A font change clears the owner's check-mark style cache instead of its image caches.
        _owner.ResetCheckMarkStyleCache();
        OnPropertyChanged("Font");
      }
    }



    public override string ToString()
    {
      // Produces the runtime type name in parentheses, for example "(CheckMark)", or a subclass's
      // name.
      return String.Concat("(", this.GetType().Name, ")");
    }

    public void AssignFrom(CheckMark source)
    {
      // Copies every setting from source, which must not be null. It writes fields directly, so
      // the owner's caches are not reset and no change is reported.
      _style = source._style;
      _checkedSymbol = source._checkedSymbol;
      _uncheckedSymbol = source._uncheckedSymbol;
      _indeterminateSymbol = source._indeterminateSymbol;

      // Each image holder is assigned by reference, so Assign may create, replace or clear the
      // local holder to match the source.
      PictureHolder.Assign(ref _checkedImage, source._checkedImage);
      PictureHolder.Assign(ref _uncheckedImage, source._uncheckedImage);
      PictureHolder.Assign(ref _indeterminateImage, source._indeterminateImage);

      // The font is copied into this object's own holder, which keeps its identity.
      _font.AssignFrom(source._font);
    }



    internal void AfterRender()
    {
      // Each step checks for null, because an image that was never set stays null.
      if (_checkedImage != null) _checkedImage.AfterRender();
      if (_uncheckedImage != null) _uncheckedImage.AfterRender();
      if (_indeterminateImage != null) _indeterminateImage.AfterRender();
    }

    internal void ResetValue()
    {
      // Forwarded only to images that are present, like AfterRender.
      if (_checkedImage != null) _checkedImage.ResetValue();
      if (_uncheckedImage != null) _uncheckedImage.ResetValue();
      if (_indeterminateImage != null) _indeterminateImage.ResetValue();
    }



    /// <summary>
    /// The property name is not passed on; the owner receives a single notification with no
    /// arguments.
    /// </summary>
    protected virtual void OnPropertyChanged(string propertyName)
    {
      _owner.OnPropertyChanged();
    }
  }
}
