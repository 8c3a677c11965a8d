/*
 * Builds the report's outline tree while bricks are laid out. PushOutline and PopOutline keep a
 * stack of current outlines through Previous links, separate from the tree built through Parent
 * and Children. AddBrickOutlines first gives pending outlines a link target pointing at the
 * brick's bookmark, then walks the brick tree. When it meets a subreport, it grafts that
 * subreport's outlines under the current outline. ReportOutlinesBuilder turns labelled outlines
 * into OutlineNode entries of the rendered document. SubreportOutlinesBuilder only records link
 * targets; the master creates the nodes when it grafts the outlines.
 */
using System.Collections.Generic;
using BELVIVAN.Document;

namespace BELVIVAN.Report.Rendering
{
	class ReportOutline
	{
		public ReportOutline Parent;
		/// <summary>
		/// Previous is the outline that was current before this one was pushed, and PopOutline
		/// restores it. It can differ from Parent when a ParentName attaches the outline elsewhere
		/// in the tree.
		/// </summary>
		public ReportOutline Previous;
		public ReportOutlines Children = new ReportOutlines();

		public OutlineNode Node;

		public OutlineInfo Info;
		public C1LinkTargetBase LinkTarget;
	}

	class ReportOutlines : List<ReportOutline>
	{}

	internal class OutlineInfo
	{
		public string Name;
		public string ParentName;
		public string Label;

		/// <summary>
		/// Returns null when there is neither a label nor a parent name. An outline with a parent
		/// name but no label is still created, so it still affects nesting. For example, a null
		/// label with an empty parentName gives null.
		/// </summary>
		public static OutlineInfo Build(ScriptStringValue labelExpression, string name, string parentName)
		{
			string label = (labelExpression != null) ? labelExpression.Value : null;
			if (label == null && string.IsNullOrEmpty(parentName))
				return null;
			else
				return new OutlineInfo { Name = name, Label = label, ParentName = parentName };
		}
	}

	abstract class OutlinesBuilder
	{
		public ReportOutline RootOutline;
		public ReportOutline CurrentOutline;

		public OutlinesBuilder()
		{
			RootOutline = new ReportOutline();
			CurrentOutline = RootOutline;
		}

		protected abstract void InitializeReportOutline(ReportOutline reportOutline, C1LinkTargetBase linkTarget);

		protected abstract string GetBookmark();

		/// <summary>
		/// A generated bookmark is stored on the render object, so later calls for the same object
		/// reuse the same id.
		/// </summary>
		string GetBrickBookmark(BrickBase brick)
		{
			if (brick.RenderObject.Bookmark != null)
				return brick.RenderObject.Bookmark;
			else
			{
				string bookmark = GetBookmark();
				brick.RenderObject.Bookmark = bookmark;
				return bookmark;
			}
		}

		/// <summary>
		/// Only the top level is re-parented onto the master's outline. Deeper levels keep their
		/// existing Parent links and are re-initialized with the link target they already hold.
		/// </summary>
		void AddSubreportOutlines(ReportOutline parent, ReportOutlines outlines, bool updateParent)
		{
			foreach (ReportOutline outline in outlines)
			{
				if (updateParent)
				{
					outline.Parent = parent;
					parent.Children.Add(outline);
				}

				InitializeReportOutline(outline, outline.LinkTarget);

				if (outline.Children.Count > 0)
					AddSubreportOutlines(outline, outline.Children, false);
			}
		}

		void BuildOutlines(BrickBase brick)
		{
			// The flag records whether this brick pushed an outline, so that the pop after the
			// children are processed matches the push.
			bool pop = (brick.Outline != null);
			if (brick.Outline != null)
				PushOutline(brick.Outline, new C1LinkTarget((C1DocumentAction)null, GetBrickBookmark(brick)));

			var subreport = brick as SubreportBrick;
			if (subreport == null)
			{
				if (brick.HasChildren)
				{
					foreach (BrickBase child in brick.Children)
					{
						BuildOutlines(child);
					}
				}
			}
			else
			{
				// A subreport's own children are not walked; its outlines come from its own
				// builder, grafted under the current outline, and the builder reference is then
				// cleared.
				AddSubreportOutlines(CurrentOutline, subreport.OutlinesBuilder.RootOutline.Children, true);
				subreport.OutlinesBuilder = null;
			}

			if (pop)
				PopOutline();
		}

