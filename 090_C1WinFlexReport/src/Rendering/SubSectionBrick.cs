/*
 * Lays out one report subsection as a container of field bricks placed by near and far
 * coordinates, and splits it between pages either vertically or horizontally. A split takes two
 * calls. FindSplitPosition, reached through VFindSplitPosition or HFindSplitPosition, picks a cut
 * that either avoids fields or splits the ones it crosses, and returns a SplitPosition. SplitInt,
 * reached through VSplitInt or HSplitInt, then builds a new brick for the part before the cut and
 * keeps the rest in this brick. The Direction argument maps near, far, size and anchor onto one
 * axis, so one body serves both directions.
 */
using System;
using System.Collections.Generic;
using C1.Win.Document;
using C1.Win.Document.Util;
using C1.Win.FlexReport.Exceptions;
using C1.Win.Interop;

namespace C1.Win.FlexReport.Rendering
{
	internal class SubSectionBrick : ContainerBrickBase
	{
		#region Fields

		private const int c_flgPrintAtPageBottom = 4;

		public SubSection SubSection;
		/// <summary>
		/// Created lazily by Fields; HasFields reads it without creating it, so checks on an empty
		/// brick allocate nothing.
		/// </summary>
		private BrickCollection<FieldBrickBase> _fields;
		public SplitBehavior SplitBehavior;
		public GrowShrinkModeEnum GrowShrinkMode;

		#endregion Fields

		#region Constructor

		public SubSectionBrick(SubSection subSection)
		{
			SubSection = subSection;
		}

		#endregion Constructor

		#region Private

