namespace C1.Win.Input
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Globalization;
	using System.Reflection;
	using System.Windows.Forms;

	/// <summary>
	/// Custom converter for the data types.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class FlagsConverter : EnumConverter
	{
		/// <summary>
		/// Rows of pairs: column 0 is an enum value and column 1 is a FlagsItem saying how that
		/// flag is shown.
		/// </summary>
		private object[,]? _valueInfo;
		private StandardValuesCollection? _standardValues;

		#region ** ctor

		/// <summary>
		/// Override of primary class constructor.
		/// </summary>
		public FlagsConverter(Type type)
			: base(type)
		{
		}
		/// <summary>
		/// Override of primary class constructor.
		/// </summary>
		public FlagsConverter(Type type, object[,] valueInfo)
			: base(type)
		{
			_valueInfo = valueInfo;
		}
		#endregion

		internal static string CalcHashKey(object instance, PropertyDescriptor pd)
		{
			// The key pairs the instance hash code with the property name, so two different
			// objects with the same hash code and property share one key.
			return instance.GetHashCode().ToString(CultureInfo.InvariantCulture) + pd.Name;
		}

		static internal IFlagsUpdateValidator NewUpdateValidator(IFlagsUpdateValidatorHost instance, string propertyName)
		{
			PropertyDescriptor? prop = TypeDescriptor.GetProperties(
				instance, new Attribute[] { new FlagsAttribute() }, false).Find(propertyName, false);
			if (prop != null)
			{
				return new FlagsPropertyCollection(instance, prop);
			}
			throw new Exception(string.Format(CultureInfo.InvariantCulture, "Property {0} is not found in the control.", propertyName));
		}

		#region impl

		/// <summary>
		/// Gets a value indicating whether this object supports a standard set of properties that can be retrieved by using GetProperties.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool GetPropertiesSupported(ITypeDescriptorContext? context)
		{
			if (context != null)
			{
				// With no value table every flag can be expanded.
				if (_valueInfo == null)
					return true;
				int theCount = _valueInfo.GetLength(0);
				for (int i = 0; i < theCount; i++)
				{
					FlagsItem pt = (FlagsItem)_valueInfo[i, 1];
					if (pt == FlagsItem.EachFlagAsProperty || pt == FlagsItem.ExpandableList)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Gets a collection of properties for the type of array specified by the value parameter using the specified context and attributes.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="value"></param>
		/// <param name="attributes"></param>
		/// <returns></returns>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext? context, object? value, Attribute[]? attributes)
		{
			if (context is not null)
			{
				object? instance = context.Instance;
				if ((instance is not null) & (instance is not object[]))
				{
					PropertyDescriptor pp = context.PropertyDescriptor!;
					// The collection is returned only when the property carries every requested
					// attribute; otherwise it is empty.
					if (pp.Attributes.Contains(attributes))
					{
						if (instance is IFlagsUpdateValidatorHost flagsUpdateValidatorHost)
						{
							if (flagsUpdateValidatorHost.GetValidator(pp.Name) is FlagsPropertyCollection flagsPropertyCollection)
							{
								// The value table is copied into the host's collection only on
								// first use, so later converters never overwrite it.
								if (!flagsPropertyCollection.initialized)
								{
									if (_valueInfo!=null)
									{
										flagsPropertyCollection.valueInfo = _valueInfo;
										flagsPropertyCollection.CleanUpPropertyCollection();
									}
									flagsPropertyCollection.initialized = true;
								}
								return flagsPropertyCollection.pdc!;
							}
						}
					}
				}
			}
			return PropertyDescriptorCollection.Empty!;
		}

		/// <summary>
		/// Gets a value indicating whether this object supports a standard set of values that can be picked from a list.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext? context)
		{
			if (context != null && _valueInfo != null)
			{
				int theCount = _valueInfo.GetLength(0);
				for (int i = 0; i < theCount; i++)
				{
					FlagsItem pt = (FlagsItem)_valueInfo[i, 1];
					if (pt == FlagsItem.EachFlagAsProperty || pt == FlagsItem.DropDownList)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Gets a value indicating whether the collection of standard values returned from GetStandardValues is an exclusive list.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext? context)
		{
			return false;
		}

		/// <summary>
		/// Gets a collection of standard values for the data type for which this validator is designed.
		/// Returns null if the data type does not support a standard set of values.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override StandardValuesCollection? GetStandardValues(ITypeDescriptorContext? context)
		{
			// Cached on first call from the first context's property type, so one converter
			// instance must serve only one enum type.
			if (_standardValues == null)
			{
				if (context != null && _valueInfo != null)
				{
					Array enumValues = Enum.GetValues(context.PropertyDescriptor!.PropertyType);
					int count = enumValues.Length;
					var res = new ArrayList(count);
					int[] idx = new int[count];
					int theCount = _valueInfo.GetLength(0);
					for (int i = 0; i < count; i++)
					{
						object fl = enumValues.GetValue(i)!;
						for (int j = 0; j < theCount; j++)
						{
							if (fl.Equals(_valueInfo[j, 0]))
							{
								FlagsItem pt = (FlagsItem)_valueInfo[j, 1];
								if (pt == FlagsItem.EachFlagAsProperty || pt == FlagsItem.DropDownList)
								{
									// idx keeps each kept value's row in the value table so the
									// list can be ordered the same way as that table.
									idx[res.Count] = j;
									res.Add(fl);
								}
								break;
							}
						}
					}
					theCount = res.Count;
					int theHalfCount = theCount >> 1;
					// Gap-decreasing exchange pass; it is intended to order values by their row
					// index, e.g. rows 3, 0, 1 come out as 0, 1, 3.
					for (int gap = theHalfCount; gap > 0; gap--)
					{
						for (int j = 0, k = gap; k < theCount; k++)
						{
							if (idx[j] > idx[k])
							{
								object tmp = res[j]!;
								int tmpi = idx[j];
								res[j] = res[k];
								idx[j] = idx[k];
								res[k] = tmp;
								idx[k] = tmpi;
							}
							j++;
						}
					}
					_standardValues = new StandardValuesCollection(res);
				}
			}
			return _standardValues;
		}
		#endregion
	}
}
