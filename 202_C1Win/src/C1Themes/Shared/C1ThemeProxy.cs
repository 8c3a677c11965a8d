/*
 * Wraps a theme object of any type and calls its members through reflection. The constructor looks
 * up each method once by name and parameter types, covering public and non-public instance
 * members. Each public method then invokes the matching method against the wrapped theme.
 * Overloads that take a default first ask HasValue and return the default when the path has no
 * value. The format version comes from a static FormatVersion property when the type has one and
 * from ThemeVersions.InitialFormatVersion otherwise.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;

namespace C1.Win.C1Themes.Shared
{
	/// <summary>
	/// Uses reflection to access a theme object, so that
	/// functionally compatible changes in the theme API are tolerated.
	/// </summary>
	internal class C1ThemeProxy
	{
		#region Fields

		/// <summary>
		/// The wrapped theme; every cached method is invoked on this instance.
		/// </summary>
		private object _theme;
		private System.Version _formatVersion;

		/// <summary>
		/// Cached lookups for the value getters, most with a single string path parameter. A lookup
		/// that finds no matching signature leaves its field null.
		/// </summary>
		private MethodInfo _hasValue;
		private MethodInfo _getBool;
		private MethodInfo _getInt;
		private MethodInfo _getDouble;
		private MethodInfo _getColor;
		private MethodInfo _getFont;
		private MethodInfo _getMergedFont;
		private MethodInfo _getFontDef;
		private MethodInfo _getImage;
		private MethodInfo _getEnumStr;
		private MethodInfo _getBlend;
		private MethodInfo _getColorBlend;
		private MethodInfo _getString;
		private MethodInfo _getPoint;
		private MethodInfo _getThickness;
		private MethodInfo _getBackgroundBrushStr;

		/// <summary>
		/// Lookups for theme application and for the emptiness and hidden checks. GetBrush and both
		/// ApplyTheme methods test their field for null and fall back instead of invoking.
		/// </summary>
		private MethodInfo _applyThemeToObject;
		private MethodInfo _applyThemeToControlTree;
		private MethodInfo _isEmpty;
		private MethodInfo _isTreeEmpty;
		private MethodInfo _isHidden;
		#endregion

		#region Constructor

		/// <summary>
		/// The theme must not be null, since its runtime type is read at once.
		/// </summary>
		public C1ThemeProxy(object theme)
		{
			this._theme = theme;
			var type = _theme.GetType();

			_hasValue = type.GetMethod("HasValue", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);
			_getBool = type.GetMethod("GetBool", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);
			_getInt = type.GetMethod("GetInt", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);
			_getDouble = type.GetMethod("GetDouble", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);
			_getColor = type.GetMethod("GetColor", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);
			_getFont = type.GetMethod("GetFont", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);
			// Looks up the two-argument (string, Font) overloads. _getFontDef is GetFont with a
			// default font, kept apart from the one-argument _getFont.
			_getMergedFont = type.GetMethod("GetMergedFont", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, new System.Type[] { typeof(string), typeof(Font) }, null);
			_getFontDef = type.GetMethod("GetFont", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, new System.Type[] { typeof(string), typeof(Font) }, null);
			_getImage = type.GetMethod("GetImage", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);
			_getEnumStr = type.GetMethod("GetEnumStr", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);
			_getBlend = type.GetMethod("GetBlend", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);
			_getString = type.GetMethod("GetString", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);
			_getPoint = type.GetMethod("GetPoint", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);
			_getColorBlend = type.GetMethod("GetColorBlend", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);
			_getBackgroundBrushStr = type.GetMethod("GetBackgroundBrushStr", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);

			 _applyThemeToObject = type.GetMethod("ApplyThemeToObject", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, new Type[] { typeof(object) }, null);
			 // Needs a (Control, Predicate<Control>) overload; a theme type without one leaves
			 // ApplyThemeToControlTree doing nothing.
			 _applyThemeToControlTree = type.GetMethod("ApplyThemeToControlTree", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, new Type[] { typeof(Control), typeof(System.Predicate<Control>) }, null);			 
			_isEmpty = type.GetMethod("IsEmpty", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);
			_isTreeEmpty = type.GetMethod("IsTreeEmpty", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);
			
			_getThickness = type.GetMethod("GetThickness", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);
			
			_isHidden = type.GetMethod("IsHidden", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, s_Types, null);
			// The property is static, so it is read with a null target.
			PropertyInfo formatVersionProp = type.GetProperty("FormatVersion", BindingFlags.Static | BindingFlags.Public);
			if (formatVersionProp != null)
			{
				this._formatVersion = (System.Version)formatVersionProp.GetValue(null, null);
			}
			else
			{
				this._formatVersion = ThemeVersions.InitialFormatVersion;
			}
		}
		#endregion

		#region Public implementation

		public bool IsEmpty(string path)
		{
			return (bool)_isEmpty.Invoke(_theme, new object[]{path});
		}

		public bool IsTreeEmpty(string path)
		{
			return (bool)_isTreeEmpty.Invoke(_theme, new object[] { path });
		}

		/// <summary>
		/// Every default-taking getter except GetFont, GetMergedFont and GetBrush calls this first.
		/// </summary>
		public bool HasValue(string path)
		{
			return (bool)_hasValue.Invoke(_theme, new object[] { path });
		}

		public Padding GetThickness(string path)
		{
			return (Padding)_getThickness.Invoke(_theme, new object[] { path });
		}

		public Padding GetThickness(string path, Padding defaultValue)
		{
			if (!HasValue(path))
				return defaultValue;
			return (Padding)_getThickness.Invoke(_theme, new object[] { path });
		}

		public bool GetBool(string path)
		{
			return (bool)_getBool.Invoke(_theme, new object[] { path });
		}

		/// <summary>
		/// Asking first means a lookup makes two reflective calls. When the path has no value, the
		/// theme's GetBool is never called and the default comes back directly.
		/// </summary>
		public bool GetBool(string path, bool defaultValue)
		{
			if (!HasValue(path))
				return defaultValue;
			return GetBool(path);
		}

		public int GetInt(string path)
		{
			return (int)_getInt.Invoke(_theme, new object[] { path });
		}

		public int GetInt(string path, int defaultValue)
		{
			if (!HasValue(path))
				return defaultValue;
			return GetInt(path);
		}

		public double GetDouble(string path)
		{
			return (double)_getDouble.Invoke(_theme, new object[] { path });
		}

		public double GetDouble(string path, double defaultValue)
		{
			if (!HasValue(path))
				return defaultValue;
			return GetDouble(path);
		}

		public Color GetColor(string path)
		{
			return (Color)_getColor.Invoke(_theme, new object[] { path });
		}

		public Color GetColor(string path, Color defaultValue)
		{
			if (!HasValue(path))
				return defaultValue;
			return GetColor(path);
		}

		/// <summary>
		/// Treats Transparent and Empty as not set. For example, a path holding Transparent returns
		/// defaultValue, just as a missing path does.
		/// </summary>
		public Color GetColorNoTransparentOrEmpty(string path, Color defaultValue)
		{
			if (!HasValue(path))
				return defaultValue;
			Color color = GetColor(path);
			if (color == Color.Transparent || color == Color.Empty)
				return defaultValue;
			return color;
		}

		/// <summary>
		/// Returns the theme's raw enum text without parsing it.
		/// </summary>
		public string GetEnum(string path)
		{
			return (string)_getEnumStr.Invoke(_theme, new object[] { path });
		}

		public string GetEnum(string path, string defaultValue)
		{
			if (!HasValue(path))
				return defaultValue;
			return GetEnum(path);
		}

		/// <summary>
		/// Parses the theme text as a member name of T. Any failure returns defaultValue, including
		/// a null or unknown name or a T that is not an enum. For example, "Center" read as
		/// ContentAlignment fails because that enum has MiddleCenter but no Center, so the default
		/// comes back.
		/// </summary>
		public T GetEnum<T>(string path, T defaultValue)
		{
			if (!HasValue(path))
				return defaultValue;
			try
			{
				string s = (string)_getEnumStr.Invoke(_theme, new object[] { path });
				return (T)System.Enum.Parse(typeof(T), s);
			}
			catch
			{
				return defaultValue;
			}
		}

		public Font GetFont(string path)
		{
			return (Font)_getFont.Invoke(_theme, new object[] { path });
		}

		/// <summary>
		/// Skips HasValue and passes the default to the theme's own two-argument GetFont, which
		/// decides when to use it.
		/// </summary>
		public Font GetFont(string path, Font defaultValue)
		{
			return (Font) _getFontDef.Invoke(_theme, new object[] { path, defaultValue } );
		}

		/// <summary>
		/// Passes the default font to the theme's GetMergedFont; how the two are combined is up to
		/// the theme.
		/// </summary>
		public Font GetMergedFont(string path, Font defaultValue)
		{
			return (Font) _getMergedFont.Invoke(_theme, new object[] { path, defaultValue } );
		}

		public Image GetImage(string path)
		{
			return (Image)_getImage.Invoke(_theme, new object[] { path });
		}

		public Image GetImage(string path, Image defaultValue)
		{
			if (!HasValue(path))
				return defaultValue;
			return GetImage(path);
		}

		public System.Drawing.Drawing2D.Blend GetBlend(string path)
		{
			return (System.Drawing.Drawing2D.Blend)_getBlend.Invoke(_theme, new object[] { path });
		}

		/// <summary>
		/// Invokes the theme directly rather than calling GetBlend(path), but the result is the
		/// same.
		/// </summary>
		public System.Drawing.Drawing2D.Blend GetBlend(string path, System.Drawing.Drawing2D.Blend defaultValue)
		{
			if (!HasValue(path))
				return defaultValue;
			return (System.Drawing.Drawing2D.Blend)_getBlend.Invoke(_theme, new object[] { path });
		}

		public System.Drawing.Drawing2D.ColorBlend GetColorBlend(string path)
		{
			return (System.Drawing.Drawing2D.ColorBlend)_getColorBlend.Invoke(_theme, new object[] { path });
		}

		public System.Drawing.Drawing2D.ColorBlend GetColorBlend(string path, System.Drawing.Drawing2D.ColorBlend defaultValue)
		{
			if (!HasValue(path))
				return defaultValue;
			return (System.Drawing.Drawing2D.ColorBlend)_getColorBlend.Invoke(_theme, new object[] { path });
		}

		public string GetString(string path)
		{
			return (string)_getString.Invoke(_theme, new object[] { path });
		}

		public string GetString(string path, string defaultValue)
		{
			if (!HasValue(path))
				return defaultValue;
			return GetString(path);
		}

		public Point GetPoint(string path)
		{
			return (Point)_getPoint.Invoke(_theme, new object[] { path });
		}

		public Point GetPoint(string path, Point defaultValue)
		{
			if (!HasValue(path))
				return defaultValue;
			return GetPoint(path);
		}

		/// <summary>
		/// Returns defaultValue in any of three cases: the theme type has no GetBackgroundBrushStr,
		/// the returned text is null or empty, or ThemeBrushBase cannot decode it. No HasValue
		/// check is made.
		/// </summary>
		public ThemeBrushBase GetBrush(string path, ThemeBrushBase defaultValue)
		{
			if (_getBackgroundBrushStr == null)
				return defaultValue;
			string str = (string)_getBackgroundBrushStr.Invoke(_theme, new object[] { path });
			if (string.IsNullOrEmpty(str))
				return defaultValue;
			ThemeBrushBase brush;
			if (!ThemeBrushBase.TryDecodeFromString(str, out brush))
				return defaultValue;
			return brush;
		}

		public bool IsHidden(string path)
		{
			return (bool)_isHidden.Invoke(_theme, new object[] { path });
		}

		/// <summary>
		/// Returns false when the theme type has no such method; otherwise returns the theme's own
		/// result.
		/// </summary>
		public bool ApplyThemeToObject(object obj)
		{
			if (_applyThemeToObject == null) return false;
			return (bool)_applyThemeToObject.Invoke(_theme, new object[] { obj });
		}

		/// <summary>
		/// A null predicate is passed on unchanged, leaving it to the theme to decide which
		/// subtrees to skip.
		/// </summary>
		public void ApplyThemeToControlTree(Control root)
		{
			ApplyThemeToControlTree(root, null);
		}

		public void ApplyThemeToControlTree(Control root, System.Predicate<Control> applyThemeToSubTree)
		{
			if (_applyThemeToControlTree == null) return;
			_applyThemeToControlTree.Invoke(_theme, new object[] { root, applyThemeToSubTree });
		}

		public Version FormatVersion
		{
			get { return this._formatVersion; }
		}

		#endregion

		#region Private members

		/// <summary>
		/// Parameter list for the single string path lookups. As a static field it is set before
		/// the first instance constructor uses it.
		/// </summary>
		static readonly System.Type[] s_Types = new System.Type[] { typeof(string) };
		#endregion

	}
}
