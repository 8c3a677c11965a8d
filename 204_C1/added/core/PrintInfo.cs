// PrintInfo: the grid's print settings (page header/footer styles) and its entry to the print engine; no part
// of the tree holds it. Members are the ones the grid and its layout blob call. The print document engine
// (src/TalreNex, PrintForm*.cs, C1OwnerDrawPrint.cs) is not in the build yet, so printing itself answers
// NotSupportedException until it joins (see NOTES.md).
using System;
using System.ComponentModel;
using System.IO;

namespace C1.Win.TrueDBGrid
{
	/// <summary>Information related to printing the grid.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class PrintInfo
	{
		private C1TrueDBGrid _grid;
		internal Style _pageHeaderStyle;
		internal Style _pageFooterStyle;

		internal PrintInfo(C1TrueDBGrid grid)
		{
			_grid = grid;
			createStyles();
		}

		/// <summary>The grid this object prints.</summary>
		internal C1TrueDBGrid Grid { get { return _grid; } }

		/// <summary>Gives these settings to <paramref name="grid"/> (after a layout is loaded into it).</summary>
		internal void Attach(C1TrueDBGrid grid)
		{
			_grid = grid;
			if (_pageHeaderStyle == null || _pageFooterStyle == null)
				createStyles();
		}

		/// <summary>Makes the default page header and footer styles (centred text).</summary>
		internal void createStyles()
		{
			_pageHeaderStyle = new Style();
			_pageHeaderStyle.HorizontalAlignment = AlignHorzEnum.Center;
			_pageFooterStyle = new Style();
			_pageFooterStyle.HorizontalAlignment = AlignHorzEnum.Center;
		}

		/// <summary>The grid laid out as a print document, as a stream (<paramref name="binary"/>: the binary form).</summary>
		internal Stream PrintToStream(bool binary)
		{
			throw new NotSupportedException("The grid's print document engine is not part of this build.");
		}
	}
}
