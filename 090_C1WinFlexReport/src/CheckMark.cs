/*
 * Holds the settings a CheckBoxField uses to draw its marks: a style, plus one symbol character
 * and one image for each of the checked, unchecked and indeterminate states, and a font for the
 * symbols. Setters act only when the value changes. The Style, image and Font setters also clear
 * cached data on the owning field, and every setter then calls OnPropertyChanged, which forwards
 * to that owner. Persistence goes through one static PropsTable that maps each property name to a
 * writer and a reader acting on the private fields. The design-time ShouldSerialize and Reset
 * members compare against, or restore, the c_Def constants.
 */
using System.ComponentModel;
using SmartAssembly.Attributes;
using System.Reflection;
using C1.Win.Document.Serialization;
using C1.Win.FlexReport.Serialization;

namespace C1.Win.FlexReport
{
  /// <summary>
  /// Defines what characters or images are used to display checked/unchecked/indeterminate marks.
  /// </summary>
  public class CheckMark : IC1Serializable
	{
    /// <summary>
    /// These defaults are shared by ShouldSerialize, Reset, the DefaultValue attributes and the
    /// PropsTable writers. Changing one here changes what all four treat as "unchanged".
    /// </summary>
    private const CheckMarkStyle c_DefStyle = CheckMarkStyle.CheckBox;
    private const char c_DefCheckedSymbol = '\0';
    private const char c_DefUncheckedSymbol = '\0';
    private const char c_DefIndeterminateSymbol = '\0';

    /// <summary>
    /// Set once in the constructor and never replaced, not even by AssignFrom. Setters and
    /// OnPropertyChanged call it without a null check, so a CheckMark is only usable with a
    /// non-null owner.
    /// </summary>
    private CheckBoxField _owner;

    private CheckMarkStyle _style = CheckMarkStyle.CheckBox;
    private char _checkedSymbol;
    private char _uncheckedSymbol;
    private char _indeterminateSymbol;
    private PictureHolder _checkedImage;
    private PictureHolder _uncheckedImage;
    private PictureHolder _indeterminateImage;
    /// <summary>
    /// The only member created up front. The image holders stay null until an image is assigned or
    /// read.
    /// </summary>
    private CheckMarkFontHolder _font;

    /// <summary>
    /// Only the font holder is created here. The style already starts at CheckBox from its field
    /// initializer, and the symbols start as '\0', which equals their defaults.
    /// </summary>
    internal CheckMark(CheckBoxField owner)
		{
      _owner = owner;
      _font = new CheckMarkFontHolder();
		}

    #region DesignTime serialization support
    // NOTE: following methods are used in design time to enable expandable properties serialization.

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    internal bool ShouldSerialize()
    {
      // Returns true as soon as any setting differs from its default. For example, a fresh
      // instance returns false, but after CheckedSymbol is set to any non-'\0' character it
      // returns true. An image counts only if its holder exists and itself reports something to
      // save.
      return _style != c_DefStyle
        || _checkedSymbol != c_DefCheckedSymbol
        || _uncheckedSymbol != c_DefUncheckedSymbol
        || _indeterminateSymbol != c_DefIndeterminateSymbol
        || ShouldSerializeCheckedImage()
        || ShouldSerializeUncheckedImage()
        || ShouldSerializeIndeterminateImage()
        || _font.ShouldSerialize();
    }

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    internal void Reset()
    {
      // Restores the defaults by writing the fields directly. Unlike the property setters, it
      // neither clears the owner's caches nor calls OnPropertyChanged.
      _style = c_DefStyle;
      _checkedSymbol = c_DefCheckedSymbol;
      _uncheckedSymbol = c_DefUncheckedSymbol;
      _indeterminateSymbol = c_DefIndeterminateSymbol;
      ResetCheckedImage();
      ResetUncheckedImage();
      ResetIndeterminateImage();
      _font.Reset();
    }

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private bool ShouldSerializeCheckedImage()
    {
      // A null holder means no image was ever set, so nothing is saved.
      return _checkedImage != null && _checkedImage.ShouldSerialize();
    }

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private void ResetCheckedImage()
    {
      // Dropping the holder, rather than clearing its contents, returns the image to the same
      // "never set" state that a fresh instance has.
      _checkedImage = null;
    }

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private bool ShouldSerializeUncheckedImage()
    {
      return _uncheckedImage != null && _uncheckedImage.ShouldSerialize();
    }

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private void ResetUncheckedImage()
    {
      _uncheckedImage = null;
    }

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private bool ShouldSerializeIndeterminateImage()
    {
      return _indeterminateImage != null && _indeterminateImage.ShouldSerialize();
    }

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private void ResetIndeterminateImage()
    {
      _indeterminateImage = null;
    }

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private bool ShouldSerializeFont()
    {
      return _font.ShouldSerialize();
    }

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private void ResetFont()
    {
      _font.Reset();
    }
    #endregion


