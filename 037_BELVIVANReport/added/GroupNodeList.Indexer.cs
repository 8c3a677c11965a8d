// The group node lists indexed as the report's group rendering indexes them (FlexReport.ReportRendering.cs: groupNode.List[i]). A
// list of child groups gives its child (List<GroupNode>'s indexer); a leaf's list of record positions has no child
// groups, so indexing it throws, as its GetNode does.
using System;

namespace BELVIVAN.Report
{
    internal partial interface IGroupNodeList
    {
        GroupNode this[int index] { get; }
    }

    partial class BookmarkList
    {
        GroupNode IGroupNodeList.this[int index]
        {
            get { return GetNode(index); }
        }
    }
}
