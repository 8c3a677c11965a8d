/*
 * Holds a chart group's pie settings as six backing fields behind public properties. Each setter
 * stores the new value and calls OnPropertyChanged with that setting's serializer key, but does
 * nothing when the value is unchanged. IsDefault, AssignFrom and the shared PropsTable each cover
 * the same six fields. Adding a setting therefore means adding a key, a default, a field and a
 * property, and extending all three of these.
 */
using System.ComponentModel;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Used to customize the appearance of pie charts.
	/// </summary>
	public class ChartPie : ChartObject
	{
		#region Serializer Const
		
		/// <summary>
		/// These strings are the names handed to RegisterProp and the writer, and also the names
		/// passed to OnPropertyChanged, so one constant ties a setting's saved name to its change
		/// notification.
		/// </summary>
		private const string c_Clockwise = "Clockwise";
		private const string c_InnerRadius = "InnerRadius";
		private const string c_OtherOffset = "OtherOffset";
		private const string c_Start = "Start";
		private const string c_LegendLayout = "LegendLayout";
		private const string c_SliceDetachment = "SliceDetachment";

		#endregion

		/// <summary>
		/// A single table serves every ChartPie instance, since its registered delegates take the
		/// target object as a parameter and keep no per-instance state.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		/// <summary>
		/// Each default is used in three places that must agree: the DefaultValue attribute, the
		/// IsDefault comparison and the default argument given to the writer.
		/// </summary>
		private const bool								c_DefClockwise		= false;
		private const int								c_DefInnerRadius	= 0;
		private const int								c_DefOtherOffset	= 0;
		private const int								c_DefStart			= 0;
		private const ChartPieLegendLayout				c_DefLegendLayout	= ChartPieLegendLayout.None;
		private const ChartPieSliceDetachment			c_DefSliceDetachment= ChartPieSliceDetachment.NoDetachment;
		
		/// <summary>
		/// The constructor does not set these, so they start at the language defaults (false and
		/// 0), which match the bool and int defaults declared above.
		/// </summary>
		private bool									_clockwise;
		private int										_innerRadius;
		private int										_otherOffset;
		private int										_start;
		private ChartPieLegendLayout					_legendLayout;
		private ChartPieSliceDetachment					_sliceDetachment;

		//--------------------------------------------------------------------

		private Chart2DGroup								_group;

		/// <summary>
		/// Only the owning group is stored; the pie settings keep their field initial values until
		/// set, assigned or read.
		/// </summary>
		internal ChartPie(Chart2DGroup group)
		{
			_group = group;
		}

		internal Chart2DGroup Group
		{
			get	{ return _group; }
		}

		//--------------------------------------------------------------------

		/// <summary>
		/// Gets or sets a value that specifies whether each series is drawn in clockwise or counter-clockwise direction.
		/// </summary>
		[C1Description("ChartPie.Clockwise", "Specifies whether each series is drawn in clockwise or counter-clockwise direction.")]
		[DefaultValue(c_DefClockwise)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool Clockwise
		{
			get	{ return _clockwise; }
			set	
			{
				// Returning early on an equal value means assigning the current value raises no
				// OnPropertyChanged call; the other five setters follow the same pattern.
				if (_clockwise == value)
					return;

				_clockwise = value;
				OnPropertyChanged(c_Clockwise);
			}
		}

		/// <summary>
		/// Gets or sets the inner radius used for doughnut charts.
		/// </summary>
		[C1Description("ChartPie.InnerRadius", "The inner radius used for doughnut charts.")]
		[DefaultValue(c_DefInnerRadius)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public int InnerRadius
		{
			get	{ return _innerRadius; }
			set	
			{
				if (_innerRadius == value)
					return;

				_innerRadius = value;
				OnPropertyChanged(c_InnerRadius);
			}
		}

		/// <summary>
		/// Gets or sets the offset value used to vary diameter of the pie within the charting area.
		/// </summary>
		[C1Description("ChartPie.OtherOffset", "The offset value used to vary diameter of the pie within the charting area.")]
		[DefaultValue(c_DefOtherOffset)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public int OtherOffset
		{
			get	{ return _otherOffset; }
			set
			{
				if (_otherOffset == value)
					return;

				_otherOffset = value;
				OnPropertyChanged(c_OtherOffset);
			}
		}

		/// <summary>
		/// Gets or sets the starting angle of the first Pie slice, in degrees.
		/// </summary>
		[C1Description("ChartPie.Start", "The starting angle of the first Pie slice, in degrees.")]
		[DefaultValue(c_DefStart)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public int Start
		{
			get	{ return _start; }
			set
			{
				if (_start == value)
					return;

				_start = value;
				OnPropertyChanged(c_Start);
			}
		}

		/// <summary>
		/// Gets or sets the append content of each legend item.
		/// </summary>
		[C1Description("ChartPie.LegendLayout", "The append content of each legend item.")]
		[DefaultValue(c_DefLegendLayout)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartPieLegendLayout LegendLayout
		{
			get	{ return _legendLayout; }
			set	
			{
				if (_legendLayout == value)
					return;

				_legendLayout = value;
				OnPropertyChanged(c_LegendLayout);
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates the slice to detach from a single pie chart.
		/// </summary>
		[C1Description("ChartPie.SliceDetachment", "Specifies which slice would be detached from the single pie chart.")]
		[DefaultValue(c_DefSliceDetachment)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartPieSliceDetachment SliceDetachment
		{
			get	{ return _sliceDetachment; }
			set
			{
				if (_sliceDetachment == value)
					return;

				_sliceDetachment = value;		
				OnPropertyChanged(c_SliceDetachment);
			}
		}

		//--------------------------------------------------------------------

		#region overrides

		internal override bool IsDefault
		{
			get
			{
				// True only when the base state is default and all six fields equal their
				// constants; for example, Start set to 90 alone makes this false.
				return base.IsDefault
					&& _clockwise == c_DefClockwise
					&& _innerRadius == c_DefInnerRadius
					&& _otherOffset == c_DefOtherOffset
					&& _start == c_DefStart
					&& _legendLayout == c_DefLegendLayout
					&& _sliceDetachment == c_DefSliceDetachment;
			}
		}

		public override void AssignFrom(ChartObject source)
		{
			// Base state is copied first; when source is not a ChartPie, only that base part is
			// copied and the pie fields keep their current values.
			base.AssignFrom (source);

			ChartPie s = source as ChartPie;
			if (s == null)
				return;

			// Fields are copied directly rather than through the setters, so no OnPropertyChanged
			// calls happen during the copy, and _group is not copied, so the object stays with its
			// own group.
			_clockwise = s._clockwise;
			_innerRadius = s._innerRadius;
			_otherOffset = s._otherOffset;
			_start = s._start;
			_legendLayout = s._legendLayout;
			_sliceDetachment = s._sliceDetachment;
		}

		/// <summary>
		/// Returns the shared static table rather than building one per call.
		/// </summary>
		internal override C1.Win.C1Document.Serialization.IC1PropsTable GetPropsTable()
		{ return s_PropsTable; }
		
		#endregion

		//------------------------------------------------------------------

		#region PropsTable

		private class PropsTable : C1.Win.C1Document.Serialization.C1PropsTable<ChartPie>
		{
			/// <summary>
			/// Registers one writer and one reader delegate per setting under that setting's key;
			/// the readers assign fields directly, so loading bypasses the setters and their change
			/// notifications.
			/// </summary>
			public PropsTable()
			{
				RegisterProp(
					ChartPie.c_Clockwise,
					delegate(C1Document.Serialization.C1WriterBase w, ChartPie o)
					{
						// The default passed here is the same constant IsDefault compares against,
						// so changing a default means changing it in both places together.
						w.WriteBool(ChartPie.c_Clockwise, o._clockwise, ChartPie.c_DefClockwise);
					},
					delegate(C1Document.Serialization.C1ReaderBase r, ChartPie o)
					{
						o._clockwise = r.ReadBool();
					});

				RegisterProp(
					ChartPie.c_InnerRadius,
					delegate(C1Document.Serialization.C1WriterBase w, ChartPie o)
					{
						w.WriteInt(ChartPie.c_InnerRadius, o._innerRadius, ChartPie.c_DefInnerRadius);
					},
					delegate(C1Document.Serialization.C1ReaderBase r, ChartPie o)
					{
						o._innerRadius = r.ReadInt();
					});

				RegisterProp(
					ChartPie.c_OtherOffset,
					delegate(C1Document.Serialization.C1WriterBase w, ChartPie o)
					{
						w.WriteInt(ChartPie.c_OtherOffset, o._otherOffset, ChartPie.c_DefOtherOffset);
					},
					delegate(C1Document.Serialization.C1ReaderBase r, ChartPie o)
					{
						o._otherOffset = r.ReadInt();
					});

				RegisterProp(
					ChartPie.c_Start,
					delegate(C1Document.Serialization.C1WriterBase w, ChartPie o)
					{
						w.WriteInt(ChartPie.c_Start, o._start, ChartPie.c_DefStart);
					},
					delegate(C1Document.Serialization.C1ReaderBase r, ChartPie o)
					{
						o._start = r.ReadInt();
					});

				RegisterProp(
					ChartPie.c_LegendLayout,
					delegate(C1Document.Serialization.C1WriterBase w, ChartPie o)
					{
						// Enums go through the generic WriteEnum and ReadEnum pair, so the type
						// argument on the writer and on the reader must stay the same.
						w.WriteEnum<ChartPieLegendLayout>(ChartPie.c_LegendLayout, o._legendLayout, ChartPie.c_DefLegendLayout);
					},
					delegate(C1Document.Serialization.C1ReaderBase r, ChartPie o)
					{
						o._legendLayout = r.ReadEnum<ChartPieLegendLayout>();
					});

				RegisterProp(
					ChartPie.c_SliceDetachment,
					delegate(C1Document.Serialization.C1WriterBase w, ChartPie o)
					{
						w.WriteEnum<ChartPieSliceDetachment>(ChartPie.c_SliceDetachment, o._sliceDetachment, ChartPie.c_DefSliceDetachment);
					},
					delegate(C1Document.Serialization.C1ReaderBase r, ChartPie o)
					{
						// This is the last of the six registrations; each field in IsDefault and
						// AssignFrom has a matching entry here.
						o._sliceDetachment = r.ReadEnum<ChartPieSliceDetachment>();
					});
			}
		}

		#endregion
	}
}
