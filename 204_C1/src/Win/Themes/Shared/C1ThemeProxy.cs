/*
 * Wraps a theme object of any type and reaches its lookup and apply methods through reflection, so
 * callers read typed values by path with no compile-time reference to the theme's type. The
 * constructor resolves each method once by name and exact parameter list, public or not, and
 * caches the MethodInfo. Each proxy method then invokes the cached method on the wrapped object
 * and casts the boxed result. Most overloads that take a default ask HasValue first and return the
 * default when the path holds nothing. The format version comes from a public static FormatVersion
 * property on the theme's type when it has one, else from a fixed initial version.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace C1.Win.Themes.Shared
{
    internal class C1ThemeProxy
	{
		/// <summary>
		/// The wrapped theme; every cached MethodInfo is invoked with it as the target, and all of
		/// them were resolved from its runtime type.
		/// </summary>
		object _theme;
		/// <summary>
		/// Fixed once in the constructor and never reread.
		/// </summary>
		Version _formatVersion;

        #region Private methods
        /// <summary>
        /// Parameter list shared by every lookup that takes only a path string; GetMethod matches
        /// it exactly, so a same-named method with other parameters is not picked up and the field
        /// stays null.
        /// </summary>
        private static Type[] s_Types = new Type[] { typeof(string) };
        /// <summary>
        /// Each field caches one method of the theme's runtime type, or null when that type has no
        /// instance method with that name and parameter list.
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
		private MethodInfo _applyThemeToObject;
		private MethodInfo _applyThemeToControlTree;
		private MethodInfo _isEmpty;
		private MethodInfo _isTreeEmpty;
		private MethodInfo _isHidden;

		public C1ThemeProxy(object theme)
		{
			_theme = theme;
			Type type = _theme.GetType();
			_hasValue = type.GetMethod("HasValue", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, s_Types, null);
			_getBool = type.GetMethod("GetBool", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, s_Types, null);
			_getInt = type.GetMethod("GetInt", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, s_Types, null);
			_getDouble = type.GetMethod("GetDouble", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, s_Types, null);
			_getColor = type.GetMethod("GetColor", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, s_Types, null);
			_getFont = type.GetMethod("GetFont", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, s_Types, null);
			// This lookup and the next both take (string, Font); the next reuses the name GetFont,
			// so the two-argument overload is told apart from the one-argument one only by its
			// parameter list.
			_getMergedFont = type.GetMethod("GetMergedFont", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(String), typeof(Font) }, null);
			_getFontDef = type.GetMethod("GetFont", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(string), typeof(Font) }, null);
			_getImage = type.GetMethod("GetImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, s_Types, null);
			_getEnumStr = type.GetMethod("GetEnumStr", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, s_Types, null);
			_getBlend = type.GetMethod("GetBlend", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, s_Types, null);
			_getString = type.GetMethod("GetString", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, s_Types, null);
			_getPoint = type.GetMethod("GetPoint", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, s_Types, null);
			_getColorBlend = type.GetMethod("GetColorBlend", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, s_Types, null);
			_getBackgroundBrushStr = type.GetMethod("GetBackgroundBrushStr", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, s_Types, null);
			_applyThemeToObject = type.GetMethod("ApplyThemeToObject", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(object) }, null);
			_applyThemeToControlTree = type.GetMethod("ApplyThemeToControlTree", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(Control), typeof(Predicate<Control>) }, null);
			_isEmpty = type.GetMethod("IsEmpty", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, s_Types, null);
			_isTreeEmpty = type.GetMethod("IsTreeEmpty", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, s_Types, null);
			_getThickness = type.GetMethod("GetThickness", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, s_Types, null);
			_isHidden = type.GetMethod("IsHidden", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, s_Types, null);

			// Only a public static property is looked for, so GetValue gets a null target; a theme
			// type without it is treated as having the initial format version.
			System.Reflection.PropertyInfo prop = type.GetProperty("FormatVersion", BindingFlags.Public | BindingFlags.Static);
			if(prop != null)
				_formatVersion = (Version)prop.GetValue(null, null);	// static member
			else
				_formatVersion = C1.Win.Themes.Shared.ThemeVersions.InitialFormatVersion;
		}		
		#endregion

		#region Proxy methods
		public bool IsEmpty(string path)
		{
			// Like every proxy call without a null check, this invokes the cached method directly;
			// an exception thrown inside the theme arrives wrapped in TargetInvocationException,
			// and the cast unboxes the result.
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

		public Padding GetThickness(string path, Padding defaultValue)
		{
			// Defaulted overloads ask HasValue first, so a path without a value returns
			// defaultValue and the typed getter is never called; when the value exists this costs
			// two reflective calls.
			if (HasValue(path))
				return (Padding)_getThickness.Invoke(_theme, new object[] { path });
			return defaultValue;
		}

		public bool GetBool(string path)
		{
			return (bool)_getBool.Invoke(_theme, new object[] { path });
		}

		public bool GetBool(string path, bool defaultValue)
		{ 
			if (HasValue(path))
				return GetBool(path);
			return defaultValue;
		}
		public int GetInt(string path)
		{
			return (int)_getInt.Invoke(_theme, new object[] { path });
		}

		public int GetInt(string path, int defaultValue)
		{ 
			if (HasValue(path))
				return GetInt(path);
			return defaultValue;
		}
		public double GetDouble(string path)
		{
			return (double)_getDouble.Invoke(_theme, new object[] { path });
		}

		public double GetDouble(string path, double defaultValue)
		{ 
			if (HasValue(path))
				return GetDouble(path);
			return defaultValue;
		}
		public Color GetColor(string path)
		{
			return (Color)_getColor.Invoke(_theme, new object[] { path });
		}

		public Color GetColor(string path, Color defaultValue)
		{ 
			if (HasValue(path))
				return GetColor(path);
			return defaultValue;
		}

		/// <summary>
		/// Returns color by path if it exists and not transparent or empty otherwise default value.
		/// </summary>
		public Color GetColorNoTransparentOrEmpty(string path, Color defaultValue)
		{
			if (!HasValue(path))
				return defaultValue;
			Color color = GetColor(path);
			// Color equality compares more than ARGB: a color built by Color.FromArgb with alpha
			// zero is not equal to Color.Transparent, so only the named Transparent and the Empty
			// value fall back here.
			if (color == Color.Transparent || color == Color.Empty)
				return defaultValue;
			return color;
		}

		public string GetEnum(string path)
		{
			return (string)_getEnumStr.Invoke(_theme, new object[] { path });
		}

		public string GetEnum(string path, string defaultValue)
		{ 
			if (HasValue(path))
				return GetEnum(path);
			return defaultValue;
		}

		public T GetEnum<T>(string path, T defaultValue)
		{
			if (!HasValue(path))
				return defaultValue;
			// The theme hands back the enum's name as text, which Enum.Parse matches
			// case-sensitively; for T = FontStyle, "Bold" gives FontStyle.Bold, while a name T
			// lacks, a null string or a non-enum T throws and is caught, returning defaultValue.
			try
			{
				string s = (string)_getEnumStr.Invoke(_theme, new object[] { path });
				return (T)Enum.Parse(typeof(T), s);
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

		public Font GetFont(string path, Font defaultValue)
		{
			// Unlike the other defaulted getters this skips HasValue and passes defaultValue to
			// the theme's own two-argument GetFont, so the theme decides when the fallback is
			// used.
			return (Font)_getFontDef.Invoke(_theme, new object[] { path, defaultValue });
		}

        public Font GetMergedFont(string path, Font defaultValue)
        {
            // Passes path and default to the theme's GetMergedFont; how the two fonts are combined
            // happens inside the theme.
            return (Font)_getMergedFont.Invoke(_theme, new object[] { path, defaultValue });
        }

		public Image GetImage(string path)
		{
			return (Image)_getImage.Invoke(_theme, new object[] { path });
		}

		public Image GetImage(string path, Image defaultValue)
		{ 
			if (HasValue(path))
				return GetImage(path);
			return defaultValue;
		}

		public Blend GetBlend(string path)
		{
			return (Blend)_getBlend.Invoke(_theme, new object[] { path });
		}

		public Blend GetBlend(string path, Blend defaultValue)
		{
			if (HasValue(path))
				return (Blend)_getBlend.Invoke(_theme, new object[] { path });
			return defaultValue;
		}

		public ColorBlend GetColorBlend(string path)
		{
			return (ColorBlend)_getColorBlend.Invoke(_theme, new object[] { path });
		}

		public ColorBlend GetColorBlend(string path, ColorBlend defaultValue)
		{
			if (HasValue(path))
				return (ColorBlend)_getColorBlend.Invoke(_theme, new object[] { path });
			return defaultValue;
		}

		public string GetString(string path)
		{
			return (string)_getString.Invoke(_theme, new object[] { path });
		}

		public string GetString(string path, string defaultValue)
		{
			if (HasValue(path))
				return GetString(path);
			return defaultValue;
		}

		public Point GetPoint(string path)
		{
			return (Point)_getPoint.Invoke(_theme, new object[] { path });
		}

		public Point GetPoint(string path, Point defaultValue)
		{
			if (HasValue(path))
				return GetPoint(path);
			return defaultValue;
		}

		public ThemeBrushBase GetBrush(string path, ThemeBrushBase defaultValue)
		{
			// The only getter that copes with a missing theme method: with no
			// GetBackgroundBrushStr, a null or empty result, or text ThemeBrushBase cannot decode,
			// defaultValue is returned; HasValue is not consulted.
			if (null == _getBackgroundBrushStr)
				return defaultValue;

			string s = (string)_getBackgroundBrushStr.Invoke(_theme, new object[] { path });
			if (string.IsNullOrEmpty(s))
				return defaultValue;

            ThemeBrushBase tb;
			if (!ThemeBrushBase.TryDecodeFromString(s, out tb))
				return defaultValue;

			return tb;
		}

		public bool IsHidden(string path)
		{
			return (bool)_isHidden.Invoke(_theme, new object[] { path });
		}

		public bool ApplyThemeToObject(object obj)
		{
			// Reports false when the theme type has no ApplyThemeToObject; otherwise returns the
			// theme's own answer.
			if (null == _applyThemeToObject)
				return false;

			return (bool)_applyThemeToObject.Invoke(_theme, new object[] { obj });
		}

		public void ApplyThemeToControlTree(Control root)
		{
			// Passes a null predicate; what that means for the traversal is decided by the theme's
			// method.
			ApplyThemeToControlTree(root, null);
		}

		public void ApplyThemeToControlTree(Control root, Predicate<Control> applyThemeToSubTree)
		{
			// Does nothing when the theme type lacks ApplyThemeToControlTree.
			if (null == _applyThemeToControlTree)
				return;

			_applyThemeToControlTree.Invoke(_theme, new object[] { root, applyThemeToSubTree });
		}

		public Version FormatVersion
		{
			get { return _formatVersion; }
		}		
		#endregion
	}
}
