/*
 * Paints the designer's overlay chrome: snap and guide lines while a selection is moved or
 * resized, the left indicator strip beside the bands, and the horizontal and vertical rulers. All
 * drawing goes through the shared `_solidBrush`, whose colour is set just before each stroke or
 * fill, so the order of `SetColor` calls and draws matters. Ruler and strip code resets the
 * context to the identity transform and pushes an axis-aligned clip, then pops it when done, so
 * nothing spills outside that area. Per-band work is handed to `DrawBandsLoop` as a callback that
 * receives the band index and its top offset. The vertical ruler restarts its tick numbering from
 * each band's starting measurement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.FlexReport.FlexDesigner;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DirectWrite;

namespace C1.Win.FlexReport
{
    public partial class C1FlexReportDesigner : DxControlBase, FlexDesigner.IRenderResourcesProvider
    {
        #region painting

        /// <summary>
        /// Strokes a line across the whole `ContentRect` through one edge of `curr`: vertical at
        /// its X for `Left`/`Right`, horizontal at its Y for `Top`/`Bottom`. The line takes
        /// whatever colour `_solidBrush` currently holds, so callers set the colour first.
        /// </summary>
        private void DrawGuideLine(DeviceContext dc, RectF curr, SidesEnum side)
        {
            Point2F p1, p2;

            switch (side)
            {
                case SidesEnum.Left:
                    p1 = new Point2F(curr.Left, ContentRect.Top);
                    p2 = new Point2F(curr.Left, ContentRect.Bottom);
                    break;
                case SidesEnum.Top:
                    p1 = new Point2F(ContentRect.Left, curr.Top);
                    p2 = new Point2F(ContentRect.Right, curr.Top);
                    break;
                case SidesEnum.Right:
                    p1 = new Point2F(curr.Right, ContentRect.Top);
                    p2 = new Point2F(curr.Right, ContentRect.Bottom);
                    break;
                case SidesEnum.Bottom:
                    p1 = new Point2F(ContentRect.Left, curr.Bottom);
                    p2 = new Point2F(ContentRect.Right, curr.Bottom);
                    break;
                default:
                    // Any other side value collapses both ends to `Point2F.Empty`, which gives a
                    // zero-length line but keeps both points definitely assigned.
                    p1 = p2 = Point2F.Empty;
                    break;
            }

            dc.DrawLine(p1, p2, _solidBrush);
        }

        /// <summary>
        /// Draws the snap feedback for one side of the primary selection. The guide line through
        /// `bounds` is drawn only once, in the colour of whichever snap kind comes first in
        /// `infos`. Each info may then add a highlight on the brick or band it snapped to.
        /// </summary>
        private void DrawSnapGuides(DeviceContext dc, List<MouseOpSelectionMoveOrResize.SnapInfo> infos, SidesEnum side, RectF bounds)
        {
            // Several infos can target the same side; this flag keeps the shared guide line from
            // being redrawn in a later entry's colour.
            bool guideLinePainted = false;

            foreach (var info in infos)
            {
                switch (info.Kind)
                {
                    case MouseOpSelectionMoveOrResize.SnapKind.Side:
                        if (!guideLinePainted)
                        {
                            _solidBrush.SetColor(Theme.SnapSideGuideColor);
                            DrawGuideLine(dc, bounds, side);
                            guideLinePainted = true;
                        }
                        // A `BrickIdx` of -1 skips the highlight. Otherwise the target brick's
                        // client rectangle gets its `TargetSide` stroked 4 units wide.
                        if (info.BrickIdx != -1)
                        {
                            _solidBrush.SetColor(Theme.SnapSideHiliteColor);
                            var rect = BrickToClient(info.BandIdx, info.BrickIdx);
                            DesignerUtil.DrawRectSide(dc, ref rect, info.TargetSide, _solidBrush, 4f);
                        }
                        break;
                    case MouseOpSelectionMoveOrResize.SnapKind.Pad:
                        if (!guideLinePainted)
                        {
                            _solidBrush.SetColor(Theme.SnapPadGuideColor);
                            DrawGuideLine(dc, bounds, side);
                            guideLinePainted = true;
                        }
                        // Pad snaps with a brick target highlight that brick and draw a pad guide
                        // against its rectangle. Without a brick but with a band, the pad guide is
                        // drawn against the band's client rectangle instead, with the final flag
                        // set to true.
                        if (info.BrickIdx != -1)
                        {
                            _solidBrush.SetColor(Theme.SnapPadHiliteColor);
                            var rect = BrickToClient(info.BandIdx, info.BrickIdx);
                            DesignerUtil.DrawRectSide(dc, ref rect, info.TargetSide, _solidBrush, 4f);

                            // The highlight just changed the brush colour, so the guide colour
                            // must be restored before the pad guide is drawn.
                            _solidBrush.SetColor(Theme.SnapPadGuideColor);
                            DrawPadSnapGuideLine(dc, bounds, rect, side, false);
                        }
                        else if (info.BandIdx != -1)
                        {
                            _solidBrush.SetColor(Theme.SnapPadGuideColor);
                            DrawPadSnapGuideLine(dc, bounds, BandToClient(info.BandIdx, false), side, true);
                        }
                        break;
                    // Grid snaps have no target object, so only the shared guide line is drawn.
                    case MouseOpSelectionMoveOrResize.SnapKind.Grid:
                        if (!guideLinePainted)
                        {
                            _solidBrush.SetColor(Theme.SnapGridGuideColor);
                            DrawGuideLine(dc, bounds, side);
                            guideLinePainted = true;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Applies `transform` to the context, then draws full-span guide lines through all four
        /// edges of every selected brick. After that it draws the snap guides around the primary
        /// selection.
        /// </summary>
        private void DrawMouseOpGuides(DeviceContext dc, Matrix3x2 transform)
        {
            dc.SetTransform(ref transform);

            _solidBrush.SetColor(Theme.MouseMoveResizeGuideColor);

            // Selected items whose `IsBrick` is false get no guide lines.
            foreach (var bb in _selector.SelectedItems.Where(bb_ => bb_.IsBrick))
            {
                var rect = BrickToClient(bb);
                DrawGuideLine(dc, rect, SidesEnum.Left);    
                DrawGuideLine(dc, rect, SidesEnum.Top);    
                DrawGuideLine(dc, rect, SidesEnum.Right);    
                DrawGuideLine(dc, rect, SidesEnum.Bottom);    
            }

            if (_selector.PrimarySelection.IsBrick)
            {
                // The cast requires the current mouse operation to be a
                // `MouseOpSelectionMoveOrResize`. Any other type throws `InvalidCastException`,
                // and null throws when `_snapInfos` is read.
                var infos = ((MouseOpSelectionMoveOrResize)_currentMouseOp)._snapInfos;
                var bounds = BrickToClient(_selector.PrimarySelection);

                // Each side is checked on its own, so snaps on the left and top edges at the same
                // time both get guides.
                if (infos.HasLeft)
                {
                    DrawSnapGuides(dc, infos.Lefts, SidesEnum.Left, bounds);
                }
                if (infos.HasTop)
                {
                    DrawSnapGuides(dc, infos.Tops, SidesEnum.Top, bounds);
                }
                if (infos.HasRight)
                {
                    DrawSnapGuides(dc, infos.Rights, SidesEnum.Right, bounds);
                }
                if (infos.HasBottom)
                {
                    DrawSnapGuides(dc, infos.Bottoms, SidesEnum.Bottom, bounds);
                }
            }
        }

        /// <summary>
        /// Clips to the strip in untransformed coordinates, then lets `DrawBandsLoop` call
        /// `DrawBandLeftAdornments` for each band, passing the band's transform and top offset.
        /// </summary>
        private void DrawLeftIndicatorStrip(DeviceContext dc, Matrix3x2 baseTransform)
        {
            dc.Transform = Matrix3x2.Identity;
            dc.PushAxisAlignedClip(_geometry._leftIndicatorStrip, AntialiasMode.Aliased);

            DrawBandsLoop(
              dc,
              baseTransform,
              (DeviceContext dc_, Matrix3x2 tr_, int i_, float oy_, Action<DeviceContext, int> d_) =>
              {
                  DrawBandLeftAdornments(dc_, tr_, i_, oy_);
              },
              null,
              false
            );

            // Resetting the transform puts the border in the same untransformed coordinates as the
            // clip rectangle, whatever transform the band loop left on the context.
            dc.Transform = Matrix3x2.Identity;
            _solidBrush.SetColor(Theme.RulerMarkColor);
            dc.DrawRectangle(_geometry._leftIndicatorStrip, _solidBrush);
            dc.PopAxisAlignedClip();
        }

        /// <summary>
        /// Draws the horizontal ruler across the page width and then the vertical ruler band by
        /// band. `rulerDiv` is the on-screen distance between adjacent ticks. Every
        /// `rulerMarks[0].Item1`-th tick carries a number, and every other tick takes its length
        /// from the first table entry whose divisor fits it.
        /// </summary>
        private void DrawRulers(DeviceContext dc, Matrix3x2 baseTransform, bool metric)
        {
            Tuple<int, float>[] rulerMarks;
            float rulerDiv;
            float minDiv;

            if (metric)
            {
                rulerMarks = s_rulerMarksMetric;
                // 96 DIPs per inch divided by 2.54 gives DIPs per centimetre, split into
                // `rulerMarks[0].Item1` ticks and scaled by zoom. For example, with a first entry
                // of 10 at zoom 1, ticks are 96/10/2.54 ≈ 3.78 DIPs apart and a label appears
                // every 37.8 DIPs.
                rulerDiv = 96.0f / rulerMarks[0].Item1 / 2.54f * _zoomFactor;
                // A minor tick is drawn only when its matching divisor exceeds this threshold.
                // Zooming out raises it and hides the finest ticks: at zoom 0.5 it becomes 1.8, so
                // ticks whose only divisor is 1 are skipped.
                minDiv = 0.9f / _zoomFactor;
            }
            else
            {
                rulerMarks = s_rulerMarksImperial;
                rulerDiv = 96f / rulerMarks[0].Item1 * _zoomFactor;
                minDiv = 1.1f / _zoomFactor;
            }

            // lambda: find the first tick kind that divides the mark
            Func<int, Tuple<int, float>> findRulerMark = (int mark) =>
            {
                // Entries are tried in array order. `First` throws if no entry divides the index,
                // so the table needs a divisor for every tick index.
                return rulerMarks.First(t_ => mark % t_.Item1 == 0);
            };

            #region these declarations used to draw the mouse-tracking line on the rulers

            // The mouse position is converted to client coordinates. Track lines are drawn only
            // when the option is on, the pointer is inside the content, and no move or resize is
            // running.
            var p = PointToClient(MousePosition);
            bool drawMouseTrackInLines = TrackMouseOnRulers && ContentRect.Contains(p.X, p.Y) && !(_currentMouseOp is MouseOpSelectionMoveOrResize);

            #endregion

            // A single text format serves the labels of both rulers and is disposed only after the
            // vertical ruler is finished.
            var fmt = TextFormat.Create(DWFactory, Theme.RulerFontFamily, null, FontWeight.Thin, FontStyle.Normal, FontStretch.UltraCondensed, Theme.RulerFontSize, System.Globalization.CultureInfo.CurrentUICulture.Name);
            // Draw hor ruler
            RectF trect = _geometry._topRulerRect;
            dc.Transform = Matrix3x2.Identity;
            dc.PushAxisAlignedClip(trect, AntialiasMode.Aliased);

            dc.Clear(Theme.RulerOutBackColor);
            _solidBrush.SetColor(Theme.RulerOutBorderColor);
            dc.DrawRectangle(trect, _solidBrush);

            // draw printable rect on the ruler

            float pageWidth, workWidth, workHeight; int columns;
            // `pageWidth` is one column's width in zoomed DIPs, and `workWidth` spans all columns.
            // `workHeight` holds the page width minus the left and right margins; it is used below
            // to place the page-side marker.
            if (Report != null)
            {
                Layout lt = Report.Layout;
                columns = lt.Columns;
                pageWidth = DesignerUtil.TwipsToDips(lt.Width) * _zoomFactor;
                workWidth = pageWidth * columns;
                workHeight = DesignerUtil.TwipsToDips(lt.PageSize.Width - lt.MarginLeft - lt.MarginRight) * _zoomFactor;
            }
            else
            {
                columns = 1;
                // Without a report, a single column is assumed and all three widths fall back to
                // 816 zoomed DIPs.
                workWidth = pageWidth = workHeight = 816f * _zoomFactor;
            }


            // Offsetting by `_tlOffset.X` lines up the ruler's zero with the canvas origin, so
            // ticks track horizontal scrolling.
            RectF workRect = new RectF(trect.X + _tlOffset.X, trect.Y, workWidth, trect.Height);
            _solidBrush.SetColor(Theme.RulerBackColor);
            dc.FillRectangle(workRect, _solidBrush);
            _solidBrush.SetColor(Theme.RulerInnerBorderColor);
            dc.DrawRectangle(workRect, _solidBrush);

            // If resizing or moving the primary selection on the canvas,
            // draw a track line on the hor ruler.
            if (_currentMouseOp is MouseOpSelectionMoveOrResize)
            {
                DrawPrimSelectionTrackOnHRuler(dc);
            }

            // draw text labels and tick marks
            int tick = 0;
            // `x` advances one `rulerDiv` per tick from the ruler's zero to the right edge of the
            // content, and `tick` counts the ticks as they go.
            for (var x = trect.X + _tlOffset.X; x <= ContentRect.Right; x += rulerDiv, tick++)
            {
                if (tick % rulerMarks[0].Item1 == 0)
                {
                    var nMarks = tick / rulerMarks[0].Item1;
                    // Tick zero gets neither a label nor a big mark.
                    if (nMarks != 0)
                    {
                        TextLayout1 txtLay = TextLayout1.Create(DWFactory, nMarks.ToString(), fmt, float.PositiveInfinity, float.PositiveInfinity);
                        txtLay.SetMaxHeight(trect.Height);
                        txtLay.SetTextAlignment(C1.Util.DX.DirectWrite.TextAlignment.Leading);
                        TextMetrics metrics; txtLay.GetMetrics(out metrics);

                        _solidBrush.SetColor(Theme.RulerTextColor);
                        // The label is centred on the tick by subtracting half its measured width.
                        // The big mark starts just below the label's height.
                        dc.DrawTextLayout(new Point2F(x - metrics.Width / 2, trect.Top - 1), txtLay, _solidBrush);

                        _solidBrush.SetColor(Theme.RulerBigMarkColor);
                        dc.DrawLine(new Point2F(x, trect.Top + metrics.Height - 3f), new Point2F(x, trect.Bottom - 2f), _solidBrush);

                        // A new layout is created for each label, so it is disposed right after
                        // drawing.
                        txtLay.Dispose();
                    }
                }
                else
                {
                    // The mark's `Item2` gives the tick length, measured upward from the ruler's
                    // bottom.
                    var mark = findRulerMark(tick);
                    if (mark.Item1 > minDiv)
                    {
                        _solidBrush.SetColor(Theme.RulerMarkColor);
                        dc.DrawLine(new Point2F(x, trect.Bottom - mark.Item2), new Point2F(x, trect.Bottom - 2f), _solidBrush);
                    }
                }
            }

            // draw column dividers
            if (columns > 1)
            {
                // A divider icon sits at each multiple of `pageWidth` between columns, centred on
                // that boundary by half its width.
                var colImg = ImageStore.GetIcon(ImageStore.Icons.ColumnDivMarker);
                for (int i = 1; i < columns; i++)
                {
                    RectF rlt = new RectF(trect.X + _tlOffset.X + pageWidth * i - (colImg.Width - 1) / 2, workRect.Top, colImg.Width, colImg.Height);
                    dc.DrawBitmap(colImg.Bitmap, rlt, 1, BitmapInterpolationMode.Linear);
                }
            }

            var pageSideImg = ImageStore.GetIcon(ImageStore.Icons.PageSideMarker);
            // The right edge of the page-side marker lines up with `workHeight` from the ruler
            // zero.
            var pageSide = new RectF(trect.X + _tlOffset.X + workHeight - pageSideImg.Width + 1, workRect.Top, pageSideImg.Width, pageSideImg.Height);
            dc.DrawBitmap(pageSideImg.Bitmap, pageSide, 1, BitmapInterpolationMode.Linear);


            if (drawMouseTrackInLines)
            {
                var p1 = new Point2F(p.X, trect.Top);
                var p2 = new Point2F(p.X, trect.Bottom);
                _solidBrush.SetColor(Theme.RulerMouseTrackColor1);
                // The track line is drawn twice: a 7-unit-wide stroke in the first colour, then a
                // thin line in the second colour on top.
                dc.DrawLine(p1, p2, _solidBrush, 7);
                _solidBrush.SetColor(Theme.RulerMouseTrackColor2);
                dc.DrawLine(p1, p2, _solidBrush);
            }

            _solidBrush.SetColor(Theme.RulerOutBorderColor);
            // The left and right outer borders are drawn last, so they stay above the work area
            // and tick marks.
            dc.DrawLine(new Point2F(trect.Left, trect.Top), new Point2F(trect.Left, trect.Bottom), _solidBrush);
            dc.DrawLine(new Point2F(trect.Right, trect.Top), new Point2F(trect.Right, trect.Bottom), _solidBrush);
            dc.PopAxisAlignedClip();

            //
            // Draw vert ruler
            RectF lrect = _geometry._leftRulerRect;
            dc.Transform = Matrix3x2.Identity;
            dc.PushAxisAlignedClip(lrect, AntialiasMode.Aliased);

            dc.Clear(Theme.RulerOutBackColor);

            // The lambda below updates this value, so after the band loop it holds the bottom of
            // the last band body painted. The side borders further down start there.
            float lastBandBottom = 0f;

            // Paints one band's part of the vertical ruler: the body background, ticks and labels
            // measured from the band's starting value, and then the caption zone on top.
            Action<DeviceContext, Matrix3x2, int, float, Action<DeviceContext, int>> drawVR = (DeviceContext dc_, Matrix3x2 tr_, int ib_, float oy_, Action<DeviceContext, int> d_) =>
            {
                var band = _bands[ib_];
                float caption = band.CaptionHeight;
                float bodyHeight = band.BodyHeight * _zoomFactor;
                RectF brr = new RectF(lrect.X, oy_ + caption, lrect.Width, bodyHeight);

                // The hovered band is highlighted only while no mouse operation is active.
                if (_currentMouseOp == null && _mouseHTI.BandIdx == ib_)
                {
                    _solidBrush.SetColor(Theme.RulerHiliteBackColor);
                    dc_.FillRectangle(brr, _solidBrush);
                    _solidBrush.SetColor(Theme.RulerHiliteBorderColor);
                    dc_.DrawRectangle(brr, _solidBrush);
                }
                else
                {
                    _solidBrush.SetColor(Theme.RulerBackColor);
                    dc_.FillRectangle(brr, _solidBrush);
                    _solidBrush.SetColor(Theme.RulerInnerBorderColor);
                    dc_.DrawRectangle(brr, _solidBrush);
                }

                lastBandBottom = brr.Bottom;

                // If resizing or moving the primary selection on the canvas,
                // draw a track line in the vert ruler.
                if (_currentMouseOp is MouseOpSelectionMoveOrResize)
                {
                    DrawPrimSelectionTrackOnVRuler(dc_, ib_, oy_);
                }


                // Ticks continue from the band's starting measurement. `cmark` becomes the index
                // of the last tick before it, and `off` starts that far above the body top. For
                // example, with `rulerDiv` 3.78 and `bOff` 10, `cmark` is 2, `off` starts at
                // -2.44, and tick 3 falls 1.34 below the body top.
                float bOff = GetBandStartVertRulerMeasurement(ib_);

                // Next tick start.
                var cmark = (int)Math.Ceiling(bOff / rulerDiv);

                // one tick before the band start is painted too
                cmark--;

                // position of that tick
                float bstartDip = cmark * rulerDiv; 

                // The extra unit lets a tick that lands exactly on the body's bottom edge still be
                // drawn.
                float maxOffset = bodyHeight + 1f;

                float bodyTop = oy_ + caption;

                float bodyBottom = bodyTop + bodyHeight;

                _solidBrush.SetColor(Theme.RulerMarkColor);
                for (float off = bstartDip - bOff; off <= maxOffset; off += rulerDiv)
                {
                    float dvVirtOfs;

                    dvVirtOfs = bodyTop + off;

                    // `cmark` is the tick's global index, so labels stay aligned with the rest of
                    // the measurement across bands.
                    if (cmark % rulerMarks[0].Item1 == 0)
                    {

                        int mk = cmark / rulerMarks[0].Item1;

                        using (var txtLay = TextLayout1.Create(DWFactory, mk.ToString(), fmt, float.PositiveInfinity, float.PositiveInfinity))
                        {
                            // The layout is limited to the ruler's width so the label cannot run
                            // past the strip.
                            txtLay.SetMaxWidth(lrect.Width);
                            txtLay.SetMaxHeight(lrect.Width);
                            txtLay.SetTextAlignment(C1.Util.DX.DirectWrite.TextAlignment.Leading);
                            TextMetrics metrics; txtLay.GetMetrics(out metrics);

                            float textOrdinate = dvVirtOfs - metrics.Height / 2;

                            // Is the label to be painted?
                            bool weAreSure;

                            if (caption == 0)
                            {
                                // In a band without a caption, only a zero label at the very top
                                // of the canvas is suppressed. In both branches the label must end
                                // above the body's bottom.
                                weAreSure = (mk > 0 || oy_ != ContentRect.Top + _tlOffset.Y) && textOrdinate + metrics.Height < bodyBottom;
                            }
                            else
                            {   // band with caption: the label must fit inside the band body
                                weAreSure = mk > 0 && textOrdinate > bodyTop && textOrdinate + metrics.Height < bodyBottom;
                            }
                            if (weAreSure)
                            {
                                _solidBrush.SetColor(Theme.RulerTextColor);
                                dc.DrawTextLayout(new Point2F(lrect.Left + 2f, textOrdinate), txtLay, _solidBrush);
                            }

                            _solidBrush.SetColor(Theme.RulerBigMarkColor);
                            // The big mark starts past the label width even when the label itself
                            // was suppressed.
                            dc_.DrawLine(new Point2F(lrect.Left + 4f + metrics.Width, dvVirtOfs), new Point2F(lrect.Right - 2f, dvVirtOfs), _solidBrush);
                        }

                    }
                    else
                    {
                        var mark = findRulerMark(cmark);
                        if (mark.Item1 > minDiv)
                        {
                            _solidBrush.SetColor(Theme.RulerMarkColor);
                            // Minor ticks grow leftward from the ruler's right edge by the mark's
                            // `Item2`.
                            dc_.DrawLine(new Point2F(lrect.Right - mark.Item2, dvVirtOfs), new Point2F(lrect.Right - 2f, dvVirtOfs), _solidBrush);
                        }
                    }

                    // This keeps the tick index in step with `off`, so `cmark` always names the
                    // tick at `dvVirtOfs`.
                    cmark++;
                }

                // Painting caption zone
                if (caption > 0f)
                {
                    // The caption fill is drawn after the ticks, covering the tick painted above
                    // the body top and any label overflow.
                    _solidBrush.SetColor(Theme.RulerOutBackColor);
                    RectF capt = new RectF(lrect.X, oy_, lrect.Width, caption);
                    dc_.FillRectangle(capt, _solidBrush);

                    // outer border of the caption zone
                    _solidBrush.SetColor(Theme.RulerOutBorderColor);
                    dc.DrawLine(new Point2F(capt.Left, capt.Top), new Point2F(capt.Left, capt.Bottom), _solidBrush);
                    dc.DrawLine(new Point2F(capt.Right, capt.Top), new Point2F(capt.Right, capt.Bottom), _solidBrush);
                }


            };

            // The wrapper lets `DrawBandsLoop` invoke `drawVR` once per band.
            DrawBandsLoop(dc, baseTransform, (dc_, tr_, i_, oy_, d_) => { drawVR(dc_, tr_, i_, oy_, d_); }, null, false);

            fmt.Dispose();

            if (drawMouseTrackInLines)
            {
                // No horizontal track line is drawn while the hit test places the pointer in a
                // band caption.
                if (!_mouseHTI.PointInCaption.HasValue)
                {
                    var p1 = new Point2F(lrect.Left, p.Y);
                    var p2 = new Point2F(lrect.Right, p.Y);
                    _solidBrush.SetColor(Theme.RulerMouseTrackColor1);
                    dc.DrawLine(p1, p2, _solidBrush, 7);
                    _solidBrush.SetColor(Theme.RulerMouseTrackColor2);
                    dc.DrawLine(p1, p2, _solidBrush);
                }
            }

            _solidBrush.SetColor(Theme.RulerOutBorderColor);
            dc.DrawLine(new Point2F(lrect.Left, lrect.Top), new Point2F(lrect.Right, lrect.Top), _solidBrush);
            // Below the last band the side borders are drawn from `lastBandBottom` down, since
            // caption zones draw their own sides.
            dc.DrawLine(new Point2F(lrect.Left, lastBandBottom), new Point2F(lrect.Left, lrect.Bottom), _solidBrush);
            dc.DrawLine(new Point2F(lrect.Right, lastBandBottom), new Point2F(lrect.Right, lrect.Bottom), _solidBrush);
            dc.DrawLine(new Point2F(lrect.Left, lrect.Bottom), new Point2F(lrect.Right, lrect.Bottom), _solidBrush);
            dc.PopAxisAlignedClip();
        }
        #endregion
    }
}