		#region IC1Serializable
		
		// returns PropsTable for the encapsulated type
		internal IC1PropsTable GetPropsTable()
		{
			// Every CheckMark shares the same static table. The table holds only the per-property
			// lambdas, which receive the target instance on each call, so it carries no
			// per-instance state.
			return s_PropsTable;
		}

    /// <summary>
    /// Serialization is delegated entirely to the table. Each registered writer decides whether its
    /// property is written.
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
    /// Intentionally empty. Property reading is handled by the reader lambdas registered in
    /// PropsTable.
    /// </summary>
    void IC1Serializable.ReadProp(C1ReaderBase reader)
    {
    }
    #endregion


    #region Properties

    /// <summary>
    /// Determines the style of the check mark.
    /// </summary>
    [DefaultValue(CheckMarkStyle.CheckBox)]
    [C1Category("Appearance")]
    [C1Description("CheckMark.Style", "Determines the style of the check mark.")]
    public CheckMarkStyle Style
    {
      get 
      {
        return _style;
      }
      set 
      {
        // The caches are cleared only on a real change, so assigning the current style again
        // triggers no reset and no notification.
        if (_style != value)
        {
          _style = value;
          // A new style can change what all three marks look like, so all three cached images on
          // the owner are dropped, not just one.
          _owner.ResetCheckedImage();
          _owner.ResetUncheckedImage();
          _owner.ResetIndeterminateImage();
      OnPropertyChanged("Style");
        }
      }
    }

    /// <summary>
    /// The checked symbol (used if Style is CustomSymbol). 
    /// </summary>
    [DefaultValue(c_DefCheckedSymbol)]
    [C1Category("Symbols")]
    [C1Description("CheckMark.CheckedSymbol", "The checked symbol (used if Style is CustomSymbol).")]
    public char CheckedSymbol
    {
      get
      {
        return _checkedSymbol;
      }
      set
      {
        // The symbol setters only notify the owner. Unlike the Style and image setters, they clear
        // none of the owner's caches.
        if (_checkedSymbol != value)
        {
      _checkedSymbol = value;
      OnPropertyChanged("CheckedSymbol");
    }
      }
    }

    /// <summary>
    /// The unchecked symbol (used if Style is CustomSymbol). 
    /// </summary>
    [DefaultValue(c_DefUncheckedSymbol)]
    [C1Category("Symbols")]
    [C1Description("CheckMark.UncheckedSymbol", "The unchecked symbol (used if Style is CustomSymbol).")]
    public char UncheckedSymbol
    {
      get
      {
        return _uncheckedSymbol;
      }
      set
      {
        if (_uncheckedSymbol != value)
        {
      _uncheckedSymbol = value;
      OnPropertyChanged("UncheckedSymbol");
    }
      }
    }

    /// <summary>
    /// The indeterminate symbol (used if Style is CustomSymbol). 
    /// </summary>
    [DefaultValue(c_DefIndeterminateSymbol)]
    [C1Category("Symbols")]
    [C1Description("CheckMark.IndeterminateSymbol", "The indeterminate symbol (used if Style is CustomSymbol).")]
    public char IndeterminateSymbol
    {
      get
      {
        return _indeterminateSymbol;
      }
      set
      {
        if (_indeterminateSymbol != value)
        {
      _indeterminateSymbol = value;
      OnPropertyChanged("IndeterminateSymbol");
    }
      }
    }

    /// <summary>
    /// The checked image (used if Style is CustomImage).
    /// </summary>
    [C1Category("Image")]
    [C1Description("CheckMark.CheckedImage", "The checked image (used if Style is CustomImage).")]
    public object CheckedImage
    {
      get
      {
        // Returns the PictureHolder that wraps the value, not the object that was assigned, so
        // getting the value back after setting it yields a holder.
        return _checkedImage;
      }
      set
      {
        // IsSameAs compares the current holder with the incoming value. When they match, the
        // holder, the owner's cache and the notification are all left untouched.
        if (!PictureHolder.IsSameAs(_checkedImage, value))
        {
          // The new value is wrapped using a base path taken from the owner's parent report. The
          // owner's ParentReport must therefore be reachable when an image is assigned.
          _checkedImage = PictureHolder.FromObject(value, C1FlexReport.GetActualBasePath(_owner.ParentReport));
          _owner.ResetCheckedImage();
          OnPropertyChanged("CheckedImage");
        }
      }
    }

