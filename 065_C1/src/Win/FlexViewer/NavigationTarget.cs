/*
 * Describes a place to navigate to: a page index with an optional offset or rectangle, or a link
 * target, with an optional context. The rectangle constructor also sets the offset to the
 * rectangle's top-left corner. SameTarget matches only targets that both have offsets.
 * MakeLocalTarget returns a shallow copy without the context.
 */
using C1.Win.Document;
using C1.Util.DX;

namespace C1.Win.FlexViewer
{
	internal class NavigationTarget : INavigationTarget
	{
		#region ctor
		internal NavigationTarget()
		{
		}

		internal NavigationTarget(int pageIndex)
		{
			PageIndex = pageIndex;
		}

		internal NavigationTarget(int pageIndex, float offsetX, float offsetY)
		{
			PageIndex = pageIndex;
			OffsetX = offsetX;
			OffsetY = offsetY;
			HasOffset = true;
		}

		internal NavigationTarget(int pageIndex, RectF rect)
		{
			PageIndex = pageIndex;
			Rect = rect;
			// An empty rectangle still sets the offset but leaves HasRect false.
			HasRect = rect.HasSpace;
			OffsetX = rect.Left;
			OffsetY = rect.Top;
			HasOffset = true;
		}

		internal NavigationTarget(C1LinkTargetBase linkTarget)
		{
			LinkTarget = linkTarget;
		}
		#endregion // ctor

		#region fields
		internal C1DocumentSourceContext Context;
		internal C1LinkTargetBase LinkTarget;
		internal int PageIndex;
		internal float OffsetX;
		internal float OffsetY;
		internal RectF Rect;
		internal bool HasOffset;
		internal bool HasRect;
		#endregion // fields

		#region implementation
		internal bool HasLocationOrContext
		{
			get
			{
				return Context != null;
			}
		}

		/// <summary>
		/// Two targets without offsets never match, even when they are on the same page.
		/// </summary>
		internal bool SameTarget(NavigationTarget target)
		{
			if (HasOffset && target.HasOffset &&
				PageIndex == target.PageIndex &&
				OffsetX == target.OffsetX &&
				OffsetY == target.OffsetY)
				return true;
			return false;
		}

		internal NavigationTarget MakeLocalTarget()
		{
			// MemberwiseClone is shallow, so the copy shares LinkTarget with this instance.
			NavigationTarget target = (NavigationTarget)MemberwiseClone();
			target.Context = null;
			return target;
		}

		#endregion
	}
}
