/*
 * Exposes a tile control and its tiles to accessibility clients. The control object reports
 * visible, enabled tiles in visible groups as its children and builds a new tile wrapper for each
 * lookup, focus query or hit test. Each tile wrapper computes its screen position from group, tile
 * and scroll offsets plus the control's padded client area, and uses that to report off-screen
 * state and answer hit tests. Navigation between tiles goes through the control's directional tile
 * lookups.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.Tile
{
	#region TileAccessibleObject
	internal class TileAccessibleObject : AccessibleObject
	{
		protected Tile _tile;

		public TileAccessibleObject(Tile tile)
		{
			// Checked only in debug builds; the properties below dereference the tile without
			// checks.
			System.Diagnostics.Debug.Assert(tile != null);

			_tile = tile;
		}

		public override string Description
		{
			get 
			{
				string desc = _tile.AccessibleDescription;
				if (desc.Length == 0)
					desc = base.Description;

				return desc;
			}
		}

		public override string Name
		{
			get 
			{
				// Fallback order is AccessibleName, then Name, then Text, then ToolTipText; a tile
				// with no accessible name, a null Name and Text "Mail" reports "Mail".
				string name = _tile.AccessibleName;
				if (name.Length == 0)
				{
					name = _tile.Name;
					if (string.IsNullOrEmpty(name))
					{
						name = _tile.Text;
						if (name.Length == 0)
							name = _tile.ToolTipText;
					}
				}

				return name;
			}

			set
			{
				_tile.AccessibleName = value;
			}
		}

		public override AccessibleRole Role
		{
			get
			{
				AccessibleRole ar = _tile.AccessibleRole;
				// PushButton matches the default action, which clicks the tile.
				if (ar == AccessibleRole.Default)
					ar = AccessibleRole.PushButton;

				return ar;
			}
		}

		public override AccessibleStates State
		{
			get 
			{
				AccessibleStates stateFlags = AccessibleStates.Focusable;

				if (_tile.Focused)
					stateFlags |= AccessibleStates.Focused;

				if (_tile.Checked)
					stateFlags |= AccessibleStates.Checked;

				// Tile bounds are relative to the padded client area, so they are shifted by its
				// screen origin and clipped to it. With that area at (100,50) sized 400x300 and a
				// tile at (-150,10) sized 100x100, the tile lands at x -50..50, the intersection
				// has no width, and the tile is reported Offscreen.
				Rectangle tr = GetTileBounds();
				Rectangle sr = GetSurfaceBounds();
				tr.X += sr.X;
				tr.Y += sr.Y;
				tr.Intersect(sr);

				if (tr.Width <= 0 || tr.Height <= 0)
					stateFlags |= AccessibleStates.Offscreen;

				return stateFlags;
			}
		}

		public override Rectangle Bounds
		{
			get 
			{
				// Unlike State and HitTest, the rectangle is not clipped and may extend past the
				// control.
				Rectangle r = GetTileBounds();
				Rectangle sr = GetSurfaceBounds();
				r.X += sr.X;
				r.Y += sr.Y;

				return r;
			}
		}

		public override AccessibleObject Parent
		{
			get { return _tile.TileControl.AccessibilityObject; }
		}

		public override string DefaultAction
		{
			get
			{
				string da = _tile.AccessibleDefaultActionDescription;
				// An empty description falls back to the fixed English word "Click".
				if (da.Length == 0)
					da = "Click";

				return da;
			}
		}

		public override void DoDefaultAction()
		{
			_tile.PerformClick();
		}

		/// <summary>
		/// The offset is added on the scrolling axis only; for a horizontal layout with group X 20,
		/// tile X 130 and ScrollOffset -100, X becomes 50.
		/// </summary>
		private Rectangle GetTileBounds()
		{
			Tile tile = _tile;
			Group group = tile.Group;
			C1TileControl tileControl = group.TileControl;

			Rectangle r = new Rectangle(group.X + tile.X, group.Y + tile.Y, tile.Width, tile.Height);
			if (tileControl.Horizontal)
				r.X += tileControl.ScrollOffset;
			else
				r.Y += tileControl.ScrollOffset;

			// Mirroring runs after scrolling, so it applies to the position in the viewport.
			if (tileControl.Rtl)
			{
				r.X = tileControl.MirrorViewportX(r.X, r.Width);
			}

			return r;
		}

		private Rectangle GetSurfaceBounds()
		{
			C1TileControl tileControl = _tile.TileControl;

			// Screen rectangle of the client area, shrunk by the padding after Util.AdjustRtl has
			// adjusted it for right-to-left layout.
			Rectangle r = tileControl.RectangleToScreen(tileControl.ClientRectangle);
			Padding cp = Util.AdjustRtl(tileControl.Padding, tileControl.Rtl);
			r.Width -= cp.Horizontal; r.X += cp.Left;
			r.Height -= cp.Vertical; r.Y += cp.Top;

			return r;
		}

		public override AccessibleObject HitTest(int x, int y)
		{
			Rectangle tr = GetTileBounds();
			Rectangle sr = GetSurfaceBounds();
			tr.X += sr.X;
			tr.Y += sr.Y;
			tr.Intersect(sr);

			// Only the visible, clipped part of the tile counts as a hit.
			if (tr.Width > 0 && tr.Height > 0 && tr.Contains(x, y))
				return this;

			return null;
		}

		public override AccessibleObject Navigate(AccessibleNavigation navdir)
		{
			Tile newObject = null;
			C1TileControl tileControl = _tile.TileControl;

			// Previous and Next force PassthroughNavigation on for their lookup; the saved value
			// is restored afterwards so the control's setting is unchanged.
			bool oldPassthroughNavigation = tileControl.PassthroughNavigation;
			// In a horizontal layout Previous and Next map to up and down lookups, in a vertical
			// one to left and right; other directions leave the result null.
			switch (Util.AdjustRtl(navdir, tileControl.Rtl))
			{
				case AccessibleNavigation.Left:
					newObject = tileControl.GetLeftTile(_tile);
					break;
				case AccessibleNavigation.Up:
					newObject = tileControl.GetUpTile(_tile);
					break;
				case AccessibleNavigation.Right:
					newObject = tileControl.GetRightTile(_tile);
					break;
				case AccessibleNavigation.Down:
					newObject = tileControl.GetDownTile(_tile);
					break;
				case AccessibleNavigation.Previous:
					tileControl.PassthroughNavigation = true;
					if(tileControl.Horizontal)
						newObject = tileControl.GetUpTile(_tile);
					else
						newObject = tileControl.GetLeftTile(_tile);
					break;
				case AccessibleNavigation.Next:
					tileControl.PassthroughNavigation = true;
					if(tileControl.Horizontal)
						newObject = tileControl.GetDownTile(_tile);
					else
						newObject = tileControl.GetRightTile(_tile);
					break;
			}
			tileControl.PassthroughNavigation = oldPassthroughNavigation;
			
			if ( newObject != null )
				return new TileAccessibleObject(newObject);

			return null;
		}

		public override void Select(AccessibleSelection flags)
		{
			// Only the TakeFocus bit moves the control's focused tile; other flags go to the base
			// implementation.
			if (((int)flags & (int)AccessibleSelection.TakeFocus) == (int)AccessibleSelection.TakeFocus)
				_tile.TileControl.FocusedTile = _tile;
			else 
				base.Select(flags);
		}
	}
	#endregion TileAccessibleObject

	#region TileControlAccessibleObject
	internal class TileControlAccessibleObject : Control.ControlAccessibleObject
	{
		#region Constructor

		public TileControlAccessibleObject(C1TileControl tileControl)
			: base(tileControl)
		{
		}

		#endregion Constructor

		#region Public Properties

		public override Rectangle Bounds
		{
			get 
			{
				// Without a parent there is no frame of reference for the control's bounds, so
				// Empty is returned.
				Control parent = this.Owner.Parent;
				if (parent != null)
					return parent.RectangleToScreen(this.Owner.Bounds);

				return Rectangle.Empty;
			}
		}

		public override AccessibleRole Role
		{
			get 
			{
				AccessibleRole ar = this.Owner.AccessibleRole;
				if (ar != AccessibleRole.Default)
					return ar;

				return AccessibleRole.Pane;
			}
		}

		public override string Name
		{
			get
			{
				string name = this.Owner.AccessibleName;
				// Fallback order is AccessibleName, then the control's Name, then the fixed text
				// "Tile Control".
				if (string.IsNullOrEmpty(name))
					name = ((C1TileControl)this.Owner).Name;

				if (!string.IsNullOrEmpty(name))
					return name;

				return "Tile Control";
			}
			set
			{
				this.Owner.AccessibleName = value;
			}
		}

		#endregion Public Properties

		#region Public Methods

		public override AccessibleObject GetFocused()
		{
			Tile tile = ((C1TileControl)this.Owner).FocusedTile;
			if (tile != null)
				return new TileAccessibleObject(tile);

			return null;
		}

		public override AccessibleObject GetSelected()
		{
			// No selected child is ever reported.
			return null;
		}

		public override AccessibleObject GetChild(int index)
		{
			// The list is rebuilt on every call, so an index from one call matches the next only
			// while tiles, groups and their visibility stay the same.
			List<Tile> tiles = EnumAccChildren();
			if ((index >= 0) && (index < tiles.Count))
			{
				Tile item = tiles[index];
				return new TileAccessibleObject(item);
			}

			return null;
		}

		public override int GetChildCount()
		{
			return EnumAccChildren().Count;
		}

		public override AccessibleObject HitTest(int x, int y)
		{
			C1TileControl tileControl = (C1TileControl)this.Owner;
			Point p = tileControl.PointToClient(new Point(x, y));
			Tile tile = tileControl.GetTileAt(p);

			// A disabled tile under the point is not returned; the point then counts as the
			// control if it lies within Bounds.
			if (tile != null && tile.Enabled)
				return new TileAccessibleObject(tile);
			else if (this.Bounds.Contains(x, y))
				return this;

			return null;
		}

		public override AccessibleObject Navigate(AccessibleNavigation navdir)
		{
			if (navdir == AccessibleNavigation.FirstChild || navdir == AccessibleNavigation.LastChild)
			{
				C1TileControl tileControl = (C1TileControl)this.Owner;
				Tile tile = navdir == AccessibleNavigation.FirstChild ? tileControl.GetHomeTile() : tileControl.GetEndTile();
				if (tile != null)
					return new TileAccessibleObject(tile);

				return null;
			}

			return base.Navigate(navdir);
		}

		private List<Tile> EnumAccChildren()
		{
			List<Tile> items = new List<Tile>(24);

			C1TileControl tileControl = (C1TileControl)this.Owner;
			GroupCollection groups = tileControl.Groups;
			for (int i = 0; i < groups.Count; i++)
			{
				Group group = groups[i];
				// Tiles in a hidden group are skipped even when the tiles themselves are visible.
				if (!group.Visible)
					continue;

				TileCollection tiles = group.Tiles;
				for (int j = 0; j < tiles.Count; j++)
				{
					Tile tile = tiles[j];
					if (tile.Visible && tile.Enabled)
						items.Add(tile);
				}
			}

			return items;
		}

		#endregion Public Methods
	}
	#endregion TileControlAccessibleObject
}