		/// <summary>
		/// Returns null when there is no usable cut. After PrepareSplit the position is in content
		/// coordinates. Fields wholly before or after the cut are left alone, and each field the
		/// cut crosses is asked for its own split. When no field can split, the cut is pulled back
		/// to the nearest field edge before it. The returned Position adds the near offset back,
		/// and SplitInt subtracts it again.
		/// </summary>
		private SplitPositionBase FindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext, Direction dir)
		{
			var position = rsp.Position;
			if (!PrepareSplit(rsp, splitContext, dir.GetSplitBehavior(this), dir.GetBordersSplitMode(this), dir.GetSize(this), dir.GetNearOffset(this), dir.GetFarOffset(this), out var before, out position))
				return null;

			var nearOffset = dir.GetNearOffset(this);
			var farOffset = dir.GetFarOffset(this);
			var bordersSplitMode = dir.GetBordersSplitMode(this);
			bool intersects = false;
			Dictionary<FieldBrickBase, FieldBrickBase.FieldSplitPositionBase> newFragmentsSplitPositions = null;
			double leftOffset = 0;
			// Starts at the full position, so the first positive distance from a field edge back
			// to the cut is smaller.
			var minRemainder = position;

			if (HasFields)
			{
				bool intersectsSplitPosition = false;
				newFragmentsSplitPositions = new Dictionary<FieldBrickBase, FieldBrickBase.FieldSplitPositionBase>();
				intersectsSplitPosition = false;
				newFragmentsSplitPositions.Clear();

				double? minFragmentFar = position;
				double? maxContentIntersectionFar = null;
				intersects = false;
				foreach (var field in Fields)
				{
					var nearCoord = dir.GetNearCoord(field);
					var farCoord = dir.GetFarCoord(field);

					// Tracks the field edge nearest before the cut. Example: with the cut at 100
					// and fields 0–40 and 50–120, far edge 40 gives remainder 60, then near edge
					// 50 gives 50, so minFragmentFar ends at 50.
					var remainder = position - farCoord;
					if (remainder > 0 && remainder < minRemainder)
					{
						minRemainder = remainder;
						minFragmentFar = farCoord;
					}

					remainder = position - nearCoord;
					if (remainder > 0 && remainder < minRemainder)
					{
						minRemainder = remainder;
						minFragmentFar = nearCoord;
					}

					// A field ending at or before the cut stays whole in the part before it.
					if (FC.GEQ(position, farCoord))
					{
						intersectsSplitPosition = true;
						continue;
					}

					if (FC.LEQ(position, nearCoord))
						continue;

					// border cross the content
					intersects = true;
					RequestedSplitPosition fieldRsp = new RequestedSplitPosition();
					fieldRsp.Position = position - nearCoord; // in the field coordinate system
					fieldRsp.Break = rsp.Break;
					fieldRsp.AfterPosition = rsp.AfterPosition;
					// Unless borders are allowed on every piece, the far offset is taken off the
					// room allowed after the cut.
					if (RenderObject.BordersSplitVertMode != BordersSplitMode.AllowForAll)
						fieldRsp.AfterPosition -= farOffset;

					var fieldSplitPosition = (FieldBrickBase.FieldSplitPositionBase) dir.FindSplitPosition(field, fieldRsp, splitContext);

					if (fieldSplitPosition != null)
					{
						intersectsSplitPosition = true;
						newFragmentsSplitPositions.Add(field, fieldSplitPosition);
						// Records how far the longest head fragment reaches in this brick's
						// coordinates, so the cut can later move back to it.
						if (maxContentIntersectionFar.HasValue)
							maxContentIntersectionFar = Math.Max(maxContentIntersectionFar.Value, nearCoord + fieldSplitPosition.NewFragmentSize);
						else
							maxContentIntersectionFar = nearCoord + fieldSplitPosition.NewFragmentSize;
					}
					else if (minFragmentFar.HasValue)
					{
						// A crossed field that cannot split pulls the cut back to its near edge,
						// which sends the whole field to the remainder.
						minFragmentFar = Math.Min(minFragmentFar.Value, nearCoord);
					}
					else
					{
						minFragmentFar = nearCoord;
					}
				}

				// When no field splits, a forced break keeps the requested position. Otherwise the
				// cut moves to the nearest field edge found above, and the split is refused if
				// that edge is at or before zero, or not past the far offset when borders are not
				// allowed on every piece.
				if (newFragmentsSplitPositions.Count == 0 && minFragmentFar.HasValue)
				{
					if (rsp.Break != null)
						return new SplitPosition {Position = rsp.Position, FieldSplitPositions = newFragmentsSplitPositions, SplitPositionIntersectsWithFields = intersects};

					if (FC.LEQ(minFragmentFar.Value, 0))
						return null;

					if (bordersSplitMode != BordersSplitMode.AllowForAll && FC.LEQ(minFragmentFar.Value, farOffset))
						return null;

					position = minFragmentFar.Value;
				}

				if (dir == Direction.H && !intersectsSplitPosition)
					return null;

				// try to move position to far bord of next field => remainder will be less
				if (maxContentIntersectionFar.HasValue && FC.L(maxContentIntersectionFar.Value, position))
				{
					// Raises the target to the far edge of any field lying between the furthest
					// head fragment and the cut; a forced break refuses the move. Example: a cut
					// at 100 and a field at 60 with a head of 30 give 90, a whole field ending at
					// 95 lifts this to 95, and the cut becomes 95.
					foreach (var field in Fields)
					{
						var farCoord = dir.GetFarCoord(field);
						if (!FC.GEQ(position, farCoord) || !FC.L(maxContentIntersectionFar.Value, farCoord))
							continue;

						if (rsp.Break != null)
							return null;

						maxContentIntersectionFar = farCoord;
					}

					position = maxContentIntersectionFar.Value;
				}
			}

			if (intersects)
			{
				bool moveLeft = false;
				foreach (var field in Fields)
				{
					var nearCoord = dir.GetNearCoord(field);
					var farCoord = dir.GetFarCoord(field);

					if (!FC.LEQ(position, farCoord)) continue;
					if (field.SplitVertBehavior == SplitBehavior.KeepTogether && !splitContext.IsKeepTogetherIgnored(field.RenderObject))
						continue;

					field.Y += leftOffset;
				}

				if (moveLeft)
					Height += leftOffset;
			}

			return new SplitPosition {Position = position + nearOffset, FieldSplitPositions = newFragmentsSplitPositions, SplitPositionIntersectsWithFields = intersects};
		}

