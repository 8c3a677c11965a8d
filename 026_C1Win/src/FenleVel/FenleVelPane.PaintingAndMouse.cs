using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
#if INLINEPREVIEW
using Cse = C1.FenleVel.Internal.C1Document;
#else
using Cse = C1.FenleVel.C1PrintDocument; // this edition's document (C1.C1PrintDocument is the older name)
#endif
using itf = C1.Win.FenleVel.Design.IC1WmComponentChanged;
using Design = C1.Win.FenleVel.Design;
using Drawing2D = System.Drawing.Drawing2D;
using System.Reflection.Emit;
using C1.Win.FenleVel.Export;
using C1.FenleVel;
using C1.Win.C1Themes.Shared;

namespace C1.Win.FenleVel
{
	/// <summary>
	/// Represents the barebones control showing the preview of the
	/// associated document. To add functionality, other <see cref="FenleVel"/>
	/// components can be connected to this control.
	/// </summary>
	public partial class FenleVelPane : Panel, INotifyPropertyChanged, System.ComponentModel.ISupportInitialize, ICollectionOwner, itf, IC1ThemeControl
	{
		#region Painting

		PageDesc _makePageDesc(int pageIdx)
		{
			PageDesc pd = new PageDesc();
			pd.PageIdx = pageIdx;

			SizeF ps;
			RectangleF rp;
			float die, caption;
			_docHandler.GetPageLayout(pd.PageIdx, out ps, out rp, out die, out caption);

			pd.PageSize = ps;
			if (PrintingLayout && !PrintOptions.AutoPaperSource)
			{
				// in real paper (not zoomed!)
				// Always exactly as on the paper
				PointF locInPaper;
				double zoom;
				bool rotate;
				_layoutPrintPage(pd.PageSize, rp, out locInPaper, out zoom, out rotate);
				pd.LocInPreview = pd.LocInPaper = locInPaper;
				if (_hidingHorzMargins)
				{ // handle VERTICAL gluing
					pd.LocInPreview.Y = (float)((-rp.Y - die) * zoom);
				}
				if (_hidingVertMargins)
				{ // handle HORIZONTAL gluing
					pd.LocInPreview.X = (float)((-rp.X) * zoom);
				}
				pd.PageZoom = zoom;
			}
			else
			{
				pd.LocInPreview = new PointF(_hidingVertMargins ? -rp.X : 0, _hidingHorzMargins ? -rp.Y - die : 0);
			}
			pd.Margins.Top = rp.Y;
			pd.Margins.Bottom = ps.Height - rp.Bottom;
			pd.Margins.Left = rp.X;
			pd.Margins.Right = ps.Width - rp.Right;
			return pd;
		}

		void _layoutPrintPage(SizeF pageSize, RectangleF pageContent, out PointF pageLocation, out double pageZoom, out bool rotate)
		{
			if (PrintOptions.AutoRotate && PrintingUtil.ShouldRotate(_printerPageSize, pageSize) ||
				PrintOptions.PageScaling != PageScalingEnum.None)
			{
				// make sure we're not moving around with paper size as we scroll document
				_getPrinterSettings(false);
			}
			PrintingUtil.LayoutPrintPage(_printerPageSize, _printableArea, PrintingUtil.LandscapeAngle(_printerSettings), pageSize, pageContent, PrintOptions,
				out pageLocation, out pageZoom, out rotate);
		}

		#endregion
		#region Property handling


		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override Size DefaultSize
		{
			get { return new Size(200, 260); }
		}

		protected override bool ScaleChildren
		{
			get
			{
				return false; // no local scaling here
			}
		}

		#endregion
		#region Cursor handling

