using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using C1.Util.Localization;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Holds value/label pairs for axis value labels, grouped by collection.
	/// </summary>
	public class ValueLabel : ICloneable
	{
        #region  private instance fields
        private string m_text = string.Empty;
		internal double m_value = 0;
		private Color m_color = Color.Empty;
		internal Rectangle m_rect = Rectangle.Empty;
		internal Rectangle m_markerRect = Rectangle.Empty;
		private int m_markerSize = 8;
		private ValueLabelAppearanceEnum m_app = ValueLabelAppearanceEnum.Label;
		private Color m_backcolor = Color.Empty;
		
		private bool m_moveable = false;
		internal double m_movingValue = 0;
		private bool m_gridline = false;
		internal iNotifyChanges m_owner = null;
		/// <summary>
		/// Upper bound applied by both DateTime getters.
		/// </summary>
		static private DateTime maxEditorDate = new DateTime(9998, 12, 31);
		#endregion

		#region Public Events
		/// <summary>
		/// Notify clients that an ValueLabel is drawn
		/// </summary>
		[C1Description("Fires when value label marker is drawn.")]
		public event PaintEventHandler DrawMarker;
		internal void OnDrawMarker(object sender, PaintEventArgs e)
		{
			if(DrawMarker != null)
				DrawMarker(sender, e);
		}
		/// <summary>
		/// Notify clients that the ValueLabel position was changed
		/// </summary>
        [C1Description("Fires when position of ValueLabel was changed.")]
		public event EventHandler ValueChanged;
		private void OnValueChanged()
		{
			if(ValueChanged != null)
			{
				C1Chart lvChart = null;
				// Handlers run inside a chart batch update, but only when the owner is a ChartAxis
				// with a chart. The finally block pairs EndBatchUpdate with StartBatchUpdate even
				// if a handler throws.
				try
				{
					ChartAxis iAxis = m_owner as ChartAxis;
					if (iAxis != null)
						lvChart = iAxis._chart;
					if (lvChart != null)
						lvChart.StartBatchUpdate();
					ValueChanged(this,EventArgs.Empty);
				}
				finally
				{
					if (lvChart != null)
						lvChart.EndBatchUpdate();
				}
			}
		}

		/// <summary>
		/// Notify clients that the ValueLabel position has been changed (will occur while dragging)
		/// </summary>
        [C1Description("Fires when the position of a ValueLabel is changing due to dragging the marker.")]
		public event EventHandler ValueChanging;
		/// <summary>
		/// Reports whether any ValueChanging handler is attached.
		/// </summary>
		internal bool hasValueChanging
		{
			get
			{
				return ValueChanging != null;
			}
		}
		internal void OnValueChanging(double newValue)
		{
			if(ValueChanging != null)
			{
				C1Chart lvChart = null;
				try
				{
					ChartAxis iAxis = m_owner as ChartAxis;
					if (iAxis != null)
						lvChart = iAxis._chart;
					if (lvChart != null)
						lvChart.StartBatchUpdate();
					// m_movingValue is updated only when a ValueChanging handler is attached. With
					// no subscribers the moving value stays where it was.
					m_movingValue = newValue;
					ValueChanging(this,EventArgs.Empty);

				}
				finally
				{
					if (lvChart != null)
						lvChart.EndBatchUpdate();
				}
			}
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the appearance of ValueLabel
		/// </summary>
		[C1Description("Gets or sets the appearance of ValueLabel.")]
		[XmlAttribute]
		[DefaultValue(ValueLabelAppearanceEnum.Label)]
		public ValueLabelAppearanceEnum Appearance
		{
			get
			{
				return m_app;
			}
			set
			{
				m_app = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Gets or sets the marker size of ValueLabel
		/// </summary>
		[C1Description("Gets or sets the marker size of ValueLabel.")]
		[XmlAttribute]
		[DefaultValue(8)]
		public int MarkerSize
		{
			get
			{
				return m_markerSize;
			}
			set
			{
				m_markerSize = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether a ValueLabel can be dragged by user
		/// </summary>
		[C1Description("Gets or sets a value indicating whether a ValueLabel can be dragged by user.")]
		[XmlAttribute]
		[DefaultValue(false)]
		public bool Moveable
		{
			get
			{
				return m_moveable;
			}
			set
			{
				// Keeps the axis NumLiveLabels count equal to its number of moveable labels. It
				// adjusts only on a real change, so repeated assignments cannot drift the count.
				// Without a ChartAxis owner the count is left alone; OnInsertComplete counts the
				// label when it is inserted later. No NotifyChanges is raised.
				if (m_moveable != value)
				{
					m_moveable = value;
					ChartAxis iAxis = m_owner as ChartAxis;
					if (iAxis != null)
					{
						if (m_moveable) 
							iAxis.NumLiveLabels ++;
						else 
							iAxis.NumLiveLabels --;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether a grid line is drawn at the ValueLabel.
		/// </summary>
		[C1Description("Gets or sets a value indicating whether a grid line is drawn at the ValueLabel.")]
		[XmlAttribute]
		[DefaultValue(false)]
		public bool GridLine
		{
			get
			{
				return m_gridline;
			}
			set
			{
				if (m_gridline != value)
				{
					m_gridline = value;
					NotifyChanges();
				}
			}
		}
		
		/// <summary>
		/// Get or sets the rectangle occupied by the text of ValueLabel
		/// </summary>
		[C1Description("Get or sets the rectangle occupied by the text of ValueLabel.")]
		[Browsable(false)]
		public Rectangle Rectangle
		{
			get
			{
				return m_rect;
			}
		}

		/// <summary>
		/// Get or sets the marker rectangle of ValueLabel
		/// </summary>
		[C1Description("Get or sets the marker rectangle of ValueLabel.")]
		[Browsable(false)]
		public Rectangle MarkerRectangle
		{
			get
			{
				// A plain Label appearance has no marker, so Empty is returned whatever
				// m_markerRect holds.
				if(Appearance == ValueLabelAppearanceEnum.Label)
					return Rectangle.Empty;
				return m_markerRect;
			}
		}

		/// <summary>
		/// Get or sets the background color of ValueLabel
		/// </summary>
		[C1Description("Get or sets the background color of ValueLabel.")]
		[XmlAttribute]
		public Color BackColor 
		{
			get
			{
				return m_backcolor;
			}
			set
			{
				m_backcolor = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Determines whether we should serialize this property
		/// </summary>
		[Browsable(false),EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBackColor() 
		{ 
			// An empty color means "not set" and is left out of serialization.
			return !m_backcolor.IsEmpty;
		}
		
		object ICloneable.Clone()
		{
			// Only settings are copied. Owner, rectangles, moving value and event handlers are
			// not. The clone has no owner, so OnInsert accepts it into any collection, and its
			// m_movingValue starts at 0.
			ValueLabel newValueLabel = new ValueLabel();
			//copy
			newValueLabel.m_color = m_color;
			newValueLabel.m_text = m_text;
			newValueLabel.m_value = m_value;
			newValueLabel.m_app = m_app;
			newValueLabel.m_backcolor = m_backcolor;
			newValueLabel.m_gridline = m_gridline;
			newValueLabel.m_markerSize = m_markerSize;
			newValueLabel.m_moveable = m_moveable;

			return newValueLabel;
		}

		/// <summary>
		/// Gets or sets the color of the value label
		/// </summary>
		[C1Description("Get or sets the color of ValueLabel.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public Color Color
		{
			get
			{
				return m_color;
			}
			set
			{
				m_color = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Determines whether we should serialize this property
		/// </summary>
		[Browsable(false),EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeColor() 
		{ 
			return !m_color.IsEmpty;
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Creates a new instance of a ValueLabel
		/// </summary>
		public ValueLabel():base()
		{
		}

		internal ValueLabel(iNotifyChanges owner):base()
		{
			m_owner = owner;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Notifies the axis of changes to the ValueLabel
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			if(m_owner != null)
				m_owner.NotifyChanges();
		}

		internal void setOwner(iNotifyChanges owner)
		{
			m_owner = owner;
		}
		internal double doubleVal
		{
			get
			{
				return m_value;
			}
		}
		internal bool isEqual(double testval)
		{
			// Infinity and NaN never match. Without this check NaN would match a stored NaN, since
			// double.Equals treats NaN as equal to itself.
			if(double.IsInfinity(testval) || double.IsNaN(testval))
				return false;

			return m_value.Equals(testval);
		}
		#endregion

		#region Properties with interaction with other interfaces

		/// <summary>
		/// Get or sets the text of this ValueLabel
		/// </summary>
		[C1Description("Get or sets the text of this ValueLabel")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue("")]
		[C1Category("Label Text")]
		[XmlAttribute]
		public string Text
		{
			get
			{
				return m_text;
			}
			set
			{
				m_text = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the axis value to be replaced by the ValueLabel  by specifying a value that can be implicitly converted to double
		/// </summary>
		/// <seealso cref="NumericValue"/>
		/// <seealso cref="DateTimeValue"/>
		/// <seealso cref="MovingDateTimeValue"/>
		/// <seealso cref="MovingNumericValue"/>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		[DefaultValue(0.0)]
		[XmlAttribute]
		[C1Description("Gets or sets the axis value to be replaced by the ValueLabel  by specifying a value that can be implicitly converted to double.")]
		public double Value
		{
			get
			{
				return m_value;
			}
			set
			{
				// This also fires when the value is unchanged but a drag left m_movingValue
				// different. Committing resets the moving value and raises ValueChanged. Example:
				// Value 5, moving value 7 after a drag; setting Value = 5 still fires and sets the
				// moving value back to 5.
				if (m_value != value || m_movingValue != m_value)
				{
					m_movingValue = m_value = value;
					OnValueChanged();
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Get or sets the VALUE of this ValueLabel by specifying a numeric value
		/// </summary>
		/// <seealso cref="DateTimeValue"/>
		/// <seealso cref="Value"/>
		/// <seealso cref="MovingDateTimeValue"/>
		/// <seealso cref="MovingNumericValue"/>
		[C1Description("Get or sets the VALUE of this ValueLabel by specifying a numeric value")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Category("Value Options")]
		[XmlAttribute]
		public double NumericValue
		{
			get
			{
				return m_value;
			}
			set
			{
				// Unlike Value, this neither raises ValueChanged nor updates m_movingValue. It
				// notifies the owner even when the value is unchanged.
				m_value = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Get or sets the VALUE of this ValueLabel by specifying a DateTime
		/// </summary>
		/// <seealso cref="NumericValue"/>
		/// <seealso cref="Value"/>
		/// <seealso cref="MovingDateTimeValue"/>
		/// <seealso cref="MovingNumericValue"/>
		[C1Description("Get or sets the VALUE of this ValueLabel by specifying a DateTime")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Category("Value Options")]
		public DateTime DateTimeValue
		{
			get
			{
				C1ChartDataConverter cdc = new C1ChartDataConverter(m_value);
				// Dates past maxEditorDate are reported as maxEditorDate, so editors never receive
				// a later date.
				return (cdc.DateVal < maxEditorDate) ? cdc.DateVal : maxEditorDate;
			}
			set
			{
				// Only m_value is stored here and the owner is notified. No ValueChanged is
				// raised.
				NumericValue = new C1ChartDataConverter((object)value).DoubleVal;
			}
		}

		/// <summary>
		/// Gets the new ValueLabel Numeric value of a moving ValueLabel during a drag operation.
		/// </summary>
		/// <remarks>
		/// This property has a different value than the <see cref="NumericValue"/> value during a drag operation only. After
		/// the drag operation ends, this value is set to the new value of the ValueLabel.
		/// </remarks>
		/// <seealso cref="NumericValue"/>
		/// <seealso cref="DateTimeValue"/>
		/// <seealso cref="Value"/>
		/// <seealso cref="MovingDateTimeValue"/>
		[C1Description("Gets the new ValueLabel Numeric value of a moving ValueLabel during a drag operation.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Category("Value Options")]
		public double MovingNumericValue
		{
			get
			{
				return m_movingValue;
			}
		}
		/// <summary>
		/// Gets the new ValueLabel DateTimeValue of a moving ValueLabel during a drag operation.
		/// </summary>
		/// <remarks>
		/// This property has a different value than the <see cref="DateTimeValue"/> value during a drag operation only. After
		/// the drag operation ends, this value is set to the new value of the ValueLabel.
		/// </remarks>
		/// <seealso cref="NumericValue"/>
		/// <seealso cref="DateTimeValue"/>
		/// <seealso cref="Value"/>
		/// <seealso cref="MovingNumericValue"/>
		[C1Description("Gets the new ValueLabel DateTimeValue of a moving ValueLabel during a drag operation.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Category("Value Options")]
		public DateTime MovingDateTimeValue
		{
			get
			{
				C1ChartDataConverter cdc = new C1ChartDataConverter(m_movingValue);
				return (cdc.DateVal < maxEditorDate) ? cdc.DateVal : maxEditorDate;
			}
		}
		#endregion

		#region Main implementation of ToString. 
		/// <summary>
		/// Returns a string that defines this ValueLabel object.
		/// </summary>
		/// <returns>A string that defines this ValueLabel object.</returns>
		public override string ToString() 
		{ 
			string str = m_value.ToString();
			// Examples: "2.5" with no text, "2.5,Max" with text.
			if (m_text != null && m_text.Length > 0)
				str = str + "," + m_text;
			return str;
		}
		#endregion
	}
}
