using System;
using System.Reflection;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Windows.Forms;
namespace C1.Win.C1Themes.Shared
{
	/// <summary>
	/// Wrapper around the ControlTheme class.
	/// </summary>
	class C1ThemeProxy
	{
		/// <summary>
		/// Every theme method is called through reflection, so the theme object is bound only by
		/// method names and parameter types at run time. A method that isn't found leaves its
		/// MethodInfo null. Only GetBrush, ApplyThemeToObject and ApplyThemeToControlTree check for
		/// that; the other wrappers then throw NullReferenceException.
		/// </summary>
		object _theme;

		Version _formatVersion;

		MethodInfo _hasValue;
		MethodInfo _getBool;
		MethodInfo _getInt;
		MethodInfo _getDouble;
		MethodInfo _getColor;
		MethodInfo _getFont;
		MethodInfo _getMergedFont;
		MethodInfo _getFontDef;
		MethodInfo _getImage;
		MethodInfo _getEnumStr;
		MethodInfo _getBlend;
		MethodInfo _getColorBlend;
		MethodInfo _getString;
		MethodInfo _getPoint;
		MethodInfo _getThickness;
		MethodInfo _getBackgroundBrushStr;

		MethodInfo _applyThemeToObject;
		MethodInfo _applyThemeToControlTree;

		MethodInfo _isEmpty;
		MethodInfo _isTreeEmpty;
		MethodInfo _isHidden;

		/// <summary>
		/// Parameter signature for lookups that take a single string path. It is shared by all
		/// instances and never changed.
		/// </summary>
		static Type[] s_Types = new Type[] { typeof(string) };

		/// <summary>
		/// Initializes a new instance of the C1ThemeProxy class.
		/// </summary>
		/// <param name="theme">Actual object to wrap.</param>
		public C1ThemeProxy(object theme) : base()
		{
			// theme must not be null, because GetType would throw NullReferenceException.
			_theme = theme;
			Type type = _theme.GetType();

			// The flags include NonPublic, so non-public theme methods are found. Static is not
			// included, so static methods with these names are not matched.
			_hasValue = type.GetMethod("HasValue", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);
			_getBool = type.GetMethod("GetBool", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);
			_getInt = type.GetMethod("GetInt", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);
			_getDouble = type.GetMethod("GetDouble", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);

			_getColor = type.GetMethod("GetColor", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);
			_getFont = type.GetMethod("GetFont", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);

			// GetMergedFont and the two-argument GetFont both take (string, Font). _getFont and
			// _getFontDef differ only in which GetFont overload they bind.
			_getMergedFont = type.GetMethod("GetMergedFont", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, new Type[] { typeof(string), typeof(Font) }, null);
			_getFontDef = type.GetMethod("GetFont", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, new Type[] { typeof(string), typeof(Font) }, null);

			_getImage = type.GetMethod("GetImage", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);
			_getEnumStr = type.GetMethod("GetEnumStr", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);
			_getBlend = type.GetMethod("GetBlend", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);
			_getString = type.GetMethod("GetString", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);
			_getPoint = type.GetMethod("GetPoint", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);
			_getColorBlend = type.GetMethod("GetColorBlend", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);
			_getBackgroundBrushStr = type.GetMethod("GetBackgroundBrushStr", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);

			_applyThemeToObject = type.GetMethod("ApplyThemeToObject", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, new Type[] { typeof(object) }, null);
			_applyThemeToControlTree = type.GetMethod("ApplyThemeToControlTree", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, new Type[] { typeof(Control), typeof(Predicate<Control>) }, null);

			_isEmpty = type.GetMethod("IsEmpty", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);
			_isTreeEmpty = type.GetMethod("IsTreeEmpty", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);

			_getThickness = type.GetMethod("GetThickness", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);
			_isHidden = type.GetMethod("IsHidden", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);

			// Get version of the theme format supported.
			PropertyInfo property = type.GetProperty("FormatVersion", BindingFlags.Static | BindingFlags.Public);
			// FormatVersion must be a public static property of type Version, or the cast throws
			// InvalidCastException. A theme without it is treated as the initial format.
			if (property != null)
				_formatVersion = (Version)property.GetValue(null, null);
			else
			{
				// We are not sure when the property in ControlTheme have been added so just 
				// hard code value in the initial version.
				_formatVersion = ThemeVersions.InitialFormatVersion;
			}
		}