		/// <summary>
		/// Gets or sets the cursor that is displayed when the mouse pointer is over the 
		/// <see cref="FenleVelPane"/>.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Cursor Cursor
		{
			get
			{
				if (_inCursorGet)
				{
					return _lastCursor;
				}
				_inCursorGet = true;
				try
				{
					Cursor cursor;
					if (BusyInternal)
					{
						cursor = Cursors.WaitCursor;
					}
					else
					{
						cursor = _testCursor();
						_toolTip.Update(_possibleCursorOp);
					}
					if (cursor != _lastCursor)
					{
						base.OnCursorChanged(EventArgs.Empty);
					}
					_lastCursor = cursor;
					return cursor;
				}
				finally
				{
					_inCursorGet = false;
				}
			}
		}

		Cursor _testCursor()
		{
			_ctxtMenuContext = CtxtMenuContext.Default;
			if (this.Parent == null)
				return base.Cursor;
			if (_mouseOpInProgress == MouseOpEnum.MarginResize)
			{
				return ((_possibleCursorOp & CursorOpEnum.ResizeMarginVert) != 0)
					? Cursors.SizeWE : Cursors.SizeNS;
			}
			if (_mouseOpInProgress != MouseOpEnum.None)
				return base.Cursor;
			_possibleCursorOp = CursorOpEnum.None;
			Point ptPreview = PointToClient(MousePosition);
			if (PreviewRectangle.Contains(ptPreview))
			{
				if (_hyperlinkInfoUnderMouse != null)
				{
					return Cursors.Hand;
				}
				else
				{
					HideMarginsFlags op = _hideMargins & HideMarginsAvail;
					if (op != HideMarginsFlags.None)
					{
						op = _testClientPointInGap(ptPreview, op);
						if (op == HideMarginsFlags.Horizontal)
						{
							_ctxtMenuContext = CtxtMenuContext.MarginHorz;
							if (_hidingHorzMargins)
							{
								_possibleCursorOp = CursorOpEnum.ShowMarginsHorz;
								return _cursors.MarginsShowH;
							}
							else
							{
								_possibleCursorOp = CursorOpEnum.HideMarginsHorz;
								return _cursors.MarginsHideH;
							}
						}
						if (op == HideMarginsFlags.Vertical)
						{
							_ctxtMenuContext = CtxtMenuContext.MarginVert;
							if (_hidingVertMargins)
							{
								_possibleCursorOp = CursorOpEnum.ShowMarginsVert;
								return _cursors.MarginsShowV;
							}
							else
							{
								_possibleCursorOp = CursorOpEnum.HideMarginsVert;
								return _cursors.MarginsHideV;
							}
						}
						if (op == HideMarginsFlags.All)
						{
							if (_hidingHorzMargins == _hidingVertMargins)
							{
								_ctxtMenuContext = CtxtMenuContext.MarginAll;
								if (_hidingVertMargins)
								{
									_possibleCursorOp = CursorOpEnum.ShowMarginsAll;
									return _cursors.MarginsShow;
								}
								else
								{
									_possibleCursorOp = CursorOpEnum.HideMarginsAll;
									return _cursors.MarginsHide;
								}
							}
						}
					}
				}
				return base.Cursor;
			}
			else if (VertPageRulerRectangle.Contains(ptPreview))
			{
				_ctxtMenuContext = CtxtMenuContext.RulerVert;
				_marginResizer = _makeVertMarginResizer(ptPreview.Y);
				if (_marginResizer != null)
				{
					_possibleCursorOp = _marginResizer.CursorOp;
					return _marginResizer.Cursor;
				}
			}
			else if (HorzPageRulerRectangle.Contains(ptPreview))
			{
				_ctxtMenuContext = CtxtMenuContext.RulerHorz;
				_marginResizer = _makeHorzMarginResizer(ptPreview.X);
				if (_marginResizer != null)
				{
					_possibleCursorOp = _marginResizer.CursorOp;
					return _marginResizer.Cursor;
				}
			}
			return Cursors.Default;
		}

		#endregion
		#region Background color

