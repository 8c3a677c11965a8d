/*
 * Shows the banded view's band hierarchy as a tree whose nodes carry their BandAspect in Tag.
 * Every add first asks a band aspect, or the root BandedViewAspect set by Init, to create the
 * band, and then builds a node subtree for it. Menu items, the interface methods and the Insert
 * and Delete keys all go through the same AddNode and RemoveBand paths. Default names come from a
 * running counter (Band1, Band2, …) that is pushed past any BandN name already added. Init must
 * run before anything is added at the root.
 */
namespace C1.Win.FlexGrid.BandedView.Design.Client.Editors
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using Microsoft.DotNet.DesignTools.Client.Proxies;
	using C1.Win.FlexGrid.BandedView.Design.Client.Proxies;
	using Design = C1.Win.Design.Protocol.Endpoints.FlexGrid;


	class TreeViewPrimitive : TreeView, IBandedTreeView
	{
		private Microsoft.DotNet.DesignTools.Client.Proxies.ComponentProxy _proxy;
		private BandedViewAspect _aspect;
		private ContextMenuStrip _menu;
		private ToolStripMenuItem _addBand;
		private ToolStripMenuItem _addChildBand;
		private ToolStripMenuItem _addParentBand;
		private ToolStripMenuItem _removeBand;
		/// <summary>
		/// Holds the next number for a default name; it only ever grows.
		/// </summary>
		private int _bandIndex = 1;

		public TreeViewPrimitive()
		{
			HideSelection = false;
			_addBand = new ToolStripMenuItem("Add Band");
			_addChildBand = new ToolStripMenuItem("Add child Band");
			_addParentBand = new ToolStripMenuItem("Add parent Band");
			_removeBand = new ToolStripMenuItem("Remove Band");

			_menu = new ContextMenuStrip();
			_menu.Items.Add(_addBand);
			_menu.Items.Add(_addChildBand);
			_menu.Items.Add(_addParentBand);
			_menu.Items.Add(new ToolStripSeparator());
			_menu.Items.Add(_removeBand);
			ContextMenuStrip = _menu;

			Subscribe();
		}

		public void Init(Microsoft.DotNet.DesignTools.Client.Proxies.ComponentProxy proxy)
		{
			_proxy = proxy;
			// Root-level bands are created through this aspect; a null proxy leaves it null.
			_aspect = ((Proxy)proxy)?.GetAspect<BandedViewAspect>();
		}

		BandAspect GetBand(TreeNode node)
		{
			return node?.Tag as BandAspect;
		}

		BandAspect[] GetBands(TreeNodeCollection nodes)
		{
			if (nodes == null || nodes.Count == 0)
				return new BandAspect[0];

			var result = new BandAspect[nodes.Count];
			for (int i = 0; i < nodes.Count; i++)
			{
				result[i] = GetBand(nodes[i]);
			}
			return result;
		}

		private void CheckDefaultName(string name)
		{
			const string defaultBandName = "Band";
			var idx = name.IndexOf(defaultBandName);
			// Only the form Band followed by an integer counts: Band7 with the counter at 5 raises
			// it to 8, Band3 leaves it alone, and MyBand1 or a plain Band are ignored.
			if (idx == 0 && int.TryParse(name.Substring(idx + defaultBandName.Length), out var temp))
			{
				if (_bandIndex <= temp)
					_bandIndex = temp + 1;
			}
		}

		/// <summary>
		/// The post-increment means that with the counter at 1 this returns Band1 and leaves the
		/// counter at 2.
		/// </summary>
		string NewCaption() => $"Band{_bandIndex++}";

		TreeNode AddNode()
		{
			// When a node is selected, the selected band creates the new band and it is nested
			// under that node; otherwise it goes to the root.
			var name = NewCaption();
			if (SelectedNode != null)
			{
				return AddNode(SelectedNode.Nodes, (SelectedNode.Tag as BandAspect)?.AddBand(name, ""));
			}

			return AddNode(Nodes, _aspect.AddBand(name, ""));
		}

		TreeNode AddNode(TreeNodeCollection nodes, BandAspect band)
		{
			if (nodes == null)
				nodes = Nodes;

			// Every added name is registered here, including loaded and field-based ones, so later
			// default names stay above any BandN already in the tree.
			CheckDefaultName(band.GetName());

			var node = new TreeNode()
			{
				Name = band.GetName(),
				Text = band.GetCaption(),
				Tag = band
			};

			// Children are built recursively into the new node before it joins the tree, so a
			// whole band subtree is added at once.
			var children = band.GetChildern();
			if (children != null)
			{
				foreach (var child in children)
				{
					AddNode(node.Nodes, child);
				}
			}

			nodes.Add(node);

			var parent = node.Parent;
			// Expanding the parent makes a newly added child visible.
			if (parent != null && !parent.IsExpanded)
				parent.Expand();

			return node;
		}

		/// <summary>
		/// Adds a root band for the checked field unless a node with the item's name already exists
		/// somewhere in the tree; then returns null and adds nothing.
		/// </summary>
		TreeNode AddNode(ListViewItem item)
		{
			var name = item.SubItems[0].Text;
			var found = Nodes.Find(name, true);
			if (found != null && found.Length > 0)
				return null;

			// The second subitem supplies the second AddBand argument, which the default-name
			// paths pass as empty.
			return AddNode(Nodes, _aspect.AddBand(name, item.SubItems[1].Text));
		}

		private void Subscribe()
		{
			_addBand.Click += OnAddBandClick;
			_addChildBand.Click += OnAddChildBandClick;
			_addParentBand.Click += OnAddParentBandClick;
			_removeBand.Click += OnRemoveBandClick;
		}

		private void Unsubscribe()
		{
			_addBand.Click -= OnAddBandClick;
			_addChildBand.Click -= OnAddChildBandClick;
			_addParentBand.Click -= OnAddParentBandClick;
			_removeBand.Click -= OnRemoveBandClick;
		}

		private void OnRemoveBandClick(object sender, EventArgs e)
		{
			RemoveBand();
		}

		private void OnAddChildBandClick(object sender, EventArgs e)
		{
			AddChildBand();
		}

		private void OnAddParentBandClick(object sender, EventArgs e)
		{
			AddParentBand();
		}

		private void OnAddBandClick(object sender, EventArgs e)
		{
			AddBand();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			// Selecting on right click makes the context menu act on the clicked node instead of
			// the previous selection.
			if (e.Button == MouseButtons.Right)
			{
				// select the node that is under the mouse cursor
				var info = HitTest(e.X, e.Y);
				if (info != null && info.Node != null)
					SelectedNode = info.Node;
			}
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);

			switch (e.KeyCode)
			{
				case Keys.Insert:
					AddBand();
					break;
				case Keys.Delete:
					RemoveBand();
					break;
			}
		}

		#region IBandedTreeView implementation

		public void LocalizeBands(Design.BandLocalizationStrings strings)
		{
			_addBand.Text = strings.AddBand;
			_addChildBand.Text = strings.AddChildBand;
			_addParentBand.Text = strings.AddParentBand;
			_removeBand.Text = strings.RemoveBand;
		}

		public BandAspect[] Bands => GetBands(Nodes);

		public BandAspect AddBand()
		{
			var name = NewCaption();
			// Unlike AddChildBand, this ignores the selection and always adds at the root.
			var node = AddNode(Nodes, _aspect.AddBand(name, ""));
			return node.Tag as BandAspect;
		}

		public BandAspect AddBand(ListViewItem item)
		{
			return AddNode(item)?.Tag as BandAspect;
		}

		public BandAspect AddChildBand()
		{
			// AddNode() nests the new band under the selection, or adds it at the root when
			// nothing is selected.
			var node = AddNode();
			return node.Tag as BandAspect;
		}

		/// <summary>
		/// A root or missing selection adds at the root; otherwise the new band is created by the
		/// selected band's parent band and placed among the selected band's siblings.
		/// </summary>
		public BandAspect AddParentBand()
		{
			var name = NewCaption();
			TreeNode node;
			if (SelectedNode?.Parent == null)
				node = AddNode(Nodes, _aspect.AddBand(name, ""));
			else
				node = AddNode(SelectedNode.Parent.Nodes, (SelectedNode.Parent.Tag as BandAspect)?.AddBand(name, ""));
			return node.Tag as BandAspect;
		}

		public void RemoveBand()
		{
			RemoveBand(SelectedNode);
		}

		public void RemoveBand(TreeNode node)
		{
			// A null node does nothing, so Delete and the menu can run with nothing selected.
			if (node == null)
				return;

			var band = node.Tag as BandAspect;
			if (band != null)
			{
				// A nested band is removed through its parent band's proxy and a root band through
				// the view's proxy; removing the node then drops its whole subtree.
				var proxy = (node.Parent?.Tag as BandAspect)?.Proxy ?? _proxy;
				band.RemoveBand(proxy);
			}
			node.Remove();
		}

		public void RemoveBand(ListViewItem item)
		{
			var name = item.SubItems[0].Text;
			var found = Nodes.Find(name, true);
			if (found == null || found.Length == 0)
				return;

			// Every node with the item's name, at any depth, is removed.
			foreach (var node in found)
			{
				RemoveBand(node);
			}
		}

		public void UpdateBands(IEnumerable<BandAspect> bands)
		{
			// The new nodes are appended to the existing ones, not swapped in for them.
			// BeginUpdate and EndUpdate suppress redraw during the batch, and the first root is
			// selected afterwards.
			BeginUpdate();

			foreach (var band in bands)
			{
				AddNode(Nodes, band);
			}
			if (Nodes.Count > 0)
				SelectedNode = Nodes[0];

			EndUpdate();
		}

		public void UpdateNode(PropertyValueChangedEventArgs e)
		{
			// The event details are not used; only the selected node's caption is refreshed from
			// its band.
			if (SelectedNode == null)
				return;

			SelectedNode.Text = ((BandAspect)SelectedNode.Tag).GetCaption();
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The handlers are detached before the menu items they belong to are disposed.
				Unsubscribe();
				_addBand.Dispose();
				_addChildBand.Dispose();
				_addParentBand.Dispose();
				_removeBand.Dispose();
				_menu.Dispose();
			}
			base.Dispose(disposing);
		}

	}
}
