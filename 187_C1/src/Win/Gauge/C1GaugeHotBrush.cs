/*
 * Holds the two colors, hatch pattern and opacity used to paint the highlight on a gauge
 * container's hot item, reads them from and writes them to XML, and asks the host control to
 * repaint when any of them changes. Each setter compares the new value with the stored one and
 * calls Invalidate only on a real change. Load goes through the setters, so loading can also
 * trigger a repaint. Save writes only color and hatch values that differ from their defaults, and
 * Load restores those defaults when an attribute is missing, so a save and load round trip keeps
 * the same state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using C1.Win.Gauge.Localization;

namespace C1.Win.Gauge
{
    /// <summary>
    /// Specifies the hatch brush used to paint selection on the hot item.
    /// </summary>
    public class C1GaugeHotBrush
    {
        /// <summary>
        /// Invalidate reads this owner's HotItem and Host on every change, so the constructor
        /// stores it for the brush's whole lifetime.
        /// </summary>
        private GaugeContainer _owner;
        private Color _color1 = GaugeConst.DefaultHotColor1;
        private Color _color2 = GaugeConst.DefaultHotColor2;
        private C1GaugeHatchStyle _hatchStyle = C1GaugeHatchStyle.Percent50;
        private double _opacity = 0.6;

        internal C1GaugeHotBrush(GaugeContainer owner)
        {
            _owner = owner;
        }

        internal void Load(XmlNode node)
        {
            // Empty attribute text is treated as absent, and the default is restored instead of
            // keeping the current color. This matches Save, which leaves out default colors.
            string s = C1.Framework.XmlUtil.Read(node, "color1", string.Empty);
            if (s.Length > 0)
                Color1 = GaugeUtil.ParseColor(s);
            else
                Color1 = GaugeConst.DefaultHotColor1;

            s = C1.Framework.XmlUtil.Read(node, "color2", string.Empty);
            if (s.Length > 0)
                Color2 = GaugeUtil.ParseColor(s);
            else
                Color2 = GaugeConst.DefaultHotColor2;

            s = C1.Framework.XmlUtil.Read(node, "hatchStyle", string.Empty);
            if (s.Length > 0)
                HatchStyle = (C1GaugeHatchStyle)Enum.Parse(typeof(C1GaugeHatchStyle), s);
            else
                HatchStyle = C1GaugeHatchStyle.Percent50;

            // The fallback 0.6 matches the field initializer. An out-of-range stored value is
            // dropped by the Opacity setter, which leaves the previous opacity unchanged.
            Opacity = C1.Framework.XmlUtil.Read(node, "opacity", 0.6);
        }

        internal void Save(System.Xml.XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);

            if (Color1 != GaugeConst.DefaultHotColor1)
                writer.WriteAttributeString("color1", GaugeUtil.FormatColor(Color1));

            if (Color2 != GaugeConst.DefaultHotColor2)
                writer.WriteAttributeString("color2", GaugeUtil.FormatColor(Color2));

            if (HatchStyle != C1GaugeHatchStyle.Percent50)
                writer.WriteAttributeString("hatchStyle", HatchStyle.ToString());

            // Passes 0.6 as the default value, the same fallback Load uses when it reads the
            // attribute back.
            C1.Framework.XmlUtil.Write(writer, "opacity", Opacity, 0.6);

            writer.WriteEndElement();
        }

        [C1Description("C1GaugeHotBrush.Color1", "Specifies the first Color of a hatch brush to paint selection on the hot item.")]
        public Color Color1
        {
            get { return _color1; }
            set
            {
                // Color.Empty is replaced by the default, so Color1 never holds an empty color,
                // and assigning Color.Empty does the same as ResetColor1.
                if (value.IsEmpty)
                    value = GaugeConst.DefaultHotColor1;

                if (_color1 != value)
                {
                    _color1 = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="Color1"/> property should be persisted.
        /// </summary>
        /// <returns>true if the property should be persisted; otherwise, false.</returns>
        protected bool ShouldSerializeColor1()
        {
            return Color1 != GaugeConst.DefaultHotColor1;
        }

        /// <summary>
        /// Resets the <see cref="Color1"/> property to its default value.
        /// </summary>
        protected void ResetColor1()
        {
            Color1 = GaugeConst.DefaultHotColor1;
        }

        [C1Description("C1GaugeHotBrush.Color2", "Specifies the second Color of a hatch brush to paint selection on the hot item.")]
        public Color Color2
        {
            get { return _color2; }
            set
            {
                // Same substitution as Color1, here using the second default hot color.
                if (value.IsEmpty)
                    value = GaugeConst.DefaultHotColor2;

                if (_color2 != value)
                {
                    _color2 = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="Color2"/> property should be persisted.
        /// </summary>
        /// <returns>true if the property should be persisted; otherwise, false.</returns>
        protected bool ShouldSerializeColor2()
        {
            return Color2 != GaugeConst.DefaultHotColor2;
        }

        /// <summary>
        /// Resets the <see cref="Color2"/> property to its default value.
        /// </summary>
        protected void ResetColor2()
        {
            Color2 = GaugeConst.DefaultHotColor2;
        }

        [C1Description("C1GaugeHotBrush.HatchStyle", "Specifies the style of a hatch brush to paint selection on the hot item.")]
        [System.ComponentModel.DefaultValue(C1GaugeHatchStyle.Percent50)]
        public C1GaugeHatchStyle HatchStyle
        {
            get { return _hatchStyle; }
            set
            {
                if (_hatchStyle != value)
                {
                    _hatchStyle = value;
                    Invalidate();
                }
            }
        }

        [C1Description("C1GaugeHotBrush.Opacity", "Specifies the opacity of the hot selection between 0.0 (completely transparent) and 1.0 (opaque).")]
        [TypeConverter(typeof(OpacityConverter))]
        [System.ComponentModel.DefaultValue(0.6)]
        public double Opacity
        {
            get { return _opacity; }
            set
            {
                // Values outside the range 0 to 1 are ignored without raising an exception. For
                // example, setting 1.5 leaves the current 0.6 in place and causes no repaint.
                if (_opacity != value && value >= 0 && value <= 1)
                {
                    _opacity = value;
                    Invalidate();
                }
            }
        }

        private void Invalidate()
        {
            // Nothing is redrawn while no item is hot, and a host that is not a Control is
            // skipped, so the change only takes effect at the next repaint.
            if (_owner.HotItem != null)
            {
                Control control = _owner.Host as Control;
                if (control != null)
                    control.Invalidate();
            }
        }
    }
}