		/// <summary>
		/// Indicates whether the section of the theme designed by the path have any properties.
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public bool IsEmpty(string path)
		{
			// Invoke wraps any exception thrown by the theme method in TargetInvocationException.
			// A null result from a method expected to return a value type throws when it is
			// unboxed.
			return (bool)_isEmpty.Invoke(_theme, new object[] { path });
		}

		/// <summary>
		/// Indicates whether all sections of the theme designed by the path have any properties.
		/// </summary>
		public bool IsTreeEmpty(string path)
		{
			return (bool)_isTreeEmpty.Invoke(_theme, new object[] { path });
		}

		/// <summary>
		/// Indicates whether the theme at the path has been designed.
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public bool HasValue(string path)
		{
			return (bool)_hasValue.Invoke(_theme, new object[] { path });
		}

		/// <summary>
		/// Obtains the specified thickness value from this theme.
		/// </summary>
		public Padding GetThickness(string path)
		{
			return (Padding)_getThickness.Invoke(_theme, new object[] { path });
		}

		/// <summary>
		/// Obtains the specified thickness value from this theme.
		/// </summary>
		/// <param name="path">The path that describes the thickness to get.</param>
		/// <param name="defaultValue">Default value to return in case the specified
		/// Thickness was not created.</param>
		/// <returns>The Thickness associated with the path.</returns>
		public Padding GetThickness(string path, Padding defaultValue)
		{
			// HasValue is checked first, so a missing entry yields defaultValue instead of
			// whatever the theme returns for it. A present entry costs two reflective calls.
			return HasValue(path) ? (Padding)_getThickness.Invoke(_theme, new object[] { path }) : defaultValue;
		}

		/// <summary>
		/// Obtains the specified boolean from this theme.
		/// </summary>
		/// <param name="path">The path that describes the boolean to get.</param>
		/// <returns>The boolean associated with the path.</returns>
		public bool GetBool(string path)
		{
			return (bool)_getBool.Invoke(_theme, new object[] { path });
		}

		/// <summary>
		/// Obtains the specified boolean from this theme.
		/// </summary>
		/// <param name="path">The path that describes the boolean to get.</param>
		/// <param name="defaultValue">Default value to return in case the specified
		/// boolean was not created.</param>
		/// <returns>The value associated with the path.</returns>
		public bool GetBool(string path, bool defaultValue)
		{
			// All the two-argument getters follow the same pattern: they call HasValue, then the
			// one-argument getter only if a value exists.
			return HasValue(path) ? GetBool(path) : defaultValue;
		}

		/// <summary>
		/// Obtains the specified Integer value from this theme.
		/// </summary>
		/// <param name="path">The path that describes the Integer value to get.</param>
		/// <returns>The Integer associated with the specified path.</returns>
		public int GetInt(string path)
		{
			return (int)_getInt.Invoke(_theme, new object[] { path });
		}

		/// <summary>
		/// Obtains the specified Integer value from this theme.
		/// </summary>
		/// <param name="path">The path that describes the Integer value to get.</param>
		/// <param name="defaultValue">Default value to return in case the specified
		/// Integer was not created.</param>
		/// <returns>The Integer associated with the specified path.</returns>
		public int GetInt(string path, int defaultValue)
		{
			return HasValue(path) ? GetInt(path) : defaultValue;
		}

		/// <summary>
		/// Obtains the specified double value from this theme.
		/// </summary>
		/// <param name="path">The path that describes the double value to get.</param>
		/// <returns>The double value associated with the specified path.</returns>
		public double GetDouble(string path)
		{
			return (double)_getDouble.Invoke(_theme, new object[] { path });
		}

