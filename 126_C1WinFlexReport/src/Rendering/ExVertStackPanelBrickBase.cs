/*
 * Lays children out top to bottom and splits the panel vertically across pages. VFindSplitPosition
 * walks up from the break point, honouring keep-together ranges, header repeat ranges and the room
 * that repeated footers need, and returns a VSplitPosition. VSplitInt then moves the children
 * above that point into a new brick, returned as the top part; this brick keeps the rest and
 * re-stacks it from zero. Both methods cast every child they inspect to IExVertStackPanelItem.
 */
namespace C1.Win.FlexReport.Rendering
{
	using System.Collections.Generic;
	using C1.Win.C1Document;

	internal abstract class ExVertStackPanelBrickBase : ContainerBrickBase
	{
		/// <summary>
		/// ChildBrickIndex is the last child placed in the top part. It is kept whole when
		/// ChildBrickSplitPosition is null and cut at that position otherwise. RepeatedFooters are
		/// later children that are cloned onto the end of the top part.
		/// </summary>
		protected class VSplitPosition : SplitPositionBase
		{
			public int ChildBrickIndex;
			public SplitPositionBase ChildBrickSplitPosition;
			public List<BrickBase> RepeatedFooters;
		}

		public abstract SplitBehavior SplitVertBehavior { get; }

		/// <summary>
		/// Picks children after childBrickIndex whose RepeatFor, added to their own index, reaches
		/// back to it or earlier, which needs a negative RepeatFor. Example: a child at 5 with
		/// RepeatFor -3 is picked for childBrickIndex 2, 3 or 4, but not for 1.
		/// </summary>
		private List<BrickBase> GetRepeatedFooters(IList<BrickBase> bricks, int childBrickIndex)
		{
			List<BrickBase> result = new List<BrickBase>();
			for (int i = childBrickIndex + 1; i < bricks.Count; i++)
			{
				IExVertStackPanelItem item = (IExVertStackPanelItem)bricks[i];
				if (item.RepeatFor + i <= childBrickIndex)
				{
					result.Add(bricks[i]);
				}
			}
			return result;
		}

		#region Splitting

		protected override BrickBase VSplitInt(SplitPositionBase sp)
		{
			VSplitPosition p = (VSplitPosition)sp;
			ExVertStackPanelBrickBase ownerSplitBrick = (ExVertStackPanelBrickBase)CreateSame();
			ownerSplitBrick.RenderObject = RenderObject;
			ownerSplitBrick.RenderFragment = new RenderAreaFragment(ownerSplitBrick.RenderObject);
			ownerSplitBrick.ForcePageBreak = ForcePageBreak;
			ownerSplitBrick.IsTopEdge = IsTopEdge;
			ownerSplitBrick.IsBottomEdge = IsBottomEdge;

			double ownerSplitBrickHeight = 0;

			IList<BrickBase> children = Children;
			IList<BrickBase> ownerSplitChildren = ownerSplitBrick.Children;

			int oldBrickIndex = 0;
			// Each pass takes children[oldBrickIndex]. Moved children are removed from this list,
			// while cloned headers stay in it and advance oldBrickIndex.
			for (int i = 0; i < p.ChildBrickIndex || (i == p.ChildBrickIndex && p.ChildBrickSplitPosition == null); i++)
			{
				BrickBase oldBrick = children[oldBrickIndex];
				IExVertStackPanelItem oldItem = (IExVertStackPanelItem)oldBrick;
				BrickBase newBrick;
				// A header whose repeat range reaches the split child is cloned into the top part,
				// and its RepeatFor is cut by the number of children that leave. Example: header
				// at 0 with RepeatFor 5, split after child 2: RepeatFor becomes 3, covering itself
				// and the two children still below it. With an inner split at child 2 it becomes
				// 4, since that child's remainder stays too.
				if (oldItem.RepeatFor + i - 1 >= p.ChildBrickIndex)
				{
					newBrick = oldBrick.Clone();
					oldBrickIndex++;
					oldItem.RepeatFor -= p.ChildBrickIndex - i;
					if (p.ChildBrickSplitPosition != null)
					{
						oldItem.RepeatFor++;
					}
				}
				else
				{
					newBrick = oldBrick;
					children.RemoveAt(oldBrickIndex);
					// If old Brick has been moved to the new fragment - remove it from the old one.
					newBrick.RenderFragment.ParentFragment.ChildFragments.Remove(newBrick.RenderFragment);
				}
				ownerSplitChildren.Add(newBrick);
				newBrick.Parent = ownerSplitBrick;
				ownerSplitBrick.RenderFragment.ChildFragments.Add(newBrick.RenderFragment);
				newBrick.Y = ownerSplitBrickHeight;
				ownerSplitBrickHeight += newBrick.Height;
			}

			if (p.ChildBrickSplitPosition != null)
			{
				BrickBase oldSplitBrick = children[oldBrickIndex];
				// The child's VSplit returns its top part and keeps the remainder, which stays in
				// this brick's list.
				BrickBase newSplitBrick = oldSplitBrick.VSplit(p.ChildBrickSplitPosition);
				ownerSplitChildren.Add(newSplitBrick);
				newSplitBrick.Parent = ownerSplitBrick;
				ownerSplitBrick.RenderFragment.ChildFragments.Add(newSplitBrick.RenderFragment);
				newSplitBrick.Y = ownerSplitBrickHeight;
				ownerSplitBrickHeight += newSplitBrick.Height;
			}

			if (p.RepeatedFooters != null)
			{
				foreach (BrickBase oldFooter in p.RepeatedFooters)
				{
					IExVertStackPanelItem item = (IExVertStackPanelItem)oldFooter;
					BrickBase newFooter = oldFooter.Clone();
					ownerSplitChildren.Add(newFooter);
					newFooter.Parent = ownerSplitBrick;
					ownerSplitBrick.RenderFragment.ChildFragments.Add(newFooter.RenderFragment);
					newFooter.Y = ownerSplitBrickHeight;
					ownerSplitBrickHeight += newFooter.Height;
				}
			}
			// The top part keeps its top border but gets a bottom border only when borders are
			// drawn at split lines. The remainder gets the mirror treatment.
			ownerSplitBrickHeight += TopOffset;
			if (RenderObject.BordersSplitVertMode != BordersSplitMode.NoBorder)
			{
				ownerSplitBrickHeight += BottomOffset;
			}
			ownerSplitBrick.Bounds = new C1.Win.Interop.Rect(X, 0, Width, ownerSplitBrickHeight);

			// Remaining children are re-stacked from zero, so the remainder starts at its own top.
			double currentBrickHeight = 0;
			foreach (BrickBase child in children)
			{
				child.Y = currentBrickHeight;
				currentBrickHeight += child.Height;
			}
			if (RenderObject.BordersSplitVertMode != BordersSplitMode.NoBorder)
			{
				currentBrickHeight += TopOffset;
			}
			currentBrickHeight += BottomOffset;
			Height = currentBrickHeight;
			
			ownerSplitBrick.IsBottomEdge = false;
			IsTopEdge = false;
			return ownerSplitBrick;
		}

