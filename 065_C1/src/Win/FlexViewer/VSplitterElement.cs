/*
 * A vertical splitter element lets the user drag to resize either the parameter panel or the
 * outline panel of its host SelbeVexPane. Left-button mouse events and touch manipulations both go
 * to the same press, move and release handlers. A press records the start x and the panel's width
 * and turns off double buffering on the active viewer. Each move sets the width from the offset
 * since the press, and a release turns buffering back on.
 */
using System;
using System.Linq;
using C1.Util.DX;
using C1.Win.DxToolkit;
using C1.Win.Touch;
using Direct2D = C1.Util.DX.Direct2D;

namespace C1.Win.FlexViewer {
	internal class VSplitterElement : DxElement, ITouchDestination {
		int _clickedX;
		float _initialWidth;
		DxScrollViewer _sv;
		bool _forParams;

		internal VSplitterElement(bool forParams) {
			_forParams = forParams;
		}

		internal override int Cursor {
			get {
				return 6;
			}
		}

		internal override bool HitTestable {
			get {
				return true;
			}
		}

		internal override bool CanCapture {
			get {
				return true;
			}
		}

		//ITouchDestination Methods

		void ITouchDestination.StartManipulation(TouchManipulation mp) {
			// Scales the touch origin by zoom over the DPI factor and rounds half up, so touch
			// feeds the same client-pixel x that the mouse path passes.
			float actualK = ActualZoom / DxConst.DpiK;
			mp.Configuration.SupportedManipulations = Manipulations.TranslateX;
			HandlePointerPressed((int)(mp.OriginX * actualK + 0.5f));
		}

		void ITouchDestination.ProcessManipulation(TouchManipulation mp) {
			if (mp.End) {
				HandlePointerReleased();
			} else {
				float actualK = ActualZoom / DxConst.DpiK;
				HandlePointerMoved((int)(mp.OriginX * actualK + 0.5f));
			}
		}

		internal override void OnPointerEvent(DxPointerEventArgs e) {
			if (e.FromMouse) {
				switch (e.EventType) {
					case DxPointerEventType.Pressed:
						if (e.LeftButton) {
							HandlePointerPressed(e.ClientX);
							e.Handled = true;
						}
						break;
					case DxPointerEventType.Released:
						if (e.LeftButton) {
							HandlePointerReleased();
							e.Handled = true;
						}
						break;
					case DxPointerEventType.Moved:
						if (e.LeftButton) {
							HandlePointerMoved(e.ClientX);
							e.Handled = true;
						}
						break;
				}
			}
			base.OnPointerEvent(e);
		}

		internal override void Render(float offsetX, float offsetY, RectF clipRect) {
			RectF bounds = Bounds;
			bounds.Offset(offsetX, offsetY);
			clipRect.IntersectFast(ref bounds);
			if (clipRect.HasSpace) {
				var hc = HostControl;
				SelbeVexPane pane = (SelbeVexPane)hc;
				// A fully transparent splitter color skips drawing.
				if (pane.SplitterColor.A != 0) {
					Direct2D.SolidColorBrush brush = hc.SolidBrush;
					brush.SetColor(new ColorF(pane.SplitterColor));
					((Direct2D.RenderTarget)hc.DeviceContext).FillRectangle(clipRect, brush);
				}
			}
		}

		void HandlePointerPressed(int clientX) {
			_clickedX = clientX;
			SelbeVexPane pane = (SelbeVexPane)HostControl;
			// The width is captured once, so each move works from the press position and changes
			// do not pile up.
			_initialWidth = _forParams ? pane.ParamPanelWidth : pane.OutlinePanelWidth;
			_sv = pane.ThumbViewActive ? pane.ThumbViewer : pane.PageViewer;
			_sv.DoubleBuffered = false;
		}

		void HandlePointerReleased() {
			_sv.DoubleBuffered = true;
			_sv = null;
		}

		void HandlePointerMoved(int clientX) {
			SelbeVexPane pane = (SelbeVexPane)HostControl;
			// For example, a 30-pixel drag at zoom 1.5 gives a delta of 20. Right-to-left layout
			// flips its sign.
			float delta = (clientX - _clickedX) / ActualZoom;
			if (RightToLeft) {
				delta = -delta;
			}
			int width = pane.Width;
			if (_forParams == false) {
				// A Near panel grows with delta and a far one shrinks: from 200, delta 20 gives
				// 220 or 180.
				int widthO = DxTool.Round(pane.OutlinePanelAlignment == FlexViewerPanelAlignment.Near ? _initialWidth + delta : _initialWidth - delta);
				if (widthO < 150) widthO = 150;
				if (pane.ParamPanelVisible) {
					width -= pane.ParamPanelWidth;
				}
				// The cap is applied after the 150 floor, so it wins when the pane is narrow.
				pane.OutlinePanelWidth = Math.Min(widthO, width - 260);//260 ~ min width for PageViewer
			} else {
				int widthP = DxTool.Round(pane.ParamPanelAlignment == FlexViewerPanelAlignment.Near ? _initialWidth + delta : _initialWidth - delta);
				if (widthP < 120) widthP = 120;
				if (pane.OutlinePanelVisible) {
					width -= pane.OutlinePanelWidth;
				}
				pane.ParamPanelWidth = Math.Min(widthP, width - 260);//260 ~ min width for PageViewer
			}
		}
	}
}
