/*
 * Provides the component designer for RibbonTab. It reports the tab's sited groups as associated
 * components, so design-time operations on the tab, such as copy or delete, include them.
 */
using System.Collections;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.C1Ribbon.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
	internal class RibbonTabDesigner : System.ComponentModel.Design.ComponentDesigner
	{ 
		public RibbonTabDesigner() : base()
		{
		}

		public override System.Collections.ICollection AssociatedComponents
		{
			get
			{
				ArrayList associates = null;
				RibbonTab pane = Component as RibbonTab;
				if (pane != null)
				{
					foreach (RibbonGroup g in pane.Groups)
					{
						// Groups without a site are not designer components and are left out.
						if (g.Site != null)
						{
							if (associates == null)
							{
								associates = new ArrayList();
							}
							associates.Add(g);
						}
					}
				}
				// When no group is sited, the base collection is returned instead of an empty
				// list.
				if (associates == null)
				{
					return base.AssociatedComponents;
				}
				return (ICollection)associates;
			}
		}
	}
}
