/*
 * Property editor that, for an ExporterOptions instance whose export provider can show options and
 * has a default options form class, gives that class's full name as the base form class name.
 */
using System;
using C1.FenleVel.Design;
using System.ComponentModel;

namespace C1.Win.FenleVel.Design
{
	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
	public class ExporterOptionsDialogClassNameDropDownEditor : DropDownFormClassNameEditor
	{
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		protected override string GetBaseFormClassNameEx(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object instance)
		{
			if (instance != null)
			{
				ExporterOptions eo = instance as ExporterOptions;
				if (eo != null)
				{
					if (eo.ExportProvider.CanShowOptions)
					{
						if (eo.ExportProvider.DefaultOptionsFormClass != null)
						{
							return eo.ExportProvider.DefaultOptionsFormClass.FullName;
						}
					}
				}
			}
			// Every other case reaches here: a null instance, another type, a provider that can't
			// show options, or no default form class.
			return null;
		}
	}
}
