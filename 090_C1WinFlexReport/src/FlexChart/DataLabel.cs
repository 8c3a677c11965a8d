using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Chart;
using C1.Chart.SerializationHelpers;
using C1.Win.Chart;
using C1.Win.Chart.Localization;
using C1.Win.Document;
using C1.Win.Document.FlexChart;
using C1.Win.Document.Serialization;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.FlexChart
{
    /// <summary>
    /// Contains settings of data labels associated with a <see cref="FlexChartField"/>.
    /// </summary>
    public class DataLabel : DataLabelBase
    {
        /// <summary>
        /// The enum's zero value is the default; Reset, ShouldSerialize and the writer all compare
        /// against it.
        /// </summary>
        private const LabelPosition c_DefPosition = default(LabelPosition);

        private LabelPosition _position = c_DefPosition;

        internal override bool ShouldSerialize()
        {
            // Position alone differing from its default is enough to save the labels even when
            // every base setting is at its default.
            return base.ShouldSerialize() || _position != c_DefPosition;
        }

        internal override void Reset()
        {
            // Base settings are reset first, then the Position added here.
            base.Reset();
            _position = c_DefPosition;
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// This table registers only Position; the base class registers the shared label settings
        /// separately.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();
        private sealed class PropsTable : PropsTable<DataLabel>
        {
            private const string c_Position = "Position";

            public PropsTable()
            {
                RegisterProp(c_Position,
                    (w, o) => { w.WriteEnum<LabelPosition>(c_Position, o._position, c_DefPosition); },
                    (r, o) => { o._position = r.ReadEnum<LabelPosition>(); });
            }
        }

        #region Overrides
        /// <summary>
        /// Initializes an instance of the <see cref="DataLabel"/> class.
        /// </summary>
        /// <param name="owner">Owner entity.</param>
        internal DataLabel(FlexChartField owner) : base(owner) { }

        /// <summary>
        /// Assigns from specified source object.
        /// </summary>
        /// <param name="source">Source object to assign from.</param>
        public override void AssignFrom(object source)
        {
            //  base
            base.AssignFrom(source);
            // The base copy runs first and casts the source to DataLabelBase, so a non-label
            // source fails there; only a label of another derived type reaches this check and
            // keeps its current Position.
            var src = source as DataLabel;
            if (src == null)
            {
                return;
            }
            _position = src._position;
        }

        /// <summary>
        /// Clones this object, returning a separate, but equal copy of this object.
        /// </summary>
        /// <returns>A separate, but equal copy of this object.</returns>
        public override object CreateSame()
        {
            // Passes this label's owner, since the base constructor reads owner.Font.
            return new DataLabel((FlexChartField)Field);
        }
        /// <summary>
        /// Copies to <see cref="DataLabelBase"/>.
        /// </summary>
        /// <param name="dst">Destination instance.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void CopyTo(C1.Win.Document.FlexChart.DataLabelBase dst)
        {
            // The destination is cast to the document-side DataLabel, so passing another
            // DataLabelBase type throws after base settings are already copied.
            base.CopyTo(dst);
            ((Document.FlexChart.DataLabel)dst).Position = _position;
        }
        #endregion Overrides

        #region Public

        /// <summary>
        /// Specifies the position of the <see cref="FlexChartField"/>'s data labels.
        /// </summary>
        [DefaultValue(c_DefPosition)]
        public LabelPosition Position
        {
            get
            {
                return _position;
            }
            set
            {
                if (_position == value)
                {
                    return;
                }
                _position = value;
                OnPropertyChanged();
            }
        }

        #endregion Public
    }
}
