/*
 * A single tree row whose child elements are cells, one per panel column. It may also own an
 * expand button built from a node. Level, through OffsetLevel, sets the row's indentation, and a
 * cached index is rebuilt whenever it no longer matches.
 */
using System.Drawing;
using System;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.TreeView
{
	internal class TreeRow : BasePanel
	{
		private int _index;
		private ExpandButtonElement _expandButton;

		public TreeRow() : base()
		{
		}

		/// <summary>
		/// The button is visible only when the node has children, and checked when the node is
		/// expanded.
		/// </summary>
		public TreeRow(C1TreeNode node) : base()
		{
			_expandButton = new ExpandButtonElement(node, this);
			_expandButton.Visible = node.HasChildren;
			_expandButton.Checked = node.Expanded;
		}

		public ExpandButtonElement ExpandButton
		{
			get { return _expandButton; }
		}

		public new TreePanel Tree
		{
			get { return (TreePanel)Parent; }
		}

		/// <summary>
		/// When the cached index is out of range or points at another row, one pass renumbers every
		/// sibling.
		/// </summary>
		public int Index
		{
			get
			{
				ElementList rows = Parent.Children;
				if (_index < 0 || _index >= rows.Count || rows[_index] != this)
				{
					int i = 0;
					foreach (TreeRow r in rows)
					{
						r._index = i++;
					}
				}
				return _index;
			}
		}

		/// <summary>
		/// -1 gives an OffsetLevel of 0; derived rows can override it.
		/// </summary>
		public virtual int Level
		{
			get { return -1; }
		}
        
		public void UpdateBounds(Size panelSize)
		{
			base.Location = new Point(OffsetLevel(), base.Location.Y);
		}

		/// <summary>
		/// With LevelWidth 17 at Level 1 this gives 34; it is 0 outside a panel.
		/// </summary>
		public int OffsetLevel()
		{
			if (Tree != null)
			{
				return Tree.LevelWidth * (Level + 1);
			}
			return 0;
		}
		#region Render
		public override void Render(Graphics g, Rectangle r)
		{
			Rectangle rc = RenderStyle.Deflate(r);
			if (!g.IsVisible(rc))
			{
				return;
			}

			this.RenderContent(g, r);

			// Only indices that have both a column and a child are drawn.
			int maxColumn = Math.Min(Tree.Columns.Count, Children.Count);
			for (int i = 0; i < maxColumn; i++)
			{
				Element e = Children[i];

				if (e != null && e.Visible && Tree.Columns[i].Visible)
				{
					Rectangle rc2 = e.Bounds;
					rc2.Offset(r.Location);
					rc2.Intersect(rc);

					if (g.IsVisible(rc2))
					{
						e.Render(g, rc2);
					}
				}
			}
		}
		#endregion

		public override Element HitTest(Point pt)
		{
			if (!Visible)
			{
				return null;
			}
			// The button is tested first because it lies in the indentation left of the row's
			// cells.
			if (ExpandButton != null)
			{
				Element et = ExpandButton.HitTest(pt);
				if (et != null)
				{
					return et;
				}
			}
			return base.HitTest(pt);
		}
	}
}
