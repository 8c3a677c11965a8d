/*
 * Wraps a theme object whose type is known only at run time and reads its values through
 * reflection, so callers can ask for typed settings by path string without a compile-time
 * reference to that type. The constructor looks up each method once by name and exact parameter
 * types and caches the resulting MethodInfo. Each getter then invokes the cached method on the
 * stored theme and casts the boxed result to the expected type. Overloads that take a default
 * value first ask HasValue and read the path only when it reports a value. Font overloads with a
 * default instead hand the default to the theme itself.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Themes.Shared
{
	internal class C1ThemeProxy
	{
		/// <summary>
		/// The wrapped theme instance; every reflected call targets it.
		/// </summary>
		private object _theme;

		/// <summary>
		/// Set once in the constructor and never changed afterwards.
		/// </summary>
		private Version _formatVersion;

		/// <summary>
		/// Static parameter signature shared by every lookup of a method that takes a single string
		/// path.
		/// </summary>
		static private Type[] s_Types = new Type[] { typeof(string) };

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
		private MethodInfo _applyThemeToObject;
		private MethodInfo _applyThemeToControlTree;
		private MethodInfo _isEmpty;
		private MethodInfo _isTreeEmpty;
		private MethodInfo _isHidden;

		/// <summary>
		/// A lookup that finds no match leaves its field null. Only GetBrush, ApplyThemeToObject
		/// and ApplyThemeToControlTree test for null before invoking.
		/// </summary>
		public C1ThemeProxy(object theme)
		{
			this._theme = theme;
			// GetType gives the runtime type, so with these binding flags both public and
			// non-public instance methods of the concrete theme class are found.
			Type type = _theme.GetType();

			//"bool HasValue(string path)"
			_hasValue = type.GetMethod("HasValue", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);

			//"bool GetBool(string path)"
			_getBool = type.GetMethod("GetBool", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);

			//"int GetInt(string path)"
			_getInt = type.GetMethod("GetInt", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);

			//"double GetDouble(string path)"
			_getDouble = type.GetMethod("GetDouble", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);


			//"Color GetColor(string path)"
			_getColor = type.GetMethod("GetColor", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);

			//"Font GetFont(string path)"
			_getFont = type.GetMethod("GetFont", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);

			//"Font GetFont(string path, Font defaultValue)"
			_getMergedFont = type.GetMethod("GetMergedFont",
				BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null,
				new Type[] { typeof(string), typeof(Font) }, null);

			// Uses the same name as _getFont, but the (string, Font) parameter list selects the
			// two-argument overload instead of the single-string one.
			_getFontDef = type.GetMethod("GetFont",
				BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null,
				new Type[] { typeof(string), typeof(Font) }, null);

			//"Image GetImage(string path)"
			_getImage = type.GetMethod("GetImage", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);

			//"string GetEnum(string path)"
			_getEnumStr = type.GetMethod("GetEnumStr", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);

			//"Blend GetBlend(string path)"
			_getBlend = type.GetMethod("GetBlend", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);

			//"string GetString(string path)"
			_getString = type.GetMethod("GetString", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);

			//"Point GetPoint(string path)"
			_getPoint = type.GetMethod("GetPoint", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);

			//"ColorBlend GetColorBlend(string path)"
			_getColorBlend = type.GetMethod("GetColorBlend", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);

			// Returns the brush as a string; GetBrush decodes it.
			_getBackgroundBrushStr = type.GetMethod("GetBackgroundBrushStr", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);

			// bool ApplyThemeToObject(object obj)
			_applyThemeToObject = type.GetMethod("ApplyThemeToObject", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(object) }, null);

			//"void ApplyThemeToControlTree(Control root)"
			_applyThemeToControlTree = type.GetMethod("ApplyThemeToControlTree", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(Control), typeof(Predicate<Control>) }, null);

			//"public bool IsEmpty(string path)"
			_isEmpty = type.GetMethod("IsEmpty", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);

			//"public bool IsTreeEmpty(string path)"
			_isTreeEmpty = type.GetMethod("IsTreeEmpty", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);

			//"Padding GetThickness(string path)"
			_getThickness = type.GetMethod("GetThickness", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);

			//"bool IsHidden(string path)"
			_isHidden = type.GetMethod("IsHidden", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);

			//"Format Format Version"
			PropertyInfo piFormatVersion = type.GetProperty("FormatVersion", BindingFlags.Public | BindingFlags.Static);
			// FormatVersion is looked up as a public static property, so GetValue is passed null
			// as its target. A theme type without that property is given
			// ThemeVersions.InitialFormatVersion.
			if (piFormatVersion != null)
			{
				_formatVersion = (Version)piFormatVersion.GetValue(null, null);
			}
			else
			{
				_formatVersion = ThemeVersions.InitialFormatVersion;
			}
		}

		public bool IsEmpty(string path)
		{
			// Invoke returns a boxed object, so this unboxing cast works only when the theme
			// method returns exactly bool.
			return (bool)_isEmpty.Invoke(_theme, new object[] { path });
		}

		public bool IsTreeEmpty(string path)
		{
			return (bool)_isTreeEmpty.Invoke(_theme, new object[] { path });
		}

		public bool HasValue(string path)
		{
			return (bool)_hasValue.Invoke(_theme, new object[] { path });
		}

		public Padding GetThickness(string path)
		{
			return (Padding)_getThickness.Invoke(_theme, new object[] { path });
		}

		/// <summary>
		/// Invokes the cached method directly rather than calling the one-argument overload, which
		/// gives the same result.
		/// </summary>
		public Padding GetThickness(string path, Padding defaultValue)
		{
			if (HasValue(path))
			{
				return (Padding)_getThickness.Invoke(_theme, new object[] { path });
			}
			else
			{
				return defaultValue;
			}
		}

		public bool GetBool(string path)
		{
			return (bool)_getBool.Invoke(_theme, new object[] { path });
		}

		/// <summary>
		/// Same pattern as the other default overloads: the path is read only when HasValue is
		/// true, so a missing value never reaches GetBool.
		/// </summary>
		public bool GetBool(string path, bool defaultValue)
		{
			if (HasValue(path))
			{
				return (GetBool(path));
			}
			else
			{
				return defaultValue;
			}
		}

		public int GetInt(string path)
		{
			return (int)_getInt.Invoke(_theme, new object[] { path });
		}

		public int GetInt(string path, int defaultValue)
		{
			if (HasValue(path))
			{
				return (GetInt(path));
			}
			else
			{
				return defaultValue;
			}
		}

		public double GetDouble(string path)
		{
			return (double)_getDouble.Invoke(_theme, new object[] { path });
		}

		public double GetDouble(string path, double defaultValue)
		{
			if (HasValue(path))
			{
				return (GetDouble(path));
			}
			else
			{
				return defaultValue;
			}
		}

		public Color GetColor(string path)
		{
			return (Color)_getColor.Invoke(_theme, new object[] { path });
		}

		public Color GetColor(string path, Color defaultValue)
		{
			if (HasValue(path))
			{
				return (GetColor(path));
			}
			else
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// Treats a transparent or empty theme color as unset. For example, Color.Transparent gives
		/// defaultValue and Color.Red is returned as is. Color equality also compares the
		/// known-color state, so Color.FromArgb(0, 255, 255, 255) does not equal Color.Transparent
		/// and is returned.
		/// </summary>
		public Color GetColorNoTransparentOrEmpty(string path, Color defaultValue)
		{
			if (!HasValue(path))
				return defaultValue;

			Color c = GetColor(path);

			if ((c == Color.Transparent) || (c == Color.Empty))
				return defaultValue;

			return c;
		}

		public string GetEnum(string path)
		{
			return (string)_getEnumStr.Invoke(_theme, new object[] { path });
		}

		public string GetEnum(string path, string defaultValue)
		{
			if (HasValue(path))
			{
				return (GetEnum(path));
			}
			else
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// Reads the string form and converts it to T by name with Enum.Parse, which is
		/// case-sensitive. For example, with T as FontStyle, "Bold" gives FontStyle.Bold and "Bold,
		/// Italic" gives the combined flags. "bold", a null string, or a T that is not an enum
		/// throws, and the catch turns that into defaultValue.
		/// </summary>
		public T GetEnum<T>(string path, T defaultValue)
		{
			if (!HasValue(path))
			{
				return defaultValue;
			}

			try
			{
				string sValue = (string)_getEnumStr.Invoke(_theme, new object[] { path });
				return (T)Enum.Parse(typeof(T), sValue);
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
		/// Unlike the other default overloads, this one does not call HasValue. It passes the
		/// default to the theme's two-argument GetFont, and that method decides when the default is
		/// used.
		/// </summary>
		public Font GetFont(string path, Font defaultValue)
		{
			return (Font)_getFontDef.Invoke(_theme, new object[] { path, defaultValue });
		}

		/// <summary>
		/// Like the font overload above, the default goes to the theme method, which does the
		/// merging.
		/// </summary>
		public Font GetMergedFont(string path, Font defaultValue)
		{
			return (Font)_getMergedFont.Invoke(_theme, new object[] { path, defaultValue });
		}

		public Image GetImage(string path)
		{
			return (Image)_getImage.Invoke(_theme, new object[] { path });
		}

		public Image GetImage(string path, Image defaultValue)
		{
			if (HasValue(path))
			{
				return (GetImage(path));
			}
			else
			{
				return defaultValue;
			}
		}

		public System.Drawing.Drawing2D.Blend GetBlend(string path)
		{
			return (System.Drawing.Drawing2D.Blend)_getBlend.Invoke(_theme, new object[] { path });
		}

		public System.Drawing.Drawing2D.Blend GetBlend(string path, System.Drawing.Drawing2D.Blend defaultValue)
		{
			if (HasValue(path))
			{
				return (System.Drawing.Drawing2D.Blend)_getBlend.Invoke(_theme, new object[] { path });
			}

			return defaultValue;
		}

		public System.Drawing.Drawing2D.ColorBlend GetColorBlend(string path)
		{
			return (System.Drawing.Drawing2D.ColorBlend)_getColorBlend.Invoke(_theme, new object[] { path });
		}

		public System.Drawing.Drawing2D.ColorBlend GetColorBlend(string path, System.Drawing.Drawing2D.ColorBlend defaultValue)
		{
			if (HasValue(path))
			{
				return (System.Drawing.Drawing2D.ColorBlend)_getColorBlend.Invoke(_theme, new object[] { path });
			}

			return defaultValue;
		}

		public string GetString(string path)
		{
			return (string)_getString.Invoke(_theme, new object[] { path });
		}

		public string GetString(string path, string defaultValue)
		{
			if (HasValue(path))
			{
				return GetString(path);
			}
			else
			{
				return defaultValue;
			}
		}

		public Point GetPoint(string path)
		{
			return (Point)_getPoint.Invoke(_theme, new object[] { path });
		}

		public Point GetPoint(string path, Point defaultValue)
		{
			if (HasValue(path))
			{
				return GetPoint(path);
			}
			else
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// Needs no HasValue check. A missing method, a null or empty brush string, or a string
		/// that ThemeBrushBase.TryDecodeFromString rejects each yields defaultValue.
		/// </summary>
		public ThemeBrushBase GetBrush(string path, ThemeBrushBase defaultValue)
		{
			if (this._getBackgroundBrushStr == null) return defaultValue;
			string sBrush = (string)_getBackgroundBrushStr.Invoke(_theme, new object[] { path });
			if (String.IsNullOrEmpty(sBrush)) return defaultValue;

			ThemeBrushBase tb;
			if (!ThemeBrushBase.TryDecodeFromString(sBrush, out tb)) return defaultValue;

			return tb;
		}

		public bool IsHidden(string path)
		{
			return (bool)_isHidden.Invoke(_theme, new object[] { path });
		}

		#region Extended Object Themeing
		/// <summary>
		/// A false result means either that the theme type has no ApplyThemeToObject method or that
		/// the method itself returned false.
		/// </summary>
		public bool ApplyThemeToObject(object obj)
		{
			// version availability check
			if (_applyThemeToObject == null) return false;
			return (bool)_applyThemeToObject.Invoke(_theme, new object[] { obj });
		}
		#endregion

		// This will apply the Control's Tree
		public void ApplyThemeToControlTree(Control root)
		{
			// Passes a null predicate; the theme's method decides what a null predicate means for
			// subtrees.
			ApplyThemeToControlTree(root, null);
		}

		// This will apply control's tree
		public void ApplyThemeToControlTree(Control root, Predicate<Control> applyThemeToSubTree)
		{
			// version availability check
			if (_applyThemeToControlTree == null) return;

			// Any return value of the reflected method is discarded.
			_applyThemeToControlTree.Invoke(_theme, new object[] { root, applyThemeToSubTree });
		}

		/// <summary>
		/// Fixed at construction from the theme type's static property or the initial format
		/// version.
		/// </summary>
		public Version FormatVersion { get { return _formatVersion; } }
	}
}
