/*
 * Records the first and last rendered fragments of one group and links to the record of its
 * enclosing group, so that per-group page numbers and counts can be worked out.
 */
using BELVIVAN.Document;
namespace BELVIVAN.Report
{
	internal class GroupPageInfo
	{
		public Group Group;
		public GroupPageInfo Parent;
		public RenderAreaFragment FirstFragment;
		public RenderAreaFragment LastFragment;

		public GroupPageInfo FindGroupPageInfo(Group group)
		{
			// Walks from this record outward through Parent and returns null when nothing matches.
			for (var info = this; info != null; info = info.Parent)
			{
				if (info.Group == group)
					return info;
			}
			return null;
		}

		public GroupPageInfo FindGroupPageInfo(string groupName)
		{
			for (var info = this; info != null; info = info.Parent)
			{
				if (string.Compare(info.Group.Name, groupName, true) == 0)
					return info;
			}
			return null;
		}

		public int GetPageNo(RenderFragment renderFragment)
		{
			// Page numbers are one-based: a fragment on page index 12 in a group that starts at
			// index 10 gives 3.
			return renderFragment.Page.PageIndex - FirstFragment.Page.PageIndex + 1;
		}

		public int GetPageCount(RenderFragment renderFragment)
		{
			return LastFragment.Page.PageIndex - FirstFragment.Page.PageIndex + 1;
		}
	}
}
