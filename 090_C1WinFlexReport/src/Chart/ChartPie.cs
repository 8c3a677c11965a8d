/*
 * Holds the pie settings of a chart group: six values, each with a named constant default, exposed
 * through properties whose setters call OnPropertyChanged only when the value actually differs.
 * IsDefault, AssignFrom and the static PropsTable all work over the same six fields. A new setting
 * therefore has to be added to each of them to be compared, copied and serialized.
 */
using System.ComponentModel;
using C1.Win.Document;
using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
	public enum ChartPieLegendLayout
	{
		None,
		Value,
		Percentage,
		ValuePercentage
	}

	public enum ChartPieSliceDetachment
	{
		NoDetachment,
		FirstSlice,
		LastSlice
	}

	public class ChartPie : ChartObject
	{
        /// <summary>
        /// Each name is used both as the argument to OnPropertyChanged and as the serialization key
        /// in PropsTable, so renaming one changes both the notification name and the stored key.
        /// </summary>
        private const string 
			c_Clockwise = "Clockwise",
			c_InnerRadius = "InnerRadius",
			c_OtherOffset = "OtherOffset",
			c_Start = "Start",
			c_LegendLayout = "LegendLayout",
			c_SliceDetachment = "SliceDetachment";

		/// <summary>
		/// These defaults feed the field initializers, the DefaultValue attributes, IsDefault and
		/// the writer calls in PropsTable, so changing one value shifts all four places at once.
		/// </summary>
		private const bool c_DefClockwise = false;
		private const int c_DefInnerRadius = 0;
		private const int c_DefOtherOffset = 0;
		private const int c_DefStart = 0;
		private const C1.Win.FlexReport.Chart.ChartPieLegendLayout c_DefLegendLayout = C1.Win.FlexReport.Chart.ChartPieLegendLayout.None;
		private const C1.Win.FlexReport.Chart.ChartPieSliceDetachment c_DefSliceDetachment = C1.Win.FlexReport.Chart.ChartPieSliceDetachment.NoDetachment;

		#region ** fields
		private bool _clockwise = c_DefClockwise;
		private int _innerRadius = c_DefInnerRadius;
		private int _otherOffset = c_DefOtherOffset;
		private int _start = c_DefStart;
		private ChartPieLegendLayout _legendLayout = c_DefLegendLayout;
		private ChartPieSliceDetachment _sliceDetachment = c_DefSliceDetachment;
		/// <summary>
		/// The owning group, stored as given by the constructor with no null check and exposed
		/// read-only through Group.
		/// </summary>
		private Chart2DGroup _group;

		#endregion

		#region ** ctor

		internal ChartPie(Chart2DGroup group)
		{
			_group = group;
		}

		#endregion


		#region ** object model

		internal Chart2DGroup Group
		{
			get { return _group; }
		}

		[C1Description("ChartPie.Clockwise", "Specifies whether each series is drawn in clockwise or counter-clockwise direction.")]
		[DefaultValue(c_DefClockwise)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool Clockwise
		{
			get { return _clockwise; }
			set
			{
				// The early return means assigning the current value raises no change
				// notification; the same guard appears in every setter below.
				if (_clockwise == value) return;
				_clockwise = value;
				OnPropertyChanged(c_Clockwise);
			}
		}

		[C1Description("ChartPie.InnerRadius", "The inner radius used for doughnut charts.")]
		[DefaultValue(c_DefInnerRadius)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public int InnerRadius
		{
			get { return _innerRadius; }
			set
			{
				if (_innerRadius == value) return;
				_innerRadius = value;
				OnPropertyChanged(c_InnerRadius);
			}
		}

		[C1Description("ChartPie.OtherOffset", "The offset value used to vary diameter of the pie within the charting area.")]
		[DefaultValue(c_DefOtherOffset)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public int OtherOffset
		{
			get { return _otherOffset; }
			set
			{
				if (_otherOffset == value) return;
				_otherOffset = value;
				OnPropertyChanged(c_OtherOffset);
			}
		}

		[C1Description("ChartPie.Start", "The starting angle of the first Pie slice, in degrees.")]
		[DefaultValue(c_DefStart)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public int Start
		{
			get { return _start; }
			set
			{
				if (_start == value) return;
				_start = value;
				OnPropertyChanged(c_Start);
			}
		}

		[C1Description("ChartPie.LegendLayout", "The append content of each legend item.")]
		[DefaultValue(c_DefLegendLayout)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartPieLegendLayout LegendLayout
		{
			get { return _legendLayout; }
			set
			{
				if (_legendLayout == value) return;
				_legendLayout = value;
				OnPropertyChanged(c_LegendLayout);
			}
		}

		[C1Description("ChartPie.SliceDetachment", "Specifies which slice would be detached from the single pie chart.")]
		[DefaultValue(c_DefSliceDetachment)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartPieSliceDetachment SliceDetachment
		{
			get { return _sliceDetachment; }
			set
			{
				if (_sliceDetachment == value) return;
				_sliceDetachment = value;
				OnPropertyChanged(c_SliceDetachment);
			}
		}

		#endregion

		#region ** misc

		internal override bool IsDefault
		{
			get
			{
				// True only when the base part and every one of the six fields equal their
				// constants; for example, setting Start to 90 makes it false even though all other
				// values are defaults.
				return base.IsDefault &&
				       _clockwise == c_DefClockwise &&
				       _innerRadius == c_DefInnerRadius &&
				       _otherOffset == c_DefOtherOffset &&
					   _start == c_DefStart &&
					   _legendLayout == c_DefLegendLayout &&
				       _sliceDetachment == c_DefSliceDetachment;
			}
		}

		/// <summary>
		/// The base state is copied first. If source is not a ChartPie, only that base state is
		/// taken. Fields are assigned directly, so the copied values raise no OnPropertyChanged,
		/// and _group is not copied, so this object stays tied to its own group.
		/// </summary>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);
			var casted = source as ChartPie;
			if (casted == null) return;

			_clockwise = casted._clockwise;
			_innerRadius = casted._innerRadius;
			_otherOffset = casted._otherOffset;
			_start = casted._start;
			_legendLayout = casted._legendLayout;
			_sliceDetachment = casted._sliceDetachment;
		}

		#endregion

		#region ** IC1Serializable impl

		/// <summary>
		/// A single static table is built once and shared by every ChartPie instance.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : C1PropsTable<ChartPie>
		{
			public PropsTable()
			{
				// Each registration pairs a key with a writer that receives the current value and
				// its default, and a reader that sets the field directly, bypassing the setters,
				// so loading raises no change notifications.
				RegisterProp(c_Clockwise, delegate(C1WriterBase w, ChartPie o) { w.WriteBool(c_Clockwise, o._clockwise, c_DefClockwise); },
					delegate(C1ReaderBase r, ChartPie o) { o._clockwise = r.ReadBool(); });
				RegisterProp(c_InnerRadius, delegate(C1WriterBase w, ChartPie o) { w.WriteInt(c_InnerRadius, o._innerRadius, c_DefInnerRadius); },
					delegate(C1ReaderBase r, ChartPie o) { o._innerRadius = r.ReadInt(); });
				RegisterProp(c_OtherOffset, delegate(C1WriterBase w, ChartPie o) { w.WriteInt(c_OtherOffset, o._otherOffset, c_DefOtherOffset); },
					delegate(C1ReaderBase r, ChartPie o) { o._otherOffset = r.ReadInt(); });
				RegisterProp(c_Start, delegate(C1WriterBase w, ChartPie o) { w.WriteInt(c_Start, o._start, c_DefStart); },
					delegate(C1ReaderBase r, ChartPie o) { o._start = r.ReadInt(); });
				RegisterProp(c_LegendLayout, delegate(C1WriterBase w, ChartPie o) { w.WriteEnum(c_LegendLayout, o._legendLayout, c_DefLegendLayout); },
					delegate(C1ReaderBase r, ChartPie o) { o._legendLayout = r.ReadEnum<ChartPieLegendLayout>(); });
				RegisterProp(c_SliceDetachment, delegate(C1WriterBase w, ChartPie o) { w.WriteEnum(c_SliceDetachment, o._sliceDetachment, c_DefSliceDetachment); },
					delegate(C1ReaderBase r, ChartPie o) { o._sliceDetachment = r.ReadEnum<ChartPieSliceDetachment>(); });
			}
		}

		/// <summary>
		/// Returns the shared static table rather than a per-instance one.
		/// </summary>
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		#endregion
	}
}
