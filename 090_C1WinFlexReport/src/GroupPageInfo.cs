/*
 * Tracks, for one group occurrence, the first and last rendered fragments and a link to the
 * enclosing group's record. Walking that chain upward finds a group by reference or by name and
 * gives page numbers and counts relative to the group's first page.
 */
using C1.Win.Document;

namespace C1.Win.FlexReport
{
    class GroupPageInfo
    {
        public Group Group;
        public GroupPageInfo Parent;
        public RenderAreaFragment FirstFragment;
        public RenderAreaFragment LastFragment;

        public GroupPageInfo FindGroupPageInfo(Group group)
        {
            // The walk starts at this record and moves outward through Parent, so the nearest
            // match wins; null means no match.
            for (var gpi = this; gpi != null; gpi = gpi.Parent)
            {
                // The object cast makes this a reference comparison.
                if ((object)gpi.Group == group)
                    return gpi;
            }
            return null;
        }

        public GroupPageInfo FindGroupPageInfo(string groupName)
        {
            for (var gpi = this; gpi != null; gpi = gpi.Parent)
            {
                // The name comparison ignores case.
                if (string.Compare(gpi.Group.Name, groupName, true) == 0)
                    return gpi;
            }
            return null;
        }

        public int GetPageNo(RenderFragment renderFragment)
        {
            // A fragment on page index 7 in a group starting at index 5 gives page 3.
            return renderFragment.Page.PageIndex - FirstFragment.Page.PageIndex + 1;
        }

        public int GetPageCount(RenderFragment renderFragment)
        {
            // The count spans first to last fragment inclusive, e.g. indices 5 to 8 give 4.
            return LastFragment.Page.PageIndex - FirstFragment.Page.PageIndex + 1;
        }
    }
}
