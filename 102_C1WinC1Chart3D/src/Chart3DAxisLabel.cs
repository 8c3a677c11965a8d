using System;
using System.ComponentModel;
using C1.Util.Localization;

namespace C1.Win.C1Chart3D
{
	/// <summary>
	/// A label attached to a axis tick.
	/// </summary>
	public class Chart3DAxisLabel : Notifier, ICloneable
	{
		/// <summary>
		/// Starts empty, not null, so ToString and the text lookup work on a fresh label.
		/// </summary>
		private string m_text = "";
		private double m_value = 0;

		/// <summary>
		/// Clone this axis label.
		/// </summary>
		object ICloneable.Clone()
		{
			// The copy gets no owner, so edits to it notify nothing until it is added to a
			// collection.
			Chart3DAxisLabel label = new Chart3DAxisLabel();
			label.m_text = this.m_text;
			label.m_value = this.m_value;
			return label;
		}

		/// <summary>
		/// Creates a new instance of Chart3DAxisLabel.
		/// </summary>
		public Chart3DAxisLabel()
		{
		}

		/// <summary>
		/// Crestes a new instance of Chart3DAxisLabel owned by specified object.
		/// </summary>
		internal Chart3DAxisLabel(INotifyChanges owner) : base(owner)
		{}

		/// <summary>
		/// Creates a new instance of c1chart label.
		/// </summary>
		/// <param name="text">Text of label.</param>
		/// <param name="val">Value of label.</param>
		internal Chart3DAxisLabel(string text, double val)
		{
			// Sets the fields directly, so building the label raises no change notification.
			this.m_text = text;
			this.m_value = val;
		}

		/// <summary>
		/// Determines the text that labels the axis tick.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute,
		C1Description("Label text")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string Text 
		{
			get 
			{
				return this.m_text;
			}
			set
			{
				this.m_text = value;
				// Every assignment notifies, even when the text is unchanged.
				this.NotifyChanges();
			}
		}

		///<summary>
		/// The value where the label is placed along the axis.
		/// </summary>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		System.Xml.Serialization.XmlAttribute,
		C1Description("Value on axis for this label")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double AxisValue
		{
			get
			{
				return this.m_value;
			}
			set
			{
				// AxisValue and Value share one field. AxisValue is hidden from the designer and
				// editors, and Value is excluded from designer code, so setting either moves the
				// label.
				this.m_value = value;
				this.NotifyChanges();
			}
		}

		/// <summary>
		/// The value where the label is placed along the axis.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		System.Xml.Serialization.XmlAttribute,
		C1Description("Value on axis for this label")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double Value
		{
			get
			{
				return this.m_value;
			}
			set
			{
				this.m_value = value;
				this.NotifyChanges();
			}
		}

		public override string ToString()
		{
			// Uses the current culture, so the value before the comma is formatted per locale. For
			// example, 2.5 with text "A" gives "2,5,A" under a comma-decimal culture.
			return m_value.ToString(System.Globalization.CultureInfo.CurrentCulture) + "," + m_text;
		}
	}
}
