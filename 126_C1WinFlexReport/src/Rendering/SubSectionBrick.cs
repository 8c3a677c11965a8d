/*
 * Splits a sub-section brick and its child field bricks at a requested position, vertically or
 * horizontally, by sending both directions through one pair of methods that take a Direction.
 * FindSplitPosition picks a split size from the field edges and from each crossed field's own
 * split search, and stores those per-field results in a SplitPosition. SplitInt uses that
 * SplitPosition to build a new brick as the first part. It moves the fields before the split into
 * it, splits crossed fields at their recorded positions, and shifts the remaining fields. This
 * brick stays as the resized second part. SplitInt casts its argument to SplitPosition and looks
 * fields up by reference, so it depends on a result from FindSplitPosition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.C1Document;
using C1.Win.Interop;

namespace C1.Win.FlexReport.Rendering
{
	internal class SubSectionBrick : ContainerBrickBase
	{
		/// <summary>
		/// Passed unchanged to every brick made by SplitInt or CreateSame.
		/// </summary>
		public SubSection SubSection;

		public SubSectionBrick(SubSection subSection)
		{
			SubSection = subSection;
		}

		/// <summary>
		/// Carries per-field split results from FindSplitPosition to SplitInt. FieldSplitPositions
		/// is null when the brick has no fields. The flag tells SplitInt whether the field spacing
		/// must be recorded and rebuilt.
		/// </summary>
		public class SplitPosition : SplitPositionBase
		{
			public Dictionary<FieldBrickBase, FieldBrickBase.FieldSplitPositionBase> FieldSplitPositions;
			public bool SplitPositionIntersectsWithFields;
		}

		/// <summary>
		/// Returns null when PrepareSplit rejects the request or no usable position remains.
		/// Otherwise Position is usually the chosen split size plus the near offset. An explicit
		/// break with no field split keeps rsp.Position instead.
		/// </summary>
		private SplitPositionBase FindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext, Direction dir)
		{
			double splitPosition, splitSize;
			if (!PrepareSplit(rsp, splitContext, dir.GetSplitBehavior(this),
				dir.GetBordersSplitMode(this), dir.GetSize(this), dir.GetNearOffset(this), dir.GetFarOffset(this), out splitPosition, out splitSize))
				return null;

			double offsetPre = dir.GetNearOffset(this);
			double offsetPost = dir.GetFarOffset(this);
			var borderDefined = dir.GetBordersSplitMode(this);

			bool intersection= false;
			Dictionary<FieldBrickBase, FieldBrickBase.FieldSplitPositionBase> fieldSplitPositions = null;
			double offsetAfter = 0;
			// Because minDiff starts at splitSize, only edges strictly between 0 and splitSize can
			// win the nearest-edge search. Example: with splitSize 100 and a field from 20 to 70,
			// the far edge gives diff 30 and minPosition 70; the near edge's diff of 80 loses.
			double minDiff = splitSize;

			if (HasFields)
			{
				fieldSplitPositions = new Dictionary<FieldBrickBase, FieldBrickBase.FieldSplitPositionBase>();
				bool hasFieldIntersectionWithFieldSplitPosition = false;
				fieldSplitPositions.Clear();
				// Holds the furthest point reached by any split field's first fragment, which is
				// its near coord plus NewFragmentSize. Example: near 40 with size 50 and near 10
				// with size 70 give max(90, 80) = 90.
				double? minPositionAfterWhipConversion = null;
				// Nearest field edge before splitSize, defaulting to splitSize itself. It is also
				// lowered to the near coord of any crossed field that cannot split.
				double? minPosition = splitSize;
				// find closest field edge before split position
				double diff;
				double fieldFarCoord;
				intersection = false;
				foreach (var field in Fields)
				{
                    // split position intersects with the current field
                    /*
					 * |-------------|
					 *     |---|  where splitPosition = '|'
					 */

                    double fieldNearCoord = dir.GetNearCoord(field);
                    fieldFarCoord = dir.GetFarCoord(field);

					diff = splitSize - fieldFarCoord;
				    if (diff > 0 && diff < minDiff)
				    {
				        minDiff = diff;
				        minPosition = fieldFarCoord;
				    }

					diff = splitSize - fieldNearCoord;
					if (diff > 0 && diff < minDiff)
					{
						minDiff = diff;
						minPosition = fieldNearCoord;
					}

				    if (FC.GEQ(splitSize, fieldFarCoord))
					{
						hasFieldIntersectionWithFieldSplitPosition = true;
						continue; // vertical dock, go upper
					}
					if (FC.LEQ(splitSize, fieldNearCoord))
						continue; // vertical dock, skip it
					// field was intersected by position
					intersection = true;
					// The field is asked to split relative to its own near edge. With splitSize
					// 100 and a field starting at 40, it gets a requested position of 60.
					var pos = splitSize - fieldNearCoord;
					RequestedSplitPosition fieldRsp = new RequestedSplitPosition
					{
						Position = pos,
						Break = rsp.Break,
						AfterPosition = rsp.AfterPosition
					};
					// The far offset belongs to this brick, not the field, so it is taken off the
					// after-position handed down when a border split mode is set.
					if (RenderObject.BordersSplitVertMode != BordersSplitMode.Unknown)
						fieldRsp.AfterPosition -= offsetPost;
					var fieldSplitPosition = (FieldBrickBase.FieldSplitPositionBase)dir.FindSplitPosition(field, fieldRsp, splitContext);
					// An unsplittable field lowers minPosition to its near edge. If no field
					// splits at all, the split then falls before that field.
					if (fieldSplitPosition == null)
					{
						// split not found
						if (minPosition.HasValue)
							minPosition = Math.Min(minPosition.Value, fieldNearCoord);
						else
							minPosition = fieldNearCoord;
						continue;
					}

                    hasFieldIntersectionWithFieldSplitPosition = true;
                    fieldSplitPositions.Add(field, fieldSplitPosition);
					if (minPositionAfterWhipConversion.HasValue)
						minPositionAfterWhipConversion = Math.Max(minPositionAfterWhipConversion.Value, fieldNearCoord + fieldSplitPosition.NewFragmentSize);
					else
						minPositionAfterWhipConversion = fieldNearCoord + fieldSplitPosition.NewFragmentSize;
				}
                // When no crossed field produced a split, the split size falls back to
                // minPosition: the nearest field edge before the request, or the near edge of an
                // unsplittable field.
                if (fieldSplitPositions.Count == 0 && minPosition.HasValue)
				{
					// When a break is requested, the requested position is returned unchanged
					// instead of snapping to a field edge.
					if (rsp.Break != null)
					{
						return new SubSectionBrick.SplitPosition()
						{
							Position = rsp.Position,
							FieldSplitPositions = fieldSplitPositions,
							SplitPositionIntersectsWithFields = intersection
						};
					}
					// no fields intersected
					if (FC.LEQ(minPosition.Value, 0)) // no size left
						return null;
					if ((borderDefined != BordersSplitMode.Unknown) && FC.LEQ(minPosition.Value, offsetPost)) // not enough even for borders
						return null;
					splitSize = minPosition.Value;
				}
				// A horizontal split is refused unless some field passed the far-edge check above
				// or produced its own split.
				if (dir == Direction.H && !hasFieldIntersectionWithFieldSplitPosition)
					return null; // no intersection with fields at all

				// splitSize is replaced by the furthest first-fragment end. A field whose far
				// coord passes both checks raises that value to its far coord instead, and with a
				// break requested such a field makes the method return null.
				if (minPositionAfterWhipConversion.HasValue && FC.L(minPositionAfterWhipConversion.Value, splitSize))
                {
					foreach (var fld in Fields)
					{
						double farCoord = dir.GetFarCoord(fld);
						if (FC.GEQ(splitSize, farCoord) && FC.L(minPositionAfterWhipConversion.Value, farCoord))
						{
							if (rsp.Break != null)
								return null;
							minPositionAfterWhipConversion = farCoord;
						}
					}
					splitSize = minPositionAfterWhipConversion.Value;
				}

			}

			if (intersection)
			{
				bool addedHeight = false;
			    foreach (var field in Fields)
				{
					double fieldFarCoord = dir.GetFarCoord(field);
					if (FC.LEQ(splitSize, fieldFarCoord))
					{
						if (field.SplitVertBehavior != SplitBehavior.KeepTogether || splitContext.IsKeepTogetherIgnored(field.RenderObject))
							field.Y += offsetAfter;
					}
				}
				if (addedHeight)
					Height = Height + offsetAfter;
			}
			return new SubSectionBrick.SplitPosition
			{
				Position = splitSize + offsetPre,
				FieldSplitPositions = fieldSplitPositions,
				SplitPositionIntersectsWithFields = intersection
			};
		}

		/// <summary>
		/// Re-applies anchoring after a split changed sizes. A Bottom field is moved so that its
		/// far edge sits GetMaxAnchorOffset inside the parent's client size. A TopAndBottom field
		/// is stretched to that edge. Example: client size 200, offset 10 and size 30 put a Bottom
		/// field at 160.
		/// </summary>
		private void AdjustAnchoredFields(List<FieldBrickBase> fields, Direction dir)
		{
			foreach (var fld in fields)
			{
				var anchor = dir.GetAnchor(fld);
				if (anchor == AnchorEnum.Bottom)
					dir.SetNearCoord(fld, dir.GetClientSize(fld.Parent) - dir.GetMaxAnchorOffset(fld) - dir.GetSize(fld));
				else if (anchor == AnchorEnum.TopAndBottom)
					dir.SetSize(fld, dir.GetClientSize(fld.Parent) - dir.GetMaxAnchorOffset(fld) - dir.GetNearCoord(fld));
			}
		}

		/// <summary>
		/// Builds the first part as the new brick b and keeps this instance as the second part. The
		/// fields are divided between the two, and this brick is resized to hold what remains.
		/// </summary>
		private BrickBase SplitInt(SplitPositionBase sp, Direction dir)
		{
			var ssp = (SplitPosition)sp;
			var b = new SubSectionBrick(SubSection)
			{
				// copy properties
				RenderObject = RenderObject,
				RenderFragment = new RenderAreaFragment(RenderObject),
				GrowShrinkMode = GrowShrinkMode,
				SplitBehavior = SplitBehavior,
				PrintAtPageBottom = PrintAtPageBottom,
				ForcePageBreak = ForcePageBreak,
			};
			dir.SetIsNearEdge(b, dir.GetIsNearEdge(this));
			dir.SetIsFarEdge(b, dir.GetIsFarEdge(this));

			// compute & set new bounds for section.
			b.Bounds = dir.GetNewBrickBounds(this, sp);

			// Without crossed fields, the second part's size comes straight from Direction.
			// Otherwise it is rebuilt from the field positions after the move.
			if (!ssp.SplitPositionIntersectsWithFields)
				dir.SetSize(this, dir.GetThisBrickSize(this, sp));

			if (HasFields)
			{
				var anchoredFields = new List<FieldBrickBase>();
				Dictionary<FieldBrickBase, List<Distance>> distCollection = null; // distances to neighbours
				List<Distance> farSideDist = null; // distance to farest side
				// Before any field moves, this records two gaps for each field. The first is from
				// each other field's far coord to this field's near coord (f2c - f1c); pairs
				// failing the FC.G check are skipped. The second is from its far coord to the
				// client size. These gaps are restored in the second part later.
				if (ssp.SplitPositionIntersectsWithFields)
				{
					var clientSize = dir.GetClientSize(this);
					distCollection = new Dictionary<FieldBrickBase, List<Distance>>();
					farSideDist = new List<Distance>();
					// compute distances
					for (int i = 0; i < Fields.Count; i++)
					{
						var f1 = Fields[i];
						var list = new List<Distance>();
						distCollection.Add(f1, list);
						for (int j = 0; j < Fields.Count; j++)
						{
							var f2 = Fields[j];
							if (f1 == f2)
								continue;
							var f1c = dir.GetFarCoord(f2);
							var f2c = dir.GetNearCoord(f1);
							if (FC.G(f1c, f2c))
								continue;
							// With GrowShrinkMode None, a pair is recorded only when the two
							// fields intersect in the opposite direction.
							if (GrowShrinkMode == GrowShrinkModeEnum.None && !dir.Opposite.AreIntersect(f1, f2))
								continue;
							list.Add(new Distance
							{
								Brick = f2,
								Value = f2c - f1c
							});
						}
						var f1Far = dir.GetFarCoord(f1);
						farSideDist.Add(new Distance
						{
							Brick = f1,
							Value = clientSize - f1Far
						});
					}
				}

				// move fields
				double deltaPos = ssp.Position - dir.GetNearOffset(this);
				// deltaPos is the split in client coordinates, because FindSplitPosition added the
				// near offset. Example: Position 105 with near offset 5 gives 100, so a field from
				// 120 to 150 stays here at 20. i only advances for fields kept here, since
				// RemoveAt shifts the next field into slot i.
				for (int i = 0; i < _fields.Count; )
				{
					var fld = _fields[i];
					double farCoord = dir.GetFarCoord(fld);
					double nearCoord = dir.GetNearCoord(fld);

					if (FC.LEQ(farCoord, deltaPos))
					{
						// field goes to part 1
						_fields.RemoveAt(i);
						// The fragment is removed from its old parent before being added under b,
						// so the fragment tree follows the brick move.
						fld.RenderFragment.ParentFragment.ChildFragments.Remove(fld.RenderFragment);
						b.Fields.Add(fld);
						fld.Parent = b;
						b.RenderFragment.ChildFragments.Add(fld.RenderFragment);
					}
					else if (FC.GEQ(nearCoord, deltaPos))
					{
						// field goes to part 2 completely
						dir.SetNearCoord(fld, nearCoord - deltaPos);
						i++;
					}
					else
					{
						// field must split 
						FieldBrickBase.FieldSplitPositionBase fieldSp = null;
						// The first part of the split field goes to b at the old near coord, while
						// the remainder restarts at 0 here. Anchored pairs are collected for
						// AdjustAnchoredFields.
						if (ssp.FieldSplitPositions != null && ssp.FieldSplitPositions.TryGetValue(fld, out fieldSp))
						{
							var newFld = (FieldBrickBase)dir.Split(fld, fieldSp);
							b.Fields.Add(newFld);
							newFld.Parent = b;
							b.RenderFragment.ChildFragments.Add(newFld.RenderFragment);
							dir.SetNearCoord(newFld, nearCoord);
							dir.SetNearCoord(fld, 0);
							if (dir.GetAnchor(fld) != AnchorEnum.None)
							{
								anchoredFields.Add(fld);
								anchoredFields.Add(newFld);
							}
							i++;
						}
						else
						{
							// A crossing field with no recorded split stays whole in the second
							// part, starting at 0.
							dir.SetNearCoord(fld, 0);
							i++;
						}
					}
				    }
				// Rebuilds the recorded gaps. Each field still here moves to the largest value of
				// a remaining neighbour's far coord plus the original gap, so a gap of 8 after a
				// neighbour now ending at 30 gives 38. Fields are handled in collection order, so
				// a neighbour moved earlier counts with its new position.
				if (ssp.SplitPositionIntersectsWithFields)
				{
					// compute new field near coords
					foreach (var f1 in Fields)
					{
						List<Distance> distList;
						if (!distCollection.TryGetValue(f1, out distList))
							continue;
						double? maxNear = null;
						for (int k = 0; k < distList.Count; k++)
						{
							var distance = distList[k];
							if (distance.Brick.Parent != this)
								continue;
							double newNear = dir.GetFarCoord(distance.Brick) + distance.Value;
							// closest sibling
							if (maxNear.HasValue)
								maxNear = Math.Max(maxNear.Value, newNear);
							else
								maxNear = newNear;
						}
						if (maxNear.HasValue)
							dir.SetNearCoord(f1, maxNear.Value);
					}
					double? maxFar = null;
					foreach (var distance in farSideDist)
					{
						if (distance.Brick.Parent != this)
							continue;
						double newFar = dir.GetFarCoord(distance.Brick) + distance.Value;
						if (maxFar.HasValue)
							maxFar = Math.Max(maxFar.Value, newFar);
						else
							maxFar = newFar;
					}
					// The size is the largest far coord plus its far-side gap plus the far offset.
					// The near offset is added too unless border split mode is Disabled.
					dir.SetSize(this, maxFar.Value + (dir.GetBordersSplitMode(this) != BordersSplitMode.Disabled ? dir.GetNearOffset(this) : 0) + dir.GetFarOffset(this));
					AdjustAnchoredFields(anchoredFields, dir);
				}

				// Marks the seam between the parts: b loses the far-edge flag and this brick the
				// near-edge flag, both copied from this brick earlier.
				dir.SetIsFarEdge(b, false);
				dir.SetIsNearEdge(this, false);
			}
			return b;
		}

		protected override BrickBase VSplitInt(SplitPositionBase sp)
		{
			return SplitInt(sp, Direction.V);
		}

		protected override BrickBase HSplitInt(SplitPositionBase sp)
		{
			return SplitInt(sp, Direction.H);
		}

		/// <summary>
		/// Only SubSection carries over; fields and the other settings come from AssignFrom.
		/// </summary>
		public override BrickBase CreateSame()
		{
			return new SubSectionBrick(SubSection);
		}

		public override void AssignFrom(BrickBase source)
		{
			base.AssignFrom(source);
			var from = source as SubSectionBrick;
			if (from != null)
			{
				// Fields are cloned with this brick passed as the new owner; a null collection
				// stays null.
				_fields = from._fields == null ? null : from._fields.Clone(this);
				SplitBehavior = from.SplitBehavior;
				GrowShrinkMode = from.GrowShrinkMode;
			}
		}

		/// <summary>
		/// Adds this brick's forced page break, then recurses into the fields. Their offset is
		/// shifted by TopOffset plus the field's Y, and the bounds are narrowed by the top and
		/// bottom offsets.
		/// </summary>
		public override void VBuildBreaks(C1FlexReport report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound)
		{
			if (ForcePageBreak != ForcePageBreakEnum.None)
				breaks.AddForcePageBreak(ForcePageBreak, topParentHeight, offset, parentTopBound, parentBottomBound, Height);

			if (HasFields)
				foreach (var field in Fields)
					field.VBuildBreaks(report, breaks, topParentHeight, offset + TopOffset + field.Y, parentTopBound + TopOffset, parentBottomBound - BottomOffset);
		}

		public override SplitPositionBase VFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return FindSplitPosition(rsp, splitContext, Direction.V);
		}

		#region hsplit

		public override SplitPositionBase HFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return FindSplitPosition(rsp, splitContext, Direction.H);
		}
		#endregion

		/// <summary>
		/// Bit for GetFlag/SetFlag that backs PrintAtPageBottom.
		/// </summary>
		private const int c_flgPrintAtPageBottom = 4;

		/// <summary>
		/// Created lazily by Fields; HasFields and HasChildren test it without creating it.
		/// </summary>
		BrickCollection<FieldBrickBase> _fields;
		public SplitBehavior SplitBehavior;
		public GrowShrinkModeEnum GrowShrinkMode;

		public bool HasFields
		{
			get
			{
				return _fields != null && _fields.Count > 0;
			}
		}

		public BrickCollection<FieldBrickBase> Fields
		{
			get
			{
				if (_fields == null)
					_fields = new BrickCollection<FieldBrickBase>();
				return _fields;
			}
		}

		public override bool HasChildren
		{
			get
			{
				return HasFields;
			}
		}

		public override IList<BrickBase> Children
		{
			get
			{
				return Fields;
			}
		}

		public bool PrintAtPageBottom
		{
			get
			{
				return GetFlag(c_flgPrintAtPageBottom);
			}
			set
			{
				SetFlag(c_flgPrintAtPageBottom, value);
			}
		}

		/// <summary>
		/// A recorded gap: Brick is the reference field and Value the spacing along the split
		/// direction.
		/// </summary>
		private struct Distance
		{
			public FieldBrickBase Brick;
			public double Value;
		}
	}
}
