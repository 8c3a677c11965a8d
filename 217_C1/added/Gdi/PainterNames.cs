// The names the library's input-control painters and scalable controls (src/FenleVel/PainterBase*.cs,
// StandardPainter.cs, WinXpPainter.cs, Scalable*.cs) and the input fields over them (RenderInputBase) declare their
// members with and no part holds, written from those callers: the look of the input controls, the state a
// control is drawn in, the mark of a checked box, the value of an input control, and a control that takes the
// document's look.
using System;

namespace C1.FenleVel
{
	/// <summary>The look the input controls of a document are drawn in (PainterBase.GetPainter picks the painter).</summary>
	public enum FormsStyleEnum
	{
		/// <summary>The painter the system's settings suggest (Acrobat's where none is chosen).</summary>
		Automatic,
		/// <summary>Classic Windows controls.</summary>
		WinClassic,
		/// <summary>Themed Windows controls.</summary>
		WinXp,
		/// <summary>The look of Acrobat's form fields.</summary>
		Acrobat,
		/// <summary>The look of InfoPath's form fields.</summary>
		InfoPath,
	}

	/// <summary>The state a control is drawn in (flags: a control may be hot, focused and checked at once).</summary>
	[Flags]
	internal enum ControlStateEnum
	{
		Normal = 0,
		Hot = 0x0001,
		Pushed = 0x0002,
		Focused = 0x0004,
		Disabled = 0x0008,
		Checked = 0x0010,
		Unchecked = 0x0020,
		Indeterminate = 0x0040,
		Default = 0x0080,
		ReadOnly = 0x0100,
	}

	/// <summary>The mark drawn in a checked box.</summary>
	public enum CheckMarkStyleEnum
	{
		/// <summary>A tick.</summary>
		Check,
		/// <summary>A cross.</summary>
		Cross,
	}

	/// <summary>An input control whose value the document reads and is told of changes to.</summary>
	internal interface IValueProvider
	{
		object Value { get; set; }
		event EventHandler ValueChanged;
	}

	/// <summary>An input control drawn in the document's look (RenderInputBase sets it from the document).</summary>
	internal interface IScalableControl
	{
		FormsStyleEnum FormsStyle { get; set; }
	}

	/// <summary>GDI names the themed painter clips with.</summary>
	internal static class THGdi
	{
		/// <summary>How a clip region is combined with the one in place (ExtSelectClipRgn's modes).</summary>
		internal static class RegionCombineMode
		{
			/// <summary>The part of the clip in place outside the new region (RGN_DIFF).</summary>
			public const int Diff = 4;
		}
	}
}
