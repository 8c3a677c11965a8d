/*
 * Identifies one of four grid, schedule or chart component kinds.
 */
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using SmartAssembly.Attributes;

namespace GardeRel.Controls.PreviewPrimitives
{
	public enum SettingsType
	{
		C1FlexGrid,
		C1TrueDBGrid,
		C1Schedule,
		C1Chart,
	}
}
