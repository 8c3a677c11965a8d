/*
 * Event data that holds a fixed array of group descriptions, built from the list passed in.
 */
using C1.Framework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Win.FlexGrid
{
	internal class GroupUpdatedEventArgs : EventArgs
	{
		private GroupDescription[] _groupDescriptions;

		public GroupUpdatedEventArgs(IList<GroupDescription> groupDescriptions)
		{
			// A null list leaves GroupDescriptions null. Otherwise ToArray takes a new array, so
			// later edits to the caller's list don't show here.
			if (groupDescriptions != null)
			{
				_groupDescriptions = groupDescriptions.ToArray();
			}
		}

		public GroupDescription[] GroupDescriptions
		{
			get
			{
				return _groupDescriptions;
			}
		}
	}
}
