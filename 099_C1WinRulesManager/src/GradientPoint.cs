using System.Drawing;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace C1.Win.RulesManager
{
	public struct GradientPoint : IXmlSerializable
	{
		/// <summary>
		/// Initializes a new instance of GradientPoint class.
		/// </summary>
		/// <param name="type">Type of gradient point.</param>
		public GradientPoint(GradientPointType type)
			: this()
		{
			this._type = type;
			_value = (type == GradientPointType.MaxValue ? 1 : 0);
			ActualValue = type == GradientPointType.Numeric ? _value : 0;
			Color = Color.Empty;
		}

		/// <summary>
		/// Gets type of gradient point.
		/// </summary>
		public GradientPointType Type 
		{
			get { return _type; }
			private set
			{
				if (_type != value)
				{
					_type = value;
					// ActualValue tracks Value only for Numeric points and is zero otherwise.
					ActualValue = (Type == GradientPointType.Numeric) ? Value : 0;
				}
			}
		}
		/// <summary>
		/// Gets or sets value.
		/// </summary>
		public float Value 
		{
			get { return _value; }
			set
			{
				if (_value != value)
				{
					_value = value;
					ActualValue = (Type == GradientPointType.Numeric) ? Value : 0;
				}
			}
		}

		/// <summary>
		/// Gets or sets specified by value color.
		/// </summary>
		public Color Color { get; set; }

		#region internal members
		internal float ActualValue { get; set; }
		#endregion
		#region fields
		private GradientPointType _type;
		private float _value;
		#endregion

		#region Xml serialization
		XmlSchema IXmlSerializable.GetSchema()
		{
            return null;
		}

		public void ReadXml(XmlReader reader)
		{
			string nodeName = this.GetType().Name;
			// Returns without consuming anything when the reader is not on this element.
			if (reader.Name != nodeName)
				return;

			if(reader.MoveToAttribute("Type")) 
				Type = (GradientPointType) System.Enum.Parse(typeof(GradientPointType), reader.GetAttribute("Type"));
			if(reader.MoveToAttribute("Value")) 
			{
				string valueText = reader.GetAttribute("Value");
				float parsedValue;
				Value = float.TryParse(valueText, NumberStyles.Float, CultureInfo.InvariantCulture, out parsedValue)
					? parsedValue : float.Parse(valueText);
			}
			if(reader.MoveToAttribute("Color")) 
				Color = Color.FromArgb(int.Parse(reader.GetAttribute("Color")));

			// Consumes the start element last, so the attributes have to be read while the reader
			// is still on it.
			reader.ReadStartElement(nodeName);
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteAttributeString("Type", Type.ToString());
			// Value is written with the invariant culture, so it reads back the same under any culture.
			writer.WriteAttributeString("Value", Value.ToString(CultureInfo.InvariantCulture));
			// Color is stored as a signed ARGB integer.
			writer.WriteAttributeString("Color", Color.ToArgb().ToString());
		}
		#endregion
	}
}
