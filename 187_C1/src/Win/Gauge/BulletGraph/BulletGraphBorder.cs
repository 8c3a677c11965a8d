/*
 * Holds a bullet graph border's color, thickness and line style, and raises PropertyChanged when a
 * setter receives a different value. The values passed to the constructor are also kept as
 * defaults. The ShouldSerialize and Reset methods compare against and restore those defaults, so
 * only values changed from them are reported for serialization. Clone and Copy transfer both the
 * defaults and the current values, while equality compares only the three current values.
 */
using System;
using System.ComponentModel;
using C1.Win.Gauge;
using C1.Win.Gauge.Localization;
using System.Drawing;

namespace C1.Win.Gauge.BulletGraph
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class BulletGraphBorder : INotifyPropertyChanged, ICloneable, IEquatable<BulletGraphBorder>
	{
		Color _color;
		double _thickness;
		C1GaugeBorderStyle _lineStyle;

		/// <summary>
		/// Defaults are captured at construction or taken from a prototype in Copy, and are not
		/// changed otherwise. They are the baseline for the ShouldSerializeX and ResetX methods.
		/// </summary>
		Color _defaultColor;
		double _defaultThickness;
		C1GaugeBorderStyle _defaultLineStyle;

		/// <summary>
		/// Empty color, thickness 0.1 and style None become both the current and the default
		/// values; Clone starts from this and then overwrites everything through Copy.
		/// </summary>
		public BulletGraphBorder()
			: this(Color.Empty, 0.1, C1GaugeBorderStyle.None)
		{
		}

		public BulletGraphBorder(Color color, double thickness, C1GaugeBorderStyle style)
		{
			_defaultColor = _color = color;
			_defaultThickness = _thickness = thickness;
			_defaultLineStyle = _lineStyle = style;
		}

		[C1Description("BulletGraphBorderStyle.Color", "Gets or sets the color of the C1BulletGraph element.")]
		public Color Color
		{
			get
			{
				return _color;
			}
			set
			{
				// The event fires only on an actual change, so assigning the same color is silent.
				if (!_color.Equals(value))
				{
					_color = value;
					this.OnPropertyChanged("Color");
				}
			}
		}
		/// <exclude />
		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeColor()
		{
			// This is found by name through the ComponentModel ShouldSerialize convention; a
			// border built with Color.Red reports false until its color differs from red.
			return !_color.Equals(_defaultColor);
		}
		/// <exclude />
		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetColor()
		{
			// Reset writes the field directly, so unlike the setter it raises no PropertyChanged.
			_color = _defaultColor;
		}

		[C1Description("Style.Thickness", "Gets or sets the thickness of the C1BulletGraph element.")]
		public double Thickness
		{
			get
			{
				return _thickness;
			}
			set
			{
				if (_thickness != value)
				{
					_thickness = value;
					this.OnPropertyChanged("Thickness");
				}
			}
		}
		/// <exclude />
		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeThickness()
		{
			// This is an exact double comparison, so 0.1 against 0.1000001 counts as changed.
			return !(_thickness == _defaultThickness);
		}
		/// <exclude />
		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetThickness()
		{
			_thickness = _defaultThickness;
		}

		[C1Description("C1GaugeBorder.LineStyle", "Specifies the style of lines drawn with a border.")]
		public C1GaugeBorderStyle LineStyle
		{
			get
			{
				return _lineStyle;
			}
			set
			{
				if (!_lineStyle.Equals(value))
				{
					_lineStyle = value;
					this.OnPropertyChanged("LineStyle");
				}
			}
		}
		/// <exclude />
		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeLineStyle()
		{
			return !_lineStyle.Equals(_defaultLineStyle);
		}
		/// <exclude />
		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetLineStyle()
		{
			_lineStyle = _defaultLineStyle;
		}

		#region ** ICloneable Members
		public virtual object Clone()
		{
			BulletGraphBorder copy = new BulletGraphBorder();
			copy.Copy(this);
			return copy;
		}

		public virtual void Copy(BulletGraphBorder prototype)
		{
			// Defaults are copied first so the copy's ShouldSerialize results match the
			// prototype's; current values then go through the setters, raising PropertyChanged for
			// each one that differs.
			_defaultColor = prototype._defaultColor;
			_defaultThickness = prototype._defaultThickness;
			_defaultLineStyle = prototype._defaultLineStyle;

			this.LineStyle = prototype.LineStyle;
			this.Thickness = prototype.Thickness;
			this.Color = prototype.Color;
		}
		#endregion ** ICloneable Members
		#region ** IEquatable Members
		public bool Equals(BulletGraphBorder obj)
		{
			if (ReferenceEquals(obj, null))
			{
				return false;
			}
			// Defaults play no part, so two borders built with different defaults but equal
			// current values are equal.
			return this.Color.Equals(obj.Color)
				&& this.Thickness == obj.Thickness
				&& this.LineStyle.Equals(obj.LineStyle);
		}
		public static bool operator ==(BulletGraphBorder b1, BulletGraphBorder b2)
		{
			// object.Equals(b1, b2) is true for two nulls and false for exactly one null;
			// otherwise it calls the overridden Equals(object), which routes to the typed
			// comparison.
			return Equals(b1, b2);
		}
		public static bool operator !=(BulletGraphBorder b1, BulletGraphBorder b2)
		{
			return !Equals(b1, b2);
		}
		public override bool Equals(object obj)
		{
			if (obj is BulletGraphBorder)
			{
				return this.Equals((BulletGraphBorder)obj);
			}
			else
			{
				// For any other type this falls back to object's reference equality.
				return base.Equals(obj);
			}
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion ** IEquatable Members
		#region ** INotifyPropertyChanged Members
		public event PropertyChangedEventHandler PropertyChanged;
		private void OnPropertyChanged(string name)
		{
			// Copying the delegate to a local means a handler removed between the null check and
			// the call cannot cause a null invocation.
			PropertyChangedEventHandler temp = PropertyChanged;
			if (temp != null)
			{
				temp(this, new PropertyChangedEventArgs(name));
			}
		}
		#endregion ** INotifyPropertyChanged Members
	}
}
