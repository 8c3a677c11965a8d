/*
 * Holds a theme as a tree of named properties, reads and writes it as XML (optionally as one entry
 * inside a C1ZipFile archive), and answers typed lookups by backslash-separated path. Every file
 * or format overload of Save, Load and GetThemeName ends in a stream overload; for the compressed
 * format it swaps the caller's stream for the zip entry stream, and in finally it disposes the
 * entry and then closes the archive. Typed getters come in two kinds. Strict ones go through
 * CheckValueExists and throw when a property is missing or unset, and defaulting ones go through
 * TryGetValue and fall back to the caller's value. A keyed collection of themes by name and two
 * event-argument types complete the file.
 */
namespace C1.Win.C1Themes
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Drawing.Drawing2D;
	using System.Xml;
	using System.IO;
	using System.ComponentModel;
	using System.Security;

	using C1.Zip;
	using C1.Win.C1Themes.Serialization;
	using C1.Win.C1Themes.Utils;

	/// <summary>
	/// C1Theme
	/// </summary>
	public class C1Theme : ThemeItem
	{
		/// <summary>
		/// Tag that identifies the C1Theme object while serialization
		/// </summary>
		private const string c_ThemeSerializeName = "C1Theme";

		/// <summary>
		/// Default extension for files holding theme data.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const string DefaultExt = "c1theme";

		/// <summary>
		/// Default extension for compressed files holding theme data.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const string CompressedExt = "c1themez";

		/// <summary>
		/// Version of the assembly.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const string c_AssemblyVersion = "4.8.20223.584";

		#region Versions
		/// <summary>
		/// Initial format version.
		/// </summary>
		internal static readonly C1ThemeVersion c_InitialThemeVersion = C1ThemeVersion.Parse("1.0 4.5.20133.12", true, null);

		/// <summary>
		/// Theme version that introduces new backgrounds.
		/// </summary>
		internal static readonly C1ThemeVersion c_NewBackgroundsThemeVersion = C1ThemeVersion.Parse("1.1 4.5.20141.20", true, null);

		/// <summary>
		/// Theme version that introduces the new ribbon.
		/// </summary>
		internal static readonly C1ThemeVersion c_NewRibbonThemeVersion = C1ThemeVersion.Parse("1.1.1 4.5.20141.30", true, null);

		/// <summary>
		/// Theme version introduces in WinForms 4.5.20202.429.
		/// </summary>
		internal static readonly C1ThemeVersion c_C1PrefixRemovedThemeVersion = C1ThemeVersion.Parse("1.1.2 4.5.20202.429", true, null);


		/// <summary>
		/// Theme version introduces in WinForms 4.5.20202.429.
		/// </summary>
		internal static readonly C1ThemeVersion c_NewInputThemeVersion = C1ThemeVersion.Parse("1.1.3 4.5.20202.429", true, null);

		/// <summary>
		/// Current format version.
		/// </summary>
		internal static readonly C1ThemeVersion c_CurrentThemeVersion = new C1ThemeVersion(ThemeVersions.NewRibbonFormatVersion, new Version(c_AssemblyVersion));

		/// <summary>
		/// Minimal format version.
		/// </summary>
		internal static readonly C1ThemeVersion c_MinThemeVersion = c_InitialThemeVersion;
		#endregion

        /// <summary>
        /// Built once, when the type is first initialized, by ThemeSerializer.LoadThemeTemplate.
        /// Every read of Template returns this same shared instance, so a change made through one
        /// caller is seen by all of them.
        /// </summary>
        private static C1Theme s_Template = ThemeSerializer.LoadThemeTemplate();

        private Icon _icon;
		/// <summary>
		/// Starts as the current format version, set in the constructor. Only the internal setter
		/// of OriginalThemeVersion can replace it.
		/// </summary>
		private C1ThemeVersion _originalThemeVersion;
		/// <summary>
		/// Nothing in this class sets this flag except the internal setter of ChangedAfterLoading;
		/// a new instance reports false.
		/// </summary>
		private bool _changedAfterLoading;

		#region Prop names
		private const string c_propVersion = "Version";
		private const string c_propAssemblyVersion = "AssemblyVersion";
		private const string c_propIcon = "Icon";
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="C1Theme"/> class.
		/// </summary>
		public C1Theme()
		{
			// ThemeVersion is static and always returns c_CurrentThemeVersion, so a newly
			// constructed theme reports the current format as its original version.
			_originalThemeVersion = ThemeVersion;
		}
		#endregion

		#region Serialization
		/// <summary>
		/// Resets the object's properties.
		/// </summary>
		protected override void SerializeReset()
		{
			// The base reset runs first, then the icon is cleared. Without this, a theme read
			// again from a stream that has no Icon element would keep the icon from its earlier
			// contents.
			base.SerializeReset();
			// fields
			_icon = null;
		}

		/// <summary>
		/// Reads property.
		/// </summary>
		/// <param name="serializer">Serializer.</param>
		/// <param name="propName">Property name.</param>
		/// <param name="type">Type of property value.</param>
		/// <param name="objectName">Name stored in the object.</param>
		protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
		{
			// The stored Version and AssemblyVersion elements are consumed with
			// SkipCurrentElement, so reading continues at the next property, but their values are
			// not assigned to anything here. Icon is read into the field, and any other name is
			// handed to the base class.
			switch(propName)
			{
				case c_propVersion:
					serializer.SkipCurrentElement();
					break;
				case c_propAssemblyVersion:
					serializer.SkipCurrentElement();
					break;
				case c_propIcon:
					_icon = serializer.ReadIcon();
					break;
				default:
					base.SerializeReadProp(serializer, propName, type, objectName);
					break;
			}
		}

		/// <summary>
		/// Writes the object properties.
		/// </summary>
		/// <param name="serializer">Serializer.</param>
		protected override void SerializeWrite(Serializer serializer)
		{
			// The Icon element is written only when an icon is set, and before the base
			// properties. A theme without an icon therefore produces no Icon element, and on
			// reading the field stays null after SerializeReset.
			if (_icon != null)
			{
				serializer.WriteIconProp(c_propIcon, _icon);
			}
			base.SerializeWrite(serializer);
		}
		#endregion
		#region Reading/saving
		/// <summary>
		/// Saves theme to a stream in an uncompressed format.
		/// </summary>
		/// <param name="stream">The stream.</param>
		public void Save(Stream stream)
		{
			Save(stream, C1ThemeFormat.Xml);
		}

		/// <summary>
		/// Saves theme to a stream.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <param name="format">Holds value that determines whether the format should be uncompressed or compressed.</param>
		public void Save(Stream stream, C1ThemeFormat format)
		{
			// Both stay null for the plain XML format, so the finally block only cleans up what
			// the compressed branch actually opened.
			C1ZipFile zip = null;
			Stream themeStream = null;
			try
			{
				// The archive's single entry is named after the theme. For example, a theme named
				// "Blue" is stored as "Blue.c1theme"; a null Name concatenates as an empty string
				// and gives ".c1theme".
				if (format == C1ThemeFormat.Compressed)
				{
					zip = new C1ZipFile(stream, true);
					themeStream = zip.Entries.OpenWriter(this.Name + ".c1theme", true);
					// From here on the serializer writes into the zip entry, not into the caller's
					// stream directly.
					stream = themeStream;
				}
				ThemeSerializer serializer = new ThemeSerializer();
				// Output is always tagged with c_CurrentThemeVersion, whatever
				// OriginalThemeVersion holds, and the root element is named c_ThemeSerializeName.
				serializer.Write(c_ThemeSerializeName, this, stream, c_CurrentThemeVersion);
			}
			finally
			{
				// The entry stream is disposed before the archive is closed, the reverse of the
				// order in which they were opened. Both steps also run when serialization throws.
				if (themeStream != null)
					themeStream.Dispose();
				if (zip != null)
					zip.Close();
			}
		}

		/// <summary>
		/// Load theme from file in an uncompressed format.
		/// </summary>
		/// <param name="stream">Stream.</param>
		public void Load(Stream stream)
		{
			this.Load(stream, C1ThemeFormat.Xml);
		}

		/// <summary>
		/// Load theme from stream.
		/// </summary>
		/// <param name="stream">The file.</param>
		/// <param name="format">Holds value that determines whether the format should be uncompressed or compressed.</param>
		public void Load(Stream stream, C1ThemeFormat format)
		{
			C1ZipFile zip = null;
			Stream themeStream = null;
			try
			{
				// Only the first archive entry, Entries[0], is read, whatever its name. An archive
				// with no entries fails at that index before any deserialization begins.
				if (format == C1ThemeFormat.Compressed)
				{
					zip = new C1ZipFile(stream, false);
					themeStream = zip.Entries[0].OpenReader();
					stream = themeStream;
				}
				ThemeSerializer serializer = new ThemeSerializer();
				// Deserialization fills this existing instance in place rather than creating a new
				// theme.
				serializer.Read(this, stream);
			}
			finally
			{
				if (themeStream != null)
					themeStream.Dispose();
				if (zip != null)
					zip.Close();
			}
		}

		/// <summary>
		/// Save theme to file with the specified format.
		/// </summary>
		/// <param name="fileName">The file name.</param>
		/// <param name="format">Holds value that determines whether the format should be uncompressed or compressed.</param>
		public void Save(string fileName, C1ThemeFormat format)
		{
			// FileMode.Create replaces any existing file of that name, truncating it before the
			// theme is written.
			using (FileStream fs = new FileStream(fileName, System.IO.FileMode.Create, FileAccess.Write))
				this.Save(fs, format);
		}

		/// <summary>
		/// Saves theme to file.
		/// </summary>
		/// <param name="fileName">The file name.</param>
		public void Save(string fileName)
		{
			// The format is inferred from the file name by Utils.Utils.GetThemeFormat, so the name
			// chosen decides whether the output is compressed.
			this.Save(fileName, Utils.Utils.GetThemeFormat(fileName));
		}

		/// <summary>
		/// Load theme from file.
		/// </summary>
		/// <param name="fileName">The file name.</param>
		public void Load(string fileName)
		{
			this.Load(fileName, Utils.Utils.GetThemeFormat(fileName));
		}

		/// <summary>
		/// Load theme from file.
		/// </summary>
		/// <param name="fileName">The file name.</param>
		/// <param name="format">Holds value that determines whether the format should be uncompressed or compressed.</param>
		public void Load(string fileName, C1ThemeFormat format)
		{
			// The file is opened read-only with FileShare.Read, so other readers can open it while
			// the theme is loading.
			using (FileStream fs = new FileStream(fileName, System.IO.FileMode.Open, FileAccess.Read, FileShare.Read))
				this.Load(fs, format);
		}

		#region Copying data
		/// <summary>
		/// Copies properties values from specified object.
		/// </summary>
		/// <param name="source">The object.</param>
		public override void AssignFrom(ThemeItem source)
		{
			// After the base copy, RedirectReferences is called on this theme before the name is
			// taken. The name is copied only when the source is itself a C1Theme; for any other
			// ThemeItem source the current name is kept.
			base.AssignFrom(source);
			RedirectReferences(this);
			C1Theme st = source as C1Theme;
			if (st != null)
				this.Name = st.Name;
		}

		/// <summary>
		/// Copies serializable attributes values from specified object.
		/// </summary>
		/// <param name="source">The object.</param>
		public override void AssignAttrsFrom(ThemeItem source)
		{
			base.AssignAttrsFrom(source);
			C1Theme st = source as C1Theme;
			if (st != null)
			{
				// Only the Icon reference is copied, so both themes then share the same Icon
				// instance.
				this._icon = st._icon;
			}
		}
		#endregion
		#endregion
		#region Properties
		#region Template
		/// <summary>
		/// Returns an instance of the <see cref="C1Theme"/> that represents default theme template.
		/// </summary>
		public static C1Theme Template
		{
			get
			{
				// This is the shared instance built in the static initializer, not a copy.
				return s_Template;
			}
		}
		#endregion

		#region ThemeVersion
		/// <summary>
		/// Indicates format version of the theme.
		/// </summary>
		public static C1ThemeVersion ThemeVersion
		{
			get
			{
				// The value is static and identical for every instance; the version a particular
				// theme was read with belongs in OriginalThemeVersion.
				return c_CurrentThemeVersion;
			}
		}

		/// <summary>
		/// Indicates format version of the theme.
		/// </summary>
		public static Version FormatVersion
		{
			get
			{
				return c_CurrentThemeVersion.FormatVersion;
			}
		}
		#endregion

		#region ChangedAfterLoading
		/// <summary>
		/// Determines whether the theme was changed after loading.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ChangedAfterLoading
		{
			get
			{
				return _changedAfterLoading;
			}
			internal set
			{
				_changedAfterLoading = value;
			}
		}
		#endregion
		#region Attrs
		/// <summary>
		/// Overrides ThemeItem.Attrs.
		/// </summary>
		public override ThemeItemAttrs Attrs
		{
			get
			{
				// Always FixedChildren, regardless of the theme's contents.
				return ThemeItemAttrs.FixedChildren;
			}
		}
		#endregion
		#region Icon
		/// <summary>
		/// Gets or sets icon.
		/// </summary>
		public Icon Icon
		{
			get
			{
				return _icon;
			}
			set
			{
				_icon = value;
			}
		}
		#endregion
		#region OriginalThemeVersion
		/// <summary>
		/// Gets version of the theme.
		/// </summary>
		public C1ThemeVersion OriginalThemeVersion
		{
			get
			{
				return _originalThemeVersion;
			}
			internal set
			{
				_originalThemeVersion = value;
			}
		}
		#endregion
		#endregion
		#region Values methods
		/// <summary>
		/// A path that is missing, or that names a property of a different value type, fails the
		/// as-cast and yields false with default(T). For example, GetColor("X", Color.Red) where X
		/// is an int property returns Red. A property of the right type still returns false when it
		/// has no value.
		/// </summary>
		private bool TryGetValue<T>(string path, out T value)
		{
			ThemeProp<T> prop = Children.GetItemByPath(path) as ThemeProp<T>;
			if (prop == null)
			{
				value = default(T);
				return false;
			}
			return prop.TryGetValue(out value);
		}

		/// <summary>
		/// A missing path and an unset property both throw the same plain Exception built from
		/// Strings.ValueNotExists and the path. The value is returned as object, so each strict
		/// getter's cast throws InvalidCastException when the stored type differs.
		/// </summary>
		private object CheckValueExists(string path)
		{
			ThemePropBase prop = Children.GetItemByPath(path) as ThemePropBase;
			if (prop == null)
				throw new Exception(string.Format(Strings.ValueNotExists, path));
			if (!prop.HasValue)
				throw new Exception(string.Format(Strings.ValueNotExists, path));
			return prop.Value;
		}

		/// <summary>
		/// Walks the tree depth-first and appends each font name not already found by
		/// Utils.Utils.IndexOfString. For a FontProp the name comes from its FontName child.
		/// Because of the continue statements, the children of a FontProp or FontNameProp are never
		/// searched further; only other items with children are recursed into.
		/// </summary>
		private void GetUsedFonts(ThemeItemCollection tic, List<string> fonts)
		{
			foreach (ThemeItem item in tic)
			{
				FontProp fProp = item as FontProp;
				if (fProp != null)
				{
					string s;
					if (fProp.FontName.TryGetValue(out s) && Utils.Utils.IndexOfString(fonts, s, true) == -1)
						fonts.Add(s);
					continue;
				}
				FontNameProp fnProp = item as FontNameProp;
				if (fnProp != null)
				{
					string s;
					if (fnProp.TryGetValue(out s) && Utils.Utils.IndexOfString(fonts, s, true) == -1)
						fonts.Add(s);
					continue;
				}
				if (item.HasChildren)
					GetUsedFonts(item.Children, fonts);
			}
		}

		/// <summary>
		/// Gets fonts that are used in the theme.
		/// </summary>
		/// <returns>A one-dimensional array of strings representing the fonts used in the theme.</returns>
		public string[] GetUsedFonts()
		{
			// Names come back in order of first appearance during the depth-first walk, and the
			// array is empty when the theme sets no font names.
			List<string> list = new List<string>();
			GetUsedFonts(Children, list);
			return list.ToArray();
		}

		/// <summary>
		/// Determines whether particular element is empty.
		/// </summary>
		/// <param name="path">Element's path to check.</param>
		/// <returns>true if the element is empty; false if has value or has children with values.</returns>
		public bool IsEmpty(string path)
		{
			// A path that does not exist counts as empty rather than raising an error.
			ThemeItem item = Children.GetItemByPath(path);
			if (item == null)
				return true;
			return item.IsEmpty;
		}

		/// <summary>
		/// Determines whether particular tree is empty.
		/// </summary>
		/// <param name="path">Path to check.</param>
		/// <returns>true if the tree is empty; false if it has any value.</returns>
		public bool IsTreeEmpty(string path)
		{
			ThemeItem item = Children.GetItemByPath(path);
			if (item == null)
				return true;
			return item.IsTreeEmpty();
		}

		/// <summary>
		/// Determines whether the path has value or there is no path at all.
		/// </summary>
		/// <param name="path">Path to check.</param>
		/// <returns>Whether the element has value or not. If there is no path will return false.</returns>
		public bool HasValue(string path)
		{
			// Returns false both for a missing path and for an item that is not a ThemePropBase,
			// such as a group node.
			ThemePropBase prop = Children.GetItemByPath(path) as ThemePropBase;
			if (prop == null)
				return false;
			return prop.HasValue;
		}

		/// <summary>
		/// Returns the color of the specified path.
		/// </summary>
		/// <param name="path">Path to the color.</param>
		/// <returns>Specified color.</returns>
		public Color GetColor(string path)
		{
			// Unboxes the stored value, so the property at the path must hold exactly a Color; the
			// same pattern holds for GetBool, GetInt, GetDouble, GetPoint and GetThickness.
			return (Color)CheckValueExists(path);
		}

		/// <summary>
		/// Returns the color of the specified path, if color is not defined returns default value.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <returns>Specified color, if color is not defined returns default value.</returns>
		public Color GetColor(string path, Color defaultValue)
		{
			Color col;
			if (TryGetValue(path, out col))
				return col;
			return defaultValue;
		}

		/// <summary>
		/// Returns the bool value of the specified path.
		/// </summary>
		/// <param name="path">Path to the bool value.</param>
		/// <returns>The bool value of the specified path.</returns>
		public bool GetBool(string path)
		{
			return (bool)CheckValueExists(path);
		}

		/// <summary>
		/// Returns the bool value of the specified path, if bool value is not defined returns default value.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <returns>The bool value of the specified path, if bool value is not defined returns default value.</returns>
		public bool GetBool(string path, bool defaultValue)
		{
			bool b;
			if (TryGetValue(path, out b))
				return b;
			return defaultValue;
		}

		/// <summary>
		/// Returns the integer value of the specified path.
		/// </summary>
		/// <param name="path">Path to the integer value.</param>
		/// <returns>Specified value.</returns>
		public int GetInt(string path)
		{
			return (int)CheckValueExists(path);
		}

		/// <summary>
		/// Returns the integer value of the specified path, if the value is not defined returns default value.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <returns>Specified value, or default value, if the value is not defined.</returns>
		public int GetInt(string path, int defaultValue)
		{
			int i;
			if (TryGetValue(path, out i))
				return i;
			return defaultValue;
		}

		/// <summary>
		/// Returns the double value of the specified path.
		/// </summary>
		/// <param name="path">Path to the double value.</param>
		/// <returns>Specified value.</returns>
		public double GetDouble(string path)
		{
			return (double)CheckValueExists(path);
		}

		/// <summary>
		/// Returns the image of the specified path.
		/// </summary>
		/// <param name="path">Path to the image.</param>
		/// <returns>The image of the specified path.</returns>
		public Image GetImage(string path)
		{
			// The stored value may itself be null even though the property reports a value; in
			// that case null is returned instead of dereferencing it.
			ThemeImage image = (ThemeImage)CheckValueExists(path);
			if (image != null)
				return image.Image;
			return null;
		}

		/// <summary>
		/// Returns the image of the specified path, if image is not defined returns default value.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <returns>The image of the specified path, if image is not defined returns default value.</returns>
		public Image GetImage(string path, Image defaultValue)
		{
			ThemeImage image;
			// Unlike the strict overload, the Image is obtained here through ThemeImage's explicit
			// conversion rather than its Image property.
			if (TryGetValue(path, out image))
				return (Image)image;
			return defaultValue;
		}

		/// <summary>
		/// Returns the enum value of the specified path.
		/// </summary>
		/// <param name="path">Path to the enum value.</param>
		/// <returns>The enum value of the specified path.</returns>
		public object GetEnum(string path)
		{
			// The boxed enum is returned untyped. A missing or unset path throws here, and
			// GetEnumStr inherits that behaviour before it ever calls ToString.
			return CheckValueExists(path);
		}

		/// <summary>
		/// Returns the enum value of the specified path, if value is not defined returns default value.
		/// </summary>
		/// <typeparam name="T">Enum type.</typeparam>
		/// <param name="path">The path.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <returns>The enum value of the specified path, if value is not defined returns default value.</returns>
		public T GetEnum<T>(string path, T defaultValue)
		{
			T value;
			if (TryGetValue(path, out value))
				return  value;
			return defaultValue;
		}

		/// <summary>
		/// Returns the string representation of the enum value of specified path.
		/// </summary>
		/// <param name="path">Path to the enum value.</param>
		/// <returns>The enum value of the specified path.</returns>
		public string GetEnumStr(string path)
		{
			return this.GetEnum(path).ToString();
		}

		/// <summary>
		/// Returns the font of the specified path.
		/// </summary>
		/// <param name="path">Path to the font.</param>
		/// <returns>The font of the specified path.</returns>
		public Font GetFont(string path)
		{
			// ThemeFont is turned into a Font through a user-defined conversion, because
			// System.Drawing.Font is sealed and cannot be its base class.
			return (ThemeFont)CheckValueExists(path);
		}

		/// <summary>
		/// Returns the font of the specified path, if font is not defined returns default value.
		/// </summary>		
		/// <param name="path">The path.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <returns>The font of the specified path.</returns>
		public Font GetFont(string path, Font defaultValue)
		{
			// Only a FontProp qualifies here, and the lookup does not go through TryGetValue. Any
			// other kind of item at the path returns defaultValue.
			FontProp fProp = Children.GetItemByPath(path) as FontProp;
			if (fProp == null || !fProp.HasValue)
				return defaultValue;
			return (ThemeFont)fProp.Value;
		}

		/// <summary>
		/// Returns the font of the specified path, using those parameters that are defined.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <returns>The font of the specified path, using those parameters that are defined.</returns>
		public Font GetMergedFont(string path, Font defaultValue)
		{
			Font font;
			// When the whole font is set, or there is no default to merge with, the plain lookup
			// is used; with a null default and an unset font this returns null. Otherwise each
			// sub-value overrides the default individually. For example, a 9-point regular default
			// with only path\Bold set to true gives a 9-point bold font in the default family.
			if (HasValue(path) || defaultValue == null)
			{
				font = GetFont(path, defaultValue);
			}
			else
			{
				string sizePath = path + "\\Size";
				// The strict GetDouble is reached only after HasValue confirms the value, so it
				// cannot throw for a missing size. The result is narrowed to float when the Font
				// is created.
				double size = HasValue(sizePath) ? GetDouble(sizePath) : defaultValue.Size;

				string fontNamePath = path + "\\Name";
				string fontName = HasValue(fontNamePath) ? GetString(fontNamePath) : defaultValue.Name;

				FontStyle fontStyle = FontStyle.Regular;
				if (GetBool(path + "\\Bold", defaultValue.Bold))
					fontStyle |= FontStyle.Bold;
				if (GetBool(path + "\\Italic", defaultValue.Italic))
					fontStyle |= FontStyle.Italic;
				if (GetBool(path + "\\Underline", defaultValue.Underline))
					fontStyle |= FontStyle.Underline;
				if (GetBool(path + "\\Strikeout", defaultValue.Strikeout))
					fontStyle |= FontStyle.Strikeout;
				// A new Font is created on every call that reaches this branch. FontFamily throws
				// ArgumentException when no installed family matches the merged name.
				font = new Font(new FontFamily(fontName), (float)size, fontStyle);
			}
			return font;
		}

		/// <summary>
		/// Returns the string value of the specified path.
		/// </summary>
		/// <param name="path">Path to the string value.</param>
		/// <returns>The string value of the specified path.</returns>
		public string GetString(string path)
		{
			return (string)CheckValueExists(path);
		}

		/// <summary>
		/// Returns the blend of the specified path.
		/// </summary>
		/// <param name="path">Path to the blend.</param>
		/// <returns>The blend of the specified path.</returns>
		public Blend GetBlend(string path)
		{
			return (ThemeBlend)CheckValueExists(path);
		}

		/// <summary>
		/// Returns the color blend of the specified path.
		/// </summary>
		/// <param name="path">Path to the color blend.</param>
		/// <returns>The color blend of the specified path.</returns>
		public ColorBlend GetColorBlend(string path)
		{
			return (ThemeColorBlend)CheckValueExists(path);
		}

		/// <summary>
		/// Returns the point of the specified path.
		/// </summary>
		/// <param name="path">Path to the point.</param>
		/// <returns>The point of the specified path.</returns>
		public Point GetPoint(string path)
		{
			return (Point)CheckValueExists(path);
		}

		/// <summary>
		/// Returns the thickness of the specified path.
		/// </summary>
		/// <param name="path">Path to the thickness.</param>
		/// <returns>The thickness of the specified path.</returns>
		public Padding GetThickness(string path)
		{
			return (Padding)CheckValueExists(path);
		}

		/// <summary>
		/// Returns the background brush of the specified path encoded to the string.
		/// </summary>
		/// <param name="path">Path to the background brush.</param>
		/// <returns>The background brush of the specified path.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetBackgroundBrushStr(string path)
		{
			// Returns null in three cases: the path has no ThemeBackground value, the background
			// is not Valid, or it produces no brush.
			ThemeBackground background;
			if (!TryGetValue(path, out background))
				return null;
			if (!background.Valid)
				return null;
			ThemeBrushBase themeBrush = background.GetBrush();
			if (themeBrush == null)
				return null;
			return themeBrush.EncodeToString();
		}

		/// <summary>
		/// Returns the background brush of the specified path.
		/// </summary>
		/// <param name="path">Path to the background brush.</param>
		/// <returns>The background brush of the specified path.</returns>
		public ThemeBackground GetBackground(string path)
		{
			return (ThemeBackground)CheckValueExists(path);
		}

		/// <summary>
		/// Returns the background brush of the specified path, if background is not defined returns default value.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <returns>The background brush of the specified path, if background is not defined returns default value.</returns>
		public ThemeBackground GetBackground(string path, ThemeBackground defaultValue)
		{
			ThemeBackground background;
			if (TryGetValue(path, out background))
				return background;
			return defaultValue;
		}

		/// <summary>
		/// Determines whether the item with the specified path has defined hidden.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <returns>true if hidden; else, false.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsHidden(string path) 
		{
			// A missing path counts as hidden, the opposite of HasValue, which reports false for
			// the same case.
			ThemePropBase prop = Children.GetItemByPath(path) as ThemePropBase;
			if (prop == null)
				return true;
			return prop.Hidden;
		}
		#endregion
		#region ApplyThemeToObject
		/// <summary>
		/// Applies theme to the specified object (in group mode).
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <returns>true if object is controlled by C1ThemeController; otherwise, false.</returns>
		public bool ApplyThemeToObject(object obj)
		{
			// Delegates entirely to the static C1ThemeController method, passing this theme; the
			// returned flag comes from there unchanged.
			return C1ThemeController.ApplyThemeToObject(obj, this);
		}
		#endregion
		#region ApplyThemeToControlTree
		/// <summary>
		/// Applies the theme to the whole tree (in instant individual mode).
		/// </summary>
		/// <param name="root">Tree's root control.</param>
		/// <param name="applyThemeToSubTree">User defined predicate that can control applying theme to some sub-tree.</param>
		public void ApplyThemeToControlTree(Control root, Predicate<Control> applyThemeToSubTree = null)
		{
			// A null predicate is passed through unchanged to C1ThemeController, along with this
			// theme and a fixed false as the last argument.
			C1ThemeController.ApplyThemeToControlTree(root, this, applyThemeToSubTree, false);
		}
		#endregion
		#region Static & Internal
		/// <summary>
		/// Gets the name of the theme from file theme.
		/// </summary>
		/// <param name="stream">The stream</param>
		/// <returns>Theme name.</returns>
		public static string GetThemeName(Stream stream)
		{
			return GetThemeName(stream, C1ThemeFormat.Xml);
		}

		/// <summary>
		/// Gets the name of the theme from file theme.
		/// </summary>
		/// <param name="stream">The stream</param>
		/// <param name="format">Holds value that determines whether the format is uncompressed or compressed.</param>
		/// <returns>Theme name.</returns>
		public static string GetThemeName(Stream stream, C1ThemeFormat format)
		{
			// Reads only the root element's attributes, without deserializing the theme, so it
			// costs little even for large files.
			C1ZipFile zip = null;
			Stream themeStream = null;
			try
			{
				if (format == C1ThemeFormat.Compressed)
				{
					zip = new C1ZipFile(stream, false);
					themeStream = zip.Entries[0].OpenReader();
					stream = themeStream;
				}
				XmlTextReader xr = new XmlTextReader(stream);
				// With no resolver, external DTDs and entities referenced by the document are not
				// fetched while reading.
				xr.XmlResolver = null;
				// MoveToContent skips the XML declaration, whitespace and comments so that the
				// reader lands on the root element.
				xr.MoveToContent();
				if (xr.NodeType != XmlNodeType.Element)
					return null;
				// The root must carry the same tag that Save writes, c_ThemeSerializeName; any
				// other document returns null.
				if (xr.Name != c_ThemeSerializeName)
					return null;
				if (!xr.MoveToFirstAttribute())
					return null;
				// Scans the root's attributes for Name. For example, <C1Theme Name="Blue" ...>
				// yields "Blue", while a root with no Name attribute yields null.
				do
				{
					if (xr.Name == "Name")
						return xr.Value;
				} while(xr.MoveToNextAttribute());
				return null;
			}
			finally
			{
				if (themeStream != null)
					themeStream.Dispose();
				if (zip != null)
					zip.Close();
			}
		}

		/// <summary>
		/// Gets the name of the theme from file theme.
		/// </summary>
		/// <param name="fileName">Theme file name</param>
		/// <returns>Theme name.</returns>
		public static string GetThemeName(string fileName)
		{
			// The format is inferred from the file name, exactly as Load(string) does; the file
			// stream is disposed after the name is read.
			using (FileStream fs = new FileStream(fileName, System.IO.FileMode.Open, FileAccess.Read, FileShare.Read))
				return GetThemeName(fs, Utils.Utils.GetThemeFormat(fileName));
		}

		/// <summary>
		/// Gets the name of the theme from file theme.
		/// </summary>
		/// <param name="fileName">Theme file name</param>
		/// <param name="format">Holds value that determines whether the format is uncompressed or compressed.</param>
		/// <returns>Theme name.</returns>
		public static string GetThemeName(string fileName, C1ThemeFormat format)
		{
			using (FileStream fs = new FileStream(fileName, System.IO.FileMode.Open, FileAccess.Read, FileShare.Read))
				return GetThemeName(fs, format);
		}
		#endregion
	}

	/// <summary>
	/// Collection of C1Theme objects.
	/// </summary>
	public class C1ThemeCollection : System.Collections.ObjectModel.KeyedCollection<string, C1Theme>
	{
		/// <summary>
		/// When implemented in a derived class, extracts the key from the specified element.
		/// </summary>
		/// <param name="item">The themee.</param>
		/// <returns>The key.</returns>
		protected override string GetKeyForItem(C1Theme item)
		{
			// The theme's Name at the moment it is added becomes its key. Adding a second theme
			// with the same name throws ArgumentException, and renaming a theme later does not
			// update its key in this collection.
			return item.Name;
		}

		/// <summary>
		/// Tries to get theme.
		/// </summary>
		/// <param name="key">Theme's name.</param>
		/// <param name="theme">Theme object.</param>
		/// <returns>true if the theme was found; otherwise, false.</returns>
		public bool TryGetValue(string key, out C1Theme theme)
		{
			// KeyedCollection creates its lookup dictionary lazily, so an empty collection can
			// have none; this case returns false instead of throwing.
			if (this.Dictionary == null)
			{
				theme = null;
				return false;
			}
			return this.Dictionary.TryGetValue(key, out theme);
		}
	}

	/// <summary>
	/// Contains information about some event related to C1Theme.
	/// </summary>
	public class ThemeEventArgs : EventArgs
	{
		private string _themeName;
		/// <summary>
		/// Initializes a new instance of the <see cref="ThemeEventArgs"/> class.
		/// </summary>
		/// <param name="themeName">Theme's name.</param>
		public ThemeEventArgs(string themeName)
		{
			_themeName = themeName;
		}

		/// <summary>
		/// Gets theme's name.
		/// </summary>
		public string ThemeName
		{
			get
			{
				return _themeName;
			}
		}
	}

	/// <summary>
	/// Contains information about some event related to C1Theme and object.
	/// </summary>
	public class ObjectThemeEventArgs : ThemeEventArgs
	{
		/// <summary>
		/// Held as a plain object reference; this class places no restriction on its type.
		/// </summary>
		private object _object;
		/// <summary>
		/// Initializes a new instance of the <see cref="ObjectThemeEventArgs"/> class.
		/// </summary>
		/// <param name="obj">Holds object.</param>
		/// <param name="themeName">Theme's name.</param>
		public ObjectThemeEventArgs(object obj, string themeName) :
			base(themeName)
		{
			_object = obj;
		}

		/// <summary>
		/// Gets object.
		/// </summary>
		public object Object
		{
			get
			{
				return _object;
			}
		}
	}
}
