using System.ComponentModel;

namespace C1.Chart
{
	/// <summary>
	/// Defines arguments for rendering events that can be canceled.
	/// </summary>
	public class BaseRenderEventArgs : CancelEventArgs
	{
		private IRenderEngine _engine;

		/// <summary>
		/// Only the charting code creates these arguments and supplies the engine.
		/// </summary>
		internal BaseRenderEventArgs(IRenderEngine engine)
		{
			_engine = engine;
		}

		/// <summary>
		/// Gets a reference to the <see cref="IRenderEngine"/> object representing a rendering device.
		/// </summary>
		public IRenderEngine Engine
		{
			get { return _engine; }
		}
	}
}
