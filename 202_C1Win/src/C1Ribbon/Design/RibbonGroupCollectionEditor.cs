/*
 * Collection editor for ribbon groups that keeps the quick access toolbar in step with group
 * edits. Each new group gets InitializeNew after the base creates it. A removed group is cleared
 * from the design surface before the base destroys it. SetItems takes groups that were dropped
 * from the list out of the QAT before the base set.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.C1Ribbon.Design
{
	/// <summary>
	/// Collection editor for ribbon groups.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class RibbonGroupCollectionEditor : RibbonBaseCollectionEditor
	{
		public RibbonGroupCollectionEditor(Type type) : base(type)
		{
		}
        
        /// <summary>
        /// InitializeNew runs on every non-null group the base creates.
        /// </summary>
        protected override object CreateInstance(Type itemType)
        {
            RibbonGroup rg = (RibbonGroup)base.CreateInstance(itemType);
            if (rg != null)
            {
                rg.InitializeNew();
            }
            return rg;
        }

        /// <summary>
        /// SmartClear runs on the group through the ribbon's client designer before the group is
        /// destroyed. A group not on a ribbon, or a ribbon without a designer, skips this step.
        /// </summary>
        protected override void DestroyInstance(object instance)
        {
            RibbonGroup rg = instance as RibbonGroup;
            if (rg != null && rg.Ribbon != null)
            {
                IRibbonClientDesigner designer = ((IRibbonControl)rg.Ribbon).ClientDesigner;
                if (designer != null)
                {
                    designer.SmartClear(rg);
                }
            }
            base.DestroyInstance(instance);
        }

        /// <summary>
        /// Groups whose reference is missing from the new array are removed from the QAT; for
        /// example, old [G1, G2] and value [G2] removes G1. HoldQatItems is set during the base
        /// set. A collection that already holds it, or whose tab has no ribbon, goes straight to
        /// the base.
        /// </summary>
        protected override object SetItems(object editValue, object[] value)
        {
            RibbonGroupCollection items = editValue as RibbonGroupCollection;
            if (items == null || items.HoldQatItems || items.Tab.Ribbon == null)
            {
                return base.SetItems(editValue, value);
            }
            RibbonQat qat = items.Tab.Ribbon.Qat;
            foreach (RibbonGroup i in items.GetInnerList())
            {
                bool found = false;
                for (int j = 0; j < value.Length; j++)
                {
                    if (value[j] == i)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    items.RemoveGroupFromQat(i);
                }
            }

            items.HoldQatItems = true;
            object result = base.SetItems(editValue, value);
            items.HoldQatItems = false;
            return result;
        }
    }
}
