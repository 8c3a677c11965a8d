/*
 * Exposes each member of an enum-typed property as its own boolean sub-property for property
 * grids. The collection constructor creates one FlagPropertyDescriptor per enum member. Each
 * descriptor reads and writes the host property through its member's bit mask, and a zero-valued
 * member means "no bits set". CleanUpPropertyCollection needs valueInfo filled first; it drops
 * hidden members, adds descriptions and parenthesized names, and reorders the rest. Descriptors
 * share checkIsNeeded and prevValue with their collection, so NeedsUpdate can skip the echo of a
 * value a descriptor just wrote.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Globalization;

namespace C1.Win.Input
{
    /// <summary>
    /// One entry per enum member. Every override ignores its component argument and uses the host
    /// captured at construction.
    /// </summary>
    class FlagPropertyDescriptor : PropertyDescriptor
    {
        private object _host;
        private PropertyDescriptor _pd;
        internal string _name;
        internal string _displayName;
        internal string _description;
        internal object _value;
        internal object _complement;
        private long _mask;
        private bool _hasDefaultValue;
        /// <summary>
        /// The whole host property's default as bits. It is only meaningful when _hasDefaultValue
        /// is true.
        /// </summary>
        private long _defaultMask;
        private FlagsPropertyCollection _fepc;

        internal FlagPropertyDescriptor(object host, PropertyDescriptor pd, string name, object value, object defaultValue, Attribute[] attributes, FlagsPropertyCollection fepc)
            : base(name, attributes)
        {
            _host = host;
            _pd = pd;
            _name = name;
            _value = value;
            _mask = Convert.ToInt64(value, CultureInfo.InvariantCulture);
            _fepc = fepc;
            if (defaultValue != null)
            {
                _defaultMask = Convert.ToInt64(defaultValue, CultureInfo.InvariantCulture);
                _hasDefaultValue = true;
            }
        }

        private long GetLongFromEnum(object objValue)
        {
            if (objValue != null && !Convert.IsDBNull(objValue))
            {
                return Convert.ToInt64(objValue, CultureInfo.InvariantCulture);
            }
            else
            {
                return 0;
            }
        }

        public override Type ComponentType => _pd.ComponentType;

        public override string Description => _description;

        public override bool DesignTimeOnly => _pd.DesignTimeOnly;

        public override string DisplayName => _displayName ?? _name;

        public override string Name => _name;

        public override bool IsReadOnly
        {
            get
            {
                // check whether we actually can modify the value!
                TypeConverter tc = TypeDescriptor.GetConverter(_host.GetType());
                // The host converter's view of the property wins when it lists the property, since
                // it may report read-only where the raw descriptor doesn't.
                if (tc != null && tc.GetPropertiesSupported())
                {
                    PropertyDescriptor pdRO = tc.GetProperties(null, _host, new Attribute[] { BrowsableAttribute.Yes }).Find(_pd.Name, false);
                    if (pdRO != null)
                    {
                        return pdRO.IsReadOnly;
                    }
                }
                return _pd.IsReadOnly;
            }
        }

        public override Type PropertyType => typeof(bool);

        private bool IntCanResetValue()
        {
            long lObjValue = GetLongFromEnum(_pd.GetValue(_host));
            if (_mask == 0)
            {
                // For the zero member, the state is "value is zero", and the value is resettable
                // when that state differs from the default. Example: value 3 with default 0 gives
                // true.
                return ((lObjValue != 0 && _defaultMask == 0)
                        || (lObjValue == 0 && _defaultMask != 0));
            }
            else
            {
                // Resettable only when the member's bits are entirely off and entirely on in the
                // default, or the reverse. Example: mask 4, value 2, default 6 gives 2&4=0 and
                // 6&4=4, so true. A partly set multi-bit mask gives false.
                return (((lObjValue & _mask) == 0 && ((_defaultMask & _mask) == _mask))
                        || ((lObjValue & _mask) == _mask && (_defaultMask & _mask) == 0));
            }
        }

        public override bool CanResetValue(object component)
        {
            bool b = _pd.CanResetValue(_host);
            if (b && _hasDefaultValue)
            {
                return IntCanResetValue();
            }
            return b;
        }

        public override object GetValue(object component)
        {
            long lObjValue = GetLongFromEnum(_pd.GetValue(_host));
            if (_mask != 0)
            {
                // Checked only when every bit of the mask is set. Example: mask 6 with value 2 is
                // unchecked.
                return ((lObjValue & _mask) == _mask);
            }
            else
            {
                return (lObjValue == 0);
            }
        }

        private void IntSetValue(long newValue, object prevValue)
        {
            // checkIsNeeded is disarmed during the write. Afterwards prevValue holds the value
            // from before the write, and the check is armed for the next NeedsUpdate call.
            _fepc.checkIsNeeded = false;
            // Parsing the invariant decimal string turns the long back into the property's enum
            // type. Example: 6 becomes the member or combination whose value is 6.
            _pd.SetValue(_host, Enum.Parse(_pd.PropertyType, newValue.ToString(CultureInfo.InvariantCulture)));
            _fepc.prevValue = prevValue;
            _fepc.checkIsNeeded = true;
        }

        // ResetValue will set the value of this aggregate to its default value.
        public override void ResetValue(object component)
        {
            if (_hasDefaultValue)
            {
                object prevValue = _pd.GetValue(_host);
                if (_mask == 0)
                {
                    // Resetting the zero member restores the entire default value, not just some
                    // bits.
                    IntSetValue(_defaultMask, prevValue);
                }
                else
                {
                    long newValue = GetLongFromEnum(prevValue);
                    // Flips the member's bits. When CanResetValue held, those bits were wholly
                    // opposite to the default, so flipping restores them. Example: mask 4, value
                    // 2, default 6 gives 6.
                    if ((newValue & _mask) == 0)
                    {
                        newValue = newValue | _mask;
                    }
                    else
                    {
                        newValue = newValue & ~_mask;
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
            long newValue = GetLongFromEnum(prevValue),
                oldValue = newValue;
            if (_mask != 0)
            {
                // value must be a boxed bool. Checking sets every mask bit and unchecking clears
                // them; other bits stay as they were.
                if ((bool)value)
                {
                    newValue = newValue | _mask;
                }
                else
                {
                    newValue = newValue & ~_mask;
                }
            }
            else
            {
                if ((bool)value)
                {
                    // Checking the zero member empties the value. Unchecking it sets the
                    // complement taken from the IsAll row, or leaves the value alone when no
                    // complement was found.
                    newValue = 0;
                }
                else
                if (_complement != null)
                {
                    newValue = GetLongFromEnum(_complement);
                }
            }
            // A write happens only on a real change, so a toggle that changes nothing leaves
            // prevValue and checkIsNeeded untouched.
            if (newValue != oldValue)
            {
                IntSetValue(newValue, prevValue);
            }
        }

        public override bool ShouldSerializeValue(object component)
        {
            bool b = _pd.ShouldSerializeValue(_host);
            if (b && _hasDefaultValue)
            {
                // The value is serialized only when this member differs from the default in the
                // same way CanResetValue judges it.
                return IntCanResetValue();
            }
            return b;
        }
    }

    class FlagsPropertyCollection : IFlagsUpdateValidator
    {
        internal bool initialized;
        internal PropertyDescriptorCollection pdc;
        /// <summary>
        /// Per-member rows filled by the caller. Column 0 holds the enum value, 1 a FlagsItem, 2 a
        /// bool for a parenthesized, leading entry, 3 the description, and an optional column 4 a
        /// FlagsSpecial.
        /// </summary>
        internal object[,] valueInfo;
        /// <summary>
        /// Armed by a descriptor's write and disarmed by the next NeedsUpdate call, so the echo
        /// check lasts for one call only.
        /// </summary>
        internal bool checkIsNeeded;
        internal object prevValue;
        private PropertyDescriptor _hostProperty;
        private object _instance;

        internal FlagsPropertyCollection(object instance, PropertyDescriptor hostProperty)
        {
            _hostProperty = hostProperty;
            _instance = instance;
            AttributeCollection attrCollection = hostProperty.Attributes;

            object defaultValue = null;
            Type enumType = hostProperty.PropertyType;
            ArrayList alAttr = new ArrayList();
            foreach (Attribute a in attrCollection)
            {
                // Only these attributes are passed on to the sub-properties. Any other attribute
                // stays with the host property.
                if (a is BrowsableAttribute ||
                    a is CategoryAttribute ||
                    a is CLSCompliantAttribute ||
                    a is MergablePropertyAttribute)
                {
                    alAttr.Add(a);
                }
                else if (a is DefaultValueAttribute)
                {
                    DefaultValueAttribute dva = (DefaultValueAttribute)a;
                    // A default counts only when it is typed as exactly the enum. Example: a boxed
                    // int default is ignored, leaving the descriptors without default handling.
                    if (dva.Value != null && dva.Value.GetType() == enumType)
                    {
                        defaultValue = dva.Value;
                    }
                }
            }
            // Repaint makes the grid redraw all sibling entries, because one write can change
            // several checkboxes.
            alAttr.Add(new RefreshPropertiesAttribute(RefreshProperties.Repaint));
            Attribute[] attributes = new Attribute[alAttr.Count];
            alAttr.CopyTo(attributes, 0);
            var enumNames = Enum.GetNames(enumType);
            var enumValues = Enum.GetValues(enumType);
            var pdArr = new PropertyDescriptor[enumValues.Length];

            for (var i = 0; i < enumValues.Length; i++)
            {
                // Enum.GetNames and Enum.GetValues list members in the same order, so index i
                // pairs each name with its value.
                pdArr[i] = new FlagPropertyDescriptor(instance, hostProperty, enumNames[i], enumValues.GetValue(i), defaultValue, attributes, this);
            }

            this.pdc = new PropertyDescriptorCollection(pdArr);
        }

        internal void CleanUpPropertyCollection()
        {
            var collectionLength = pdc.Count;
            var list = new ArrayList(collectionLength);
            bool[] isLatestValueInfo = new bool[collectionLength];
            int[] valueInfoIndexes = new int[collectionLength];
            int valueInfoLength = valueInfo.GetLength(0);

            for (int i = 0; i < pdc.Count; i++)
            {
                bool isValueNeeded = true;
                collectionLength = list.Count;
                // Members without a row get a sort key of 1000 plus their index, which places them
                // after rows indexed below 1000. Slots are indexed by list position, so a dropped
                // member's slot is reused by the next member.
                valueInfoIndexes[collectionLength] = 1000 + i;
                isLatestValueInfo[collectionLength] = false;

                var propertyDescriptor = (FlagPropertyDescriptor)pdc[i];

                for (var j = 0; j < valueInfoLength; j++)
                {
                    if (propertyDescriptor._value.Equals(valueInfo[j, 0]))
                    {
                        var flagsItem = (FlagsItem)valueInfo[j, 1];

                        // DropDownList and Hide rows remove the member entirely.
                        if (flagsItem == FlagsItem.DropDownList
                            || flagsItem == FlagsItem.Hide)
                        {
                            isValueNeeded = false;
                            break;
                        }

                        valueInfoIndexes[collectionLength] = j;

                        if ((bool)valueInfo[j, 2])
                        {
                            isLatestValueInfo[collectionLength] = true;
                            propertyDescriptor._displayName = string.Format(CultureInfo.InvariantCulture, "({0})", propertyDescriptor._name);
                        }

                        propertyDescriptor._description = (string)valueInfo[j, 3];

                        // Only rows whose special kind is IsNone go on to take a complement, which
                        // comes from the first IsAll row.
                        if (GetFlagsSpecial(j) != FlagsSpecial.IsNone)
                        {
                            break;
                        }

                        for (int k = 0; k < valueInfoLength; k++)
                        {
                            if (GetFlagsSpecial(k) == FlagsSpecial.IsAll)
                            {
                                propertyDescriptor._complement = valueInfo[k, 0];
                                break;
                            }
                        }
                        break;
                    }
                }

                if (isValueNeeded)
                {
                    list.Add(propertyDescriptor);
                }
            }

            collectionLength = list.Count;
            var array = new PropertyDescriptor[collectionLength];
            list.CopyTo(array);

            var names = new string[collectionLength];
            for (int i = 0; i < collectionLength; i++)
            {
                names[i] = array[i].Name;
            }

            // Compare-and-swap passes run with gaps from half the count down to 1, putting
            // parenthesized members first and then ordering by row index. Example: keys 1003 then
            // 0 are swapped at gap 1. names is swapped in step, because it drives the final order.
            for (var i2 = collectionLength >> 1; i2 > 0; i2--)
            {
                var j = 0;
                // sort "latest" before "non-latest and sort by value info index asc
                for (var i3 = i2; i3 < collectionLength; i3++)
                {
                    if ((!isLatestValueInfo[j] && isLatestValueInfo[i3])
                        || (isLatestValueInfo[j] == isLatestValueInfo[i3] && valueInfoIndexes[j] > valueInfoIndexes[i3]))
                    {
                        var t = isLatestValueInfo[j];
                        isLatestValueInfo[j] = isLatestValueInfo[i3];
                        isLatestValueInfo[i3] = t;

                        var i = valueInfoIndexes[j];
                        valueInfoIndexes[j] = valueInfoIndexes[i3];
                        valueInfoIndexes[i3] = i;

                        var s = names[j];
                        names[j] = names[i3];
                        names[i3] = s;
                    }
                    j++;
                }
            }

            // Sort(names) orders the descriptors by the sequence in names. The arrays above decide
            // only the order, not which descriptors are kept.
            this.pdc = new PropertyDescriptorCollection(array).Sort(names);
        }

        bool IFlagsUpdateValidator.NeedsUpdate(object oldValue, object newValue)
        {
            var needsUpdate = true;
            // Skips the update when the new value is the same object, or when the check is armed
            // and the value equals the one held before a descriptor's own write. In either case
            // the check is disarmed.
            if (newValue == oldValue || (checkIsNeeded && newValue.Equals(prevValue)))
                needsUpdate = false;
            checkIsNeeded = false;
            return needsUpdate;
        }

        private FlagsSpecial GetFlagsSpecial(int idx)
        {
            // A table with only four columns, or a null cell, reports None.
            return valueInfo.GetLength(1) > 4 && valueInfo[idx, 4] != null ? (FlagsSpecial)valueInfo[idx, 4] : FlagsSpecial.None;
        }
    }

    internal static class EnumExt
    {
        public static bool HasFlag(Enum variable, Enum value)
        {
            if (variable == null)
                return false;

            if (value == null)
                throw new ArgumentNullException("value");

            // IsDefined rejects values not declared in the variable's enum type, including
            // undeclared combinations.
            if (!Enum.IsDefined(variable.GetType(), value))
            {
                throw new ArgumentException($"Enumeration type mismatch.  The flag is of type '{value.GetType()}', was expecting '{variable.GetType()}'.");
            }

            ulong num = Convert.ToUInt64(value);
            // Every bit of value must be set. Example: variable 5 with flag 4 gives 5&4=4, so
            // true.
            return (Convert.ToUInt64(variable) & num) == num;
        }
    }
}
