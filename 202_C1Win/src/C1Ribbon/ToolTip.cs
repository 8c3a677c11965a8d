using System.Windows.Forms.VisualStyles;
using System.Security.Permissions;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
	#region ToolTipGradient

	/// <summary>
	/// Describes the gradient colors of the tooltip surface.
	/// </summary>
	public enum ToolTipGradient
	{
		/// <summary>
		/// Indicates no gradiant surface.
		/// </summary>
		None,
		/// <summary>
		/// Indicates the theme-defined surface.
		/// </summary>
		Automatic,
		/// <summary>
		/// Indicates the silver surface.
		/// </summary>
		Silver,
		/// <summary>
		/// Indicates the blue surface.
		/// </summary>
		Blue,
		/// <summary>
		/// Indicates the gold surface.
		/// </summary>
		Gold,
		/// <summary>
		/// Indicates the olive surface.
		/// </summary>
		Olive,
		/// <summary>
		/// Indicates the vista surface.
		/// </summary>
		Vista
	}

	#endregion

	#region ToolTipLinkClickedEventHandler

	/// <summary>
	/// Represents the method that will handle the LinkClicked event raised when a tooltip link is clicked.
	/// </summary>
	public delegate void ToolTipLinkClickedEventHandler(object sender, ToolTipLinkClickedEventArgs e);

	#endregion
}
