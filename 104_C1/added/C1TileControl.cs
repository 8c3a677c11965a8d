using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using C1.Util.Licensing;
using C1.Win.Tile.Localization;
using C1.Win.Touch;

namespace C1.Win.Tile
{
	/// <summary>
	/// Displays groups of tiles laid out in cells along one scroll axis. Tiles are drawn through
	/// their templates; the control scrolls, hit-tests, navigates and animates them.
	/// </summary>
	[ToolboxItem(true)]
	[Designer("C1.Win.Tile.Design.C1TileControlDesigner, C1.Win.TileControl.6.Design")]
	public class C1TileControl : Control, ITouchDestination
	{
		#region Fields

		private readonly GroupCollection _groups;
		private readonly TemplateCollection _templates;
		private Template _defaultTemplate;
		private readonly ScrollBar _sb;
		private readonly TouchProcessor _touchProcessor;
		private readonly Timer _timer;
		private readonly Random _random = new Random();
		private readonly List<Tile> _transitions = new List<Tile>();
		private ITileControlDesigner _designer;
		private ImageList _imageList;
		private Tile[] _checkedTiles;
		private Tile _focusedTile, _hotTile, _pressedTile;
		private Font _groupFont;
		private Image _checkWaiting, _checkCorner;
		private CommonImage _commonImage1 = new CommonImage(), _commonImage2 = new CommonImage(), _commonImage3 = new CommonImage();
		private object _dataSource;
		private string _dataMember = string.Empty;

		private LayoutOrientation _orientation = LayoutOrientation.Horizontal;
		private ScrollBarStyle _scrollBarStyle = ScrollBarStyle.Default;
		private Padding _groupPadding = Const.DefaultGroupPadding;
		private int _cellWidth = Const.DefaultCellSize, _cellHeight = Const.DefaultCellSize, _cellSpacing = Const.DefaultCellSpacing;
		private int _groupSpacing = Const.DefaultGroupSpacing, _groupTextX = Const.DefaultGroupTextX, _groupTextY = Const.DefaultGroupTextY;
		private bool _allowChecking, _allowRearranging, _automaticLayout = true, _passthroughNavigation, _dirty = true;

		private Color _tileBackColor = Theme.DefaultTileBackColor, _tileForeColor = Theme.DefaultTileForeColor;
		private Color _hotBackColor, _hotForeColor, _hotCheckBackColor, _hotCheckForeColor, _checkBackColor, _checkForeColor;
		private Color _hotBorderColor = Theme.DefaultHotBorderColor, _focusedBorderColor = Theme.DefaultFocusedBorderColor;
		private Color _checkBorderColor = Theme.DefaultCheckBorderColor, _tileBorderColor = Theme.DefaultTileBorderColor;
		private Color _sbThumbBorderColor = Theme.DefaultThumbBorderColor, _sbThumbInnerColor = Theme.DefaultThumbInnerColor;