		/// <summary>
		/// Searches in this order: the start outline itself, then its children from newest to
		/// oldest, then its ancestors upward. When nothing matches, it returns the topmost
		/// ancestor, so an unknown parent name attaches the outline at the root.
		/// </summary>
		protected ReportOutline FindParentOutlineFor(ReportOutline root, string parentName)
		{
			if (root.Info != null && root.Info.Name == parentName)		// root is Body so it does not have Info at all
				return root;

			for (int i = root.Children.Count - 1; i >= 0; i--)
			{
				if (root.Children[i].Info.Name == parentName)
					return root.Children[i];
			}

			ReportOutline ancestor = root;
			while (ancestor.Parent != null)
			{
				ancestor = ancestor.Parent;
				if (ancestor.Info != null && ancestor.Info.Name == parentName)
					return ancestor;
			}

			return ancestor;
		}

		public void PushOutline(OutlineInfo outline, C1LinkTargetBase linkTarget)
		{
			ReportOutline parentOutline;

			string parentName = outline.ParentName;
			if (!string.IsNullOrEmpty(parentName))
				parentOutline = FindParentOutlineFor(CurrentOutline, outline.ParentName);
			else
				parentOutline = CurrentOutline;

			var ro = new ReportOutline();
			ro.Info = outline;
			ro.Parent = parentOutline;
			parentOutline.Children.Add(ro);

			InitializeReportOutline(ro, linkTarget);

			// Previous is set to the outline that was current, not to the chosen parent, so
			// PopOutline returns to where the push happened.
			ro.Previous = CurrentOutline;

			CurrentOutline = ro;
		}

		public void PopOutline()
		{
			// pop current outline, restoring previous
			CurrentOutline = CurrentOutline.Previous;
		}

		/// <summary>
		/// Starting at the current outline, it walks up through ancestors until it finds one that
		/// already has a link target. Every outline on the way shares one link target to this
		/// brick's bookmark, and the bookmark is only generated if at least one outline needs it.
		/// </summary>
		public void AddBrickOutlines(BrickBase brick)
		{
			if (CurrentOutline != RootOutline)
			{
				C1LinkTargetBase linkTarget = null;
				ReportOutline curr = CurrentOutline;
				while (curr != null && curr.LinkTarget == null)
				{
					if (linkTarget == null)
						linkTarget = new C1LinkTarget((C1DocumentAction)null, GetBrickBookmark(brick));

					curr.LinkTarget = linkTarget;
					if (curr.Node != null)
						curr.Node.LinkTarget = linkTarget;

					curr = curr.Parent;
				}
			}

			BuildOutlines(brick);
		}
	}

	class ReportOutlinesBuilder : OutlinesBuilder
	{
		public FlexReport Owner;

		protected override string GetBookmark()
		{
			return Owner.GetNextAutoBookmarkId();
		}

		protected override void InitializeReportOutline(ReportOutline reportOutline, C1LinkTargetBase linkTarget)
		{
			OutlineNode node = null;

			// Only labelled outlines get a node. An unlabelled one reuses its parent's node, so
			// its labelled descendants attach to the nearest labelled ancestor, or to the
			// document's top-level outlines.
			if (reportOutline.Info.Label != null)
			{
				node = new OutlineNode();
				node.Caption = reportOutline.Info.Label;

				reportOutline.LinkTarget = linkTarget;
				node.LinkTarget = linkTarget;
			}

			if (node != null)
			{
				reportOutline.Node = node;

				if (reportOutline.Parent.Node == null)
					Owner.RenderDocument.Outlines.Add(node);
				else
					reportOutline.Parent.Node.Children.Add(node);
			}
			else
				reportOutline.Node = reportOutline.Parent.Node;
		}
	}

	class SubreportOutlinesBuilder : OutlinesBuilder
	{
		public FlexReport MasterReport;

		public SubreportOutlinesBuilder(FlexReport masterReport)
		{
			MasterReport = masterReport;
		}

		protected override string GetBookmark()
		{
			return MasterReport.GetNextAutoBookmarkId();
		}

		/// <summary>
		/// Only the link target is kept here; node creation happens when the master builder grafts
		/// these outlines and initializes them again.
		/// </summary>
		protected override void InitializeReportOutline(ReportOutline reportOutline, C1LinkTargetBase linkTarget)
		{
			reportOutline.LinkTarget = linkTarget;
		}
	}
}