		public override SplitPositionBase VFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext)
		{
			double afterPosition, beforePosition;
			if (!VPrepareSplit(rsp, splitContext, SplitVertBehavior, out afterPosition, out beforePosition))
			{
				return null;
			}
			if (!HasChildren)
			{
				return null;
			}
			IList<BrickBase> bricks = Children;
			int i = -1;
			if (!VertStackPanelBrickBase.GotoNextNotZeroBrick(bricks, ref i))
			{
				return null;
			}
			bool splitBrickInside;
			if (!VertStackPanelBrickBase.FindBrickAt(bricks, beforePosition, ref i, out splitBrickInside))
			{
				return null;
			}
			// heightAccumulation counts how far the split has moved up from the requested
			// position. It must reach the footers' total height before a split is accepted.
			double heightAccumulation = 0;
			List<BrickBase> bricksNotAllowedToKeepTogether = new List<BrickBase>();
			while (i >= 0)
			{
				// Keep-together and header adjustments apply only to a split requested by
				// position, not to a forced break.
				if (rsp.Break == null)
				{
					while (i >= 0)
					{
						// Scans up from i for a child whose keep-together range
						// j..j+KeepTogetherFor-1 reaches i. If one is found, the split moves to
						// that child's top and the scan repeats above it. Example: i is 4 and
						// child 2 has KeepTogetherFor 3, so the split moves above child 2 and i
						// becomes 1.
						int j = i;
						for (; j >= 0; j--)
						{
							IExVertStackPanelItem item = (IExVertStackPanelItem)bricks[j];
							if (!splitContext.IsKeepTogetherIgnored(bricks[j].RenderObject) && j + item.KeepTogetherFor - 1 >= i)
							{
								bricksNotAllowedToKeepTogether.Add(bricks[j]);
								break;
							}
						}
						if (j < 0)
						{
							break;
						}
						splitBrickInside = false;
						heightAccumulation += beforePosition - bricks[j].Y;
						beforePosition = bricks[j].Y;
						i = j - 1;
					}
					// Children with a positive RepeatFor are not left as the last item above a
					// split between children, so the split moves above them.
					if (!splitBrickInside)
					{
						for (; i >= 0 && ((IExVertStackPanelItem)bricks[i]).RepeatFor > 0; i--)
						{
							heightAccumulation += beforePosition - bricks[i].Y;
							beforePosition = bricks[i].Y;
						}
					}
				}
				if (i >= 0)
				{
					List<BrickBase> repeatedFooters = GetRepeatedFooters(bricks, i);
					double repeatedFootersHeight = 0;
					if (repeatedFooters != null)
					{
						foreach (BrickBase footer in repeatedFooters)
						{
							repeatedFootersHeight += footer.Height;
						}
					}
					if (splitBrickInside)
					{
						BrickBase split = bricks[i];
						while (splitBrickInside)
						{
							// The child is asked for an inner split at the same page position. The
							// room after it is reduced by the footers and, when borders are drawn
							// at split lines, by the bottom offset.
							RequestedSplitPosition rspCh = default(RequestedSplitPosition);
							rspCh.Position = beforePosition - split.Y;
							rspCh.Break = rsp.Break;
							rspCh.AfterPosition = rsp.AfterPosition - repeatedFootersHeight;
							if (RenderObject.BordersSplitVertMode != BordersSplitMode.NoBorder)
							{
								rspCh.AfterPosition -= BottomOffset;
							}
							SplitPositionBase childSP = split.VFindSplitPosition(rspCh, splitContext);
							if (childSP == null)
							{
								if (rsp.Break != null)
								{
									//Can't split even if should - pass split request to a parent
									return null;
								}
								//Exclude too small fragment or the beginning of SplitBrickInside and try again
								heightAccumulation += beforePosition - bricks[i].Y;
								beforePosition = bricks[i].Y;
								i--;
								splitBrickInside = false;
							}
							else
							{
								// spPos is the child's cut in this brick's coordinates. Example:
								// footers are 20 high and the cut lies 8 above the request,
								// leaving a shortfall of 12. If the child's cut lies more than 12
								// below the child's top, the request moves up 12 and the child is
								// asked again; otherwise the whole child is dropped from the top
								// part.
								double spPos = childSP.Position + split.Y;
								heightAccumulation += beforePosition - spPos;
								if (FC.GEQ(heightAccumulation, repeatedFootersHeight))
								{
									return new VSplitPosition
									{
										Position = spPos + TopOffset,
										ChildBrickIndex = i,
										ChildBrickSplitPosition = childSP,
										RepeatedFooters = repeatedFooters
									};
								}
								else if (FC.G(childSP.Position, repeatedFootersHeight - heightAccumulation))
								{
									// move split a bit higher
									beforePosition -= repeatedFootersHeight - heightAccumulation;
								} 
								else
								{
									// move to the beginning of splitInside
									heightAccumulation += spPos - split.Y;
									beforePosition = split.Y;
									i--;
									splitBrickInside = false;
								}
							}
						}
					}
					else 
					{
						if (FC.GEQ(heightAccumulation, repeatedFootersHeight))
						{
							// The split has moved to the very top, so nothing fits above it. The
							// recorded objects go to the split context, and null passes the
							// request up.
							if (FC.LEQ(beforePosition, 0))
							{
								foreach (BrickBase brickNotAllowedToKeepTogether in bricksNotAllowedToKeepTogether)
								{
									splitContext.AddKeepTogether(brickNotAllowedToKeepTogether.RenderObject);
								}
								return null;
							}
							else
							{
								return new VSplitPosition
								{
									Position = beforePosition,
									ChildBrickIndex = i,
									RepeatedFooters = repeatedFooters
								};
							}
						}
						else 
						{
							if (rsp.Break != null)
							{
								//Can't split even if should - pass split request to a parent
								return null;
							}
							//Switch to attempt to split inside - maybe fragment can fit repeatedFooters
							splitBrickInside = true;
							// A split between children freed too little room, so child i is tried
							// for an inner split starting a fixed distance above its bottom.
							beforePosition = bricks[i].Bottom - 15;
						}
					}
				}
			}
			// The search ran out of children above the break, so the recorded keep-together
			// objects are passed to the split context.
			if (i <= 0)
			{
				foreach (BrickBase brickNotAllowedToKeepTogether in bricksNotAllowedToKeepTogether)
				{
					splitContext.AddKeepTogether(brickNotAllowedToKeepTogether.RenderObject);
				}
			}
			return null;
		}

		#endregion

		public override void VBuildBreaks(C1FlexReport report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound)
		{
			base.VBuildBreaks(report, breaks, topParentHeight, offset, parentTopBound, parentBottomBound);
			if (HasChildren)
			{
				// Offsets are shifted by the top offset plus the child's Y, and the bounds are
				// narrowed by the top and bottom offsets.
				foreach (BrickBase item in Children)
				{
					((IExVertStackPanelItem)item).VBuildBreaks(report, breaks, topParentHeight, offset + this.TopOffset + item.Y, parentTopBound + this.TopOffset, parentBottomBound - this.BottomOffset);
				}
			}
		}

		public void SetWidth(double width)
		{
			Width = width;
			if (HasChildren)
			{
				// Children are sized to the client width, not to the full width passed in.
				double clientWidth = ClientWidth;
				foreach (BrickBase brick in Children)
				{
					((IExVertStackPanelItem)brick).SetWidth(clientWidth);
				}
			}
		}
	}
}