		// scrolling: the offset runs from 0 (start) down to OffsetLimit (end), both in pixels.
		private int _scrollOffset, _offsetLimit, _touchStartOffset;
		private int _animFrom, _animTo;
		private long _animStart, _animDuration;
		private bool _animating;
		private AutoScrollPart _autoScrollPart = AutoScrollPart.None;
		private int _repeatOffset;
		private long _repeatNext, _sbHideTick;
		private int _movingDelta;
		private Rectangle _resizingRect = Rectangle.Empty;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="C1TileControl"/> class.
		/// </summary>
		public C1TileControl()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
				| ControlStyles.UserPaint | ControlStyles.Selectable, true);
			base.Padding = Const.DefaultPadding;
			_groups = new GroupCollection(this);
			_templates = new TemplateCollection(this);
			_sb = new ScrollBar(this);
			_touchProcessor = new TouchProcessor(this, (float x, float y) => this);
			_timer = new Timer { Interval = 15 };
			_timer.Tick += (s, e) => OnTimerTick();
			ProviderInfo.Validate(typeof(C1TileControl), this);
		}

		/// <summary>
		/// Releases the resources used by the control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_timer.Dispose();
				_transitions.Clear();
				_groups.Clear();
				if (_defaultTemplate != null)
					_defaultTemplate.Dispose();
				if (_groupFont != null)
					_groupFont.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Public properties

		/// <summary>Gets the collection of groups.</summary>
		[C1Category("Data"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("C1.Win.Tile.Design.GroupCollectionEditor, C1.Win.TileControl.6.Design", typeof(System.Drawing.Design.UITypeEditor))]
		public GroupCollection Groups { get { return _groups; } }

		/// <summary>Gets the collection of templates.</summary>
		[C1Category("Data"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("C1.Win.Tile.Design.TemplateCollectionEditor, C1.Win.TileControl.6.Design", typeof(System.Drawing.Design.UITypeEditor))]
		public TemplateCollection Templates { get { return _templates; } }

		/// <summary>Gets the template used by tiles that have none.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Template DefaultTemplate
		{
			get
			{
				if (_defaultTemplate == null)
				{
					// An image in the middle and the tile's text along the bottom.
					Template t = new Template(true);
					t.Name = Strings.DefaultTemplate;
					t.Elements.Add(new ImageElement());
					t.Elements.Add(new TextElement { Alignment = ContentAlignment.BottomLeft });
					t.SetTileControl(this);
					_defaultTemplate = t;
				}
				return _defaultTemplate;
			}
		}

		/// <summary>Gets or sets the scroll axis of the control.</summary>
		[C1Category("Layout"), DefaultValue(LayoutOrientation.Horizontal)]
		public LayoutOrientation Orientation
		{
			get { return _orientation; }
			set
			{
				if (_orientation != value)
				{
					_orientation = value;
					_scrollOffset = 0;
					SetDirty(true, false);
				}
			}
		}

		/// <summary>Gets or sets the width of one cell.</summary>
		[C1Category("Layout"), DefaultValue(Const.DefaultCellSize)]
		public int CellWidth { get { return _cellWidth; } set { Util.ConstraintGE("CellWidth", value, 1); _cellWidth = value; SetDirty(true, true); } }

		/// <summary>Gets or sets the height of one cell.</summary>
		[C1Category("Layout"), DefaultValue(Const.DefaultCellSize)]
		public int CellHeight { get { return _cellHeight; } set { Util.ConstraintGE("CellHeight", value, 1); _cellHeight = value; SetDirty(true, true); } }

		/// <summary>Gets or sets the spacing between cells.</summary>
		[C1Category("Layout"), DefaultValue(Const.DefaultCellSpacing)]
		public int CellSpacing { get { return _cellSpacing; } set { Util.ConstraintGE("CellSpacing", value, 0); _cellSpacing = value; SetDirty(true, true); } }

		/// <summary>Gets or sets the spacing between groups.</summary>
		[C1Category("Layout"), DefaultValue(Const.DefaultGroupSpacing)]
		public int GroupSpacing { get { return _groupSpacing; } set { _groupSpacing = value; SetDirty(false, false); } }

		/// <summary>Gets or sets the padding inside every group; its top band holds the group's text.</summary>
		[C1Category("Layout")]
		public Padding GroupPadding { get { return _groupPadding; } set { _groupPadding = value; SetDirty(true, false); } }

		/// <summary>Gets or sets the X position of the group text.</summary>
		[C1Category("Layout"), DefaultValue(Const.DefaultGroupTextX)]
		public int GroupTextX { get { return _groupTextX; } set { _groupTextX = value; InvalidateInt(); } }

		/// <summary>Gets or sets the Y position of the group text.</summary>
		[C1Category("Layout"), DefaultValue(Const.DefaultGroupTextY)]
		public int GroupTextY { get { return _groupTextY; } set { _groupTextY = value; InvalidateInt(); } }

		/// <summary>Gets or sets whether tiles are placed automatically or by their LeftCell/TopCell.</summary>
		[C1Category("Layout"), DefaultValue(true)]
		public bool AutomaticLayout { get { return _automaticLayout; } set { _automaticLayout = value; SetDirty(true, false); } }

		/// <summary>Gets or sets whether the user can check tiles.</summary>
		[C1Category("Behavior"), DefaultValue(false)]
		public bool AllowChecking { get { return _allowChecking; } set { _allowChecking = value; } }

		/// <summary>Gets or sets whether the user can rearrange tiles.</summary>
		[C1Category("Behavior"), DefaultValue(false)]
		public bool AllowRearranging { get { return _allowRearranging; } set { _allowRearranging = value; } }

		/// <summary>Gets or sets whether arrow keys move on into the neighbouring groups.</summary>
		[C1Category("Behavior"), DefaultValue(false)]
		public bool PassthroughNavigation { get { return _passthroughNavigation; } set { _passthroughNavigation = value; } }

		/// <summary>Gets or sets the look of the scroll bar.</summary>
		[C1Category("Appearance"), DefaultValue(ScrollBarStyle.Default)]
		public ScrollBarStyle ScrollBarStyle { get { return _scrollBarStyle; } set { _scrollBarStyle = value; _dirty = true; InvalidateInt(); } }

		/// <summary>Gets or sets the image list the tiles take their images from.</summary>
		[C1Category("Appearance"), DefaultValue(null)]
		public ImageList ImageList { get { return _imageList; } set { _imageList = value; InvalidateTiles(); } }

		/// <summary>Gets the first shared image strip that tiles can show.</summary>
		[C1Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CommonImage CommonImage1 { get { return _commonImage1; } }

		/// <summary>Gets the second shared image strip that tiles can show.</summary>
		[C1Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CommonImage CommonImage2 { get { return _commonImage2; } }

		/// <summary>Gets the third shared image strip that tiles can show.</summary>
		[C1Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CommonImage CommonImage3 { get { return _commonImage3; } }

		/// <summary>Gets or sets the data source of the tile property mappings.</summary>
		[C1Category("Data"), DefaultValue(null), AttributeProvider(typeof(IListSource))]
		public object DataSource { get { return _dataSource; } set { _dataSource = value; InvalidateBoundTiles(); } }

		/// <summary>Gets or sets the list in the data source.</summary>
		[C1Category("Data"), DefaultValue("")]
		public string DataMember { get { return _dataMember; } set { _dataMember = value ?? string.Empty; InvalidateBoundTiles(); } }

		/// <summary>Gets or sets the tile that has the keyboard focus.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Tile FocusedTile
		{
			get { return _focusedTile; }
			set
			{
				if (_focusedTile != value)
				{
					if (_focusedTile != null)
						_focusedTile.Focused = false;
					_focusedTile = value;
					if (value != null)
					{
						value.Focused = true;
						ScrollToTile(value, true);
					}
					InvalidateInt();
				}
			}
		}

		/// <summary>Gets the checked tiles in group order.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Tile[] CheckedTiles
		{
			get
			{
				if (_checkedTiles == null)
				{
					List<Tile> list = new List<Tile>();
					foreach (Group g in _groups)
						foreach (Tile t in g.Tiles)
							if (t.Visible && t.Checked)
								list.Add(t);
					_checkedTiles = list.ToArray();
				}
				return _checkedTiles;
			}
		}

		#endregion

		#region Colors

		/// <summary>Gets or sets the default tile background color.</summary>
		[C1Category("Appearance")]
		public Color TileBackColor { get { return _tileBackColor; } set { _tileBackColor = value; InvalidateTiles(); } }
		/// <summary>Gets or sets the default tile foreground color.</summary>
		[C1Category("Appearance")]
		public Color TileForeColor { get { return _tileForeColor; } set { _tileForeColor = value; InvalidateTiles(); } }
		/// <summary>Gets or sets the background color of the hot tile.</summary>
		[C1Category("Appearance")]
		public Color HotBackColor { get { return _hotBackColor; } set { _hotBackColor = value; InvalidateTiles(); } }
		/// <summary>Gets or sets the foreground color of the hot tile.</summary>
		[C1Category("Appearance")]
		public Color HotForeColor { get { return _hotForeColor; } set { _hotForeColor = value; InvalidateTiles(); } }
		/// <summary>Gets or sets the background color of a hot checked tile.</summary>
		[C1Category("Appearance")]
		public Color HotCheckBackColor { get { return _hotCheckBackColor; } set { _hotCheckBackColor = value; InvalidateTiles(); } }
		/// <summary>Gets or sets the foreground color of a hot checked tile.</summary>
		[C1Category("Appearance")]
		public Color HotCheckForeColor { get { return _hotCheckForeColor; } set { _hotCheckForeColor = value; InvalidateTiles(); } }
		/// <summary>Gets or sets the background color of checked tiles.</summary>
		[C1Category("Appearance")]
		public Color CheckBackColor { get { return _checkBackColor; } set { _checkBackColor = value; InvalidateTiles(); } }
		/// <summary>Gets or sets the foreground color of checked tiles.</summary>
		[C1Category("Appearance")]
		public Color CheckForeColor { get { return _checkForeColor; } set { _checkForeColor = value; InvalidateTiles(); } }
		/// <summary>Gets or sets the border color of the hot tile.</summary>
		[C1Category("Appearance")]
		public Color HotBorderColor { get { return _hotBorderColor; } set { _hotBorderColor = value; InvalidateInt(); } }
		/// <summary>Gets or sets the border color of the focused tile.</summary>
		[C1Category("Appearance")]
		public Color FocusedBorderColor { get { return _focusedBorderColor; } set { _focusedBorderColor = value; InvalidateInt(); } }
		/// <summary>Gets or sets the border color of checked tiles.</summary>
		[C1Category("Appearance")]
		public Color CheckBorderColor { get { return _checkBorderColor; } set { _checkBorderColor = value; _checkCorner = null; InvalidateTiles(); } }
		/// <summary>Gets or sets the border color of tiles.</summary>
		[C1Category("Appearance")]
		public Color TileBorderColor { get { return _tileBorderColor; } set { _tileBorderColor = value; InvalidateTiles(); } }
		/// <summary>Gets or sets the border color of the scroll bar thumb.</summary>
		[C1Category("Appearance")]
		public Color SBThumbBorderColor { get { return _sbThumbBorderColor; } set { _sbThumbBorderColor = value; InvalidateInt(); } }
		/// <summary>Gets or sets the inner color of the scroll bar thumb.</summary>
		[C1Category("Appearance")]
		public Color SBThumbInnerColor { get { return _sbThumbInnerColor; } set { _sbThumbInnerColor = value; InvalidateInt(); } }

		#endregion

		#region Events

		/// <summary>Occurs when a tile is clicked.</summary>
		[C1Category("Action")]
		public event EventHandler<TileEventArgs> TileClicked;
		/// <summary>Occurs when a tile is checked.</summary>
		[C1Category("Action")]
		public event EventHandler<TileEventArgs> TileChecked;
		/// <summary>Occurs when a tile is unchecked.</summary>
		[C1Category("Action")]
		public event EventHandler<TileEventArgs> TileUnchecked;

		/// <summary>Raises the <see cref="TileClicked"/> event.</summary>
		protected virtual void OnTileClicked(TileEventArgs e) { if (TileClicked != null) TileClicked(this, e); }
		/// <summary>Raises the <see cref="TileChecked"/> event.</summary>
		protected virtual void OnTileChecked(TileEventArgs e) { if (TileChecked != null) TileChecked(this, e); }
		/// <summary>Raises the <see cref="TileUnchecked"/> event.</summary>
		protected virtual void OnTileUnchecked(TileEventArgs e) { if (TileUnchecked != null) TileUnchecked(this, e); }

		internal void RaiseTileClicked(Tile tile) { OnTileClicked(new TileEventArgs(tile)); }
		internal void RaiseTileChecked(Tile tile) { OnTileChecked(new TileEventArgs(tile)); }
		internal void RaiseTileUnchecked(Tile tile) { OnTileUnchecked(new TileEventArgs(tile)); }

		#endregion

		#region Public methods

		/// <summary>
		/// Scrolls the control so that the tile is fully in view.
		/// </summary>
		public void ScrollToTile(Tile tile, bool animate)
		{
			if (tile == null || tile.Group == null || tile.TileControl != this || !tile.Visible)
				return;
			PerformLayoutInt();
			Group g = tile.Group;
			if (Horizontal)
				ScrollToRange(g.X + tile.X, tile.Width, ViewportWidth, animate);
			else
				ScrollToRange(g.Y + tile.Y, tile.Height, ViewportHeight, animate);
		}

		/// <summary>
		/// Scrolls the control so that the group's start is in view.
		/// </summary>
		public void ScrollToGroup(Group group, bool animate)
		{
			if (group == null || group.TileControl != this || !group.Visible)
				return;
			PerformLayoutInt();
			if (Horizontal)
				ScrollToRange(group.X, Math.Min(group.Width, ViewportWidth), ViewportWidth, animate);
			else
				ScrollToRange(group.Y, Math.Min(group.Height, ViewportHeight), ViewportHeight, animate);
		}

		/// <summary>
		/// Returns the visible tile at the given client point, or null.
		/// </summary>
		public Tile GetTileAt(Point pt)
		{
			PerformLayoutInt();
			foreach (Group g in _groups)
			{
				if (!g.Visible || g.Empty)
					continue;
				foreach (Tile t in g.Tiles)
					if (t.Visible && GetTileClientRect(t).Contains(pt))
						return t;
			}
			return null;
		}

		/// <summary>
		/// Saves the templates and the groups with their tiles to an XML file.
		/// </summary>
		public void SaveXml(string fileName)
		{
			using (XmlWriter writer = XmlWriter.Create(fileName, new XmlWriterSettings { Indent = true }))
			{
				writer.WriteStartElement("C1TileControl");
				DefaultTemplate.Save(writer, "defaultTemplate");
				writer.WriteStartElement("templates");
				foreach (Template t in _templates)
					t.Save(writer, "template");
				writer.WriteEndElement();
				writer.WriteStartElement("groups");
				foreach (Group g in _groups)
					g.Save(writer, "group");
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Replaces the templates and the groups with those of an XML file written by <see cref="SaveXml"/>;
		/// in a designer this is one undoable transaction.
		/// </summary>
		public void LoadXml(string fileName)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(fileName);
			XmlNode root = doc.SelectSingleNode("C1TileControl");
			if (root == null)
				throw new ArgumentException(Strings.XmlDefinitionNotFound);
			IDesignerHost host = GetDesignerHost();
			DesignerTransaction transaction = host != null ? host.CreateTransaction(string.Format(Strings.LoadTransaction, Name)) : null;
			try
			{
				_groups.Clear(true);
				_templates.Clear(true);
				XmlNode node = root.SelectSingleNode("defaultTemplate");
				if (node != null)
					DefaultTemplate.Load(node);
				// Templates go first: tiles name theirs by index.
				foreach (XmlNode tn in root.SelectNodes("templates/template"))
				{
					Template t = new Template();
					t.Name = C1.Framework.XmlUtil.Read(tn, "name", string.Empty);
					_templates.Add(t);
					t.Load(tn);
				}
				foreach (XmlNode gn in root.SelectNodes("groups/group"))
				{
					Group g = new Group();
					g.Name = C1.Framework.XmlUtil.Read(gn, "name", string.Empty);
					_groups.Add(g);
					g.Load(gn);
				}
				if (transaction != null)
					transaction.Commit();
			}
			catch
			{
				if (transaction != null)
					transaction.Cancel();
				throw;
			}
			SetDirty(true, true);
		}

		/// <summary>
		/// Connects a designer to the control; null disconnects it. For designer use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetDesigner(ITileControlDesigner designer)
		{
			_designer = designer;
		}

		#endregion

		#region Internal layout and scrolling

		internal bool Horizontal { get { return _orientation == LayoutOrientation.Horizontal; } }

		internal bool Rtl { get { return RightToLeft == RightToLeft.Yes; } }

		internal int ViewportWidth { get { return Math.Max(Const.ViewportMinSize, ClientSize.Width - Padding.Horizontal); } }

		internal int ViewportHeight { get { return Math.Max(Const.ViewportMinSize, ClientSize.Height - Padding.Vertical); } }

		internal int OffsetLimit { get { PerformLayoutInt(); return _offsetLimit; } }

		internal int ScrollOffset
		{
			get { return _scrollOffset; }
			set
			{
				value = Math.Max(OffsetLimit, Math.Min(0, value));
				if (_scrollOffset != value)
				{
					_scrollOffset = value;
					_sb.UpdateThumbPosition();
					ShowScrollBar(Const.TrackSBVisibleDuration);
					InvalidateInt();
				}
			}
		}

		internal AutoScrollPart AutoScrollPart { get { return _autoScrollPart; } }

		internal int MovingDelta { get { return _movingDelta; } }

		internal Rectangle ResizingRect { get { return _resizingRect; } }

		internal TouchProcessor TouchProcessor { get { return _touchProcessor; } }

		internal int MirrorX(int x, int w) { return ClientSize.Width - x - w; }

		internal int MirrorViewportX(int x, int w) { return ViewportWidth - x - w; }

		/// <summary>
		/// Marks the layout stale: with allGroups every group relays out, with dirtyTiles the tile
		/// bitmaps are dropped too.
		/// </summary>
		internal void SetDirty(bool allGroups, bool dirtyTiles)
		{
			_dirty = true;
			if (allGroups || dirtyTiles)
				foreach (Group g in _groups)
					g.SetDirty(false, dirtyTiles);
			ClearCheckedTiles();
			InvalidateInt();
		}

		internal void InvalidateInt()
		{
			if (!IsDisposed)
				Invalidate();
		}

		internal void ClearCheckedTiles()
		{
			_checkedTiles = null;
		}

		private void InvalidateTiles()
		{
			foreach (Group g in _groups)
				foreach (Tile t in g.Tiles)
					t.Invalidate();
			InvalidateInt();
		}

		private void PerformLayoutInt()
		{
			if (!_dirty)
				return;
			_dirty = false;
			bool horz = Horizontal;
			int pitch = horz ? _cellHeight + _cellSpacing : _cellWidth + _cellSpacing;
			int room = (horz ? ViewportHeight - _groupPadding.Vertical : ViewportWidth - _groupPadding.Horizontal) + _cellSpacing;
			int maxCells = Math.Max(1, room / pitch);
			int pos = 0;
			foreach (Group g in _groups)
			{
				if (!_automaticLayout)
					g.LayoutManual();
				else if (horz)
					g.LayoutAutoH(maxCells);
				else
					g.LayoutAutoV(maxCells);
				if (!g.Visible || g.Empty)
					continue;
				if (horz)
				{
					g.SetLocation(pos, 0);
					pos += g.Width + _groupSpacing;
				}
				else
				{
					g.SetLocation(0, pos);
					pos += g.Height + _groupSpacing;
				}
			}
			if (pos > 0)
				pos -= _groupSpacing;
			_offsetLimit = Math.Min(0, (horz ? ViewportWidth : ViewportHeight) - pos);
			_scrollOffset = Math.Max(_offsetLimit, Math.Min(0, _scrollOffset));
			_sb.UpdateVisibility();
			_sb.UpdateThumbPosition();
		}

		private void ScrollToRange(int start, int length, int viewport, bool animate)
		{
			int offset = _scrollOffset;
			int margin = Const.ScrollToMargin;
			if (start + offset < 0)
				offset = -start + margin;
			else if (start + length + offset > viewport)
				offset = viewport - start - length - margin;
			if (animate && IsHandleCreated)
				Animate(offset - _scrollOffset, Const.SmallScrollDuration);
			else
				ScrollOffset = offset;
		}

		/// <summary>
		/// Scrolls by offset pixels over duration (100-ns units); a running animation moves on from its target.
		/// </summary>
		internal void Animate(int offset, long duration)
		{
			int from = _animating ? _animTo : _scrollOffset;
			_animTo = Math.Max(OffsetLimit, Math.Min(0, from + offset));
			_animFrom = _scrollOffset;
			_animStart = TouchProcessor.GetTimestamp();
			_animDuration = Math.Max(1, duration);
			_animating = true;
			_timer.Enabled = true;
		}

		internal void StartScrollRepeat(int offset, AutoScrollPart part)
		{
			_autoScrollPart = part;
			_repeatOffset = offset;
			_repeatNext = TouchProcessor.GetTimestamp() + Const.FirstScrollDelay;
			_timer.Enabled = true;
		}

		/// <summary>
		/// Shows the scroll bar, when there is something to scroll, for duration (100-ns units) after the last call.
		/// </summary>
		private void ShowScrollBar(long duration)
		{
			if (_offsetLimit < 0)
			{
				_sbHideTick = Math.Max(_sbHideTick, TouchProcessor.GetTimestamp() + duration);
				if (!_sb.Visible)
				{
					_sb.Visible = true;
					InvalidateInt();
				}
				_timer.Enabled = true;
			}
		}

		internal void StopScrollRepeat()
		{
			_autoScrollPart = AutoScrollPart.None;
		}

		private void OnTimerTick()
		{
			long tick = TouchProcessor.GetTimestamp();
			if (_animating)
			{
				double k = Math.Min(1.0, (tick - _animStart) / (double)_animDuration);
				k = 1 - (1 - k) * (1 - k); // ease out
				ScrollOffset = _animFrom + (int)Math.Round((_animTo - _animFrom) * k);
				if (k >= 1.0)
					_animating = false;
			}
			if (_autoScrollPart != AutoScrollPart.None && tick >= _repeatNext)
			{
				long duration = (_autoScrollPart == AutoScrollPart.LowerArrow || _autoScrollPart == AutoScrollPart.UpperArrow)
					? Const.SmallScrollDuration : Const.LargeScrollDuration;
				Animate(_repeatOffset, duration);
				_repeatNext = tick + duration;
			}
			bool redraw = false;
			foreach (Tile t in _transitions.ToArray())
			{
				if (t.InTransition || tick > t.NextTick)
					redraw |= t.ClearBitmap();
			}
			if (_sb.Visible && tick > _sbHideTick && !_sb.Hovered && _autoScrollPart == AutoScrollPart.None)
			{
				_sb.Visible = false;
				redraw = true;
			}
			if (redraw)
				InvalidateInt();
			_timer.Enabled = _animating || _autoScrollPart != AutoScrollPart.None || _transitions.Count > 0 || _sb.Visible;
		}

		internal void AddTransition(Tile tile)
		{
			if (!_transitions.Contains(tile))
				_transitions.Add(tile);
			if (!IsDisposed)
				_timer.Enabled = true;
		}

		internal void RemoveTransition(Tile tile)
		{
			_transitions.Remove(tile);
		}

		internal void ClearTransitions()
		{
			_transitions.Clear();
		}

		internal int GetRandomDelta(int variance)
		{
			return variance > 0 ? _random.Next(-variance, variance + 1) : 0;
		}

		/// <summary>
		/// The tile's bounds in client coordinates, as Tile.Draw places it.
		/// </summary>
		private Rectangle GetTileClientRect(Tile t)
		{
			Group g = t.Group;
			int x = g.X + t.X + Padding.Left;
			int y = g.Y + t.Y + Padding.Top;
			if (Horizontal)
				x += _scrollOffset;
			else
				y += _scrollOffset;
			if (Rtl)
				x = MirrorX(x, t.Width);
			return new Rectangle(x, y, t.Width, t.Height);
		}

		#endregion

		#region Navigation

		internal Tile GetHomeTile()
		{
			foreach (Group g in _groups)
				if (g.Visible)
					foreach (Tile t in g.Tiles)
						if (t.Visible)
							return t;
			return null;
		}

		internal Tile GetEndTile()
		{
			for (int i = _groups.Count - 1; i >= 0; i--)
				if (_groups[i].Visible)
					for (int j = _groups[i].Tiles.Count - 1; j >= 0; j--)
						if (_groups[i].Tiles[j].Visible)
							return _groups[i].Tiles[j];
			return null;
		}

		internal Tile GetLeftTile(Tile tile) { return GetNeighbour(tile, -1, 0); }
		internal Tile GetRightTile(Tile tile) { return GetNeighbour(tile, 1, 0); }
		internal Tile GetUpTile(Tile tile) { return GetNeighbour(tile, 0, -1); }
		internal Tile GetDownTile(Tile tile) { return GetNeighbour(tile, 0, 1); }

		/// <summary>
		/// The nearest visible tile that lies wholly beyond the tile's edge in the direction
		/// (dx, dy), in layout coordinates. Across the scroll axis the search stays in the tile's
		/// group unless PassthroughNavigation is set.
		/// </summary>
		private Tile GetNeighbour(Tile tile, int dx, int dy)
		{
			if (tile == null || tile.Group == null)
				return GetHomeTile();
			PerformLayoutInt();
			Rectangle r = new Rectangle(tile.Group.X + tile.X, tile.Group.Y + tile.Y, tile.Width, tile.Height);
			bool alongScroll = Horizontal ? dx != 0 : dy != 0;
			Tile best = null;
			long bestScore = long.MaxValue;
			foreach (Group g in _groups)
			{
				if (!g.Visible || (!alongScroll && !_passthroughNavigation && g != tile.Group))
					continue;
				foreach (Tile t in g.Tiles)
				{
					if (!t.Visible || t == tile)
						continue;
					Rectangle c = new Rectangle(g.X + t.X, g.Y + t.Y, t.Width, t.Height);
					long main, cross;
					if (dx != 0)
					{
						main = dx < 0 ? r.Left - c.Right : c.Left - r.Right;
						cross = Math.Max(0, Math.Max(c.Top - r.Bottom, r.Top - c.Bottom)) + Math.Abs(c.Top - r.Top);
					}
					else
					{
						main = dy < 0 ? r.Top - c.Bottom : c.Top - r.Bottom;
						cross = Math.Max(0, Math.Max(c.Left - r.Right, r.Left - c.Right)) + Math.Abs(c.Left - r.Left);
					}
					if (main < 0)
						continue;
					long score = main * 4 + cross;
					if (score < bestScore)
					{
						bestScore = score;
						best = t;
					}
				}
			}
			return best;
		}

		#endregion

		#region Images

		internal Image GetCheckMarkImage()
		{
			return Theme.CheckMark;
		}

		internal Image GetCheckWaitingImage()
		{
			return _checkWaiting ?? (_checkWaiting = Recolor(new Bitmap(Theme.CheckMark), Theme.DefaultCheckWaitingColor));
		}

		internal Image GetCheckCornerImage()
		{
			return _checkCorner ?? (_checkCorner = Recolor(new Bitmap(Theme.CheckCorner), _checkBorderColor));
		}

		internal Image GetSymbolImage(TileSymbol symbol, SymbolSize size, Color color)
		{
			Image sheet;
			lock (Theme.LockObj)
			{
				switch (size)
				{
					case SymbolSize.Image16x16: sheet = Theme.GetSymbols16(); break;
					case SymbolSize.Image24x24: sheet = Theme.GetSymbols24(); break;
					case SymbolSize.Image32x32: sheet = Theme.GetSymbols32(); break;
					case SymbolSize.Image40x40: sheet = Theme.GetSymbols40(); break;
					case SymbolSize.Image48x48: sheet = Theme.GetSymbols48(); break;
					case SymbolSize.Image56x56: sheet = Theme.GetSymbols56(); break;
					case SymbolSize.Image64x64: sheet = Theme.GetSymbols64(); break;
					case SymbolSize.Image80x80: sheet = Theme.GetSymbols80(); break;
					default: sheet = Theme.GetSymbols96(); break;
				}
				if (sheet == null)
					return null;
				int count = Enum.GetValues(typeof(TileSymbol)).Length;
				int rows = (count + Theme.SymbolColumns - 1) / Theme.SymbolColumns;
				int index = (int)symbol;
				return Recolor(Util.ExtractImage(sheet, index % Theme.SymbolColumns, Theme.SymbolColumns, index / Theme.SymbolColumns, rows), color);
			}
		}

		internal Image GetNumberImage(int number, Color color)
		{
			lock (Theme.LockObj)
				return Recolor(Util.ExtractImage(Theme.GetNumbers(), 0, 1, number, Theme.NumberRows), color);
		}

		internal Image GetStarsImage(int stars, Color color)
		{
			lock (Theme.LockObj)
				return Recolor(Util.ExtractImage(Theme.GetStars(), 0, 1, stars, Theme.StarsRows), color);
		}

		private static Image Recolor(Image img, Color color)
		{
			if (img == null || color.IsEmpty)
				return img;
			Image result = Util.ReplaceWhiteColor(img, color.ToArgb() & 0x00FFFFFF);
			img.Dispose();
			return result;
		}

		internal Font GetGroupTextFont()
		{
			return _groupFont ?? (_groupFont = new Font(Font.FontFamily, Const.DefaultGroupTextSize));
		}

		internal Color GetGroupForeColor()
		{
			return ForeColor;
		}

		#endregion

		#region Data and design

		internal object ListSource
		{
			get { return _dataSource == null ? null : ListBindingHelper.GetList(_dataSource, _dataMember); }
		}

		internal PropertyDescriptorCollection ItemProperties
		{
			get { return _dataSource == null ? null : ListBindingHelper.GetListItemProperties(_dataSource, _dataMember, null); }
		}

		internal void InvalidateBoundTiles()
		{
			InvalidateTiles();
		}

		/// <summary>
		/// Returns the group with the given text, adding one when there is none.
		/// </summary>
		internal Group GetGroup(string text)
		{
			foreach (Group g in _groups)
				if (g.Text == text)
					return g;
			Group group = new Group();
			group.Text = text;
			_groups.Add(group);
			return group;
		}

		internal IComponentChangeService GetChangeService()
		{
			return _designer != null ? _designer.ChangeService : null;
		}

		internal IDesignerHost GetDesignerHost()
		{
			return _designer != null ? _designer.DesignerHost : null;
		}

		#endregion

		#region Overrides

		/// <summary>Paints the groups, their tiles and the scroll bar.</summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			PerformLayoutInt();
			long tick = TouchProcessor.GetTimestamp();
			Graphics g = e.Graphics;
			foreach (Group group in _groups)
				if (group.Visible && !group.Empty)
					group.Draw(g, tick);
			if (_sb.Visible)
				_sb.Draw(g);
			base.OnPaint(e);
		}

		/// <summary>Relays out the groups for the new size.</summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			_dirty = true;
			base.OnSizeChanged(e);
		}

		/// <summary>Relays out the groups for the new padding.</summary>
		protected override void OnPaddingChanged(EventArgs e)
		{
			_dirty = true;
			base.OnPaddingChanged(e);
		}

		/// <summary>Drops the tile bitmaps that used the old font.</summary>
		protected override void OnFontChanged(EventArgs e)
		{
			if (_groupFont != null)
			{
				_groupFont.Dispose();
				_groupFont = null;
			}
			SetDirty(true, true);
			base.OnFontChanged(e);
		}

		/// <summary>Mirrors the layout.</summary>
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			SetDirty(true, true);
			base.OnRightToLeftChanged(e);
		}

		/// <summary>Presses the scroll bar or the tile under the mouse.</summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (CanFocus)
				Focus();
			if (_sb.Visible && _sb.ProcessMouseDown(e))
				return;
			Tile tile = GetTileAt(e.Location);
			_pressedTile = tile != null && tile.Enabled ? tile : null;
			if (_pressedTile != null && e.Button == MouseButtons.Left)
				FocusedTile = _pressedTile;
		}

		/// <summary>Clicks (left button) or checks (right button) the tile pressed and released.</summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (_sb.Visible && _sb.ProcessMouseUp(e))
				return;
			Tile tile = _pressedTile;
			_pressedTile = null;
			if (tile == null || tile != GetTileAt(e.Location))
				return;
			if (e.Button == MouseButtons.Left)
				tile.PerformClick();
			else if (e.Button == MouseButtons.Right && _allowChecking)
				tile.Checked = !tile.Checked;
		}

		/// <summary>Tracks the hot tile and the scroll bar parts.</summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			ShowScrollBar(Const.MouseSBVisibleDuration);
			if (_sb.Visible)
				_sb.ProcessMouseMove(e);
			SetHotTile(_sb.Visible && _sb.Bounds.Contains(e.Location) ? null : GetTileAt(e.Location));
		}

		/// <summary>Clears the hot tile.</summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			SetHotTile(null);
		}

		/// <summary>Scrolls by one cell per wheel notch.</summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			int cell = _cellSpacing + (Horizontal ? _cellWidth : _cellHeight);
			Animate(Math.Sign(e.Delta) * cell * Math.Max(1, Math.Abs(e.Delta) / 120), Const.WheelScrollDuration);
		}

		private void SetHotTile(Tile tile)
		{
			if (tile != null && !tile.Enabled)
				tile = null;
			if (_hotTile == tile)
				return;
			if (_hotTile != null)
			{
				_hotTile.Hovering = false;
				_hotTile.Invalidate();
			}
			_hotTile = tile;
			if (tile != null)
			{
				tile.Hovering = true;
				tile.Invalidate();
			}
			InvalidateInt();
		}

		/// <summary>Arrow keys, Home, End, Enter and Space go to the tiles.</summary>
		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Left: case Keys.Right: case Keys.Up: case Keys.Down: case Keys.Home: case Keys.End:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		/// <summary>Moves the focus between tiles, clicks the focused tile with Enter and checks it with Space.</summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			Tile focused = _focusedTile;
			Tile next = null;
			bool rtl = Rtl;
			switch (e.KeyCode)
			{
				case Keys.Left: next = rtl ? GetRightTile(focused) : GetLeftTile(focused); break;
				case Keys.Right: next = rtl ? GetLeftTile(focused) : GetRightTile(focused); break;
				case Keys.Up: next = GetUpTile(focused); break;
				case Keys.Down: next = GetDownTile(focused); break;
				case Keys.Home: next = GetHomeTile(); break;
				case Keys.End: next = GetEndTile(); break;
				case Keys.Enter:
					if (focused != null)
						focused.PerformClick();
					break;
				case Keys.Space:
					if (focused != null && _allowChecking && focused.Enabled)
						focused.Checked = !focused.Checked;
					break;
			}
			if (next != null)
			{
				FocusedTile = next;
				e.Handled = true;
			}
		}

		/// <summary>Passes touch messages to the touch processor first.</summary>
		protected override void WndProc(ref Message m)
		{
			if (_touchProcessor.HandleMessage(ref m))
				return;
			base.WndProc(ref m);
		}

		/// <summary>Creates the accessibility object of the control.</summary>
		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new TileControlAccessibleObject(this);
		}

		#endregion

		#region ITouchDestination

		void ITouchDestination.StartManipulation(TouchManipulation mp)
		{
			_touchStartOffset = _scrollOffset;
		}

		void ITouchDestination.ProcessManipulation(TouchManipulation mp)
		{
			// Panning along the scroll axis moves the content with the finger.
			float d = Horizontal ? mp.Transform.TranslationX : mp.Transform.TranslationY;
			if (Horizontal && Rtl)
				d = -d;
			ScrollOffset = _touchStartOffset + (int)d;
		}

		#endregion
	}

	/// <summary>
	/// An image strip of rows and columns shared by all tiles; an element shows one cell of it.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class CommonImage
	{
		private Image _image;
		private int _rows = 1, _columns = 1;

		/// <summary>Gets or sets the whole image strip.</summary>
		[DefaultValue(null)]
		public Image Image { get { return _image; } set { _image = value; } }

		/// <summary>Gets or sets the number of rows in the strip.</summary>
		[DefaultValue(1)]
		public int Rows { get { return _rows; } set { Util.ConstraintGE("Rows", value, 1); _rows = value; } }

		/// <summary>Gets or sets the number of columns in the strip.</summary>
		[DefaultValue(1)]
		public int Columns { get { return _columns; } set { Util.ConstraintGE("Columns", value, 1); _columns = value; } }

		/// <summary>Returns a copy of one cell of the strip, or null when there is no image or the cell is outside it.</summary>
		public Image GetImage(int row, int column)
		{
			if (row < 0 || column < 0)
				return null;
			return Util.ExtractImage(_image, column, _columns, row, _rows);
		}
	}
}
