/*
 * Holds the designer's layout constants and recomputes the non-client rectangles around the report
 * content: the top and left rulers, the report selector square at their corner, and an optional
 * indicator strip at the far left. Update reads the indicator-strip preference and the owner's
 * caption visibility, then derives the left padding. It builds each rectangle from the owner's
 * ContentRect as it stands at that moment and finally pushes the padding back to the owner.
 * Rectangles stay Empty until Update runs, and they go stale when ContentRect changes until Update
 * is called again.
 */
using C1.Util.DX;
using System.Windows.Forms;

namespace C1.Win.FlexReport.FlexDesigner
{
    class Geometry
    {
        #region ** fields

        C1FlexReportDesigner _owner;

        #region designer's layout constanst

        /// <summary>
        /// Left padding actually applied. Update overwrites it with PadLeft plus the strip width
        /// counted twice, so it is 26 with no strip and 42 with an 8-unit strip.
        /// </summary>
        public int _padLeft = 26;

        public bool _leftIndicatorVisible;
        public const int BarCaptionHeight = 18;

        // "Tower" - special white strip on the left that contains 
        // selectors for bands and sections
        public const int CapSecCollapseWidth = 20;
        public const int CapBandCollapsWidth = 16;

        // paddings
        public const int BarCaptionOffX = 6;

        // designer scroll bars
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

        public C1.Util.DX.RectF _topRulerRect = C1.Util.DX.RectF.Empty;
        public C1.Util.DX.RectF _leftRulerRect = C1.Util.DX.RectF.Empty;
        public C1.Util.DX.RectF _reportSelectorRect = C1.Util.DX.RectF.Empty;
        public C1.Util.DX.RectF _leftIndicatorStrip = C1.Util.DX.RectF.Empty;

        /// <summary>
        /// Current strip width: 8 when the strip is shown and 0 otherwise. Update resets it on each
        /// call.
        /// </summary>
        public int _leftIndicatorStripWidth = 8;

        public const int SnapSensitivity = 8;
        // "page wall" around report presentation
        const int PadLeft = 26;
        public const int PadTop = 26;
        public const int PadRight = 24;
        public const int PadBottom = 24;
        public const float RulerPad = 8;
        public const float RulerWidth = 14;
        public const int RulerMouseTrackWidth = 7;
        const int LeftIndicatorStripLeft = 8;
        public const int LeftIndicatorStripWidth = 8;

        #endregion
        #endregion

        #region ** ctor

        public Geometry(C1FlexReportDesigner owner)
        {
            _owner = owner;
        }
        #endregion

        #region ** object model

        public void Update()
        {
            // On an owner-less instance such as Empty this returns at once, leaving every
            // rectangle and width as initialized.
            if (_owner == null)
                return;

            int lisTotalWidth = 0;
            // Off and any unrecognized value fall through to the default branch and hide the
            // strip. Auto shows the strip only when captions are Hairline or Hidden.
            switch (UserPrefs._indicatorStripVisibility)
            {
                case AutoOnOff.Auto:
                    _leftIndicatorVisible = _owner.CaptionsVisibility == CaptionsVisibility.Hairline || _owner.CaptionsVisibility == CaptionsVisibility.Hidden;
                    if (_leftIndicatorVisible)
                    {
                        _leftIndicatorStripWidth = 8;
                        lisTotalWidth = 8;
                    }
                    else
                    {
                        _leftIndicatorStripWidth = 0;
                        lisTotalWidth = 0;
                    }
                    break;
                case AutoOnOff.On:
                    _leftIndicatorStripWidth = 8;
                    lisTotalWidth = 8;
                    _leftIndicatorVisible = true;
                    break;
                case AutoOnOff.Off:
                default:
                    _leftIndicatorStripWidth = 0;
                    lisTotalWidth = 0;
                    _leftIndicatorVisible = false;
                    break;
            }

            // With the strip shown this is 26 + 8 + 8 = 42; with it hidden it is 26 + 0 + 0 = 26.
            _padLeft = PadLeft + lisTotalWidth + _leftIndicatorStripWidth;

            // update non-client rects
            // topRuler
            _topRulerRect = new C1.Util.DX.RectF(_owner.ContentRect.X, _owner.ContentRect.Y - RulerWidth - RulerPad, _owner.ContentRect.Width, RulerWidth);

            // leftRuler 
            _leftRulerRect = new C1.Util.DX.RectF(_owner.ContentRect.X - RulerPad - RulerWidth, _owner.ContentRect.Y, RulerWidth, _owner.ContentRect.Height);

            // Both rulers sit outside ContentRect, offset by RulerWidth + RulerPad = 22. The
            // selector square takes the left ruler's X and the top ruler's Y, so it must be built
            // after both rulers.
            _reportSelectorRect = new C1.Util.DX.RectF(_leftRulerRect.X, _topRulerRect.Y, RulerWidth, RulerWidth);

            // left indicator strip
            if (_leftIndicatorVisible)
            {
                // The strip has a fixed left edge of 8 and spans the full content height.
                _leftIndicatorStrip = new C1.Util.DX.RectF(LeftIndicatorStripLeft, _owner.ContentRect.Top, _leftIndicatorStripWidth, _owner.ContentRect.Height);
            }
            else
            {
                _leftIndicatorStrip = C1.Util.DX.RectF.Empty;
            }

            // Setting the padding is the last step, after every rectangle has been derived from
            // the current ContentRect. Top, right and bottom are fixed at 26, 24 and 24.
            _owner.Padding = new Padding(_padLeft, 26, 24, 24);
        }
        /// <summary>
        /// Shared placeholder with no owner. Update on it returns immediately, so its rectangles
        /// stay Empty.
        /// </summary>
        public readonly static Geometry Empty = new Geometry(null);
        #endregion
    }
}
