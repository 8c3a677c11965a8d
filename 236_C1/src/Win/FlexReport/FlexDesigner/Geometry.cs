/*
 * Computes the designer's layout rectangles and left padding from the indicator strip preference
 * and the owner's content rectangle. Update reads UserPrefs._indicatorStripVisibility and the
 * owner's CaptionsVisibility to decide whether the left indicator strip shows. It then places the
 * two rulers, the report selector square and the strip around ContentRect, and finally pushes the
 * padding back to the owner. The public fields hold the results of the last Update for other code
 * to read; they stay empty until Update runs with a non-null owner.
 */
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Util.DX;
using C1.Win.C1Document;
using C1.Win.C1Document.Info;
using C1.Win.C1Document.Util;
using C1.Win.CalviNix.Scrollable;
using C1.Win.Interop;
using DXR = C1.Win.C1Document.Util.DXRendererRect;
using DXRC = C1.Win.C1Document.Util.DXRendererRectCollection;
using RI = C1.Win.C1Document.RenderInterface;
using SD = System.Drawing;

namespace C1.Win.FlexReport.FlexDesigner
{
	internal class Geometry
	{
		#region const and empty
		public bool  _leftIndicatorVisible;

		public const int BarCaptionHeight = 18;
		public const int CapSecCollapseWidth = 20;
		public const int CapBandCollapsWidth = 16;

		public const int BarCaptionOffX = 6;

		public const int ScrollBarWidth = 16;
		public const int ScrollPad = 4;
		public const int ScrollSmallChange = 4;
		
		public const int BrickHitSensitivity = 4;
		public const int BrickInplaceEditSensitivityX = 12;
		public const int BrickInplaceEditSensitivityY = 8;

		public const int MoveHandleOffX = 5;
		public const int MoveHandleOffY = -6;
		public const int MoveHandleSize = 14;

		public const int EdgeScrollSensitivity = 8;

		public const int ScrollInAddX = 32;
		public const int ScrollInAddY = 16;

		public const int SnapSensitivity = 8;
		private const int PadLeft = 26;
		public const int PadTop = 26;
		public const int PadRight = 24;
		public const int PadBottom = 24;

		public const float RulerPad = 8f;
		public const float RulerWidth = 14f;
		public const int RulerMouseTrackWidth = 7;

		private const int LeftIndicatorStripLeft = 8;
		public const int LeftIndicatorStripWidth = 8;

		#endregion


		C1FlexReportDesigner _owner;
		/// <summary>
		/// Left padding in pixels; starts at PadLeft and is recomputed by each Update.
		/// </summary>
		public int _padLeft = 26;

		public RectF _topRulerRect = RectF.Empty;
		public RectF _leftRulerRect = RectF.Empty;
		public RectF _reportSelectorRect = RectF.Empty;
		public RectF _leftIndicatorStrip = RectF.Empty;

		public int _leftIndicatorStripWidth = LeftIndicatorStripWidth;

		public Geometry(C1FlexReportDesigner owner) 
		{
			_owner = owner;
		}

		public void Update()
		{
			if (_owner == null)
				return;
			int newWidth = 0;
			switch(UserPrefs._indicatorStripVisibility)
			{
				case AutoOnOff.Auto:
					// In Auto mode the strip shows only when captions are drawn as a hairline or
					// are hidden.
					_leftIndicatorVisible = _owner.CaptionsVisibility == CaptionsVisibility.Hairline || _owner.CaptionsVisibility == CaptionsVisibility.Hidden;
					if (_leftIndicatorVisible) 
					{
						_leftIndicatorStripWidth = LeftIndicatorStripWidth;
						newWidth = LeftIndicatorStripWidth;
					} 
					else
					{
						_leftIndicatorStripWidth = 0;	
						newWidth = 0;
					}
					break;
				case AutoOnOff.On:
					_leftIndicatorStripWidth = LeftIndicatorStripWidth;
					newWidth = LeftIndicatorStripWidth;
					_leftIndicatorVisible = true;
					break;
				case AutoOnOff.Off:
				default:
					_leftIndicatorStripWidth = 0;
					newWidth = 0;
					_leftIndicatorVisible = false;
					break;	
			}

			// The strip width is added twice here, once as newWidth and once as
			// _leftIndicatorStripWidth: with the strip on, 26 + 8 + 8 gives 42; with it off, the
			// padding stays 26.
			_padLeft = PadLeft + newWidth + _leftIndicatorStripWidth;
			// Both rulers sit outside ContentRect, separated from it by RulerPad; the selector
			// square fills the corner where the left ruler's column meets the top ruler's row.
			_topRulerRect = new RectF(
				_owner.ContentRect.X,
				_owner.ContentRect.Y - RulerWidth - RulerPad, 
				_owner.ContentRect.Width, 
				RulerWidth);
			_leftRulerRect = new RectF(
				_owner.ContentRect.X - RulerPad - RulerWidth,
				_owner.ContentRect.Y,
				RulerWidth,
				_owner.ContentRect.Height);
			_reportSelectorRect = new RectF(
				_leftRulerRect.X,
				_topRulerRect.Y,
				RulerWidth,
				RulerWidth);

			if (_leftIndicatorVisible)
			{
				_leftIndicatorStrip = new RectF(
					LeftIndicatorStripLeft,
					_owner.ContentRect.Top,
					_leftIndicatorStripWidth,
					_owner.ContentRect.Height);
			}
			else
			{
				_leftIndicatorStrip = RectF.Empty;				
			}

			_owner.Padding = new Padding(
				_padLeft,
				PadTop,
				PadRight,
				PadBottom);
			
			
		}

		/// <summary>
		/// Has no owner, so Update on it returns at once and its rectangles stay empty.
		/// </summary>
		public static readonly Geometry Empty = new Geometry(null);
		
	}
}
