/*
 * Presents one member of a flags enum property as a standalone bool property. Reads and writes go
 * through the wrapped descriptor _pd against _host; the component argument is never used. A
 * nonzero member value is tested and toggled as a bit mask, while the zero member reads true only
 * when the whole value is zero. Every write passes through IntSetValue, which brackets the change
 * with the shared FlagsPropertyCollection's checkIsNeeded and prevValue fields.
 */
using System;
using System.Globalization;
using System.ComponentModel;

namespace C1.Win.Command
{
	internal class FlagPropertyDescriptor : PropertyDescriptor
	{
		object _host;
		PropertyDescriptor _pd;
		internal string _name;
		internal string _displayName;
		internal string _description;
		internal object _value;
		/// <summary>
		/// Only read by SetValue when this is the zero member being set to false. The enum value is
		/// then replaced by it, and left unchanged if it is null.
		/// </summary>
		internal object _complement;
		long _mask;		// invariant mask (when only one flag can be set)
		bool _hasDefaultValue;
		long _defaultMask;		// mask of possible default values (once or several times)
		FlagsPropertyCollection _fepc;

		internal FlagPropertyDescriptor(object host, PropertyDescriptor pd, string name, object value, object defaultValue, 
										Attribute[] attributes, FlagsPropertyCollection fepc) : base(name, attributes)
		{
			_host = host;
			_pd = pd;
			_name = name;
			_value = value;
			// The member's numeric value doubles as its mask; zero selects the whole-value
			// comparisons used for the zero member.
			_mask = Convert.ToInt64(value, CultureInfo.InvariantCulture);
			_fepc = fepc;
			if (defaultValue != null)
			{
				_defaultMask = Convert.ToInt64(defaultValue, CultureInfo.InvariantCulture);
				_hasDefaultValue = true;
			}
		}

		/// <summary>
		/// Null and DBNull count as 0, so an unset value reads as having no flags.
		/// </summary>
		long GetLongFromEnum(object objValue)
		{
			if (objValue != null && !(objValue is System.DBNull))
			{
				return Convert.ToInt64(objValue, CultureInfo.InvariantCulture);
			}
			else
			{
				return 0;
			}
		}

		public override Type ComponentType
		{
			get { return _pd.ComponentType; }
		}
		public override string Description
		{
			get { return _description; }
		}
		public override bool DesignTimeOnly
		{
			get { return _pd.DesignTimeOnly; }
		}
		public override string DisplayName
		{
			get
			{
				if (_displayName == null)
				{
					return _name;
				}
				return _displayName;
			}
		}
		public override string Name
		{
			get { return _name; }
		}
		public override bool IsReadOnly
		{
			get
			{
				// Prefers the read-only state that the host type's converter reports for the
				// browsable property with the wrapped name. It falls back to _pd when there is no
				// converter, the converter exposes no properties, or it has no property by that
				// name.
				TypeConverter converter = TypeDescriptor.GetConverter(_host.GetType());
        if (converter != null)
        {
          if (converter.GetPropertiesSupported(null))
          {
            //7215: Get correct Readonly property
            var pd = converter.GetProperties(null, _host, new Attribute[] { BrowsableAttribute.Yes }).Find(_pd.Name, false);
            if (pd != null)
              return pd.IsReadOnly;
          }
        }
				return _pd.IsReadOnly;
			}
		}
		public override Type PropertyType
		{
			get { return typeof(bool); }
		}

		/// <summary>
		/// True when this flag's current state differs from its state in the default. Example: mask
		/// 4, default 6 and value 2 give (2&amp;4)==0 and (6&amp;4)==4, so true. A multi-bit mask
		/// that is only partly set in either value never counts as differing.
		/// </summary>
		bool IntCanResetValue()
		{
			long val = GetLongFromEnum(_pd.GetValue(_host));
			if (_mask != 0)
			{
				return ((((val & _mask) == 0) && ((_defaultMask & _mask) == _mask)) ||
						(((val & _mask) == _mask) && ((_defaultMask & _mask) == 0x00)));
			}
			return (((val != 0) && (_defaultMask == 0)) || ((val == 0) && (_defaultMask != 0)));
		}

		public override bool CanResetValue(object component)
		{
			// The default comparison only narrows the wrapped descriptor's answer; it never turns
			// false into true.
			bool ret = _pd.CanResetValue(_host);
			if (ret && _hasDefaultValue)
				return IntCanResetValue();
			return ret;
		}
		public override object GetValue(object component)
		{
			// Example: value 6 with mask 4 reads true, but with mask 0 it reads false, since only
			// exactly 0 reads true.
			long val = GetLongFromEnum(_pd.GetValue(_host));
			if (_mask != 0)
			{
				return ((val & _mask) == _mask);
			}
			return (val == 0);
		}

		void IntSetValue(long newValue, object prevValue)
		{
			// checkIsNeeded stays false while _pd.SetValue runs, and prevValue is stored before it
			// is turned back on.
			_fepc.checkIsNeeded = false;
			// Round-trips through the invariant numeric string, so Enum.Parse yields a value of
			// the property's enum type, including combined flags.
			_pd.SetValue(_host, Enum.Parse(_pd.PropertyType, newValue.ToString(CultureInfo.InvariantCulture)));
			_fepc.prevValue = prevValue;
			_fepc.checkIsNeeded = true;
		}

		public override void ResetValue(object component)
		{
			if (_hasDefaultValue)
			{
				object prevValue = _pd.GetValue(_host);
				if (_mask == 0)
				{
					IntSetValue(_defaultMask, prevValue);
				}
				else
				{
					// Flips this flag's bits. Whenever IntCanResetValue reports a difference, the
					// flip lands on the default state: value 2, mask 4 and default 6 become 6.
					long newValue = GetLongFromEnum(prevValue);
					if ((newValue & _mask) == 0x00)
					{
						newValue |= _mask;
					}
					else
					{
						newValue &= ~_mask;
					}
					IntSetValue(newValue, prevValue);
				}
			}
			else
			{
				_pd.ResetValue(_host);
			}
		}

		public override void SetValue(object component, object value)
		{
			object prevValue = _pd.GetValue(_host);
			long longValue = GetLongFromEnum(prevValue);
			long newValue = longValue;
			if (_mask != 0)
			{
				// Example: value 6 with mask 4, set to false, gives 6 & ~4 = 2.
				if ((bool)value)
				{
					newValue |= _mask;
				}
				else
				{
					newValue &= ~_mask;
				}
			}
			else if ((bool)value)
			{
				// Checking the zero member clears every flag.
				newValue = 0;
			}
			else if (_complement != null)
			{
				newValue = GetLongFromEnum(_complement);
			}
			// An unchanged value causes no write and no checkIsNeeded/prevValue update.
			if (newValue != longValue)
			{
				IntSetValue(newValue, prevValue);
			}
		}

		public override bool ShouldSerializeValue(object component)
		{
			// Uses the same default comparison as CanResetValue, so a flag that matches its
			// default is not serialized.
			bool ret = _pd.ShouldSerializeValue(_host);
			if (ret && _hasDefaultValue)
				return IntCanResetValue();
			return ret;
		}
	}
}
