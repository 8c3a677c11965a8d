/*
 * Holds the blend and opacity states used by a PDF document and writes them out. Each state is
 * written as its own ExtGState object through Write(doc), which records its object number. The
 * collection then emits the resource dictionary that names each used state "/GS" plus its list
 * index and points to that number, so the states must be written first. Opacities are stored as
 * percentages of transparency, 0 to 100, and turned into PDF alpha values only when written.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;

namespace C1.Pdf
{
	internal class PdfGraphicsStateCollection:Collection<PdfGraphicsState>
	{
		internal C1PdfDocumentBase _doc;

		internal PdfGraphicsStateCollection(C1PdfDocumentBase doc)
		{
			_doc = doc;
		}

		/// <summary>
		/// An empty collection emits nothing. If states exist but none is used, the dictionary is
		/// written empty.
		/// </summary>
		internal void Write()
		{
			if (Count > 0)
			{
				_doc.Write("/ExtGState <<");
				int lastId;
				_doc.Write(GetTextList(out lastId));
				_doc.Write(">>\r\n");
			}
		}

		/// <summary>
		/// Entries are joined with no separator, as in "/GS0 12 0 R/GS1 15 0 R". lastId ends as the
		/// object number of the last used state, or -1 when none is used.
		/// </summary>
		internal string GetTextList(out int lastId)
		{
			lastId = -1;
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (PdfGraphicsState gs in this)
			{
				if (gs._used)
				{
					lastId = gs._objID;
					sb.AppendFormat("/GS{0} {1} 0 R",
					                IndexOf(gs), lastId);
				}
			}
			return sb.ToString();
		}
	}

	internal partial class PdfGraphicsState 
	{
		internal int _objID;
        internal bool _used;

		private BlendMode _blendMode;
		private float _foreOpacity;
		private float _backOpacity;

		internal PdfGraphicsState()
		{
			_blendMode = BlendMode.Normal;
			_foreOpacity = 0;
			_backOpacity = 0;
			_used = true;
		}

		internal BlendMode BlendMode { get { return _blendMode; } set { _blendMode = value; } }
		/// <summary>
		/// Values are clamped to 0..100, so 150 becomes 100 and -5 becomes 0.
		/// </summary>
		internal float ForeOpacity { get { return _foreOpacity; } set { _foreOpacity = Math.Max(0, Math.Min(100, value)); } }
		internal float BackOpacity { get { return _backOpacity; } set { _backOpacity = Math.Max(0, Math.Min(100, value)); } }
		internal bool IsEmpty 
		{ 
			get 
			{
				if (_blendMode != BlendMode.Normal)
					return false;
				if (_foreOpacity != 0)
					return false;
				if (_backOpacity != 0)
					return false;
				return true;
			} 
		}

		public override int GetHashCode()
		{
			// Built from the compared fields only, so equal states hash alike.
			return (int)BlendMode + (int)(100 * ForeOpacity) + (int)(100 * BackOpacity);
		}

		/// <summary>
		/// Compares only the blend mode and the two opacities, not _objID or _used, so two states
		/// with equal settings match.
		/// </summary>
		public override bool Equals(object value)
		{
			if (value is PdfGraphicsState)
			{
				PdfGraphicsState gs = (PdfGraphicsState)value;
				return (gs.BlendMode == BlendMode &&
					gs.ForeOpacity == ForeOpacity &&
					gs.BackOpacity == BackOpacity);
			}
			else
				return false;
		}

		/// <summary>
		/// Unlisted values and Normal both map to "Normal".
		/// </summary>
		internal string GetBlendModeText(BlendMode blendMode)
		{
			switch (blendMode)
			{
				case BlendMode.ColorBurn: return "ColorBurn";
				case BlendMode.ColorDodge: return "ColorDodge";
				case BlendMode.Darken: return "Darken";
				case BlendMode.Difference: return "Difference";
				case BlendMode.Exclusion: return "Exclusion";
				case BlendMode.HardLight: return "HardLight";
				case BlendMode.Lighten: return "Lighten";
				case BlendMode.Multiply: return "Multiply";
				case BlendMode.Overlay: return "Overlay";
				case BlendMode.Screen: return "Screen";
				case BlendMode.SoftLight: return "SoftLight";
				default: 
				case BlendMode.Normal: return "Normal";
			}
		}

		internal void Write(C1PdfDocumentBase doc)
		{
			_objID = doc.BeginObj("Graphics state");
			doc.BeginDict();
			doc.AddDictEntry("Type", "/ExtGState");
			doc.AddDictEntry("BM", String.Format("/{0}", GetBlendModeText(BlendMode)));
			// An opacity entry is written when the state is empty, when that opacity is set, or
			// under any PDF/A conformance level. ca uses BackOpacity and CA uses ForeOpacity.
			// Example: ForeOpacity 25 gives CA "0.75", since "F" prints two decimals in invariant
			// culture.
			if ((IsEmpty) || (BackOpacity != 0) || (doc.ConformanceLevel != PdfAConformanceLevel.None))
			{
				doc.AddDictEntry("ca", ((100.0f - BackOpacity) / 100.0f).ToString("F", CultureInfo.InvariantCulture));
			}
			if ((IsEmpty) || (ForeOpacity != 0) || (doc.ConformanceLevel != PdfAConformanceLevel.None))
			{
				doc.AddDictEntry("CA", ((100.0f - ForeOpacity) / 100.0f).ToString("F", CultureInfo.InvariantCulture));
			}
			doc.EndDict();
			doc.EndObj();
		}
	}
}
