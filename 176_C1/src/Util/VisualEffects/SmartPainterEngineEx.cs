/*
 * Holds state shared by every engine: the defaults snapshot, 9 values per preset, 20 per full
 * settings array.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Util.VisualEffects
{
	//-----------------------------------------------------
	// SmartPainterEngineEx --
	// SmartPainterEngineEx
	internal partial class SmartPainterEngine
	{
		static float[] _defaults;
		const int nParamsInPreset = 9;
		const int nParamsTotal = 20;
	}
}
