/*
 * Exports a document to PDF through a C1PdfDocument. PdfExportProvider describes the format to the
 * export framework. PdfSecurity and PdfViewerPreferences hold settings that InternalExport copies
 * onto the PDF document before pages are enumerated. InternalExport creates the PDF document and
 * calls EnumeratePages; ProcessPage then adds one PDF page per page metafile and draws it either
 * through PdfLayoutPages or through DrawMetafile, with PdfCallback handling records. Afterwards
 * outlines become bookmarks, push-button page targets are clamped, the file or stream is saved,
 * and the per-export fields are cleared.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using C1.Win.C1Document;
using C1.C1Pdf;
using System.Drawing.Imaging;
using C1.Util;
using C1.Win.FenleVel;
using PdfPage = C1.C1Pdf.PdfPage;
using System.IO;

namespace C1.FenleVel.Export
{
	public class PdfExportProvider : PagesExportProvider
	{
		protected internal override bool ShouldEnsureGeneratedDocument
		{
			get { return true; }
		}
		public override Exporter NewExporter()
		{
			return new PdfExporter();
		}
		public override int PreferredOrdinal
		{
			get { return 10; }
		}
		public override string FormatName
		{
			get { return Localization.Strings.Export.PdfFormatName; }
		}
		public override string DefaultExtension
		{
			get { return "pdf"; }
		}
		public override bool CanExportToStream
		{
			get { return true; }
		}
		public override bool CanShowOptions
		{
			get { return true; }
		}
		public override Type DefaultOptionsFormClass
		{
			get { return typeof(PdfOptionsForm); }
		}
		public override C1.FenleVel.Export.DocumentInfoFields SupportedDocumentInfoFields
		{
			get { return DocumentInfoFields.Title | DocumentInfoFields.Author | DocumentInfoFields.Subject | DocumentInfoFields.Creator | DocumentInfoFields.Keywords | DocumentInfoFields.Producer; }
		}
	}

	public class PdfSecurity
	{
		/// <summary>
		/// Default encryption is 128-bit AES; the public Encryption property maps it to and from
		/// the nested EncryptionType enum.
		/// </summary>
		private PdfEncryptionType _encryptionType = PdfEncryptionType.AES_128;
		private string _userPassword;
		private string _ownerPassword;
		private bool _allowPrint = true;
		private bool _allowCopyContent = true;
		private bool _allowEditContent = true;
		private bool _allowEditAnnotations = true;

		public PdfSecurity()
		{
		}

		/// <summary>
		/// Copies every setting onto the PDF library's security object; InternalExport calls it
		/// before any page is drawn.
		/// </summary>
		internal void CopyTo(C1.C1Pdf.PdfSecurity dest)
		{
			dest.Encryption = _encryptionType;
			dest.UserPassword = _userPassword;
			dest.OwnerPassword = _ownerPassword;
			dest.AllowCopyContent = _allowCopyContent;
			dest.AllowEditAnnotations = _allowEditAnnotations;
			dest.AllowEditContent = _allowEditContent;
			dest.AllowPrint = _allowPrint;
		}

		public void AssignFrom(PdfSecurity source)
		{
			_encryptionType = source._encryptionType;
			// Passwords are read through the properties, so a null password in the source arrives
			// here as an empty string.
			_userPassword = source.UserPassword;
			_ownerPassword = source.OwnerPassword;
			_allowCopyContent = source.AllowCopyContent;
			_allowEditAnnotations = source.AllowEditAnnotations;
			_allowEditContent = source.AllowEditContent;
			_allowPrint = source.AllowPrint;
		}

		public enum EncryptionType
		{
			RC4_40 = 0,
			RC4_128 = 1,
			AES_128 = 2
		}

		public PdfSecurity.EncryptionType Encryption
		{
			get
			{
				switch (_encryptionType)
				{
					case PdfEncryptionType.RC4_40:
						return PdfSecurity.EncryptionType.RC4_40;
					case PdfEncryptionType.RC4_128:
						return PdfSecurity.EncryptionType.RC4_128;
					case PdfEncryptionType.AES_128:
						return PdfSecurity.EncryptionType.AES_128;
				}
				// Any library value outside the three mapped cases is reported as RC4_40.
				return PdfSecurity.EncryptionType.RC4_40;
			}
			set
			{
				// A value outside the three cases leaves the current encryption unchanged.
				switch (value)
				{
					case PdfSecurity.EncryptionType.RC4_40:
						_encryptionType = PdfEncryptionType.RC4_40;
						break;
					case PdfSecurity.EncryptionType.RC4_128:
						_encryptionType = PdfEncryptionType.RC4_128;
						break;
					case PdfSecurity.EncryptionType.AES_128:
						_encryptionType = PdfEncryptionType.AES_128;
						break;
				}
			}
		}
		public string UserPassword
		{
			// A null password is reported as an empty string, so callers never see null here.
			get { return _userPassword != null ? _userPassword : string.Empty; }
			set { _userPassword = value; }
		}
		public string OwnerPassword
		{
			get { return _ownerPassword != null ? _ownerPassword : string.Empty; }
			set { _ownerPassword = value; }
		}
		public bool AllowPrint
		{
			get { return _allowPrint; }
			set { _allowPrint = value; }
		}
		public bool AllowCopyContent
		{
			get { return _allowCopyContent; }
			set { _allowCopyContent = value; }
		}
		public bool AllowEditContent
		{
			get { return _allowEditContent; }
			set { _allowEditContent = value; }
		}
		public bool AllowEditAnnotations
		{
			get { return _allowEditAnnotations; }
			set { _allowEditAnnotations = value; }
		}

	}

	public class PdfViewerPreferences : ICloneable
	{
		internal const PageLayoutEnum c_DefPageLayout = PageLayoutEnum.ViewerDefault;
		internal const PageModeEnum c_DefPageMode = PageModeEnum.Automatic;
		internal const bool c_DefHideToolbar = false;
		internal const bool c_DefHideMenubar = false;
		internal const bool c_DefFitWindow = false;
		internal const bool c_DefCenterWindow = false;

		private PageLayoutEnum _pageLayout;
		private PageModeEnum _pageMode;
		private bool _hideToolbar;
		private bool _hideMenubar;
		private bool _fitWindow;
		private bool _centerWindow;

		public PdfViewerPreferences()
		{
		}

		internal void CopyTo(C1.C1Pdf.PdfViewerPreferences dest)
		{
			dest.PageLayout = _pageLayout;
			dest.PageMode = _pageMode;
			dest.HideToolBar = _hideToolbar;
			dest.HideMenuBar = _hideMenubar;
			dest.FitWindow = _fitWindow;
			dest.CenterWindow = _centerWindow;
		}

		/// <summary>
		/// Builds a fresh object and copies every field through AssignFrom, so the copy shares no
		/// state with this one.
		/// </summary>
		public PdfViewerPreferences Clone()
		{
			var result = new PdfViewerPreferences();
			result.AssignFrom(this);
			return result;
		}

		public void AssignFrom(PdfViewerPreferences source)
		{
			this._pageLayout = source._pageLayout;
			this._pageMode = source._pageMode;
			this._hideToolbar = source._hideToolbar;
			this._hideMenubar = source._hideMenubar;
			this._fitWindow = source._fitWindow;
			this._centerWindow = source._centerWindow;
		}

		public PageModeEnum PageMode
		{
			get { return _pageMode; }
			set { _pageMode = value; }
		}

		public PageLayoutEnum PageLayout
		{
			get { return _pageLayout; }
			set { _pageLayout = value; }
		}

		public bool HideToolBar
		{
			get { return _hideToolbar; }
			set { _hideToolbar = value; }
		}

		public bool HideMenuBar
		{
			get { return _hideMenubar; }
			set { _hideMenubar = value; }
		}

		public bool FitWindow
		{
			get { return _fitWindow; }
			set { _fitWindow = value; }
		}

		public bool CenterWindow
		{
			get { return _centerWindow; }
			set { _centerWindow = value; }
		}

		/// <summary>
		/// Explicit ICloneable implementation that returns the typed Clone result as object.
		/// </summary>
		object ICloneable.Clone()
		{
			return this.Clone();
		}
	}

	public class PdfExporter : PagesExporter
	{
		/// <summary>
		/// Export options; each one maps onto a C1PdfDocument setting in InternalExport, and
		/// _formFields is also passed to every callback.
		/// </summary>
		private bool _formFields = true;
		private bool _useCompression = true;
		private bool _pdfA2b = false;
		private bool _embedTrueTypeFonts = true;

		private PdfSecurity _security = new PdfSecurity();
		private PdfViewerPreferences _viewerPreferences = new PdfViewerPreferences();
		private Type _pdfViewerPreferencesFormClass;

		public PdfExporter()
			: base()
		{
		}

		/// <summary>
		/// Per-export state: the PDF being built, the current page number and the fonts gathered by
		/// the callback; _c1PdfDoc is created in InternalExport and cleared when it ends.
		/// </summary>
		private C1PdfDocument _c1PdfDoc;
		private int _pageNo;
		private C1PrintDocument.UniqueFonts _fonts;

		/// <summary>
		/// Total page count given to the callback: the page count of a C1PrintDocument, otherwise
		/// the number of Metafile items in an enumerable document, else 0.
		/// </summary>
		private int PageCount
		{
			get
			{
				if (Utils.IsC1PrintDocument(this.Document))
				{
					return Utils.AsC1PrintDocument(this.Document).Pages.Count;
				}
				else
				{
					int result = 0;
					var en = this.Document as System.Collections.IEnumerable;
					if (en != null)
					{
						foreach (var item in en)
						{
							if (item is Metafile)
							{
								result++;
							}
						}
					}
					return result;
				}
			}
		}

		/// <summary>
		/// Captured from the current page in ProcessPage so that PdfCallback can pass them on while
		/// that page's metafile is drawn.
		/// </summary>
		private float _metafileHorizontalResolution;
		private float _metafileVerticalResolution;
		private C1MetafileInfo _metafileInfo;

		/// <summary>
		/// Filled by the callback across pages through ref parameters; push-button actions are
		/// adjusted after all pages are written.
		/// </summary>
		private Stack<PdfExportUtils.PendingHyperlink> _pendingLinks;
		private List<PdfPushButton.Action> _pendingPdfPushButtonActions;

		/// <summary>
		/// Turns outline nodes into PDF bookmarks at the given nesting level, mapping each node's
		/// target page in the document to its page in the exported range.
		/// </summary>
		private void AddOutlines(OutlineNodeCollection nodes, int level)
		{
			// Outlines are skipped entirely for page lists and for page ranges that do not start
			// at page 1.
			if (this.Range != null && (this.Range.Type == OutputRangeTypeEnum.PageList || (this.Range.Type == OutputRangeTypeEnum.PageRange && this.Range.FromPage != 1))) return;
			var doc = Utils.AsC1PrintDocument(this.Document);
			// A multi-document is used only when the document is not a C1PrintDocument.
			var mdoc = doc == null ? this.Document as C1MultiDocument : null;
			foreach (OutlineNode node in nodes)
			{
				if (node.LinkTarget != null)
				{
					DocumentLocation location;
					if (doc != null)
					{
						location = node.LinkTarget.GetDocumentLocation(-1, doc);
					}
					else
					{
						location = node.LinkTarget.GetDocumentLocation(-1, mdoc);
					}
					if (location != null && location.PageIndex >= 0)
					{
						float y;
						if (doc != null)
						{
							// The bookmark's vertical position is in points; for a multi-document
							// with pixel units it falls back to 0, the top of the page.
							y = (float)doc.ConvertUnit(location.Bounds.Y, location.Units, UnitTypeEnum.Point);
						}
						else if (location.Units == PageUnitEnum.Pixel)
						{
							y = 0;
						}
						else
						{
							y = (float)Utils.ConvertUnits(location.Bounds.Y, location.Units, UnitTypeEnum.Point, location.Dpi);

						}
						int pageIndex = location.PageIndex;
						if (this.Range != null)
						{
							bool foundPage = false;
							switch (this.Range.Type)
							{
								case OutputRangeTypeEnum.All:
									if (this.Range.Inverted)
									{
										// Inverted output reverses the pages: with 10 pages,
										// document index 2 becomes 10 - 2 - 1 = 7.
										pageIndex = (doc != null ? doc.Pages.Count : mdoc.PageCount) - pageIndex - 1;
									}
									foundPage = true;
									break;
								case OutputRangeTypeEnum.PageList:
									for (int i = 0; i < this.Range.PageNumbers.Length; i++)
									{
										if (pageIndex == this.Range.PageNumbers[i])
										{
											pageIndex = (this.Range.Inverted ? this.Range.PageNumbers.Length - i - 1 : i);
											foundPage = true;
											break;
										}
									}
									break;
								case OutputRangeTypeEnum.PageRange:
									// Because of the early return, only FromPage 1 gets here, so
									// the index is unchanged unless inverted; with ToPage 5 and
									// index 1, inversion gives 5 - 1 - 1 = 3.
									if (pageIndex >= this.Range.FromPage - 1 && pageIndex <= this.Range.ToPage - 1)
									{
										pageIndex = pageIndex - this.Range.FromPage + 1;
										if (this.Range.Inverted) pageIndex = this.Range.ToPage - this.Range.FromPage - pageIndex;
										foundPage = true;
									}
									break;
							}
							// A node whose page is outside the range gets no bookmark, and
							// continue also skips its children.
							if (!foundPage) continue;
						}
						// Clamps the index into the pages actually written, so an index past the
						// end points at the last page and a negative one at the first.
						pageIndex = Math.Max(0, Math.Min(pageIndex, _c1PdfDoc.Pages.Count - 1));
						_c1PdfDoc.AddBookmark(node.Caption, level, pageIndex, y);
					}
				}
				if (node.HasChildren)
				{
					// Children are added one nesting level deeper.
					AddOutlines(node.Children, level + 1);
				}
			}
		}

		/// <summary>
		/// Installed as CustomCallback before DrawMetafile. It hands each record and the current
		/// page state to PdfExportUtils, which accumulates links, button actions and fonts through
		/// ref parameters, and it always returns true.
		/// </summary>
		private bool PdfCallback(C1PdfDocument doc, PdfMetafileConverter meta, EmfPlusRecordType recordType, int flags, System.IO.BinaryReader br)
		{
			PdfExportUtils.PdfExportProcessGdiComment(doc, meta, recordType, flags, br
			  , this._formFields
			  , this._metafileHorizontalResolution
			  , this._metafileVerticalResolution
			  , this._metafileInfo
			  , Utils.AsC1PrintDocument(this.Document)
			  , this._security.AllowCopyContent
			  , this.PageCount
			  , this._pageNo
			  , ref _pendingLinks
			  , ref _pendingPdfPushButtonActions
			  , ref _fonts);
			return true;
		}

		protected override void PreparePageDrawParams(ref PageDrawParams pdp)
		{
			base.PreparePageDrawParams(ref pdp);
			var td = Utils.AsC1PrintDocument(this.Document);
			// Only a C1PrintDocument can choose GDI line drawing; other documents keep the base
			// setting.
			if (td != null)
				pdp.UseGdiToDrawLinesWhenPossible = td.CompatibilityOptions.UseGdiLinesInPdfExport;
		}

		protected override void ProcessPage(Metafile pageImage, C1MetafileInfo metafileInfo, int pageNo, bool firstPage)
		{
			// The new PDF document already has a page for the first page, so only later pages need
			// NewPage.
			if (!firstPage) _c1PdfDoc.NewPage();
			this._metafileHorizontalResolution = pageImage.HorizontalResolution;
			this._metafileVerticalResolution = pageImage.VerticalResolution;
			this._metafileInfo = metafileInfo;
			// Each PDF page takes the size of its own metafile in points, so pages of different
			// sizes keep their sizes.
			_c1PdfDoc.PageSize = GraphicsUtils.GetImageSize(pageImage, UnitTypeEnum.Point);
			var doc = Utils.AsC1PrintDocument(this.Document);
			if (doc != null)
			{
				doc.Pages.MinPageNo.ToString();
			}
			// Adds a small named target near the top-left of the page, named "page" plus the page
			// number, for example "page3".
			_c1PdfDoc.AddTarget("page" + pageNo.ToString(), _c1PdfDoc.CurrentPage, new System.Drawing.RectangleF(10, 10, 1, 1));
			_pageNo = pageNo;

			// Where page metafiles record nothing (libgdiplus, Mono), the page is written from the document's layout (W9).
			if (PdfLayoutPages.WritePage(_c1PdfDoc, this.Document, pageNo)) return;
			// The metafile fills the whole page rectangle; the flag passed depends on whether the
			// metafile header type is anything other than plain EMF.
			var rect = _c1PdfDoc.PageRectangle;
			_c1PdfDoc.CustomCallback = PdfCallback;
			_c1PdfDoc.DrawMetafile(pageImage, rect, rect, pageImage.GetMetafileHeader().Type != System.Drawing.Imaging.MetafileType.Emf, GraphicsUnit.Pixel);
		}

		protected override void InternalExport()
		{
			_c1PdfDoc = new C1PdfDocument();
			try
			{
				// Each option maps to a library setting: compression on or off, embedded fonts or
				// plain TrueType references, and PDF/A-2b or no conformance level.
				_c1PdfDoc.Compression = _useCompression ? CompressionEnum.Default : CompressionEnum.None;
				_c1PdfDoc.FontType = _embedTrueTypeFonts ? FontTypeEnum.Embedded : FontTypeEnum.TrueType;
				_c1PdfDoc.ImageQuality = ImageQualityEnum.High;
				_c1PdfDoc.ConformanceLevel = _pdfA2b ? PdfAConformanceLevel.Pdf_A2b : PdfAConformanceLevel.None;
				_c1PdfDoc.ParseEmfPlus = this.ParseEmfPlus;


				// Document info is optional; without it the library's defaults stay in place.
				if (this.DocumentInfo != null)
				{
					_c1PdfDoc.DocumentInfo.Author = this.DocumentInfo.Author;
					_c1PdfDoc.DocumentInfo.Creator = this.DocumentInfo.Creator;
					_c1PdfDoc.DocumentInfo.Producer = this.DocumentInfo.Producer;
					_c1PdfDoc.DocumentInfo.Subject = this.DocumentInfo.Subject;
					_c1PdfDoc.DocumentInfo.Title = this.DocumentInfo.Title;
					_c1PdfDoc.DocumentInfo.Keywords = this.DocumentInfo.GetKeywordsAsText();
				}
				// Security and viewer preferences are copied before pages are enumerated.
				_security.CopyTo(_c1PdfDoc.Security);
				_viewerPreferences.CopyTo(_c1PdfDoc.ViewerPreferences);

				this.EnumeratePages();

				var doc = Utils.AsC1PrintDocument(this.Document);
				if (doc != null && doc.Outlines.Count > 0)
				{
					// Outlines are added after all pages exist, because AddOutlines clamps page
					// indexes to the pages written.
					AddOutlines(doc.Outlines, 1);
				}
				var mdoc = this.Document as C1MultiDocument;
				if (mdoc != null)
				{
					// For a multi-document, any bookmarks already present are cleared and rebuilt
					// from its combined outlines.
					_c1PdfDoc.Bookmarks.Clear();
					var outlines = mdoc.MakeOutlines();
					if (outlines.Count > 0)
					{
						AddOutlines(outlines, 1);
					}
				}

				if (_pendingPdfPushButtonActions != null)
				{
					foreach (var pb in _pendingPdfPushButtonActions)
					{
						if (pb.ActionType == ButtonAction.GoToPage)
						{
							// Keeps go-to-page buttons inside the document: PageNo 12 in a 10-page
							// PDF becomes 10.
							pb.PageNo = Math.Min(pb.PageNo, _c1PdfDoc.Pages.Count);
						}
					}
				}

				if (this.OutputStream != null)
				{
					_c1PdfDoc.Save(this.OutputStream);
				}
				else
				{
					// The file name is listed before Save runs.
					this.OutputFiles.Add(this.OutputFileName);
					_c1PdfDoc.Save(this.OutputFileName);
				}

			}
			finally
			{
				// Runs even if the export throws, so the per-export references are dropped after
				// every export.
				_c1PdfDoc = null;
				_metafileInfo = null;
				_pendingLinks = null;
				_pendingPdfPushButtonActions = null;
			}
		}

		protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
		{
			base.CopyPropertiesToOptionsForm(f);
			var pdfOpts = (PdfOptionsForm)f;
			pdfOpts.PdfACompatible = this.PdfACompatible;
			pdfOpts.UseCompression = this.UseCompression;
			pdfOpts.EmbedTrueTypeFonts = this.EmbedTrueTypeFonts;
			pdfOpts.FormFields = this.FormFields;
			pdfOpts.Encryption = this.Security.Encryption;
			pdfOpts.SecurityOwnerPassword = this.Security.OwnerPassword;
			pdfOpts.SecurityUserPassword = this.Security.UserPassword;
			pdfOpts.SecurityAllowCopyContent = this.Security.AllowCopyContent;
			pdfOpts.SecurityAllowEditAnnotations = this.Security.AllowEditAnnotations;
			pdfOpts.SecurityAllowPrint = this.Security.AllowPrint;
			pdfOpts.SecurityAllowEditContent = this.Security.AllowEditContent;
			if (_viewerPreferences != null)
			{
				// The form gets a clone, so dialog edits reach the exporter only through
				// CopyPropertiesFromOptionsForm.
				pdfOpts.ViewerPreferences = _viewerPreferences.Clone();
			}
		}

		protected override void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
		{
			base.CopyPropertiesFromOptionsForm(f);
			var pdfOpts = (PdfOptionsForm)f;
			this.PdfACompatible = pdfOpts.PdfACompatible;
			this.UseCompression = pdfOpts.UseCompression;
			this.EmbedTrueTypeFonts = pdfOpts.EmbedTrueTypeFonts;
			this.FormFields = pdfOpts.FormFields;
			this.Security.Encryption = pdfOpts.Encryption;
			this.Security.OwnerPassword = pdfOpts.SecurityOwnerPassword;
			this.Security.UserPassword = pdfOpts.SecurityUserPassword;
			this.Security.AllowCopyContent = pdfOpts.SecurityAllowCopyContent;
			this.Security.AllowEditAnnotations = pdfOpts.SecurityAllowEditAnnotations;
			this.Security.AllowPrint = pdfOpts.SecurityAllowPrint;
			this.Security.AllowEditContent = pdfOpts.SecurityAllowEditContent;

			if (pdfOpts.ViewerPreferences != null)
			{
				if (_viewerPreferences != null)
				{
					// Copies into the existing object, so the instance returned by
					// ViewerPreferences stays the same.
					_viewerPreferences.AssignFrom(pdfOpts.ViewerPreferences);
				}
				else
				{
					_viewerPreferences = pdfOpts.ViewerPreferences.Clone();
				}
			}
		}

		public override ExportProvider ExportProvider
		{
			get { return ExportProviders.PdfExportProvider; }
		}

		public bool UseCompression
		{
			get { return _useCompression; }
			set { _useCompression = value; }
		}

		public bool PdfACompatible
		{
			get { return _pdfA2b; }
			set { _pdfA2b = value; }
		}

		public bool EmbedTrueTypeFonts
		{
			get { return _embedTrueTypeFonts; }
			set { _embedTrueTypeFonts = value; }
		}

		public bool FormFields
		{
			get { return _formFields; }
			set { _formFields = value; }
		}

		public PdfSecurity Security
		{
			get { return _security; }
		}

		public PdfViewerPreferences ViewerPreferences
		{
			get { return _viewerPreferences; }
		}

		public Type PdfViewerPreferencesFormClass
		{
			get { return _pdfViewerPreferencesFormClass; }
			set
			{
				// Null is allowed; any other type must derive from PdfViewerPreferencesForm, or
				// the setter throws and keeps the old value.
				if (value != null && !typeof(PdfViewerPreferencesForm).IsAssignableFrom(value))
				{
					throw new Exception(string.Format(Localization.Strings.InvalidClass, value, typeof(PdfViewerPreferencesForm)));
				}
				_pdfViewerPreferencesFormClass = value;
			}
		}

		/// <summary>
		/// Passed to the PDF document's ParseEmfPlus setting at the start of each export.
		/// </summary>
		public bool ParseEmfPlus
		{
			get;
			set;
		}
	}
}
