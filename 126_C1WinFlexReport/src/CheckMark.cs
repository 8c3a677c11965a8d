/*
 * Holds the check-mark appearance settings of a CheckBoxField: a style, three symbol characters,
 * three optional pictures and a font, one per checked, unchecked and indeterminate state. The
 * public setters ignore unchanged values. On a real change they clear the matching caches on the
 * owning field and then forward a change notice to it through OnPropertyChanged. A single static
 * property table maps each setting to a named writer and reader, and the IC1Serializable members
 * route serialization through it. ShouldSerialize and Reset use the same default constants, so
 * both must be kept in step when a setting is added.
 */
using System.ComponentModel;
using C1.Win.C1Document.Serialization;
using C1.Win.FlexReport.Serialization;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// <b>IC1Serializable</b>: The class describes the check mark for <see cref="CheckBoxField" />.
	/// </summary>
	/// <include file='CHMDocs/CheckMark.xml' path='CheckMark/Class/*' />
	public class CheckMark : IC1Serializable
	{
		/// <summary>
		/// Shared by every instance; the table holds only delegates that take the target object as
		/// an argument, so no per-instance state lives in it.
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
				// Each registration pairs a writer and a reader under one name. Style and symbols
				// pass a default value to the writer. Images are written only when non-null, and
				// on read a fresh PictureHolder is created before its content is filled in, so a
				// stored image replaces any existing one.
				RegisterProp(c_Style, (w, o) => w.WriteEnum(c_Style, o._style, CheckMarkStyle.CheckBox),
						(r, o) => o._style = r.ReadEnum<CheckMarkStyle>());
				RegisterProp(c_CheckedSymbol, (w, o) => w.WriteChar(c_CheckedSymbol, o._checkedSymbol, c_DefCheckedSymbol),
						(r, o) => o._checkedSymbol = r.ReadChar());
				RegisterProp(c_UncheckedSymbol, (w, o) => w.WriteChar(c_UncheckedSymbol, o._uncheckedSymbol, c_DefCheckedSymbol),
						(r, o) => o._uncheckedSymbol = r.ReadChar());
				RegisterProp(c_IndeterminateSymbol, (w, o) => w.WriteChar(c_IndeterminateSymbol, o._indeterminateSymbol, c_DefIndeterminateSymbol),
						(r, o) => o._indeterminateSymbol = r.ReadChar());
				RegisterProp(c_CheckedImage, (w, o) => { if (o._checkedImage != null) w.WriteObject(c_CheckedImage, o._checkedImage, false, false); },
						(r, o) => { o._checkedImage = new PictureHolder(); r.ReadObject(o._checkedImage, null); });
				RegisterProp(c_UncheckedImage, (w, o) => { if (o._uncheckedImage != null) w.WriteObject(c_UncheckedImage, o._uncheckedImage, false, false); },
						(r, o) => { o._uncheckedImage = new PictureHolder(); r.ReadObject(o._uncheckedImage, null); });
				RegisterProp(c_IndeterminateImage, (w, o) => { if (o._indeterminateImage != null) w.WriteObject(c_IndeterminateImage, o._indeterminateImage, false, false); },
						(r, o) => { o._indeterminateImage = new PictureHolder(); r.ReadObject(o._indeterminateImage, null); });
				// The font is written only when it differs from its default. It is read into the
				// existing holder rather than replaced, because the holder is created once in the
				// constructor and the Font getter hands out that same instance.
				RegisterProp(c_Font, (w, o) => { if (o.ShouldSerializeFont()) w.WriteFont(c_Font, o._font); }, (r, o) => r.ReadFont(o._font));
			}
		}

		/// <summary>
		/// Defaults used by ShouldSerialize, Reset and the DefaultValue attributes; changing one
		/// changes what counts as a non-default setting.
		/// </summary>
		private const CheckMarkStyle c_DefStyle = CheckMarkStyle.CheckBox;
		private const char c_DefCheckedSymbol = '\0';
		private const char c_DefUncheckedSymbol = '\0';
		private const char c_DefIndeterminateSymbol = '\0';

		/// <summary>
		/// Field whose caches are cleared and whose change notice is raised on every effective
		/// setting change; setters dereference it without a check, so it must be non-null.
		/// </summary>
		private CheckBoxField _owner;
		private CheckMarkStyle _style = CheckMarkStyle.CheckBox;
		private char _checkedSymbol;
		private char _uncheckedSymbol;
		private char _indeterminateSymbol;
		/// <summary>
		/// Images stay null until assigned or read; null means no custom image and counts as the
		/// default.
		/// </summary>
		private PictureHolder _checkedImage;
		private PictureHolder _uncheckedImage;
		private PictureHolder _indeterminateImage;
		private CheckMarkFontHolder _font;

		internal CheckMark(CheckBoxField owner)
		{
			_owner = owner;
			// The font holder is never replaced afterwards, so Font, ShouldSerializeFont and the
			// reader all work on this one instance.
			_font = new CheckMarkFontHolder();
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerialize()
		{
			// True when any setting differs from its default; an image counts only if it is
			// non-null and itself reports something to serialize.
			return _style != CheckMarkStyle.CheckBox || _checkedSymbol != c_DefCheckedSymbol ||
				_uncheckedSymbol != c_DefUncheckedSymbol || _indeterminateSymbol != c_DefIndeterminateSymbol ||
				ShouldSerializeCheckedImage() || ShouldSerializeUncheckedImage() || ShouldSerializeIndeterminateImage() ||
				_font.ShouldSerialize();
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void Reset()
		{
			_style = CheckMarkStyle.CheckBox;
			_checkedSymbol = c_DefCheckedSymbol;
			_uncheckedSymbol = c_DefUncheckedSymbol;
			_indeterminateSymbol = c_DefIndeterminateSymbol;
			// Images are reset to null rather than emptied, which matches the null test in the
			// ShouldSerialize helpers.
			ResetCheckedImage();
			ResetUncheckedImage();
			ResetIndeterminateImage();
			_font.Reset();
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeCheckedImage()
		{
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

		#region IC1Serializable Members
		/// <include file='CHMDocs/CheckMark.xml' path='Props/GetPropsTable/*' />
		internal IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		/// <include file='CHMDocs/CheckMark.xml' path='CheckMark/Serialize/*' />
		void IC1Serializable.Serialize(C1.Win.C1Document.Serialization.C1WriterBase writer)
		{
			// Both directions go through the shared table, so a property registered there is
			// covered by Serialize and Deserialize alike.
			GetPropsTable().Serialize(writer, this);
		}

		/// <include file='CHMDocs/CheckMark.xml' path='CheckMark/Deserialize/*' />
		void IC1Serializable.Deserialize(C1.Win.C1Document.Serialization.C1ReaderBase reader)
		{
			GetPropsTable().Deserialize(reader, this);
		}

		/// <include file='CHMDocs/CheckMark.xml' path='Members[@name="ReadProp"]/*' />
		void IC1Serializable.ReadProp(C1ReaderBase reader)
		{
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Determines the style of the check mark.
		/// </summary>
		/// <include file='CHMDocs/CheckMark.xml' path='CheckMark/Style/*' />
		[C1Category("Appearance")]
		[C1Description("CheckMark.Style", "Determines the style of the check mark.")]
		[DefaultValue(c_DefStyle)]
		public CheckMarkStyle Style
		{
			get { return _style; }
			set
			{
				// An equal value returns early and raises nothing. Otherwise all three of the
				// owner's cached images are cleared, since every state may now be drawn
				// differently.
				if (_style == value)
					return;
				_style = value;
				_owner.ResetCheckedImage();
				_owner.ResetUncheckedImage();
				_owner.ResetIndeterminateImage();
				OnPropertyChanged("Style");
			}
		}

		/// <summary>
		/// The checked symbol (used if Style is CustomSymbol).
		/// </summary>
		/// <include file='CHMDocs/CheckMark.xml' path='CheckMark/CheckedSymbol/*' />
		[C1Category("Symbols")]
		[C1Description("CheckMark.CheckedSymbol", "The checked symbol (used if Style is CustomSymbol).")]
		[DefaultValue(c_DefCheckedSymbol)]
		public char CheckedSymbol
		{
			get { return _checkedSymbol; }
			set
			{
				if (_checkedSymbol == value)
					return;
				_checkedSymbol = value;
				OnPropertyChanged("CheckedSymbol");
			}
		}

		/// <summary>
		/// The unchecked symbol (used if Style is CustomSymbol).
		/// </summary>
		[C1Category("Symbols")]
		[C1Description("CheckMark.UncheckedSymbol", "The unchecked symbol (used if Style is CustomSymbol).")]
		[DefaultValue(c_DefUncheckedSymbol)]
		public char UncheckedSymbol
		{
			get { return _uncheckedSymbol; }
			set
			{
				if (_uncheckedSymbol == value)
					return;
				_uncheckedSymbol = value;
				OnPropertyChanged("UncheckedSymbol");
			}
		}

		/// <summary>
		/// The indeterminate symbol (used if Style is CustomSymbol).
		/// </summary>
		[C1Category("Symbols")]
		[C1Description("CheckMark.IndeterminateSymbol", "The indeterminate symbol (used if Style is CustomSymbol).")]
		[DefaultValue(c_DefIndeterminateSymbol)]
		public char IndeterminateSymbol
		{
			get { return _indeterminateSymbol; }
			set
			{
				if (_indeterminateSymbol == value)
					return;
				_indeterminateSymbol = value;
				OnPropertyChanged("IndeterminateSymbol");
			}
		}

		/// <summary>
		/// The checked image (used if Style is CustomImage).
		/// </summary>
		[C1Category("Image")]
		[C1Description("CheckMark.CheckedImage", "The checked image (used if Style is CustomImage).")]
		public object CheckedImage
		{
			get { return _checkedImage; }
			set
			{
				// Setting an equivalent image does nothing. Otherwise the value is wrapped by
				// PictureHolder.FromObject using the base path resolved from the owner's parent
				// report, and only the owner's checked-image cache is cleared.
				if (PictureHolder.IsSameAs(_checkedImage, value))
					return;
				_checkedImage = PictureHolder.FromObject(value, C1FlexReport.GetActualBasePath(_owner.ParentReport));
				_owner.ResetCheckedImage();
				OnPropertyChanged("CheckedImage");
			}
		}

		/// <summary>
		/// The unchecked image (used if Style is CustomImage).
		/// </summary>
		[C1Category("Image")]
		[C1Description("CheckMark.UncheckedImage", "The unchecked image (used if Style is CustomImage).")]
		public object UncheckedImage
		{
			get { return _uncheckedImage; }
			set
			{
				// Same steps as CheckedImage, but only the owner's unchecked-image cache is
				// cleared.
				if (PictureHolder.IsSameAs(_uncheckedImage, value))
					return;
				_uncheckedImage = PictureHolder.FromObject(value, C1FlexReport.GetActualBasePath(_owner.ParentReport));
				_owner.ResetUncheckedImage();
				OnPropertyChanged("UncheckedImage");
			}
		}

		/// <summary>
		/// The indeterminate image (used if Style is CustomImage).
		/// </summary>
		[C1Category("Image")]
		[C1Description("CheckMark.IndeterminateImage", "The indeterminate image (used if Style is CustomImage).")]
		public object IndeterminateImage
		{
			get { return _indeterminateImage; }
			set
			{
				// Same steps as CheckedImage, but only the owner's indeterminate-image cache is
				// cleared.
				if (PictureHolder.IsSameAs(_indeterminateImage, value))
					return;
				_indeterminateImage = PictureHolder.FromObject(value, C1FlexReport.GetActualBasePath(_owner.ParentReport));
				_owner.ResetIndeterminateImage();
				OnPropertyChanged("IndeterminateImage");
			}
		}

		/// <summary>
		/// The font used to draw the check mark symbol.
		/// </summary>
		/// <include file='CHMDocs/CheckMark.xml' path='CheckMark/Font/*' />
		[C1Category("Symbols")]
		[C1Description("CheckMark.Font", "The font used to draw the check mark symbol.")]
		public FontHolder Font
		{
			get { return _font; }
			set
			{
				// AssignFrom copies the value into the existing holder and returns false when
				// nothing changed. The owner's style cache is reset and the change raised only on
				// a real change.
				if (!_font.AssignFrom(value))
					return;
				_owner.ResetCheckMarkStyleCache();
				OnPropertyChanged("Font");
			}
		}
		#endregion

		#region ** childs

		/// <summary>
		/// Font holder whose default is a fixed face at size 9, so a check mark with no font set
		/// still draws its symbols in that face.
		/// </summary>
		private class CheckMarkFontHolder : FontHolder
		{
			private const string c_DefFontName = "WingDings";
			private const float c_DefFontSize = 9f;

			/// <summary>
			/// Created once and shared by all check marks as their default font. GetDefaultFont
			/// returns this instance, not a copy, so disposing it would affect every check mark.
			/// </summary>
			private static readonly System.Drawing.Font DefFont = new System.Drawing.Font(c_DefFontName, c_DefFontSize);

			public CheckMarkFontHolder() : base(null)
			{
			}

			internal override System.Drawing.Font GetDefaultFont()
			{
				return DefFont;
			}
		}

		#endregion

		/// <include file='CHMDocs/CheckMark.xml' path='CheckMark/ToString/*' />
		public override string ToString()
		{
			// Gives only the type name in parentheses, for example "(CheckMark)", as a short label
			// rather than a list of settings.
			return "(" + GetType().Name + ")";
		}

		/// <include file='CHMDocs/CheckMark.xml' path='CheckMark/AssignFrom/*' />
		public void AssignFrom(CheckMark source)
		{
			// Copies every setting from source: images through PictureHolder.Assign, and the font
			// into the existing holder. Unlike the setters, it raises no change notice and clears
			// no owner cache. source must be non-null.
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
			// Passes the render-finished call on to each image that exists; null images are
			// skipped.
			if (_checkedImage != null) _checkedImage.AfterRender();
			if (_uncheckedImage != null) _uncheckedImage.AfterRender();
			if (_indeterminateImage != null) _indeterminateImage.AfterRender();
		}

		internal void ResetValue()
		{
			// Resets the value state of each image that exists; the style, symbols and font are
			// left as they are.
			if (_checkedImage != null) _checkedImage.ResetValue();
			if (_uncheckedImage != null) _uncheckedImage.ResetValue();
			if (_indeterminateImage != null) _indeterminateImage.ResetValue();
		}

		/// <summary>Raises a PropertyChanged event.</summary>
		/// <include file='CHMDocs/Field.xml' path='Field/OnPropertyChanged/*' />
		protected virtual void OnPropertyChanged(string propertyName)
		{
			// The property name is not passed on; the owner receives a parameterless notice, so
			// only overrides of this method see which setting changed.
			_owner.OnPropertyChanged();
		}
	}
}
