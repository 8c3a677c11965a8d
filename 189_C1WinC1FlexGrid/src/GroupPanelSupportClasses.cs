/*
 * Event argument types for the group panel: one carries the name of a group under a mouse action,
 * the other a snapshot of group descriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Win.C1FlexGrid
{
    internal class GroupMouseEventArgs : EventArgs
    {
        private String _groupName;

        public GroupMouseEventArgs(string groupName)
        {
            _groupName = groupName;

        }

        public String GroupName
        {
            get { return _groupName; }
        }
    }
    internal class GroupUpdatedEventArgs : EventArgs
    {
        private GroupDescription[] _groupDescriptions;

        public GroupUpdatedEventArgs(IList<GroupDescription> groupDescriptions)
        {
            if (groupDescriptions != null)
            {
                // ToArray copies the list, so later changes to the caller's list do not alter
                // these arguments; a null list leaves GroupDescriptions null.
                _groupDescriptions = groupDescriptions.ToArray();
            }
        }

        public GroupDescription[] GroupDescriptions
        {
            get { return _groupDescriptions; }
        }
    }
}