		/// <summary>
		/// Obtains the specified double value from this theme.
		/// </summary>
		/// <param name="path">The path that describes the double value to get.</param>
		/// <param name="defaultValue">Default value to return in case the specified
		/// Double was not created.</param>
		/// <returns>The double value associated with the specified path.</returns>
		public double GetDouble(string path, double defaultValue)
		{
			return HasValue(path) ? GetDouble(path) : defaultValue;
		}

		/// <summary>
		/// Obtains the specified color value from this theme.
		/// </summary>
		/// <param name="path">The path that describes the color to get.</param>
		public Color GetColor(string path)
		{
			return (Color)_getColor.Invoke(_theme, new object[] { path });
		}

		/// <summary>
		/// Obtains the specified color value from this theme.
		/// </summary>
		/// <param name="path">The path that describes the color to get.</param>
		/// <param name="defaultValue">Default value to return in case the specified
		/// color was not created.</param>
		/// <returns>The value associated with the path.</returns>
		public Color GetColor(string path, Color defaultValue)
		{
			return HasValue(path) ? GetColor(path) : defaultValue;
		}

		/// <summary>
		/// Obtains the specified color value from this theme and returns
		/// the defaultValue if the color is Empty or Transparent.
		/// </summary>
		/// <param name="path">The path that describes the color to get.</param>
		/// <param name="defaultValue">Default value to return in case the specified
		/// color was not created.</param>
		/// <returns>The value associated with the path.</returns>
		public Color GetColorNoTransparentOrEmpty(string path, Color defaultValue)
		{
			if (!HasValue(path))
				return defaultValue;

			Color color = GetColor(path);
			// Color equality also compares the known-colour state and the name. So
			// Color.FromArgb(0, 255, 255, 255) is not equal to Color.Transparent and is returned
			// as is.
			if (color == Color.Transparent || color == Color.Empty)
				return defaultValue;

			return color;
		}
		/// <summary>
		/// Obtains the specified enum from this theme.
		/// </summary>
		/// <param name="path">The path that describes the enum to get.</param>
		/// <returns>The enum associated with the path.</returns>
		public string GetEnum(string path)
		{
			return (string)_getEnumStr.Invoke(_theme, new object[] { path });
		}

		/// <summary>
		/// Obtains the specified enum from this theme.
		/// </summary>
		/// <param name="path">The path that describes the enum to get.</param>
		/// <param name="defaultValue">Default value to return in case the specified
		/// enum was not created.</param>
		/// <returns>The value associated with the path.</returns>
		public string GetEnum(string path, string defaultValue)
		{
			return HasValue(path) ? GetEnum(path) : defaultValue;
		}

