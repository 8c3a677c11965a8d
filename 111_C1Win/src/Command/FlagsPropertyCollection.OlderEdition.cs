using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;
using System.Drawing.Design;
using C1.Win.Command.Localization;

namespace C1.Win.Command
{
    internal class FlagsPropertyCollection : IFlagsUpdateValidator
    {
        internal PropertyDescriptorCollection pdc;
        internal object[,] valueInfo;
        internal bool initialized;
        private IFlagsUpdateValidatorHost parentCollection;

        internal FlagsPropertyCollection(IFlagsUpdateValidatorHost fphost, PropertyDescriptor pd)
        {
            Type t = pd.PropertyType;
            TypeDescriptionProvider tdp = TypeDescriptor.GetProvider(t);
            ICustomTypeDescriptor ctd = tdp.GetTypeDescriptor(t);
            // Only sub-properties carrying FlagsAttribute are taken from the enum's type
            // descriptor.
            pdc = ctd.GetProperties(new Attribute[] { new FlagsAttribute() });
            parentCollection = fphost;
            // Registering here lets GetValidator find this collection by property name.
            parentCollection.SetValidator(pd.Name, this);
        }

        internal void CleanUpPropertyCollection()
        {
            for (int i = 0; i < pdc.Count; i++ )
            {
                PropertyDescriptor pd = pdc[i];
                FlagsPropertyDescriptor fpd = (FlagsPropertyDescriptor)pd;
                FlagsItem r = fpd.flagsItem;
                ((System.Collections.IList)pdc)[i] = new EditorPropertyDescriptor(pd, fpd.item, fpd.invertOnSet);
                if (r == FlagsItem.Expandable || r == FlagsItem.ExpandableList)
                {
                    // With neither read-only flag set, the ReadOnlyAttribute decides; otherwise
                    // the explicit ReadOnly flag does.
                    bool rdonly = ((fpd.flags & (ModifierFlags.NotReadOnly | ModifierFlags.ReadOnly)) == ModifierFlags.Default) ? ((fpd.attributes[typeof(ReadOnlyAttribute)] as ReadOnlyAttribute).IsReadOnly) : ((fpd.flags & ModifierFlags.ReadOnly) == ModifierFlags.ReadOnly);
                    for (int j = 0; j < valueInfo.GetLength(0); j++)
                    {
                        object value = valueInfo[j, 0];
                        if (fpd.item.Equals(value))
                        {
                            FlagsItem item = (FlagsItem)valueInfo[j, 1];
                            switch (item)
                            {
                                case FlagsItem.NoItem:
                                case FlagsItem.DropDownList:
                                    // The replacement applies only when the descriptor's own
                                    // FlagsItem ranks at least as high as the item in value info.
                                    if ((int)r >= (int)item)
                                    {
                                        ((System.Collections.IList)pdc)[i] = C1Localizer.GetExpandablePropertyDescriptor(item.ToString(), new StringConverter(), new StandardValuesEditor(), value);
                                    }
                                    break;
                                case FlagsItem.SubItems:
                                case FlagsItem.ExpandableList:
                                    if ((int)r >= (int)item)
                                    {
                                        ((System.Collections.IList)pdc)[i] = C1Localizer.GetExpandablePropertyDescriptor(item.ToString(), new ExpandableObjectConverter(), (rdonly ? null : new TypeDescriptorEditor()), value);
                                    }
                                    break;
                            }
                            break;
                        }
                    }
                }
            }
        }

