using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Reflection;
using C1.Framework;
using C1.Win.Schedule.Localization;
using C1.Win.SuperTooltip;
using C1.Win.Design;

namespace C1.Win.Schedule.UI {
	/// <summary>
	/// This is a base class for all schedule themes.
	/// </summary>
	[ToolboxItem(false)]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	public class BaseTheme : Theme, IComponent {

		/// <summary>
		/// Internal event are used for theme synchronization only.
		/// </summary>
		internal event PropertyChangedEventHandler ThemeChanged;

		/// <summary>
		/// Reference for next button image.
		/// </summary>
		[CLSCompliant(false)]
		protected Image _nextImage;
		/// <summary>
		/// Reference For prev button image.
		/// </summary>
		[CLSCompliant(false)]
		protected Image _prevImage;
		/// <summary>
		/// Temporary image for next button (till an image is replaced).
		/// </summary>
		[CLSCompliant(false)]
		protected char _nextChar = '4';
		/// <summary>
		/// Temporary image for prev button (till an image is replaced).
		/// </summary>
		[CLSCompliant(false)]
		protected char _prevChar = '3';
		internal BackgroundGradient _toolTipBackgroundGradient = BackgroundGradient.Buttons;
		[CLSCompliant(false)]
		protected bool _toolTipRoundedCorners = false;
		
		internal VisualStyle _themeStyle;

		[CLSCompliant(false)]
		protected bool _locked = false;
		/// <summary>
		/// SetVisualStyle and the constructor index this map, so a style missing from it throws
		/// KeyNotFoundException.
		/// </summary>
		internal static readonly Dictionary<VisualStyle, String> DefaultThemeNames = new Dictionary<VisualStyle, string>();

		static BaseTheme() {
			DefaultThemeNames.Add(VisualStyle.System, "System");
			DefaultThemeNames.Add(VisualStyle.Default, "Default");
			DefaultThemeNames.Add(VisualStyle.Custom, string.Empty);
		}

		/// <summary>
		/// A new theme starts with the System style and always contains "Common" and "Button".
		/// BaseFont reads "Common".
		/// </summary>
		public BaseTheme() {
			_themeStyle = VisualStyle.System;
			Name = DefaultThemeNames[VisualStyle.System];
			Add(new Style("Common"));
			Add(new Style("Button"));
		}

		internal void SetVisualStyle(VisualStyle style) {
			_themeStyle = style;
			Name = DefaultThemeNames[style];
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string Name {
			get {
				return base.Name;
			}
			set {
				base.Name = value;
			}
		}

		[C1Description("Theme.VisualStyle", "The visual style of the theme")]
		[C1Category("Appearance")]
		public VisualStyle VisualStyle {
			get { return _themeStyle; }
			internal set { _themeStyle = value; }
		}

		#region Theme members
		internal string ComponentName {
			get { return this.ComponentType; }
		}
		internal bool Locked {
			get { return _locked; }
			set {
				if (_locked != value) {
					_locked = value;
				}
			}
		}
		#endregion

		/// <summary>
		/// Gets or sets base font for the all styles available.
		/// </summary>
		/// <remarks>BaseFont gets value of Common.Font proeprty.
		/// When BaseFont is set, it updates font for all styles.
		/// </remarks>
		/// <value>The base font of Schedule.</value>

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual Font BaseFont {
			get {
				Style s = this["Common"];
				if (s != null && s.Font != null) {
					return s.Font;
				}
				return SystemFonts.DefaultFont;
			}
			// Button is skipped, so buttons keep their font. Every other style takes the new
			// family and size but keeps its own FontStyle. If the family cannot build that style,
			// the new font is used as it is.
			set {
				if (value != null) {
					foreach (Style style in Items) {
						if (style.Name != "Button") {
							try {
								style.Font = (style.Font == null) ?
									value : new Font(value.Name, value.Size, style.Font.Style);
							} catch {
								style.Font = value;
							}
							if (style.Hot != null) {
								try {
									style.Hot.Font = (style.Hot.Font == null) ?
										value : new Font(value.Name, value.Size, style.Hot.Font.Style);
								} catch {
									style.Hot.Font = value;
								}
							}
						}
					}
				} else {
					// Clearing fonts on every style except Button makes the getter fall back to
					// SystemFonts.DefaultFont.
					foreach (Style style in Items) {
						if (style.Name != "Button") {
							style.Font = null;
							if (style.Hot != null) {
								style.Hot.Font = null;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Unlike BaseFont, this scales every style, Button included. oldSize must be nonzero.
		/// Example: 9 to 12 gives a factor of 1.3333, so an 8 pt font becomes 10.667.
		/// </summary>
		internal void ScaleBaseFont(float oldSize, float newSize) {
			float factor = newSize / oldSize;
			foreach (Style style in Items) {
				style.Font = ChangeFontSize(style.Font, factor);
				if (style.Hot != null) {
					style.Hot.Font = ChangeFontSize(style.Hot.Font, factor);
				}
			}
		}
		static Font ChangeFontSize(Font font, float factor) {
			if (font == null) {
				return font;
			} else {
				float size = font.Size * factor;
				
				// Rounds to three decimals: 10.6666664 becomes 10.667.
				size = (float)Math.Round(size, 3);
				// Keeps the unit, GDI charset and vertical flag of the original font.
				return new Font(font.FontFamily, size, font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont);
			}
		}

		/// <summary>
		/// Gets or sets the image for the previous appointment navigation button.
		/// </summary>
		/// <value>The Image for the previous appointment button.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image ImagePrevious {
			get { return _prevImage; }
			set {
				// ThemeChanged is raised only when the value actually changes. The other theme
				// setters do the same.
				if (_prevImage != value) {
					_prevImage = value;
					OnThemeChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the image for the next appointment navigation button.
		/// </summary>
		/// <value>The Image for the next appointment button.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image ImageNext {
			get { return _nextImage; }
			set {
				if (_nextImage != value) {
					_nextImage = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// Allows to replace the previous symbol, which serves as image, with a character from Wingdings font.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public char SymbolPrevious {
			get { return _prevChar; }
			set {
				if (_prevChar != value) {
					_prevChar = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// Allows to replace the next symbol, which serves as image, with a character from Wingdings font.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public char SymbolNext {
			get { return _nextChar; }
			set {
				if (_nextChar != value) {
					_nextChar = value;
					OnThemeChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets Button style.
		/// </summary>
		/// <remarks>Gets and sets Button style.</remarks>
		/// <value>Channges the style of the calendar's next and previous buttons.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Style Button {
			get {
				// Re-creates "Button" if it is missing, for example after DisposeStyles has
				// cleared the collection.
				if (!this.Contains("Button")) {
					Add(new Style("Button"));
				}
				return this["Button"];
			}
			set {
				SetStyle(value, "Button");
			}
		}

		/// <summary> 
		/// Gets or Sets Common style used for any calendar's component without a style specified.
		/// </summary> 

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Style Common {
			get {
				return this["Common"];
			}
			set {
				SetStyle(value, "Common");
			}
		}

		/// <summary>
		/// Gets or sets the background gradient of the tooltips.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obfuscation(Exclude = true)]
		[global::SmartAssembly.Attributes.DoNotObfuscate]
		internal BackgroundGradient ToolTipBackgroundGradient {
			get { return _toolTipBackgroundGradient;  }
			set {
				if (_toolTipBackgroundGradient != value) {
					_toolTipBackgroundGradient = value;	
					OnThemeChanged();
				} 
			}
		}


		/// <summary>
		/// Specifies whether to display the balloon tooltip with a rounded corners.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ToolTipRoundedCorners {
			get { return _toolTipRoundedCorners; }
			set {
				if (_toolTipRoundedCorners != value) {
					_toolTipRoundedCorners = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// Gets the count of elements in a collection.
		/// </summary>
		[Browsable(false)]
		public int Count {
			get { return base.Count; }
		}
		
		/// <summary>
		/// Gets an <see cref="IEqualityComparer"/> object.
		/// </summary>
		[Browsable(false)]
		public IEqualityComparer<String> Comparer {
			get { return base.Comparer; }
		}

		#region IComponent Members

		public event EventHandler Disposed;

		ISite _iSite;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public virtual ISite Site {
			get {
				return _iSite;
			}
			set {
				_iSite = value;
			}
		}
		#endregion

		#region IDisposable Members

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases all resources used by this <see cref="BaseTheme"/>.
		/// </summary>
		/// <param name="disposing">True if the method is called explicitly, false if called by the garbage collector.</param>
		protected virtual void Dispose(bool disposing) {
			// Styles are disposed and removed on both paths, finalizer included. Disposed is
			// raised only on explicit disposal.
			DisposeStyles();
			_prevImage = null;
			_nextImage = null;
			if (disposing && Disposed != null) {
				Disposed(this, EventArgs.Empty);
			}
		}

		~BaseTheme() {
			Dispose(false);
		}

		/// <summary>
		/// Releases resources used by Styles.
		/// </summary>
		protected internal void DisposeStyles() {
			// Unsubscribes each style before disposing it, so it no longer raises ThemeChanged.
			// Clear then empties the theme.
			foreach (var style in this) {
				style.StyleChanged -= this.Style_StyleChanged;
				style.Dispose();
			}
			Clear();
		}
		#endregion

		public override string ToString() {
			return this.Name;
		}

		internal virtual void SetName(string newName) {
			this.Name = newName;
		}

		/// <summary>
		/// Raises the <see cref="BaseTheme.OnThemeChanged"/> method.
		/// </summary>

		protected virtual void OnThemeChanged() {
			// Raised with null event args.
			if (ThemeChanged != null) {
				ThemeChanged(this, null);
			}
		}

		/// <summary>
		/// Replaces or adds the style with the specified name.
		/// </summary>
		protected void SetStyle(Style value, string name) {
			// The incoming style is renamed to name. The replaced style is unsubscribed and
			// swapped at its index. The new style is not subscribed here.
			value.Name = name;
			if (this.Contains(name)) {
				this[name].StyleChanged -= Style_StyleChanged;
				this.SetItem(this.IndexOf(this[name]), value);
			} else {
				this.Add(value);
			}
		}
		protected void SubscribeOnStyleEvents() {
			// Style changes are forwarded to ThemeChanged only in design mode.
			if (DesignUtil.IsInDesignMode()) {
				foreach (var style in this) {
					style.StyleChanged += this.Style_StyleChanged;
				}
			}
		}
		private void Style_StyleChanged(object sender, EventArgs e) {
			OnThemeChanged();
		}
	}
}
