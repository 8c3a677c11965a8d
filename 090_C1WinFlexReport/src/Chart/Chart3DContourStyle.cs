/*
 * Describes how one 3D contour is drawn: a fill color, transparent unless set, and a line style
 * that starts as a solid black line. The line style object is created once in the constructor and
 * never replaced. Its PropertyChanged is forwarded as a LineStyle change of this object, so a
 * containing level hears about it. ShouldSerializeFillColor and ShouldSerializeLineStyle compare
 * against those starting values and together decide IsDefault and what the XML writer emits.
 */
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using C1.Win.Document.Serialization;
using C1.Win.Interop;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Class to discribe contour style.
    /// </summary>
    class Chart3DContourStyle : ChartObject
    {
        #region ** fields

        private const string         c_FillColor = "FillColor";
        private const string         c_LineStyle = "LineStyle";

        private static readonly Color     c_DefFillColor = C1Colors.Transparent;

        private Color                 _fillColor = c_DefFillColor;
        private ChartLineStyle        _lineStyle;

        #endregion ** fields

        //----------------------------------------------------------------------------
        #region ** ctor

        /// <summary>
        /// Initialize a new instance of the Chart3DContourStyle class.
        /// </summary>
        public Chart3DContourStyle()
            : base()
        {
            Init();
        }

        private void Init()
        {
            // Color and Pattern are set before the handler is attached, so configuring the initial
            // black solid line raises no LineStyle change.
            _lineStyle = new ChartLineStyle();
            _lineStyle.Color    = C1Colors.Black;
            _lineStyle.Pattern  = ChartLinePattern.Solid;
            _lineStyle.PropertyChanged  += new PropertyChangedEventHandler(OnLineStyleChanged);
        }

        private void OnLineStyleChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(c_LineStyle);
        }

		#endregion ** ctor

		//----------------------------------------------------------------------------
		#region ** object model

        /// <summary>
        /// Gets or sets the color of the interior of a defined contour.
        /// This color is transparent by default.
        /// </summary>
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Color FillColor
        {
            get 
            {
                return _fillColor; 
            }
            set
            {
                // AreColorsEqual decides sameness; an equal value returns before the field or any
                // listener is touched.
                if (C1Colors.AreColorsEqual(_fillColor, value))
                    return;
                _fillColor = value;
                OnPropertyChanged(c_FillColor);
            }
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeFillColor()
        {
            return !C1Colors.AreColorsEqual(_fillColor, c_DefFillColor);
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetFillColor()
        {
            _fillColor = c_DefFillColor;
        }

        /// <summary>
        /// Gets a value defining contour line style.
        /// </summary>
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartLineStyle LineStyle
        {
            // There is no setter, so the instance created in Init and its subscription last for
            // the object's lifetime; AssignFrom and XML reading copy into it.
            get { return _lineStyle; }
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeLineStyle()
        {
            // Mirrors the values Init sets, plus a thickness of 1.0: for example, Solid, Black and
            // Thickness 2.0 gives true, so the line style is written and IsDefault is false.
            return 
                _lineStyle.Pattern          != ChartLinePattern.Solid || 
                _lineStyle.Thickness        != 1.0 ||
                !C1Colors.AreColorsEqual(_lineStyle.Color, C1Colors.Black);
        }

        internal override bool IsDefault
        {
            get 
            { 
                // Default only when the fill is transparent and the line is still solid, black and
                // 1.0 thick.
                return base.IsDefault 
                    && !ShouldSerializeFillColor()
                    && !ShouldSerializeLineStyle();
            }
        }

		#endregion ** object model

		//----------------------------------------------------------------------------
		#region ** Xml routines

		/// <summary>
		/// Assign object from another Chart3DContourStyle object.
		/// The fill color is copied and the line style is assigned from the source line style.
		/// </summary>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);
			Chart3DContourStyle src = source as Chart3DContourStyle;
			if (src == null)
				return;
            _fillColor = src._fillColor;
            // Copies into the existing line style instead of taking the source's reference, so the
            // two styles do not share one line style object and the forwarding handler stays
            // attached.
            _lineStyle.AssignFrom(src._lineStyle);
		}

        class PropsTable : C1PropsTable<Chart3DContourStyle>
        {
            public PropsTable()
            {
                RegisterProp(c_FillColor, 
                    (w, o) => w.WriteColor(c_FillColor, o._fillColor, c_DefFillColor), 
                    (r, o) => o._fillColor = r.ReadColor());
                // Written only when it differs from the initial solid black 1.0 line, and read
                // back into the existing instance rather than a new one.
                RegisterProp(c_LineStyle, 
                    (w, o) => { if (o.ShouldSerializeLineStyle()) w.WriteObject(c_LineStyle, o._lineStyle, false, false, true); },
                    (r, o) => r.ReadObject(o._lineStyle, null));
            }
        }

        /// <summary>
        /// One static table is shared by all instances; its delegates take the target object as a
        /// parameter.
        /// </summary>
        static readonly PropsTable s_PropsTable = new PropsTable();
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

		#endregion ** Xml routines
    }
}
