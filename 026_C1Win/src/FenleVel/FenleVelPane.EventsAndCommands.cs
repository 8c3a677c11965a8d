namespace C1.Win.FenleVel
{
	using System;
	using System.IO;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;
	using System.Drawing.Printing;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using C1.C1Report;
	using C1.FenleVel;
	using C1.Util.Win;
	using C1.Win.FenleVel.Localization;

	/// <summary>
	/// Represents the barebones control showing the preview of the associated document. To add functionality, other FenleVel components can be connected to this control.
	/// </summary>
	public partial class FenleVelPane: Panel, System.ComponentModel.INotifyPropertyChanged, ISupportInitialize, ICollectionOwner, Design.IC1WmComponentChanged, C1.Win.C1Themes.Shared.IC1ThemeControl
	{
		/// <summary>
		/// Gets the horizontal screen resolution.
		/// </summary>
		[Browsable(false)]
		public float DpiX
		{
			get { return GraphicsUtils.ScreenDpiX; }
		}

		/// <summary>
		/// Gets the vertical screen resolution.
		/// </summary>
		[Browsable(false)]
		public float DpiY
		{
			get { return GraphicsUtils.ScreenDpiY; }
		}

		SizeF _getPrinterPageSize(SizeF pageSize)
		{
			// With AutoPaperSource the printer page is taken to match the document page.
			// AutoRotate then swaps width and height when the orientations differ.
			SizeF printerPageSize = PrintOptions.AutoPaperSource ? pageSize : _printerPageSize;
			if (PrintOptions.AutoRotate && PrintingUtil.ShouldRotate(pageSize, printerPageSize))
				printerPageSize = DrawingUtil.RotateSize(printerPageSize);

			return printerPageSize;
		}

		RectangleF _getPrintableArea(SizeF pageSize, out bool foundPaperMatch)
		{
			// This turns screen pixels into hundredths of an inch, the unit PaperSize uses, and
			// serves as the cache key. At 96 dpi, 816 x 1056 px becomes 850 x 1100.
			SizeF papersHe = DrawingUtil.ZoomSize(pageSize, (100.0f / DpiX), (100.0f / DpiY));
			if (_printableAreas.Contains(papersHe)) // if key present on hashtable
			{
				foundPaperMatch = true;
				return (RectangleF)_printableAreas[papersHe]; // then retrieve the associated valume.
			}
			// Passing false means that with Restricted access no PrinterSettings is created here,
			// so no printer is queried.
			if (_getPrinterSettings(false) != null && _printerSettings.IsValid)
			{
				foreach (PaperSize ps in _printerSettings.PaperSizes)
				{
					SizeF papersHeEx = new SizeF(ps.Width, ps.Height);
					if (Utils.SamePaperSizes(papersHe, papersHeEx))
					{
						// The default page settings are borrowed to read the printable area for
						// this paper size, then restored. Without the restore, a size lookup would
						// change the printer's default paper.
						PaperSize savePs = _printerSettings.DefaultPageSettings.PaperSize;
						_printerSettings.DefaultPageSettings.PaperSize = ps;
						// PrintableArea is in hundredths of an inch. Scaling by Dpi/100 gives
						// screen pixels, so 850 becomes 816 at 96 dpi. The cache holds pixel
						// rectangles.
						RectangleF pa = DrawingUtil.ZoomRect(_printerSettings.DefaultPageSettings.PrintableArea, DpiX / 100.0, DpiY / 100.0);
						_printerSettings.DefaultPageSettings.PaperSize = savePs;
						_printableAreas[papersHe] = pa;
						foundPaperMatch = true;
						return pa;
					}
				}
			}

			// A size with no printer match is not cached, so later calls ask the printer again.
			// The whole page then counts as printable.
			foundPaperMatch = false;
			return new RectangleF(PointF.Empty, pageSize);
		}

		private PrinterSettings _getPrinterSettings(bool force)
		{
			if (_printerSettings == null)
			{
				// Settings are created lazily. Default always creates them, Restricted only when
				// forced, and other values leave null, which callers must handle.
				switch (PrinterAccess)
				{
					case PrinterAccessEnum.Default:
						_setPrinterSettings(new PrinterSettings());
						break;
					case PrinterAccessEnum.Restricted:
						if (force)
							_setPrinterSettings(new PrinterSettings());
						break;
				}
			}

			return _printerSettings;
		}

		private void _setPrinterSettings(PrinterSettings value)
		{
			using (new LayoutSection(this, HistorySavedActionsEnum.PrinterSettings))
			{
				_printerSettings = value;

				if ((_printerSettings != null) && _printerSettings.IsValid)
				{
					float xPixelConversion = DpiX / 100.0f;
					float yPixelConversion = DpiY / 100.0f;
					// Bounds is in hundredths of an inch. At 96 dpi, 850 x 1100 gives 816 x 1056
					// px.
					_printerPageSize = new SizeF(_printerSettings.DefaultPageSettings.Bounds.Width * xPixelConversion, _printerSettings.DefaultPageSettings.Bounds.Height * yPixelConversion);
					_printableArea = DrawingUtil.ZoomRect(_printerSettings.DefaultPageSettings.PrintableArea, xPixelConversion, yPixelConversion);

					// In landscape the printable area is rotated by the printer's landscape angle,
					// with the rotated size as reference. That size is only a local;
					// _printerPageSize keeps the Bounds size.
					if (_printerSettings.DefaultPageSettings.Landscape)
					{
						SizeF printerPageSize = DrawingUtil.RotateSize(_printerPageSize);
						PrintingUtil.RotatePaper(PrintingUtil.PaperRotationAngle(_printerSettings.LandscapeAngle), ref printerPageSize, ref _printableArea);
					}
				}
				else
				{
					// With no valid printer, the default page settings are used and the whole page
					// is printable.
					C1PageSettings pageSettings = C1PageSettings.CreateDefaultPageSettings();
					_printerPageSize = new SizeF((float)pageSettings.Width.ConvertUnit(UnitTypeEnum.Pixel, DpiX), (float)pageSettings.Height.ConvertUnit(UnitTypeEnum.Pixel, DpiY));
					_printableArea = new RectangleF(PointF.Empty, _printerPageSize);
				}
			}
		}

		PrintDocument _makePageSettingsPrintDocument(PrinterSettings printerSettings)
		{
			PrintDocument printDocument = new PrintDocument();

			// The device names and devmode are copied first, so the new document targets the same
			// printer and driver state before the page settings below overwrite parts of it.
			printDocument.PrinterSettings.SetHdevnames(printerSettings.GetHdevnames());
			printDocument.PrinterSettings.SetHdevmode(printerSettings.GetHdevmode());

			// make PageSettings for printing
			PageSettings ps = PageSettings;
			// Specify if the page is printed in color or grayscale
			printDocument.DefaultPageSettings.Color = ps.Color;
			// Specify the print orientation
			printDocument.DefaultPageSettings.Landscape = ps.Landscape;

			// Specify the size of the left margin in hundredths of an inch.
			printDocument.DefaultPageSettings.Margins.Left = ps.Margins.Left;
			// Specify the size of the right margin in hundredths of an inch.
			printDocument.DefaultPageSettings.Margins.Right = ps.Margins.Right;
			// Specify the size of the top margin in hundredths of an inch.
			printDocument.DefaultPageSettings.Margins.Top = ps.Margins.Top;
			// Specify the size of the bottom margin in hundredths of an inch.
			printDocument.DefaultPageSettings.Margins.Bottom = ps.Margins.Bottom;

			PaperSource paperSource = null;
			// Custom sources are matched by RawKind, since Kind alone cannot tell them apart.
			// Standard sources are matched by Kind.
			if (ps.PaperSource.Kind == PaperSourceKind.Custom)
			{
				// search exact paper source
				foreach (PaperSource aPaperSource in printDocument.PrinterSettings.PaperSources)
				{
					if (aPaperSource.Kind == PaperSourceKind.Custom && aPaperSource.RawKind == ps.PaperSource.RawKind)
					{
						paperSource = aPaperSource;
						break;
					}
				}
			}
			else
			{
				// search paper source by kind
				foreach (PaperSource aPaperSource in printDocument.PrinterSettings.PaperSources)
				{
					if (aPaperSource.Kind == ps.PaperSource.Kind)
					{
						paperSource = aPaperSource;
						break;
					}
				}
			}
			// If the printer lists no matching source, a new one carries the requested name and
			// RawKind.
			if (paperSource == null)
			{
				// create new custom paper source
				paperSource = new PaperSource();
				paperSource.SourceName = ps.PaperSource.SourceName;
				paperSource.RawKind = ps.PaperSource.RawKind;
			}
			// Specify the paper source
			printDocument.DefaultPageSettings.PaperSource = paperSource;
			// A custom resolution is rebuilt from X and Y. Otherwise the first printer resolution
			// of the same kind is used, and if none matches the printer default stays.
			if (ps.PrinterResolution != null && ps.PrinterResolution.Kind == PrinterResolutionKind.Custom)
			{
				// create new custom printer resolution 
				PrinterResolution printerResolution = new PrinterResolution();
				printerResolution.Kind = ps.PrinterResolution.Kind;
				printerResolution.X = ps.PrinterResolution.X;
				printerResolution.Y = ps.PrinterResolution.Y;
				// Specify the printer resolution for the page.
				printDocument.DefaultPageSettings.PrinterResolution = printerResolution;
			}
			else
			{
				// search printer resolution by kind
				foreach (PrinterResolution printerResolution in printDocument.PrinterSettings.PrinterResolutions)
				{
					if (printerResolution.Kind == ps.PrinterResolution.Kind)
					{
						// Specify the printer resolution for the page.
						printDocument.DefaultPageSettings.PrinterResolution = printerResolution;
						break;
					}
				}
			}

			// Custom paper sizes are never applied here. A standard size is set only when the
			// printer lists that kind and the default differs from it.
			if (ps.PaperSize.Kind != PaperKind.Custom)
			{
				foreach (PaperSize paperSize in printDocument.PrinterSettings.PaperSizes)
				{
					if (paperSize.Kind == ps.PaperSize.Kind && printDocument.DefaultPageSettings.PaperSize.Kind != ps.PaperSize.Kind)
					{
						// Specify the size of the paper to print
						printDocument.DefaultPageSettings.PaperSize = ps.PaperSize;
						break;
					}
				}
			}
			return printDocument;
		}

		void _refreshPens()
		{
			if (_previewOutlinePen == null)
				_previewOutlinePen = new Pen(Color.Black, 1);
			_previewOutlinePen.ResetTransform();
			// Scaling by 1/ZoomFactor keeps the stroke width constant as the zoom changes. At
			// ZoomFactor 2 the scale is 0.5.
			_previewOutlinePen.ScaleTransform((float)(1 / ZoomFactor), (float)(1 / ZoomFactor));

			if (_previewShadowPen == null)
				_previewShadowPen = new Pen(Color.Black, 3);
			_previewShadowPen.ResetTransform();
			_previewShadowPen.ScaleTransform((float)(1 / ZoomFactor), (float)(1 / ZoomFactor));

			if (_pageOutlinePen == null)
				_pageOutlinePen = new Pen(Color.Violet, 1);
			_pageOutlinePen.ResetTransform();
			_pageOutlinePen.ScaleTransform((float)(1 / ZoomFactor), (float)(1 / ZoomFactor));
			// The dash lengths shrink with the zoom in the same way.
			_pageOutlinePen.DashPattern = new float[] { (float)(8 / ZoomFactor), (float)(5 / ZoomFactor) };
		}

		void _paintPageFrame(Graphics g, RectangleF r)
		{
			if (!CompatibilityOptions.LegacyPageBorder)
			{
				//draw shadows / borders

				float offset = (float)(def_maxZoomFactor / ZoomFactor);
				using (GraphicsPath gpath = new GraphicsPath())
				{
					// This traces a rounded rectangle grown by offset on every side, with corner
					// arcs of radius offset.
					gpath.AddLine(new PointF(r.Left, r.Top - offset), new PointF(r.Right, r.Top - offset));
					gpath.AddArc(new RectangleF(r.Right - offset, r.Top - offset, offset * 2, offset * 2), 270, 90);
					gpath.AddLine(new PointF(r.Right + offset, r.Top), new PointF(r.Right + offset, r.Bottom));
					gpath.AddArc(new RectangleF(r.Right - offset, r.Bottom - offset, offset * 2, offset * 2), 0, 90);
					gpath.AddLine(new PointF(r.Right, r.Bottom + offset), new PointF(r.Left, r.Bottom + offset));
					gpath.AddArc(new RectangleF(r.Left - offset, r.Bottom - offset, offset * 2, offset * 2), 90, 90);
					gpath.AddLine(new PointF(r.Left - offset, r.Bottom), new PointF(r.Left - offset, r.Top));
					gpath.AddArc(new RectangleF(r.Left - offset, r.Top - offset, offset * 2, offset * 2), 180, 90);
					gpath.CloseFigure();

					using (PathGradientBrush pgb = new PathGradientBrush(gpath))
					{
						// The gradient center sits at 60% across and 80% down, so the shadow is
						// darkest toward the lower right.
						pgb.CenterPoint = new PointF(r.Left + r.Width * 0.6f, r.Top + r.Height * 0.8f);
						pgb.CenterColor = Color.Black;
						pgb.SurroundColors = new Color[] { Color.Transparent };
						// The focus is capped at 1, the largest value a blend focus allows. At
						// ZoomFactor 0.05, 0.09/0.05 = 1.8 becomes 1.
						pgb.SetBlendTriangularShape((float)Math.Min(0.09 / ZoomFactor, 1.0), 1);

						//cut inner shadows
						gpath.AddRectangle(r);
						g.FillPath(pgb, gpath);
					}

					using (Pen p = new Pen(Color.Black, (float)(1 / ZoomFactor)))
					{
						// Rounding snaps the border to whole units, so it can sit up to half a
						// unit off r.
						g.DrawRectangle(p, Rectangle.Round(r));
					}
				}
			}
			else
			{
				g.DrawRectangle(_previewOutlinePen, Rectangle.Round(r));
				PointF[] pts = new PointF[3];
				// The legacy shadow is an L along the right and bottom edges, shifted by
				// 1/ZoomFactor.
				float shadowOffset = (float)(1.0 / ZoomFactor);
				pts[0] = new PointF(r.Right + shadowOffset, r.Top + shadowOffset);
				pts[1] = new PointF(pts[0].X, r.Bottom + shadowOffset);
				pts[2] = new PointF(r.X + shadowOffset, pts[1].Y);
				g.DrawLines(_previewShadowPen, pts);
			}
		}

		void _invertRect(Graphics g, Rectangle r)
		{
			// Graphics.Clip returns a copy, which is disposed in finally.
			Region clip = g.Clip;
			IntPtr hrgn = IntPtr.Zero;
			// The region handle is taken before GetHdc, because the Graphics cannot be used while
			// its HDC is held. The GDI+ clip is not applied to the raw HDC, so it is selected by
			// hand.
			if (!clip.IsEmpty(g))
				hrgn = clip.GetHrgn(g);
			IntPtr hdc = g.GetHdc();
			if (hrgn != IntPtr.Zero)
				Win32.SelectClipRgn(hdc, hrgn);
			try
			{
				Win32.RECT rect = new Win32.RECT();
				rect.CopyFrom(r);
				// Inversion undoes itself, so inverting the same rectangle twice restores the
				// pixels.
				Win32.InvertRect(hdc, ref rect);
			}
			finally
			{
				g.ReleaseHdc(hdc);
				// The caller owns the handle returned by GetHrgn and must delete it after the HDC
				// is released.
				if (hrgn != IntPtr.Zero)
					Win32.DeleteObject(hrgn);
				clip.Dispose();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnDocumentAction(ActionHandlerBase actionHandler, ref bool handled)
		{
			if (_documentAction != null)
			{
				DocumentActionEventArgs e = new DocumentActionEventArgs(actionHandler);
				
				_documentAction(this, e);

				// Handled is changed only when a handler is attached.
				handled = e.Handled;
			}
		}

		private event PropertyChangedEventHandler _propertyChanged;
		private event LongOperationEventHandler _longOperation;
		private event ErrorEventHandler _error;
		private event Design.DesignEventHandler _designEvent;
		private event PreviewPrintEventHandler _previewPrintEvent;
		private event UserActionEventHandler _userActionEvent;
		private event AdjustPrintPageEventHandler _adjustPrintPage;
		private event PrintQueryPageSettingsEventHandler _queryPageSettings;

		/// <summary>
		/// Occurs when a print settings query is issued from within the <see cref="FenleVelPane"/>.
		/// </summary>
		[C1Description("FenleVelPane.QueryPageSettings", "Fired from within the QueryPageSettings event handler of the C1PrintManager used to change page settings.")]
		[C1Category("Preview")]
		public event PrintQueryPageSettingsEventHandler QueryPageSettings
		{
			add { _queryPageSettings += value; }
			remove { _queryPageSettings -= value; }
		}
		/// <summary>
		/// Occurs when the C1PrintDocument's PrintPage method is called when printing
		/// </summary>
		[C1Description("FenleVelPane.AdjustPrintPage", "Fired from within the PrintPage event handler of the C1PrintManager used to print the document.")]
		[C1Category("Preview")]
		public event AdjustPrintPageEventHandler AdjustPrintPage
		{
			add { _adjustPrintPage += value; }
			remove { _adjustPrintPage -= value; }
		}

		/// <summary>
		/// Occurs immediately after the user clicks a button.
		/// </summary>
		[C1Description("FenleVelPane.UserAction", "Occurs whenever the user clicks one of the predefined preview toolbar buttons such as print or file open.")]
		[C1Category("Preview")]
		public event UserActionEventHandler UserAction
		{
			add { _userActionEvent += value; }
			remove { _userActionEvent -= value; }
		}
		internal void OnUserAction(UserActionEventArgs e)
		{
			if (_userActionEvent != null)
				_userActionEvent(this, e);
		}

		/// <summary>
		/// Occurs immediately before a print dialog is shown by the preview pane in response to user action.
		/// </summary>
		[C1Description("FenleVelPane.PreviewPrint", "Occurs immediately before a print dialog is shown by the preview in response to user action.")]
		[C1Category("Preview")]
		public event PreviewPrintEventHandler PreviewPrint
		{
			add { _previewPrintEvent += value; }
			remove { _previewPrintEvent -= value; }
		}
		protected virtual void OnPreviewPrint(PreviewPrintEventArgs e)
		{
			if (_previewPrintEvent != null)
				_previewPrintEvent(this, e);
		}

		/// <summary>
		/// Occurs when a property that is not inherited from the base class has changed.
		/// </summary>
		[C1Description("FenleVelPane.PropertyChanged", "Occurs when a property of the preview pane that is not inherited from the base class changes.")]
		[C1Category("PropertyChanged")]
		public event PropertyChangedEventHandler PropertyChanged
		{
			add { _propertyChanged += value; }
			remove { _propertyChanged -= value; }
		}
		/// <summary>
		/// Occurs periodically when a long operation is in progress.
		/// </summary>
		[C1Description("FenleVelPane.LongOperation", "Occurs periodically when a long operation is in progress.")]
		[C1Category("Preview")]
		public event LongOperationEventHandler LongOperation
		{
			add { _longOperation += value; }
			remove { _longOperation -= value; }
		}

		/// <summary>
		/// Occurs when an external exception is thrown (e.g. while printing).
		/// </summary>
		[C1Description("FenleVelPane.Error", "Occurs when an external exception is thrown (e.g. while printing).")]
		[C1Category("Preview")]
		public event ErrorEventHandler Error
		{
			add { _error += value; }
			remove { _error -= value; }
		}
		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		internal event Design.DesignEventHandler DesignEvent
		{
			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate()]
			add { _designEvent += value; }
			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate()]
			remove { _designEvent -= value; }
		}

		/// <summary>
		/// Occurs when some property in the preview pane has been changed.
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			// No notifications are raised once the control is disposed.
			if (!IsDisposed && (_propertyChanged != null))
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Occurs when a long operation event has occurred.
		/// </summary>
		protected virtual void OnLongOperation(LongOperationEventArgs e)
		{
			if (!IsDisposed && (_longOperation != null))
				_longOperation(this, e);
		}
		private void _longOperationHandler(object sender, LongOperationEventArgs e)
		{
			OnLongOperation(e);
		}

		/// <summary>
		/// With no Error subscriber the exception is rethrown, whereas HandleException shows a
		/// message box.
		/// </summary>
		private void _errorHandler(object sender, ErrorEventArgs e)
		{
			if (_error != null)
				_error(this, e);
			else
				throw e.GetException();
		}
		private void _queryPageSettingsHandler(object sender, QueryPageSettingsEventArgs e)
		{
			// The original sender is passed on, not this pane.
			if (_queryPageSettings != null)
				_queryPageSettings(sender, e);
		}
		private void _adjustPrintPageHandler(object sender, AdjustPrintPageEventArgs e)
		{
			if (_adjustPrintPage != null)
				_adjustPrintPage(sender, e);
		}

		/// <summary>
		/// Allows to fire the long operation event from the descendant classes.
		/// </summary>
		/// <param name="complete">The percentage of the long operation completed.</param>
		/// <param name="canCancel">Set to false to display the cancel button.</param>
		/// <returns>True if cancel was requested, false if not.</returns>
		public bool OnLongOperation(double complete, bool canCancel)
		{
			LongOperationEventArgs e = new LongOperationEventArgs(complete, canCancel);
			OnLongOperation(e);
			return e.Cancel;
		}

		internal void OnDesignEvent(Design.DesignEventIdEnum designEventId)
		{
			if (_designEvent != null)
				_designEvent(this, new Design.DesignEventArgs(designEventId));
		}

		internal void HandleException(Exception ex)
		{
			if (_error != null)
				_error(this, new ErrorEventArgs(ex));
			else
				ShowMessage.Show(ex);
		}

		/// <summary>
		/// Displays a message box showing the error message. The message may or may not contain additional information from internal exceptions, depending on the compatibility mode.
		/// </summary>
		/// <param name="ex">The exception instance that caused the error message.</param>
		public void ShowErrorMessage(Exception ex)
		{
			ShowMessage.Show(ex);
		}

		// Convert client (screen) coords to page, page index
		public bool ClientToDocument(Point pt, out int pageIdx, out PointF ptPage)
		{
			// single row or page layout?
			if ((_inPageLayout == 0) && _pageDescByClientCoords(pt, out int i, out int j)) // single row?
			{
				ptPage = _clientToPageView(new PointF(pt.X, pt.Y));
				PageDesc pageDesc = _pageDescs[i, j];
				pageIdx = pageDesc.PageIdx;
				// The preview rectangle origin and the page offset inside it are removed, and the
				// division by the page zoom gives page units. With PreviewRect.X 100,
				// LocInPreview.X 10, zoom 0.5 and view X 160, the page X is 100.
				ptPage.X -= pageDesc.PreviewRect.X;
				ptPage.Y -= pageDesc.PreviewRect.Y;
				ptPage.X -= pageDesc.LocInPreview.X;
				ptPage.Y -= pageDesc.LocInPreview.Y;
				ptPage.X = (float)(ptPage.X / pageDesc.PageZoom);
				ptPage.Y = (float)(ptPage.Y / pageDesc.PageZoom);
				return true;
			}
			else
			{
				pageIdx = -1;
				ptPage = PointF.Empty;
				return false;
			}
		}

		// Convert page coords to client (screen) coords
		public bool DocumentToClient(int pageIdx, PointF ptPage, out Point pt)
		{
			// single row
			if (_pageDescByPageIdx(pageIdx, out int i, out int j)) // single row?
			{
				PageDesc pageDesc = _pageDescs[i, j];
				pt = Point.Round(_documentToClient(pageDesc, ptPage));
				return true;
			}
			else
			{
				pt = Point.Empty;
				return false;
			}
		}

		// Convert page coords to client (screen) coords
		public bool DocumentToClient(int pageIdx, RectangleF rPage, out Rectangle r)
		{
			// single row
			if (_pageDescByPageIdx(pageIdx, out int i, out int j)) // single row?
			{
				PageDesc pageDesc = _pageDescs[i, j];
				PointF a = _documentToClient(pageDesc, rPage.Location);
				PointF b = _documentToClient(pageDesc, new PointF(rPage.Right, rPage.Bottom));
				// The result comes from the two rounded corners.
				r = DrawingUtil.RectFromCorners(Point.Round(a), Point.Round(b));
				return true;
			}
			else
			{
				r = Rectangle.Empty;
				return false;
			}
		}

		// Convert page coords to client (screen) coords
		public Rectangle DocumentToClient(int pageIdx, RectangleF rPage)
		{
			if (DocumentToClient(pageIdx, rPage, out Rectangle r))
				return r;
			else
				return Rectangle.Empty;
		}

		// Convert page coords to client (screen) coords
		public Point DocumentToClient(int pageIdx, PointF pPage)
		{
			if (DocumentToClient(pageIdx, pPage, out Point p))
				return p;
			else
				return Point.Empty;
		}

		public RectangleF GetPageVisibleArea(int pageIdx)
		{
			PageDesc pageDesc = _pageDescByPageIdx(pageIdx);
			if ((pageDesc == null) || !_isPageShowable(pageDesc.PageIdx))
				return RectangleF.Empty;

			// The client size is turned into preview units and shifted by the scroll. It is then
			// cut to this page, made page-relative and clipped to the zoomed page. The final
			// division gives page units. An unknown or unshowable page gives RectangleF.Empty.
			RectangleF clientRect = new RectangleF(PointF.Empty, PreviewRectangle.Size);
			clientRect = DrawingUtil.ZoomRect(clientRect, 1 / ZoomFactor);
			clientRect.Offset(-PreviewScrollPosition.X, -PreviewScrollPosition.Y);
			clientRect.Intersect(pageDesc.PreviewRect);
			clientRect.Offset(-pageDesc.PreviewRect.X, -pageDesc.PreviewRect.Y);
			clientRect.Offset(-pageDesc.LocInPreview.X, -pageDesc.LocInPreview.Y);
			RectangleF pageRect = new RectangleF(PointF.Empty, pageDesc.PageSize);
			clientRect.Intersect(DrawingUtil.ZoomRect(pageRect, pageDesc.PageZoom));
			return DrawingUtil.ZoomRect(clientRect, 1 / pageDesc.PageZoom);
		}

		// Get page rectangle on preview in client (screen) coords
		public RectangleF GetPagePreviewRect(int pageIdx)
		{
			PageDesc pageDesc = _pageDescByPageIdx(pageIdx);
			if ((pageDesc == null) || !_isPageShowable(pageDesc.PageIdx))
				return RectangleF.Empty;

			return pageDesc.PreviewRect;
		}

		// Page size in document units (100ths of inch)
		public SizeF GetPageSize(int pageIdx)
		{
			PageDesc pageDesc = _pageDescByPageIdx(pageIdx);
			// A page with no layout descriptor gets its size from the document handler.
			if (pageDesc != null)
				return pageDesc.PageSize;
			else
				return _docHandler.GetPageBounds(pageIdx, false, false).Size;
		}

		public double GetPageVisibility(int pageIdx)
		{
			return _getPageVisibility(_pageDescByPageIdx(pageIdx));
		}

		public bool IsPageVisible(int pageIdx)
		{
			// Any visible fraction counts, however small.
			return (GetPageVisibility(pageIdx) > 0);
		}

		public void ScrollClient(int dx, int dy, bool allowRowChange)
		{
			// Client deltas are divided by ZoomFactor, while ScrollPreview passes its values
			// unchanged.
			_scroll(dx / ZoomFactor, dy / ZoomFactor, allowRowChange);
		}

		public void ScrollClient(int dx, int dy)
		{
			ScrollClient(dx, dy, true);
		}

		public void ScrollPreview(float dx, float dy, bool allowRowChange)
		{
			_scroll(dx, dy, allowRowChange);
		}

		public void ScrollPreview(float dx, float dy)
		{
			ScrollPreview(dx, dy, true);
		}

		// Scroll only if client area is not visible
		public void MakeClientVisible(Rectangle rClient)
		{
			if (!PreviewRectangle.Contains(rClient))
			{
				Point p = _clientToPageView(rClient.Location);
				// The scroll position is the negated view point, plus a 4-unit margin so the
				// target is not flush with the edge.
				PreviewScrollPosition = new PointF(-p.X + 4, -p.Y + 4);
			}
		}

		// Scoll only if client point is not visible
		public void MakeClientVisible(Point clientPt)
		{
			if (!PreviewRectangle.Contains(clientPt))
			{
				Point p = _clientToPageView(clientPt);
				PreviewScrollPosition = new PointF(-p.X + 4, -p.Y + 4);
			}
		}

		public bool TextSearch(C1TextSearchArgs tsa)
		{
			using (Region selectedVisibleRegion = _selectedVisibleRegion())
			{

				bool found = _selection.FindText(tsa.Text, !tsa.FromTop, tsa.Forward,
					!tsa.IgnoreCase, tsa.WholeWord);
				if (found)
					GoToSelection();

				// XOR of the regions before and after leaves only the area whose highlight
				// changed, so only that area is repainted.
				selectedVisibleRegion.Xor(_selectedVisibleRegion());
				Invalidate(selectedVisibleRegion, false);

				return found;
			}
		}

		public C1TextFragment[] TextSearchAll(C1TextSearchArgs tsa)
		{
			return _selection.FindAll(tsa.Text, !tsa.IgnoreCase, tsa.WholeWord,
				!tsa.Forward);
		}

		public void SelectTextFragment(C1TextFragment frag)
		{
			using (Region selectedVisibleRegion = _selectedVisibleRegion())
			{
				_selection.SelectFragment(frag);
				selectedVisibleRegion.Xor(_selectedVisibleRegion());
				Invalidate(selectedVisibleRegion, false);
			}
		}

		public void GoToSelection()
		{
			if (_selection.IsEmpty)
				return;

			int pageIdx = _selection.FirstPageIdx;
			Rectangle[] selRects = _selection.SelectedRects(pageIdx);
			// Only the first rectangle on the first selected page is brought into view.
			if (selRects.Length > 0 && DocumentToClient(pageIdx, selRects[0], out Rectangle r))
				MakeClientVisible(r);
		}

		public bool FileOpen()
		{
			return FileOpen(String.Empty);
		}

		public bool FileOpen(string fileName)
		{
			using (new BusySection(this))
			{
				try
				{
					// A null result returns false without raising an error.
					object doc = _previewFileActions.FileOpen(fileName, false);
					if (doc != null)
					{
						Document = doc;
						this.Focus();
						return true;
					}
				}
				catch (Exception ex)
				{
					// The original exception stays as the inner exception under the localized
					// message.
					ex = new Exception(Strings.ShowMessage.CannotOpenFile, ex);
					HandleException(ex);
				}
			}
			return false;
		}

		public bool FileSave()
		{
			return FileSave((string)null, (C1.FenleVel.Export.ExportProvider)null);
		}

		internal FenleVelTextSearchPanel TextSearchPanel
		{
			set { _textSearchPanel = value; }
			get { return _textSearchPanel; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (_docHandler != null)
			{
				// Tab, Shift+Tab and Enter go to the document handler first. Keys it does not
				// consume fall through to the base class.
				switch (keyData)
				{
					case Keys.Tab:
						if (_docHandler.ProcessTab(true))
							return true;
						break;
					case Keys.Tab | Keys.Shift:
						if (_docHandler.ProcessTab(false))
							return true;
						break;
					case Keys.Enter:
						if (_docHandler.ProcessEnter(ref keyData))
							return true;
						break;
				}
			}
			return base.ProcessDialogKey(keyData);
		}

		internal Rectangle PreviewFormsClientRectangle
		{
			get { return this.ClientRectangle; }
		}

		/// <summary>
		/// Moves the input focus to the specified input fragment of the document.
		/// </summary>
		/// <param name="inputFragment">The input fragment to receive the focus.</param>
		public void SetFocus(RenderInputFragment inputFragment)
		{
			// Only a DocumentHandlerC1Doc takes focus requests; for other handlers the call does
			// nothing.
			DocumentHandlerC1Doc docHandler = _docHandler as DocumentHandlerC1Doc;
			if (docHandler != null)
				docHandler.SetFocus(inputFragment);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal virtual void OnFormsUserAction(RenderInputBase ro, UserActionEnum userAction, InputAction inputAction, out bool handled)
		{
			handled = false;
			if (_formsUserAction != null)
			{
				FormsUserActionEventArgs e = new FormsUserActionEventArgs(ro, userAction, inputAction);
				_formsUserAction(this, e);
				handled = e.Handled;
			}
		}

		/// <summary>
		/// Occurs immediately after an interactive report fragment was clicked.
		/// </summary>
		public event FormsUserActionEventHandler FormsUserAction
		{
			add { _formsUserAction += value; }
			remove { _formsUserAction -= value; }
		}

		public event DocumentActionEventHandler PreviewAction
		{
			add { _documentAction += value; }
			remove { _documentAction -= value; }
		}
	}
}
