/*
 * Resizes the primary selection, a brick or a band, by dragging one of its handles. The
 * constructor maps the handle to a sign per axis, and for a brick stores the fixed edge as
 * _opStart and the dragged edge as _opCursor. Each OnMouseMove measures _opCursor against
 * _opStart, clamps or flips the result, applies snapping, and calls the owner's
 * MoveSelectionInternal and ResizeSelectionInternal. When the drag is drawing a new field, End
 * raises the owner's CreateField event with the brick's final bounds in twips, Cancel removes the
 * dummy brick, and both clear CreateFieldInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using C1.Util.DX;
using C1.Win.Interop;

namespace C1.Win.FlexReport.FlexDesigner
{
	class MouseOpSelectionResize : MouseOpSelectionMoveOrResize
	{
		/// <summary>
		/// Resize sign per axis: -1 drags the left or top edge, 1 the right or bottom edge, 0
		/// leaves the axis unchanged; drawing a new field can flip it.
		/// </summary>
		int _dirX;
		int _dirY;
		bool _creatingNewField;

		public MouseOpSelectionResize(C1FlexReportDesigner owner, HitTestInfo mouseHTI, MouseMoveAction sh, bool creatingNewField)
			: base(owner)
		{
			_creatingNewField = creatingNewField;

			// The dictionary indexer throws KeyNotFoundException for an action missing from the
			// table.
			var dirsXY = s_dirsBrick[sh];
			_dirX = dirsXY.Item1;
			_dirY = dirsXY.Item2;

			int bandIndex, brickIndex;
			Band band;

			var selId = _owner.Selector.PrimarySelection;
			selId.FindBandBrick(_owner, out bandIndex, out brickIndex);
			band = _owner.Bands[bandIndex];

			selId = _owner.Selector.PrimarySelection;
			if (selId.IsBrick)
			{
				var bounds = band.Bricks[brickIndex].Bounds;

				// E.g. ResizeTopLeft gives start (Right, Bottom) and cursor (Left, Top), so the
				// bottom-right corner is the anchor.
				Point2F start, cursor;
				if (_dirX == -1)
				{
					start.X = bounds.Right;
					cursor.X = bounds.Left;
				}
				else
				{
					start.X = bounds.Left;
					cursor.X = bounds.Right;
				}

				if (_dirY == -1)
				{
					start.Y = bounds.Bottom;
					cursor.Y = bounds.Top;
				}
				else
				{
					start.Y = bounds.Top;
					cursor.Y = bounds.Bottom;
				}

				_opStart.BandIndex = _opCursor.BandIndex = bandIndex;
				_opStart.Point = start;
				_opCursor.Point = cursor;
			}
			else
			{
				// For a band the operation spans from the origin to the report width and the
				// band's body height.
				_opStart.BandIndex = _opCursor.BandIndex = bandIndex;
				_opStart.Point = new Point2F(0, 0);
				_opCursor.Point = new Point2F(band.SubSection.Owner.Width, band.BodyHeight);
			}
		}

		public override bool OnMouseMove(MouseEventArgs e, HitTestInfo mouseHTI, bool snap)
		{
			var result = base.OnMouseMove(e, mouseHTI, snap);

			if (_owner.Selector.PrimarySelection.IsZero)
				return result;

			var sp = _owner.BandPointToClient(_opStart);
			var cp = _owner.BandPointToClient(_opCursor);

			int bandIndex, brickIndex;
			_owner.Selector.PrimarySelection.FindBandBrick(_owner, out bandIndex, out brickIndex);
			var band = _owner.Bands[bandIndex];

			if (_owner.Selector.PrimarySelection.IsBrick)
			{
				var bk = band.Bricks[brickIndex];
				var origBounds = bk.Bounds;

				// f is the dragged extent in unzoomed units, positive while the cursor stays on
				// the handle's side of the fixed edge.
				var f = (cp.X - sp.X) / _owner.ZoomFactor * _dirX;

				// Crossing the fixed edge flips the direction when drawing a new field, so it can
				// be drawn either way; an existing brick instead gets zero size on that axis.
				if (f < 0) // flip
				{
					if (_creatingNewField)
					{
						_dirX = -_dirX;
						f = -f;
					}
					else
						f = 0;
				}

				var g = (cp.Y - sp.Y) / _owner.ZoomFactor * _dirY;

				if (g < 0) // flip
				{
					if (_creatingNewField)
					{
						_dirY = -_dirY;
						g = -g;
					}
					else
						g = 0;
				}

				// Multiplying by the absolute sign makes the change zero on an axis the handle
				// does not drag.
				var dW = (f - origBounds.Width) * Math.Abs(_dirX);
				var dH = (g - origBounds.Height) * Math.Abs(_dirY);
				float ox, oy;

				// A left drag moves the origin by ox and widens by the same amount, keeping the
				// left edge at 0 or more: left 50, width 40, cursor at 30 gives f 60, dW 20, ox
				// -20; a cursor at -10 gives f 100 and dW 60, and the clamp limits ox to -50.
				if (_dirX < 0)
				{
					ox = Math.Max(_dirX < 0 ? -dW : 0, -origBounds.Left);
					dW = -ox;
				}
				else
					ox = 0;

				if (_dirY < 0)
				{
					oy = Math.Max(_dirY < 0 ? -dH : 0, -origBounds.Top);
					dH = -oy;
				}
				else
					oy = 0;

				if (snap)
				{
					var bounds1 = origBounds;
					bounds1.Offset(ox, oy);
					bounds1.Width += dW;
					bounds1.Height += dH;

					// Only dragged edges are checked; left and top snaps shift origin and size
					// together so the opposite edge stays put, right and bottom snaps change only
					// the size.
					var bounds2 = TestPrimSelSnap(bounds1, _dirX != 0, _dirY != 0);

					var sensit = this.Sensitivity;

					if (_dirX < 0)
					{
						if (Math.Abs(bounds2.Left - bounds1.Left) < sensit)
						{
							ox = bounds2.Left - origBounds.Left;
							dW = -ox;

							_snapInfos.HasLeft = true;
						}
					}
					else if (_dirX > 0)
					{
						if (Math.Abs(bounds2.Right - bounds1.Right) < sensit)
						{
							dW = bounds2.Right - origBounds.Right;

							_snapInfos.HasRight = true;
						}
					}

					if (_dirY < 0)
					{
						if (Math.Abs(bounds2.Top - bounds1.Top) < sensit)
						{
							oy = bounds2.Top - origBounds.Top;
							dH = -oy;

							_snapInfos.HasTop = true;
						}
					}
					else if (_dirY > 0)
					{
						if (Math.Abs(bounds2.Bottom - bounds1.Bottom) < sensit)
						{
							dH = bounds2.Bottom - origBounds.Bottom;

							_snapInfos.HasBottom = true;
						}
					}
				}

				// Has the origin of the selection changed? If so, move!
				if (ox != 0 || oy != 0)
					_owner.MoveSelectionInternal(ox, oy, false);

				// The origin is moved before the resize, so with a left or top drag the opposite
				// edge ends where it started.
				_owner.ResizeSelectionInternal(dW, dH);
			}
			else
			{
				// A band cannot shrink past the rightmost brick in any band of its section, nor
				// past the lowest brick in itself; with no bricks the floor is 0. E.g. bricks
				// reaching 300 and a drag to 250 give a width of 300.
				var contentRightPlus = band.GetBandsInSection(_owner).SelectMany(b => b.Bricks).Aggregate(0f, (maxWidth_, b_) => maxWidth_ = Math.Max(maxWidth_, b_.Bounds.Right));
				var dw = (Math.Max((cp.X - sp.X) / _owner.ZoomFactor * _dirX, contentRightPlus) - band.SubSection.Owner.Width) * Math.Abs(_dirX);

				var contentBottomPlus = band.Bricks.Aggregate(0f, (maxHeight_, b_) => maxHeight_ = Math.Max(maxHeight_, b_.Bounds.Bottom));
				var dh = (Math.Max((cp.Y - sp.Y) / _owner.ZoomFactor * _dirY, contentBottomPlus) - band.BodyHeight) * Math.Abs(_dirY);

				_owner.ResizeSelectionInternal(dw, dh);
			}

			_owner.ScrollIfNearEdge(e.X, e.Y);

			return true;
		}

		public override void End()
		{
			if (_creatingNewField)
			{
				if (_owner.Selector.PrimarySelection.IsBrick)
				{
					int bandIndex, brickIndex;

					if (_owner.Selector.PrimarySelection.FindBandBrick(_owner, out bandIndex, out brickIndex))
					{
						var aBr = _owner.Bands[bandIndex].Bricks[brickIndex];

						// The new field's rectangle is the dummy brick's bounds converted from
						// dips to twips, passed to CreateField with the subsection and
						// CreateFieldInfo.
						var r = new Rect(DesignerUtil.DipsToTwips(aBr.Bounds.Left), DesignerUtil.DipsToTwips(aBr.Bounds.Top), DesignerUtil.DipsToTwips(aBr.Bounds.Width), DesignerUtil.DipsToTwips(aBr.Bounds.Height));
						var ev = new CreateFieldEventArgs(_owner.Bands[bandIndex].SubSection.SubSection, r, _owner.CreateFieldInfo);
						_owner.OnCreateField(ev);

						_owner.CreateFieldInfo = null;
					}
				}
			}

			base.End();
		}

		public override void Cancel()
		{
			if (_creatingNewField)
			{
				if (_owner.Selector.PrimarySelection.IsBrick)
				{
					int bandIndex, brickIndex;

					if (_owner.Selector.PrimarySelection.FindBandBrick(_owner, out bandIndex, out brickIndex))
					{
						// The dummy brick drawn for the new field is removed and the designer
						// refreshed from the report.
						_owner.RemoveDummyBrick(bandIndex, brickIndex);
						_owner.UpdateFromReport();
						_owner.CreateFieldInfo = null;
					}
				}
			}

			base.Cancel();
		}

		/// <summary>
		/// Maps each resize handle to its (x, y) signs; None gives no change on either axis.
		/// </summary>
		static readonly Dictionary<MouseMoveAction, Tuple<int, int>> s_dirsBrick = new Dictionary<MouseMoveAction, Tuple<int, int>>
		{
			{ MouseMoveAction.None, Tuple.Create(0, 0) },
			{ MouseMoveAction.ResizeTopLeft, Tuple.Create(-1, -1) },
			{ MouseMoveAction.ResizeTop, Tuple.Create(0, -1) },
			{ MouseMoveAction.ResizeTopRight, Tuple.Create(1, -1) },
			{ MouseMoveAction.ResizeRight, Tuple.Create(1, 0) },
			{ MouseMoveAction.ResizeBottomRight, Tuple.Create(1, 1) },
			{ MouseMoveAction.ResizeBottom, Tuple.Create(0, 1) },
			{ MouseMoveAction.ResizeBottomLeft, Tuple.Create(-1, 1) },
			{ MouseMoveAction.ResizeLeft, Tuple.Create(-1, 0) },
		};
	}
}
