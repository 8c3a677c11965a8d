using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;

using C1.Win.Input.Localization;
using C1.Win.Input.Utils;
using Util = C1.Win.Input.Utils.Util;

namespace C1.Win.Input.Validation
{
	/// <summary>
	/// Represents a value interval for post-validation.
	/// </summary>
	[Serializable]
	public class ValueInterval : ICloneable, ISerializable
	{
		/// <summary>
		/// Indicates whether the lower bound is included.
		/// </summary>
		[C1Description("ValueInterval.IncludeMin", "Indicates whether the lower bound is included."), DefaultValue(true)]
		public bool IncludeMin
		{
			get;
			set;
		} = true;
		/// <summary>
		/// Indicates whether the upper bound is included.
		/// </summary>
		[C1Description("ValueInterval.IncludeMax", "Indicates whether the upper bound is included."), DefaultValue(true)]
		public bool IncludeMax
		{
			get;
			set;
		} = true;
		/// <summary>
		/// Create a new instance of the <see cref="ValueInterval"/> class.
		/// </summary>
		public ValueInterval() { }
		/// <summary>
		/// Create a new instance of the <see cref="ValueInterval"/> class.
		/// </summary>
		/// <param name="minValue">The lower bound.</param>
		/// <param name="maxValue">The upper bound.</param>
		/// <param name="includeMin">A boolean value indicating whether the lower bound is included.</param>
		/// <param name="includeMax">A boolean value indicating whether the upper bound is included.</param>
		public ValueInterval(Object minValue, Object maxValue, bool includeMin, bool includeMax)
		{
			_minValue = minValue;
			_maxValue = maxValue;
			IncludeMin = includeMin;
			IncludeMax = includeMax;
		}
		/// <summary>
		/// Create a new instance of the <see cref="ValueInterval"/> class.
		/// </summary>
		/// <param name="info">The information related to the <see cref="SerializationInfo"/>.</param>
		/// <param name="context">Serialization information.</param>
		protected ValueInterval(SerializationInfo info, StreamingContext context)
		{
			// loop info
			SerializationInfoEnumerator enumerator = info.GetEnumerator();
			// Entries are read by name in any order, and unknown names are ignored. A missing
			// bound stays null, and a missing include flag stays true.
			while (enumerator.MoveNext())
			{
				SerializationEntry entry = (SerializationEntry)enumerator.Current;
				switch (entry.Name)
				{
					case "MinValue":
						_minValue = entry.Value;
						continue;
					case "MaxValue":
						_maxValue = entry.Value;
						continue;
					case "IncludeMin":
						IncludeMin = (bool)entry.Value;
						continue;
					case "IncludeMax":
						IncludeMax = (bool)entry.Value;
						continue;
				}
			}
		}
        /// <summary>
        /// Gets the <see cref="SerializationInfo"/> with information about the object.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/>.</param>
        /// <param name="context">Serialization information.</param>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("MinValue", _minValue);
			info.AddValue("MaxValue", _maxValue);
			info.AddValue("IncludeMin", IncludeMin);
			info.AddValue("IncludeMax", IncludeMax);
		}
        /// <summary>
        /// Supports cloning.
        /// </summary>
        /// <returns>Returns the <see cref="ValueInterval"/> object.</returns>
        object ICloneable.Clone()
		{
			// The clone shares the holder and keeps the data type, and copies the bound references
			// as they are.
			return new ValueInterval(_minValue, _maxValue, IncludeMin, IncludeMax) { _dataType = _dataType, _holder = _holder };
		}
		private IPostValidationHolder _holder;
		private Type _dataType;
		private object _minValue;
		private object _maxValue;
		/// <summary>
		/// The type of lower and upper bounds (taken from the control’s <see cref="C1TextBoxBase.DataType"/>).
		/// </summary>
		[C1Description("ValueInterval.DataType", "The type of lower and upper bounds (taken from the control’s DataType)."), Browsable(false)]
		public Type DataType
		{
			get { return _dataType; }
			set
			{
				// Changing the type converts existing bounds using the holder's culture, so a
				// holder must be set first. A target of object leaves bounds unconverted.
				if (value != _dataType)
				{
					CultureInfo ci = _holder.CultureInfo;
					if (!Utils.Util.IsObjectDbNull(_minValue) && !value.Equals(typeof(object)))
						_minValue = ObjectEx.ChangeType(_minValue, value, ci);
					if (!Utils.Util.IsObjectDbNull(_maxValue) && !value.Equals(typeof(object)))
						_maxValue = ObjectEx.ChangeType(_maxValue, value, ci);
					_dataType = value;
				}
			}
		}
		/// <summary>
		/// The lower bound.
		/// </summary>
		[C1Description("ValueInterval.MinValue", "The lower bound."), TypeConverter(typeof(MultitypeValueConverter))]
		public object MinValue
		{
			get { return _minValue; }
			set
			{
				if (value != _minValue)
				{
					// Null or DBNull clears the bound. Any other value is converted to DataType
					// unless it already has that type or DataType is object.
					if (!Utils.Util.IsObjectDbNull(value))
					{
						_minValue = value.GetType().Equals(_dataType) || _dataType.Equals(typeof(object))
							? value : ObjectEx.ChangeType(value, _dataType, _holder.CultureInfo);
						// If both bounds are set and out of order, they are swapped. For example,
						// setting MinValue 10 while MaxValue is 5 leaves MinValue 5 and MaxValue
						// 10.
						AdjustMinMax();
					}
					else
						_minValue = null;
				}
			}
		}
		/// <summary>
		/// Determines whether the <see cref="MinValue"/> property should be persisted.
		/// </summary>
		/// <returns>True if the property should be persisted, false otherwise.</returns>
		protected bool ShouldSerializeMinValue()
		{
			return UseMinValue;
		}
		/// <summary>
		/// Resets the <see cref="MinValue"/> property to its default value.
		/// </summary>
		protected void ResetMinValue()
		{
			MinValue = null;
		}
		/// <summary>
		/// The upper bound.
		/// </summary>
		[C1Description("ValueInterval.MaxValue", "The upper bound."), TypeConverter(typeof(MultitypeValueConverter))]
		public object MaxValue
		{
			get { return _maxValue; }
			set
			{
				if (value != _maxValue)
				{
					if (!Utils.Util.IsObjectDbNull(value))
					{
						_maxValue = value.GetType().Equals(_dataType) || _dataType.Equals(typeof(object))
							? value : ObjectEx.ChangeType(value, _dataType, _holder.CultureInfo);
						AdjustMinMax();
					}
					else
						_maxValue = null;
				}
			}
		}
		/// <summary>
		/// Determines whether the <see cref="MaxValue"/> property should be persisted.
		/// </summary>
		/// <returns>True if the property should be persisted, false otherwise.</returns>
		protected bool ShouldSerializeMaxValue()
		{
			return UseMaxValue;
		}
		/// <summary>
		/// Resets the <see cref="MaxValue"/> property to its default value.
		/// </summary>
		protected void ResetMaxValue()
		{
			_maxValue = null;
		}
		/// <summary>
		/// Indicates whether to use the <see cref="MinValue"/> property or whether the lower bound is negative infinity.
		/// </summary>
		[C1Description("ValueInterval.UseMinValue", "Indicates whether to use the MinValue property or whether the lower bound is negative infinity."), DefaultValue(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool UseMinValue
		{
			get { return !Utils.Util.IsObjectDbNull(_minValue); }
			set
			{
				// Setting true has no effect. A bound becomes used only by assigning a value to
				// it.
				if (!value)
					_minValue = null;
			}
		}
		/// <summary>
		/// Indicates whether to use the <see cref="MaxValue"/> property or whether the upper bound is positive infinity.
		/// </summary>
		[C1Description("ValueInterval.UseMaxValue", "Indicates whether to use the MaxValue property or whether the upper bound is positive infinity."), DefaultValue(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool UseMaxValue
		{
			get { return !Utils.Util.IsObjectDbNull(_maxValue); }
			set
			{
				if (!value)
					_maxValue = null;
			}
		}

		/// <summary>
		/// The swap keeps MinValue no greater than MaxValue when the lower bound is IComparable.
		/// The include flags are not swapped.
		/// </summary>
		private void AdjustMinMax()
		{
			if (UseMinValue && UseMaxValue && _minValue is IComparable && ((IComparable)_minValue).CompareTo(_maxValue) > 0)
			{
				object tmp = _minValue;
				_minValue = _maxValue;
				_maxValue = tmp;
			}
		}
		internal void SetHolder(IPostValidationHolder galdaZoControl)
		{
			_holder = galdaZoControl;
		}
	}
}