        bool IFlagsUpdateValidator.Validate(PropertyDescriptor parentPd, object parentInstance, FlagsPropertyDescriptor childPd, ref object childValue)
        {
            object value = parentPd.GetValue(parentInstance);
            bool res = true;

            // get value from base descriptor
            object baseCompValue = (childPd.baseDescriptor == null ? childPd.GetValue(value) : childPd.baseDescriptor.GetValue(value));
            object baseNewValue = childValue;

            // The required mode comes from the explicit read-only flags, or from the child's own
            // IsReadOnly when neither flag is set.
            ModifierFlags required = ((ModifierFlags.Default == (childPd.flags & (ModifierFlags.NotReadOnly | ModifierFlags.ReadOnly))) ?
                (childPd.IsReadOnly ? ModifierFlags.ReadOnly : ModifierFlags.NotReadOnly) : (childPd.flags & (ModifierFlags.NotReadOnly | ModifierFlags.ReadOnly)));
            if ((ModifierFlags.NotReadOnly & required) == ModifierFlags.NotReadOnly)
                if (parentPd.IsReadOnly)
                    return false;		// can't modify if read-only

            // Editor descriptors update only when the value really changes; other parents always
            // update.
            if (((parentPd is EditorPropertyDescriptor) && baseCompValue != baseNewValue) || (!(parentPd is EditorPropertyDescriptor)))
            {
                int intval = (int)parentPd.GetValue(parentInstance);
                // The mask is the child's enum value as an int, which selects its bit or bits in
                // the parent value.
                int mask = (int)Convert.ChangeType(childPd.item, childPd.PropertyType);
                bool ok = true;	// Set forced non-default.

                // forced records which bits the child has set explicitly; its default state is 0,
                // or the mask when invertOnSet is true.
                if (childPd.forced == (childPd.invertOnSet ? mask : 0))
                {
                    if ((ModifierFlags.Default == (childPd.flags & (ModifierFlags.ValueOne | ModifierFlags.ValueZero))) ?
                        (baseNewValue is bool ? (bool)baseNewValue : (int)baseNewValue != mask) :	// sets non-default value
                        (childPd.IsValueOne))
                    {
                        childPd.forced = childPd.invertOnSet ? mask : 0;
                        intval = (childPd.invertOnSet ? intval | mask : intval & ~mask);
                    }
                    else if (
                        (parentPd is EditorPropertyDescriptor) ||
                        (baseNewValue is bool ? (bool)baseNewValue != (bool)baseCompValue : (int)baseNewValue != (int)Convert.ChangeType(childPd.item, childPd.PropertyType)))
                    {
                        // this falls through - else nothing to do since value is non-default.
                        CalviNix cm = parentInstance as CalviNix;
                        if (cm != null)
                        {
                            object defValue = childPd.Definition;
                            // On a CalviNix, a value that differs from the child's Definition is
                            // refused and the bit cleared; res then reports whether that
                            // definition is true.
                            if ((defValue is int && (int)defValue != (int)baseNewValue) || (defValue is bool && (bool)defValue != (bool)baseNewValue))
                            {
                                ok = false;
                                res = res & (defValue is bool ? (bool)defValue : (int)defValue != 0);
                            }
                        }
                        if (ok)
                        {
                            if (baseNewValue is bool)
                            {
                                if ((bool)baseNewValue == (!childPd.invertOnSet))
                                {
                                    // Assigning forced inside the expression records the mask as
                                    // forced before the bit is set.
                                    intval |= childPd.forced = mask;
                                }
                                else // false
                                {
                                    intval &= ~(childPd.forced = mask);
                                }
                            }
                            else
                            {
                                // Non-bool values replace the previously forced bits with the
                                // child's current value, limited to the mask.
                                intval = (intval & ~childPd.forced) | ((childPd.forced = (int)childPd.GetValue(value)) & mask);
                            }
                        }
                        else
                        {
                            intval = intval & ~mask;
                            childPd.forced = 0;
                        }
                    }
                }
                else
                {
                    if (((childPd.flags & (ModifierFlags.ValueOne | ModifierFlags.ValueZero)) == ModifierFlags.Default) ?
                        (baseNewValue is bool ? (bool)baseNewValue : (int)baseNewValue != (int)Convert.ChangeType(childPd.item, childPd.PropertyType)) :
                        (childPd.IsValueOne))
                    {
                        // Clears the bits previously forced and records the mask as forced.
                        intval &= ~childPd.forced | (childPd.forced = mask);	// Set forced unset opposite (non-default).
                    }
                    else
                    {
                        // this falls through - else nothing to do since value is non-default.
                        if (!object.Equals(baseNewValue, baseCompValue))
                        {
                            // neither forced nor default value
                            CalviNix cm = parentInstance as CalviNix;
                            if (cm != null)
                            {
                                object defValue = childPd.Definition;
                                if ((defValue is int && (int)defValue != (int)baseNewValue) || (defValue is bool && (bool)defValue != (bool)baseNewValue))
                                {
                                    ok = false;
                                    res = res & (defValue is bool ? (bool)defValue : (int)defValue != 0);
                                }
                            }
                            if (ok)
                            {
                                if (baseNewValue is bool)
                                {
                                    if ((bool)baseNewValue == (!childPd.invertOnSet))
                                    {
                                        intval |= childPd.forced = mask;
                                    }
                                    else // false
                                    {
                                        intval &= ~(childPd.forced = mask);
                                    }
                                }
                                else
                                {
                                    intval = (intval & ~childPd.forced) | ((childPd.forced = (int)childPd.GetValue(value)) & mask);
                                }
                            }
                            else
                            {
                                intval = intval & ~mask;
                                childPd.forced = 0;
                            }
                        }
                    }
                }
                if (ok)
                {
                    // The parent gets an int back when it holds an int, otherwise a bool that is
                    // true when any bit remains set.
                    parentPd.SetValue(parentInstance, (value is int? (object)intval : (int)intval != 0) ); // update parent
                    return true;
                }
                return res; // failed return as is
            }
            return res;
        }
    }
}
