/*
 * Drags the current selection across the designer, can snap the primary brick's edges, and can
 * turn dragged dummy bricks into real report fields. The constructor records the starting mouse
 * position and the primary selection's band with an unzoomed point. Each OnMouseMove turns the
 * mouse travel since the last applied position into an unzoomed offset, adjusts it by snapping,
 * and passes it to the owner's MoveSelectionInternal. When duplicating, End clones each dummy's
 * prototype field into the report and selects the clones, while Cancel clears the selection and
 * removes the dummies; both then defer to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using C1.Util.DX;

namespace C1.Win.FlexReport.FlexDesigner
{
	class MouseOpSelectionMove : MouseOpSelectionMoveOrResize
	{
		bool _duplicatingFields;
		/// <summary>
		/// Absolute mouse position up to which movement has been applied; it advances only by the
		/// amount actually moved.
		/// </summary>
		Point2F _prevMouseP = Point2F.Empty;

		public MouseOpSelectionMove(C1FlexReportDesigner owner, HitTestInfo mouseHTI, MouseEventArgs e, bool duplicatingFields)
			: base(owner)
		{
			_duplicatingFields = duplicatingFields;
			_prevMouseP = _owner.ClientToAbs(e.X, e.Y);

			var bandPt = mouseHTI.PointInBody.Value;
			// Scaling by 1/ZoomFactor turns the zoomed hit point into unzoomed band coordinates,
			// e.g. 200 at zoom 2 becomes 100.
			bandPt.Scale(1 / _owner.ZoomFactor);
			int bandIdx, brickIdx;
			owner.Selector.PrimarySelection.FindBandBrick(owner, out bandIdx, out brickIdx);
			_opCursor = _opStart = new BandPoint { BandIndex = bandIdx, Point = bandPt };
		}

		public override bool OnMouseMove(MouseEventArgs e, HitTestInfo mouseHTI, bool snap)
		{
			base.OnMouseMove(e, mouseHTI, snap);

			var mouseP = _owner.ClientToAbs(e.X, e.Y);

			if (_prevMouseP != Point2F.Empty)
			{
				// Dividing by the zoom gives unzoomed units, so at zoom 2 a 10-pixel drag is an
				// offset of 5.
				var diffX = (mouseP.X - _prevMouseP.X) / _owner.ZoomFactor;
				var diffY = (mouseP.Y - _prevMouseP.Y) / _owner.ZoomFactor;

				if (diffX != 0 || diffY != 0)
				{
					if (snap)
					{
						var sensit = this.Sensitivity;

						int bandIndex, brickIndex;
						_owner.Selector.PrimarySelection.FindBandBrick(_owner, out bandIndex, out brickIndex);
						var bk = _owner.Bands[bandIndex].Bricks[brickIndex];
						
						// Predict what will happen by Move:
						var bounds = bk.Bounds;
						var bounds1 = bounds;
						bounds1.Offset(diffX, diffY);

						// Snapping is tested where the primary brick would land, and the offset is
						// then recomputed from the original bounds so the chosen edge lands
						// exactly on its snapped position.
						var bounds2 = TestPrimSelSnap(bounds1, true, true);

						var left = Math.Abs(bounds2.Left - bounds1.Left);
						var right = Math.Abs(bounds2.Right - bounds1.Right);

						// An axis snaps only when an edge is within Sensitivity of its target; the
						// nearer edge wins, and both flags are set on a tie.
						if (left < sensit || right < sensit)
						{
							if (left == right)
							{
								diffX = bounds2.Left - bounds.Left;

								_snapInfos.HasLeft = true;
								_snapInfos.HasRight = true;
							}
							else if (left < right)
							{
								diffX = bounds2.Left - bounds.Left;

								_snapInfos.HasLeft = true;
							}
							else if (right < left)
							{
								diffX = bounds2.Right - bounds.Right;

								_snapInfos.HasRight = true;
							}
						}

						var top = Math.Abs(bounds2.Top - bounds1.Top);
						var bottom = Math.Abs(bounds2.Bottom - bounds1.Bottom);

						if (top < sensit || bottom < sensit)
						{
							if (top == bottom)
							{
								diffY = bounds2.Top - bounds.Top;

								_snapInfos.HasTop = true;
								_snapInfos.HasBottom = true;
							}
							else if (top < bottom)
							{
								diffY = bounds2.Top - bounds.Top;

								_snapInfos.HasTop = true;
							}
							else if (bottom < top)
							{
								diffY = bounds2.Bottom - bounds.Bottom;

								_snapInfos.HasBottom = true;
							}
						}
					}

					// E.g. at zoom 2, a 10-pixel drag snapped to 3 units moves the selection 3 and
					// advances _prevMouseP.X by 6, so the other 4 pixels count toward the next
					// event.
					_owner.MoveSelectionInternal(diffX, diffY, true);

					// Prevent losing part of mouse movement when zooming is not 100%:
					// don't update _prevMouseP if no movement occurred on either axis.
					if (diffX != 0)
						_prevMouseP.X += diffX * _owner.ZoomFactor;

					if (diffY != 0)
						_prevMouseP.Y += diffY * _owner.ZoomFactor;
				}
			}
			else // first cycle, only remember the mouse position:
				_prevMouseP = mouseP;

			_owner.ScrollIfNearEdge(e.X, e.Y);

			return true;
		}

		public override void End()
		{
			if (_duplicatingFields)
			{
				var addedFields = new List<FieldBase>();

				// Each selected brick is cast to a dummy whose prototype field is cloned, renamed
				// uniquely and placed at the dummy's current bounds converted from dips to twips.
				foreach (var id in _owner.Selector.SelectedItems.Where(id_ => id_.IsBrick))
				{
					int bandIndex;
					int brickIndex;

					if (id.FindBandBrick(_owner, out bandIndex, out brickIndex))
					{
						var dummy = _owner.Bands[bandIndex].Bricks[brickIndex];

						var newField = ((ModelFieldDummy)dummy.Field).Prototype.Field.Clone();
						newField.Name = DesignerUtil.MakeUniqueFieldName(_owner.Report, newField.Name, false);
						newField.Left = DesignerUtil.DipsToTwips(dummy.Bounds.Left);
						newField.Top = DesignerUtil.DipsToTwips(dummy.Bounds.Top);
						newField.Width = DesignerUtil.DipsToTwips(dummy.Bounds.Width);
						newField.Height = DesignerUtil.DipsToTwips(dummy.Bounds.Height);

						_owner.Bands[bandIndex].SubSection.SubSection.Fields.Add(newField);

						addedFields.Add(newField);
					}
				}

				// The designer is refreshed only once all clones are added, and the selection is
				// then rebuilt from the clones in reverse order of addition.
				_owner.UpdateFromReport();
				_owner.Selector.Clear();

				addedFields.Reverse();

				// Select in the order that results in nice and correct TabIndex values:
				addedFields.ForEach(f_ => _owner.SelectField(f_, false, true, true));
			}

			base.End();
		}

		public override void Cancel()
		{
			if (_duplicatingFields)
			{
				// The selection is cleared before the dummy bricks it refers to are removed.
				_owner.Selector.Clear();
				_owner.RemoveDummyBricks();
			}

			base.Cancel();
		}
	}
}