    /// <summary>
    /// The unchecked image (used if Style is CustomImage).
    /// </summary>
    [C1Category("Image")]
    [C1Description("CheckMark.UncheckedImage", "The unchecked image (used if Style is CustomImage).")]
    public object UncheckedImage
    {
      get
      {
        return _uncheckedImage;
      }
      set
      {
        if (!PictureHolder.IsSameAs(_uncheckedImage, value))
        {
          _uncheckedImage = PictureHolder.FromObject(value, C1FlexReport.GetActualBasePath(_owner.ParentReport));
          _owner.ResetUncheckedImage();
          OnPropertyChanged("UncheckedImage");
        }
      }
    }

    /// <summary>
    /// The indeterminate image (used if Style is CustomImage).
    /// </summary>
    [C1Category("Image")]
    [C1Description("CheckMark.IndeterminateImage", "The indeterminate image (used if Style is CustomImage).")]
    public object IndeterminateImage
    {
      get
      {
        return _indeterminateImage;
      }
      set
      {
        if (!PictureHolder.IsSameAs(_indeterminateImage, value))
        {
          _indeterminateImage = PictureHolder.FromObject(value, C1FlexReport.GetActualBasePath(_owner.ParentReport));
          _owner.ResetIndeterminateImage();
          OnPropertyChanged("IndeterminateImage");
        }
      }
    }

    /// <summary>
    /// The font used to draw the check mark symbol.
    /// </summary>
    [C1Category("Symbols")]
    [C1Description("CheckMark.Font", "The font used to draw the check mark symbol.")]
    public FontHolder Font
    {
      get
      {
        return _font;
      }
      set
      {
        // The existing holder instance is kept and the settings of value are copied into it. The
        // owner's style cache is reset and listeners are notified only when AssignFrom returns
        // true.
        if (_font.AssignFrom(value))
        {
          _owner.ResetCheckMarkStyleCache();
      OnPropertyChanged("Font");
        }
      }
    }
    
    #endregion
    #region overrides

    public override string ToString()
    {
      // Produces the runtime type name in parentheses. For this class that is "(CheckMark)"; for a
      // derived class it is that class's name.
      return "(" + GetType().Name + ")";
    }

    #endregion


    public void AssignFrom(CheckMark source)
    {
      // Copies every setting straight into the fields. The owner is neither notified nor told to
      // clear its caches, and source must not be null because its fields are read directly.
      _style = source._style;
      _checkedSymbol = source._checkedSymbol;
      _uncheckedSymbol = source._uncheckedSymbol;
      _indeterminateSymbol = source._indeterminateSymbol;
      PictureHolder.Assign(ref _checkedImage, source._checkedImage);
      PictureHolder.Assign(ref _uncheckedImage, source._uncheckedImage);
      PictureHolder.Assign(ref _indeterminateImage, source._indeterminateImage);
      _font.AssignFrom(source._font);
    }

    internal void AfterRender() 
    {
      // Only image holders that exist are forwarded. When an image was never set, its holder is
      // null and is skipped.
      if (_checkedImage != null)
      {
        _checkedImage.AfterRender();
      }
      if (_uncheckedImage != null)
      {
        _uncheckedImage.AfterRender();
      }
      if (_indeterminateImage != null)
      {
        _indeterminateImage.AfterRender();
      }
    }

    internal void ResetValue() 
    {
      // Like AfterRender, this skips any missing holder and passes the call to each image that is
      // present.
      if (_checkedImage != null)
      {
        _checkedImage.ResetValue();
      }
      if (_uncheckedImage != null)
      {
        _uncheckedImage.ResetValue();
      }
      if (_indeterminateImage != null)
      {
        _indeterminateImage.ResetValue();
      }
    }

    protected virtual void OnPropertyChanged(string propertyName)
    {
      // The property name is ignored. Every change produces the same parameterless notification on
      // the owner, but a derived class can override this method to use the name.
      _owner.OnPropertyChanged();
    }


