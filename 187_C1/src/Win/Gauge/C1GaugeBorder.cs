namespace C1.Win.Gauge
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Xml;
    using C1.Framework;
    using C1.Win.Gauge.Localization;

    /// <summary>
    /// Represents a border used by the C1Gauge controls.
    /// </summary>
    public class C1GaugeBorder
    {
        #region Private fields

        /// <summary>
        /// The owner receives redraw requests and provides access to the gauge and container. It is
        /// null when the border is made with the public constructor.
        /// </summary>
        private IGaugeElementOwner _owner;

        private double _thickness = 0.1;

        // the appearance of the border line
        private C1GaugeBorderStyle _lineStyle = C1GaugeBorderStyle.Solid;

        // the color of the border line
        private Color _color = Color.Empty;

        // the name of the shared border the settings of this border are taken from.
        private string _commonBorderName = String.Empty;

        #endregion

        #region Ctor and serialization routines
        /// <summary>
        /// Prevent C1GaugeBorder objects from being created outside of the control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1GaugeBorder()
        {
        }
        
        internal C1GaugeBorder(IGaugeElementOwner owner)
        {
            _owner = owner;
        }

        internal void Load(XmlNode node)
        {
            // The common border name is read first. When it is set, the shared border's values
            // replace the local ones at draw time, but the local values are still loaded and
            // saved.
            CommonBorderName = XmlUtil.Read(node, "commonBorderName", String.Empty);
            
            string sLineStyle = XmlUtil.Read(node, "lineStyle", String.Empty);
            if (sLineStyle.Length > 0)
            {
                // Enum.Parse throws on a name that is not a C1GaugeBorderStyle member, so a bad
                // lineStyle value stops the load.
                LineStyle = (C1GaugeBorderStyle)Enum.Parse(typeof(C1GaugeBorderStyle), sLineStyle);
            }
            else
            {
                LineStyle = C1GaugeBorderStyle.Solid;
            }

            Thickness = XmlUtil.Read(node, "thickness", 0.1);

            string color = XmlUtil.Read(node, "color", String.Empty);
            if (color.Length > 0)
            {
                Color = GaugeUtil.ParseColor(color);
            }
            else
            {
                ResetColor();
            }
        }

        internal void Save(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);
            XmlUtil.Write(writer, "commonBorderName", CommonBorderName, String.Empty);
            // Solid is the default on load, so it is not written.
            if (LineStyle != C1GaugeBorderStyle.Solid)
            {
                writer.WriteAttributeString("lineStyle", LineStyle.ToString());
            }
            XmlUtil.Write(writer, "thickness", Thickness, 0.1);
            if (ShouldSerializeColor())
            {
                writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));
            }

            writer.WriteEndElement();
        }

        internal void CopySettingsFrom(C1GaugeBorder border)
        {
            _commonBorderName = border._commonBorderName;
            _lineStyle = border._lineStyle;
            _thickness = border._thickness;
            _color = border._color;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the name of the CommonBorders member this border
        /// gets its settings from. All settings of a border are stored in the
        /// CommonBorder object it points to.</summary>
        [DefaultValue(""), Browsable(false)]
        public string CommonBorderName
        {
            get
            {
                return _commonBorderName;
            }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }
                if (_commonBorderName != value)
                {
                    _commonBorderName = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the style of the line used to render the border.
        /// </summary>
        [C1Description("C1GaugeBorder.LineStyle", "Specifies the style of lines drawn with a border."), DefaultValue(C1GaugeBorderStyle.Solid)]
        public C1GaugeBorderStyle LineStyle
        {
            get
            {
                return _lineStyle;
            }
            set
            {
                if (_lineStyle != value)
                {
                    _lineStyle = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the logical thickness of the border. Negative value specifies the border
        /// width in pixels.
        /// </summary>
        [C1Description("C1GaugeBorder.Thickness", "Specifies the logical thickness of the border. Negative value specifies the border width in pixels."), DefaultValue(0.1)]
        public double Thickness
        {
            get
            {
                return _thickness;
            }
            set
            {
                // Zero is ignored because the sign carries meaning: positive is logical units and
                // negative is pixels.
                if (_thickness != value && value != 0)
                {
                    _thickness = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the color of the line used to render the border.
        /// </summary>
        [C1Description("C1GaugeBorder.Color", "Specifies the Color of the border.")]
        public Color Color
        {
            get
            {
                return _color;
            }
            set
            {
                if (_color != value)
                {
                    _color = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the Color
        /// should be persisted.
        /// </summary>
        /// <returns>A value indicating whether the Color
        /// should be persisted.</returns>
        protected bool ShouldSerializeColor()
        {
            // Color.Empty means the container's ForeColor is used when drawing.
            return Color != Color.Empty;
        }

        /// <summary>
        /// Resets the Color so it is no longer persisted.
        /// </summary>
        protected void ResetColor()
        {
            Color = Color.Empty;
        }

        #endregion

        #region Internal routines

        internal IGaugeElementOwner OwnerInner
        {
            get
            {
                return _owner;
            }
        }
        
        private void Redraw()
        {
            if (_owner != null)
            {
                _owner.Redraw(true);
            }
        }
        
        /// <summary>
        /// Returns null when the style is None, and callers skip the outline in that case. The
        /// caller owns the returned pen and must dispose it.
        /// </summary>
        internal Pen CreatePen(double k)
        {
            CommonBorder cb = null;
            string name = CommonBorderName;
            if (name.Length > 0)
            {
                // A shared border is looked up on the gauge first and then on the container, so a
                // gauge-level entry overrides a container-level entry with the same name.
                C1GaugeBase g = _owner.Gauge;
                if (g != null)
                {
                    cb = g.CommonBorders[name];
                }
                if (cb == null)
                {
                    cb = _owner.GaugeContainer.CommonBorders[name];
                }
            }

            double thickness;
            C1GaugeBorderStyle dashStyle;
            Color color;
            if (cb != null)
            {
                thickness = cb.Thickness;
                dashStyle = cb.LineStyle;
                color = cb.Color;
            }
            else
            {
                thickness = Thickness;
                dashStyle = LineStyle;
                color = Color;
            }

            if (dashStyle == C1GaugeBorderStyle.None)
            {
                return null;
            }

            if (color.IsEmpty)
            {
                color = _owner.GaugeContainer.ForeColor;
            }

            // For example, a thickness of -2 gives a 2 pixel pen, while 0.5 with k = 4 gives a 2
            // pixel pen.
            if (thickness < 0)
            {
                // PenWidth defined in pixels
                thickness = -thickness; // pixel width
            }
            else
            {
                // PenWidth defined in logical units
                thickness = thickness*k; // pixel width
            }
            Pen p = new Pen(color, (float)thickness);
            switch (dashStyle)
            {
                case C1GaugeBorderStyle.Dash:
                    p.DashStyle = DashStyle.Dash;
                    break;
                case C1GaugeBorderStyle.Dot:
                    p.DashStyle = DashStyle.Dot;
                    break;
                case C1GaugeBorderStyle.DashDot:
                    p.DashStyle = DashStyle.DashDot;
                    break;
                case C1GaugeBorderStyle.DashDotDot:
                    p.DashStyle = DashStyle.DashDotDot;
                    break;
            }
            // Round joins and caps are applied to every style, dashed or solid.
            p.LineJoin = LineJoin.Round;
            p.StartCap = LineCap.Round;
            p.EndCap = LineCap.Round;
            
            return p;
        }
            
        #endregion
    }
}
