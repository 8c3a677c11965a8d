using System;
using System.Globalization;
using System.Collections;
using System.ComponentModel;

namespace C1.Win.Command
{
	/// <summary>
	/// Builds one FlagPropertyDescriptor per enum member and can filter and reorder them using
	/// valueInfo.
	/// </summary>
	internal class FlagsPropertyCollection : IFlagsUpdateValidator
	{
		internal bool initialized;
		internal PropertyDescriptorCollection pdc;
		internal object[,] valueInfo;
		internal bool checkIsNeeded;
		internal object prevValue;
		private PropertyDescriptor _hostProperty;
		private object _instance;

		internal FlagsPropertyCollection(object instance, PropertyDescriptor hostProperty)
		{
			_hostProperty = hostProperty;
			_instance = instance;

			// Get Type of Enum
			Type enumType = hostProperty.PropertyType;

			// Get host attributes to have equal behavior as for (totally) enum props
			Attribute[] attrs;
			object defaultValue = null;

			ArrayList list = new ArrayList();
			foreach (Attribute attr in hostProperty.Attributes)
			{
				if (attr is BrowsableAttribute || attr is CategoryAttribute || attr is CLSCompliantAttribute || attr is MergablePropertyAttribute)
				{
					list.Add(attr);
					continue;
				}
				if (attr is DefaultValueAttribute)
				{
					DefaultValueAttribute defValAttr = (DefaultValueAttribute)attr;
					// A default is used only when its type is exactly the enum type; otherwise no
					// flag has a default.
					if (defValAttr.Value != null && defValAttr.Value.GetType() == enumType)
					{
						defaultValue = defValAttr.Value;
					}
				}
			}
			// Adding 'refresh' attribute causes updating Property Grid if any flag is changed
			list.Add(new RefreshPropertiesAttribute(RefreshProperties.Repaint));

			// Prepare array for property descriptors creation
			attrs = new Attribute[list.Count];
			list.CopyTo(attrs, 0);

			// Get descriptors content
			string[] names = Enum.GetNames(enumType);
			Array values = Enum.GetValues(enumType);

			// Create PD-s
			PropertyDescriptor[] pds = new PropertyDescriptor[values.Length];
			for (int i = 0; i < values.Length; ++i)
			{
				pds[i] = new FlagPropertyDescriptor(instance, hostProperty, names[i], values.GetValue(i), defaultValue, attrs, this);
			}

			// Output collection
			pdc = new PropertyDescriptorCollection(pds);
		}

		/// <summary>
		/// valueInfo rows are [value, FlagsItem, emphasized bool, description, optional
		/// FlagsSpecial]; this must run after valueInfo is set.
		/// </summary>
		internal void CleanUpPropertyCollection()
		{
			// Remove flags in correspondence with value info
			// If value info contains both DropDownList and Hide items for same value the item is removed
			int origCount = pdc.Count;
			ArrayList newPDs = new ArrayList(origCount);
			bool[] emphasizedFlag = new bool[origCount];
			int[] valInfoIdx = new int[origCount];
			int valInfoCount = valueInfo.GetLength(0);
			for (int i = 0; i < pdc.Count; ++i)
			{
				bool isNeeded = true;
				int idx = newPDs.Count;
				// Members without a valueInfo row get 1000 + index, so they sort after listed ones
				// and keep their enum order, assuming fewer than 1000 rows.
				valInfoIdx[idx] = 1000 + i;
				emphasizedFlag[idx] = false;
				FlagPropertyDescriptor fpd = (FlagPropertyDescriptor)pdc[i];
				for (int j = 0; j < valInfoCount; ++j)
				{
					if (fpd._value.Equals(valueInfo[j, 0]))
					{
						FlagsItem fi = (FlagsItem)valueInfo[j, 1];
						// DropDownList or Hide in the first matching row drops the flag from the
						// grid.
						if (fi == FlagsItem.DropDownList || fi == FlagsItem.Hide)
						{
							isNeeded = false;
							break;
						}
						// save index in order to be able to sort elements
						valInfoIdx[idx] = j;
						// check whether flag has to be emphasized
						if ((bool)valueInfo[j, 2])
						{
							emphasizedFlag[idx] = true;
							fpd._displayName = String.Format(CultureInfo.InvariantCulture, "({0})", fpd._name);
						}
						// set description
						fpd._description = (string)valueInfo[j, 3];
						// set complement
						if (GetFlagsSpecial(j) == FlagsSpecial.IsNone)
						{
							for (int k = 0; k < valInfoCount; ++k) // find inverted element
							{
								if (GetFlagsSpecial(k) == FlagsSpecial.IsAll)
								{
									fpd._complement = valueInfo[k, 0];
									break;
								}
							}
						}
						break; // first value info matched current property
					}
				}
				if (isNeeded)
				{
					newPDs.Add(fpd);
				}
			}

			// Sort: emphasized first, then in value info order
			origCount = newPDs.Count;
			PropertyDescriptor[] pdesc = new PropertyDescriptor[origCount];
			newPDs.CopyTo(pdesc);
			string[] names = new string[origCount];
			for (int i = 0; i < origCount; ++i)
			{
				names[i] = pdesc[i].Name;
			}
			// Shell-like pass with decreasing gaps: emphasized flags first, then ascending
			// valueInfo index; only the names array is reordered and it drives the final Sort.
			for (int step = origCount >> 1; step > 0; step--)
			{
				// 1. Group objects against steps
				int obj1 = 0;
				for (int j = step; j < origCount; ++j)
				{
					// 2. Comparing objects inside each 'stepCount' group
					// NOTE: the method is as safe for clusters > 2 as for clusters == 2
					// NOTE: but the method is NOT CORRECT when steps are insufficient with respect to number of elements...
					int obj2 = j;
					if ( (!emphasizedFlag[obj1] && emphasizedFlag[obj2]) ||
						(emphasizedFlag[obj1] == emphasizedFlag[obj2] && valInfoIdx[obj1] > valInfoIdx[obj2]) )
					{
						bool tf = emphasizedFlag[obj1];
						int ti = valInfoIdx[obj1];
						string ts = names[obj1];
						emphasizedFlag[obj1] = emphasizedFlag[obj2];
						valInfoIdx[obj1] = valInfoIdx[obj2];
						names[obj1] = names[obj2];
						emphasizedFlag[obj2] = tf;
						valInfoIdx[obj2] = ti;
						names[obj2] = ts;
					}
					++obj1;
				}
			}
			// Make sorted collection
			pdc = new PropertyDescriptorCollection(pdesc).Sort(names);
		}

		bool IFlagsUpdateValidator.NeedsUpdate(object oldValue, object newValue)
		{
			bool ret = true;
			// Suppresses one update when the new value equals the one just written by a flag
			// descriptor; the flag is cleared after every call, so only the next check is
			// affected.
			if (newValue == oldValue || (checkIsNeeded && newValue.Equals(prevValue)))
			{
				ret = false;
			}
			checkIsNeeded = false;
			return ret;
		}

		private FlagsSpecial GetFlagsSpecial(int idx)
		{
			// The fifth column is optional, so a two-dimensional array with four columns is
			// accepted.
			if (valueInfo.GetLength(1) > 4 && valueInfo[idx, 4] != null)
			{
				return (FlagsSpecial)valueInfo[idx, 4];
			}
			return FlagsSpecial.None;
		}
	}
}