		/// <summary>
		/// Bottom keeps the size and moves the near edge so the far gap equals the largest anchor
		/// offset; for example, client 100, offset 5 and size 20 give near 75. TopAndBottom keeps
		/// the near edge and stretches the size to the same gap.
		/// </summary>
		private void AdjustAnchoredFields(List<FieldBrickBase> fields, Direction dir)
		{
			foreach (var field in fields)
			{
				var anchor = dir.GetAnchor(field);
				switch (anchor)
				{
					case AnchorEnum.Bottom:
						dir.SetNearCoord(field, dir.GetClientSize(field.Parent) - dir.GetMaxAnchorOffset(field) - dir.GetSize(field));
						break;
					case AnchorEnum.TopAndBottom:
						dir.SetSize(field, dir.GetClientSize(field.Parent) - dir.GetMaxAnchorOffset(field) - dir.GetNearCoord(field));
						break;
				}
			}
		}

		/// <summary>
		/// The new brick shares the render object, gets its own fragment, and copies the modes,
		/// flags and edge state before the split position gives its bounds.
		/// </summary>
		private BrickBase SplitInt(SplitPositionBase sp, Direction dir)
		{
			var spi = (SplitPosition)sp;
			var newSectionBrick = new SubSectionBrick(SubSection);
			newSectionBrick.RenderObject = RenderObject;
			newSectionBrick.RenderFragment = new RenderAreaFragment(newSectionBrick.RenderObject);
			newSectionBrick.GrowShrinkMode = this.GrowShrinkMode;
			newSectionBrick.SplitBehavior = this.SplitBehavior;
			newSectionBrick.PrintAtPageBottom = this.PrintAtPageBottom;
			newSectionBrick.ForcePageBreak = this.ForcePageBreak;

			dir.SetIsNearEdge(newSectionBrick, dir.GetIsNearEdge(this));
			dir.SetIsFarEdge(newSectionBrick, dir.GetIsFarEdge(this));

			newSectionBrick.Bounds = dir.GetNewBrickBounds(this, sp);

			// Without crossed fields the remainder's size comes from the split geometry; otherwise
			// it is rebuilt from the fields further down.
			if (!spi.SplitPositionIntersectsWithFields)
				dir.SetSize(this, dir.GetThisBrickSize(this, sp));
			
			// Move FieldBricks into new SubsectionBrick
			if (HasFields)
			{
				List<FieldBrickBase> anchoredFields = new List<FieldBrickBase>();
				
				Dictionary<FieldBrickBase, List<Distance>> newFragmentsAdditionsToContentSize = null;
				List<Distance> newFragmentAdditionsToContentSize = null;
				// Before any field moves, records for each field its gap to every field ending at
				// or before its near edge, and its trailing gap to the client size. With
				// GrowShrinkMode disabled, only fields that overlap on the other axis count.
				if (spi.SplitPositionIntersectsWithFields)
				{

					double actualContentClientSize = dir.GetClientSize(this);
					newFragmentsAdditionsToContentSize = new Dictionary<FieldBrickBase, List<Distance>>();
					newFragmentAdditionsToContentSize = new List<Distance>();

					for (var i = 0; i < Fields.Count; i++)
					{
						var field = Fields[i];

						var fieldDistances = new List<Distance>();
						newFragmentsAdditionsToContentSize.Add(field, fieldDistances);

						for (var j = 0; j < Fields.Count; j++)
						{
							var other = Fields[j];
							if (field == other)
								continue;

							var otherFar = dir.GetFarCoord(other);
							var fieldNear = dir.GetNearCoord(field);

							if (FC.G(otherFar, fieldNear))
								continue;

							if (GrowShrinkMode == GrowShrinkModeEnum.Disabled && !dir.Opposite.AreIntersect(field, other))
								continue;

							fieldDistances.Add(new Distance {Brick = other, Value = fieldNear - otherFar});
						}

						var fieldFar = dir.GetFarCoord(field);
						newFragmentAdditionsToContentSize.Add(new Distance {Brick = field, Value = actualContentClientSize - fieldFar});
					}
				}

				// Removes the near offset that FindSplitPosition added.
				var maxBrickEnd = spi.Position - dir.GetNearOffset(this);

				for (var i = 0; i < _fields.Count; )
				{
					var field = _fields[i];
					var farCoord = dir.GetFarCoord(field);
					var nearCoord = dir.GetNearCoord(field);

					// move field: field.Bottom <= maxBrickEnd
					if (FC.LEQ(farCoord, maxBrickEnd))
					{
						// RemoveAt shifts the next field into slot i, so i is not advanced.
						_fields.RemoveAt(i);
						field.RenderFragment.ParentFragment.ChildFragments.Remove(field.RenderFragment);
						newSectionBrick.Fields.Add(field);
						field.Parent = newSectionBrick;
						newSectionBrick.RenderFragment.ChildFragments.Add(field.RenderFragment);

						continue; // without increment
					}

					// field after split: field.Y >= maxBrickEnd
					if (FC.GEQ(nearCoord, maxBrickEnd))
					{
						// Fields wholly after the cut shift back by the cut, which keeps their
						// place in the remainder.
						dir.SetNearCoord(field, nearCoord - maxBrickEnd);
						++i;
						continue;
					}

					FieldBrickBase.FieldSplitPositionBase newFragmentSplitPosition = null;

					// split field if required
					if (spi.FieldSplitPositions != null && spi.FieldSplitPositions.TryGetValue(field, out newFragmentSplitPosition))
					{
						// The head fragment goes into the new brick at the field's old near edge,
						// and the rest of the field restarts at zero here.
						var newFragment = (FieldBrickBase) dir.Split(field, newFragmentSplitPosition);
						newSectionBrick.Fields.Add(newFragment);
						newFragment.Parent = newSectionBrick;
						newSectionBrick.RenderFragment.ChildFragments.Add(newFragment.RenderFragment);

						dir.SetNearCoord(newFragment, nearCoord);

						// remaining field
						dir.SetNearCoord(field, 0);

						// anchored -> change size of remaining and new fragment
						if (dir.GetAnchor(field) != AnchorEnum.None)
						{
							// Both pieces are resized only after the remainder's size is set,
							// because AdjustAnchoredFields reads the parent's client size.
							anchoredFields.Add(field);
							anchoredFields.Add(newFragment);
						}

						++i;
						continue;
					}

					// field where content do not fit
					dir.SetNearCoord(field, 0);
					++i;
				}

				if (spi.SplitPositionIntersectsWithFields)
				{
					// Moves each remaining field to the largest predecessor far edge plus its
					// recorded gap, counting only predecessors still in this brick. Example: B was
					// 10 below A; A now ends at 25, so B goes to 35.
					foreach (var field in Fields)
					{
						List<Distance> fieldDistance;
						if (newFragmentsAdditionsToContentSize.TryGetValue(field, out fieldDistance))
						{
							double? maxValue = null;
							foreach (var addition in fieldDistance)
							{
								if (addition.Brick.Parent != this)
									continue;

								var value = dir.GetFarCoord(addition.Brick) + addition.Value;
								if (maxValue.HasValue)
									maxValue = Math.Max(maxValue.Value, value);
								else
									maxValue = value;
							}

							if (maxValue.HasValue)
								dir.SetNearCoord(field, maxValue.Value);
						}
					}

					double? newContentClientSize = null;
					foreach (var addition in newFragmentAdditionsToContentSize)
					{
						if (addition.Brick.Parent != this)
							continue;

						var value = dir.GetFarCoord(addition.Brick) + addition.Value;
						if (newContentClientSize.HasValue)
							newContentClientSize = Math.Max(newContentClientSize.Value, value);
						else
							newContentClientSize = value;
					}

					// The new client size is the largest far edge plus its recorded trailing gap; the
					// cut near edge keeps a border only when borders are split.
					dir.SetSize(this, newContentClientSize.Value + (dir.GetBordersSplitMode(this) != BordersSplitMode.Rollback ? dir.GetNearOffset(this) : 0) + dir.GetFarOffset(this));
					AdjustAnchoredFields(anchoredFields, dir);
				}

				// edge should be False after split except not empty last field
				dir.SetIsFarEdge(newSectionBrick, false);
				dir.SetIsNearEdge(this, false);
			}

			return newSectionBrick;
		}

