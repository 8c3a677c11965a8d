/*
 * Collection editor for ribbon tabs. Each new tab gets InitializeNew after the base creates it. A
 * removed tab is cleared from the design surface through the ribbon's client designer before the
 * base destroys it. SetItems takes tabs that were dropped from the list out of the ribbon's QAT
 * before the base applies the new list.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
namespace C1.Win.C1Ribbon.Design
{
	/// <summary>
	/// Collection editor for ribbon tabs.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class RibbonTabCollectionEditor : RibbonBaseCollectionEditor
	{
		public RibbonTabCollectionEditor(Type type) : base(type)
		{
		}

        /// <summary>
        /// InitializeNew runs on every non-null tab the base creates.
        /// </summary>
        protected override object CreateInstance(Type itemType)
        {
            RibbonTab rt = (RibbonTab)base.CreateInstance(itemType);
            if (rt != null)
            {
                rt.InitializeNew();
            }
            return rt;
        }

        /// <summary>
        /// SmartClear runs before the base destroys the tab; it is skipped when the tab has no
        /// ribbon or the ribbon has no client designer.
        /// </summary>
        protected override void DestroyInstance(object instance)
        {
            RibbonTab rt = instance as RibbonTab;
            if (rt != null && rt.Ribbon != null)
            {
                IRibbonClientDesigner designer = ((IRibbonControl)rt.Ribbon).ClientDesigner;
                if (designer != null)
                {
                    designer.SmartClear(rt);
                }
            }
            base.DestroyInstance(instance);
        }

	    /// <summary>
	    /// Any current tab whose reference is not in the new array goes through
	    /// RibbonUtil.RemoveFromQat; for example, old [T1, T2, T3] with value [T3, T1] removes only
	    /// T2. HoldQatItems is true during the base set, and a call made while it is set skips the
	    /// QAT pass.
	    /// </summary>
	    protected override object SetItems(object editValue, object[] value)
	    {
	        RibbonTabCollection items = editValue as RibbonTabCollection;
	        if (items == null || items.HoldQatItems)
	        {
	            return base.SetItems(editValue, value);
	        }
	        RibbonQat qat = items.Ribbon.Qat;
	        foreach (RibbonTab i in items.GetInnerList())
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
