/*
 * Gives gauge decorators a value range and a second location. Each end of the range can be an
 * explicit value, the value of a pointer, or the gauge's minimum or maximum; NaN and -1 mean
 * "unset". PrepareFromTo turns these settings into an ordered, clamped range and a graduation
 * range. GetLocations works out the start and end locations, scaled by a factor. The seven
 * settings go to and from XML, and each property setter calls Redraw only when its value changes.
 */
using System;
using System.ComponentModel;
using System.Xml;
using C1.Framework;
using C1.Win.Gauge.Localization;

namespace C1.Win.Gauge
{
    /// <summary>
    /// Abstract class for C1GaugeDecorators that support From/To property.
    /// </summary>
    public abstract class C1GaugeMultivalueDecorator : C1GaugeDecorator
    {
        #region object model

        /// <summary>
        /// Gets or sets value where the decorator starts. Set to <strong>Double.NaN</strong> to bind to Gauge's minimum.
        /// The default value is Double.NaN.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1GaugeMultivalueDecorator.From", "Specifies the value where the decorator starts. Set to Double.NaN to bind to Gauge's minimum.")]
        [DefaultValue(Double.NaN)]
        public double From
        {
            get { return _from; }
            set
            {
                // Because NaN != NaN is true, assigning NaN while the field already holds NaN
                // still passes this test and calls Redraw; the same applies to To, ScaleFrom and
                // ScaleTo.
                if (_from != value)
                {
                    _from = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets where the decorator ends. Set to <strong>Double.NaN</strong> to bind to Gauge's maximum.
        /// The default value is Double.NaN.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1GaugeMultivalueDecorator.To", "Specifies the value where the decorator ends. Set to Double.NaN to bind to Gauge's maximum.")]
        [DefaultValue(Double.NaN)]
        public double To
        {
            get { return _to; }
            set
            {
                if (_to != value)
                {
                    _to = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets index of a Pointer that specifies where the decorator starts (large value binds to the main Pointer).
        /// The default value is -1.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1GaugeMultivalueDecorator.FromPointerIndex", "Index of a Pointer that specifies where the decorator starts (large value binds to the main Pointer).")]
        [DefaultValue(-1)]
        public int FromPointerIndex
        {
            get { return _fromPointerIndex; }
            set
            {
                if (_fromPointerIndex != value)
                {
                    _fromPointerIndex = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets index of a Pointer that specifies where the decorator ends (large value binds to the main Pointer).
        /// The default value is -1.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1GaugeMultivalueDecorator.ToPointerIndex", "Index of a Pointer that specifies where the decorator ends (large value binds to the main Pointer).")]
        [DefaultValue(-1)]
        public int ToPointerIndex
        {
            get { return _toPointerIndex; }
            set
            {
                if (_toPointerIndex != value)
                {
                    _toPointerIndex = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets value where the scale graduation starts. Set to <strong>Double.NaN</strong> to bind to the From value.
        /// The default value is Double.NaN.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1GaugeMultivalueDecorator.ScaleFrom", "Specifies the value where the scale graduation starts. Set to Double.NaN to bind to the From value.")]
        [DefaultValue(Double.NaN)]
        public double ScaleFrom
        {
            get { return _scaleFrom; }
            set
            {
                if (_scaleFrom != value)
                {
                    _scaleFrom = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets value where the scale graduation ends. Set to <strong>Double.NaN</strong> to bind to the To value.
        /// The default value is Double.NaN.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1GaugeMultivalueDecorator.ScaleTo", "Specifies the value where the scale graduation ends. Set to Double.NaN to bind to the To value.")]
        [DefaultValue(Double.NaN)]
        public double ScaleTo
        {
            get { return _scaleTo; }
            set
            {
                if (_scaleTo != value)
                {
                    _scaleTo = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets end location of the C1GaugeDecorator (<see cref="C1GaugeDecorator.Location"/> is the start location).
        /// The default value is <strong>Double.NaN</strong>.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1GaugeMultivalueDecorator.Location2", "Specifies the end location of the C1GaugeDecorator (Location is the start location).")]
        [DefaultValue(Double.NaN)]
        public double Location2
        {
            get { return _location2; }
            set
            {
                // Double.Equals, unlike the != operator, treats two NaN values as equal, so
                // assigning NaN again does not redraw.
                if (!_location2.Equals(value))
                {
                    _location2 = value;
                    Redraw();
                }
            }
        }
        #endregion

        #region overrides

        internal override void LoadAttributes(XmlNode node)
        {
            base.LoadAttributes(node);
            // Every property is assigned through its setter, so each value that changes calls
            // Redraw. The third argument matches the property's DefaultValue attribute.
            Location2 = XmlUtil.Read(node, "location2", Double.NaN);
            From = XmlUtil.Read(node, "from", Double.NaN);
            To = XmlUtil.Read(node, "to", Double.NaN);
            FromPointerIndex = XmlUtil.Read(node, "fromPointerIndex", -1);
            ToPointerIndex = XmlUtil.Read(node, "toPointerIndex", -1);
            ScaleFrom = XmlUtil.Read(node, "scaleFrom", Double.NaN);
            ScaleTo = XmlUtil.Read(node, "scaleTo", Double.NaN);
        }

        internal override void SaveAttributes(XmlWriter writer)
        {
            base.SaveAttributes(writer);
            // The last argument matches the value used by LoadAttributes, so both sides agree on
            // what an unset property is.
            XmlUtil.Write(writer, "location2", Location2, Double.NaN);
            XmlUtil.Write(writer, "from", From, Double.NaN);
            XmlUtil.Write(writer, "to", To, Double.NaN);
            XmlUtil.Write(writer, "fromPointerIndex", FromPointerIndex, -1);
            XmlUtil.Write(writer, "toPointerIndex", ToPointerIndex, -1);
            XmlUtil.Write(writer, "scaleFrom", ScaleFrom, Double.NaN);
            XmlUtil.Write(writer, "scaleTo", ScaleTo, Double.NaN);
        }

        /// <summary>
        /// View attributes carry only Location2 from this class; the value range and pointer
        /// bindings are not part of the view.
        /// </summary>
        internal override void LoadViewAttributes(XmlNode node)
        {
            base.LoadViewAttributes(node);
            Location2 = XmlUtil.Read(node, "location2", Double.NaN);
        }

        internal override void SaveViewAttributes(XmlWriter writer)
        {
            base.SaveViewAttributes(writer);
            XmlUtil.Write(writer, "location2", Location2, Double.NaN);
        }

        internal override void CopySettingsFrom(C1GaugeDecorator d)
        {
            base.CopySettingsFrom(d);
            // The cast throws InvalidCastException if d is not a C1GaugeMultivalueDecorator.
            // Fields are assigned directly rather than through the setters, so copying calls
            // Redraw at most once, through whatever the base does.
            C1GaugeMultivalueDecorator d1 = (C1GaugeMultivalueDecorator)d;
            _location2 = d1._location2;
            _from = d1._from;
            _to = d1._to;
            _fromPointerIndex = d1._fromPointerIndex;
            _toPointerIndex = d1._toPointerIndex;
            _scaleFrom = d1._scaleFrom;
            _scaleTo = d1._scaleTo;
        }

        /// <summary>
        /// An end counts as bound to a pointer only when its pointer index is non-negative and its
        /// explicit value is NaN. An explicit From or To wins over the index, just as in
        /// PrepareFromTo.
        /// </summary>
        internal override bool IsBound()
        {
            if (FromPointerIndex >= 0 && Double.IsNaN(From))
                return true;
            if (ToPointerIndex >= 0 && Double.IsNaN(To))
                return true;
            return base.IsBound();
        }

        #endregion

        #region implementation

        /// <summary>
        /// NaN and -1 mean "unset" and must stay the same as the DefaultValue attributes and the
        /// XML defaults, or unset values would be saved or shown as changed.
        /// </summary>
        double _from = Double.NaN, _to = Double.NaN, _scaleFrom = Double.NaN, _scaleTo = Double.NaN, _location2 = Double.NaN;
        int _fromPointerIndex = -1, _toPointerIndex = -1;

        /// <summary>
        /// Works out the drawing range. The order of sources is: the explicit value, then the
        /// pointer value, then the gauge's minimum or maximum. Returns false, with the out values
        /// only partly set, when a bound pointer gives NaN. Example: gauge range 0..100, From NaN
        /// with FromPointerIndex -1, To 150 and ScaleFrom NaN gives from 0, to 100 and scaleFrom 0.
        /// </summary>
        internal bool PrepareFromTo(out double from, out double to, out double scaleFrom, out double scaleTo)
        {
            double min = Owner.Minimum, max = Owner.Maximum;
            // A gauge whose Minimum is greater than its Maximum is put in order first, so the
            // defaults and the clamping below use the real lower and upper bounds.
            if (min > max)
                GaugeUtil.Swap(ref min, ref max);
            from = From;
            to = To;
            scaleFrom = ScaleFrom;
            scaleTo = ScaleTo;
            if (Double.IsNaN(from))
            {
                if (FromPointerIndex < 0)
                    from = min;
                else
                {
                    from = Owner.GetPointerValue(FromPointerIndex, false);
                    if (Double.IsNaN(from))
                        return false;
                }
            }
            if (Double.IsNaN(to))
            {
                if (ToPointerIndex < 0)
                    to = max;
                else
                {
                    to = Owner.GetPointerValue(ToPointerIndex, false);
                    if (Double.IsNaN(to))
                        return false;
                }
            }
            // Putting the ends in order before clamping means From 80 and To 20 give the range
            // 20..80, not an empty one.
            if (from > to)
                GaugeUtil.Swap(ref from, ref to);
            // Only the lower end is raised to min and only the upper end is lowered to max.
            if (from < min)
                from = min;
            if (to > max)
                to = max;
            // The graduation defaults to the range after clamping, not to the raw From and To
            // settings, so with To 150 on a 0..100 gauge, scaleTo becomes 100.
            if (Double.IsNaN(scaleFrom))
                scaleFrom = from;
            if (Double.IsNaN(scaleTo))
                scaleTo = to;
            if (scaleFrom > scaleTo)
                GaugeUtil.Swap(ref scaleFrom, ref scaleTo);
            // A logarithmic scale cannot place values that are zero or below, so such graduation
            // bounds are replaced with the gauge minimum. Example: min 1 and scaleFrom 0 gives
            // scaleFrom 1.
            if (Owner.IsLogarithmic)
            {
                if (scaleFrom <= 0)
                    scaleFrom = min;
                if (scaleTo <= 0)
                    scaleTo = min;
            }
            return true;
        }

        /// <summary>
        /// A Location of NaN falls back to DefaultLocation, and a Location2 of NaN copies the
        /// start, so by default the end location equals the start location. Example: Location 0.8,
        /// Location2 NaN and k 100 give 80 and 80.
        /// </summary>
        internal void GetLocations(out double startLocation, out double endLocation, double k)
        {
            startLocation = Location;
            if (Double.IsNaN(startLocation))
                startLocation = DefaultLocation;
            endLocation = Location2;
            if (Double.IsNaN(endLocation))
                endLocation = startLocation;
            // Scaling happens after the fallbacks, so k also applies to DefaultLocation.
            startLocation *= k;
            endLocation *= k;
        }

        #endregion
    }

}
