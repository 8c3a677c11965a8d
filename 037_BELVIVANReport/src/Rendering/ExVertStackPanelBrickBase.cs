/*
 * Splits a vertical stack of child bricks across pages. VFindSplitPosition starts at the child
 * found at the requested bottom bound and walks upward. It moves the cut above keep-together
 * groups and header rows (positive RepeatFor), reserves room for footer rows (negative RepeatFor)
 * that must repeat under the cut, and can ask a child to split itself. VSplitInt consumes the
 * resulting VSplitPosition: it builds the upper brick from moved children plus cloned headers and
 * footers, then restacks the children left in this brick. Every child must implement
 * IExVertStackPanelItem, because both paths cast to it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Xml.Linq;

namespace BELVIVAN.Report.Rendering {
	internal abstract class ExVertStackPanelBrickBase : ContainerBrickBase {
		/// <summary>
		/// Records where the stack is cut. When ChildBrickSplitPosition is null, ChildBrickIndex is
		/// the last child that goes into the upper part whole; otherwise it is the child that is
		/// itself split. RepeatedFooters are cloned below the cut.
		/// </summary>
		protected class VSplitPosition : SplitPositionBase {
			public int ChildBrickIndex;
			public SplitPositionBase ChildBrickSplitPosition;
			public List<BrickBase> RepeatedFooters;
		}

		/// <summary>
		/// A later brick i counts as a footer for the split at childBrickIndex when its repeat span
		/// (a footer's RepeatFor is negative) reaches back that far; for example, RepeatFor -3 at
		/// index 5 covers split indices 2 to 4.
		/// </summary>
		private List<BrickBase> GetRepeatedFooters(IList<BrickBase> bricks, int childBrickIndex) {
			var repeatedFooters = new List<BrickBase>();

			for(int i = childBrickIndex + 1; i < bricks.Count; i++) {
				if(((IExVertStackPanelItem)bricks[i]).RepeatFor + i <= childBrickIndex) {
					repeatedFooters.Add(bricks[i]);
				}
			}

			return repeatedFooters;
		}

		/// <summary>
		/// Builds the upper part as a new brick that shares this RenderObject but has a fresh
		/// fragment, and leaves the rest here. Children above the cut are removed from this list
		/// and their fragments detached. Headers whose repeat span still reaches the cut are the
		/// exception: they are cloned, so the original stays on for the next part.
		/// </summary>
		protected override BrickBase VSplitInt(SplitPositionBase sp) {
			var vsp = (VSplitPosition)sp;
			var newBrick=(ExVertStackPanelBrickBase)CreateSame();
			newBrick.RenderObject = RenderObject;
			newBrick.RenderFragment = new Document.RenderAreaFragment(newBrick.RenderObject);
			newBrick.ForcePageBreak = ForcePageBreak;
			newBrick.IsTopEdge = IsTopEdge;
			newBrick.IsBottomEdge = IsBottomEdge;
			double y = 0;
			IList<BrickBase> bricks = Children;
			IList<BrickBase> newBricks = newBrick.Children;
			int i = 0;
			// i indexes the shrinking original list and advances only when a child is cloned and
			// so left in place. The loop also takes the child at ChildBrickIndex when there is no
			// child split position, because the cut then lies on that child's bottom edge.
			for(int bi = 0; bi < vsp.ChildBrickIndex || (bi == vsp.ChildBrickIndex && vsp.ChildBrickSplitPosition == null); bi++) {
				BrickBase child = bricks[i];
				var item = (IExVertStackPanelItem)child;
				BrickBase newChild;
				// The clone is taken before RepeatFor is lowered, so the copy in the upper part
				// keeps its old span. Example: RepeatFor 5 at bi 0 with ChildBrickIndex 3 becomes
				// 2, or 3 when the child at index 3 is split and its remainder still follows.
				if(item.RepeatFor + bi - 1 >= vsp.ChildBrickIndex) {
					newChild = child.Clone();
					i++;
					item.RepeatFor -= vsp.ChildBrickIndex - bi;
					if(vsp.ChildBrickSplitPosition != null) {
						item.RepeatFor++;
					}
				} else {
					newChild = child;
					bricks.RemoveAt(i);
					newChild.RenderFragment.ParentFragment.ChildFragments.Remove(newChild.RenderFragment);
				}
				newBricks.Add(newChild);
				newChild.Parent = newBrick;
				newBrick.RenderFragment.ChildFragments.Add(newChild.RenderFragment);
				newChild.Y = y;
				y += newChild.Height;
			}
			if(vsp.ChildBrickSplitPosition != null) {
				// bricks[i] is now the child at the cut. Its split result is appended to the upper
				// part, and the child itself stays in this list.
				BrickBase newChild = bricks[i].VSplit(vsp.ChildBrickSplitPosition);
				newBricks.Add(newChild);
				newChild.Parent = newBrick;
				newBrick.RenderFragment.ChildFragments.Add(newChild.RenderFragment);
				newChild.Y = y;
				y += newChild.Height;
			}
			if(vsp.RepeatedFooters != null) {
				foreach(BrickBase child in vsp.RepeatedFooters) {
					var item = (IExVertStackPanelItem)child;
					var newChild = child.Clone();
					newBricks.Add(newChild);
					newChild.Parent = newBrick;
					newBrick.RenderFragment.ChildFragments.Add(newChild.RenderFragment);
					newChild.Y = y;
					y += newChild.Height;
				}
			}
			// The upper part always gets the top offset, and the bottom offset only when borders
			// are drawn at splits. The remaining part below mirrors this.
			y += TopOffset;
			if(RenderObject.BordersSplitVertMode != Document.BordersSplitMode.Never) {
				y += BottomOffset;
			}
			newBrick.Bounds = new Rect(X, 0, Width, y);
			// Restacks the remaining children from zero. Their total height plus the offsets
			// becomes this brick's new height.
			y = 0;
			foreach(BrickBase child in bricks) {
				child.Y = y;
				y += child.Height;
			}
			if(RenderObject.BordersSplitVertMode != Document.BordersSplitMode.Never) {
				y += TopOffset;
			}
			y += BottomOffset;
			Height = y;

			// The cut edges are no longer outer edges: the upper part loses its bottom edge and
			// this part loses its top edge.
			newBrick.IsBottomEdge = false;
			IsTopEdge = false;
			return newBrick;
		}

		public abstract SplitBehavior SplitVertBehavior { get; }

		/// <summary>
		/// Finds vertical split position
		/// </summary>
		/// <param name="rsp">Stores information on current brick only</param>
		/// <returns>
		/// returns position to split the brick. May returns null if position is not found
		/// </returns>
		public override SplitPositionBase VFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext) {
			// footerHeightNeeded adds up the space freed each time the cut moves up from
			// bottomBound. A cut is accepted only once that space can hold the footers that must
			// repeat under it.
			double relativeSplitPosition, bottomBound;
			if(!VPrepareSplit(rsp, splitContext, SplitVertBehavior, out relativeSplitPosition, out bottomBound))
				return null;
			if(!HasChildren)
				return null;
			IList<BrickBase> bricks = Children;
			int childBrickIndex = -1;
			if(!VertStackPanelBrickBase.GotoNextNotZeroBrick(bricks, ref childBrickIndex))
				return null;
			bool forceSplit;
			// forceSplit from the helper decides whether the child at childBrickIndex must itself
			// be split, handled further down, or whether the cut can sit on a brick boundary.
			if(!VertStackPanelBrickBase.FindBrickAt(bricks, bottomBound, ref childBrickIndex, out forceSplit))
				return null;
			var keepTogetherNeedNext = new List<BrickBase>();
			double footerHeightNeeded = 0;
			while(childBrickIndex >= 0) {
				// Keep-together and header rules apply only when no explicit break is requested;
				// with a break the search either keeps the cut or returns null.
				if(rsp.Break == null) {
					while(childBrickIndex >= 0) {
						int kci;
						// find position to split using keep together property
						for(kci = childBrickIndex; kci >= 0; kci--) {
							var item = (IExVertStackPanelItem)bricks[kci];
							// The brick at kci holds together KeepTogetherFor bricks, counting
							// itself. When that span reaches the current child, the cut moves
							// above kci. Example: KeepTogetherFor 3 at kci 4 covers 4 to 6, so a
							// cut at child 6 moves to the top of brick 4 and the search continues
							// from 3.
							if(!splitContext.IsKeepTogetherIgnored(bricks[kci].RenderObject) && kci + item.KeepTogetherFor - 1 >= childBrickIndex) {
								keepTogetherNeedNext.Add(bricks[kci]);
								break;
							}
						}
						if(kci < 0) {
							break;
						}
						// The cut now lies on a brick boundary, so no child needs splitting.
						forceSplit = false;
						footerHeightNeeded += bottomBound - bricks[kci].Y;
						bottomBound = bricks[kci].Y;
						childBrickIndex = kci - 1;
					}
					// find position to split using repeat property
					if(!forceSplit) {
						// Header rows are not left as the last rows above the cut. Each one
						// skipped adds the distance the cut moves to the freed space.
						while(childBrickIndex >= 0 && ((IExVertStackPanelItem)bricks[childBrickIndex]).RepeatFor > 0) {
							footerHeightNeeded += bottomBound - bricks[childBrickIndex].Y;
							bottomBound = bricks[childBrickIndex].Y;
							childBrickIndex--;
						}
					}
				}
				if(childBrickIndex < 0) {
					break;
				}
				// footers handling
				var repeatedFooters = GetRepeatedFooters(bricks, childBrickIndex);
				double repeatedFootersHeight = 0;
				if(repeatedFooters != null) {
					foreach(var repeatedFooter in repeatedFooters) {
						repeatedFootersHeight += repeatedFooter.Height;
					}
				}
				if(forceSplit) {
					BrickBase child = bricks[childBrickIndex];
					while(forceSplit) {
						// Asks the child for a cut at bottomBound in its own coordinates. The room
						// after the cut is reduced by the footer height and, when borders split,
						// by this brick's bottom offset.
						var crsp = new RequestedSplitPosition() {
							Position = bottomBound - child.Y,
							Break = rsp.Break,
							AfterPosition = rsp.AfterPosition - repeatedFootersHeight
						};
						if(RenderObject.BordersSplitVertMode != Document.BordersSplitMode.Never) {
							crsp.AfterPosition -= BottomOffset;
						}
						SplitPositionBase childSp = child.VFindSplitPosition(crsp, splitContext);
						// If the child cannot be split, the cut moves above it, unless a break was
						// requested; in that case no position exists.
						if(childSp == null) {
							if(rsp.Break != null) {
								return null;
							}
							footerHeightNeeded += bottomBound - bricks[childBrickIndex].Y;
							bottomBound = bricks[childBrickIndex].Y;
							childBrickIndex--;
							forceSplit = false;
						} else {
							double spPositionAbs = childSp.Position + child.Y;
							footerHeightNeeded += bottomBound - spPositionAbs;
							// There is enough room for the footers, so the returned position is
							// the child's absolute cut plus TopOffset.
							if(FC.GEQ(footerHeightNeeded, repeatedFootersHeight)) {
								var res = new VSplitPosition {
									Position = spPositionAbs + TopOffset,
									ChildBrickIndex = childBrickIndex,
									ChildBrickSplitPosition = childSp,
									RepeatedFooters = repeatedFooters,
								};
								return res;
							} else {
								// Otherwise, if the child still has more than the shortfall above
								// its cut, bottomBound is reduced by the shortfall and the child
								// is asked again; if not, the whole child goes below the cut.
								// Example: footers 30 and freed space 10 leave a shortfall of 20;
								// a child cut at 60 exceeds it, so bottomBound drops by 20.
								if(FC.G(childSp.Position, repeatedFootersHeight - footerHeightNeeded)) {
									bottomBound -= repeatedFootersHeight - footerHeightNeeded;
								} else {
									footerHeightNeeded += spPositionAbs - child.Y;
									bottomBound = child.Y;
									childBrickIndex--;
									forceSplit = false;
								}
							}
						}
					}
				} else {
					if(FC.GEQ(footerHeightNeeded, repeatedFootersHeight)) {
						// A cut at or above the top leaves nothing for this part, so the
						// keep-together bricks are registered with splitContext before giving up.
						if(FC.LEQ(bottomBound, 0)) {
							foreach(var brick in keepTogetherNeedNext) {
								splitContext.AddKeepTogether(brick.RenderObject);
							}
							return null;
						}
						// Cut on a boundary: ChildBrickSplitPosition stays null, so the child at
						// childBrickIndex goes wholly into the upper part.
						return new VSplitPosition {
							Position = bottomBound,
							ChildBrickIndex = childBrickIndex,
							RepeatedFooters = repeatedFooters,
						};
					} else {
						if(rsp.Break != null) {
							return null;
						}
						// Too little room for footers, so the child at the current index is split
						// instead, trying first at 15 units above its bottom.
						forceSplit = true;
						bottomBound = bricks[childBrickIndex].Bottom - 15;
					}
				}
			}
			// No cut was found above the first child, so the keep-together bricks collected along
			// the way are registered before returning null.
			if(childBrickIndex <= 0) {
				// register the bricks whose keep-together could not be satisfied
				foreach(var brick in keepTogetherNeedNext) {
					splitContext.AddKeepTogether(brick.RenderObject);
				}
			}
			return null;
		}

		/// <summary>
		/// Each child builds its own breaks at an offset of TopOffset plus its Y, within bounds
		/// narrowed by this brick's top and bottom offsets.
		/// </summary>
		public override void VBuildBreaks(FlexReport report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound) {
			base.VBuildBreaks(report, breaks, topParentHeight, offset, parentTopBound, parentBottomBound);
			if(HasChildren) {
				foreach(BrickBase child in Children) {
					((IExVertStackPanelItem)child).VBuildBreaks(report, breaks, topParentHeight,
						offset + TopOffset + child.Y, parentTopBound + TopOffset, parentBottomBound - BottomOffset);
				}
			}
		}

		/// <summary>
		/// Children receive this brick's ClientWidth, which is read once after Width is set.
		/// </summary>
		public void SetWidth(double width) {
			Width = width;
			if(HasChildren) {
				double clientWidth = ClientWidth;
				foreach(BrickBase child in Children) {
					((IExVertStackPanelItem)child).SetWidth(clientWidth);
				}
			}
		}
	}
}
