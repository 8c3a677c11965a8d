/*
 * Subclasses the shared design-time attribute table base without adding anything of its own.
 */
using BELVIVAN.BarCode;
using Microsoft.Windows.Design.Metadata;
using System.Windows;

namespace BELVIVAN.BarCode.DesignTools
{
	public class ProvideAttributeTable : BELVIVAN.Core.DesignTools.ProvideAttributeTableBase
	{
		/// <summary>
		/// The body is empty, so this hook contributes nothing.
		/// </summary>
		protected override void AttributeTableHook()
		{
		}
	}
}
