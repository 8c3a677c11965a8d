// PrintInfo: the grid's print settings (page header/footer and their styles, the column headers repeated on every
// page, the preview form) and its entry to the print engine; no part of the tree holds it. Members are the ones the
// grid, its layout blob and the preview (PrintForm.Preview.cs) call. The grid is laid out as a print document
// (C1PrintTrueDBGridNew) that the engine (src/TalreNex) generates into pages and saves as a stream.
using System;
using System.ComponentModel;
using System.IO;

namespace C1.Win.TrueDBGrid
{
	/// <summary>Information related to printing the grid.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class PrintInfo
	{
		internal C1TrueDBGrid _grid;
		private string _pageHeader = string.Empty;
		private string _pageFooter = string.Empty;
		private bool _repeatColumnHeaders = true;
		private string _previewFormClassName = string.Empty;
		private string _progressText = string.Empty;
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

		/// <summary>The text at the top of every page: "\t" separates its left, centre and right parts, "\p" is the
		/// page number and "\P" the page count.</summary>
		[DefaultValue("")]
		public string PageHeader
		{
			get { return _pageHeader; }
			set { _pageHeader = value ?? string.Empty; }
		}

		/// <summary>The text at the bottom of every page (the same tags as PageHeader).</summary>
		[DefaultValue("")]
		public string PageFooter
		{
			get { return _pageFooter; }
			set { _pageFooter = value ?? string.Empty; }
		}

		/// <summary>Whether the column headers are printed again at the top of every page.</summary>
		[DefaultValue(true)]
		public bool RepeatColumnHeaders
		{
			get { return _repeatColumnHeaders; }
			set { _repeatColumnHeaders = value; }
		}

		/// <summary>The full name of the form (derived from PrintForm) the preview is shown in; empty: PrintForm.</summary>
		[DefaultValue("")]
		public string PreviewFormClassName
		{
			get { return _previewFormClassName; }
			set { _previewFormClassName = value ?? string.Empty; }
		}

		/// <summary>The last progress text of a print or preview (preparing, rendering the document).</summary>
		internal string ProgressText
		{
			get { return _progressText; }
		}

		/// <summary>Reports the progress of a print or preview.</summary>
		internal void SetProgressText(string text)
		{
			_progressText = text ?? string.Empty;
		}

		/// <summary>The grid laid out as a print document (its pages are generated on first use of Pages).</summary>
		internal C1.TalreNex.C1PrintDocument MakeDocument()
		{
			return new C1PrintTrueDBGridNew(this).CreateDocument();
		}

		/// <summary>The grid laid out as a print document, as a stream (<paramref name="binary"/>: the binary form).</summary>
		internal Stream PrintToStream(bool binary)
		{
			C1.TalreNex.C1PrintDocument doc = MakeDocument();
			MemoryStream stream = new MemoryStream();
			doc.Save(stream, binary ? C1.TalreNex.C1DocumentFormatEnum.C1db : C1.TalreNex.C1DocumentFormatEnum.C1d);
			stream.Position = 0;
			return stream;
		}
	}
}
