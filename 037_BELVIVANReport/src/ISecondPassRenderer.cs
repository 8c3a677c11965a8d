using BELVIVAN.Report.Rendering;

namespace BELVIVAN.Report
{
	/// <summary>
	/// A second-pass renderer. Provides a mean for objects to inject second-pass parts into the tree.
	/// </summary>
	internal interface ISecondPassRenderer
	{
		/// <summary>
		/// Receives the master report rather than the report that owns the renderer.
		/// </summary>
		void Render(FlexReport masterReport);
	}
}