		/// <summary>
		/// Gets or sets the background color for the control.
		/// </summary>
		[C1Description("FenleVelPane.BackColor")]
		[C1Category("Appearance")]
		public override Color BackColor
		{
			get
			{
				return _backColor;
			}
			set
			{
				_backColor = value;
				OnBackColorChanged(EventArgs.Empty);
			}
		}
		///<exclude/>
		protected internal bool ShouldSerializeBackColor()
		{
			return BackColor != SystemColors.ControlDark;
		}
		///<exclude/>
		public override void ResetBackColor()
		{
			_backColor = SystemColors.ControlDark;
		}

		#endregion
		#region Other handlers
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			const int WM_USER = 0x400;
			const int WM_ACTIONS_READY = WM_USER + 100;
			if (m.Msg == WM_ACTIONS_READY)
			{
				DocumentHandlerC1Doc dhc1d = _docHandler as DocumentHandlerC1Doc;
				if (dhc1d != null)
				{
					dhc1d.ExecuteActions();
				}
			}
			else
			{
				base.WndProc(ref m);
			}
		}
		protected override void OnParentChanged(EventArgs e)
		{
			_finishMouseOp(true);
			base.OnParentChanged(e);
			if (this.Parent != null)
			{
				_inPageLayout++;
				try
				{
					_layoutScrollbars();
					if (_inPageLayout == 1)
					{
						_updatePreviewLayout();
					}
				}
				finally
				{
					_inPageLayout--;
				}
			}
		}
		protected override void OnSizeChanged(EventArgs e)
		{
			_finishMouseOp(true);
			_inOnSizeChanged = true;
			_inPageLayout++;
			try
			{
				if (this.Width > 0 && this.Height > 0)
				{
					_layoutScrollbars();
					if (_inPageLayout == 1)
					{
						_updatePreviewLayout(false, false);
					}
				}
			}
			finally
			{
				_inPageLayout--;
				_inOnSizeChanged = false;
			}
			base.OnSizeChanged(e);
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			_layoutScrollbars();
			base.OnLayout(levent);
		}
		#endregion
		#region state and expert interface
		///<summary>
		/// Updates pages layout when external changes were made.
		///</summary>
		public void UpdatePreview()
		{
			_finishMouseOp(true);
			_inPageLayout++;
			try
			{
				_layoutScrollbars();
				_updatePreviewLayout();
			}
			finally
			{
				_inPageLayout--;
			}
		}
		bool _updateHideMarginsState()
		{
			switch (_possibleCursorOp)
			{
				case CursorOpEnum.HideMarginsHorz:
					HideMarginsState |= HideMarginsFlags.Horizontal;
					break;
				case CursorOpEnum.HideMarginsVert:
					HideMarginsState |= HideMarginsFlags.Vertical;
					break;
				case CursorOpEnum.HideMarginsAll:
					HideMarginsState = HideMarginsFlags.All;
					break;
				case CursorOpEnum.ShowMarginsHorz:
					HideMarginsState &= ~HideMarginsFlags.Horizontal;
					break;
				case CursorOpEnum.ShowMarginsVert:
					HideMarginsState &= ~HideMarginsFlags.Vertical;
					break;
				case CursorOpEnum.ShowMarginsAll:
					HideMarginsState = HideMarginsFlags.None;
					break;
				default:
					return false;
			}
			return true;
		}
		bool _execCursorOp(Point pt)
		{
			HideMarginsFlags hm0 = HideMarginsState;
			bool marginsDeclined = false;
			if ((_possibleCursorOp & CursorOpEnum.HideShowMargins) != 0)
			{
				if (CompatibilityOptions.HideMarginsOnSingleClick)
				{
					_updateHideMarginsState();
				}
			}
			else if ((_possibleCursorOp & CursorOpEnum.ResizeMargins) != 0)
			{
				_mouseOpInProgress = C1.Win.FenleVel.MouseOpEnum.MarginResize;
				_mouseOpCurrPos = pt;
				_mouseOpAltMode = Control.ModifierKeys == Keys.Alt;
				_drawMarginResizeLine(RubberDrawOp.Begin);
				marginsDeclined = true;
				_mouseTimer.Start();
			}
			return (hm0 != HideMarginsState) || marginsDeclined;
		}
		bool _mouseMarginResizeLine(out Point p1, out Point p2)
		{
			p1 = p2 = Point.Empty;
			if (_mouseOpInProgress != MouseOpEnum.MarginResize)
				return false;
			Point pt = _mouseOpCurrPos;
			Rectangle rc = _marginResizer.RulerRect;
			switch (_possibleCursorOp)
			{
				case CursorOpEnum.ResizeMarginTop:
				case CursorOpEnum.ResizeMarginBottom:
					pt.Y = _marginResizer.UpdateCoord(pt.Y, DpiY, !_mouseOpAltMode);
					rc.Intersect(VertPageRulerRectangle);
					pt.Y = Math.Max(rc.Top, Math.Min(rc.Bottom, pt.Y));
					p1 = new Point(VertPageRulerRectangle.X, pt.Y);
					p2 = new Point(PreviewRectangle.Right, pt.Y);
					return true;
				case CursorOpEnum.ResizeMarginLeft:
				case CursorOpEnum.ResizeMarginRight:
					pt.X = _marginResizer.UpdateCoord(pt.X, DpiX, !_mouseOpAltMode);
					rc.Intersect(HorzPageRulerRectangle);
					pt.X = Math.Max(rc.Left, Math.Min(rc.Right, pt.X));
					p1 = new Point(pt.X, HorzPageRulerRectangle.Y);
					p2 = new Point(pt.X, PreviewRectangle.Bottom);
					return true;
				default:
					return false;
			}
		}
		void _drawMarginResizeLine(RubberDrawOp rdo)
		{
			Point p1, p2;
			bool hasInvLine = _mouseMarginResizeLine(out p1, out p2);
			if (_useReversibleDraw)
			{
				if (hasInvLine)
				{
					p1 = PointToScreen(p1);
					p2 = PointToScreen(p2);
					ControlPaint.DrawReversibleLine(p1, p2, c_invertColor);
				}
			}
			else
			{
				if (rdo == RubberDrawOp.Begin)
				{
					_rubberPainter = new Util.RubberPainter();
					_rubberPainter.DrawBegin(RectangleToScreen(PreviewRectangle));
				}
				if (_rubberPainter != null)
				{
					if ((rdo == RubberDrawOp.Begin) || (rdo == RubberDrawOp.Draw))
					{
						p1 = PointToScreen(p1);
						p2 = PointToScreen(p2);
						_rubberPainter.DrawLine(p1, p2);
					}
					else if (rdo == RubberDrawOp.End)
					{
						_rubberPainter.Dispose();
						_rubberPainter = null;
					}
				}
			}
		}
		void _drawMousePosTracks(bool draw)
		{
			if (_lastTrackPos != Point.Empty)
			{
				_drawMousePosTracks(_lastTrackPos);
				_lastTrackPos = Point.Empty;
			}
			if (draw && _trackMousePosition)
			{
				_lastTrackPos = PointToClient(Cursor.Position);
				_drawMousePosTracks(_lastTrackPos);
			}
		}
		void _drawMousePosTracks(Point p)
		{
			if ((ShowRulers & ShowRulersFlags.Vertical) != 0)
			{
				Rectangle rcv = VertPageRulerRectangle;
				if (p.Y > rcv.Top && p.Y < rcv.Bottom)
				{
					Point p1 = PointToScreen(new Point(rcv.Left, p.Y));
					Point p2 = PointToScreen(new Point(rcv.Right, p.Y));
					ControlPaint.DrawReversibleLine(p1, p2, c_invertColor);
					p2.X -= rcv.Width / 2;
					p1.Offset(0, 1); p2.Offset(0, 1);
					ControlPaint.DrawReversibleLine(p1, p2, c_invertColor);
					p1.Offset(0, -2); p2.Offset(0, -2);
					ControlPaint.DrawReversibleLine(p1, p2, c_invertColor);
				}
			}
			if ((ShowRulers & ShowRulersFlags.Horizontal) != 0)
			{
				Rectangle rch = HorzPageRulerRectangle;
				if (p.X > rch.Left && p.X < rch.Right)
				{
					Point p1 = PointToScreen(new Point(p.X, rch.Top));
					Point p2 = PointToScreen(new Point(p.X, rch.Bottom));
					ControlPaint.DrawReversibleLine(p1, p2, c_invertColor);
					p2.Y -= rch.Height / 2;
					p1.Offset(1, 0); p2.Offset(1, 0);
					ControlPaint.DrawReversibleLine(p1, p2, c_invertColor);
					p1.Offset(-2, 0); p2.Offset(-2, 0);
					ControlPaint.DrawReversibleLine(p1, p2, c_invertColor);
				}
			}
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			this.Focus();
			if (BusyInternal)
			{
				base.OnMouseDown(e);
				return;
			}
			Point pt = new Point(e.X, e.Y);
			if (e.Button == MouseButtons.Left)
			{
				if (!_finishMouseOp(true))
				{
					if (!_execCursorOp(pt) && PreviewRectangle.Contains(pt))
					{
						DoHyperlinkMouseDown(e);
						switch (MouseMode)
						{
							case MouseModeEnum.Hand:
								if (_canScrollCurrentView(true, true))
								{
									_mouseOpInProgress = MouseOpEnum.Drag;
									LockHistory();
								}
								break;
							case MouseModeEnum.Select:
								if (e.Clicks == 1)
								{
									_mouseSelectionStart(pt);
								}
								else if (e.Clicks == 2)
								{
									this.SelectWord(pt);
								}
								break;
							case MouseModeEnum.Zoom:
								_mouseOpInProgress = MouseOpEnum.ZoomIn;
								_mouseTimer.Start();
								break;
							case MouseModeEnum.ZoomOut:
								_mouseOpInProgress = MouseOpEnum.ZoomOut;
								_mouseTimer.Start();
								break;
						}
					}
				}
			}
			else if (e.Button == MouseButtons.Middle)
			{				
				if (_mouseOpInProgress == MouseOpEnum.Pan)
				{
					_finishMouseOp(true);
				}
				else if (PreviewRectangle.Contains(pt) && (_hscrollbar.Enabled || _vscrollbar.Enabled))
				{
					LockHistory();
					_mouseOpInProgress = MouseOpEnum.Pan;
					_setCursor();
					_panMarkerRect = new Rectangle(pt, Cursor.Size);
					_panMarkerRect.Offset(-Cursor.HotSpot.X, -Cursor.HotSpot.Y);
					_drawPanMarker();
					_mouseTimer.Start();
				}
			}
			else if (e.Button == MouseButtons.Right)
			{
				_finishMouseOp(true);
			}
			if (_mouseOpInProgress != MouseOpEnum.None)
			{
				_mouseOpStartPos = _mouseOpCurrPos = pt;
				_setCursor();
				this.Capture = true;
			}
			base.OnMouseDown(e);
		}
		protected override void OnMouseClick(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.XButton1)
			{
				DoGoHistoryBack();
			}
			else if (e.Button == MouseButtons.XButton2)
			{
				DoGoHistoryForward();
			}
			else
			{
				base.OnMouseClick(e);
			}
		}
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			// It was a single click first
			if (!_busy && !CompatibilityOptions.HideMarginsOnSingleClick)
			{
				if (e.Button == MouseButtons.Left)
				{
					_updateHideMarginsState();
				}
			}
			base.OnMouseDoubleClick(e);
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (_mouseOpInProgress == MouseOpEnum.Pan)
			{
				if (e.Button != MouseButtons.Middle)
				{
					_finishMouseOp(true);
				}
			}
			else
			{
				bool hitHyperlink = false;
				if (e.Button == MouseButtons.Left)
				{
					hitHyperlink = DoHyperlinkMouseUp(e);
				}
				// Do not finish mouse operation with middle mouse button
				// After pan, the Pan mode remains still - matching MS Word behavior
				_finishMouseOp(hitHyperlink || (e.Button != MouseButtons.Left));
			}
			base.OnMouseUp(e);
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (CompatibilityOptions.LegacyMouseTrack)
				_drawMousePosTracks(_mouseOpInProgress != MouseOpEnum.MarginResize);
			else if (TrackMousePosition)
			{
				if ((ShowRulers & ShowRulersFlags.Vertical) != 0) _vertRuler.Invalidate();
				if ((ShowRulers & ShowRulersFlags.Horizontal) != 0) _horzRuler.Invalidate();
			}
			switch (_mouseOpInProgress)
			{
				case MouseOpEnum.Drag:
					if (e.Button != MouseButtons.Left)
					{
						_finishMouseOp(true);
						break;
					}
					_scroll((_mouseOpCurrPos.X - e.X) / ZoomFactor, (_mouseOpCurrPos.Y - e.Y) / ZoomFactor, false);
					_mouseOpCurrPos = new Point(e.X, e.Y);
					break;
				case MouseOpEnum.Pan:
					_mouseOpCurrPos = new Point(e.X, e.Y);
					break;
				case MouseOpEnum.Select:
					_mouseTimerBlock = true;
					_mouseOpCurrPos = new Point(e.X, e.Y);
					if (_selection.Selecting)
					{
						if (_mouseOpInProgress != MouseOpEnum.Select)
						{
							_selection.Stop();
							Capture = false;
						}
						else
						{
							_extendSelectionToPoint(_mouseOpCurrPos);
						}
					}
					_mouseTimerBlock = false;
					break;
				case MouseOpEnum.ZoomIn:
				case MouseOpEnum.ZoomOut:
					_mouseTimerBlock = true;
					_drawZoomRect(RubberDrawOp.Erase);
					_mouseOpCurrPos = new Point(e.X, e.Y);
					_drawZoomRect(RubberDrawOp.Draw);
					_mouseTimerBlock = false;
					break;
				case MouseOpEnum.MarginResize:
					_mouseTimerBlock = true;
					_drawMarginResizeLine(RubberDrawOp.Erase);
					_mouseOpCurrPos = new Point(e.X, e.Y);
					_drawMarginResizeLine(RubberDrawOp.Draw);
					_mouseTimerBlock = false;
					break;
			}
			DoHyperlinkMouseMove(e, true);
			base.OnMouseMove(e);
		}

		///<exclude/>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			if (BusyInternal)
			{
				return;
			}
			_finishMouseOp(true);
			if (ModifierKeys == Keys.Control)
			{
				// Mouse scroll wheel with Control - zoom in/out
				int zoomPercent = (int)Math.Round(ZoomFactor * 100);
				int minZoomPercent = (int)Math.Round(MinZoomFactor * 100);
				int maxZoomPercent = (int)Math.Round(MaxZoomFactor * 100);
				int newZoomPercent = zoomPercent;
				for (int z = c_scrolly; z < maxZoomPercent + 15; z += 15)
				{
					if (z > minZoomPercent && z >= zoomPercent)
					{
						if (z == zoomPercent)
							newZoomPercent = (e.Delta > 0) ? (z + 15) : (z - 15);
						else if (e.Delta > 0)
							newZoomPercent = z;
						else
							newZoomPercent = z - 15;
						ZoomFactor = (double)(newZoomPercent / 100.0);
						break;
					}
				}
			}
			else
			{
				// Just mouse scroll wheel
				_scroll(0, -e.Delta, Continuous || !RestrictScrollToPage);
			}
			base.OnMouseWheel(e);
		}
		#endregion
		#region Internal

		void _initPages()
		{
			_pages = new PreviewPages();
			_pages.PagesChanging += new PagesChangeEventHandler(_pages_PagesChanging);
			_pages.PagesChanged += new PagesChangeEventHandler(_pages_PagesChanged);
		}
		void _pages_PagesChanging(object sender, PagesChangeEventArgs e)
		{
			_inPageLayout++;
			_testDetachDocument();
		}
		void _pages_PagesChanged(object sender, PagesChangeEventArgs e)
		{
			if (_inPageLayout == 1)
			{
				switch (e.PagesChangeType)
				{
					case PagesChangeTypeEnum.PageAppended:
						_updatePreviewLayout(true, true);
						break;
					case PagesChangeTypeEnum.PageChanged:
						_updateSinglePagePreview(e.NewIndex);
						break;
					case PagesChangeTypeEnum.PageAdded:
					case PagesChangeTypeEnum.PageDeleted:
					case PagesChangeTypeEnum.PageMoved:
					case PagesChangeTypeEnum.Reset:
						_updatePreviewLayout(true, false);
						break;
				}
			}
			_inPageLayout--;
		}
		#endregion
		#region Drawing

		protected override void OnPaint(PaintEventArgs e)
		{
			if (_inPageLayout > 1)
			{
				// This can happen when, for example, _layoutPreview is inside _updatePages
				// OnPaint may be unnecessarily called from Scrollbars
				return;
			}
			if (CompatibilityOptions.LegacyMouseTrack)
				_drawMousePosTracks(false);
			Drawing2D.GraphicsState state = e.Graphics.Save();
			try
			{
				Region oldClip = e.Graphics.Clip;
				// set clip area, draw page
				e.Graphics.SetClip(this.PreviewRectangle, Drawing2D.CombineMode.Exclude);
				e.Graphics.SetClip(_hscrollbar.Bounds, Drawing2D.CombineMode.Exclude);
				e.Graphics.SetClip(_vscrollbar.Bounds, Drawing2D.CombineMode.Exclude);
				e.Graphics.FillRectangle(SystemBrushes.Control, e.ClipRectangle);
				e.Graphics.SetClip(oldClip, Drawing2D.CombineMode.Replace);
				e.Graphics.SetClip(this.PreviewRectangle, Drawing2D.CombineMode.Intersect);
				e.Graphics.TranslateTransform(PreviewRectangle.X, PreviewRectangle.Y);
				e.Graphics.ScaleTransform((float)ZoomFactor, (float)ZoomFactor);
				e.Graphics.TranslateTransform(_scrollPosition.X + _pagesOffset.X, _scrollPosition.Y + _pagesOffset.Y);
				int visStart = _visibleRowIdx;
				int visCount = _visibleRowCount;
				int colCount = _pageDescs.GetLength(1);
				bool visible = false;
				for (int rowIdx = visStart; rowIdx < visStart + visCount; rowIdx++)
				{
					bool visible0 = visible;
					visible = false;
					for (int colIdx = 0; colIdx < colCount; colIdx++)
					{
						PageDesc pd = _pageDescs[rowIdx, colIdx];
						if (pd != null && _paintPage(e.Graphics, pd))
						{
							_paintNonPrintableArea(e.Graphics, pd);
							_paintPageFrame(e.Graphics, pd.PreviewRect);
							if (!visible)
								visible = true;
						}
					}
					if (visible0 && !visible)
						break;
				}
				PageDesc pdStart = _pageDescOfVisiblePage(StartPageIdx);
				if (pdStart != null)
				{
					if ((ShowRulers & ShowRulersFlags.Vertical) != 0)
					{
						_vertRuler.PageDesc = pdStart;
						_vertRuler.Invalidate();
					}
					if ((ShowRulers & ShowRulersFlags.Horizontal) != 0)
					{
						_horzRuler.PageDesc = pdStart;
						_horzRuler.Invalidate();
					}
				}
				oldClip.Dispose();
			}
			finally
			{
				e.Graphics.Restore(state);
			}
			base.OnPaint(e);
		}

		void _drawPanMarker()
		{
			if (_mouseOpInProgress == MouseOpEnum.Pan)
			{
				Cursor cursor = null;
				if (_hscrollbar.Enabled && _vscrollbar.Enabled)
					cursor = _cursors.PanMarker;
				else if (_hscrollbar.Enabled)
					cursor = _cursors.PanMarkerEW;
				else
					cursor = _cursors.PanMarkerNS;
				using (Graphics g = this.CreateGraphics())
				{
					cursor.Draw(g, _panMarkerRect);
				}
			}
		}

		// Paints page with borders
		bool _paintPage(Graphics g, PageDesc pd)
		{
			if (!pd.PreviewRect.IntersectsWith(g.ClipBounds))
				return false;
			Drawing2D.GraphicsState state = g.Save();
			try
			{
				g.SetClip(pd.PreviewRect, Drawing2D.CombineMode.Intersect);
				g.TranslateTransform(pd.PreviewRect.Location.X, pd.PreviewRect.Location.Y);
				if (PrintingLayout)
				{
					// printing layout - fill brush out of page zoom
					g.FillRegion(Brushes.WhiteSmoke, g.Clip);
				}
				g.TranslateTransform(pd.LocInPreview.X, pd.LocInPreview.Y);
				if (PrintingLayout)
				{
					g.ScaleTransform((float)pd.PageZoom, (float)pd.PageZoom);
				}

				if (!PagesFillColor.IsEmpty)
				{
					using (SolidBrush br = new SolidBrush(PagesFillColor))
					{
						g.FillRectangle(br, 0, 0, pd.PageSize.Width, pd.PageSize.Height);
					}
				}
				if (pd.PageIdx < Pages.Count)
				{
					g.DrawImage(Pages[pd.PageIdx].GetImage(false), 0, 0, pd.PageSize.Width, pd.PageSize.Height);
				}
				if (!PagesFitPaper && ShowPageOutline)
				{
					RectangleF rc = new RectangleF(PointF.Empty, pd.PageSize);
					rc.Inflate((float)(-2 / ZoomFactor), (float)(-2 / ZoomFactor));
					g.DrawRectangles(_pageOutlinePen, new RectangleF[] { rc });
				}
				_drawSelection(g, pd);
				return true;
			}
			finally
			{
				g.Restore(state);
			}
		}

		// Paints non-printable area near the page
		void _paintNonPrintableArea(Graphics g, PageDesc pd)
		{
			if (!ShowPrintableArea || !PrintingLayout)
				return;
			using (Region np = new Region(pd.PreviewRect))
			{
				RectangleF pa;
				if (PrintOptions.AutoPaperSource)
				{
					// try to match paper size in printer settings
					bool wasError;
					pa = _getPrintableArea(pd.PageSize, out wasError);
					if (!wasError && PrintOptions.AutoRotate)
					{
						// try to turn paper, if appropriate
						SizeF ps = DrawingUtil.RotateSize(pd.PageSize);
						pa = _getPrintableArea(ps, out wasError);
						if (wasError)
						{
							int angle = PrintingUtil.PaperRotationAngle(PrintingUtil.LandscapeAngle(_getPrinterSettings(false))); // whole degrees, as RotatePaper takes
							PrintingUtil.RotatePaper(angle, ref ps, ref pa); // rotate paper size there and back
						}
					}
				}
				else
				{
					pa = _printableArea;
					if (PrintOptions.AutoRotate && PrintingUtil.ShouldRotate(_printerPageSize, pd.PageSize))
					{
						SizeF ps = _printerPageSize;
						int angle = PrintingUtil.PaperRotationAngle(PrintingUtil.LandscapeAngle(_getPrinterSettings(false)));
						PrintingUtil.RotatePaper(angle, ref ps, ref pa);
					}
				}
				// restore actual printable area (can be outside of the page itself)
				pa.Offset(pd.PreviewRect.Location.X - pd.LocInPaper.X + pd.LocInPreview.X, pd.PreviewRect.Location.Y - pd.LocInPaper.Y + pd.LocInPreview.Y);
				np.Exclude(pa);
				g.FillRegion(_printerMarginsBrush, np);
			}
		}

		#endregion
	}
}
