/*
 * Derives from ProvideAttributeTableBase and overrides its AttributeTableHook with an empty body,
 * so it adds no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Windows.Design.Metadata;
using BELVIVAN.Core.DesignTools;
using Microsoft.Windows.Design.PropertyEditing;

namespace BELVIVAN.DataPager.DesignTools
{
    public class ProvideAttributeTable: ProvideAttributeTableBase
	{
		protected override void AttributeTableHook()
		{
		}
	}
}
