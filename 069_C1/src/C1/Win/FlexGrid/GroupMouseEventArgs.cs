/*
 * Carries the name of one group as the data for a group mouse event.
 */
using System;

namespace C1.Win.FlexGrid
{
	internal class GroupMouseEventArgs : EventArgs
	{
		private string _groupName;

		public GroupMouseEventArgs(string groupName)
		{
			_groupName = groupName;
		}

		public string GroupName
		{
			get
			{
				return _groupName;
			}
		}
	}
}
