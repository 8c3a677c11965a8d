/*
 * Holds the bubble-size options of one Chart2DGroup: how a bubble's size is encoded, and its upper
 * and lower bounds. Each setter stores a value only when it differs from the current one, then
 * raises OnPropertyChanged with the same name constant that the static props table uses as its
 * serialization key. IsDefault, AssignFrom and the props table each handle the same three fields
 * on top of what the base ChartObject handles.
 */
using System.ComponentModel;
using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Bubble chart options (not used for other charts).
	/// </summary>
	public class ChartBubble : ChartObject
	{
		#region constants

		/// <summary>
		/// Each name is both the key registered in PropsTable and the name passed to
		/// OnPropertyChanged, so changing a value changes the key written and read for that
		/// property.
		/// </summary>
		const string c_EncodingMethod = "EncodingMethod";
		const string c_MaximumSize    = "MaximumSize";
		const string c_MinimumSizze   = "MinimumSize";

		/// <summary>
		/// These defaults feed the field initializers, the DefaultValue attributes, IsDefault and
		/// the props table writers, so a new instance starts in the default state.
		/// </summary>
		const ChartBubbleMethod c_DefEncodingMethod = ChartBubbleMethod.Diameter;
		const float c_DefMaximumSize  = 20.0f;
		const float c_DefMinimumSize  = 5.0f;

		#endregion

		#region fields

		private ChartBubbleMethod _encodingMethod = c_DefEncodingMethod;
		/// <summary>
		/// The owning group is set once by the constructor, and no member here replaces it.
		/// </summary>
		private Chart2DGroup      _group;
		private float             _maximumSize    = c_DefMaximumSize;
		private float             _minimumSize    = c_DefMinimumSize;

		#endregion

		#region object model

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartBubble"/> class.
		/// </summary>
		internal ChartBubble(Chart2DGroup group)
		{
			_group = group;
		}

		internal Chart2DGroup Group
		{
			get { return _group; }
		}

		[C1Description("ChartBubble.EncodingMethod", "Method used for calculating bubble size in a bubble chart.")]
		[DefaultValue(c_DefEncodingMethod)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartBubbleMethod EncodingMethod
		{
			get { return _encodingMethod; }
			set
			{
				// An equal value returns early, so assigning the current value raises no change
				// notification.
				if (_encodingMethod == value)
					return;

				_encodingMethod = value;
				OnPropertyChanged(c_EncodingMethod);
			}
		}

		[C1Description("ChartBubble.MaximumSize", "The maximum bubble size in a bubble chart, as percentage of the diameter (or area) of the plot area.")]
		[DefaultValue(c_DefMaximumSize)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public float MaximumSize
		{
			get { return _maximumSize; }
			set
			{
				// This is float equality, so assigning NaN never compares equal and notifies every
				// time; a NaN size also makes IsDefault false.
				if (_maximumSize == value)
					return;

				_maximumSize = value;
				OnPropertyChanged(c_MaximumSize);
			}
		}

		[C1Description("ChartBubble.MinimumSize", "The minimum bubble size in a bubble chart, as percentage of the diameter (or area) of the plot area.")]
		[DefaultValue(c_DefMinimumSize )]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public float MinimumSize
		{
			get { return _minimumSize; }
			set
			{
				if (_minimumSize == value)
					return;

				_minimumSize = value;
				OnPropertyChanged(c_MinimumSizze);
			}
		}

		#endregion

		#region overrides

		/// <summary>
		/// Gets value indicating whether object has all its properties set to default values.
		/// </summary>
		internal override bool IsDefault
		{
			get
			{
				// This is true only when the base reports defaults and all three fields equal
				// their constants; for example, Diameter, 20 and 5 give true, while a MaximumSize
				// of 25 gives false.
				return base.IsDefault &&
					_encodingMethod == c_DefEncodingMethod &&
					_maximumSize == c_DefMaximumSize &&
					_minimumSize == c_DefMinimumSize; 
			}
		}

		/// <summary>
		/// Assigns properties of the current object from the source object.
		/// </summary>
		public override void AssignFrom(ChartObject source)
		{
			// Base properties are copied even when source is not a ChartBubble; the type check
			// guards only the bubble fields.
			base.AssignFrom(source);
			ChartBubble src = source as ChartBubble;
			if (src == null)
				return;

			// Fields are assigned directly, so unlike the setters no OnPropertyChanged is raised
			// for the copied values.
			_encodingMethod = src._encodingMethod;
			_maximumSize = src._maximumSize;
			_minimumSize = src._minimumSize;
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		#endregion 

		#region props table

		/// <summary>
		/// A single table instance is shared by every ChartBubble and handed out by GetPropsTable.
		/// </summary>
		static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : C1PropsTable<ChartBubble>
		{
			public PropsTable()
			{
				// Each registration pairs a writer, which passes the field value together with its
				// default constant, with a reader that assigns the stored value straight to the
				// field, bypassing the setter and its notification.
				RegisterProp(c_EncodingMethod, (w, o) => { w.WriteEnum<ChartBubbleMethod>(c_EncodingMethod, o._encodingMethod, c_DefEncodingMethod); }, (r, o) => { o._encodingMethod = r.ReadEnum<ChartBubbleMethod>(); });
				RegisterProp(c_MaximumSize,    (w, o) => { w.WriteFloat(c_MaximumSize, o._maximumSize, c_DefMaximumSize); },                            (r, o) => { o._maximumSize = r.ReadFloat(); } );
				RegisterProp(c_MinimumSizze,   (w, o) => { w.WriteFloat(c_MinimumSizze, o._minimumSize, c_DefMinimumSize); },                           (r, o) => { o._minimumSize = r.ReadFloat(); } );
			}
		}

		#endregion
	}
}
