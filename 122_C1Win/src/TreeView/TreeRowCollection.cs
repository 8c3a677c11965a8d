/*
 * Row list owned by a TreePanel, with an indexer and Add typed to TreeRow.
 */
using C1.Framework;

namespace C1.Win.TreeView
{
	internal class TreeRowCollection : ElementList
	{
		public TreeRowCollection(TreePanel tree) : base(tree)
		{
		}

		public TreePanel Tree
		{
			get { return (TreePanel)Owner; }
		}

		public new TreeRow this[int index]
		{
			get { return (TreeRow)base[index]; }
			set { base[index] = value; }
		}

		public int Add(TreeRow value)
		{
			return base.Add(value);
		}
	}
}
