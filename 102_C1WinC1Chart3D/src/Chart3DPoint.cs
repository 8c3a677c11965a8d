using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Serialization;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart3D
{
	/// <summary>
	/// Structure describes point in 3D-space. This structure can be used for points of
	/// free floating text and other elements of 3D charts.
	/// </summary>
	[TypeConverter(typeof(Chart3DPoint.TypeConverter))]
	public struct Chart3DPoint
	{
		private double _x;
		private double _y;
		private double _z;

		/// <summary>
		/// Creates Chart3DPoint instance.
		/// </summary>
		/// <param name="x">X-coordinate of the point.</param>
		/// <param name="y">Y-coordinate of the point.</param>
		/// <param name="z">Z-coordinate of the point.</param>
		public Chart3DPoint(double x, double y, double z)
		{
			_x = x; _y = y; _z = z;
		}

		/// <summary>
		/// Custom ToString() method.
		/// </summary>
		/// <returns>String that can be parsed by client the same as initial object.</returns>
		public override string ToString()
		{
			// Uses the invariant culture so the text does not depend on the current locale.
			return string.Format(CultureInfo.InvariantCulture,
				"{0}; {1}; {2}", _x, _y, _z);
		}

		#region public properties
		/// <summary>
		/// Gets or sets X-coordinate of the text.
		/// </summary>
		[XmlAttribute]
		public double X
		{
			get { return _x; }
			set { _x = value; }
		}
		/// <summary>
		/// Gets or sets Y-coordinate of the text.
		/// </summary>
		[XmlAttribute]
		public double Y
		{
			get { return _y; }
			set { _y = value; }
		}
		/// <summary>
		/// Gets or sets Z-coordinate of the text.
		/// </summary>
		[XmlAttribute]
		public double Z
		{
			get { return _z; }
			set { _z = value; }
		}
		#endregion
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public class TypeConverter : c1ChartToStringTypeConverter
		{
			/// <summary>
			/// Converts string to object instance.
			/// </summary>
			/// <param name="obj">Context object.</param>
			/// <param name="str">String that must be converted to the object instance.</param>
			/// <returns>Object instance.</returns>
			protected override object ObjFromString(object obj, string str)
			{
				// Parsing starts from the context object's current point, so any missing or
				// malformed coordinate keeps its current value.
				Chart3DPoint point = (Chart3DPoint)CreateContextObject(obj, typeof(Chart3DPoint));
				if (str != null && !str.Equals(string.Empty))
				{
					// Expects comma- or semicolon-separated parts taken by position (x, then y, then
					// z), each either a value or name=value with the name ignored; for example
					// "X=1,Y=2,Z=3" and "1; 2; 3" both give (1, 2, 3).
					string[] s = str.Split(',', ';');
					try
					{
						string[] ss;
						if (s.Length > 0)
						{
							ss = s[0].Split('=');
							if (ss.Length <= 2)
								point._x = double.Parse(ss[ss.Length - 1], CultureInfo.InvariantCulture);
						}
						if (s.Length > 1)
						{
							ss = s[1].Split('=');
							if (ss.Length <= 2)
								point._y = double.Parse(ss[ss.Length - 1], CultureInfo.InvariantCulture);
						}
						if (s.Length > 2)
						{
							ss = s[2].Split('=');
							if (ss.Length <= 2)
								point._z = double.Parse(ss[ss.Length - 1], CultureInfo.InvariantCulture);
						}
					}
					catch { }
				}
				return point;
			}
		}
	}
}
