/*
 * Wraps a theme object whose type is known only at run time and reads its values through
 * reflection, so this code never names the theme class. The constructor looks up each method by
 * name and parameter types, public or not, and reads an optional static FormatVersion property.
 * Every getter then invokes the cached MethodInfo with a string path. The overloads that take a
 * default value first ask HasValue and return the default when the path has no value, which costs
 * two reflective calls. A method the theme type lacks is stored as null; only GetBrush,
 * ApplyThemeToObject and ApplyThemeToControlTree test for that and fall back.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.Themes.Shared
{
	internal class C1ThemeProxy
	{
		/// <summary>
		/// Shared parameter list for the lookups that take a single string path.
		/// </summary>
		static Type[] s_Types = new Type[] { typeof(string) };
		object _theme;
		/// <summary>
		/// Format version of the theme type, or the initial version when that type has no such
		/// property.
		/// </summary>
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

		public C1ThemeProxy(object theme)
		{
			_theme = theme;
			Type t = _theme.GetType();
			_hasValue = t.GetMethod("HasValue", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);
			_getBool = t.GetMethod("GetBool", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);
			_getInt = t.GetMethod("GetInt", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);
			_getDouble = t.GetMethod("GetDouble", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);
			_getColor = t.GetMethod("GetColor", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);
			_getFont = t.GetMethod("GetFont", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);
			// GetMergedFont and the second GetFont overload both take a path and a fallback Font,
			// so the theme itself handles the default rather than a HasValue check here.
			_getMergedFont = t.GetMethod("GetMergedFont", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(string), typeof(Font) }, null);
			_getFontDef = t.GetMethod("GetFont", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(string), typeof(Font) }, null);
			_getImage = t.GetMethod("GetImage", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);
			_getEnumStr = t.GetMethod("GetEnumStr", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);
			_getBlend = t.GetMethod("GetBlend", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);
			_getString = t.GetMethod("GetString", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);
			_getPoint = t.GetMethod("GetPoint", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);
			_getColorBlend = t.GetMethod("GetColorBlend", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);
			_getBackgroundBrushStr = t.GetMethod("GetBackgroundBrushStr", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);
			_applyThemeToObject = t.GetMethod("ApplyThemeToObject", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(object) }, null);
			_applyThemeToControlTree = t.GetMethod("ApplyThemeToControlTree", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(Control), typeof(Predicate<Control>) }, null);
            _isEmpty = t.GetMethod("IsEmpty", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);
            _isTreeEmpty = t.GetMethod("IsTreeEmpty", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);
            _getThickness = t.GetMethod("GetThickness", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);
            _isHidden = t.GetMethod("IsHidden", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, s_Types, null);

            // The property is static, so it is read with a null target; only public members are
            // searched.
            PropertyInfo fv = t.GetProperty("FormatVersion", BindingFlags.Static | BindingFlags.Public);
			if (fv != null)
			{
				_formatVersion = (Version)fv.GetValue(null, null);
			}
			else
			{
				_formatVersion = ThemeVersions.InitialFormatVersion;
			}
		}

		public bool IsEmpty(string path)
		{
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
		/// Calls the theme directly after HasValue, where the other defaulted getters go through
		/// their one-argument overload; the result is the same.
		/// </summary>
		public Padding GetThickness(string path, Padding defaultValue)
		{
			if (HasValue(path))
			{
				return (Padding)_getThickness.Invoke(_theme, new object[] { path });
			}
			return defaultValue;
		}

		public bool GetBool(string path)
		{
			return (bool)_getBool.Invoke(_theme, new object[] { path });
		}

		public bool GetBool(string path, bool defaultValue)
		{
			if (HasValue(path))
			{
				return this.GetBool(path);
			}
			return defaultValue;
		}

		public int GetInt(string path)
		{
			return (int)_getInt.Invoke(_theme, new object[] { path });
		}

		public int GetInt(string path, int defaultValue)
		{
			if (HasValue(path))
			{
				return this.GetInt(path);
			}
			return defaultValue;
		}

		public double GetDouble(string path)
		{
			return (double)_getDouble.Invoke(_theme, new object[] { path });
		}

		public double GetDouble(string path, double defaultValue)
		{
			if (HasValue(path))
			{
				return this.GetDouble(path);
			}
			return defaultValue;
		}

		public Color GetColor(string path)
		{
			return (Color)_getColor.Invoke(_theme, new object[] { path });
		}

		public Color GetColor(string path, Color defaultValue)
		{
			if (HasValue(path))
			{
				return this.GetColor(path);
			}
			return defaultValue;
		}

		/// <summary>
		/// Treats Transparent and Empty like a missing value and returns defaultValue for them.
		/// </summary>
		public Color GetColorNoTransparentOrEmpty(string path, Color defaultValue)
		{
			if (HasValue(path))
			{
				Color c = GetColor(path);
				if (c == Color.Transparent || c == Color.Empty)
				{
					return defaultValue;
				}
				return c;
			}
			return defaultValue;
		}

		/// <summary>
		/// Returns the enum value as the theme's string and leaves parsing to the caller.
		/// </summary>
		public string GetEnum(string path)
		{
			return (string)_getEnumStr.Invoke(_theme, new object[] { path });
		}

		public string GetEnum(string path, string defaultValue)
		{
			if (HasValue(path))
			{
				return this.GetEnum(path);
			}
			return defaultValue;
		}

		/// <summary>
		/// Parses the theme string with Enum.Parse, which matches names case-sensitively and also
		/// accepts numeric strings. Any failure, such as a name T lacks or a null string, falls
		/// back to defaultValue. For example, with T = StringAlignment, "Center" gives
		/// StringAlignment.Center, while "Middle" returns the default.
		/// </summary>
		public T GetEnum<T>(string path, T defaultValue)
		{
			if (!HasValue(path))
			{
				return defaultValue;
			}
			try
			{
				string s = (string)_getEnumStr.Invoke(_theme, new object[] { path });
				return (T)Enum.Parse(typeof(T), s);
			}
			catch
			{ }
			return defaultValue;
		}
		
		public Font GetFont(string path)
		{
			return (Font)_getFont.Invoke(_theme, new object[] { path });
		}

		/// <summary>
		/// No HasValue check is made here: the fallback Font is handed to the theme's own
		/// two-argument GetFont.
		/// </summary>
		public Font GetFont(string path, Font defaultValue)
		{
			return (Font)_getFontDef.Invoke(_theme, new object[] { path, defaultValue });
		}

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
				return this.GetImage(path);
			}
			return defaultValue;
		}

		public Blend GetBlend(string path)
		{
			return (Blend)_getBlend.Invoke(_theme, new object[] { path });
		}

		public Blend GetBlend(string path, Blend defaultValue)
		{
			if (HasValue(path))
			{
				return (Blend)_getBlend.Invoke(_theme, new object[] { path });
			}
			return defaultValue;
		}

		public ColorBlend GetColorBlend(string path)
		{
			return (ColorBlend)_getColorBlend.Invoke(_theme, new object[] { path });
		}

		public ColorBlend GetColorBlend(string path, ColorBlend defaultValue)
		{
			if (HasValue(path))
			{
				return (ColorBlend)_getColorBlend.Invoke(_theme, new object[] { path });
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
				return this.GetString(path);
			}
			return defaultValue;
		}

		public Point GetPoint(string path)
		{
			return (Point)_getPoint.Invoke(_theme, new object[] { path });
		}

		public Point GetPoint(string path, Point defaultValue)
		{
			if (HasValue(path))
			{
				return this.GetPoint(path);
			}
			return defaultValue;
		}
		
		/// <summary>
		/// Reads the brush as an encoded string and decodes it with ThemeBrushBase. A missing theme
		/// method, a null or empty string, or a string that does not decode each return
		/// defaultValue. No HasValue check is made first.
		/// </summary>
		public ThemeBrushBase GetBrush(string path, ThemeBrushBase defaultValue)
		{
			if (_getBackgroundBrushStr == null)
			{
				return defaultValue;
			}
			string s = (string)_getBackgroundBrushStr.Invoke(_theme, new object[] { path });
			if (string.IsNullOrEmpty(s))
			{
				return defaultValue;
			}
			ThemeBrushBase br;
			if (!ThemeBrushBase.TryDecodeFromString(s, out br))
			{
				return defaultValue;
			}
			return br;
		}

		public bool IsHidden(string path)
		{
			return (bool)_isHidden.Invoke(_theme, new object[] { path });
		}

		/// <summary>
		/// Returns false without calling anything when the theme type has no ApplyThemeToObject;
		/// otherwise it returns the theme's own result.
		/// </summary>
		public bool ApplyThemeToObject(object obj)
		{
			if (this._applyThemeToObject == null)
			{
				return false;
			}
			return (bool)_applyThemeToObject.Invoke(_theme, new object[] { obj });
		}

		public void ApplyThemeToControlTree(Control root)
		{
			// A null predicate is passed through to the theme unchanged.
			this.ApplyThemeToControlTree(root, null);
		}

		/// <summary>
		/// Does nothing when the theme type lacks a matching ApplyThemeToControlTree.
		/// </summary>
		public void ApplyThemeToControlTree(Control root, Predicate<Control> applyThemeToSubTree)
		{
			if (this._applyThemeToControlTree == null)
			{
				return;
			}
			this._applyThemeToControlTree.Invoke(_theme, new object[] { root, applyThemeToSubTree });
		}

		public Version FormatVersion
		{
			get
			{
				return _formatVersion;
			}
		}
	}
}
