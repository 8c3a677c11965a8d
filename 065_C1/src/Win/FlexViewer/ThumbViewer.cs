/*
 * Shows pages as a scrollable grid of thumbnails drawn with Direct2D and lets the user pick one by
 * mouse, touch or keyboard. Each ThumbElement holds a page-number element and a preview element
 * for one C1PageHolder. The preview renders the page into an offscreen bitmap stored on the
 * holder, then draws the holder's bitmap rotated to match the pane's RotateView, and asks the pane
 * to queue the thumb while no bitmap exists. ThumbFlowPanel holds the thumbs and the one selected
 * index that ThumbElement.Selected reads, and maps keys to moves found by comparing element pixel
 * positions. A click, tap or Enter hides the thumbnails and sends the pane to the chosen page.
 */
extern alias C1WinBitmap; // 232's C1.Win.Bitmap, referenced under an alias so that its namespace does not hide GDI+'s Bitmap
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DirectWrite;
using C1.Util.DX.DXGI;
using C1WinBitmap::C1.Win.Bitmap;
using PixelFormat = C1.Util.DX.Direct2D.PixelFormat;
using AlphaMode = C1.Util.DX.Direct2D.AlphaMode;
using C1.Win.DxToolkit;
using C1.Win.Touch;
using System;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.FlexViewer
{
	/// <summary>
	/// One thumbnail cell: the number element sits at index 0 and the preview at index 1, and
	/// PageNum and PagePreview cast by those positions. Hit testing, capture and redraw of layers
	/// on hot and press let RenderBottomLayer repaint the background when the state changes.
	/// </summary>
	internal class ThumbElement : DxStackPanel
	{
		#region from CellElement
		/// <summary>
		/// Draws the one-based page number centred in its bounds, keeping the DirectWrite layout
		/// between renders until ClearTextLayout drops it.
		/// </summary>
		internal class PageNumElement : DxElement
		{
			ThumbElement _thumb;
			/// <summary>
			/// Built lazily in Render from the pane's thumb page-number font; null means the next
			/// Render must build it again.
			/// </summary>
			TextLayout1 _textLayout;

			internal PageNumElement(ThumbElement thumb)
			{
				_thumb = thumb;
			}

			public override void Dispose()
			{
				base.Dispose();
				ClearTextLayout();
			}

			internal override void DiscardDeviceIndependentResources()
			{
				base.DiscardDeviceIndependentResources();
				ClearTextLayout();
			}

			internal void ClearTextLayout()
			{
				// The field is nulled before Dispose so a later Render builds a new layout instead
				// of reusing a disposed one.
				var layout = _textLayout;
				if (layout != null)
				{
					_textLayout = null;
					layout.Dispose();
				}
			}

			internal override void Render(float offsetX, float offsetY, RectF clipRect)
			{
				// 矩形判定
				var thisBounds = Bounds;
				// Bounds are shifted into host coordinates and the clip is reduced to the overlap;
				// with no overlap nothing is drawn or built.
				thisBounds.Offset(offsetX, offsetY);
				clipRect.IntersectFast(ref thisBounds);
				if (!clipRect.HasSpace)
					return;

				var hostControl = HostControl;
				var dc = hostControl.DeviceContext;
				var pane = (SelbeVexPane)hostControl;

				// make TextLayout
				if (_textLayout == null)
				{
					var dwFactory = hostControl.DWFactory;
					var font = pane.GetThumbPageNumFont();
					// Points to DIPs at 96 per inch: a 9 pt font gives 9 * 96 / 72 = 12.
					float fontSize = font.SizeInPoints * 96f / 72f;
					var culture = CultureInfo.CurrentUICulture;
					// The format is only needed to create the layout and is disposed as soon as
					// the layout exists.
					using (var format = dwFactory.CreateTextFormat(
						font.FontFamily.Name,
						null,
						font.Bold ? FontWeight.Bold : FontWeight.Normal,
						font.Italic ? FontStyle.Italic : FontStyle.Normal,
						FontStretch.Normal,
						fontSize,
						culture.Name))
					{
						// The layout box is the element's Width and Height with text centred both
						// ways. PageIndex is zero-based, so index 0 shows "1", formatted with the
						// UI culture.
						_textLayout = TextLayout1.Create(
							dwFactory,
							(_thumb.PageHolder.PageIndex + 1).ToString(culture),
							format,
							Width,
							Height);
						_textLayout.SetTextAlignment(TextAlignment.Center);
						_textLayout.SetParagraphAlignment(ParagraphAlignment.Center);
					}
				}

				var sb = hostControl.SolidBrush;
				dc.PushAxisAlignedClip(clipRect, AntialiasMode.Aliased);
				// A colour with alpha 0 skips its fill or text entirely.
				if (pane.ThumbPageNumBackColor.A != 0)
				{
					sb.SetColor(new ColorF(pane.ThumbPageNumBackColor));
					dc.FillRectangle(clipRect, sb);
				}

				if (pane.ThumbPageNumForeColor.A != 0)
				{
					// Text is drawn under a zoom transform, so the target point is divided by the
					// same zoom to land on the element once scaled: with zoom 2 and X 200 the
					// layout is drawn at 100, which the transform maps back to 200.
					var scale = ActualZoom;
					dc.Transform = Matrix3x2.Scale(scale);
					thisBounds.Scale(1f / scale);
					sb.SetColor(new ColorF(pane.ThumbPageNumForeColor));
					// Set on every render so the layout follows the element's current RightToLeft.
					_textLayout.SetReadingDirection(RightToLeft ? ReadingDirection.RightToLeft : ReadingDirection.LeftToRight);
					dc.DrawTextLayout(new Point2F(thisBounds.X, thisBounds.Y), _textLayout, sb);
					// The transform is reset before popping the clip so later drawing on this
					// context is not scaled.
					dc.Transform = Matrix3x2.Identity;
				}
				dc.PopAxisAlignedClip();
			}
		}

		/// <summary>
		/// Shows the page image: UpdateThumbImage renders the page into a new C1Bitmap handed to
		/// the page holder, and Render draws whatever bitmap the holder returns.
		/// </summary>
		internal class PagePreviewElement : DxElement
		{
			ThumbElement _thumb;

			internal PagePreviewElement(ThumbElement thumb)
			{
				_thumb = thumb;
			}

			internal void UpdateThumbImage()
			{
				var page = _thumb.PageHolder;
				var pageHeight = page.PageHeight;
				var pageWidth = page.PageWidth;
				var rcBounds = Bounds;
				// The bitmap size is the bounds rounded to the nearest pixel; a zero size or a
				// page with no width or height ends the update with no new image.
				int borderWidth = (int)(rcBounds.Width + 0.5f);
				int borderHeight = (int)(rcBounds.Height + 0.5f);
				if (borderWidth == 0 || borderHeight == 0
					|| pageHeight == 0 || pageWidth == 0)
					return;

				var hostControl = HostControl;
				var pane = (SelbeVexPane)hostControl;
				var zoom = 0f;

				// zoom fits the whole page in the bounds keeping its aspect ratio. For 90-degree
				// views the bounds were already swapped by UpdatePagePreviewSize, so they are
				// swapped back to draw the page upright: bounds 150x100 and page 600x800 give zoom
				// min(100/600, 150/800) = 0.1667 and a 100x150 bitmap.
				switch (pane.RotateView)
				{
					case FlexViewerRotateView.NoRotation:
					case FlexViewerRotateView.Rotation180:
						zoom = Math.Min(rcBounds.Width / pageWidth, rcBounds.Height / pageHeight);
						break;
					case FlexViewerRotateView.Rotation90Clockwise:
					case FlexViewerRotateView.Rotation90CounterClockwise:
						zoom = Math.Min(rcBounds.Height / pageWidth, rcBounds.Width / pageHeight);
						(borderWidth, borderHeight) = (borderHeight, borderWidth);
						break;
				}

				// The render goes through D2DExtraContext with its own target bitmap, not through
				// DeviceContext.
				var dc = hostControl.D2DExtraContext;
				var bitmapProps = new BitmapProperties1(
						new PixelFormat(Format.B8G8R8A8_UNorm, AlphaMode.Premultiplied),
						96f,
						96f,
						BitmapOptions.Target);

				// Premultiplied BGRA at 96 DPI, so one bitmap pixel matches one unit of the scale
				// transform below.
				Bitmap1 targetBitmap = Bitmap1.Create(dc, new Size2L(borderWidth, borderHeight), null, 0, bitmapProps);
				dc.SetTarget(targetBitmap);
				dc.BeginDraw();

				// The fill comes first so areas DrawThumb leaves unpainted show PageFillColor; the
				// zoom transform lets DrawThumb draw in page units.
				dc.Clear(new ColorF(pane.PageFillColor));
				dc.Transform = Matrix3x2.Scale(zoom);

				page.DrawThumb(dc);

				dc.Transform = Matrix3x2.Identity;
				// If EndDraw reports failure the bitmap is disposed and the holder keeps its old
				// image; the target is cleared in both cases.
				if (!dc.EndDraw(true))
				{
					targetBitmap.Dispose();
					targetBitmap = null;
				}
				dc.SetTarget(null);

				if (targetBitmap != null)
				{
					var newThumb = new C1Bitmap(hostControl.WICFactory);
					// The pixels are copied into a C1Bitmap built on the host's WIC factory, the
					// Direct2D bitmap is disposed, and the holder receives the new image.
					newThumb.Import(targetBitmap, dc, new RectL(borderWidth, borderHeight));
					targetBitmap.Dispose();
					_thumb.PageHolder.SetThumbImage(newThumb);
				}
			}

			internal override void Render(float offsetX, float offsetY, RectF clipRect)
			{
				// 矩形判定
				var thisBounds = Bounds;
				thisBounds.Offset(offsetX, offsetY);
				clipRect.IntersectFast(ref thisBounds);
				if (!clipRect.HasSpace)
					return;

				var hostControl = HostControl;
				var pane = (SelbeVexPane)hostControl;
				var dc = hostControl.DeviceContext;
				var sb = hostControl.SolidBrush;

				dc.PushAxisAlignedClip(clipRect, AntialiasMode.Aliased);

				if (pane.ThumbPageAreaBackColor.A != 0)
				{
					sb.SetColor(new ColorF(pane.ThumbPageAreaBackColor));
					dc.FillRectangle(clipRect, sb);
				}

				// レンダリングターゲットの状態
				var page = _thumb.PageHolder;
				// Null means no image yet: the clip is popped before the early return so pushes
				// and pops stay balanced, and the thumb is queued with the pane only when the
				// holder has a page.
				var renderBmp = _thumb.PageHolder.GetD2DBitmap(dc);
				if (renderBmp == null)
				{
					dc.PopAxisAlignedClip();
					if (page.Page != null)
						pane.EnqueueThumbToDraw(_thumb);
					return;
				}

				// pageTransfrom rotates around the origin and regionTransfrom then moves that
				// origin to the corner of the bounds where the page's top-left belongs after
				// rotation.
				var regionTransfrom = Matrix3x2.Identity;
				var pageTransfrom = Matrix3x2.Identity;
				var pageWidth = page.PageWidth;
				var width = thisBounds.Width;
				var height = thisBounds.Height;

				// The clip becomes relative to the element's top-left; each rotation case then
				// maps it into the rotated page space.
				clipRect.Offset(-thisBounds.X, -thisBounds.Y);

				switch (pane.RotateView)
				{
					case FlexViewerRotateView.NoRotation:
						// pageWidth becomes the drawn page width at the fitting zoom, used below
						// for centring: a 600x800 page in 200x200 bounds gives zoom 0.25 and
						// pageWidth 150.
						pageWidth *= Math.Min(thisBounds.Width / pageWidth, thisBounds.Height / page.PageHeight);
						regionTransfrom = Matrix3x2.Translation(thisBounds.X, thisBounds.Y);
						thisBounds = new RectF(0, 0, width, height);
						break;
					case FlexViewerRotateView.Rotation90Clockwise:
						pageWidth *= Math.Min(thisBounds.Height / pageWidth, thisBounds.Width / page.PageHeight);
						// Rotating 90 degrees clockwise turns the x axis downward, so the origin
						// goes to the top-right corner and the drawing area is height by width.
						regionTransfrom = Matrix3x2.Translation(thisBounds.Right, thisBounds.Y);
						pageTransfrom = Matrix3x2.Rotation(90f);
						clipRect = new RectF(clipRect.Top, width - clipRect.Right, clipRect.Height, clipRect.Width);
						thisBounds = new RectF(0, 0, height, width);
						break;
					case FlexViewerRotateView.Rotation90CounterClockwise:
						pageWidth *= Math.Min(thisBounds.Height / pageWidth, thisBounds.Width / page.PageHeight);
						regionTransfrom = Matrix3x2.Translation(thisBounds.X, thisBounds.Bottom);
						pageTransfrom = Matrix3x2.Rotation(-90f);
						clipRect = new RectF(height - clipRect.Bottom, clipRect.Left, clipRect.Height, clipRect.Width);
						thisBounds = new RectF(0, 0, height, width);
						break;
					case FlexViewerRotateView.Rotation180:
						pageWidth *= Math.Min(thisBounds.Width / pageWidth, thisBounds.Height / page.PageHeight);
						// A 180-degree turn flips both axes, so the origin goes to the
						// bottom-right corner.
						regionTransfrom = Matrix3x2.Translation(thisBounds.Right, thisBounds.Bottom);
						pageTransfrom = Matrix3x2.Rotation(180f);
						clipRect = new RectF(width - clipRect.Right, height - clipRect.Bottom, width, height);
						thisBounds = new RectF(0, 0, width, height);
						break;
				}

				dc.Transform = Matrix3x2.Multiply(ref pageTransfrom, ref regionTransfrom);
				// UpdateThumbImage drew the page at the bitmap's left edge, so shifting the
				// destination right by half the spare width centres it: area width 200 and
				// pageWidth 150 give drawX 25. The part pushed past the right edge is page fill
				// and falls outside the clip.
				var drawX = thisBounds.X;
				if (thisBounds.Width > pageWidth)
					drawX += (thisBounds.Width - pageWidth) * 0.5f;
				dc.DrawBitmap(renderBmp, new RectF(drawX, thisBounds.Y, thisBounds.Width, thisBounds.Height), 1f, BitmapInterpolationMode.Linear);
				// The bitmap from GetD2DBitmap is disposed after one draw, so each render fetches
				// it again.
				renderBmp.Dispose();

				dc.Transform = Matrix3x2.Identity;
				dc.PopAxisAlignedClip();
			}
		}
		#endregion

		C1PageHolder _pageHolder;

		/// <summary>
		/// Copies padding and spacing from the pane, then adds the number element before the
		/// preview element. The preview size goes through UpdatePagePreviewSize so it is swapped
		/// for 90-degree views.
		/// </summary>
		public ThumbElement(SelbeVexPane pane, C1PageHolder pageHolder)
		{
			_pageHolder = pageHolder;

			// setting thumbnail
			var padding = pane.ThumbPadding;
			Padding.Update(padding.Left, padding.Top, padding.Right, padding.Bottom);

			HorizontalSpacing = pane.ThumbPageNumSpacing;

			var thumbnum = new PageNumElement(this);
			thumbnum.TargetWidth = pane.ThumbPageNumSize.Width;
			thumbnum.TargetHeight = pane.ThumbPageNumSize.Height;
			Elements.Add(thumbnum);
			Elements.Add(new PagePreviewElement(this));

			var siz = pane.ThumbPagePreviewSize;
			UpdatePagePreviewSize(siz.Width, siz.Height);
		}

		internal C1PageHolder PageHolder
		{
			get { return _pageHolder; }
		}

		internal PageNumElement PageNum
		{
			get { return (PageNumElement)Elements[0]; }
		}

		internal PagePreviewElement PagePreview
		{
			get { return (PagePreviewElement)Elements[1]; }
		}

		internal bool Selected
		{
			// Selection lives in the parent ThumbFlowPanel as one index, so this is false outside
			// such a panel. Setting false does nothing; this thumb is only deselected when another
			// index is selected.
			get { return Parent is ThumbFlowPanel panel && panel.SelectedIndex == _pageHolder.PageIndex; }
			set
			{
				if (value && Parent is ThumbFlowPanel panel)
					panel.SelectedIndex = _pageHolder.PageIndex;
			}
		}

		internal override bool HitTestable
		{
			get { return true; }
		}

		internal override bool CanCapture
		{
			get { return true; }
		}

		internal override bool HotRedrawLayers
		{
			get { return true; }
		}

		internal override bool PressRedrawLayers
		{
			get { return true; }
		}

		/// <summary>
		/// For the mouse, a left press focuses and sets Pressed, a release clears it, and a left
		/// click hides the thumbnails and goes to this page; moves are marked handled. Other
		/// pointers act on the left press itself.
		/// </summary>
		internal override void OnPointerEvent(DxPointerEventArgs e)
		{
			if (e.FromMouse)
			{
				switch (e.EventType)
				{
					case DxPointerEventType.Pressed:
						Focus(); // リング内でもフォーカスを得るために
						if (e.LeftButton)
						{
							Pressed = true;
							e.Handled = true;
						}
						break;
					case DxPointerEventType.Released:
						if (e.LeftButton)
						{
							Pressed = false;
							e.Handled = true;
						}
						break;
					case DxPointerEventType.Clicked:
						if (e.LeftButton)
						{
							var pane = (SelbeVexPane)HostControl;
							pane.ShowThumbnails = false;
							pane.SetTargetPageIndex(_pageHolder.PageIndex);
							e.Handled = true;
						}
						break;
					case DxPointerEventType.Moved:
						e.Handled = true;
						break;
				}
			}
			else if (e.EventType == DxPointerEventType.Pressed && e.LeftButton)
			{
				// マウス以外での選択処理
				if (Parent is ThumbFlowPanel panel)
				{
					// 他を非選択に -- Hot はOFF状態
					panel.SelectedIndex = -1;
				}

				// 押したように見せる
				Pressed = true;
				// Pumps messages with Application.DoEvents until TouchProcessor.GetTimestamp is
				// 3500000 past the event's timestamp, so the pressed look can be painted before
				// the thumbnails close.
				long start = e.Timestamp;
				// 少し待つ
				do
				{
					Application.DoEvents();
				} while (TouchProcessor.GetTimestamp() - start < 3500000);
				Pressed = false;

				// 選択処理
				var pane = (SelbeVexPane)HostControl;
				pane.ShowThumbnails = false;
				pane.SetTargetPageIndex(_pageHolder.PageIndex);

				e.Handled = true;
			}
			// Base handling runs for every event, handled or not.
			base.OnPointerEvent(e);
		}

		internal void UpdatePageNumSize(int width, int height)
		{
			var elem = PageNum;
			elem.TargetWidth = width;
			elem.TargetHeight = height;
		}

		internal void ResetPageNumFont()
		{
			PageNum.ClearTextLayout();
		}

		/// <summary>
		/// Uses RotateView as it is at call time: for 90-degree views a 100x150 request is stored
		/// as 150x100.
		/// </summary>
		internal void UpdatePagePreviewSize(int width, int height)
		{
			var elem = PagePreview;
			switch (_pageHolder.Pane.RotateView)
			{
				case FlexViewerRotateView.NoRotation:
				case FlexViewerRotateView.Rotation180:
					elem.TargetWidth = width;
					elem.TargetHeight = height;
					break;
				case FlexViewerRotateView.Rotation90Clockwise:
				case FlexViewerRotateView.Rotation90CounterClockwise:
					elem.TargetWidth = height;
					elem.TargetHeight = width;
					break;
			}
		}

		internal override void RenderBottomLayer(float offsetX, float offsetY, RectF clipRect)
		{
			// Draws nothing unless the flag test passes or the thumb is selected; when the flag
			// test passes, the pressed colours are used instead of the selected colour.
			var pressed = AnyFlags(0x280000u);
			if (!pressed && !Selected)
				return;

			var thisBounds = Bounds;
			thisBounds.Offset(offsetX, offsetY);
			clipRect.IntersectFast(ref thisBounds);
			if (!clipRect.HasSpace)
				return;

			var hostControl = HostControl;
			var pane = (SelbeVexPane)hostControl;
			var dc = hostControl.DeviceContext;
			var sb = hostControl.SolidBrush;

			if (pressed)
			{
				var sc = pane.ThumbBackColorPressed;
				if (sc.A != 0)
				{
					sb.SetColor(new ColorF(sc));
					dc.FillRectangle(clipRect, sb);
					// If the flag test passes but Pressed is false, the hot colour is also painted
					// over the pressed fill, inside bounds shrunk on each side.
					if (!Pressed)
					{
						sc = pane.ThumbBackColorHot;
						if (sc.A != 0)
						{
							// ヒット判定と合わせた矩形に
							var hotSize = DxConst.DpiK * -5f;
							thisBounds.Inflate(hotSize, hotSize);

							clipRect.IntersectFast(ref thisBounds);
							if (clipRect.HasSpace)
							{
								sb.SetColor(new ColorF(sc));
								dc.FillRectangle(clipRect, sb);
							}
						}
					}
				}
			}
			else
			{
				var sc = pane.ThumbBackColorSelected;
				if (sc.A != 0)
				{
					sb.SetColor(new ColorF(sc));
					dc.FillRectangle(clipRect, sb);
				}
			}
		}
	}

	/// <summary>
	/// Lays out the thumbnails and owns the selected index; the keyboard moves that index, and the
	/// setter scrolls the selection into view and repaints.
	/// </summary>
	internal class ThumbFlowPanel : DxFlowPanel
	{
		SelbeVexPane _fvp;
		/// <summary>
		/// -1 means nothing is selected.
		/// </summary>
		int _selectedIndex = -1;

		public ThumbFlowPanel(SelbeVexPane fvp)
		{
			_fvp = fvp;
		}

		internal int SelectedIndex
		{
			get { return _selectedIndex; }
			set
			{
				// Values past the end are clamped to the last index, so moves that run past the
				// end select the last thumbnail: with 10 elements, 12 becomes 9. Negative values
				// are kept as given and clear the selection.
				value = Math.Min(value, Elements.Count - 1);
				if (_selectedIndex != value)
				{
					_selectedIndex = value;

					if (value >= 0)
					{
						// Scrolls the host's ThumbViewer until the newly selected element shows,
						// passing LinkOverpan's width and height.
						_fvp.ThumbViewer.ScrollIntoView(
							Elements[value],
							_fvp.LinkOverpan.Width,
							_fvp.LinkOverpan.Height);
					}

					if (_fvp.HotElement != null)
					{
						// HotElement はアイテムの背景を塗った後にアイテムの全域に描画するので、残像になる
						_fvp.HotElement.Hot = false;
					}

					InvalidateLayers(); // 非表示レイヤーもあるので InvalidateLayers でないとダメ
				}
			}
		}

		internal override bool HasBottomLayer
		{
			get { return true; }
		}

		internal override bool Focusable
		{
			get { return true; }
		}

		internal override bool HitTestable
		{
			get { return true; }
		}

		internal override bool CanCapture
		{
			get { return true; }
		}

		internal override bool SupportsPanning
		{
			get { return true; }
		}

		/// <summary>
		/// Marks which keys this panel takes as input: navigation keys, Enter, Escape and Ctrl+T
		/// always, Tab only while the outline panel is visible, Ctrl+E only when outlines can be
		/// shown.
		/// </summary>
		internal override void OnIsInputKey(DxKeyEventArgs e)
		{
			switch (e.CombinedKey)
			{
				case DxKeys.Tab:
					e.Handled = _fvp.OutlinePanelVisible;
					break;
				case DxKeys.Enter:
				case DxKeys.Escape:
				case DxKeys.PageUp:
				case DxKeys.PageDown:
				case DxKeys.End:
				case DxKeys.Home:
				case DxKeys.Left:
				case DxKeys.Up:
				case DxKeys.Right:
				case DxKeys.Down:
					e.Handled = true;
					break;
				case DxKeys.Control | DxKeys.E:
					if (_fvp.CanShowOutlines)
						e.Handled = true;
					break;
				case DxKeys.Control | DxKeys.T:
					e.Handled = true;
					break;
			}
		}

		/// <summary>
		/// With no selection most navigation keys select index 0. When ThumbScrollDirection is
		/// Vertical, Up and Down move by row and Left and Right step one index; otherwise Up and
		/// Down step one index and Left and Right move by column. Left and Right are mirrored under
		/// RightToLeft.
		/// </summary>
		internal override void OnKeyDown(DxKeyEventArgs e)
		{
			var selIndex = SelectedIndex;
			bool isVertical = _fvp.ThumbScrollDirection == FlexViewerThumbScrollDirection.Vertical;

			switch (e.CombinedKey)
			{
				case DxKeys.Control | DxKeys.E:
					if (_fvp.CanShowOutlines)
					{
						if (_fvp.HasOutlines)
						{
							_fvp.ShowOutlines = !_fvp.ShowOutlines;
						}
						e.Handled = true;
					}
					break;
				case DxKeys.Tab:
					if (_fvp.OutlinePanelVisible)
					{
						_fvp.OutlinePanel.Focus();
						e.Handled = true;
					}
					break;
				case DxKeys.Control | DxKeys.T:
				case DxKeys.Escape:
					_fvp.ShowThumbnails = false;
					e.Handled = true;
					break;
				case DxKeys.Enter:
					// Enter with no selection is consumed without effect.
					if (selIndex >= 0)
					{
						// 次の描画で処理
						_fvp.ShowThumbnails = false;
						_fvp.SetTargetPageIndex(selIndex);
					}
					e.Handled = true;
					break;
				case DxKeys.Home:
					SelectedIndex = 0;
					e.Handled = true;
					break;
				case DxKeys.End:
					SelectedIndex = Elements.Count - 1;
					e.Handled = true;
					break;
				case DxKeys.Up:
					// Up at index 0 stays at 0.
					if (selIndex <= 0)
						SelectedIndex = 0;
					else if (!isVertical)
						SelectedIndex = selIndex - 1;
					else
						PrevRow(selIndex);
					e.Handled = true;
					break;
				case DxKeys.Down:
					if (selIndex < 0)
						SelectedIndex = 0;
					else if (!isVertical)
						SelectedIndex = selIndex + 1;
					else
						NextRow(selIndex);
					e.Handled = true;
					break;
				case DxKeys.Left:
					if (selIndex >= 0)
					{
						if (!RightToLeft)
						{
							if (!isVertical)
								PrevColumn(selIndex);
							else if (selIndex > 0)
								SelectedIndex = selIndex - 1;
						}
						else
						{
							if (!isVertical)
								NextColumn(selIndex);
							else
								SelectedIndex = selIndex + 1;
						}
					}
					else
					{
						SelectedIndex = 0;
					}
					e.Handled = true;
					break;
				case DxKeys.Right:
					if (selIndex < 0)
					{
						SelectedIndex = 0;
					}
					else if (!RightToLeft)
					{
						if (!isVertical)
							NextColumn(selIndex);
						else
							SelectedIndex = selIndex + 1;
					}
					else
					{
						if (!isVertical)
							PrevColumn(selIndex);
						else if (selIndex > 0)
							SelectedIndex = selIndex - 1;
					}
					e.Handled = true;
					break;
				case DxKeys.PageUp:
					if (selIndex < 0)
					{
						SelectedIndex = 0;
					}
					else
					{
						if (!isVertical)
							PrevPageH(selIndex);
						else
							PrevPageV(selIndex);
					}
					e.Handled = true;
					break;
				case DxKeys.PageDown:
					if (selIndex < 0)
					{
						SelectedIndex = 0;
					}
					else
					{
						if (!isVertical)
							NextPageH(selIndex);
						else
							NextPageV(selIndex);
					}
					e.Handled = true;
					break;
			}
		}

		/// <summary>
		/// Skips back past the run of elements sharing this PixelLeft, then picks, within the
		/// previous run, the element whose centre is nearest by squared distance. From a centre at
		/// (300,150), candidates at (100,50), (100,150) and (100,250) give (100,150). In the first
		/// run nothing changes.
		/// </summary>
		void PrevColumn(int n)
		{
			var elements = Elements;
			var pixelLeft = elements[n].PixelLeft;
			var actualSize = elements[n].Bounds.Center;
			--n;
			for (; n >= 0 && elements[n].PixelLeft == pixelLeft; --n)
				;
			if (n >= 0)
			{
				// The scan goes down in index and replaces only on a strictly smaller distance, so
				// a tie keeps the higher index.
				float dist = actualSize.DistanceSquared(elements[n].Bounds.Center);
				pixelLeft = elements[n].PixelLeft;
				for (var n2 = n - 1; n2 >= 0 && elements[n2].PixelLeft == pixelLeft; --n2)
				{
					float dist2 = actualSize.DistanceSquared(elements[n2].Bounds.Center);
					if (dist > dist2)
					{
						dist = dist2;
						n = n2;
					}
				}
				SelectedIndex = n;
			}
		}

		/// <summary>
		/// Mirror of PrevColumn: skips forward past the current run of equal PixelLeft and picks
		/// the nearest centre in the next run; in the last run nothing changes.
		/// </summary>
		void NextColumn(int n)
		{
			var elements = Elements;
			var pixelLeft = elements[n].PixelLeft;
			var actualSize = elements[n].Bounds.Center;
			++n;
			for (; n < elements.Count && elements[n].PixelLeft == pixelLeft; ++n)
				;
			if (n < elements.Count)
			{
				float dist = actualSize.DistanceSquared(elements[n].Bounds.Center);
				pixelLeft = elements[n].PixelLeft;
				for (var n2 = n + 1; n2 < elements.Count && elements[n2].PixelLeft == pixelLeft; ++n2)
				{
					float dist2 = actualSize.DistanceSquared(elements[n2].Bounds.Center);
					if (dist > dist2)
					{
						dist = dist2;
						n = n2;
					}
				}
				SelectedIndex = n;
			}
		}

		/// <summary>
		/// Same nearest-centre search as PrevColumn, with runs of equal PixelTop forming rows.
		/// </summary>
		void PrevRow(int n)
		{
			var elements = Elements;
			var pixelTop = elements[n].PixelTop;
			var actualSize = elements[n].Bounds.Center;
			--n;
			for (; n >= 0 && elements[n].PixelTop == pixelTop; --n)
				;
			if (n >= 0)
			{
				float dist = actualSize.DistanceSquared(elements[n].Bounds.Center);
				pixelTop = elements[n].PixelTop;
				for (var n2 = n - 1; n2 >= 0 && elements[n2].PixelTop == pixelTop; --n2)
				{
					float dist2 = actualSize.DistanceSquared(elements[n2].Bounds.Center);
					if (dist > dist2)
					{
						dist = dist2;
						n = n2;
					}
				}
				SelectedIndex = n;
			}
		}

		/// <summary>
		/// Mirror of PrevRow: moves to the nearest element in the next run of equal PixelTop.
		/// </summary>
		void NextRow(int n)
		{
			var elements = Elements;
			var pixelTop = elements[n].PixelTop;
			var actualSize = elements[n].Bounds.Center;
			++n;
			for (; n < elements.Count && elements[n].PixelTop == pixelTop; ++n)
				;
			if (n < elements.Count)
			{
				float dist = actualSize.DistanceSquared(elements[n].Bounds.Center);
				pixelTop = elements[n].PixelTop;
				for (var n2 = n + 1; n2 < elements.Count && elements[n2].PixelTop == pixelTop; ++n2)
				{
					float dist2 = actualSize.DistanceSquared(elements[n2].Bounds.Center);
					if (dist > dist2)
					{
						dist = dist2;
						n = n2;
					}
				}
				SelectedIndex = n;
			}
		}

		/// <summary>
		/// Moves back about one viewport: panWidth is the viewer's pixel width less the zoomed
		/// LinkOverpan width. Walking back, it stops at the first element whose left edge lies more
		/// than panWidth before the current right edge, mirrored for RightToLeft. With panWidth 500
		/// and right edge 1000, lefts of 600 then 450 stop at 450, since 550 &gt; 500.
		/// </summary>
		void PrevPageH(int n)
		{
			var elements = Elements;
			var panWidth = _fvp.ThumbViewer.PixelWidth - _fvp.ThumbViewer.ActualZoom * _fvp.LinkOverpan.Width;
			if (!RightToLeft)
			{
				// 右が見えている端のアイテムなら左だけをみて
				var right = elements[n].PixelRight;
				--n;
				for (; n >= 0; --n)
				{
					if (right - elements[n].PixelLeft > panWidth)
						break;
				}
			}
			else
			{
				var left = elements[n].PixelLeft;
				--n;
				for (; n >= 0; --n)
				{
					if (elements[n].PixelRight - left > panWidth)
						break;
				}
			}

			// Running off the start selects index 0; otherwise the index moves to the lowest index
			// in the found element's run of equal PixelLeft.
			if (n < 0)
				n = 0;
			else
			{
				var pixelLeft = elements[n].PixelLeft;
				--n;
				for (; n >= 0 && elements[n].PixelLeft == pixelLeft; --n)
					;
				++n;
			}
			SelectedIndex = n;
		}

		/// <summary>
		/// Walks forward to the first element reaching more than panWidth past the current left
		/// edge, mirrored for RightToLeft, with no snap to a run. Running off the end leaves n
		/// equal to Count, which SelectedIndex clamps to the last index.
		/// </summary>
		void NextPageH(int n)
		{
			var elements = Elements;
			var panWidth = _fvp.ThumbViewer.PixelWidth - _fvp.ThumbViewer.ActualZoom * _fvp.LinkOverpan.Width;
			if (!RightToLeft)
			{
				// 左が見えている端のアイテムなら右だけを見て
				var left = elements[n].PixelLeft;
				++n;
				for (; n < elements.Count; ++n)
				{
					if (elements[n].PixelRight - left > panWidth)
						break;
				}
			}
			else
			{
				var right = elements[n].PixelRight;
				++n;
				for (; n < elements.Count; ++n)
				{
					if (right - elements[n].PixelLeft > panWidth)
						break;
				}
			}
			SelectedIndex = n;
		}

		/// <summary>
		/// Vertical form of PrevPageH: finds the first earlier element whose top lies more than one
		/// viewport height above the current bottom, then moves to the lowest index in its run of
		/// equal PixelTop.
		/// </summary>
		void PrevPageV(int n)
		{
			var elements = Elements;
			var panHeight = _fvp.ThumbViewer.PixelHeight - _fvp.ThumbViewer.ActualZoom * _fvp.LinkOverpan.Height;
			// 上端のアイテムなら下端をみて
			var bottom = elements[n].PixelBottom;
			--n;
			for (; n >= 0; --n)
			{
				if (bottom - elements[n].PixelTop > panHeight)
					break;
			}

			if (n < 0)
				n = 0;
			else
			{
				var pixelTop = elements[n].PixelTop;
				--n;
				for (; n >= 0 && elements[n].PixelTop == pixelTop; --n)
					;
				++n;
			}
			SelectedIndex = n;
		}

		/// <summary>
		/// Vertical form of NextPageH: selects the first element whose bottom reaches more than one
		/// viewport height past the current top, clamped at the end.
		/// </summary>
		void NextPageV(int n)
		{
			var elements = Elements;
			var panHeight = _fvp.ThumbViewer.PixelHeight - _fvp.ThumbViewer.ActualZoom * _fvp.LinkOverpan.Height;
			// 上端のアイテムなら下端をみて
			var top = elements[n].PixelTop;
			++n;
			for (; n < elements.Count; ++n)
			{
				if (elements[n].PixelBottom - top > panHeight)
					break;
			}
			SelectedIndex = n;
		}

		/// <summary>
		/// Any press focuses the panel before base handling, so the selection keys work afterwards.
		/// </summary>
		internal override void OnPointerEvent(DxPointerEventArgs e)
		{
			if (e.EventType == DxPointerEventType.Pressed)
			{
				Focus(); // リング内でもフォーカスを得るために
			}
			base.OnPointerEvent(e);
		}
	}
}
