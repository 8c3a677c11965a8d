/*
 * Keeps the settings of a control border (style, pixel width, which of the four edges show, and a
 * light and a dark color) and paints it with cached GDI+ pens and brushes. Each change to a
 * setting ends in SetPens, OnBorderChanged or both, which rebuild the pens and make the owning
 * control lay out, refresh and invalidate again; a C1ToolBar owner is also told through
 * CallBorderChanged. InnerBounds and OffsetSize turn the same edge flags and width into layout
 * sizes. Draw uses four path builders that share one rectangle: Groove, Ridge and 1-pixel borders
 * are stroked as lines, and other borders are filled as two L-shaped polygons. A nested converter
 * and a flags table supply property-grid text and options.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Win.Command;
using C1.Win.Command.Localization;

namespace C1.Win.Command
{
	/// <summary>
	/// In the property grid the border shows as one expandable entry through the nested
	/// BorderTypeConverter, whose text is a localized name rather than the values.
	/// </summary>
	[TypeConverter(typeof(BorderTypeConverter))]
	public class C1Border
	{
		#region fields

        private BorderStyleEnum _style;
        /// <summary>
        /// Thickness of every enabled edge. CheckWidth raises it to at least 2 for Groove and Ridge
        /// and to at least 1 for Inset, Outset and Flat.
        /// </summary>
        private int _width = 2;

        private bool _leftEdge = true;
        private bool _topEdge = true;
        private bool _rightEdge = true;
        private bool _bottomEdge = true;

        /// <summary>
        /// Color.Empty means "use the system color". The getters swap in ControlLightLight or
        /// ControlDarkDark when they are read, so a default border follows the system theme.
        /// </summary>
        private Color _lightColor = Color.Empty;
        private Color _darkColor = Color.Empty;

        /// <summary>
        /// Control that is laid out again and repainted after changes. The parameterless
        /// constructor leaves it null, and then every notification is skipped.
        /// </summary>
        private Control _owner;
        /// <summary>
        /// Rebuilt as a set by SetPens, which disposes the old objects first. Draw reads them, so
        /// they must exist before the first paint.
        /// </summary>
        private Pen _penLight;
        private Pen _penDark;
        private Brush _brushLight;
        private Brush _brushDark;

		#endregion

		#region constructors

        /// <summary>
		///   Initializes a new instance of the C1Border class.
		/// </summary>
        public C1Border()
		{
			_owner = null;
			// SetPens runs even without an owner so that Draw never meets null pens. With no owner
			// it only builds them.
			SetPens();
		}

        public C1Border(Control c)
        {
            _owner = c;
            SetPens();
        }
		#endregion

		#region properties

        /// <summary>
		/// Gets or sets the border style.
		/// </summary>
        [DefaultValue(BorderStyleEnum.None)]
        [C1Description("C1Border.Style", "Gets or sets the border style.")]
		public BorderStyleEnum Style
		{
			get { return _style; }
			set 
			{ 
				if (_style != value)
				{
					_style = value;
                    // A new style may force a larger width. For example, Width 1 followed by Style
                    // = Groove leaves the width at 2. CheckWidth then rebuilds the pens and
                    // notifies the owner.
                    CheckWidth();
				}
			}
		}

		/// <summary>
		/// Gets or sets the border width in pixels.
		/// </summary>
        [DefaultValue(2)]
        [C1Description("C1Border.Width", "Gets or sets the border width in pixels.")]
		public int Width
		{
			get { return _width; }
			set 
			{ 
				if (_width != value)
				{
					_width = value;
                    // The value may be clamped straight after it is stored. With Style Inset,
                    // setting 0 leaves 1, and with Style Ridge, setting 1 leaves 2.
                    CheckWidth();
				}
			}
		}

        /// <summary>
        /// Determines whether the border has a left edge.
        /// </summary>
        [DefaultValue(true)]
        [C1Description("C1Border.LeftEdge", "Determines whether the border has a left edge.")]
        public bool LeftEdge
        {
            get { return _leftEdge; }
            set
            {
                if (_leftEdge != value)
                {
                    _leftEdge = value;
                    // Edge toggles change only geometry, so they relayout and refresh the owner
                    // without rebuilding the pens.
                    OnBorderChanged();
                }
            }
        }

        /// <summary>
        /// Determines whether the border has a top edge.
        /// </summary>
        [DefaultValue(true)]
        [C1Description("C1Border.TopEdge", "Determines whether the border has a top edge.")]
        public bool TopEdge
        {
            get { return _topEdge; }
            set
            {
                if (_topEdge != value)
                {
                    _topEdge = value;
                    OnBorderChanged();
                }
            }
        }

        /// <summary>
        /// Determines whether the border has a right edge.
        /// </summary>
        [DefaultValue(true)]
        [C1Description("C1Border.RightEdge", "Determines whether the border has a right edge.")]
        public bool RightEdge
        {
            get { return _rightEdge; }
            set
            {
                if (_rightEdge != value)
                {
                    _rightEdge = value;
                    OnBorderChanged();
                }
            }
        }

        /// <summary>
        /// Determines whether the border has a bottom edge.
        /// </summary>
        [DefaultValue(true)]
        [C1Description("C1Border.BottomEdge", "Determines whether the border has a bottom edge.")]
        public bool BottomEdge
        {
            get { return _bottomEdge; }
            set
            {
                if (_bottomEdge != value)
                {
                    _bottomEdge = value;
                    OnBorderChanged();
                }
            }
        }

    
        /// <summary>
        /// Gets or sets the color of the border.
        /// </summary>
        [DefaultValue(typeof(Color), "ControlLightLight")]
        [C1Description("C1Border.LightColor", "Gets or sets the color of the border.")]
        public Color LightColor
        {
            get 
            {
                if (_lightColor == Color.Empty)
                    return SystemColors.ControlLightLight;
                else
                    return _lightColor;
            }
            
            set
            {
                if (!_lightColor.Equals(value))
                {
                    // Color equality also compares how a Color was made, so an ARGB color whose
                    // components equal the system color is stored as is. Only the system color
                    // itself, or Empty, resets the field.
                    if (value.IsEmpty || value.Equals(System.Drawing.SystemColors.ControlLightLight))
                    {
                        _lightColor = Color.Empty;
                    }
                    else
                    {
                        _lightColor = value;
                    }
                    // Runs for every accepted change, including re-setting the system color while
                    // the field is already Empty.
                    SetPens();
                }
            }
        }

		/// <summary>
        /// Gets or sets the color of the border.
        /// </summary>
        [DefaultValue(typeof(Color), "ControlDarkDark")]
        [C1Description("C1Border.DarkColor", "Gets or sets the color of the border.")]
		public Color DarkColor
		{
			get 
			{
                if (_darkColor == Color.Empty)
                    return SystemColors.ControlDarkDark;
                else
                    return _darkColor;
			}

			set 
			{
                if (_darkColor != value)
				{
					// Uses the same rule as LightColor: the system color or Empty is stored as
					// Empty, so IsEmpty and the DefaultValue still match.
					if ( value.IsEmpty || value.Equals(System.Drawing.SystemColors.ControlDarkDark))
					{
                        _darkColor = Color.Empty;
					}
					else
					{
                        _darkColor = value;
					}

					SetPens();
				}
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Rectangle InnerBounds(Rectangle bounds)
        {
            // When the frame is off, the whole rectangle is inside and no width is taken off.
            if (IsFrameOff())
                return bounds;

            // Each enabled edge takes off one _width, and only the left and top edges also move
            // the origin. With bounds (0,0,100,40), width 2 and all four edges, the result is
            // (2,2,96,36). The size is not clamped, so bounds narrower than twice the width give a
            // negative size.
            int left = bounds.Left;
            int top = bounds.Top;
            int width = bounds.Width;
            int height = bounds.Height;

            if (_leftEdge)
            {
                width -= _width;
                left += _width;
            }
            if (_rightEdge)
            {
                width -= _width;
            }
            if (_topEdge)
            {
                height -= _width;
                top += _width;
            }
            if (_bottomEdge)
            {
                height -= _width;
            }

            return new Rectangle(left, top, width, height);
        }
		#endregion

		#region methods

        [C1Description("C1Border.FrameIt", "Sets full border around toolbar or removes border.")]
        public void FrameIt(bool framed)
        {
            // Sets all four edges directly, bypassing the edge setters, so the owner is notified
            // once below instead of once per edge.
            _leftEdge = _topEdge = _rightEdge = _bottomEdge = framed;
            // A frame turned on with style None would still count as off, so Ridge is picked.
            // Turning the frame off leaves the style as it is.
            if (framed && _style == BorderStyleEnum.None)
                _style = BorderStyleEnum.Ridge;
            // Ridge needs a width of at least 2. CheckWidth enforces that and rebuilds the pens
            // before the explicit relayout below.
            CheckWidth();

            if (_owner != null)
            {
                _owner.PerformLayout();
                _owner.Refresh();
            }
        }

         
        [C1Description("C1Border.IsFrameOn", "Checks if border is full and visible.")]
        public bool IsFrameOn()
        {
            // Not the opposite of IsFrameOff: a border with some edges shown and a style other
            // than None is neither on nor off.
            return (_leftEdge && _topEdge && _rightEdge && _bottomEdge && _style != BorderStyleEnum.None);
        }
        

        [C1Description("C1Border.IsFrameOff", "Checks if border is not visible.")]
        public bool IsFrameOff()
        {
            return ((!_leftEdge && !_topEdge && !_rightEdge && !_bottomEdge) || _style == BorderStyleEnum.None);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal Size OffsetSize(Size clientsize)
		{
			// Grows a client size by the border only on the right and bottom. With 100x40, width 2
			// and all edges, the result is 102x42.
			if (IsFrameOff())
				return clientsize;

            Size ret = clientsize;
		
            if (_rightEdge)
                ret.Width += _width;
            if (_bottomEdge)
                ret.Height += _width;

			return ret;
		}

        /// <summary>
        /// Assigns the same defaults as the field initializers, bypassing the setters, so the owner
        /// gets one OnBorderChanged instead of one per property.
        /// </summary>
        internal void Reset()
        {
            _style = BorderStyleEnum.None;
            _width = 2;
            _leftEdge = true;
            _topEdge = true;
            _rightEdge = true;
            _bottomEdge = true;
            _lightColor = Color.Empty;
            _darkColor = Color.Empty;
            OnBorderChanged();
        }

        internal bool IsEmpty()
        {
            // True exactly when every field still holds the value Reset assigns, meaning nothing
            // has been customized.
            return (_style == BorderStyleEnum.None &&
                _width == 2 &&
                _leftEdge && _topEdge && _rightEdge && _bottomEdge &&
                _lightColor.IsEmpty &&
                _darkColor.IsEmpty);
        }

        internal Control Owner
        {
            get { return _owner; }
            set
            {
                _owner = value;
                // Rebuilding the pens also makes the new owner lay out and invalidate, so it picks
                // up the border at once.
                SetPens();
            }
        }

        protected internal virtual void Draw(Rectangle r, Graphics g)
		{   
            if (IsFrameOff())
            {            
                return;
            }
        
            // Groove and Ridge, and any style at width 1, are stroked as 1-pixel lines on an outer
            // and an inner ring. Other cases are filled. For example, Inset at width 3 is filled,
            // and Inset at width 1 is stroked.
            bool pendraw = (_style == BorderStyleEnum.Groove ||_style == BorderStyleEnum.Ridge || _width == 1);
            Point [] l = null;
            
            if (pendraw)
            {
                l = _linesLeftTopOuter(r, pendraw);
                if (l != null)
                {
                    // Stroke colors per ring: Groove is dark outside top-left, light inside
                    // top-left, dark inside bottom-right and light outside bottom-right, and Ridge
                    // is the reverse. Inset, Outset and Flat draw only the outer ring: dark then
                    // light, light then dark, and dark on both sides.
                    if (_style == BorderStyleEnum.Groove || _style == BorderStyleEnum.Inset || _style == BorderStyleEnum.Flat)
                        g.DrawLines(this._penDark, l);
                    else if (_style == BorderStyleEnum.Outset || _style == BorderStyleEnum.Ridge)
                        g.DrawLines(this._penLight, l);
                }

                l = _linesLeftTopInner(r, pendraw);
                if (l != null)
                {
                    if (_style == BorderStyleEnum.Groove)
                        g.DrawLines(this._penLight, l);
                    else if (_style == BorderStyleEnum.Ridge)
                        g.DrawLines(this._penDark, l);
                }

                l = _linesRightBottomInner(r, pendraw);
                if (l != null)
                {
                    if (_style == BorderStyleEnum.Groove)
                        g.DrawLines(this._penDark, l);
                    else if (_style == BorderStyleEnum.Ridge)
                        g.DrawLines(this._penLight, l);
                }

                l = _linesRightBottomOuter(r, pendraw);
                if (l != null)
                {
                    if (_style == BorderStyleEnum.Groove || _style == BorderStyleEnum.Inset)
                        g.DrawLines(this._penLight, l);
                    else if (_style == BorderStyleEnum.Ridge || _style == BorderStyleEnum.Outset || _style == BorderStyleEnum.Flat)
                        g.DrawLines(this._penDark, l);
                }
            }
            else
            {
                // Each filled band is the outer path followed by the inner path. The inner
                // builders list their points in reverse, so the joined points walk around an
                // L-shaped band without crossing.
                Point[] lt = _linesLeftTopOuter(r, pendraw);
                if (lt  != null)
                {
                    // The inner path is non-null whenever the outer one is, because both builders
                    // branch on the same edge flags, so it is not checked for null.
                    Point[] ltInner = _linesLeftTopInner(r, pendraw);
                    l = new Point[lt.Length + ltInner.Length];
                    for (int i = 0; i < lt.Length; i++)
                        l[i] = lt[i];
                    for (int i = 0; i < ltInner.Length; i++)
                        l[lt.Length + i] = ltInner[i];
                    // Fill colors: the top-left band is light only for Outset, and the
                    // bottom-right band is light only for Inset. Flat and every other filled style
                    // use the dark brush for both.
                    if (_style == BorderStyleEnum.Outset)
                        g.FillPolygon(this._brushLight, l);
                    else
                        g.FillPolygon(this._brushDark, l);
                }
                lt = _linesRightBottomInner(r, pendraw);
                if (lt != null)
                {
                    Point[] rbOuter = _linesRightBottomOuter(r, pendraw);
                    l = new Point[lt.Length + rbOuter.Length];
                    for (int i = 0; i < lt.Length; i++)
                        l[i] = lt[i];
                    for (int i = 0; i < rbOuter.Length; i++)
                        l[lt.Length + i] = rbOuter[i];
                    if (_style == BorderStyleEnum.Inset)
                        g.FillPolygon(this._brushLight, l);
                    else 
                        g.FillPolygon(this._brushDark, l);
                }
            }
		}

        /// <summary>
        /// Path along the outer left edge (from bottom to top) and then the top edge, or null when
        /// neither edge is on. In stroke mode Right and Bottom lie one past the last pixel, so the
        /// path stops one short where that edge exists, meeting the line drawn there.
        /// </summary>
        private Point[] _linesLeftTopOuter(Rectangle r, bool pendraw)
        {
            Point[] l = null;
            int pw = pendraw ? 1 : 0;
            if (_leftEdge && _topEdge)
            {
                l = new Point[3];
                l[0].X = r.Left;                                  
                l[0].Y = r.Bottom - (_bottomEdge ? pw : 0);
                l[1].X = r.Left;                                  
                l[1].Y = r.Top;  
                l[2].X = r.Right - (_rightEdge ? pw : 0);         
                l[2].Y = r.Top;
            }
            else if (_leftEdge)
            {
                l = new Point[2];
                l[0].X = r.Left;                                  
                l[0].Y = r.Bottom - (_bottomEdge ? pw : 0);
                l[1].X = r.Left;                                  
                l[1].Y = r.Top;  
            }
            else if (_topEdge)
            {
                l = new Point[2];
                l[0].X = r.Left;                                 
                l[0].Y = r.Top; 
                l[1].X = r.Right - (_rightEdge ? pw : 0);        
                l[1].Y = r.Top;
            }
            return l;
        }

        /// <summary>
        /// Inner left/top path, inset by tempwidth: _width-1 in stroke mode, so a 2-pixel Groove
        /// has its inner line on the second pixel, and _width when filling. Stroke mode with
        /// r=(0,0,10,10), width 2 and all edges gives (7,1), (1,1), (1,7).
        /// </summary>
        private Point[] _linesLeftTopInner(Rectangle r, bool pendraw)
        {
            Point[] l = null;

            int tempwidth = _width;
            if (pendraw)
                tempwidth--;
            int dec = pendraw ? _width : tempwidth;

            if (_leftEdge && _topEdge)
            {
                l = new Point[3];
                l[2].X = r.Left + tempwidth;                        
                l[2].Y = r.Bottom - 1 - (_bottomEdge ? dec : 0);    
                l[1].X = r.Left + tempwidth;                        
                l[1].Y = r.Top + tempwidth;
                l[0].X = r.Right - 1 - (_rightEdge ? dec : 0);       
                l[0].Y = r.Top + tempwidth;
            }
            else if (_leftEdge)
            {
                l = new Point[2];
                l[1].X = r.Left + tempwidth;                        
                l[1].Y = r.Bottom - 1 - (_bottomEdge ? dec : 0);
                l[0].X = r.Left + tempwidth;                        
                // With no top edge, the inner left line runs to the very top, because no top band
                // needs to be cleared.
                l[0].Y = r.Top;  
            }
            else if (_topEdge)
            {
                l = new Point[2];
                l[1].X = r.Left;
                l[1].Y = r.Top + tempwidth;
                l[0].X = r.Right - 1 - (_rightEdge ? dec : 0);     
                l[0].Y = r.Top + tempwidth;
            }
            return l;
        }

        /// <summary>
        /// Inner right/bottom path, always _width in from Right and Bottom, whatever the mode. With
        /// r=(0,0,10,10), width 2 and all edges it gives (2,8), (8,8), (8,2), one pixel inside the
        /// outer stroke at 9.
        /// </summary>
        private Point[] _linesRightBottomInner(Rectangle r, bool pendraw)
        {
            Point[] l = null;
            if (_bottomEdge && _rightEdge)
            {
                l = new Point[3];
                l[0].X = r.Left + (_leftEdge ? _width : 0);       
                l[0].Y = r.Bottom - _width;                          
                l[1].X = r.Right - _width;                        
                l[1].Y = r.Bottom - _width;                          
                l[2].X = r.Right - _width;                        
                l[2].Y = r.Top + (_topEdge ? _width : 0);             
            }
            else if (_bottomEdge)
            {
                l = new Point[2];
                l[0].X = r.Left + (_leftEdge ? _width : 0);       
                l[0].Y = r.Bottom - _width;                          
                // With no right edge, the bottom band runs across to the last pixel column.
                l[1].X = r.Right - 1;                            
                l[1].Y = r.Bottom - _width; 
            }
            else if (_rightEdge)
            {
                l = new Point[2];
                l[0].X = r.Right - _width;                        
                l[0].Y = r.Bottom - 1;
                l[1].X = r.Right - _width;                        
                l[1].Y = r.Top + (_topEdge ? _width : 0);             
            }
            return l;
        }

        /// <summary>
        /// Outer right/bottom path. In stroke mode it lies on the last pixel row and column
        /// (Right-1, Bottom-1). When filling it uses Right and Bottom, so the polygon covers those
        /// pixels. Its points are reversed so that it closes the band after the inner path.
        /// </summary>
        private Point[] _linesRightBottomOuter(Rectangle r, bool pendraw)
        {
            Point[] l = null;
            int pw = pendraw ? 1 : 0;
            if (_bottomEdge && _rightEdge)
            {
                l = new Point[3];
                l[2].X = r.Left;                     
                l[2].Y = r.Bottom - pw;              
                l[1].X = r.Right - pw;               
                l[1].Y = r.Bottom - pw;              
                l[0].X = r.Right - pw;               
                l[0].Y = r.Top;  
            }
            else if (_bottomEdge)
            {
                l = new Point[2];
                l[1].X = r.Left;                     
                l[1].Y = r.Bottom - pw;              
                l[0].X = r.Right - pw;               
                l[0].Y = r.Bottom - pw; 
            }
            else if (_rightEdge)
            {
                l = new Point[2];
                l[1].X = r.Right - pw;               
                l[1].Y = r.Bottom - pw;              
                l[0].X = r.Right - pw;               
                l[0].Y = r.Top;  
            }
            return l;
        }
        private void SetPens()
        {
            if (_penLight != null)
                _penLight.Dispose();
            if (_penDark != null)
                _penDark.Dispose();
            if (_brushLight != null)
                _brushLight.Dispose();
            if (_brushDark != null)
                _brushDark.Dispose();

            // The getters turn Empty into the system colors, so the pens always get a real color.
            this._penLight = new Pen(this.LightColor);
            this._penDark = new Pen(this.DarkColor);

            this._brushLight = new SolidBrush(this.LightColor);
            this._brushDark = new SolidBrush(this.DarkColor);

            // Every caller of SetPens (constructors, color setters, CheckWidth and the Owner
            // setter) relies on this call to relayout the owner, and on the Invalidate below to
            // repaint it.
            this.OnBorderChanged();

            if (_owner != null)
                _owner.Invalidate();
        }

        private void CheckWidth()
        {
            // Minimums per style: a Groove or Ridge inner ring sits one pixel inside the outer
            // ring, which needs 2 pixels. Inset, Outset and Flat need 1. None and any other style
            // keep whatever width was set.
            if ((_style == BorderStyleEnum.Groove || _style == BorderStyleEnum.Ridge) && _width < 2)
            {
                _width = 2;
            }
            else if ((_style == BorderStyleEnum.Inset || _style == BorderStyleEnum.Outset || _style == BorderStyleEnum.Flat) && _width < 1)
            {
                _width = 1;
            }
            // Called even when the width did not change, so style and width changes always rebuild
            // the pens and notify the owner.
            SetPens();
        }

        private void OnBorderChanged()
        {
            if (_owner == null)
                return;
            _owner.PerformLayout();
            _owner.Refresh();

            // A toolbar owner also gets its own border-changed handling after the generic relayout
            // and refresh.
            if (_owner is C1ToolBar)
            {
                ((C1ToolBar)_owner).CallBorderChanged();
            }
        }		 
		#endregion

        public class BorderTypeConverter : ExpandableObjectConverter
        {
            protected string Text
            {
                get { return Strings.C1BorderDisplayName; }
            }

            public override bool GetPropertiesSupported(ITypeDescriptorContext context)
            {
                // Lets the property grid expand the border into Style, Width, the edges and the
                // colors.
                return true;
            }

            public override object ConvertTo(ITypeDescriptorContext context,
                System.Globalization.CultureInfo culture, object value, Type type)
            {
                // Only string conversion is overridden, so the collapsed grid row shows a fixed
                // localized name. Every other target type is left to the base converter.
                if (type == typeof(string))
                {
                    return Text;
                }
                return base.ConvertTo(context, culture, value, type);
            }
        }

	}

	#region new CustomizeOptionsConverter

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class ToolBarCustomizeOptionsConverter : FlagsConverter
	{
        /// <summary>
        /// Hands the flag enum and the static table below to FlagsConverter. The static field is
        /// initialized before any instance is constructed.
        /// </summary>
        public ToolBarCustomizeOptionsConverter() :
            base(typeof(CustomizeOptionsFlags), s_flagsCustomize)
        { }

        /// <summary>
        /// Each row holds a flag value, an item kind, a boolean, a localized caption and a special
        /// marker. Only the AllowNone and AllowAll rows set the boolean to true and carry the
        /// IsNone and IsAll markers, and the rest use false and null.
        /// </summary>
        internal readonly static object[,] s_flagsCustomize =
        {
            { CustomizeOptionsFlags.AllowNone,  FlagsItem.ExpandableList, true, Strings.CustOptionsFlagsNone, FlagsSpecial.IsNone },
            { CustomizeOptionsFlags.AllowDelete,  FlagsItem.ExpandableList, false, Strings.CustOptionsFlagsDelete, null }, 
            { CustomizeOptionsFlags.AllowAddItem,  FlagsItem.ExpandableList, false, Strings.CustOptionsFlagsAddItem, null }, 
            { CustomizeOptionsFlags.AllowRemoveItem,  FlagsItem.ExpandableList, false, Strings.CustOptionsFlagsRemoveItem, null }, 
            { CustomizeOptionsFlags.AllowToggleCustomizeButton,  FlagsItem.ExpandableList, false, Strings.CustOptionsFlagsCustomize, null }, 
            { CustomizeOptionsFlags.HideCustomizeOption,  FlagsItem.ExpandableList, false, Strings.CustOptionsHideCustomizeOption, null },
            { CustomizeOptionsFlags.AllowAll,  FlagsItem.ExpandableList, true, Strings.CustOptionsFlagsAll, FlagsSpecial.IsAll },
        };
	}
	#endregion
}
