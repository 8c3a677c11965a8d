/*
 * Provides the component designer for RibbonContextualTabGroup. It reports the group's sited tabs
 * as associated components, so design-time operations on the group, such as copy or delete, carry
 * those tabs along.
 */
using System.Collections;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.C1Ribbon.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
	internal class RibbonTabGroupDesigner : System.ComponentModel.Design.ComponentDesigner
	{ 
		public RibbonTabGroupDesigner() : base()
		{
		}

		public override System.Collections.ICollection AssociatedComponents
		{
			get
			{
				ArrayList associates = null;
				RibbonContextualTabGroup tabGroup = Component as RibbonContextualTabGroup;
				if (tabGroup != null)
				{
					foreach (RibbonTab t in tabGroup.Tabs)
					{
						// Tabs without a site are left out because the designer does not track
						// them.
						if (t.Site != null)
						{
							if (associates == null)
							{
								associates = new ArrayList();
							}
							associates.Add(t);
						}
					}
				}
				// When no tab is sited, the base collection is returned rather than an empty list.
				if (associates == null)
				{
					return base.AssociatedComponents;
				}
				return (ICollection)associates;
			}
		}
	}
}