		#endregion Private

		#region protected

		protected override BrickBase VSplitInt(SplitPositionBase sp)
		{
			return SplitInt(sp, Direction.V);
		}

		protected override BrickBase HSplitInt(SplitPositionBase sp)
		{
			return SplitInt(sp, Direction.H);
		}
		#endregion protected

		#region Public

		public override BrickBase CreateSame()
		{
			return new SubSectionBrick(SubSection);
		}

		public override void AssignFrom(BrickBase source)
		{
			base.AssignFrom(source);

			var src = source as SubSectionBrick;
			if (src != null)
			{
				_fields = src._fields == null ? null : src._fields.Clone(this);
				this.SplitBehavior = src.SplitBehavior;
				this.GrowShrinkMode = src.GrowShrinkMode;
			}
		}

		/// <summary>
		/// Adds this brick's forced break if it has one, then lets each field add its own breaks,
		/// with the offset moved to the field and the bounds narrowed by this brick's top and
		/// bottom offsets.
		/// </summary>
		public override void VBuildBreaks(C1FlexReport report, Breaks breaks, double topParentHeight, double offset,
			double parentTopBound, double parentBottomBound)
		{
			if (ForcePageBreak != BreakEnum.None)
			{
				breaks.AddForcePageBreak(ForcePageBreak, topParentHeight, offset, parentTopBound, parentBottomBound,
					Height);
			}

			if (HasFields)
			{
				foreach (var field in Fields)
					field.VBuildBreaks(report, breaks, topParentHeight,
					offset + TopOffset + field.Y,
					parentTopBound + TopOffset, parentBottomBound - BottomOffset);
			}
		}

