/*
 * Wraps a CalviNixDock as a sortable item and records its child index in its parent, so the dock
 * must already have a parent. Docks with the DockingTabsOnly container style sort first. Docks of
 * equal style put non-horizontal before horizontal.
 */
using System;

namespace C1.Win.Command
{
	internal class CmdDock : IComparable
	{
		public CalviNixDock dock;
		public int index;

		public CmdDock(CalviNixDock d)
		{
			this.dock = d;
			this.index = d.Parent.Controls.GetChildIndex(d);
		}

		#region IComparable Members

		int IComparable.CompareTo(object obj)
		{
			int r = 0;
			CmdDock d = obj as CmdDock;

			if (this.dock.Dock == System.Windows.Forms.DockStyle.Fill)
				r = 1;
			else if (d.dock.Dock == System.Windows.Forms.DockStyle.Fill)
				r = -1;

			if (this.dock.ContainerStyle == d.dock.ContainerStyle)
				r = 0;
			else if (this.dock.ContainerStyle == ContainerEnum.DockingTabsOnly)
				r = -1;
			else
				r = 1;

			if (r == 0)
			{
				if (this.dock.Horizontal && !d.dock.Horizontal)
					r = 1;
				else if (!this.dock.Horizontal && d.dock.Horizontal)
					r = -1;
			}

			return r;
		}

		#endregion
	}
}
