using C1.Chart;
using System.Drawing;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart
{
	/// <summary>
	/// Event data associated with chart rendering.
	/// </summary>
	public class RenderEventArgs : BaseRenderEventArgs
	{
		internal RenderEventArgs(IRenderEngine engine)
			: base(engine)
		{
		}
		/// <summary>
		/// Gets the graphics.
		/// </summary>
		[C1Description("RenderEventArgs.Graphics")]
		public Graphics Graphics
		{
			get
			{
				GraphicsRenderEngine drv = Engine as GraphicsRenderEngine;
				// Only a GraphicsRenderEngine wraps a Graphics, so during SVG export or with any
				// other engine this returns null.
				return drv != null ? drv.Graphics : null;
			}
		}
	}
}
