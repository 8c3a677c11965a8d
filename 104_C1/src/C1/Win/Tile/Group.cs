/*
 * Represents one titled group of tiles inside a tile control: it owns a TileCollection, lays its
 * visible tiles out on a cell grid, paints its title and tiles, and round-trips itself to XML. The
 * control attaches the group with SetTileControl and places it with SetLocation. A layout pass
 * calls one of LayoutAutoH, LayoutAutoV or LayoutManual to position tiles and compute Width and
 * Height before Draw uses them. All boolean state sits as bits in a single flags field. SetFlags
 * reports whether a bit actually changed, and the setters use that to skip redundant invalidation.
 * When the control supplies a designer change service, edits are wrapped in change notifications.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using C1.Win.Tile.Localization;
using C1.Framework;

namespace C1.Win.Tile
{
	//------------------------------------------------------------------------

	/// <summary>
	/// Represents a group of tiles in a <see cref="C1TileControl"/>.
	/// </summary>
	/// <example>
	/// Use accessing <see cref="C1TileControl.Groups"/> collection to create tile groups at run time:
	/// <code>
	///	Group classGroup = new Group();
	///	C1TileControl1.Groups.Insert(0, classGroup);
	/// </code>
	/// <code lang="VB">
	///	Dim classGroup As New Group()
	///	C1TileControl1.Groups.Insert(0, classGroup)
	/// </code>
	/// </example>
	[ToolboxItem(false), DesignTimeVisible(false)]
	public class Group : Component
	{
		//------------------------------------------------------------------------

		private const uint FLAG_Disposed = 0x00000001;
		/// <summary>
		/// Each FLAG_ constant is a distinct single bit of _flags, so any combination can be tested
		/// or changed in one mask operation.
		/// </summary>
		private const uint FLAG_DirtyLayout = 0x00000002;
		private const uint FLAG_TextBoundsUpdated = 0x00000004;
		private const uint FLAG_NeedsTooltip = 0x00000008;
		private const uint FLAG_Empty = 0x00000010;
		private const uint FLAG_DesignerHot = 0x00000020;
		private const uint FLAG_DesignerSelected = 0x00000040;
		private const uint FLAG_InCollectionEditor = 0x00000080;
		private const uint FLAG_Visible = 0x00000100;

		//------------------------------------------------------------------------

		private C1TileControl _tc;
		/// <summary>
		/// Holds every FLAG_ bit; read and written only through GetFlags and SetFlags.
		/// </summary>
		private uint _flags;

		/// <summary>
		/// Used only while the group has no Site; the Name getter prefers the site's name.
		/// </summary>
		private string _name = string.Empty;
		private object _userData;

		private TileCollection _tiles;

		/// <summary>
		/// Width and height are computed by the layout methods (or overridden by SetWidth); _x and
		/// _y come from SetLocation and exclude scroll offset and control padding, which Draw adds.
		/// </summary>
		private int _w;
		private int _h;
		private int _x;
		private int _y;

		private string _text = string.Empty;
		/// <summary>
		/// Rebuilt by each Draw that reaches the title; left empty when no title is painted.
		/// </summary>
		private Rectangle _textBounds;

		//------------------------------------------------------------------------

		/// <summary>
		/// Initializes a new instance of the <see cref="Group"/> class.
		/// </summary>
		public Group()
		{
			// Sets the flag directly, so the Visible setter's tile walk and control dirtying do
			// not run on a group that has neither tiles nor a control yet.
			SetFlags(FLAG_Visible, true);
			// A new group starts dirty so the first layout pass measures it.
			DirtyLayout = true;
			_tiles = new TileCollection(this);
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="Component"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Detaches from the owning control's Groups before dropping the reference; the
				// Count check avoids calling Remove on an empty collection.
				if (_tc != null)
				{
					GroupCollection groups = _tc.Groups;
					if (groups.Count > 0)
						groups.Remove(this);

					_tc = null;
				}

				_tiles.Clear(true);
			}

			base.Dispose(disposing);
			// Set after base.Dispose, so IsDisposed turns true only once disposal has completed.
			SetFlags(FLAG_Disposed, true);
		}

		//------------------------------------------------------------------------

		internal void Load(XmlNode node)
		{
			Text = XmlUtil.Read(node, "text", string.Empty);
			Visible = XmlUtil.Read(node, "visible", true);

			// The change service is obtained only when the group is attached to a control that
			// provides one; otherwise tiles are rebuilt without designer notifications.
			PropertyDescriptor propTiles = null;
			IComponentChangeService changeService = null;
			C1TileControl tc = this.TileControl;
			if (tc != null)
				changeService = tc.GetChangeService();

			if (changeService != null)
			{
				propTiles = TypeDescriptor.GetProperties(this).Find("Tiles", false);
				// This changing notification for the Tiles property brackets the whole rebuild and
				// is matched by the changed call after the loop.
				changeService.OnComponentChanging(this, propTiles);
			}

			// Existing tiles are cleared so the loaded list replaces the current one rather than
			// appending to it.
			Tiles.Clear(true);

			foreach (XmlNode tileNode in node.SelectNodes("tiles/tile"))
			{
				Tile tile = new Tile();
				tile.Name = XmlUtil.Read(tileNode, "name", string.Empty);

				// The tile is added to the group before tile.Load runs, and each tile's load is
				// wrapped in its own changing/changed pair.
				Tiles.Add(tile);

				if (changeService != null)
					changeService.OnComponentChanging(tile, null);

				tile.Load(tileNode);

				if (changeService != null)
					changeService.OnComponentChanged(tile, null, null, null);
			}

			if (changeService != null)
				changeService.OnComponentChanged(this, propTiles, null, null);
		}

		internal void Save(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);

			// Each Write passes a default matching the one Load's Read calls use for the same
			// attribute.
			XmlUtil.Write(writer, "name", Name, string.Empty);
			XmlUtil.Write(writer, "text", Text, string.Empty);
			XmlUtil.Write(writer, "visible", Visible, true);

			// The tiles element is written only when at least one tile exists; on load, no
			// tiles/tile nodes then leaves the collection empty.
			if (ShouldSerializeTiles())
			{
				writer.WriteStartElement("tiles");
				foreach (Tile tile in Tiles)
				{
					tile.Save(writer, "tile");
				}
				writer.WriteEndElement(); // </tiles>
			}

			writer.WriteEndElement(); // </group>
		}

		//------------------------------------------------------------------------

		/// <summary>
		/// Gets a value indicating whether the group has been disposed of.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsDisposed
		{
			get { return GetFlags(FLAG_Disposed); }
		}

		/// <summary>
		/// Gets or sets the name of the group.
		/// </summary>
		/// <remarks>
		/// <para>Group's name also defines the group title as displayed in the painted <see cref="C1TileControl"/>.</para>
		/// </remarks>
		[Browsable(false)]
		public string Name
		{
			get
			{
				// A sited group reports the site's name; StoredName always returns the local field
				// instead.
				if (Site != null)
					return Site.Name;

				return _name;
			}
			set
			{
				_name = (value ?? string.Empty);
			}
		}

		internal string StoredName
		{
			get { return _name; }
		}

		/// <summary>
		/// Gets the parent tile control.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1TileControl TileControl
		{
			get { return _tc; }
		}

		/// <summary>
		/// Gets or sets the zero-based index of this group within its parent al collection.
		/// </summary>
		[C1Category("Design")]
		[C1Description("Group.Index", "Gets or sets the index of group in C1TileControl.Groups collection (read-only in the collection editor).")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Index
		{
			get
			{
				// Returns -1 when the group is not attached to a control.
				if (_tc != null)
					return _tc.Groups.IndexOf(this);

				return -1;
			}
			set
			{
				C1TileControl tc = _tc;
				// Negative values, detached groups and groups open in the collection editor ignore
				// the assignment.
				if (tc == null || value < 0 || this.InCollectionEditor)
					return;

				GroupCollection groups = tc.Groups;

				int index = groups.IndexOf(this);
				// Clamps oversize indices: with 5 groups, setting 9 becomes 4 and moves the group
				// to the end.
				if (value >= groups.Count)
					value = groups.Count - 1;

				if (index == value || index < 0)
					return;

				IComponentChangeService changeService = tc.GetChangeService();
				if (changeService == null)
				{
					// Insert uses the index in the already shortened list: with 5 groups, moving
					// from 1 to 3 removes it (4 left) and inserts at 3, so it ends at index 3.
					groups.RemoveAt(index);
					groups.Insert(value, this);
				}
				else
				{
  					Exception exc = null;

					// Under a designer, the move is wrapped in a transaction and reported as a
					// change to the control's Groups property.
					DesignerTransaction transaction = tc.GetDesignerHost().CreateTransaction(Strings.SetIndexPropertyTransaction);

					try
					{
						PropertyDescriptor prop = TypeDescriptor.GetProperties(tc).Find("Groups", false);
						changeService.OnComponentChanging(tc, prop);

						groups.RemoveAt(index);
						groups.Insert(value, this);

						changeService.OnComponentChanged(tc, prop, null, null);

						if (transaction != null)
						{
							transaction.Commit();
						}
					}
					catch (Exception exception)
					{
						// On failure, the transaction is cancelled and the captured exception is
						// rethrown after the catch block.
						exc = exception;
						if (transaction != null)
						{
							transaction.Cancel();
						}
					}

					if (exc != null)
					{
						throw exc;
					}
				}

				// Reached after a move in either branch, so the moved group is scrolled into view.
				tc.ScrollToGroup(this, true);
			}
		}

		/// <summary>
		/// Gets or sets an object that contains data about the group.
		/// </summary>
		[C1Category("Data")]
		[C1Description("Group.Tag", "User-defined data associated with the group.")]
		[Localizable(false), Bindable(true), DefaultValue(null)]
		[TypeConverter(typeof(StringConverter))]
		public object Tag
		{
			get { return _userData; }
			set { _userData = value; }
		}

		/// <summary>
		/// Gets the tile collection.
		/// </summary>
		[C1Category("Data")]
		[C1Description("Group.Tiles", "The collection of tiles.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Editor("C1.Win.Tile.Design.TileCollectionEditor, C1.Win.TileControl.6.Design", typeof(UITypeEditor))]
		public TileCollection Tiles
		{
			get { return _tiles; }
		}

		/// <summary>
		/// Indicates whether passed into this method value of <see cref="Tiles"/> property should be persisted.
		/// </summary>
		/// <returns><c>true</c> if the Tiles property is not read-only; otherwise, <c>false</c>.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeTiles()
		{
			return _tiles.Count > 0;
		}

		/// <summary>
		/// Gets the X coordinate of the group in parent's client area.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int X
		{
			get { return _x; }
		}

		/// <summary>
		/// Gets the Y coordinate of the group in parent's client area.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Y
		{
			get { return _y; }
		}

		/// <summary>
		/// Gets the width of the group in pixels.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Width
		{
			get { return _w; }
		}

		/// <summary>
		/// Gets the height of the group in pixels.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Height
		{
			get { return _h; }
		}

		/// <summary>
		/// Specifies the text drawed as group title.
		/// </summary>
		/// <seealso cref="P:C1.Win.Tile.Tile.Text"/>
		[C1Category("Appearance")]
		[C1Description("Group.Text", "Specifies the group title.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				if (value == null)
					value = string.Empty;

				if (_text != value)
				{
					_text = value;
					TextBoundsUpdated = true;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Specifies whether the Group is visible.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("Group.Visible", "Indicates whether the Group is visible.")]
		[DefaultValue(true)]
		public bool Visible
		{
			get { return GetFlags(FLAG_Visible); }
			set
			{
				// SetFlags returns true only on an actual change, so assigning the current value
				// does nothing.
				if (SetFlags(FLAG_Visible, value))
				{
					TileCollection tiles = _tiles;

					bool anyVisibleTile = false;
					bool clearCheckedTiles = false;
					for (int i = 0; i < tiles.Count; i++)
					{
						Tile tile = tiles[i];
						if (tile.Visible)
						{
							// Hiding sends each visible tile back to its pending slide show and
							// disposes its bitmap; showing does neither.
							if (!value)
							{
								tile.ToPendingSlideShow();
								tile.DisposeBitmap();
							}
							// A checked visible tile in the group makes the control clear its
							// checked tiles, whether the group is being shown or hidden.
							if (tile.Checked)
								clearCheckedTiles = true;

							anyVisibleTile = true;
						}
					}

					// Layout and the control are dirtied only when the group has a visible tile;
					// otherwise only the flag changes.
					if (anyVisibleTile)
					{
						DirtyLayout = true;

						if (_tc != null)
						{
							if (clearCheckedTiles)
								_tc.ClearCheckedTiles();

							_tc.SetDirty(false, false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets whether this group is being edited in CollectionEditor.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool InCollectionEditor
		{
			get
			{
				return GetFlags(FLAG_InCollectionEditor);
			}
			set
			{
				SetFlags(FLAG_InCollectionEditor, value);
			}
		}

		//------------------------------------------------------------------------
		// Paint event

		/// <summary>
		/// Occurs when the group is redrawing.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Group.Paint", "Occurs when the group is redrawing.")]
		public event PaintEventHandler Paint;

		/// <summary>
		/// Raises the <see cref="Paint"/> event.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		protected virtual void OnPaint(PaintEventArgs e)
		{
			if (Paint != null)
				Paint(this, e);
		}

		//------------------------------------------------------------------------
		// layout algorithms

		internal void LayoutAutoH(int maxCells)
		{
			// Empty and DirtyLayout are reset before the Visible test, so a hidden group counts as
			// empty, is no longer dirty, and keeps its previous size.
			Empty = true;
			DirtyLayout = false;
			if (!Visible)
				return;

			C1TileControl tc = _tc;
			Padding gp = tc.GroupPadding;
			int cellSpacing = tc.CellSpacing;
			// The cell pitch includes spacing, and a span of n cells is n*pitch - spacing pixels.
			// With CellWidth 100 and spacing 10, the pitch is 110 and two cells are 210.
			int cellW = tc.CellWidth + cellSpacing;
			int cellH = tc.CellHeight + cellSpacing;

			// grid[row] is the next free column in that row across maxCells rows, so tiles fill
			// rows downward and then flow into columns to the right.
			int[] grid = new int[maxCells];
			int gridW = 0;
			int groupH = gp.Top;

			TileCollection tiles = _tiles;
			for (int i = 0; i < tiles.Count; i++)
			{
				Tile tile = tiles[i];
				if (tile.Visible)
				{
					int w = tile.HorizontalSize;
					int h = tile.VerticalSize;

					tile.SetSize(w * cellW - cellSpacing, h * cellH - cellSpacing);

					// The defaults place the tile in a new column at gridW, row 0, unless some row
					// offers a column further left.
					int minx = gridW, posy = 0;
					{
						// A start row qualifies when its free column is strictly left of the best
						// so far and no later row within the tile's height is further right;
						// strict < keeps the topmost tie. With maxCells 3, grid {2,1,1}, gridW 2
						// and h 2, row 1 wins with minx 1.
						for (int y = 0; y <= maxCells - h; y++)
						{
							int gridx = grid[y];
							if (gridx < minx)
							{
								bool ok = true;
								for (int y2 = y + 1; y2 < y + h; y2++)
								{
									if (grid[y2] > gridx)
									{
										ok = false;
										break;
									}
								}
								if (ok)
								{
									minx = gridx;
									posy = y;
								}
							}
						}
					}

					tile.SetLocation(minx * cellW + gp.Left, posy * cellH + gp.Top);

					minx += w;
					// Clamped because a tile taller than maxCells skips the search, lands at row
					// 0, and would otherwise write past the grid.
					int lastgy = Math.Min(maxCells, posy + h);
					for (int gy = posy; gy < lastgy; gy++)
						grid[gy] = minx;

					gridW = Math.Max(gridW, minx);
					groupH = Math.Max(groupH, tile.Y + tile.Height);
					Empty = false;
				}
			}

			// Padding on both sides plus the used columns, minus the trailing spacing. With
			// Horizontal 20, gridW 3 and pitch 110, this is 20+330-10=340.
			_w = gp.Horizontal + gridW * cellW - cellSpacing;
			// groupH already includes the top padding through the tile's Y, so only the bottom
			// padding is added.
			_h = gp.Bottom + groupH;

			TextBoundsUpdated = true;
		}

		internal void LayoutAutoV(int maxCells)
		{
			// Mirrors LayoutAutoH with the axes swapped: grid is indexed by column and holds the
			// next free row, so tiles fill columns rightward and then flow down.
			Empty = true;
			DirtyLayout = false;
			if (!Visible)
				return;

			C1TileControl tc = _tc;
			Padding gp = tc.GroupPadding;
			int cellSpacing = tc.CellSpacing;
			int cellW = tc.CellWidth + cellSpacing;
			int cellH = tc.CellHeight + cellSpacing;

			int[] grid = new int[maxCells];
			int gridH = 0;
			int groupW = gp.Left;

			TileCollection tiles = _tiles;
			for (int i = 0; i < tiles.Count; i++)
			{
				Tile tile = tiles[i];
				if (tile.Visible)
				{
					int w = tile.HorizontalSize;
					int h = tile.VerticalSize;

					tile.SetSize(w * cellW - cellSpacing, h * cellH - cellSpacing);

					int posx = 0, miny = gridH;
					{
						// A start column qualifies when its free row is strictly above the best
						// and no column under the tile's width is lower; ties keep the leftmost.
						for (int x = 0; x <= maxCells - w; x++)
						{
							int gridy = grid[x];
							if (gridy < miny)
							{
								bool ok = true;
								for (int x2 = x + 1; x2 < x + w; x2++)
								{
									if (grid[x2] > gridy)
									{
										ok = false;
										break;
									}
								}
								if (ok)
								{
									posx = x;
									miny = gridy;
								}
							}
						}
					}

					tile.SetLocation(posx * cellW + gp.Left, miny * cellH + gp.Top);

					miny += h;
					int lastgx = Math.Min(maxCells, posx + w);
					for (int gx = posx; gx < lastgx; gx++)
						grid[gx] = miny;

					gridH = Math.Max(gridH, miny);
					groupW = Math.Max(groupW, tile.X + tile.Width);
					Empty = false;
				}
			}

			// Height is padding plus rows used minus the trailing spacing; groupW already includes
			// the left padding.
			_h = gp.Vertical + gridH * cellH - cellSpacing;
			_w = gp.Right + groupW;

			TextBoundsUpdated = true;
		}

		internal void LayoutManual()
		{
			// Positions come straight from each tile's 1-based LeftCell and TopCell; overlaps are
			// not resolved.
			Empty = true;
			DirtyLayout = false;
			if (!Visible)
				return;

			C1TileControl tc = _tc;
			Padding gp = tc.GroupPadding;
			int cellSpacing = tc.CellSpacing;
			int cellW = tc.CellWidth + cellSpacing;
			int cellH = tc.CellHeight + cellSpacing;

			TileCollection tiles = _tiles;
			int groupW = gp.Left, groupH = gp.Top;
			for (int i = 0; i < tiles.Count; i++)
			{
				Tile tile = tiles[i];
				if (tile.Visible)
				{
					int w = tile.HorizontalSize * cellW - cellSpacing;
					int h = tile.VerticalSize * cellH - cellSpacing;

					tile.SetSize(w, h);

					// LeftCell 1 maps to gp.Left; with a pitch of 110, LeftCell 3 maps to 220 +
					// gp.Left.
					int x = (tile.LeftCell - 1) * cellW + gp.Left;
					int y = (tile.TopCell - 1) * cellH + gp.Top;

					tile.SetLocation(x, y);

					groupW = Math.Max(groupW, x + w);
					groupH = Math.Max(groupH, y + h);
					Empty = false;
				}
			}

			_w = gp.Right + groupW;
			_h = gp.Bottom + groupH;
			TextBoundsUpdated = true;
		}

		internal void Draw(Graphics g, long tick)
		{
			C1TileControl tc = _tc;

			// Stored coordinates are content-relative; the scroll offset is applied only along the
			// scrolling axis.
			int x = _x, y = _y, width = _w, height = _h;

			int scrollOffset = tc.ScrollOffset;

			if (tc.Horizontal)
			{
				x += scrollOffset;
				// A group entirely outside the viewport on that axis returns early, skipping the
				// Paint event and leaving _textBounds as it was.
				if (x > tc.ViewportWidth || x + width < 0)
				{
					return;
				}
			}
			else
			{
				y += scrollOffset;
				if (y > tc.ViewportHeight || y + height < 0)
				{
					return;
				}
			}

			x += tc.Padding.Left;
			y += tc.Padding.Top;

			bool rtl = Rtl;
			// Cleared each draw, so TextBounds is empty when the text is empty or the title box
			// has no room.
			_textBounds = Rectangle.Empty;

			if (_text.Length > 0)
			{
				// The title box spans the group width minus GroupTextX and the top padding minus
				// GroupTextY; a top padding of 40 with GroupTextY 10 gives 30 pixels.
				int bw = width - tc.GroupTextX;
				int bh = tc.GroupPadding.Top - tc.GroupTextY;
				if (bw > 0 && bh > 0)
				{
					// Since _textBounds was just emptied and bw is positive, this sets
					// TextBoundsUpdated on every draw that reaches it, so the measurement below
					// runs each time.
					if (_textBounds.Width != bw || _textBounds.Height != bh)
						TextBoundsUpdated = true;

					Font font = tc.GetGroupTextFont();
					TextFormatFlags flags = Const.GroupTextFormatFlags;
					Color c = tc.GetGroupForeColor();
					_textBounds = new Rectangle(x + tc.GroupTextX, y + tc.GroupTextY, bw, bh);

					if (rtl)
					{
						flags |= TextFormatFlags.RightToLeft | TextFormatFlags.Right;
						_textBounds.X = tc.MirrorX(_textBounds.X, bw);
					}

					TextRenderer.DrawText(g, _text, font, _textBounds, c, flags);

					if (this.TextBoundsUpdated)
					{
						// The tooltip is needed when the text's unconstrained width exceeds the
						// box, meaning it is clipped.
						NeedsTooltip = TextRenderer.MeasureText(g, _text, font, new Size(Int32.MaxValue, bh), flags).Width > bw;
						TextBoundsUpdated = false;
					}
				}
			}

			// The group rectangle is mirrored only now, after the title has used its own mirrored
			// X.
			if (rtl)
				x = tc.MirrorX(x, width);

			OnPaint(new PaintEventArgs(g, new Rectangle(x, y, width, height)));

			bool designerSelectedTile = false;
			TileCollection tl = _tiles;
			Tile hotTile = null, checkDeltaTile = null, focusedTile = null;
			// Ordinary tiles paint first. Hot, focused or sizable, and check-animated tiles are
			// held back so they land on top, keeping only the last one of each kind; the branch
			// order decides which kind a tile counts as.
			for (int i = 0; i < tl.Count; i++)
			{
				Tile tile = tl[i];
				if (tile.Visible)
				{
					if (tile.Hovering || tile.DesignerHot)
					{
						hotTile = tile;
					}
					else if (tile.Focused || tile.DesignerSizable)
					{
						focusedTile = tile;
					}
					else if (tile.CheckDelta != 0)
					{
						checkDeltaTile = tile;
					}
					else if (tile.DesignerSelected)
					{
						designerSelectedTile = true;
					}
					else
					{
						tile.Draw(g, tc, tick);
					}
				}
			}

			if (designerSelectedTile)
			{
				for (int i = 0; i < tl.Count; i++)
				{
					Tile tile = tl[i];
					// Designer-selected tiles paint above ordinary ones; hot ones are skipped
					// because they were already captured as hotTile.
					if (tile.Visible && tile.DesignerSelected && !tile.DesignerHot)
					{
						tile.Draw(g, tc, tick);
					}
				}
			}

			// The checkDelta tile is drawn last, so it appears above the hot and focused tiles.
			if (focusedTile != null)
				focusedTile.Draw(g, tc, tick);

			if (hotTile != null)
				hotTile.Draw(g, tc, tick);

			if (checkDeltaTile != null)
				checkDeltaTile.Draw(g, tc, tick);

			if (DesignerSelected || DesignerHot)
			{
				// The designer frame is inset by one pixel on each side.
				Rectangle focusRect = new Rectangle(x + 1, y + 1, width - 2, height - 2);

				if (DesignerSelected)
				{
					Util.DrawSelectionRect(g, focusRect, Theme.DesignSelectedColor1, Theme.DesignSelectedColor2);
					Util.DrawSelectionAdornment(g, focusRect);
				}
				else
				{
					Util.DrawHotRect(g, focusRect, Theme.DesignHotGroupColor1, Theme.DesignHotGroupColor2);
				}
			}
		}

		internal bool Rtl
		{
			get
			{
				// A detached group is always treated as left-to-right.
				if (_tc == null)
					return false;

				return _tc.Rtl;
			}
		}

		internal void SetTileControl(C1TileControl tc)
		{
			// Only stores the reference; it does not add the group to the control's Groups.
			_tc = tc;
		}

		internal void SetLocation(int x, int y)
		{
			_x = x;
			_y = y;
		}

		internal void SetWidth(int w)
		{
			// Lets the control override the width computed by layout.
			_w = w;
		}

		//------------------------------------------------------------------------

		internal bool Empty
		{
			get { return GetFlags(FLAG_Empty); }
			set { SetFlags(FLAG_Empty, value); }
		}

		internal Rectangle TextBounds
		{
			get { return _textBounds; }
		}

		/// <summary>
		/// Specifies whether _textBounds was updated in the Draw method.
		/// </summary>
		internal bool TextBoundsUpdated
		{
			get
			{
				return GetFlags(FLAG_TextBoundsUpdated);
			}
			set
			{
				// When the flag turns on, NeedsTooltip is cleared until the next Draw measures the
				// text again.
				if (SetFlags(FLAG_TextBoundsUpdated, value) && value)
				{
					NeedsTooltip = false;
				}
			}
		}

		internal bool NeedsTooltip
		{
			get { return GetFlags(FLAG_NeedsTooltip); }
			set { SetFlags(FLAG_NeedsTooltip, value); }
		}

		internal bool DesignerHot
		{
			get { return GetFlags(FLAG_DesignerHot); }
			set { SetFlags(FLAG_DesignerHot, value); }
		}

		internal bool DesignerSelected
		{
			get { return GetFlags(FLAG_DesignerSelected); }
			set { SetFlags(FLAG_DesignerSelected, value); }
		}

		/// <summary>
		/// Selects a group in a tile control. For designer use only.
		/// </summary>
		/// <param name="value">Value that indicates whether the group is selected or unselected.</param>
		/// <remarks>Not intended for use in real-world scenarios.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool SetDesignerSelected(bool value)
		{
			// Returns whether the selection state actually changed.
			return SetFlags(FLAG_DesignerSelected, value);
		}

		internal bool DirtyLayout
		{
			get { return GetFlags(FLAG_DirtyLayout); }
			set { SetFlags(FLAG_DirtyLayout, value); }
		}

		internal void SetDirty(bool bubble, bool dirtyTiles)
		{
			// Hidden groups ignore the call entirely. dirtyTiles clears slide and tile bitmaps for
			// every tile, including hidden ones, and bubble also marks the control dirty.
			if (Visible)
			{
				if (dirtyTiles)
				{
					TileCollection tiles = _tiles;
					for (int i = 0; i < tiles.Count; i++)
					{
						Tile tile = tiles[i];
						tile.ClearSlideBmps(false);
						tile.ClearBitmap();
					}
				}

				DirtyLayout = true;
				if (bubble && _tc != null)
					_tc.SetDirty(false, false);
			}
		}

		internal void Invalidate()
		{
			// Repaint is requested only when the group is attached and visible.
			if (_tc != null && Visible)
			{
				_tc.InvalidateInt();
			}
		}

		//------------------------------------------------------------------------

		private bool GetFlags(uint flags)
		{
			// True only when every bit in the mask is set.
			return ((_flags & flags) == flags);
		}

		private bool SetFlags(uint flags, bool value)
		{
			if (value)
			{
				// Returns true only if a bit changed: with _flags 0x101, SetFlags(0x100, true)
				// returns false.
				if ((_flags & flags) != flags)
				{
					_flags |= flags;
					return true;
				}
			}
			else
			{
				// Clearing reports a change when any bit of the mask was set.
				if ((_flags & flags) != 0)
				{
					_flags &= ~flags;
					return true;
				}
			}
			return false;
		}
	}
}
