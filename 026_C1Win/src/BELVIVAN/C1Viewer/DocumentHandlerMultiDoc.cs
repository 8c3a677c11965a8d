using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Diagnostics.CodeAnalysis;
using C1.Util;
using C1.FenleVel;
using System.IO;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

using SmoothingMode = System.Drawing.Drawing2D.SmoothingMode;

#if WPF
namespace BELVIVAN.C1Viewer
#else
namespace C1.Win.FenleVel
#endif
{
	internal class DocumentHandlerMultiDoc : DocumentHandlerBase
	{
		#region ** fields

		C1MultiDocument _doc;
		PageSettings _pageSettings;
        FenleVelPane.BusySection _paneBusySection;

		#endregion

		#region ** constructor

		public DocumentHandlerMultiDoc(FenleVelPane pane, C1MultiDocument doc)
			: base(pane)
		{
			_doc = doc;
			_doc.BusyStateChanged += new EventHandler(DocBusyStateChanged);
			_doc.PagesAdded += new PagesEventHandler(DocPagesAdded);
			_doc.PagesChanged += new PagesEventHandler(DocPagesChanged);
			_doc.PagesClear += new EventHandler(DocPagesClear);
			if (HandleLongOperation)
			{
				_doc.LongOperation += new LongOperationEventHandler(DocLongOperation);
			}
        }

        #endregion

        #region ** implementation

        System.Drawing.Drawing2D.SmoothingMode GetSmoothingMode()
        {
            return _pane.CompatibilityOptions.DefaultSmoothingMode ? System.Drawing.Drawing2D.SmoothingMode.Default : System.Drawing.Drawing2D.SmoothingMode.HighQuality;
        }

        #endregion
        
        #region ** event handlers

        private void DocBusyStateChanged(object sender, EventArgs e)
        {
            if (_pane == null) return;
            if (((C1MultiDocument)sender).BusyState != 0)
            {
                if (_paneBusySection == null && !_pane.Busy)
                    _paneBusySection = new FenleVelPane.BusySection(_pane);
            }
            else
            {
                if (_paneBusySection != null)
                {
                    _paneBusySection.Dispose();
                    _paneBusySection = null;
                }
            }
        }

		void DocPagesAdded(C1MultiDocument sender, PagesEventArgs e)
		{
			using (new DocumentChangingSection(this))
			{
				for (int i = 0; i < e.PageCount; i++)
				{
					_pane.Pages.Insert(i + e.FirstPageIndex, new PreviewPageMultiDoc(_doc, i + e.FirstPageIndex, GetSmoothingMode(), _pane.DpiX, _pane.DpiY));
				}
			}
		}

		void DocPagesChanged(C1MultiDocument sender, PagesEventArgs e)
		{
			using (new DocumentChangingSection(this))
			{
				for (int i = 0; i < e.PageCount; i++)
				{
					_pane.Pages[i + e.FirstPageIndex] =
						new PreviewPageMultiDoc(_doc, i + e.FirstPageIndex, GetSmoothingMode(), _pane.DpiX, _pane.DpiY);
				}
			}
		}

		void DocPagesClear(object sender, EventArgs e)
		{
			using (new DocumentChangingSection(this))
			{
				_pane.Pages.Clear();
			}
		}

		void DocLongOperation(object sender, LongOperationEventArgs e)
		{
			if (_pane != null)
			{
				_pane.OnLongOperation(e.Complete, e.CanCancel);
			}
		}

		#endregion

		#region ** overrides

		protected override void Disposing()
		{
			if (_doc != null)
			{
				_doc.BusyStateChanged -= new EventHandler(DocBusyStateChanged);
				_doc.PagesAdded -= new PagesEventHandler(DocPagesAdded);
				_doc.PagesChanged -= new PagesEventHandler(DocPagesChanged);
				_doc.PagesClear -= new EventHandler(DocPagesClear);
				if (HandleLongOperation)
				{
					_doc.LongOperation -= new LongOperationEventHandler(DocLongOperation);
				}
				_doc = null;
			}

			base.Disposing();
		}

		protected override Type GetVisitedDocumentStorageType()
		{
			return typeof(VisitedDocumentStorageMultiDoc);
		}

        protected override void SaveDocumentToStream(Stream stream)
		{
			_doc.Save(stream);
		}

        #endregion

        #region DocumentHandlerBase implementation

        /// <summary>
        /// Determines whether to intercept overloaded "LongOperation" -event
        /// </summary>
        protected virtual bool HandleLongOperation
		{
			get { return true; }
		}

		public override int GetPageNo(int pageIdx)
		{
			if (pageIdx < 0 || pageIdx >= _pane.Pages.Count) return 0;
			PreviewPageMultiDoc page = _pane.Pages[pageIdx] as PreviewPageMultiDoc;
			if (page == null) return 0;
			return page.PageNo;
		}

		public override void RefreshPreview()
		{
			if (_doc.PageCount == 0)
			{
				// Multidoc has not been generated yet
				_doc.Generate();
			}
			else
			{
				_pane.Pages.BeginChanges();
				for (int i = 0; i < _doc.PageCount; i++)
				{
					_pane.Pages.Add(new PreviewPageMultiDoc(_doc, i, GetSmoothingMode(), _pane.DpiX, _pane.DpiY));
					_pane.OnLongOperation((double)i / (double)_doc.PageCount, false);
				}
				_pane.Pages.EndChanges();
			}
		}

		public override void Reflow()
		{
		}

		public override bool SetPageMargin(MarginIndexEnum marginIndex, float value)
		{
			return false;
		}

		public override void GetPageLayout(int pageIdx, out SizeF pageSize, out RectangleF contentRectangle, out float headerHeight, out float footerHeight)
		{
			PreviewPageMultiDoc page = null;
			if (_pane != null)
			{
				page = _pane.Pages[pageIdx] as PreviewPageMultiDoc;
			}
			if (page == null)
			{
				pageSize = Size.Empty;
				contentRectangle = RectangleF.Empty;
				headerHeight = footerHeight = 0;
			}
			else
			{
				pageSize = page.PageSize;
				contentRectangle = page.ContentRectangle;
				headerHeight = page.HeaderHeight;
				footerHeight = page.FooterHeight;
			}
		}

		public override C1HyperlinkInfoCollection GetPageHyperlinksMap(int pageIndex)
		{
			return _doc.GetPageHyperlinks(pageIndex, _pane.DpiX, _pane.DpiY);
		}

		public override C1AnchorInfo FindAnchor(string anchorName)
		{
			C1AnchorInfo anchor = _doc.FindAnchor(anchorName);
			if (anchor == null)
				return null;

			// re-calc
			RectangleD r = new RectangleD(
                  Utils.ConvertUnits(anchor.DocumentLocation.Bounds.X, anchor.DocumentLocation.Units, UnitTypeEnum.Pixel, anchor.DocumentLocation.Dpi, _pane.DpiX)
				, Utils.ConvertUnits(anchor.DocumentLocation.Bounds.Y, anchor.DocumentLocation.Units, UnitTypeEnum.Pixel, anchor.DocumentLocation.Dpi, _pane.DpiY)
				, Utils.ConvertUnits(anchor.DocumentLocation.Bounds.Width, anchor.DocumentLocation.Units, UnitTypeEnum.Pixel, anchor.DocumentLocation.Dpi, _pane.DpiX)
				, Utils.ConvertUnits(anchor.DocumentLocation.Bounds.Height, anchor.DocumentLocation.Units, UnitTypeEnum.Pixel, anchor.DocumentLocation.Dpi, _pane.DpiY));

			return new C1AnchorInfo(
				anchor.Anchor,
                new DocumentLocation(anchor.DocumentLocation.PageNo, anchor.DocumentLocation.PageIndex, r, UnitTypeEnum.Pixel, _pane.DpiX)
			);
		}

		public override bool GetDocumentLocationInfo(IDocumentLocation documentLocation, out int pageIndex, out RectangleF pageRect)
		{
			// A render object's own location counts its own document's pages only: its place among all pages.
			documentLocation = _doc.ResolveLocation(documentLocation);
			pageIndex = documentLocation.PageIndex;
			RectangleD r = new RectangleD(
				  Utils.ConvertUnits(documentLocation.Location.X, documentLocation.LocationUnit, UnitTypeEnum.Pixel, documentLocation.LocationDpi, _pane.DpiX)
				, Utils.ConvertUnits(documentLocation.Location.Y, documentLocation.LocationUnit, UnitTypeEnum.Pixel, documentLocation.LocationDpi, _pane.DpiY)
				, Utils.ConvertUnits(documentLocation.Location.Width, documentLocation.LocationUnit, UnitTypeEnum.Pixel, documentLocation.LocationDpi, _pane.DpiX)
				, Utils.ConvertUnits(documentLocation.Location.Height, documentLocation.LocationUnit, UnitTypeEnum.Pixel, documentLocation.LocationDpi, _pane.DpiY));
			pageRect = r.ToRectangleF();
			return true;
		}

        #endregion

        #region C1DocumentPreview.DocumentHandlerBase implementation

        public override object Document
		{
			get { return _doc; }
		}

		/// <summary>
		/// Obtains or sets the <see cref="PageSettings"/> of the document associated with the <see cref="DocumentPreview"/> 
		/// object.
		/// </summary>
		public override PageSettings PageSettings
		{
			get
			{
				if (_pageSettings == null)
				{
					if (_doc == null || _doc.Items.Count <= 0)
						return null;
					using (C1PrintDocument doc = (C1PrintDocument)_doc.Items[0].GetDocument())
					{
						_pageSettings = doc.PageLayout.PageSettings.ToPageSettings(doc, _pane == null ? null : _pane.PrinterSettings);
					}
				}
                return _pageSettings;
			}
			set { }
		}

		/// <summary>
		/// Indicates whether <see cref="PageSettings"/> of the associated document can be directly 
		/// changed by user (for instance, via preview's built-in user interface).
		/// The document object accessible through the <see cref="Document"/> property
		/// can be any object, and the actual type of this object no longer determines if <see cref="PageSettings"/>
		/// can be directly changed by user.
		/// To be specific, if <b>CanSetPageSettings</b> returns true, <see cref="DocumentPreview"/> can change
		/// the document's <see cref="PageSettings"/> (in built-in C1PrintPreviewDialog, the default Page Setup dialog
		/// button becomes available).
		/// </summary>
		public override bool CanSetPageSettings
		{
			get
			{
				return false;
			}
		}

		public override bool Reflowable
		{
			get
			{
				return false;
			}
		}

		#endregion
	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class VisitedDocumentStorageMultiDoc : VisitedDocumentStorage
	{
		#region VisitedDocumentStorage implementation

		protected override object CreateDocument(Stream stream)
		{
			C1MultiDocument doc = FenleVelPane.NewC1MultiDocument();
			doc.Load(stream);
			return doc;
		}

		#endregion
	}

	public class PreviewPageMultiDoc : PreviewPageDocBase
	{
		#region ** fields

		SizeF _pageSize;
		RectangleF _contentRectangle;
		float _headerHeight;
		float _footerHeight;
		int _pageNo;

		#endregion

		#region ** constructor

		public PreviewPageMultiDoc(C1MultiDocument doc, int pageIdx, SmoothingMode smoothingMode, float dpiX, float dpiY)
			: base(doc, pageIdx, smoothingMode)
		{
			ResolvedPage page;
			doc.GetPageInfo(pageIdx, out _pageNo, out page);

			PrintingUtil.LayoutPage(
				page,
				UnitTypeEnum.Pixel,
				dpiX,
				dpiY,
				out _pageSize,
				out _contentRectangle);

			_headerHeight = (float)page.Document.FromRU(page.Header.Bounds.Height, UnitTypeEnum.Pixel, dpiY);
			_footerHeight = (float)page.Document.FromRU(page.Footer.Bounds.Height, UnitTypeEnum.Pixel, dpiY);
		}

		#endregion

		#region ** internal virtual

		protected override Metafile MakeMetafile(bool renderInputControls)
		{
			return base.MakeMetafile(true);
        }

        #endregion

        #region ** internal properties

        internal SizeF PageSize
		{
			get { return _pageSize; }
		}

		internal RectangleF ContentRectangle
		{
			get { return _contentRectangle; }
		}

		internal float HeaderHeight
		{
			get { return _headerHeight; }
		}

		internal float FooterHeight
		{
			get { return _footerHeight; }
		}

		internal int PageNo
		{
			get { return _pageNo; }
        }

		#endregion

		#region ** PreviewPage members

		public override Image GetImage(bool renderInputControls)
		{
			return base.GetImage(false);
		}

		public override void RefreshImage()
		{
		}

        #endregion
    }

    #region ** C1LinkTargetMultiDocumentLocation

    internal class C1LinkTargetMultiDocumentLocation : C1LinkTarget
	{
		int _pageIndex;
		RectangleF _bounds;

		public C1LinkTargetMultiDocumentLocation(int pageIndex, RectangleF bounds)
		{
			_pageIndex = pageIndex;
			_bounds = bounds;
		}

		public int PageIndex
		{
			get { return _pageIndex; }
		}

		public RectangleF Bounds
		{
			get { return _bounds; }
        }
    }

    #endregion
}
