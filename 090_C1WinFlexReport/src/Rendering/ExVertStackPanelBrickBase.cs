/*
 * Splits a vertical stack of child bricks across pages. VFindSplitPosition walks upward from the
 * requested offset, honours keep-together groups, keeps a child with positive RepeatFor from
 * ending a part, reserves room for children with negative RepeatFor, and returns a VSplitPosition.
 * VSplitInt then moves the children above that position into a new brick, clones the repeating
 * ones, and restacks the children left in this brick. Every child must implement
 * IExVertStackPanelItem.
 */
using C1.Win.Document;
using C1.Win.Interop;
using System.Collections.Generic;

namespace C1.Win.FlexReport.Rendering
{
	internal abstract class ExVertStackPanelBrickBase : ContainerBrickBase
	{
		/// <summary>
		/// ChildBrickIndex is the last child kept in the first part. That child is cut at
		/// ChildBrickSplitPosition when this is not null, and kept whole when it is null.
		/// RepeatedFooters are later children whose copies close the first part.
		/// </summary>
		protected class VSplitPosition : SplitPositionBase
		{
			public int ChildBrickIndex;
			public SplitPositionBase ChildBrickSplitPosition;
			public List<BrickBase> RepeatedFooters;
		}

		#region Properties

		public abstract SplitBehavior SplitVertBehavior
		{
			get;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Item i qualifies when RepeatFor + i &lt;= childBrickIndex. For example, with a split at
		/// 3, a child at index 5 with RepeatFor -3 gives 2 &lt;= 3.
		/// </summary>
		private List<BrickBase> GetRepeatedFooters(IList<BrickBase> bricks, int childBrickIndex)
		{
			List<BrickBase> result = new List<BrickBase>();
			for (int i = childBrickIndex + 1; i < bricks.Count; i++)
			{
				if (((IExVertStackPanelItem)bricks[i]).RepeatFor + i <= childBrickIndex)
				{
					result.Add(bricks[i]);
				}
			}
			return result;
		}

		#endregion

		#region BrickBase overrides

		/// <summary>
		/// Returns the first part as a new brick that shares this render object, and leaves the
		/// remainder in this brick. Children that move wholly into the first part are detached from
		/// this brick's list and fragment tree; they are not copied.
		/// </summary>
		protected override BrickBase VSplitInt(SplitPositionBase sp)
		{
			VSplitPosition pos = (VSplitPosition)sp;

			var result = (ExVertStackPanelBrickBase)CreateSame();
			result.RenderObject = RenderObject;
			result.RenderFragment = new RenderAreaFragment(result.RenderObject);
			result.ForcePageBreak = ForcePageBreak;
			result.IsTopEdge = IsTopEdge;
			result.IsBottomEdge = IsBottomEdge;

			double currentBrickOffset = 0;

			IList<BrickBase> srcBricks = Children;
			IList<BrickBase> dstBricks = result.Children;

			int srcIdx = 0;
			// i is the child's original index. srcIdx is the child's place in the shrinking source
			// list, and it advances only past cloned items. The loop includes ChildBrickIndex
			// itself when that child is not cut.
			for (int i = 0; i < pos.ChildBrickIndex || (i == pos.ChildBrickIndex && pos.ChildBrickSplitPosition == null); i++)
			{
				BrickBase item = srcBricks[srcIdx];
				IExVertStackPanelItem panel = (IExVertStackPanelItem)item;
				BrickBase newItem;
				if (panel.RepeatFor + i - 1 >= pos.ChildBrickIndex) // item repeating on the page
				{
					newItem = item.Clone();
					++srcIdx;
					// The original stays in this brick, so its span shrinks by the children
					// already covered. A child at 0 with RepeatFor 5, split after child 3, keeps 2
					// and so covers only child 4; if child 3 is cut, 1 is added back for its
					// remainder.
					panel.RepeatFor -= pos.ChildBrickIndex - i;
					if (pos.ChildBrickSplitPosition != null)
						++panel.RepeatFor;
				}
				else // not repeating on the page
				{
					newItem = item;
					srcBricks.RemoveAt(srcIdx);
					newItem.RenderFragment.ParentFragment.ChildFragments.Remove(newItem.RenderFragment);
				}
				dstBricks.Add(newItem);
				newItem.Parent = result;
				result.RenderFragment.ChildFragments.Add(newItem.RenderFragment);
				newItem.Y = currentBrickOffset;
				currentBrickOffset += newItem.Height;
			}
			if (pos.ChildBrickSplitPosition != null)
			{
				BrickBase newItem = srcBricks[srcIdx].VSplit(pos.ChildBrickSplitPosition);
				dstBricks.Add(newItem);
				newItem.Parent = result;
				result.RenderFragment.ChildFragments.Add(newItem.RenderFragment);
				newItem.Y = currentBrickOffset;
				currentBrickOffset += newItem.Height;
			}
			if (pos.RepeatedFooters != null)
			{
				foreach (BrickBase item in pos.RepeatedFooters)
				{
					IExVertStackPanelItem panel = (IExVertStackPanelItem)item;
					BrickBase newItem = item.Clone();
					dstBricks.Add(newItem);
					newItem.Parent = result;
					result.RenderFragment.ChildFragments.Add(newItem.RenderFragment);
					newItem.Y = currentBrickOffset;
					currentBrickOffset += newItem.Height;
				}
			}

			// The first part always gets the top offset, and gets the bottom offset only when
			// BordersSplitVertMode is not Off; the remainder below follows the mirror rule.
			currentBrickOffset += TopOffset;
			if (RenderObject.BordersSplitVertMode != BordersSplitMode.Off)
				currentBrickOffset += BottomOffset;

			result.Bounds = new Rect(X, 0, Width, currentBrickOffset);

			currentBrickOffset = 0;
			foreach (BrickBase item in srcBricks)
			{
				item.Y = currentBrickOffset;
				currentBrickOffset += item.Height;
			}
			if (RenderObject.BordersSplitVertMode != BordersSplitMode.Off)
				currentBrickOffset += TopOffset;
			currentBrickOffset += BottomOffset;
			Height = currentBrickOffset;

			result.IsBottomEdge = false;
			IsTopEdge = false;

			return result;
		}

		/// <summary>
		/// Returns null when no split fits. offset moves upward through the child area, and
		/// newPageSize adds up how far it has moved, which is the room left below the split for
		/// repeated footers.
		/// </summary>
		public override SplitPositionBase VFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext)
		{
			double position;
			double offset;
			if (!VPrepareSplit(rsp, splitContext, SplitVertBehavior, out position, out offset))
				return null;

			if (!HasChildren)
				return null;

			IList<BrickBase> bricks = Children;
			int brickIndex = -1;
			if (!VertStackPanelBrickBase.GotoNextNotZeroBrick(bricks, ref brickIndex))
				return null;
			bool isSplitHappened;
			if (!VertStackPanelBrickBase.FindBrickAt(bricks, offset, ref brickIndex, out isSplitHappened))
				return null;

			double newPageSize = 0;

			List<BrickBase> bricksToAdd = new List<BrickBase>();

			while (brickIndex >= 0)
			{
				if (rsp.Break == null)
				{
					// ------------- KeepTogether
					while (brickIndex >= 0)
					{
						int j;
						// Looks for an earlier child whose KeepTogetherFor span reaches
						// brickIndex. The split moves to that child's top, and the search repeats
						// above it because groups can chain.
						for (j = brickIndex; j >= 0; --j)
						{
							IExVertStackPanelItem brick = (IExVertStackPanelItem)bricks[j];
							if (!splitContext.IsKeepTogetherIgnored(bricks[j].RenderObject) && j + brick.KeepTogetherFor - 1 >= brickIndex)
							{
								bricksToAdd.Add(bricks[j]);
								break;
							}
						}
						if (j < 0)
							break;
						isSplitHappened = false;
						newPageSize += offset - bricks[j].Y;
						offset = bricks[j].Y;
						brickIndex = j - 1;
					}
					if (!isSplitHappened)
					{
						// A split between children must not leave a child with positive RepeatFor
						// last in the part, so the split moves above such children.
						for (; brickIndex >= 0 && ((IExVertStackPanelItem)bricks[brickIndex]).RepeatFor > 0; --brickIndex)
						{
							newPageSize += offset - bricks[brickIndex].Y;
							offset = bricks[brickIndex].Y;
						}
					}
				}

				if (brickIndex >= 0)
				{
					// ------------- RepeatedFooters
					var repeatedFooters = GetRepeatedFooters(bricks, brickIndex);
					double requiredRepeatedFootersHeight = 0;
					if (repeatedFooters != null)
					{
						foreach (BrickBase item in repeatedFooters)
						{
							requiredRepeatedFootersHeight += item.Height;
						}
					}

					if (isSplitHappened)
					{
						BrickBase brick = bricks[brickIndex];
						while (isSplitHappened)
						{
							// The child is asked to split in its own coordinates, with its room
							// cut by the footer height and, when borders split, by the bottom
							// offset.
							RequestedSplitPosition childRsp = new RequestedSplitPosition();
							childRsp.Position = offset - brick.Y;
							childRsp.Break = rsp.Break;
							childRsp.AfterPosition = rsp.AfterPosition - requiredRepeatedFootersHeight;
							if (RenderObject.BordersSplitVertMode != BordersSplitMode.Off)
								childRsp.AfterPosition -= BottomOffset;
							SplitPositionBase childPos = brick.VFindSplitPosition(childRsp, splitContext);
							if (childPos == null)
							{
								if (rsp.Break != null)
									return null;
								newPageSize += offset - bricks[brickIndex].Y;
								offset = bricks[brickIndex].Y;
								--brickIndex;
								isSplitHappened = false;
							}
							else
							{
								double requestedSplitPosition = childPos.Position + brick.Y;
								newPageSize += offset - requestedSplitPosition;
								// Accepted once the room below the split holds the footers.
								// Otherwise, if the child's split lies below the shortfall, the
								// split moves up by the shortfall and the child is asked again; if
								// not, the split moves above the whole child.
								if (FC.GEQ(newPageSize, requiredRepeatedFootersHeight))
								{
									return new VSplitPosition
									{
										Position = requestedSplitPosition + TopOffset,
										ChildBrickIndex = brickIndex,
										ChildBrickSplitPosition = childPos,
										RepeatedFooters = repeatedFooters
									};
								}
								else if (FC.G(childPos.Position, requiredRepeatedFootersHeight - newPageSize))
								{
									offset -= requiredRepeatedFootersHeight - newPageSize;
								}
								else
								{
									newPageSize += requestedSplitPosition - brick.Y;
									offset = brick.Y;
									--brickIndex;
									isSplitHappened = false;
								}
							}
						}
					}
					else
					{
						if (FC.GEQ(newPageSize, requiredRepeatedFootersHeight))
						{
							// A split at or above the panel top would leave the first part empty,
							// so the gathered keep-together owners go to splitContext and no split
							// is returned.
							if (FC.LEQ(offset, 0))
							{
								foreach (BrickBase item in bricksToAdd)
								{
									splitContext.AddKeepTogether(item.RenderObject);
								}
								return null; // oops, nothing is splittable (infinity loop), skip it.
							}
							return new VSplitPosition
							{
								Position = offset,
								ChildBrickIndex = brickIndex,
								RepeatedFooters = repeatedFooters
							};
						}
						else
						{
							if (rsp.Break != null)
								return null;
							// There is not enough room for the footers at a boundary between
							// children, so the search instead cuts child brickIndex, starting a
							// fixed 15 above its bottom.
							isSplitHappened = true;
							offset = bricks[brickIndex].Bottom - 15; // trick to avoid finding repeated footer
						}
					}
				}
			}
			if (brickIndex <= 0)
			{
				foreach (BrickBase item in bricksToAdd)
				{
					splitContext.AddKeepTogether(item.RenderObject);
				}
			}
			return null;
		}

		public override void VBuildBreaks(C1FlexReport report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound)
		{
			base.VBuildBreaks(report, breaks, topParentHeight, offset, parentTopBound, parentBottomBound);
			if (HasChildren)
			{
				foreach (IExVertStackPanelItem item in Children)
				{
					// Each child gets its panel position shifted by the top offset, and bounds
					// narrowed by both offsets.
					item.VBuildBreaks(report, breaks, topParentHeight, offset + TopOffset + ((BrickBase)item).Y, parentTopBound + TopOffset, parentBottomBound - BottomOffset);
				}
			}
		}

		public void SetWidth(double width)
		{
			Width = width;
			if (HasChildren)
			{
				double clientWidth = ClientWidth;
				foreach (IExVertStackPanelItem item in Children)
				{
					item.SetWidth(clientWidth);
				}
			}
		}
		#endregion
	}
}
