/*
 * Wraps a C1.Util.Styles Style so chart code can edit it through typed properties: each property
 * reads or writes one attribute of the wrapped style, and its matching Specialized/Reset pair
 * reports whether the style holds that attribute and removes it. Drawing and measuring calls are
 * forwarded unchanged to the wrapped style. Change notifications from the wrapped style are
 * re-raised through the internal StyleChanged event, as is a change of Image. setStyle swaps the
 * wrapped style and moves the handler with it. setAsDefaultStyle moves the style's current
 * attributes into a parent named "<name>.default".
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Util.Styles;

namespace C1.Win.C1ChartBase
{
	//---------------------------------------------------------
	// Chart UI Style
	//---------------------------------------------------------
	[ 
		TypeConverter(typeof(c1ChartTypeConverter)),
	]
	public class baseChartStyle
	{
		/// <summary>
		/// Subscribes to the wrapped style's StyleChanged, so edits made directly on the Style
		/// still reach listeners of this wrapper; RemoveFromContext and setStyle undo the
		/// subscription.
		/// </summary>
		internal baseChartStyle(Style s)
		{
			this.m_style = s;
			this.m_border = new baseChartBorder(this);
			this.m_style.StyleChanged += new StyleEventHandler(this.OnC1StyleChanged);
		}

		/// <summary>
		/// borderInherits is handed to the border and decides how _BorderSpecialized and
		/// _BorderReset treat it: as an inherited Border attribute, or as a local BorderStyle.
		/// </summary>
		internal baseChartStyle(Style s, bool borderInherits)
		{
			this.m_style = s;
			this.m_border = new baseChartBorder(this, borderInherits);
			this.m_style.StyleChanged += new StyleEventHandler(this.OnC1StyleChanged);
		}

		/// <summary>
		/// Raised both when the wrapped style changes and when Image is assigned a different
		/// object, because Image is kept outside the wrapped style.
		/// </summary>
		internal event baseChartStyleEventHandler StyleChanged;
		private void OnStyleChanged(baseChartStyleEventArgs e)
		{
			if (this.StyleChanged != null)
			{
				this.StyleChanged(this, e);
			}
		}

		/// <summary>
		/// Repackages the library's event args so listeners receive this wrapper as the source
		/// rather than the raw Style.
		/// </summary>
		private void OnC1StyleChanged(object sender, StyleEventArgs e)
		{
			baseChartStyleEventArgs ex = new baseChartStyleEventArgs(this, e);
			this.OnStyleChanged(ex);
		}

		public virtual void Draw(Graphics g, Rectangle r, string s, Image img)
		{
			m_style.Render(g, r, s, img);
		}

		public virtual void Draw(Graphics g, Rectangle r, string s, Image img, double orientationAngle)
		{
			m_style.Render(g, r, s, img, orientationAngle);
		}

		public virtual void Draw(Graphics g, Rectangle r, string s, Image img, double orientationAngle, PointF orientationPivot)
		{
			m_style.Render(g, r, s, img, orientationAngle, orientationPivot);
		}

		public virtual void DrawContent(Graphics g, Rectangle r, string s, Image img)
		{
			m_style.RenderContent(g, r, s, img);
		}

		public virtual void DrawNoBorder(Graphics g, Rectangle r, string s, Image img)
		{
			m_style.RenderNoBorder(g, r, s, img);
		}
		
		public virtual void DrawBorder(Graphics g, Rectangle r)
		{
			m_style.RenderBorder(g, r);
		}
		
		internal Style utilStyle()
		{
			return m_style;
		}
		
		public int GetWidth(Graphics g, int height, string str, Image img)
		{
			return m_style.GetWidth(g, height, str, img);
		}

		public int GetHeight(Graphics g, int width, string str, Image img)
		{
			return m_style.GetHeight(g, width, str, img);
		}

		public SizeF GetSize(Graphics g, SizeF sz, string str, Image img)
		{
			return m_style.GetSize(g, sz, str, img);
		}

		/// <summary>
		/// Goes through the SizeF overload and truncates each dimension by casting, so a measured
		/// 10.7 x 4.2 becomes 10 x 4.
		/// </summary>
		public Size GetSize(Graphics g, Size sz, string str, Image img)
		{
			SizeF s = new SizeF(sz.Width, sz.Height);
			s = this.GetSize(g, s, str, img);
			return new Size((int) s.Width, (int) s.Height);
		}

		public int GetContentWidth(Graphics g, int height, string str, Image img)
		{
			return m_style.GetContentWidth(g, height, str, img);
		}

		public int GetContentHeight(Graphics g, int width, string str, Image img)
		{
			return m_style.GetContentHeight(g, width, str, img);
		}

		public SizeF GetContentSize(Graphics g, SizeF sz, string str, Image img)
		{
			return m_style.GetContentSize(g, sz, str, img);
		}

		/// <summary>
		/// Same truncating conversion as GetSize, applied to the content size.
		/// </summary>
		public Size GetContentSize(Graphics g, Size sz, string str, Image img)
		{
			SizeF s = new SizeF(sz.Width, sz.Height);
			s = this.GetContentSize(g, s, str, img);
			return new Size((int) s.Width, (int) s.Height);
		}

		public Rectangle GetInnermostRect(Rectangle r)
		{
			return m_style.GetInnermostRect(r);
		}
		
		/// <summary>
		/// Only Rotate90 and Rotate270 count as vertical; any other rotation value returns false.
		/// </summary>
		public bool IsVertical()
		{
			RotationEnum rot = (RotationEnum)m_style.GetAttribute(StyleAttributesEnum.Rotation);
			return (rot == RotationEnum.Rotate90 || rot == RotationEnum.Rotate270);
		}
		
		/// <summary>
		/// The handler is detached before the style leaves its context, so the removed style no
		/// longer raises this wrapper's StyleChanged.
		/// </summary>
		internal void RemoveFromContext()
		{
			this.m_style.StyleChanged -= new StyleEventHandler(this.OnC1StyleChanged);
			this.m_style.GetContext().RemoveStyle(this.m_style);
		}
		
		internal AlignHorzEnum GetGeneralAlignment(string str)
		{
			return this.m_style.GetGeneralAlignment(str);
		}


		//---------------------------------------------------------
		// Chart UI Border
		//---------------------------------------------------------
		private baseChartBorder m_border;
		[
		C1.Util.Localization.C1Category("Appearance"),
		C1.Util.Localization.C1Description("Gets the border object"),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public baseChartBorder Border
		{
			get { return m_border; }
		}
		/// <summary>
		/// An inheriting border counts as set only when the style holds its own Border attribute; a
		/// non-inheriting one counts as set whenever its BorderStyle is not None.
		/// </summary>
		internal bool _BorderSpecialized()
		{
			if (m_border.inherits)
			{
				return this.m_style.HasAttribute(StyleAttributesEnum.Border);
			} else
			{
				return (Border.BorderStyle != BorderStyleEnum.None);
			}
		}
		/// <summary>
		/// Mirrors _BorderSpecialized: an inheriting border drops the Border attribute, a
		/// non-inheriting one is reset by setting BorderStyle to None.
		/// </summary>
		internal void _BorderReset()
		{
			if (m_border.inherits)
			{
				this.m_style.RemoveAttribute(StyleAttributesEnum.Border);
			} else
			{
				Border.BorderStyle = BorderStyleEnum.None;
			}
		}
		//---------------------------------------------------------
		// Chart UI Background color
		//---------------------------------------------------------
		[
		C1.Util.Localization.C1Category("Appearance"),
		C1.Util.Localization.C1Description("Gets or sets the backcolor"),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public Color BackColor
		{
			get
			{
				// The attribute is stored as a SolidBrush, and the setter below always stores one,
				// so the getter unwraps the brush's Color.
				return ((SolidBrush) m_style.GetAttribute(StyleAttributesEnum.BackColor)).Color;
			}
			set
			{
				// An empty color assigned to a style whose name starts with "Control" becomes
				// SystemColors.Control; any other style stores a brush of the empty color as
				// given.
				if (value.IsEmpty && m_style.m_Name.StartsWith("Control"))
					value = SystemColors.Control;
				m_style.SetAttribute(StyleAttributesEnum.BackColor, new SolidBrush(value));
			}
		}
		/// <summary>
		/// True when the wrapped style holds a BackColor attribute; the Reset method removes it,
		/// and the other Specialized/Reset pairs below work the same way for their attributes.
		/// </summary>
		internal bool _BackColorSpecialized()
		{
			return m_style.HasAttribute(StyleAttributesEnum.BackColor);
		}
		internal void _BackColorReset()
		{
			m_style.RemoveAttribute(StyleAttributesEnum.BackColor);
		}
		//---------------------------------------------------------
		// Chart UI Foreground color
		//---------------------------------------------------------
		[
		C1.Util.Localization.C1Category("Appearance"),
		C1.Util.Localization.C1Description("Gets or sets the forecolor"),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public Color ForeColor
		{
			get
			{
				return ((SolidBrush) m_style.GetAttribute(StyleAttributesEnum.ForeColor)).Color;
			}
			set
			{
				// Same rule as BackColor, with SystemColors.ControlText as the substitute for an
				// empty color.
				if (value.IsEmpty && m_style.m_Name.StartsWith("Control"))
					value = SystemColors.ControlText;
				m_style.SetAttribute(StyleAttributesEnum.ForeColor, new SolidBrush(value));
			}
		}
		internal bool _ForeColorSpecialized()
		{
			return m_style.HasAttribute(StyleAttributesEnum.ForeColor);
		}
		internal void _ForeColorReset()
		{
			m_style.RemoveAttribute(StyleAttributesEnum.ForeColor);
		}
		//---------------------------------------------------------
		// Chart UI Text font
		//---------------------------------------------------------
		[
		C1.Util.Localization.C1Category("Appearance"),
		C1.Util.Localization.C1Description("Gets the font object"),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public Font Font
		{
			get
			{
				return (Font) m_style.GetAttribute(StyleAttributesEnum.Font);
			}
			set
			{
				// The font passes through baseChartUtils.ClampFont before it is stored, so reading
				// Font back may not return the exact object that was assigned.
				value = baseChartUtils.ClampFont(value);
				m_style.SetAttribute(StyleAttributesEnum.Font, value);
			}
		}
		internal bool _FontSpecialized()
		{
			return m_style.HasAttribute(StyleAttributesEnum.Font);
		}
		internal void _FontReset()
		{
			m_style.RemoveAttribute(StyleAttributesEnum.Font);
		}
		//---------------------------------------------------------
		// Chart UI Opaqueness
		//---------------------------------------------------------
		[
		C1.Util.Localization.C1Category("Appearance"),
		C1.Util.Localization.C1Description("Gets or sets the opaqueness of the background"),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public bool Opaque
		{
			get
			{
				return (bool) m_style.GetAttribute(StyleAttributesEnum.Opaque);
			}
			set
			{
				m_style.SetAttribute(StyleAttributesEnum.Opaque, value);
			}
		}
		internal bool _OpaqueSpecialized()
		{
			return m_style.HasAttribute(StyleAttributesEnum.Opaque);
		}
		internal void _OpaqueReset()
		{
			m_style.RemoveAttribute(StyleAttributesEnum.Opaque);
		}
		//---------------------------------------------------------
		// Chart UI Text horizontal alignment
		//---------------------------------------------------------
		[
		C1.Util.Localization.C1Category("Appearance"),
		C1.Util.Localization.C1Description("Gets or sets the text horizontal alignment"),
		RefreshProperties(RefreshProperties.Repaint)
		]
		internal AlignHorzEnum HorizontalAlignment
		{
			get
			{
				return (AlignHorzEnum) m_style.GetAttribute(StyleAttributesEnum.AlignHorz);
			}
			set
			{
				m_style.SetAttribute(StyleAttributesEnum.AlignHorz, value);
			}
		}
		internal bool _HorizontalAlignmentSpecialized()
		{
			return m_style.HasAttribute(StyleAttributesEnum.AlignHorz);
		}
		internal void _HorizontalAlignmentReset()
		{
			m_style.RemoveAttribute(StyleAttributesEnum.AlignHorz);
		}
		//---------------------------------------------------------
		// Chart UI Text vertical alignment
		//---------------------------------------------------------
		[
		C1.Util.Localization.C1Category("Appearance"),
		C1.Util.Localization.C1Description("Gets or sets the text vertical alignment"),
		RefreshProperties(RefreshProperties.Repaint)
		]
		internal AlignVertEnum VerticalAlignment
		{
			get
			{
				return (AlignVertEnum) m_style.GetAttribute(StyleAttributesEnum.AlignVert);
			}
			set
			{
				m_style.SetAttribute(StyleAttributesEnum.AlignVert, value);
			}
		}
		internal bool _VerticalAlignmentSpecialized()
		{
			return m_style.HasAttribute(StyleAttributesEnum.AlignVert);
		}
		internal void _VerticalAlignmentReset()
		{
			m_style.RemoveAttribute(StyleAttributesEnum.AlignVert);
		}
		//---------------------------------------------------------
		// Chart UI Image alignment
		//---------------------------------------------------------
		[
		C1.Util.Localization.C1Category("Appearance"),
		C1.Util.Localization.C1Description("Gets or sets the image alignment"),
		RefreshProperties(RefreshProperties.Repaint)
		]
		internal AlignImageEnum ImageAlignment
		{
			get
			{
				return (AlignImageEnum) m_style.GetAttribute(StyleAttributesEnum.AlignImage);
			}
			set
			{
				m_style.SetAttribute(StyleAttributesEnum.AlignImage, value);
			}
		}
		internal bool _ImageAlignmentSpecialized()
		{
			return m_style.HasAttribute(StyleAttributesEnum.AlignImage);
		}
		internal void _ImageAlignmentReset()
		{
			m_style.RemoveAttribute(StyleAttributesEnum.AlignImage);
		}
		//---------------------------------------------------------
		// Chart UI Text orientation
		//---------------------------------------------------------
		[
		C1.Util.Localization.C1Category("Appearance"),
		C1.Util.Localization.C1Description("Gets or sets the text orientation"),
		RefreshProperties(RefreshProperties.Repaint)
		]
		internal RotationEnum Rotation
		{
			get
			{
				return (RotationEnum)m_style.GetAttribute(StyleAttributesEnum.Rotation);
			}
			set
			{
				m_style.SetAttribute(StyleAttributesEnum.Rotation, value);
			}
		}
		internal bool _RotationSpecialized()
		{
			return m_style.HasAttribute(StyleAttributesEnum.Rotation);
		}
		internal void _RotationReset()
		{
			m_style.RemoveAttribute(StyleAttributesEnum.Rotation);
		}
		//---------------------------------------------------------
		// Chart UI wraps the text
		//---------------------------------------------------------
		[
		C1.Util.Localization.C1Category("Appearance"),
		C1.Util.Localization.C1Description("Gets or sets whether text automatically wraps"),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public bool Autowrap
		{
			get
			{
				return (bool) m_style.GetAttribute(StyleAttributesEnum.Wrap);
			}
			set
			{
				m_style.SetAttribute(StyleAttributesEnum.Wrap, value);
			}
		}
		internal bool _AutowrapSpecialized()
		{
			return m_style.HasAttribute(StyleAttributesEnum.Wrap);
		}
		internal void _AutowrapReset()
		{
			m_style.RemoveAttribute(StyleAttributesEnum.Wrap);
		}
		//---------------------------------------------------------
		// Chart UI vertical text
		//---------------------------------------------------------
		[
		C1.Util.Localization.C1Category("Appearance"),
		C1.Util.Localization.C1Description("Gets or sets whether text is displayed vertically.  VerticalText allows some double byte characters to be rendered from top to bottom instead of left to right. For single byte characters VerticalText appears as rotated text, 90 degrees in the clockwise direction."),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public bool VerticalText
		{
			get
			{
				return (bool) m_style.GetAttribute(StyleAttributesEnum.VerticalText);
			}
			set
			{
				m_style.SetAttribute(StyleAttributesEnum.VerticalText, value);
			}
		}
		internal bool _VerticalTextSpecialized()
		{
			return m_style.HasAttribute(StyleAttributesEnum.VerticalText);
		}
		internal void _VerticalTextReset()
		{
			m_style.RemoveAttribute(StyleAttributesEnum.VerticalText);
		}

		/// <summary>
		/// HasAttributes returns a count, so any nonzero number of held attributes means the style
		/// is specialized.
		/// </summary>
		internal bool isSpecialized()
		{
			return m_style.HasAttributes() != 0;
		}

		internal void clearSpecialization()
		{
			m_style.Clear();
		}

		private C1.Util.Styles.Style m_style;
		/// <summary>
		/// The "&lt;name&gt;.default" parent style, either created by setAsDefaultStyle or picked
		/// up by setStyle when the new style already has such a parent.
		/// </summary>
		private C1.Util.Styles.Style m_defaultStyle;
		private const string defExtension = ".default";
		
		/// <summary>
		/// The handler moves from the old style to the new one, and the border refreshes its
		/// internals from the new style. If the new style's parent is named after it plus
		/// ".default" and no default is held yet, that parent is remembered, so setAsDefaultStyle
		/// reuses it instead of adding another. Example: assigning "Legend" whose parent is
		/// "Legend.default" sets m_defaultStyle to that parent.
		/// </summary>
		internal void setStyle(C1.Util.Styles.Style style)	// use rarely
		{
			if (m_style != null)
				this.m_style.StyleChanged -= new StyleEventHandler(this.OnC1StyleChanged);

			m_style = style;
			this.m_border.refreshBorderInternals();
			m_style.StyleChanged += new StyleEventHandler(OnC1StyleChanged);
			
			Style parent = m_style.GetParent();
			// Guards against a style that reports itself as its own parent.
			if (parent != null && !parent.Equals(m_style))
			{
				string defName = m_style.GetName() + defExtension;
				if (parent.GetName() == defName && m_defaultStyle == null)
				{
					StyleContext ctx = m_style.GetContext();
					m_defaultStyle = ctx.GetStyle(defName);
				}
			}

		}
		/// <summary>
		/// Looks up styleName in the context that owns styleInContext; nothing happens if no style
		/// is wrapped yet.
		/// </summary>
		internal void setStyle(string styleName, C1.Util.Styles.Style styleInContext)
		{
			if (m_style != null)
			{
				C1.Util.Styles.Style s = styleInContext.GetContext().GetStyle(styleName);
				setStyle(s);
			}
		}

		/// <summary>
		/// Rebinds to the style with the same name in another context, for example after the styles
		/// move to a new context.
		/// </summary>
		internal void replaceStyle(Style styleInNewContext)
		{
			string styleName = m_style.m_Name;
			this.setStyle(styleName, styleInNewContext);
		}
		internal string getStyleName()
		{
			return m_style.m_Name;
		}

		/// <summary>
		/// Reuses the context's style of that name when one exists. Otherwise a new style is added
		/// with the wrapped style as its parent; a null name always takes this path.
		/// </summary>
		internal baseChartStyle createNewStyleFromName(string name, bool inherits)
		{
			StyleContext ctx = m_style.GetContext();
			Style s = null;

			if (name != null && ctx.HasStyle(name))
			{
				s = ctx.GetStyle(name);
			}
			else
			{
				s = ctx.AddStyle(name, m_style);
			}
			baseChartStyle newStyle = new baseChartStyle(s, inherits);

			newStyle.m_style.StyleChanged += new StyleEventHandler(newStyle.OnC1StyleChanged);
			return newStyle;
		}
		internal baseChartStyle createNewStyleFromName(string name)
		{
			return createNewStyleFromName(name, true);
		}

		/// <summary>
		/// Stores the current attributes in a "&lt;name&gt;.default" parent and empties the style
		/// itself. With accumulate false the default is cleared first, so it holds only the current
		/// attributes; with true they are merged into what it already holds.
		/// </summary>
		public void setAsDefaultStyle(bool accumulate)
		{
			string defName = m_style.GetName() + defExtension;

			if (m_defaultStyle != null) // we use saved style if its one we created (i.e. name is right anyway)
			{
				// The saved default is reused only if it still has the expected name and is still
				// the parent; otherwise the reference is dropped and a new default is built below.
				if (m_defaultStyle.GetName() == defName && m_defaultStyle.Equals(m_style.GetParent()))
				{
					if (!accumulate)
					{
						m_defaultStyle.Clear();
					}
					m_style.ApplySpecializedAttributes(m_defaultStyle);
					// Emptying the style's own attributes leaves the copied values only in the
					// default parent.
					m_style.ClearQuietly();
				}
				else // not the same style
				{
					m_defaultStyle = null;
				}
			}
			if (m_defaultStyle == null)
			{
				StyleContext ctx = m_style.GetContext();
				// The new default is inserted between the style and its old parent. Example:
				// "Header" with parent "Normal" ends with "Header.default" (parent "Normal") as
				// the parent of "Header".
				m_defaultStyle = ctx.AddStyle(defName, m_style.GetParent());
				m_style.ApplySpecializedAttributes(m_defaultStyle);
				m_style.SetParent(m_defaultStyle, false); // don't inherit the absolute attributes
				m_style.ClearQuietly();
			}
			return;
		}

		public void setAsDefaultStyle()
		{
			setAsDefaultStyle(false);
		}

		//---------------
		// STYLES
		//---------------
		public Color BackColor2
		{
			get {return (Color) m_style.GetAttribute(StyleAttributesEnum.BackColor2); }
			set {m_style.SetAttribute(StyleAttributesEnum.BackColor2, value);}
		}
		internal GradientStyleEnum GradientStyle
		{
			get {return (GradientStyleEnum)m_style.GetAttribute(StyleAttributesEnum.GradientStyle); }
			// Gradient and hatch exclude each other: setting a non-None gradient sets the hatch to
			// None when one is present, and the HatchStyle setter does the reverse.
			set 
			{
				m_style.SetAttribute(StyleAttributesEnum.GradientStyle, value);
				if (value != GradientStyleEnum.None && HatchStyle != C1.Util.Styles.HatchStyleEnum.None)
				{
					m_style.SetAttribute(StyleAttributesEnum.HatchStyle, HatchStyleEnum.None);					
				}
			}
		}
		internal HatchStyleEnum HatchStyle
		{
			get {return (HatchStyleEnum)m_style.GetAttribute(StyleAttributesEnum.HatchStyle);}
			set 
			{
				m_style.SetAttribute(StyleAttributesEnum.HatchStyle, value);
				if (value != HatchStyleEnum.None &&	GradientStyle != GradientStyleEnum.None)
				{
					m_style.SetAttribute(StyleAttributesEnum.GradientStyle, GradientStyleEnum.None);					
				}
			}
		}
		/// <summary>
		/// Held on this wrapper rather than in the wrapped style, so the Image setter raises
		/// StyleChanged itself.
		/// </summary>
		Image _img;

		[
		C1.Util.Localization.C1Category("Appearance"),
		C1.Util.Localization.C1Description("Allows to select an image or an icon to use as a background")
		]
		public Image Image
		{
			get {return _img; }
			set
			{
				// Only assigning a different reference raises StyleChanged; assigning the same
				// image again does nothing.
				if (value != _img)
				{
					_img = value;
					OnStyleChanged(new baseChartStyleEventArgs(this));
				}
			}
		}
	}
}
