/*
 * Internal trackbar and slider part styles, numbered from 0: Minus is 0 and Thumb is 5.
 */
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace C1.Win.C1Ribbon
{
	#region TrackBarStyles

	internal enum TrackBarStyles
	{
		// TrackBar
		Minus,
		Plus,
		TrackBar,
		DockPanel,

		// Slider
		Slider,
		Thumb,
	}

	#endregion
}
