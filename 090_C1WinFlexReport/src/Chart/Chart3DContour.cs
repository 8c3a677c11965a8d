using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Specifies the 3D chart contour settings.
    /// </summary>
    public class Chart3DContour : ChartObject
    {
        /// <summary>
        /// One table is shared by every instance, because it holds only per-type delegates and no
        /// per-object state.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        /// <summary>
        /// Indicates whether to use a linear distribution table to determine the spacing of contour levels.
        /// If true, the chart automatically generates linear distribution table using NumLevels property.
        /// </summary>
        private const string c_AutoDistribution = "AutoDistribution";
        /// <summary>
        /// The contour calculation method.
        /// </summary>
        private const string c_ContourMethod = "ContourMethod";
        /// <summary>
        /// Indicates whether the chart is contoured.
        /// </summary>
        private const string c_IsContoured = "IsContoured";
        /// <summary>
        /// Indicates whether the chart is zoned.
        /// </summary>
        private const string c_IsZoned = "IsZoned";
        /// <summary>
        /// The number of contour levels.
        /// </summary>
        private const string c_NumLevels = "NumLevels";
        /// <summary>
        /// The zone method.
        /// </summary>
        private const string c_ZoneMethod = "ZoneMethod";

        /// <summary>
        /// Default value for the <see cref="AutoDistribution"/> property.
        /// </summary>
        private const bool c_DefAutoDistribution = true;
        /// <summary>
        /// Default value for the <see cref="ContourMethod"/> property.
        /// </summary>
        private const Chart3DContourMethod c_DefContourMethod = Chart3DContourMethod.Default;
        /// <summary>
        /// Default value for the <see cref="IsContoured"/> property.
        /// </summary>
        private const bool c_DefIsContoured = false;
        /// <summary>
        /// Default value for the <see cref="IsZoned"/> property.
        /// </summary>
        private const bool c_DefIsZoned = false;
        /// <summary>
        /// Default value for the <see cref="NumLevels"/> property.
        /// </summary>
        private const int c_DefNumLevels = 10;
        /// <summary>
        /// Default value for the <see cref="ZoneMethod"/> property.
        /// </summary>
        private const Chart3DZoneMethod c_DefZoneMethod = Chart3DZoneMethod.Contours;

        /// <summary>
        /// Each field starts at its c_Def constant, so a new instance matches IsDefault until a
        /// value is changed.
        /// </summary>
        private bool _autoDistribution = c_DefAutoDistribution;
        private Chart3DContourMethod _contourMethod = c_DefContourMethod;
        private bool _isContoured = c_DefIsContoured;
        private bool _isZoned = c_DefIsZoned;
        private int _numLevels = c_DefNumLevels;
        private Chart3DZoneMethod _zoneMethod = c_DefZoneMethod;

        private Chart3DGroup _group;

        /// <summary>
        /// The group passed in is kept for the lifetime of the object and cannot be replaced
        /// afterwards.
        /// </summary>
        internal Chart3DContour(Chart3DGroup group)
            : base()
        {
            this._group = group;
        }

        internal Chart3DGroup Group
        {
            get
            {
                return this._group;
            }
        }

        /// <summary>
        /// Indicates whether to use a linear distribution table to determine the spacing of contour levels.
        /// If true, the chart automatically generates linear distribution table using <see cref="NumLevels"/> property.
        /// </summary>
        [C1Description("Chart3DContour.AutoDistribution", "Indicates whether to use a linear distribution table to determine the spacing of contour levels. If true, the chart automatically generates linear distribution table using NumLevels property.")]
        [DefaultValue(c_DefAutoDistribution)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        internal bool AutoDistribution
        {
            get
            {
                return this._autoDistribution;
            }
            set
            {
                // The equality check means assigning the current value raises no notification. The
                // same rule applies in every setter here.
                if (this._autoDistribution == value)
                    return;

                this._autoDistribution = value;
                OnPropertyChanged(c_AutoDistribution);
            }
        }

        /// <summary>
        /// The contour calculation method.
        /// </summary>
        [C1Description("Chart3DContour.ContourMethod", "The contour calculation method.")]
        [DefaultValue(c_DefContourMethod)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart3DContourMethod ContourMethod
        {
            get
            {
                return this._contourMethod;
            }
            set
            {
                if (this._contourMethod == value)
                    return;

                this._contourMethod = value;
                OnPropertyChanged(c_ContourMethod);
            }
        }

        /// <summary>
        /// Indicates whether the chart is contoured.
        /// </summary>
        [C1Description("Chart3DContour.IsContoured", "Indicates whether the chart is contoured.")]
        [DefaultValue(c_DefIsContoured)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool IsContoured
        {
            get
            {
                return this._isContoured;
            }
            set
            {
                if (this._isContoured == value)
                    return;

                this._isContoured = value;
                OnPropertyChanged(c_IsContoured);
            }
        }

        /// <summary>
        /// Indicates whether the chart is zoned.
        /// </summary>
        [C1Description("Chart3DContour.IsZoned", "Indicates whether the chart is zoned.")]
        [DefaultValue(c_DefIsZoned)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool IsZoned
        {
            get
            {
                return this._isZoned;
            }
            set
            {
                if (this._isZoned == value)
                    return;

                this._isZoned = value;
                OnPropertyChanged(c_IsZoned);
            }
        }

        /// <summary>
        /// The number of contour levels.
        /// </summary>
        [C1Description("Chart3DContour.NumLevels", "The number of contour levels.")]
        [DefaultValue(c_DefNumLevels)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public int NumLevels
        {
            get
            {
                return this._numLevels;
            }
            // No range check is done, so zero or negative level counts are stored, notified and
            // saved as given.
            set
            {
                if (this._numLevels == value)
                    return;

                this._numLevels = value;
                OnPropertyChanged(c_NumLevels);
            }
        }

        /// <summary>
        /// Specifies the zone method.
        /// </summary>
        [C1Description("Chart3DContour.ZoneMethod", "The zone method.")]
        [DefaultValue(c_DefZoneMethod)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart3DZoneMethod ZoneMethod
        {
            get
            {
                return this._zoneMethod;
            }
            set
            {
                if (this._zoneMethod == value)
                    return;

                this._zoneMethod = value;
                OnPropertyChanged(c_ZoneMethod);
            }
        }

        /// <summary>
        /// A true result requires the base object to be default as well.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                // This must compare every field against its c_Def constant. A new setting also
                // needs an entry here, in AssignFrom and in PropsTable, or it will be missed when
                // the object is compared, copied or saved.
                return base.IsDefault && this._autoDistribution == c_DefAutoDistribution &&
                    this._contourMethod == c_DefContourMethod &&
                    this._isContoured == c_DefIsContoured &&
                    this._isZoned == c_DefIsZoned &&
                    this._numLevels == c_DefNumLevels &&
                    this._zoneMethod == c_DefZoneMethod;
            }
        }

        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);

            // If the source is some other ChartObject, only the base state is copied and these
            // settings stay as they were.
            Chart3DContour src = source as Chart3DContour;
            if (src == null)
                return;

            // Fields are copied directly rather than through the setters, so no OnPropertyChanged
            // notification is raised for any of these six values. _group is not copied, so the
            // copy stays attached to its own group.
            this._autoDistribution = src._autoDistribution;
            this._contourMethod = src._contourMethod;
            this._isContoured = src._isContoured;
            this._isZoned = src._isZoned;
            this._numLevels = src._numLevels;
            this._zoneMethod = src._zoneMethod;
        }

        #region Serialization

        /// <summary>
        /// Information about serialized properties.
        /// </summary>
        private class PropsTable : C1PropsTable<Chart3DContour>
        {
            public PropsTable()
            {
                // These registered names are the keys stored in the report file, and the same
                // constants are used as the change-notification names. Renaming a constant changes
                // what is written, so files saved earlier would no longer match when they are read
                // back.
                RegisterProp(c_ContourMethod,
                    delegate(C1WriterBase w, Chart3DContour o) { w.WriteEnum<Chart3DContourMethod>(c_ContourMethod, o._contourMethod, c_DefContourMethod); },
                    delegate(C1ReaderBase r, Chart3DContour o) { o._contourMethod = r.ReadEnum<Chart3DContourMethod>(); });

                RegisterProp(c_ZoneMethod,
                    delegate(C1WriterBase w, Chart3DContour o) { w.WriteEnum<Chart3DZoneMethod>(c_ZoneMethod, o._zoneMethod, c_DefZoneMethod); },
                    delegate(C1ReaderBase r, Chart3DContour o) { o._zoneMethod = r.ReadEnum<Chart3DZoneMethod>(); });

                // AutoDistribution is internal and not visible as a public property, but it is
                // still saved and loaded with the others.
                RegisterProp(c_AutoDistribution,
                    delegate(C1WriterBase w, Chart3DContour o) { w.WriteBool(c_AutoDistribution, o._autoDistribution, c_DefAutoDistribution); },
                    delegate(C1ReaderBase r, Chart3DContour o) { o._autoDistribution = r.ReadBool(); });

                RegisterProp(c_IsContoured,
                    delegate(C1WriterBase w, Chart3DContour o) { w.WriteBool(c_IsContoured, o._isContoured, c_DefIsContoured); },
                    delegate(C1ReaderBase r, Chart3DContour o) { o._isContoured = r.ReadBool(); });

                RegisterProp(c_IsZoned,
                    delegate(C1WriterBase w, Chart3DContour o) { w.WriteBool(c_IsZoned, o._isZoned, c_DefIsZoned); },
                    delegate(C1ReaderBase r, Chart3DContour o) { o._isZoned = r.ReadBool(); });

                // The default of 10 is passed to the writer alongside the current value, in the
                // same way as for the other properties.
                RegisterProp(c_NumLevels,
                    delegate(C1WriterBase w, Chart3DContour o) { w.WriteInt(c_NumLevels, o._numLevels, c_DefNumLevels); },
                    delegate(C1ReaderBase r, Chart3DContour o) { o._numLevels = r.ReadInt(); });
            }
        }

        // Data table.
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
        #endregion
    }
}
