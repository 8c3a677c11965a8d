/*
 * Holds only Custom; this type is distinct from the VisualStyle in namespace GardeRel.
 */
namespace GardeRel.Controls.PreviewControls
{
	public enum VisualStyle
	{
		Custom
	}
}
