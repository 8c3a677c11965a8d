using System.ComponentModel;

namespace BELVIVAN.Viewer
{
	/// <summary>
	/// Defines how a scrollbar should be displayed.
	/// </summary>
	public enum FlexViewerScrollBars
	{
		/// <summary>
		/// No scrollbars are shown.
		/// </summary>
		None,

		/// <summary>
		/// Only the horizontal scrollbar is shown.
		/// </summary>
		Horizontal,

		/// <summary>
		/// Only the vertical scrollbar is shown.
		/// </summary>
		Vertical,

		/// <summary>
		/// Both the vertical and horizontal scrollbars are shown.
		/// </summary>
		Both
	}

	/// <summary>
	/// Defines zoom modes for the viewer.
	/// </summary>
	public enum FlexViewerZoomMode
	{
		/// <summary>
		/// The display is zoomed to actual size (100%).
		/// </summary>
		ActualSize,

        /// <summary>
        /// The display is zoomed so the page width fits the visible client area.
        /// </summary>
        PageWidth,

        /// <summary>
        /// The display is zoomed so the page client area fits the visible client area.
        /// </summary>
        WholePage,

		/// <summary>
		/// The display is zoomed by the factor specified by the Zoom property.
		/// </summary>
		Custom,
	}

	/// <summary>
	/// Defines the rotation mode.
	/// </summary>
	[DefaultValue(NoRotation)]
	public enum FlexViewerRotateView
	{
		/// <summary>
		/// Do not rotate the page.
		/// </summary>
		NoRotation,

		/// <summary>
		/// Rotate the page display 90° clockwise.
		/// </summary>
		Rotation90Clockwise,

		/// <summary>
		/// Rotate the page display 90° counterclockwise.
		/// </summary>
		Rotation90CounterClockwise,

		/// <summary>
		/// Rotate the page display 180°.
		/// </summary>
		Rotation180,
	};

	/// <summary>
	/// Defines the alignment of the document within a container.
	/// </summary>
	public enum FlexViewerContentAlignment
	{
		/// <summary>
		/// Align the document to the leading edge of the page display area.
		/// </summary>
		Near,

		/// <summary>
		/// Align the document to the trailing edge of the page display area.
		/// </summary>
		Far,

		/// <summary>
		/// Align the document to the center of the page display area.
		/// </summary>
		Center
	}

	/// <summary> Defines the operation that produced the error reported with the Error event. </summary>
	public enum FlexViewerErrorOperation
	{
		/// <summary> The error occurred while generating the document. </summary>
		Generate,
		/// <summary> The error occurred while exporting the document. </summary>
		Export,
		/// <summary> The error occurred while executing a custom action. </summary>
		CustomAction,
		/// <summary> The error occurred while performing search. </summary>
		FindAction,
		/// <summary> The error occurred while printing the document. </summary>
		Print,
		/// <summary> The error occurred while doing an unexpected operation. </summary>
		Unexpected,
	}
}