		/// <summary>
		/// Obtains the specified enum from this theme.
		/// </summary>
		/// <param name="path">The path that describes the enum to get.</param>
		/// <param name="defaultValue">Default value to return in case the specified
		/// enum was not created.</param>
		/// <returns>The value associated with the path.</returns>
		public T GetEnum<T>(string path, T defaultValue)
		{
			// Unlike the other getters, every failure here falls back to defaultValue. That covers
			// a failed invocation, a null string, a name that Enum.Parse rejects, or T not being
			// an enum.
			if (!HasValue(path))
				return defaultValue;

			try
			{
				string enumStr = (string)_getEnumStr.Invoke(_theme, new object[] { path });
				// Enum.Parse is case-sensitive, so "left" does not match Left. It does accept
				// numeric strings and comma-separated names, so "3" parses even if no member has
				// that value.
				return (T)Enum.Parse(typeof(T), enumStr);
			}
			catch
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// Obtains the specified font from this theme.
		/// </summary>
		/// <param name="path">The path that describes the font to get.</param>
		public Font GetFont(string path)
		{
			return (Font)_getFont.Invoke(_theme, new object[] { path });
		}

		/// <summary>
		/// Obtains the specified font from this theme. If the font is not created returns a copy of 
		/// the defaultValue otherwise merges the font found with the defaultValue and returns a new font.
		/// </summary>
		/// <param name="path">The path that describes the font to get.</param>
		/// <param name="defaultValue">Default value to return in case the specified
		/// font was not created.</param>
		public Font GetFont(string path, Font defaultValue)
		{
			// There is no HasValue check here. Falling back to defaultValue is left to the theme's
			// own two-argument GetFont.
			return (Font)_getFontDef.Invoke(_theme, new object[] { path, defaultValue });
		}


		/// <summary>
		/// Obtains the specified font from this theme, and merges it with the font passed in as an argument.
		/// </summary>
		/// <param name="path">The path that describes the font to get.</param>
		/// <param name="defaultValue">Default value to be merged with the font that is returned. Also the font
		/// returned in case the specified font in not created.</param>
		/// <returns>The value associated with the path.</returns>
		public Font GetMergedFont(string path, Font defaultValue)
		{
			return (Font)_getMergedFont.Invoke(_theme, new object[] { path, defaultValue });
		}

		/// <summary>
		/// Obtains the specified Image from this theme.
		/// </summary>
		/// <param name="path">The path that describes the image to get.</param>
		public Image GetImage(string path)
		{
			return (Image)_getImage.Invoke(_theme, new object[] { path });
		}

		/// <summary>
		/// Obtains the specified Image from this theme.
		/// </summary>
		/// <param name="path">The path that describes the image to get.</param>
		/// <param name="defaultValue">Default value to return in case the specified
		/// image was not created.</param>
		/// <returns>The value associated with the path.</returns>
		public Image GetImage(string path, Image defaultValue)
		{
			return HasValue(path) ? GetImage(path) : defaultValue;
		}

		/// <summary>
		/// Obtains the specified blend from this theme.
		/// </summary>
		/// <param name="path">The path that describes the blend to get.</param>
		/// <returns>The blend associated with the path.</returns>
		public Blend GetBlend(string path)
		{
			return (Blend)_getBlend.Invoke(_theme, new object[] { path });
		}

		/// <summary>
		/// Obtains the specified blend from this theme.
		/// </summary>
		/// <param name="path">The path that describes the blend to get.</param>
		/// <param name="defaultValue">Default value to return in case the specified
		/// blend was not created.</param>
		/// <returns>The value associated with the path.</returns>
		public Blend GetBlend(string path, Blend defaultValue)
		{
			return HasValue(path) ? (Blend)_getBlend.Invoke(_theme, new object[] { path }) : defaultValue;
		}

		/// <summary>
		/// Obtains the specified colorblend from this theme.
		/// </summary>
		/// <param name="path">The path that describes the blend to get.</param>
		/// <returns>The colorblend associated with the path.</returns>
		public ColorBlend GetColorBlend(string path)
		{
			return (ColorBlend)_getColorBlend.Invoke(_theme, new object[] { path });
		}

		/// <summary>
		/// Obtains the specified colorblend from this theme.
		/// </summary>
		/// <param name="path">The path that describes the blend to get.</param>
		/// <param name="defaultValue">Default value to return in case the specified
		/// blend was not created.</param>
		/// <returns>The value associated with the path.</returns>
		public ColorBlend GetColorBlend(string path, ColorBlend defaultValue)
		{
			return HasValue(path) ? (ColorBlend)_getColorBlend.Invoke(_theme, new object[] { path }) : defaultValue;
		}

		/// <summary>
		/// Obtains the specified string from this theme.
		/// </summary>
		/// <param name="path">The path that describes the string to get.</param>
		/// <returns>The string associated with the specified path.</returns>
		public string GetString(string path)
		{
			return (string)_getString.Invoke(_theme, new object[] { path });
		}

		/// <summary>
		/// Obtains the specified string from this theme.
		/// </summary>
		/// <param name="path">The path that describes the string to get.</param>
		/// <param name="defaultValue">Default value to return in case the specified
		/// string was not created.</param>
		/// <returns>The value associated with the path.</returns>
		public string GetString(string path, string defaultValue)
		{
			return HasValue(path) ? GetString(path) : defaultValue;
		}

		/// <summary>
		/// Obtains the specified point from this theme.
		/// </summary>
		/// <param name="path">The path that describes the point to get.</param>
		/// <returns>The point associated with the specified path.</returns>
		public Point GetPoint(string path)
		{
			return (Point)_getPoint.Invoke(_theme, new object[] { path });
		}

		/// <summary>
		/// Obtains the specified point from this theme.
		/// </summary>
		/// <param name="path">The path that describes the point to get.</param>
		/// <param name="defaultValue">Default value to return in case the specified
		/// point was not created.</param>
		/// <returns>The value associated with the path.</returns>
		public Point GetPoint(string path, Point defaultValue)
		{
			return HasValue(path) ? GetPoint(path) : defaultValue;
		}

		/// <summary>
		/// Obtains the specified brush from this theme.
		/// </summary>
		/// <param name="path">The path that describes the brush to get.</param>
		/// <param name="defaultValue">Default value to return in case the specified
		/// brush was not created.</param>
		/// <returns>The value associated with the path.</returns>
		public ThemeBrushBase GetBrush(string path, ThemeBrushBase defaultValue)
		{
			// A theme without GetBackgroundBrushStr yields defaultValue. So do a null or empty
			// brush string and a string that ThemeBrushBase cannot decode.
			if (_getBackgroundBrushStr==null)
				return defaultValue;

			string themeBrushStr = (string)_getBackgroundBrushStr.Invoke(_theme, new object[] { path });
			if (string.IsNullOrEmpty(themeBrushStr))
				return defaultValue;

			ThemeBrushBase brush;
			if (!ThemeBrushBase.TryDecodeFromString(themeBrushStr, out brush))
				return defaultValue;

			return brush;
		}

		/// <summary>
		/// Indicates whether the theme at the path should not be applied.
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public bool IsHidden(string path)
		{
			return (bool)_isHidden.Invoke(_theme, new object[] { path });
		}

		/// <summary>
		/// Applied the theme to the object using its name. This object can
		/// be a control or any other object.
		/// </summary>
		/// <param name="obj">The object to apply the theme to.</param>
		/// <returns>True if the object was theme, false if the object do not have
		/// any property that could be themed.</returns>
		public bool ApplyThemeToObject(object obj)
		{
			if (_applyThemeToObject == null)
				return false;
			// Returns false when the theme lacks the method, the same result as an object with
			// nothing to theme.
			return (bool)_applyThemeToObject.Invoke(_theme, new object[] { obj });
		}

		/// <summary>
		/// Applies this theme to the control and all its child controls, including
		/// components such as ContextMenuStrip or C1TextBoxEditor.
		/// </summary>
		public void ApplyThemeToControlTree(Control root)
		{
			// A null predicate applies the theme to the whole tree.
			ApplyThemeToControlTree(root, null);
		}

		/// <summary>
		/// Applies this theme to the UI (User Interface) represented by the root control and its children, including
		/// components such as ContextMenuStrip or C1TextBoxEditor.
		/// </summary>
		/// <param name="root">The root of control three to style.</param>
		/// <param name="applyThemeToSubTree">Specifies whether to apply theme to the sub tree. 
		/// If null given, applies theme to all tree. In case when the predicate return false, 
		/// applies only BaseTheme (generic for all controls) to the UI without back color.</param>
		/// Another way to apply a theme to a single control is to use 
		/// <see cref="ApplyThemeToObject(object)"/>
		public void ApplyThemeToControlTree(Control root, Predicate<Control> applyThemeToSubTree)
		{
			// Does nothing when the theme lacks the method.
			if (_applyThemeToControlTree == null)
				return;
			_applyThemeToControlTree.Invoke(_theme, new object[] { root, applyThemeToSubTree });
		}

		/// <summary>
		/// Gets the version of the theme format supported.
		/// </summary>
		public Version FormatVersion
		{
			get
			{
				// Set only in the constructor.
				return _formatVersion;
			}
		}
	}
}
