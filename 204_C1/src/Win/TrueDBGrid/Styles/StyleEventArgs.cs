using System;
namespace C1.Win.TrueDBGrid.Styles
{
	/// <summary>
	/// 风格相关的Event
	/// </summary>
	internal class StyleEventArgs : EventArgs
	{
		/// <summary>
		/// 风格
		/// </summary>
		internal readonly BaseStyle style;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="s"></param>
		internal StyleEventArgs(BaseStyle s)
		{
			// The reference is kept as given; later changes to that style show through it.
			this.style = s;
		}
	}
}