		public override SplitPositionBase VFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return FindSplitPosition(rsp, splitContext, Direction.V);
		}

		public override SplitPositionBase HFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return FindSplitPosition(rsp, splitContext, Direction.H);
		}

		#endregion Public

		#region Public Properties
		public bool HasFields => (_fields != null && _fields.Count > 0);

		public BrickCollection<FieldBrickBase> Fields
		{
			get
			{
				if (_fields == null)
					_fields = new BrickCollection<FieldBrickBase>();
				return _fields;
			}
		}

		public override bool HasChildren => HasFields;

		public override IList<BrickBase> Children => Fields;

		public bool PrintAtPageBottom
		{
			get { return GetFlag(c_flgPrintAtPageBottom); }
			set { SetFlag(c_flgPrintAtPageBottom, value); }
		}
		#endregion Public Properties

		#region Public Types
		/// <summary>
		/// Position includes the near offset. FieldSplitPositions maps each crossed field to its
		/// own split, and SplitPositionIntersectsWithFields tells SplitInt to rebuild the gaps.
		/// </summary>
		public class SplitPosition : SplitPositionBase
		{
			#region Public
			public Dictionary<FieldBrickBase, FieldBrickBase.FieldSplitPositionBase> FieldSplitPositions;
			public bool SplitPositionIntersectsWithFields;
			#endregion Public
		}
		#endregion Public Types

		#region Private Types
		/// <summary>
		/// A gap measured from the far edge of Brick; SplitInt adds it back to that brick's new far
		/// edge.
		/// </summary>
		private struct Distance
		{
			public FieldBrickBase Brick;
			public double Value;
		}
		#endregion Private Types
	}
}
