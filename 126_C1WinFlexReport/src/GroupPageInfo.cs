/*
 * Records the first and last render fragments of a report group, chained to the enclosing group's
 * entry, so lookups and group-relative page numbers can walk up the nesting.
 */
using C1.Win.C1Document;

namespace C1.Win.FlexReport
{
	internal class GroupPageInfo
	{
		public Group Group;
		public GroupPageInfo Parent;
		public RenderAreaFragment FirstFragment;
		public RenderAreaFragment LastFragment;

		/// <summary>
		/// Walks up Parent links from this entry and returns null when no ancestor matches.
		/// </summary>
		public GroupPageInfo FindGroupPageInfo(Group group)
		{
			GroupPageInfo gpi = this;
			while (gpi != null)
			{
				if (gpi.Group == group)
					break;
				gpi = gpi.Parent;
			}
			return gpi;
		}

		public GroupPageInfo FindGroupPageInfo(string groupName)
		{
			GroupPageInfo gpi = this;
			while (gpi != null)
			{
				// Names match ignoring case.
				if (string.Compare(gpi.Group.Name, groupName, true) == 0)
					break;
				gpi = gpi.Parent;
			}
			return gpi;
		}

		public int GetPageNo(RenderFragment renderFragment)
		{
			// One-based page within the group: a fragment on page index 5, with the group starting
			// at index 3, gives 3.
			return renderFragment.Page.PageIndex - FirstFragment.Page.PageIndex + 1;
		}

		public int GetPageCount(RenderFragment renderFragment)
		{
			return LastFragment.Page.PageIndex - FirstFragment.Page.PageIndex + 1;
		}
	}
}
