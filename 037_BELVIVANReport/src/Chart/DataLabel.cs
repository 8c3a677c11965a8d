/*
 * Data label for a FlexChartField that adds a Position setting to the shared label settings in
 * DataLabelBase. ShouldSerialize, Reset, AssignFrom and CopyTo each call the base first and then
 * handle Position; CopyTo pushes the values onto a document-level FlexChart DataLabel. Its props
 * table registers only Position, and the base fields are registered in DataLabelBase's table.
 */
using System.ComponentModel;
using C1.Chart;
using BELVIVAN.Document.Serialization;

#region NS
namespace BELVIVAN.Report.Chart
{
    public class DataLabel : DataLabelBase
	{
		private const LabelPosition c_DefPosition = LabelPosition.None;

		/// <summary>
		/// Starts at None through default initialization, matching c_DefPosition.
		/// </summary>
		private LabelPosition _position;

		internal DataLabel(FlexChartField owner)
			: base(owner)
		{
		}

		internal override bool ShouldSerialize()
		{
			// Non-default when any base setting is, or when Position is anything but None.
			return base.ShouldSerialize() || _position != LabelPosition.None;
		}

		internal override void Reset()
		{
			base.Reset();
			_position = LabelPosition.None;
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		/// <inheritdoc/>
		public override void AssignFrom(object source)
		{
			base.AssignFrom(source);
			// The base copy runs first; Position is copied only when source is a DataLabel, so a
			// different DataLabelBase subtype leaves this label's own Position in place.
			DataLabel dataLabel = source as DataLabel;

			if (dataLabel == null)
			{
				return;
			}
			_position = dataLabel._position;
		}

		/// <inheritdoc/>
		public override object CreateSame()
		{
			// Passes this label's owner, since the base constructor reads owner.Font.
			return new DataLabel((FlexChartField)Field);
		}

		/// <inheritdoc />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void CopyTo(BELVIVAN.Document.FlexChart.DataLabelBase dst)
        {
            base.CopyTo(dst);
            // dst must be a document DataLabel; any other DataLabelBase makes this cast throw
            // after the base values have already been copied.
            BELVIVAN.Document.FlexChart.DataLabel dstL = (BELVIVAN.Document.FlexChart.DataLabel)dst;
            dstL.Position = _position;
        }

		/// <summary>
		/// Represents the position of the labels relative to the data points.
		/// </summary>
		[DefaultValue(LabelPosition.None)]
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


		#region ** PropsTable

		// serialization support

        private static readonly PropsTable s_PropsTable = new PropsTable();

        private class PropsTable : PropsTable<DataLabel>
        {
            private const string c_Position = "Position";

            public PropsTable()
            {
                RegisterProp(c_Position,
                    (w, o) =>
                    {
                        // Written with None as the default value and read back as a LabelPosition.
                        w.WriteEnum(c_Position, o._position, DataLabel.c_DefPosition);
                    },
                    (r, o) =>
                    {
                        o._position = r.ReadEnum<LabelPosition>();
                    });
            }
        }
        #endregion ** PropsTable
    }
	#endregion NS
}
