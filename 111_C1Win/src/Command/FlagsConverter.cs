using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace C1.Win.Command
{
	/// <summary>
	/// A TypeConverter used in the FlagsEditor class of the CalviNix
	/// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
    internal class FlagsConverter : EnumConverter
	{
		/// <summary>
		/// Each row holds an enum value in column 0 and a FlagsItem in column 1.
		/// </summary>
		private object[,] _valueInfo;					// holds associated info to control, if any
		private StandardValuesCollection _standardValues;	// caches the standard values

		/// <summary>
		/// Initializes an instance of a flag converter without value info.
		/// </summary>
		/// <param name="type"></param>
		public FlagsConverter(Type type) : base(type)
		{
		}

		/// <summary>
		/// Initializes a new instance of the FlagsConverter class.  Takes
		/// a multidimensional array: for each row, the first element is the
		/// enum value and the second is the <see cref="FlagsItem"/> that
		/// describes how that value is shown by the flags editor.
		/// </summary>
		/// <param name="type"></param>
		/// <param name="valueInfo"></param>
		public FlagsConverter(Type type, object[,] valueInfo) : base(type)
		{
			_valueInfo = valueInfo;
		}

		internal static string CalcHashKey(object instance, PropertyDescriptor pd)
		{
			// The key mixes the instance hash code and the property name, so two instances with
			// the same hash share a key.
			return instance.GetHashCode().ToString(CultureInfo.InvariantCulture) + pd.Name;
		}

		internal static IFlagsUpdateValidator NewUpdateValidator(IFlagsUpdateValidatorHost instance, string propertyName)
		{
			// Only properties that carry FlagsAttribute are searched; a missing name throws.
			PropertyDescriptor pd = TypeDescriptor.GetProperties(instance, new Attribute[] { new FlagsAttribute() }, false).Find(propertyName, false);
			if (pd != null)
				return new FlagsPropertyCollection(instance, pd);
			throw new Exception(string.Format(CultureInfo.InvariantCulture, "Property {0} is not found in the control.", propertyName));
		}

		/// <summary>
		/// Gets a value indicating whether there are any properties for 
		/// the Flag converter.  The converter returns yes when no value info was
		/// passed into the constructor, or when a flag item of subitems or expandable
		/// list was found.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				// Without value info every flag is treated as expandable.
				if (_valueInfo == null)
				{	// No value info, just return true.
					return true;
				}

				int count = _valueInfo.GetLength(0);
				for (int i = 0; i < count; i++)
				{
					FlagsItem item = (FlagsItem)_valueInfo[i, 1];
					if (item == FlagsItem.SubItems || item == FlagsItem.ExpandableList)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// When GetPropertiesSupported returns yes, this method is called to
		/// return the actual properties.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="value"></param>
		/// <param name="attributes"></param>
		/// <returns></returns>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			if (context != null)
			{
				object o = context.Instance;
				// Multi-selection hands an object[] instance, which gets no sub-properties.
				if (o != null && o is object[] == false)
				{
					PropertyDescriptor pd = context.PropertyDescriptor;
					// Strange: attributes are the CLR attributes; context.PropertyDescriptor.Attributes are rather the TypeDescriptor's ones;
					//          this test seems to be necessary
					if (pd.Attributes.Contains(attributes))
					{
						IFlagsUpdateValidatorHost instance = o as IFlagsUpdateValidatorHost;
						if (instance != null)
						{
							object entry = instance.GetValidator(pd.Name);
							FlagsPropertyCollection pc = entry as FlagsPropertyCollection;
							if (pc != null)
							{
								// Value info is applied once per collection; later calls return
								// the cached descriptors.
								if (pc.initialized == false)
								{
									if (_valueInfo != null)
									{
										pc.valueInfo = _valueInfo;
										pc.CleanUpPropertyCollection(); // force expansion of sub-props
									}
									pc.initialized = true;
								}
								return pc.pdc;
							}
						}
					}
				}
			}
			return PropertyDescriptorCollection.Empty;
		}
		
		/// <summary>
		/// Gets a value indicating whether or not there are standard values
		/// to display.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			if (context != null && _valueInfo != null)
			{
				int count = _valueInfo.GetLength(0);
				for (int i = 0; i < count; i++)
				{
					FlagsItem item = (FlagsItem)_valueInfo[i,1];
					if (item == FlagsItem.NoItem || item == FlagsItem.DropDownList)
					{
						return true;
					}
				}
			}

			return false;
		}
		
		/// <summary>
		/// Should return false.  This means that people have the option
		/// of adding their own items to the editor list.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return false;
		}

		/// <summary>
		/// This is called to retrieve the list of items for the drop down.  This
		/// will return the enum values associated with the enum items specified
		/// in valueInfo.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// The list is built once and cached, so a later context with a different property type
			// still gets the first result.
			if (_standardValues == null)
			{
				if (context != null && _valueInfo != null)
				{
					Array values = Enum.GetValues(context.PropertyDescriptor.PropertyType);
					int arrayCount = values.Length;
					ArrayList eVals = new ArrayList(arrayCount);
					int[] sortArray = new int[arrayCount];

					// Create an array of values that the control supports.  
					int valueInfoCount = _valueInfo.GetLength(0);
					for (int i = 0; i < arrayCount; i++)
					{
						object value = values.GetValue(i);
						for (int j = 0; j < valueInfoCount; j++)
						{
							// Only enum values listed in value info as NoItem or DropDownList are
							// offered; sortArray keeps each value's row index for ordering.
							if (value.Equals(_valueInfo[j, 0]))
							{
								FlagsItem item = (FlagsItem)_valueInfo[j, 1];
								if (item == FlagsItem.NoItem || item == FlagsItem.DropDownList)
								{
									sortArray[eVals.Count] = j;
									eVals.Add(value);
								}
								break;
							}
						}
					}

					// Now sort the items according to desired order.
					valueInfoCount = eVals.Count;
					// Each pass shrinks the gap by one and ends at gap 1, so the values end up in
					// value-info row order, not enum order.
					for (int gap = valueInfoCount >> 1; gap > 0; gap--)
					{
						for (int i = 0, j = gap; j < valueInfoCount; j++)
						{
							if (sortArray[i] > sortArray[j])
							{
								object v = eVals[i];
								int vs = sortArray[i];
								eVals[i] = eVals[j];
								sortArray[i] = sortArray[j];
								eVals[j] = v;
								sortArray[j] = vs;
							}
							i++;
						}
					}

					_standardValues = new StandardValuesCollection(eVals);
				}
			}
			return _standardValues;
		}
	}
}