    /// <summary>
    /// Initialized once for the type. Its constructor uses only constants, so it does not depend on
    /// any instance.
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
        // Each writer passes the matching c_Def value along with the current one, while each
        // reader assigns the field directly, bypassing the property setters and their
        // notifications.
        RegisterProp(c_Style, 
          (C1WriterBase w, CheckMark o) => { w.WriteEnum(c_Style, o._style, c_DefStyle); },
          (C1ReaderBase r, CheckMark o) => { o._style = r.ReadEnum<CheckMarkStyle>(); });

        RegisterProp(c_CheckedSymbol,
          (C1WriterBase w, CheckMark o) => { w.WriteChar(c_CheckedSymbol, o._checkedSymbol, c_DefCheckedSymbol); },
          (C1ReaderBase r, CheckMark o) => { o._checkedSymbol = r.ReadChar(); });

        RegisterProp(c_UncheckedSymbol,
          (C1WriterBase w, CheckMark o) => { w.WriteChar(c_UncheckedSymbol, o._uncheckedSymbol, c_DefUncheckedSymbol); },
          (C1ReaderBase r, CheckMark o) => { o._uncheckedSymbol = r.ReadChar(); });

        RegisterProp(c_IndeterminateSymbol, 
          (C1WriterBase w, CheckMark o) => { w.WriteChar(c_IndeterminateSymbol, o._indeterminateSymbol, c_DefIndeterminateSymbol); },
          (C1ReaderBase r, CheckMark o) => { o._indeterminateSymbol = r.ReadChar(); });

        RegisterProp(c_CheckedImage, 
          (C1WriterBase w, CheckMark o) => 
          {
            // An image is written only when its holder exists, so a missing image simply has no
            // entry in the output.
            if (o._checkedImage != null) 
            { 
              w.WriteObject(c_CheckedImage, o._checkedImage); 
            } 
          },
          (C1ReaderBase r, CheckMark o) => 
          { 
            // A new holder is created before reading, replacing any existing one. Reading an image
            // therefore never reuses a previous holder.
            o._checkedImage = new PictureHolder();
            r.ReadObject(o._checkedImage); 
          });

        RegisterProp(c_UncheckedImage, 
          (C1WriterBase w, CheckMark o) => 
          {
            if (o._uncheckedImage != null) 
            { 
              w.WriteObject(c_UncheckedImage, o._uncheckedImage); 
            } 
          },
          (C1ReaderBase r, CheckMark o) => 
          { 
            o._uncheckedImage = new PictureHolder();
            r.ReadObject(o._uncheckedImage); 
          });

        RegisterProp(c_IndeterminateImage, 
          (C1WriterBase w, CheckMark o) => 
          {
            if (o._indeterminateImage != null) 
            { 
              w.WriteObject(c_IndeterminateImage, o._indeterminateImage); 
            } 
          },
          (C1ReaderBase r, CheckMark o) => 
          { 
            o._indeterminateImage = new PictureHolder();
            r.ReadObject(o._indeterminateImage); 
          });
        
			  RegisterProp(c_Font, 
          (C1WriterBase w, CheckMark o) => 
          {
				    // The font entry is written only when the font differs from its default.
				    // Otherwise it is left out of the output entirely.
				    if (o.ShouldSerializeFont())
                {
				    C1WriterReaderExt.WriteFont(w, c_Font, o._font);
                }
          },
          (C1ReaderBase r, CheckMark o) => 
          { 
				    // The font is read into the existing holder rather than replacing it, matching
				    // how the Font setter copies into that same instance.
				    C1WriterReaderExt.ReadFont(r, o._font);
          });
			}
		}

    #region derived classes
    
    // provides the default font for check mark symbols
    private class CheckMarkFontHolder : FontHolder
    {
      private const string c_DefFontName = "WingDings";
      private const float c_DefFontSize = 9f;

      /// <summary>
      /// A single static font instance is created once for the type and returned to every holder of
      /// this class.
      /// </summary>
      private static readonly System.Drawing.Font DefFont = new System.Drawing.Font(c_DefFontName, c_DefFontSize);

      /// <summary>
      /// Passes null to the base constructor, so this holder relies on GetDefaultFont to supply its
      /// font.
      /// </summary>
      public CheckMarkFontHolder() : base(null)
      {
      }

      /// <summary>
      /// Supplies the 9-point symbol font in place of the base class default, so check-mark symbols
      /// have their own default font.
      /// </summary>
      internal override System.Drawing.Font GetDefaultFont() 
      { 
        return DefFont; 
      }
    }
    
    #endregion
	}
}
