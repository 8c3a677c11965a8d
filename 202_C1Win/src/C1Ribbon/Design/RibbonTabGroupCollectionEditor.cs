/*
 * Collection editor for contextual tab groups, built the same way as the tab editor. Each new
 * group gets InitializeNew, and a removed group is cleared from the design surface through the
 * ribbon's client designer before the base destroys it. SetItems takes groups that were dropped
 * from the list out of the ribbon's QAT, then applies the new list while HoldQatItems is set.
 */
using System;

namespace C1.Win.C1Ribbon.Design
{
    /// <summary>
    /// Collection editor for contextual tab groups.
    /// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
    internal class RibbonTabGroupCollectionEditor : RibbonBaseCollectionEditor
    {
        public RibbonTabGroupCollectionEditor(Type type) : base(type)
        {
        }

        /// <summary>
        /// InitializeNew runs on every non-null contextual tab group the base creates.
        /// </summary>
        protected override object CreateInstance(Type itemType)
        {
            RibbonContextualTabGroup rctg = (RibbonContextualTabGroup)base.CreateInstance(itemType);
            if (rctg != null)
            {
                rctg.InitializeNew();
            }
            return rctg;
        }

        /// <summary>
        /// SmartClear runs before the base destroys the group; it is skipped when the group has no
        /// ribbon or the ribbon has no client designer.
        /// </summary>
        protected override void DestroyInstance(object instance)
        {
            RibbonContextualTabGroup rctg = instance as RibbonContextualTabGroup;
            if (rctg != null && rctg.Ribbon != null)
            {
                IRibbonClientDesigner designer = ((IRibbonControl)rctg.Ribbon).ClientDesigner;
                if (designer != null)
                {
                    designer.SmartClear(rctg);
                }
            }
            base.DestroyInstance(instance);
        }

	    /// <summary>
	    /// Compares by reference: each current group missing from the new array is removed from the
	    /// QAT through RibbonUtil.RemoveFromQat, so old [A, B] with value [B] removes A. A call
	    /// made while HoldQatItems is set, or on a collection of another type, goes straight to the
	    /// base.
	    /// </summary>
	    protected override object SetItems(object editValue, object[] value)
	    {
	        RibbonTabGroupCollection items = editValue as RibbonTabGroupCollection;
	        if (items == null || items.HoldQatItems)
	        {
	            return base.SetItems(editValue, value);
	        }
	        RibbonQat qat = items.Ribbon.Qat;
	        foreach (RibbonContextualTabGroup i in items.GetInnerList())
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
	                RibbonUtil.RemoveFromQat(qat, i);
	            }
	        }

	        items.HoldQatItems = true;
	        object result = base.SetItems(editValue, value);
	        items.HoldQatItems = false;
	        return result;
	    }
	}
}
