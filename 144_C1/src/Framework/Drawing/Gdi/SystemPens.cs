/*
 * Exposes each system colour as a pen: every property builds a new ColorPen from the matching
 * SystemColors value at the moment it is read.
 */
using System.Drawing;

using C1.Framework.Drawing;
using C1.Framework.Drawing.Gdi;

namespace C1.Framework.Drawing.Gdi
{
	/// <summary>
	/// Nothing is cached, so each read constructs a separate pen object, and two reads of the same
	/// property are never the same reference. Callers that keep a pen hold their own instance,
	/// which other code reading the property does not share.
	/// </summary>
	static public class SystemPens
	{
		/// <summary>
		/// Each property maps one-to-one to the SystemColors member of the same name; a new entry
		/// follows this same single-line form.
		/// </summary>
		static public Pen ActiveBorder { get { return new ColorPen(SystemColors.ActiveBorder); } }
		static public Pen ActiveCaption { get { return new ColorPen(SystemColors.ActiveCaption); } }
		static public Pen ActiveCaptionText { get { return new ColorPen(SystemColors.ActiveCaptionText); } }
		static public Pen AppWorkspace { get { return new ColorPen(SystemColors.AppWorkspace); } }
		static public Pen ButtonFace { get { return new ColorPen(SystemColors.ButtonFace); } }
		static public Pen ButtonHighlight { get { return new ColorPen(SystemColors.ButtonHighlight); } }
		static public Pen ButtonShadow { get { return new ColorPen(SystemColors.ButtonShadow); } }
		static public Pen Control { get { return new ColorPen(SystemColors.Control); } }
		static public Pen ControlDark { get { return new ColorPen(SystemColors.ControlDark); } }
		static public Pen ControlDarkDark { get { return new ColorPen(SystemColors.ControlDarkDark); } }
		static public Pen ControlLight { get { return new ColorPen(SystemColors.ControlLight); } }
		static public Pen ControlLightLight { get { return new ColorPen(SystemColors.ControlLightLight); } }
		static public Pen ControlText { get { return new ColorPen(SystemColors.ControlText); } }
		static public Pen Desktop { get { return new ColorPen(SystemColors.Desktop); } }
		static public Pen GradientActiveCaption { get { return new ColorPen(SystemColors.GradientActiveCaption); } }
		static public Pen GradientInactiveCaption { get { return new ColorPen(SystemColors.GradientInactiveCaption); } }
		static public Pen GrayText { get { return new ColorPen(SystemColors.GrayText); } }
		static public Pen Highlight { get { return new ColorPen(SystemColors.Highlight); } }
		static public Pen HighlightText { get { return new ColorPen(SystemColors.HighlightText); } }
		static public Pen HotTrack { get { return new ColorPen(SystemColors.HotTrack); } }
		static public Pen InactiveBorder { get { return new ColorPen(SystemColors.InactiveBorder); } }
		static public Pen InactiveCaption { get { return new ColorPen(SystemColors.InactiveCaption); } }
		static public Pen InactiveCaptionText { get { return new ColorPen(SystemColors.InactiveCaptionText); } }
		static public Pen Info { get { return new ColorPen(SystemColors.Info); } }
		static public Pen InfoText { get { return new ColorPen(SystemColors.InfoText); } }
		static public Pen Menu { get { return new ColorPen(SystemColors.Menu); } }
		static public Pen MenuBar { get { return new ColorPen(SystemColors.MenuBar); } }
		static public Pen MenuHighlight { get { return new ColorPen(SystemColors.MenuHighlight); } }
		static public Pen MenuText { get { return new ColorPen(SystemColors.MenuText); } }
		static public Pen ScrollBar { get { return new ColorPen(SystemColors.ScrollBar); } }
		static public Pen Window { get { return new ColorPen(SystemColors.Window); } }
		static public Pen WindowFrame { get { return new ColorPen(SystemColors.WindowFrame); } }
		static public Pen WindowText { get { return new ColorPen(SystemColors.WindowText); } }
	}
}
