/*
 * Declares what a host control gives the toolkit's elements: Direct2D, DirectWrite and WIC
 * factories, a main and an extra device with contexts, shared resources, pointer and focus
 * elements, styles, layout, animations, bitmap loading and scroll-viewer panning.
 */
using System;

namespace BELVIVAN.DxToolkit
{
	internal interface IDxHostControl
	{
		Util.DX.Direct2D.Factory1 D2DFactory { get; }

		DxResources IndependentResources { get; }

		Util.DX.WIC.ImagingFactory2 WICFactory { get; }

		Util.DX.DirectWrite.Factory1 DWFactory { get; }

		Util.DX.DirectWrite.RenderingParams RenderingParams { get; }

		Util.DX.Direct2D.Device D2DDevice { get; }

		/// <summary>
		/// Unlike the other device members, the context is settable, so callers can swap it.
		/// </summary>
		Util.DX.Direct2D.DeviceContext DeviceContext { get; set; }

		DxResources DeviceResources { get; }

		Util.DX.Direct2D.Device D2DExtraDevice { get; }

		Util.DX.Direct2D.DeviceContext D2DExtraContext { get; }

		Util.DX.Direct2D.Factory1 D2DExtraFactory { get; }

		long LastTick { get; }

		DxAnimation PullOutAnimation(DxElement element, int animationID);

		void AddAnimation(DxAnimation animation);

		Util.DX.Direct2D.SolidColorBrush SolidBrush { get; }

		bool HitTestFromTouch { get; }

		/// <summary>
		/// Hot, capture, pressed and focused elements are separate, settable slots, so one element
		/// can hold several roles at once.
		/// </summary>
		DxElement HotElement { get; set; }

		DxElement CaptureElement { get; set; }

		DxElement PressedElement { get; set; }

		DxElement FocusedElement { get; set; }

		void EnsureHasFocus();

		DxStyleSet StyleSet { get; }

		void OnStyleSetChanged(DxStyleChangeAction action);

		bool RightToLeft { get; }

		bool Enabled { get; }

		bool Visible { get; }

		bool DirtyLayout { get; }

		void UpdateRootLayout(bool hostResized);

		/// <summary>
		/// Settable so that callers can both report and clear a lost device.
		/// </summary>
		bool DeviceLost { get; set; }

		void Invalidate();

		/// <summary>
		/// Reports success through the return value, with the rectangle in the out parameter.
		/// </summary>
		bool GetElementBounds(DxElement element, bool cropped, out Util.DX.RectF bounds);

		/// <summary>
		/// Loads by resource name, with the Guid selecting the container format; the overload below
		/// takes a ready decoder.
		/// </summary>
		Util.DX.Direct2D.Bitmap LoadBitmap(string resourceName, Guid formatGuid);

		Util.DX.Direct2D.Bitmap LoadBitmap(Util.DX.WIC.BitmapDecoder decoder);

		DxScrollViewer ManipulatedScrollViewer { get; }

		bool InActiveZoomMode { get; }

		bool SVDoubleBuffered { get; set; }

		void SetPanViewer(DxScrollViewer sv, DxPanCursor panCursor);
	}
}
