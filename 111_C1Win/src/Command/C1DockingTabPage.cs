/*
 * Implements one page of a docking tab control: a container that fills its parent, keeps the
 * rectangles its tab and optional caption bar are drawn in, and turns mouse and keyboard input
 * into page selection, dragging and clicks on the caption's close, pin and list buttons. Property
 * setters and layout events run InternalLayout, which measures the caption font and rebuilds the
 * caption, text and button rectangles. DisplayRectangle, OnPaint and the mouse handlers then read
 * those rectangles. Most actions go through Owner, the C1DockingTab found through the page
 * collection or the parent. Focus and form activation changes mark the caption for repainting,
 * because its drawn state depends on whether the page contains focus.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Reflection;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using C1.Win.Command.Localization;
using C1.Win.Command.Docking;
using C1.Win.Command.Docking.Style;
using C1.Win.Command.Docking.Drawing;

namespace C1.Win.Command
{
	/// <summary>
	/// Represents the individual page within the tab control, new version
	/// </summary>
	[System.ComponentModel.DesignerCategory("Form")]
	[Serializable()]
	[System.ComponentModel.ToolboxItem(false)]
	[System.ComponentModel.Designer("C1.Win.Design.C1ParentControlDesigner")]	
	public class C1DockingTabPage : Control, IDockingTabPage
	{
		#region Fields
		private const int _maxImage = 16;

		/// <summary>
		/// Set by the collection that holds the page. When it is set, Owner resolves through it
		/// before looking at Parent, and ParentDrag reads and writes the drag flag of that
		/// collection's owner.
		/// </summary>
		[NonSerialized]
		private C1DockingTabPages _collection;
		/// <summary>
		/// Index into the owner's ImageList; -1 means none. An explicit Image takes precedence and
		/// resets this to -1 when it is assigned.
		/// </summary>
		private int _imageIndex = -1;
		private Image _image = null;
		/// <summary>
		/// Height of the caption band as computed by InternalLayout, including its top margin. It
		/// stays 0 whenever the caption is hidden or the tab is floating, and DisplayRectangle and
		/// OnPaint treat 0 as "no caption".
		/// </summary>
		private int _captionHeight = 0;
		/// <summary>
		/// Tab header bounds in the owner's coordinates. They are written from outside through
		/// TabRect, SetWidth, SetHeight and SetLocation, and used to invalidate the header on focus
		/// changes.
		/// </summary>
		private Rectangle _tabRect = Rectangle.Empty;
		private Rectangle _imgRect = Rectangle.Empty;
		private Rectangle _txtRect = Rectangle.Empty;
		/// <summary>
		/// Used only while the page has no owner; once an owner exists, CaptionVisible reports
		/// Owner.ShowCaption instead.
		/// </summary>
		private bool _captionVisible;
		/// <summary>
		/// Close box on the tab header (set by the owner) and close box on the caption bar
		/// (computed by InternalLayout). Both are kept in separate coordinate spaces.
		/// </summary>
		private Rectangle _closeRectTab = Rectangle.Empty;
		private Rectangle _closeRectCaption = Rectangle.Empty;
		private Rectangle _listRect = Rectangle.Empty;
		private Rectangle _pinRect = Rectangle.Empty;

		private Rectangle _captionRect = Rectangle.Empty;
		private Rectangle _captionTextRect = Rectangle.Empty;
		private Rectangle _captionTrailRect = Rectangle.Empty;

		private string _caption = String.Empty;
		private string _toolTipText = String.Empty;
		/// <summary>
		/// Hide suppresses the pin rectangle, Off also suppresses the list button, and On makes the
		/// pin draw in its pinned state.
		/// </summary>
		private PinEnum _pinButton = PinEnum.Hide;
		private bool _pinOver = false;
		private bool _pinPressed = false;
		private bool _closeButtonCaption = false;
		private bool _listButton = false;
		private bool _closeOver = false;
		private bool _listOver = false;
		private bool _closePressed = false;
		private bool _listPressed = false;
		/// <summary>
		/// Set at the start of Dispose so that InternalLayout, if it runs during teardown, stops
		/// creating Graphics from this page's own handle.
		/// </summary>
		private bool _disposing = false;
		private bool _tabVisible = true;
		private bool _missIt = false;
		/// <summary>
		/// Tab row number, starting at 1, assigned by the tab strip layout.
		/// </summary>
		private int _row = 1;

		/// <summary>
		/// True from mouse down until mouse up. If the page gains focus in between, OnGotFocus
		/// replays the button-click handling so a press that moved focus is not lost.
		/// </summary>
		private bool _mouseDownUnhandled = false;
		/// <summary>
		/// Hover state of the tab-header close box, exposed through IsHotClose.
		/// </summary>
		private bool _closeTabOver = false;
		/// <summary>
		/// Point where a caption drag may start. Point.Empty means no drag is pending, and mouse
		/// movement beyond 5 pixels from this point starts the drag.
		/// </summary>
		private Point _start = Point.Empty;

		/// <summary>
		/// Form whose Activated and Deactivate events are currently subscribed; it is swapped in
		/// OnVisibleChanged and unsubscribed in Dispose.
		/// </summary>
		private Form _form = null;

		/// <summary>
		/// Explicit colors; Color.Empty means "inherit". The getters fall back to BackColor or
		/// ForeColor, and the ShouldSerialize methods test for Empty.
		/// </summary>
		private Color _backColor = Color.Empty;
		private Color _tabBackColor = Color.Empty;
		private Color _tabBackColorSelected = Color.Empty;
		private Color _tabForeColor = Color.Empty;
		private Color _tabForeColorSelected = Color.Empty;

		// input from DockingManager
		private bool? _canDrag;		
		#endregion

		#region Constructor
		/// <summary>
		/// Creates instance of the <see cref="C1DockingTabPage"/>.
		/// </summary>		
        public C1DockingTabPage()
		{
			// Selectable lets the page take focus for keyboard tab switching, and ContainerControl
			// lets it manage focus among the controls it hosts.
			SetStyle (ControlStyles.Selectable, true);
            SetStyle(ControlStyles.ContainerControl, true);
			// The base Dock is set directly, because the public Dock property is hidden and
			// ignores assignments.
			base.Dock = DockStyle.Fill;
		}
		#endregion

		#region Events
		/// <summary>
		/// Occurs when the page header is clicked.
		/// </summary>
		[C1Description("C1DockingTabPage.TabClick", "Occurs when the page header is clicked.")]
		public event System.EventHandler TabClick;
		/// <summary>
		/// Occurs when the caption text changes.
		/// </summary>
		[C1Description("C1DockingTabPage.CaptionTextChanged", "Occurs when the caption text changes."), C1Category("Property Changed")]
		public event EventHandler CaptionTextChanged
		{
			// Handlers are stored in a private delegate field and raised by OnCaptionTextChanged;
			// the other two property-change events follow the same pattern.
			add { _captionTextChangedEvent += value; }
			remove { _captionTextChangedEvent -= value; }
		}
		private EventHandler _captionTextChangedEvent = null;
		/// <summary>
		/// Occurs when the tooltip text changes.
		/// </summary>
		[C1Description("C1DockingTabPage.ToolTipTextChanged", "Occurs when the tooltip text changes."), C1Category("Property Changed")]
		public event EventHandler ToolTipTextChanged
		{
			add { _toolTipTextChangedEvent += value; }
			remove { _toolTipTextChangedEvent -= value; }
		}
		private EventHandler _toolTipTextChangedEvent = null;
		/// <summary>
		/// Occurs when the visibility of the tab changes.
		/// </summary>
		[C1Description("C1DockingTabPage.TabVisibleChanged", "Occurs when the visibility of the tab changes."), C1Category("Property Changed")]
		public event EventHandler TabVisibleChanged
		{
			add { _tabVisibleChangedEvent += value; }
			remove { _tabVisibleChangedEvent -= value; }
		}
		private EventHandler _tabVisibleChangedEvent = null;
		
		#endregion

		#region Public
		#region Properties

		#region Overrides

		#region ScaleControlOverride
		protected override void ScaleControl(System.Drawing.SizeF factor, System.Windows.Forms.BoundsSpecified specified)
		{
			// Bounds and location should not be changed in TabPage here.
		}
		#endregion

		#region Closing
		/// <summary>
		/// Event fired when the page is about to be closed by the user.
		/// Allows to cancel closing the page.
		/// </summary>
		[C1Description("C1DockingTabPage.Closing", "Event fired when the page is about to be closed by the user. Allows to cancel closing the page.")]
		public event CancelEventHandler Closing;
		#endregion

		#region Closed
		/// <summary>
		/// Event fired after the page has been closed.
		/// </summary>
		[C1Description("C1DockingTabPage.Closed", "Event fired after the page has been closed.")]
		public event EventHandler Closed;
		#endregion

		#region ImageIndex
		/// <summary>
		/// Gets or sets the index of the tab image in the tab control's ImageList.
		/// </summary>
		[C1Description("C1DockingTabPage.ImageIndex", "Gets or sets the index of the tab image in the tab control's ImageList."), C1Category("Appearance"), EditorBrowsable(EditorBrowsableState.Always), DefaultValue(-1), RefreshProperties(RefreshProperties.All)]
		public int ImageIndex
		{
			get
			{
				return _imageIndex;
			}
			set
			{
				// Equal values are ignored, so the owner is refreshed only when the index really
				// changes.
				if (value != _imageIndex)
				{
					_imageIndex = value;
					UpdateParent();
				}
			}
		}
		#endregion

		#region Image
		/// <summary>
		/// Gets or sets the tab image.
		/// </summary>
		[C1Description("C1DockingTabPage.Image", "Gets or sets the tab image."), C1Category("Appearance")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public Image Image
		{
			get
			{
				// Precedence is explicit Image, then the owner's ImageList entry at ImageIndex if
				// the index is in range, else null. For example, with ImageIndex 3 and an
				// ImageList of 2 images, the getter returns null.
				if (_image != null)
					return _image;
				if (_collection != null && _collection.Owner.ImageList != null && _imageIndex >= 0 && _imageIndex < _collection.Owner.ImageList.Images.Count)
					return _collection.Owner.ImageList.Images[_imageIndex];
				return null;
			}
			set
			{
				if (_image != value)
				{
					_image = value;
					// A non-null image clears the index, so the two sources never compete.
					// Assigning null keeps the current index.
					if (_image != null)
						_imageIndex = -1;
					UpdateParent();
				}
			}
		}
		/// <summary>
		/// Determines whether or not to serialize the <see cref="Image" />
		/// property.
		/// </summary>
		protected bool ShouldSerializeImage()
		{
			return (_image != null);
		}
		/// <summary>
		/// Resets the <see cref="Image" /> property to its default value.
		/// </summary>
		protected void ResetImage()
		{
			Image = null;
		}
		#endregion

		#region Text
		/// <summary>
		/// Gets or sets the text shown on the tab.
		/// </summary>
		[C1Description("C1DockingTabPage.Text", "Gets or sets the text shown on the tab."), C1Category("Appearance"), Browsable(true), Localizable(true), EditorBrowsable(EditorBrowsableState.Always)]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;

				// The caption repaints at once only when it is on screen; UpdateParent then lets
				// the owner re-measure the tab header for the new text.
				if (Visible && CaptionVisible)
					Invalidate(CaptionTextRect);

				UpdateParent();
			}
		}
		#endregion

		#region CaptionText
		/// <summary>
		/// Gets or sets the text in the caption area of the page.
		/// If not specified, defaults to the value of the Text property.
		/// </summary>
		[C1Description("C1DockingTabPage.CaptionText", "Gets or sets the text in the caption area of the page. " +
	"If not specified, defaults to the value of the Text property."), C1Category("Appearance"), EditorBrowsable(EditorBrowsableState.Always), Browsable(true), Localizable(true)]
		public string CaptionText
		{
			get
			{
				// An empty stored caption means "follow Text".
				if (_caption == string.Empty)
					return Text;
				return _caption;
			}
			set
			{
				if (_caption != value)
				{
					// A null value is stored as empty, which falls back to Text.
					_caption = value == null ? String.Empty : value;

					// A caption equal to the current Text is stored as empty, so it keeps
					// following Text. For example, with Text "Files", setting CaptionText to
					// "Files" stores "", and a later Text of "Docs" shows "Docs" in the caption.
					if (_caption == this.Text)
						_caption = string.Empty;

					Invalidate(_captionRect);
					OnCaptionTextChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Determines whether or not to serialize the <see cref="CaptionText" />
		/// property.
		/// </summary>
		protected bool ShouldSerializeCaptionText()
		{
			return (_caption != string.Empty);
		}

		/// <summary>
		/// Resets the <see cref="CaptionText" /> property to its default value.
		/// </summary>
		protected void ResetCaptionText()
		{
			// Unlike the setter, this always repaints and raises CaptionTextChanged, even if the
			// caption was already empty.
			_caption = string.Empty;
			Invalidate(_captionRect);
			OnCaptionTextChanged(EventArgs.Empty);
		}
		#endregion

		#region Dock
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DefaultValue(DockStyle.Fill)]
		public new DockStyle Dock
		{
			get
			{
				// Always Fill; the setter silently discards any value, so designer or code
				// assignments have no effect.
				return DockStyle.Fill;
			}
			set
			{
				// This member is not supported in this context and is hidden from the Properties window.
				// The TabPage dock style is always DockStyle.Fill.
			}
		}
		#endregion

		#region ToolTipText
		/// <summary>
		/// Gets or sets the ToolTip text for the tab.
		/// </summary>
		[C1Description("C1DockingTabPage.ToolTipText", "Gets or sets the ToolTip text for the tab."), C1Category("Appearance"), Browsable(true), Localizable(true), EditorBrowsable(EditorBrowsableState.Always), DefaultValue("")]
		public string ToolTipText
		{
			get
			{
				return _toolTipText;
			}
			set
			{
				if (_toolTipText != value)
				{
					// Null is normalized to empty before ToolTipTextChanged is raised.
					_toolTipText = (value == null) ? String.Empty : value;
					OnToolTipTextChanged(EventArgs.Empty);
				}
			}
		}
		#endregion

		#region IsSelected
		/// <summary>
		/// Gets a value indicating whether the <see cref="C1DockingTabPage"/> is currently selected.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsSelected
		{
			get
			{
				// Inside a docking tab the page is selected when it is that control's SelectedTab.
				// Inside a slide-out panel it must also be the panel's page while the panel is
				// both logically and actually visible.
				if (Parent is C1DockingTab)
					return ((C1DockingTab)Parent).SelectedTab == this;

				// TabSlide hosts a page that slides out from an auto-hidden tab.
				if (Parent is TabSlide)
					return ((TabSlide)Parent).IsVisible && Parent.Visible && ((TabSlide)Parent).GetPage() == this;

				return false;
			}
		}
		#endregion

		#region TabVisible
		/// <summary>
		/// Gets or sets the value indicating whether the tab is visible.
		/// </summary>
		[C1Description("C1DockingTabPage.TabVisible", "Gets or sets the value indicating whether the tab is visible."), C1Category("Behavior"), DefaultValue(true)]
		public bool TabVisible
		{
			get
			{
				return _tabVisible;
			}
			set
			{
				if (_tabVisible == value)
					return;

				// When a slid-out page's tab is hidden, the slide panel is closed before the flag
				// changes, so the panel is not left showing a page without a tab.
				if (!value && Parent is TabSlide)
				{
					// hide the tab slide if it would become inactive
					(Parent as TabSlide).SlideClose(true);
				}

				_tabVisible = value;
				OnTabVisibleChanged(EventArgs.Empty);

				if (Parent is C1DockingTab)
				{
					C1DockingTab c1DockingTab = Parent as C1DockingTab;
					if (c1DockingTab != null)
					{						
						
						// After the visibility change the owner recomputes its first visible tab.
						// If no tab is visible the whole tab control is hidden and no refresh is
						// done.
						c1DockingTab.ResetFirstVisible();

						if (!c1DockingTab.HasVisibleTabs)
						{							
							c1DockingTab.Visible = false;
							return;
						}
						if (!c1DockingTab.CurrentVisible)
						{							
							// make current tab visible
							c1DockingTab.Visible = true;
						}

						// The first argument depends on whether the owner is auto-hiding.
						c1DockingTab.Refresh(!c1DockingTab.AutoHiding, false);	
					}
				}		
			}
		}
		#endregion
		
		#region CloseTabBehavior
		/// <summary>
		/// Defines behavior on C1DockingTabPage's CloseBox click.
		/// </summary>
		[C1Description("C1DockingTabPage.CloseTabBehavior", "Defines behavior on C1DockingTabPage's CloseBox click."), C1Category("Behavior"), DefaultValue(CloseTabBehavior.Close)]
		public CloseTabBehavior CloseTabBehavior
		{
			// Close removes the page through its owner when the close box is clicked; any other
			// value only sets TabVisible to false.
			get;
			set;
		}
		#endregion

		#region TabBounds
		/// <summary>
		/// Gets the bounding rectangle for the current tab in relation to the tab control.
		/// </summary>
		[Browsable(false)]
		public Rectangle TabBounds
		{
			get
			{
				return _tabRect;
			}
		}
		#endregion

		#region BackColor
		[EditorBrowsable(EditorBrowsableState.Always)]
		[RefreshProperties(RefreshProperties.All)]
		public new Color BackColor
		{
			get
			{
				// Fallback chain: this page's own color, then the owner's BackColor, then
				// SystemColors.Control. TabBackColor and TabBackColorSelected fall back to this
				// result.
				if (_backColor != Color.Empty)
					return _backColor;
				if (Owner != null)
					return Owner.BackColor;
				return SystemColors.Control;
			}
			set
			{
				// Both the base control and the field are written, so painting by the base class
				// matches the value the getter reports.
				base.BackColor = value;
				_backColor = value;
			}
		}

		/// <summary>
		/// Resets the <see cref="BackColor" /> property to its default value.
		/// </summary>
		public new void ResetBackColor()
		{
			// Clearing the field restores inheritance from the owner.
			_backColor = Color.Empty;
			base.ResetBackColor();
		}

		/// <summary>
		/// Determines whether or not to serialize the <see cref="BackColor" />
		/// property.
		/// </summary>
		protected new bool ShouldSerializeBackColor()
		{
			return (_backColor != Color.Empty);
		}
		#endregion

		#region TabBackColor
		/// <summary>
		/// Gets or sets the background color for the tab.
		/// </summary>
		[C1Description("C1DockingTabPage.TabBackColor", "Gets or sets the background color for the tab.")]
		[C1Category("Appearance")]
		public Color TabBackColor
		{
			get
			{
				// Empty means the tab uses the page's effective BackColor.
				if (_tabBackColor != Color.Empty)
					return _tabBackColor;
				return BackColor;
			}
			set
			{
				_tabBackColor = value;
				// OnBackColorChanged is raised so the parent rebuilds its style descriptor, which
				// redraws the tab with the new color.
				OnBackColorChanged(EventArgs.Empty);
			}
		}
		/// <summary>
		/// Resets the <see cref="TabBackColor" /> property to its default value.
		/// </summary>
		public void ResetTabBackColor()
		{
			_tabBackColor = Color.Empty;
			OnBackColorChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Determines whether or not to serialize the <see cref="TabBackColor" />
		/// property.
		/// </summary>
		protected internal bool ShouldSerializeTabBackColor()
		{
			return (_tabBackColor != Color.Empty);
		}
		#endregion

		#region TabBackColorSelected
		/// <summary>
		/// Gets or sets the background color for the selected tab.
		/// </summary>
		[C1Description("C1DockingTabPage.TabBackColorSelected", "Gets or sets the background color for the selected tab.")]
		[C1Category("Appearance")]
		public Color TabBackColorSelected
		{
			get
			{
				if (_tabBackColorSelected != Color.Empty)
					return _tabBackColorSelected;
				return BackColor;
			}
			set
			{
				_tabBackColorSelected = value;
				OnBackColorChanged(EventArgs.Empty);
			}
		}
		/// <summary>
		/// Resets the <see cref="TabBackColorSelected" /> property to its default value.
		/// </summary>
		public void ResetTabBackColorSelected()
		{
			_tabBackColorSelected = Color.Empty;
			OnBackColorChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Determines whether or not to serialize the <see cref="TabBackColorSelected" />
		/// property.
		/// </summary>
		protected internal bool ShouldSerializeTabBackColorSelected()
		{
			return (_tabBackColorSelected != Color.Empty);
		}
		#endregion

		#region TabForeColor
		/// <summary>
		/// Gets or sets the text color for the nonselected tab.
		/// </summary>
		[C1Description("C1DockingTabPage.TabForeColor", "Gets or sets the text color for the nonselected tab.")]
		[C1Category("Appearance")]
		public Color TabForeColor
		{
			get
			{
				// Tab text colors fall back to the page ForeColor when unset.
				if (_tabForeColor != Color.Empty)
					return _tabForeColor;
				return ForeColor;
			}
			set
			{
				_tabForeColor = value;
				OnForeColorChanged(EventArgs.Empty);
				// Unlike the background colors, the fore colors also force an owner refresh.
				UpdateParent();
			}
		}
		/// <summary>
		/// Resets the <see cref="TabForeColor" /> property to its default value.
		/// </summary>
		public void ResetTabForeColor()
		{
			_tabForeColor = Color.Empty;
			OnForeColorChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Determines whether or not to serialize the <see cref="TabForeColor" />
		/// property.
		/// </summary>
		protected internal bool ShouldSerializeTabForeColor()
		{
			return (_tabForeColor != Color.Empty);
		}
		#endregion

        #region CaptionVisible

        /// <summary>
        /// Gets or sets whether selected C1DockingTabPage should display the caption. The default is false.
        /// </summary>
        /// <remarks>
		/// If set to true, caption is shown for ALL C1DockingTabPages of the
		/// <see cref="C1DockingTabPages"/> with <see cref="C1DockingTabPage.CaptionVisible"/> set to true.
        /// <para>The caption height and close/pin/list buttons positions are calculated using current caption font.</para>
        /// <para>The default text for caption is equal to the text of the tab.</para>
		/// <para>You may specify the custom caption text in the <see cref="CaptionText" /> property.</para>
		/// </remarks>
		[DefaultValue(false)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool CaptionVisible
		{
			get
			{
				// With an owner, the owner's ShowCaption decides for every page it holds, and the
				// stored field is only reported while the page is unowned.
				if (Owner != null )
					return Owner.ShowCaption;
				return _captionVisible;
			}
			set
			{
				_captionVisible = value;

                // Relayout is skipped while the owner is initializing, to avoid measuring before
                // the owner's settings are complete; design mode always relays out.
                if (DesignMode || (Owner != null && !Owner.Initializing))
				{
					UpdateDisplayRectangle();
					InternalLayout();
					PerformLayout();
					Invalidate();
				}
			}
		}
        #endregion

        #region TabForeColorSelected
        /// <summary>
        /// Gets or sets the text color for the selected tab.
        /// </summary>
        [C1Description("C1DockingTabPage.TabForeColorSelected", "Gets or sets the text color for the selected tab.")]
		[C1Category("Appearance")]
		public Color TabForeColorSelected
		{
			get
			{
				if (_tabForeColorSelected != Color.Empty)
					return _tabForeColorSelected;
				return ForeColor;
			}
			set
			{
				_tabForeColorSelected = value;
				OnForeColorChanged(EventArgs.Empty);
				UpdateParent();
			}
		}
		/// <summary>
		/// Resets the <see cref="TabForeColorSelected" /> property to its default value.
		/// </summary>
		public void ResetTabForeColorSelected()
		{
			_tabForeColorSelected = Color.Empty;
			OnForeColorChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Determines whether or not to serialize the <see cref="TabForeColorSelected" />
		/// property.
		/// </summary>
		protected internal bool ShouldSerializeTabForeColorSelected()
		{
			return (_tabForeColorSelected != Color.Empty);
		}
		#endregion

		#region IsHot
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsHot
		{
			get
			{
				// Hot and pressed states are kept by the owner, which tracks the mouse over the
				// tab strip; a page without owner is never hot or pressed.
				return Owner != null && Owner.IsHotPage(this);
			}
		}
		#endregion

		#region IsPressed
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsPressed
		{
			get
			{
				return Owner != null && Owner.IsPressedPage(this);
			}
		}
		#endregion
		#endregion
		#endregion

		#region Methods
		/// <summary>
		/// Detach the C1DockingTabPage to the floating tab control which is not contained in this C1DockingManager
		/// at the current position.
		/// </summary>
		public void Float()
		{
			// Only pages hosted directly in a C1DockingTab can float; for any other parent the
			// call does nothing.
			if (this.Parent is C1DockingTab)
			{
				C1DockingTab dockingTab = (C1DockingTab)this.Parent;
				dockingTab.Float(this);
			}
		}
		/// <summary>
		/// Detach the C1DockingTabPage to the floating tab control which is not contained in this C1DockingManager
		/// and set its position to position.
		/// </summary>
		/// <param name="position">Position where to position the floating tab control.</param>
		public void Float(Point position)
		{
			if (this.Parent is C1DockingTab)
			{
				C1DockingTab dockingTab = (C1DockingTab)this.Parent;
				dockingTab.Float(this, position);
			}
		}
		/// <summary>
		/// Detach the C1DockingTabPage to the floating tab control which is not contained in this C1DockingManager
		/// and set its position to (x, y).
		/// </summary>
		/// <param name="x">X coordinate of the floating tab control.</param>
		/// <param name="y">Y coordinate of the floating tab control.</param>
		public void Float(int x, int y)
		{
			// Delegates to the Point overload.
			Float(new Point(x, y));
		}
		/// <summary>
		/// Docks the C1DockingTabPage to the targetPage.
		/// The targetPage should be C1DockingTabPage which is already docked in the C1DockingTab.
		/// </summary>
		/// <param name="targetPage">The C1DockingTabPage (in the C1DockingTab) where to dock.</param>
		public void DockTo(C1DockingTabPage targetPage)
		{
			// Both pages must currently sit in C1DockingTab controls; otherwise nothing happens.
			if (targetPage != null && targetPage.Parent is C1DockingTab && this.Parent is C1DockingTab)
			{
				C1DockingTab dockTab = (C1DockingTab)targetPage.Parent;
				C1DockingTab oldParent = (C1DockingTab)this.Parent;
				int index = dockTab.TabPages.IndexOf(targetPage);
				// The page goes right after the target. For a target at index 2 of 5 it is
				// inserted at 3; a target at the last index uses Add instead of Insert.
				if (index == dockTab.TabCount - 1)
					dockTab.TabPages.Add(this);
				else
					dockTab.TabPages.Insert(index + 1, this);
				// A source tab control left with no pages inside a DockingTabDragger is closed, so
				// an empty floating window does not remain.
				if (oldParent.TabCount == 0 && oldParent.Parent is DockingTabDragger)
					((DockingTabDragger)oldParent.Parent).Close();
			}
		}
		/// <summary>
		/// Docks the C1DockingTabPage to the targetDockingTab.
		/// </summary>
		/// <param name="targetDockingTab">The C1DockingTab where to dock.</param>
		public void DockTo(C1DockingTab targetDockingTab)
		{
			if (targetDockingTab != null && this.Parent is C1DockingTab)
			{
				C1DockingTab oldParent = (C1DockingTab)this.Parent;
				// The page always becomes the first tab of the target control.
				targetDockingTab.TabPages.Insert(0, this);
				if (oldParent.TabCount == 0 && oldParent.Parent is DockingTabDragger)
					((DockingTabDragger)oldParent.Parent).Close();
			}
		}
		#endregion
		#endregion

		#region Internal
		#region Properties

		#region IsDefaultForeColor
		internal bool IsDefaultForeColor
		{
			get
			{
				// True only when Utils.ShouldSerializeForeColor reports no fore color to serialize
				// for either the page or its owner.
				return Utils.ShouldSerializeForeColor(this) == false && Utils.ShouldSerializeForeColor(Owner) == false;
			}
		}
		#endregion

		#region IsDefaultTabForeColor
		internal bool IsDefaultTabForeColor
		{
			get
			{
				return ShouldSerializeTabForeColor() == false && IsDefaultForeColor;
			}
		}
		#endregion

		#region IsDefaultTabForeColorSelected
		internal bool IsDefaultTabForeColorSelected
		{
			get
			{
				if (ShouldSerializeTabForeColorSelected())
					return false;
				// An explicitly inherited selected color still counts as non-default if the
				// effective value differs from ForeColor.
				if (TabForeColorSelected.Equals(ForeColor) == false)
					return false;
				return IsDefaultForeColor;
			}
		}
		#endregion

		#region TabRect
		/// <summary>
		/// Written by the owner's tab layout; the image and text rectangles below follow the same
		/// pattern.
		/// </summary>
		internal Rectangle TabRect
		{
			get
			{
				return _tabRect;
			}
			set
			{
				_tabRect = value;
			}
		}
		#endregion

		#region ImgRect
		internal Rectangle ImgRect
		{
			get
			{
				return _imgRect;
			}
			set
			{
				_imgRect = value;
			}
		}
		#endregion

		#region TxtRect
		internal Rectangle TxtRect
		{
			get
			{
				return _txtRect;
			}
			set
			{
				_txtRect = value;
			}
		}
		#endregion

		#region CaptionTrailRect
		internal Rectangle CaptionTrailRect
		{
			get
			{
				return _captionTrailRect;
			}
		}
		#endregion

		#region HasCloseBox
		internal bool HasCloseBox
		{
			get
			{
				// A tab close box needs an owner that is not floating and allows closing. It
				// appears either on every page, or only on the selected page when CloseBox is
				// ActivePage.
				return
						Owner != null &&
						!Owner.Floating &&
						Owner.CanCloseTabs &&
						(
							(
							Owner.CloseBox == CloseBoxPositionEnum.AllPages) ||
							(
							Owner.CloseBox == CloseBoxPositionEnum.ActivePage &&
							IsSelected)
					   );
			}
		}
		#endregion

		#region HasCloseBoxCaption
		internal bool HasCloseBoxCaption
		{
			get
			{
				// A caption close box additionally needs a laid-out close rectangle. A locked
				// owner shows it only when CloseBox is Default.
				return
					Owner != null &&
					Owner.CanCloseTabs &&
					(
						!Owner.Locked ||
						(
						Owner.CloseBox == CloseBoxPositionEnum.Default)
					)
					&&
					!CloseRectCaption.IsEmpty;
			}
		}
		#endregion

		#region CaptionRect
		internal Rectangle CaptionRect
		{
			get
			{
				return _captionRect;
			}
		}
		#endregion

		#region CaptionTextRect
		internal Rectangle CaptionTextRect
		{
			get
			{
				return _captionTextRect;
			}
		}
		#endregion

		#region PinRect
		internal Rectangle PinRect
		{
			get
			{
				return _pinRect;
			}
		}
		#endregion

		#region CloseRectCaption
		internal Rectangle CloseRectCaption
		{
			get
			{
				return _closeRectCaption;
			}
		}
		#endregion

		#region CloseRectTab
		internal Rectangle CloseRectTab
		{
			get
			{
				return _closeRectTab;
			}
			set
			{
				_closeRectTab = value;
			}
		}
		#endregion

		#region ListRect
		internal Rectangle ListRect
		{
			get
			{
				return _listRect;
			}
		}
		#endregion

		#region Collections
		/// <summary>
		/// Assigned by C1DockingTabPages when the page is added or removed.
		/// </summary>
		internal C1DockingTabPages Collection
		{
			get
			{
				return _collection;
			}
			set
			{
				_collection = value;
			}
		}
		#endregion

		#region Row
		internal int Row
		{
			get
			{
				return _row;
			}
			set
			{
				_row = value;
			}
		}
		#endregion

		#region CloseButton
		internal bool CloseButton
		{
			get
			{
				return _closeButtonCaption;
			}
			set
			{
				// Each caption-button flag change recomputes the button rectangles and repaints,
				// because adding a button narrows the caption text area.
				_closeButtonCaption = value;
				InternalLayout();
				PerformLayout();
				Invalidate();
			}
		}
		#endregion

		#region ListButton
		internal bool ListButton
		{
			get
			{
				return _listButton;
			}
			set
			{
				_listButton = value;
				InternalLayout();
				PerformLayout();
				Invalidate();
			}
		}
		#endregion

		#region PinButton
		internal PinEnum PinButton
		{
			get
			{
				return _pinButton;
			}
			set
			{
				_pinButton = value;
				InternalLayout();
				PerformLayout();
				Invalidate();
			}
		}
		#endregion

		#region ParentDrag
		/// <summary>
		/// Dragging is a flag on the owner, so all pages of one tab control share it. Without a
		/// collection it reads false and writes are ignored.
		/// </summary>
		internal bool ParentDrag
		{
			get
			{
				if (_collection == null)
					return false;
				return _collection.Owner.DragAll;
			}
			set
			{
				if (_collection != null)
					_collection.Owner.DragAll = value;
			}
		}
		#endregion
		#endregion

		#region Methods
		/// <summary>
		/// The docking manager's answer is cached until the next mouse down clears it, so it is
		/// queried at most once per press.
		/// </summary>
		internal bool GetCanDrag()
		{
			if (!_canDrag.HasValue)
			{
				_canDrag = DockingManagers.For(this).CanDrag(Owner, this);
			}

			return _canDrag.Value;
		}
		#endregion

		#region Properties

		#region Owner
		internal C1DockingTab Owner
		{
			get
			{
				// The collection's owner wins over Parent, so a page placed in a TabSlide still
				// resolves to its C1DockingTab.
				if (_collection != null)
					return _collection.Owner;
				if (Parent is C1DockingTab)
					return (C1DockingTab)Parent;
				return null;
			}
		}
		#endregion

		#region Renderer

		#region C1XPTabPageRenderer

		#region Renderer
		internal IDockingTabPageRenderer Renderer
		{
			get
			{
				// This needs an owner; without one the access throws, which OnPaintBackground
				// catches.
				return Owner.Renderer.PageRenderer;
			}
		}
		#endregion
		#endregion
		#endregion

		#region Width
		/// <summary>
		/// Exposes the computed caption band height, including its top margin.
		/// </summary>
		internal int CaptionHeight
		{
			get
			{
				return _captionHeight;
			}
		}
		#endregion

		#region MissIt
		internal bool MissIt
		{
			get
			{
				return _missIt;
			}
			set
			{
				_missIt = value;
			}
		}
		#endregion

		#region RestoredXML
		internal bool RestoredXML { get; set; }
		#endregion	
		#endregion
		#endregion

		#region Private

		#region Methods

		#region Overrides

		#region Dispose
		/// <summary>
		/// Releases the unmanaged resources used by the Control and its child controls and optionally releases the managed resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The flag is set before anything else so layout triggered during teardown does
				// not use this handle. The page is then deactivated, unsubscribed from its form
				// and taken out of its collection.
				_disposing = true;
				RemoveFromActive();
				UnsubscribeForm(_form);
				if (_collection != null)
				{
					// The Contains check prevents removing a page that the collection has already
					// dropped.
					if (_collection.Contains(this))
						_collection.Remove(this);
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region CreateControlsInstance
		protected override Control.ControlCollection CreateControlsInstance()
		{
			// A custom collection so that nested pages are rejected when controls are added.
			return new C1DockingTabPageControlCollection(this);
		}
		#endregion

		#region OnParentChanged
		protected override void OnParentChanged(EventArgs e)
		{
			if (Parent != null)
			{
				// A page may live only in a docking tab or a slide panel; any other parent throws
				// before base handling runs.
				if (!(Parent is C1DockingTab) && !(Parent is TabSlide))
					throw new ArgumentException(Strings.TabPageNotOnDockingTab);

				// The wait cursor is copied from the new parent so the page matches its container.
				UseWaitCursor = Parent.UseWaitCursor;

				InternalLayout();
				Invalidate();
			}

			base.OnParentChanged(e);
		}
		#endregion

		#region OnEnabledChanged
		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged (e);
			UpdateParent();
		}
		#endregion

		#region OnFontChanged
		protected override void OnFontChanged(EventArgs e)
		{
			// While the owner is reparenting pages into a slide panel, or when there is no owner,
			// font changes are not processed at all, including base handling.
			if (Owner != null && !Owner.SlideParenting)
			{
				Invalidate();
				base.OnFontChanged(e);
				PerformLayout();
			}
		}
		#endregion

		#region DisplayRectangle
		public override Rectangle DisplayRectangle
		{
			get
			{
				Rectangle displayRect = base.DisplayRectangle;

				// Client area minus the caption band and its bottom margin, then minus Padding.
				// For example, a caption height of 21 with bottom margin 2 moves Y down by 23 and
				// shrinks Height by 23.
				if (CaptionVisible && _captionHeight > 0)
				{
					Padding captionMargin = GetCaptionMargin();
					displayRect.Height -= _captionHeight + captionMargin.Bottom;
					displayRect.Y += _captionHeight + captionMargin.Bottom;
				}

				// Only positive padding sides are applied, each on its own edge.
				if (Padding.Left > 0)
				{
					displayRect.X += Padding.Left;
					displayRect.Width -= Padding.Left;
				}
				if (Padding.Top > 0)
				{
					displayRect.Y += Padding.Top;
					displayRect.Height -= Padding.Top;
				}
				if (Padding.Bottom > 0)
				{
					displayRect.Height -= Padding.Bottom;
				}
				if (Padding.Right > 0)
				{
					displayRect.Width -= Padding.Right;
				}

				return displayRect;
			}
		}
		#endregion
		#endregion		

		#region Events

		#region OnHandleCreated
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated (e);
			// Layout waits for a handle, because InternalLayout measures with this control's
			// Graphics only once one exists.
			InternalLayout();
		}
		#endregion

		#region OnPaint
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// Nothing is drawn unless layout produced a caption band. Each part is drawn only when
			// the clip region touches it, so partial invalidations repaint only what changed.
			if (CaptionVisible && _captionHeight > 0 && !_captionRect.IsEmpty)
			{
				if (e.ClipRectangle.IntersectsWith(_captionRect))
				{
					Renderer.DrawTabCaption(Owner, e.Graphics, this, ContainsFocus);
				}

				if (_closeButtonCaption && !_closeRectCaption.IsEmpty)
				{
					if (e.ClipRectangle.IntersectsWith(_closeRectCaption))
					{
						// The close box is drawn only when it is both laid out and allowed by the
						// owner's current close rules.
						if (HasCloseBoxCaption)
							Renderer.DrawCloseButtonOnCaption(Owner, e.Graphics, this, _closePressed, _closeOver, ContainsFocus);
					}
				}

				if (_pinButton != PinEnum.Hide && !_pinRect.IsEmpty)
				{
					if (e.ClipRectangle.IntersectsWith(_pinRect))
					{
						// The last flag chooses the pinned look when the pin state is On.
						Renderer.DrawPinButton(Owner, e.Graphics, this, _pinPressed, _pinOver, _pinButton == PinEnum.On, ContainsFocus);
					}
				}

				if (_listButton && !_listRect.IsEmpty)
				{
					if (e.ClipRectangle.IntersectsWith(_listRect))
					{
						Renderer.DrawListButtonOnCaption(Owner, e.Graphics, this, _listPressed, _listOver, ContainsFocus);
					}
				}			
			}
		}
		#endregion

		#region OnPaintBackground
		Rectangle _clientRectangle = Rectangle.Empty;
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// The renderer may paint the whole background and report that it did so, in which case
			// base painting is skipped.
			_clientRectangle = ClientRectangle;
			if (e.ClipRectangle.IntersectsWith(_clientRectangle))
			{
				try
				{
					// When Renderer cannot be reached, for example without an owner, the exception
					// is swallowed and base painting runs below.
					if (Renderer.DrawPageBackground(this, e.Graphics, _clientRectangle))
						return;
				}
				catch (NullReferenceException)
				{
					//base method will draw background for this case
				}
			}
			
			base.OnPaintBackground(e);
		}
		#endregion

		#region OnInputKey
		protected override bool IsInputKey(Keys keyData)
		{
			// In a locked owner the arrow keys become input keys, so OnKeyDown receives them for
			// tab switching. Any combination with Alt still goes to normal handling.
			if (Owner != null && Owner.Locked)
			{
				if ((keyData & Keys.Alt) == Keys.Alt)
					return false;

				Keys key = (keyData & Keys.KeyCode);

				if ((key >= Keys.Left && key <= Keys.Down))
					return true;
			}

			return base.IsInputKey (keyData);
		}
		#endregion

		#region OnBackColorChanged
		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);

			// The parent caches style data built from page colors, so it is rebuilt whenever a
			// color changes; OnForeColorChanged does the same.
			if (Parent is IC1StyledControl)
				((IC1StyledControl)Parent).RecreateStyleDescriptor();
		}
		#endregion

		#region OnForeColorChanged
		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);

			if (Parent is IC1StyledControl)
				((IC1StyledControl)Parent).RecreateStyleDescriptor();
		}
		#endregion

		#region OnKeyDown
		/// <summary>
		/// Returns the index of the next page whose tab is visible, or the input index when none
		/// follows. For example, with four pages and page 2 hidden, index 1 yields 3, and index 3
		/// yields 3.
		/// </summary>
		private int GetNextVisiblePage(int index)
		{
			if (index >= Owner.TabPages.Count)
				return index;

			for (int i = index + 1; i < Owner.TabPages.Count; i++)
				if (Owner.TabPages[i].TabVisible)
					return i;
			return index;
		}
		/// <summary>
		/// Mirror of GetNextVisiblePage. It scans toward index 0 and returns the input index when
		/// no earlier tab is visible.
		/// </summary>
		private int GetPrevVisiblePage(int index)
		{
			if (index == 0)
				return index;
			for (int i = index - 1; i >= 0; i--)
				if (Owner.TabPages[i].TabVisible)
					return i;
			return index;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Only a focused page that has an owner reacts. Left and Right move through visible
			// tabs on horizontal strips, swapped for right-to-left layout. Up and Down step by one
			// on vertical strips.
			if (Owner == null || !Focused)
				return;

			int newIndex = Owner.SelectedIndex;

			switch (e.KeyCode)
			{
				case Keys.Left:
					if (Owner.Horizontal)
						newIndex = Owner.UseRightToLeft ? GetNextVisiblePage(Owner.SelectedIndex) : GetPrevVisiblePage(Owner.SelectedIndex);
					break;

				case Keys.Up:
					// The vertical keys step by plain index and do not skip hidden tabs.
					if (Owner.SelectedIndex > 0 && !Owner.Horizontal)
						newIndex--;
					break;

				case Keys.Right:
					if (Owner.Horizontal)
						newIndex = Owner.UseRightToLeft ? GetPrevVisiblePage(Owner.SelectedIndex) : GetNextVisiblePage(Owner.SelectedIndex);
					break;

				case Keys.Down:
					if (Owner.SelectedIndex < Owner.TabCount-1 && !Owner.Horizontal)
						newIndex++;
					break;

				case Keys.F2:
					// F2 starts in-place editing of the tab text when the owner allows renaming
					// the current tab.
					if (!e.Handled && Owner.SelectedIndex == newIndex && Owner.CanRenameCurrentTab)
						Owner.BeginTabTextEdit();
					break;

				// Keys not handled here pass to base without being marked handled.
				default:
					base.OnKeyDown(e);
					return;
			}

			// On a change the new tab is scrolled into view and focused, so focus follows the
			// selection and further arrows keep working.
			if (Owner.SelectedIndex != newIndex)
			{
				Owner.SelectedIndex = newIndex;
				Owner.ScrollToSelectedTab();

				if (Owner.SelectedTab != null)
					Owner.SelectedTab.Focus();
			}

			e.Handled = true;
			base.OnKeyDown(e);
		}
		#endregion

		#region OnMouseDown
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Each press re-queries drag permission and marks the press as unhandled until mouse
			// up.
			_canDrag = null;
			_mouseDownUnhandled = true;
			try
			{
				_start = Point.Empty;
				// Caption handling applies only outside design mode and when no drag is already
				// running.
				if (_captionRect.Contains(e.X, e.Y) && !ParentDrag && !DesignMode)
				{
					if (Collection != null)
						Collection.Owner.MakePageVisible(this);

					// Hover decides which button is pressed, with priority close, then pin, then
					// list. A press on plain caption text of a locked, docked tab that allows
					// floating records a drag start instead.
					if (_closeOver)
						_closePressed = true;
					else if (_pinOver)
						_pinPressed = true;
					else if (_listOver)
						_listPressed = true;
					else
					{
						C1DockingTab dockingTab = Parent as C1DockingTab;
						// ParentDrag is raised here, but the drag itself begins in OnMouseMove
						// once the pointer moves far enough.
						if (dockingTab != null && dockingTab.Locked && dockingTab.Docking && dockingTab.AllowFloat)
						{
							_start = new Point(e.X, e.Y);
							ParentDrag = true;
						}
					}

					if (_pinPressed || _closePressed || _listPressed)
					{
						// Before a button acts, focus is moved away from the page's controls. If
						// their validation refuses, the press is dropped and the method returns;
						// base handling still runs from the finally block.
						if (!Validate())
						{
							_pinPressed = _closePressed = _listPressed = false;
							return;
						}
					}

					if (_pinPressed)
						Invalidate(_pinRect);
					if (_listPressed)
						Invalidate(_listRect);
					if (_closePressed)
						Invalidate(_closeRectCaption);
				}

				// Every press focuses the page or its first child, including presses outside the
				// caption.
				SetFocus();
			}
			finally
			{
				base.OnMouseDown(e);
			}
		}
		#endregion

		#region OnMouseMove
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// A drag needs a recorded start and a move of more than 5 pixels on either axis. For
			// example, from (10,10) to (16,10) the distance is 6, so the drag begins.
			bool moved = !_start.IsEmpty &&
				(Math.Abs(e.X - _start.X) > 5 || Math.Abs(e.Y - _start.Y) > 5);

			// On starting the drag the start point is cleared so it triggers once, and further
			// mouse moves are left to the drag.
			if (moved && ParentDrag && GetCanDrag())
			{
				_start = Point.Empty;
				((C1DockingTab)Parent).Drag(e);
				return;
			}

			// Hover tracking updates all three caption buttons on every move that is not a drag.
			OverCloseButton(e);
			OverPinButton(e);
			OverListButton(e);
			base.OnMouseMove(e);
		}
		#endregion

		#region OnMouseUp
		protected override void OnMouseUp(MouseEventArgs e)
		{
			_mouseDownUnhandled = false;
			// Any running parent drag ends on mouse up regardless of which button was released.
			if (ParentDrag)
				((C1DockingTab)Parent).DragEnd();

			// Only a left-button release can click a caption button; all pressed and hover state
			// is then cleared.
			if (e.Button == MouseButtons.Left)
				HandleMouseUp();

			ClearPinClose();
			base.OnMouseUp(e);
		}
		#endregion

		#region HandleMouseUp
		private void HandleMouseUp()
		{
			_mouseDownUnhandled = false;
			// A button acts only when it was pressed and the pointer is still over it, so moving
			// off the button before release cancels the click.
			if (_pinPressed && _pinOver)
				PinButtonClick();
			if (_closePressed && _closeOver)
				CloseButtonClick();
			if (_listPressed && _listOver)
				ListButtonClick();
		}
		#endregion

		#region OnMouseLeave
		protected override void OnMouseLeave(EventArgs e)
		{
			// Leaving the page drops hover and press state and hides any tooltip, so no button
			// stays highlighted.
			ClearPins();
			base.OnMouseLeave(e);
		}
		#endregion

		#region OnLayout
		protected override void OnLayout(LayoutEventArgs e)
		{
			InternalLayout();
			base.OnLayout(e);
		}
		#endregion

		#region OnLeave 
		protected override void OnLeave(EventArgs e)
		{
			// Entering or leaving changes ContainsFocus, which GetCaptionState uses to pick the
			// active or inactive caption look, so the caption is repainted.
			Invalidate(_captionRect);
			UpdateStyle();
			base.OnLeave(e);
		}
		#endregion

		#region OnEnter
		protected override void OnEnter(EventArgs e)
		{
			Invalidate(_captionRect);
			UpdateStyle();
			base.OnEnter(e);
		}
		#endregion

		#region OnGotFocus
		protected override void OnGotFocus(EventArgs e)
		{
			// The tab header is repainted in the owner so its focus appearance follows the page.
			if (Owner != null)
				Owner.Invalidate(_tabRect);
			base.OnGotFocus(e);

			// Handles a mouse press whose focus change arrived before the mouse up; the
			// pressed-and-hovered buttons act now.
			if (_mouseDownUnhandled)
			{
				HandleMouseUp();
			}
		}
		#endregion

		#region OnLostFocus
		protected override void OnLostFocus(EventArgs e)
		{
			if (Owner != null)
				Owner.Invalidate(_tabRect);
			base.OnLostFocus(e);
		}
		#endregion

		#region OnVisibleChanged
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			if (Visible)
			{
				// The form is looked up each time the page becomes visible, because reparenting
				// may move it to another form, for example when floating.
				Form newForm = FindForm();
				if (_form != newForm && _form != newForm)
				{
					// Preserve the labels' positions since they tend to move around during (de)activation.
					Dictionary<Control, Point> labels = new Dictionary<Control, Point>();
					SaveLabels(labels);

					// The old form is unsubscribed before the new one is subscribed, so activation
					// events from a previous form stop updating this page.
					UnsubscribeForm(_form);
					_form = newForm;
					SubscribeForm(_form);
					OnStateChanged();

					// Restore the labels' positions after (de)activation.
					RestoreLabels(labels);
				}
			}
		}
		#endregion

		#region OnTabVisibleChanged
		protected override void SetVisibleCore(bool value)
		{
			// In a locked owner, showing a page selects it. Hiding the selected page moves the
			// selection to its neighbor: backward when it is the last tab, otherwise forward. For
			// example, with three tabs and index 2 selected, hiding it selects index 1.
			if (Owner != null && Owner.Locked)
			{
				if (value)
				{
					if (Owner.SelectedTab != this)
						Owner.SelectedTab = this;
				}
				else if (Owner.SelectedTab == this)
				{
					int offset = Owner.SelectedIndex == Owner.TabCount - 1 ? -1 : 1;
					Owner.SelectedIndex += offset;
				}
			}
			base.SetVisibleCore(value);
		}

		#region OnParentRightToLeftChanged
		protected override void OnParentRightToLeftChanged(EventArgs e)
		{
			// Right-to-left mirrors the caption button positions, so layout is recomputed before
			// repainting.
			InternalLayout();
			PerformLayout();
			Invalidate();
			base.OnParentRightToLeftChanged(e);
		}
		#endregion

		#region OnResize
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// Width changes move the caption buttons, so the caption is laid out again after base
			// resizing.
			UpdateDisplayRectangle();
		}
		#endregion

		#region OnTextChanged
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			// When the caption follows Text, a text change is also a caption change, so
			// CaptionTextChanged is raised too.
			if (_caption == String.Empty)
				OnCaptionTextChanged(e);
		}
		#endregion

		#region OnParentRightToLeftChanged
		
		#region OnTabClick
		protected virtual void OnTabClick(EventArgs e)
		{
			if (this.TabClick != null)
			{
				this.TabClick(this, e);
			}
		}
		#endregion

		#region OnClosing
		protected internal virtual void OnClosing(CancelEventArgs e)
		{
			if (this.Closing != null)
			{
				this.Closing(this, e);
			}
		}
		#endregion

		#region OnClosed
		protected internal virtual void OnClosed(EventArgs e)
		{
			if (this.Closed != null)
			{
				this.Closed(this, e);
			}
		}
		#endregion

		#region OnToolTipTextChanged
		protected virtual void OnToolTipTextChanged(EventArgs e)
		{
			if (_toolTipTextChangedEvent != null)
			{
				_toolTipTextChangedEvent(this, e);
			}
		}
		#endregion

		#region OnNameChanged
		protected virtual void OnCaptionTextChanged(EventArgs e)
		{
			if (_captionTextChangedEvent != null)
			{
				_captionTextChangedEvent(this, e);
			}
		}
		#endregion

		#region OnTabVisibleChanged
		protected virtual void OnTabVisibleChanged(EventArgs e)
		{
			if (_tabVisibleChangedEvent != null)
			{
				_tabVisibleChangedEvent(this, e);
			}
		}
		#endregion
		#endregion

		#region SaveLabels
		/// <summary>
		/// Collects the current location of each direct child Label; RestoreLabels writes them
		/// back. The dictionary must be empty on entry, since a duplicate key throws.
		/// </summary>
		internal void SaveLabels(Dictionary<Control, Point> labels)
		{
			foreach (Control c in Controls)
			{
				if (c is Label)
					labels.Add(c, c.Location);
			}
		}
		#endregion

		#region RestoreLabels
		internal void RestoreLabels(Dictionary<Control, Point> labels)
		{
			foreach (KeyValuePair<Control, Point> entry in labels)
			{
				entry.Key.Location = entry.Value;
			}
		}
		#endregion

		#region UnsubscribeForm
		/// <summary>
		/// Removes the same handler that SubscribeForm attaches; null forms are ignored by both.
		/// </summary>
		private void UnsubscribeForm(Form form)
		{
			if (form != null)
			{
                form.Activated -= new System.EventHandler(FormStateChanged);
                form.Deactivate -= new System.EventHandler(FormStateChanged);
			}
		}
		#endregion

		#region SubscribeForm
		private void SubscribeForm(Form form)
		{
			if (form != null)
			{
                form.Activated += new System.EventHandler(FormStateChanged);
                form.Deactivate += new System.EventHandler(FormStateChanged);
			}
		}
		#endregion

		#region FormStateChanged
		private void FormStateChanged(object sender, EventArgs e)
		{
			OnStateChanged();
		}
		#endregion
		#endregion

		#region GetCaptionState
		internal CaptionState GetCaptionState()
		{
            // Disabled takes priority over focus, so a disabled page never draws as active.
            if (!Enabled)
                return CaptionState.Disabled;

            if (!ContainsFocus)
				return CaptionState.Inactive;

			return CaptionState.Active;
		}
		#endregion

		#region UpdateStyle
		internal void UpdateStyle()
		{
			// Relayout followed by repaint; it is called on focus and form activation changes.
			PerformLayout();
			Invalidate();
		}
		#endregion

		#region OnStateChanged
		private void OnStateChanged()
		{
			UpdateStyle();
		}
		#endregion
		#endregion

		#region RiseTabClick
		internal void RiseTabClick()
		{
			OnTabClick(EventArgs.Empty);
		}
		#endregion

		#region SetFocus
		internal void SetFocus()
		{
			// When the owner allows tabs to focus, the page itself takes focus; otherwise focus
			// goes to the first tab-stop control inside the page, wrapping around.
			if (Parent is C1DockingTab && ((C1DockingTab)Parent).TabsCanFocus)
			{
				Focus();
			}
			else
			{
             	SelectNextControl(this, true, true, true, true);
			}
		}
		#endregion

		#region RemoveFromActive
		internal void RemoveFromActive()
		{
			// Not done in design mode. The page is handed to the owner's RootCreator.RemoveClosed,
			// and the form's ActiveControl is cleared when it is the page or one of its children.
			// Any exception is swallowed so closing or disposing continues.
			if (DesignMode)
				return; 

			try
			{
				if (Owner != null)
					Owner.RootCreator.RemoveClosed(this);
				Form f = FindForm();
				if (f != null && f.ActiveControl != null)
				{
					if (f.ActiveControl == this ||
						Contains(f.ActiveControl))
					{
						f.ActiveControl = null;
					}
				}
			}
			catch
			{
			}
		}
		#endregion

		#region SetWidth
		/// <summary>
		/// These three setters change only the size or the location of the tab header rectangle,
		/// leaving the rest unchanged.
		/// </summary>
		internal void SetWidth(int w)
		{
			_tabRect.Width = w;
		}
		#endregion

		#region SetHeight
		internal void SetHeight(int h)
		{
			_tabRect.Height = h;
		}
		#endregion

		#region SetLocation
		internal void SetLocation(Point p)
		{
			_tabRect.Location = p;
		}
		#endregion

		#region MeasureText
		Size MeasureText(string text, Graphics g)
		{
			CaptionState style = this.GetCaptionState();

			Font captionFont;
			// With themes, the taller of the inactive and active caption fonts is used, so the
			// measured height fits both states and the caption does not resize on focus changes.
			if (Owner != null && Owner.UseThemes)
			{
				if( Owner.Style.Caption[CaptionState.Inactive].Font.Height >
					Owner.Style.Caption[CaptionState.Active].Font.Height)
					captionFont = Owner.Style.Caption[CaptionState.Inactive].Font;
				else
					captionFont = Owner.Style.Caption[CaptionState.Active].Font;
			}
			else
				captionFont = this.Font;

			// Text is measured with the renderer's shared caption format and a layout width of
			// 1024.
			SizeF size = g.MeasureString(text, captionFont, 1024, C1.Win.Command.Docking.Drawing.DockingTabRenderer.s_captionFormat);

			// Sizes are rounded to whole pixels; for example, 12.5 rounds to 12 and 12.6 to 13.
			return new Size((int)Math.Round(size.Width), (int)Math.Round(size.Height));
		}
		#endregion

		#region GetCaptionPadding
		Padding GetCaptionPadding()
		{
			// Unthemed default is 2 pixels on each side; themed owners supply the padding from
			// their caption style.
			Padding captionPadding = new Padding(2);
			if (Owner != null && Owner.UseThemes)
				captionPadding = Owner.Style.Caption.Padding;
			return captionPadding;
		}
		#endregion

		#region GetCaptionMargin
		Padding GetCaptionMargin()
		{
			// Same default and theme source as the padding, but for the space outside the caption.
			Padding captionMargin = new Padding(2);
			if (Owner != null && Owner.UseThemes)
				captionMargin = Owner.Style.Caption.Margin;
			return captionMargin;
		}
		#endregion

		#region InternalLayout
		private void InternalLayout()
		{
			bool floating = false;
			bool rtl = false;
			Graphics g = null;
			// Measures with the page's own Graphics only when the owner is ready and nothing is
			// being disposed; otherwise it uses a Graphics for the whole screen. Only the first
			// branch reads floating and right-to-left state.
			if (Owner != null && !Owner.Initializing && !Owner.IsDisposing && !_disposing && this.IsHandleCreated)
			{
				g = CreateGraphics();
				floating = (Parent is C1DockingTab) && ((C1DockingTab)Parent).Floating;
				rtl = Owner.UseRightToLeft;
			}
			else
			{
				// A Graphics from a zero window handle lets text be measured before this control
				// has a handle.
				g = Graphics.FromHwnd(IntPtr.Zero);
			}

			// The caption height is based on the line height of a fixed localized string, not on
			// the page text, so captions are equally tall on all pages.
			int minHeight = MeasureText(Strings.TextForVertMenuPadding, g).Height;
			Size captionTextSize = MeasureText(this.Text, g);
			g.Dispose();

			Padding captionPadding = GetCaptionPadding();
			Padding captionMargin = GetCaptionMargin();
			// Worked example with unthemed padding and margin of 2 and a measured height of 13: 13
			// + 4 + 4 gives 21.
			int listButtonWidth = minHeight + 4 + captionPadding.Vertical;

			// All caption rectangles are cleared first, so a hidden caption or a floating tab
			// leaves them empty and OnPaint and hit testing see no caption.
			_captionHeight = 0;
			_captionRect = Rectangle.Empty;
			_closeRectCaption = Rectangle.Empty;
			_pinRect = Rectangle.Empty;
			_listRect = Rectangle.Empty;

			// If caption is not visible or it's in a floating mode (caption is shown for floating tab itself)
			// return without layout calculation
			if (!CaptionVisible || floating)
				return;

			// Continuing the example on a 200-pixel page: the caption is (2, 0, 196, 21) and the
			// caption height becomes 21; after the next two lines the rectangle is (2, 2, 196,
			// 19).
			_captionRect = new Rectangle(captionMargin.Left, 0, Width - captionMargin.Horizontal, listButtonWidth);
			_captionHeight = _captionRect.Bottom;
			_captionRect.Height -= 2;
			_captionRect.Y += captionMargin.Top;

			_captionTextRect = _captionRect;
			
			// Text area is the caption shrunk by padding: (4, 4, 188, 15) in the example.
			_captionTextRect = new Rectangle(
				_captionTextRect.Left + captionPadding.Left, 
				_captionTextRect.Top + captionPadding.Top,
				_captionTextRect.Width - captionPadding.Horizontal, 
				_captionTextRect.Height - captionPadding.Vertical);

			// Square button size; in the example 19 - 4 gives 15, and adding the trailing padding
			// of 2 gives a step of 17 between buttons.
			int totalButtonSpaceCaption = _captionRect.Height - captionPadding.Horizontal;
			int totalButtonSpaceWithOffset = totalButtonSpaceCaption + (rtl ? captionPadding.Left : captionPadding.Right);
			int offset = rtl ? captionPadding.Left : captionPadding.Right;

			if (_closeButtonCaption)
			{
				// The close button sits at the outer end: the left edge for right-to-left,
				// otherwise the right edge. In the example it spans X 181 to 196 before being
				// inset to 13 by 13.
				if (rtl)
					_closeRectCaption = new Rectangle(
						_captionRect.Left + captionPadding.Left, 
						_captionTextRect.Top, 
						totalButtonSpaceCaption,  
						totalButtonSpaceCaption);
				else
					_closeRectCaption = new Rectangle(
						_captionRect.Right - totalButtonSpaceCaption - captionPadding.Right, 
						_captionTextRect.Top, 
						totalButtonSpaceCaption, 
						totalButtonSpaceCaption);
				
				// Each button is inset by 1 pixel on all sides, and offset grows by one button
				// step so the next button sits just inside it.
				_closeRectCaption.Inflate(-1, -1);
				offset += totalButtonSpaceWithOffset;
			}

			// The pin comes next to the close button: in the example at X 164 when a close button
			// is present.
			if (_pinButton != PinEnum.Hide)
			{
				if (rtl)
					_pinRect = new Rectangle(
						_captionRect.Left + offset, 
						_captionTextRect.Top, 
						totalButtonSpaceCaption, 
						totalButtonSpaceCaption);
				else
					_pinRect = new Rectangle(
						_captionRect.Right - totalButtonSpaceCaption - offset, 
						_captionTextRect.Top, 
						totalButtonSpaceCaption, 
						totalButtonSpaceCaption);
				
				_pinRect.Inflate(-1, -1);
				offset += totalButtonSpaceWithOffset;
			}

			// The list button is placed innermost and only when the pin is not Off.
			if (_listButton && _pinButton != PinEnum.Off)
			{
				if (rtl)
					_listRect = new Rectangle(
					_captionRect.Left + offset, 
					_captionTextRect.Top, 
					totalButtonSpaceCaption, 
					totalButtonSpaceCaption);
				else
					_listRect = new Rectangle(
						_captionRect.Right - totalButtonSpaceCaption - offset, 
						_captionTextRect.Top, 
						totalButtonSpaceCaption, 
						totalButtonSpaceCaption);
				
				_listRect.Inflate(-1, -1);
				offset += totalButtonSpaceWithOffset;
			}
		
			// The text area gives up the space used by the buttons; in right-to-left layout it
			// also starts after them. With close and pin in the example the width drops from 188
			// to 188 - 36 = 152.
			_captionTextRect.Width -= offset;
			if (rtl)
				_captionTextRect.X += offset;

			// The trail rectangle is the free caption space beside the measured text, which lies
			// after the text for left-to-right and before it for right-to-left.
			if (!rtl)
				_captionTrailRect = new Rectangle(_captionTextRect.Left + captionPadding.Horizontal + captionTextSize.Width, _captionTextRect.Top, _captionTextRect.Width - captionPadding.Horizontal - captionTextSize.Width, _captionTextRect.Height);
			else
				_captionTrailRect = new Rectangle(_captionTextRect.Left + captionPadding.Left, _captionTextRect.Top, _captionTextRect.Width - captionPadding.Horizontal - captionTextSize.Width, _captionTextRect.Height);
		}
		#endregion

		#region UpdateDisplayRectangle
		private void UpdateDisplayRectangle()
		{
			bool floating = (Parent is C1DockingTab) && ((C1DockingTab)Parent).Floating;
            // Relayout is skipped while the owner initializes, while the caption is hidden or
            // while the tab floats; design mode always relays out.
            if (DesignMode || (Owner != null && !Owner.Initializing && CaptionVisible && !floating))
            {
			    InternalLayout();
                Invalidate(_captionRect);
		    }
		}
		#endregion

		#region UpdateParent
		private void UpdateParent()
		{
			// Asks the owner to refresh so tab headers reflect changed text, image, enabled state
			// or colors.
			if (Owner != null)
				Owner.Refresh(false, false);
		}
		#endregion

		#region IsHotClose
		internal bool IsHotClose
		{
			get
			{
				return _closeTabOver;
			}
			set
			{
				// The owner invalidates only the header close-box area, and only when the hover
				// state actually flips.
				if (value != _closeTabOver)
				{
					_closeTabOver = value;
					Owner.Invalidate(_closeRectTab);
				}
		
			}
		}
		#endregion	

		#region IDockingTabPage Members
		/// <summary>
		/// Explicit interface members expose the page's state and layout to the renderer without
		/// widening the public API.
		/// </summary>
		bool IDockingTabPage.Enabled
		{
			get { return this.Enabled; }
		}

		bool IDockingTabPage.Selected
		{
			get { return this.IsSelected; }
		}

		bool IDockingTabPage.HotTab
		{
			get { return this.IsHot; }
		}

		bool IDockingTabPage.PressedTab
		{
			get { return this.IsPressed; }
		}

		Rectangle IDockingTabPage.PinRect
		{
			get { return this.PinRect; }
		}

		Rectangle IDockingTabPage.CaptionRect
		{
			get { return this.CaptionRect; }
		}

		Rectangle IDockingTabPage.CaptionTextRect
		{
			get { return this.CaptionTextRect; }
		}

		Rectangle IDockingTabPage.TabRect
		{
			get { return this.TabRect; }
		}

		string IDockingTabPage.CaptionText
		{
			get { return this.CaptionText; }
		}
		#endregion

		#region Mouse operations
		private void OverCloseButton(MouseEventArgs e)
		{
			bool closeOver = _closeOver;
			// Hover state is recomputed from the caption close rectangle; an empty rectangle never
			// contains the point.
			_closeOver = _closeRectCaption.Contains(e.X, e.Y);
			if (closeOver != _closeOver)
			{
				// Crossing the button edge in either direction cancels any press, so the button
				// cannot click after the pointer left and re-entered it.
				_closePressed = false;
				Invalidate(_closeRectCaption);
				if (_closeOver)
				{
					string toolTip = Strings.DockingTabCloseTooltip;
					if (Owner != null)
					{
						toolTip = Owner.GetUIString(UIStringsEnum.DockingTabCloseTooltip);
					}

					// The tooltip text comes from the owner's UI strings when there is an owner,
					// else from the built-in localized string; the list and pin buttons below work
					// the same way.
					CommandToolTip.ShowTooltipWindow(Owner, _closeRectCaption, toolTip);
				}
				else
					CommandToolTip.HideTooltipWindow(Owner);
			}
		}

		private void OverListButton(MouseEventArgs e)
		{
			bool listOver = _listOver; 
			_listOver = _listRect.Contains(e.X, e.Y);
			if (listOver != _listOver)
			{
				_listPressed = false;
				Invalidate(_listRect);
				if (_listOver)
				{
					string toolTip = Strings.DockingTabListTooltip;
					if (Owner != null)
					{
						toolTip = Owner.GetUIString(UIStringsEnum.DockingTabListTooltip);
					}

					CommandToolTip.ShowTooltipWindow(Owner, _listRect, toolTip);
				}
				else
					CommandToolTip.HideTooltipWindow(Owner);
			}
		}

		private void OverPinButton(MouseEventArgs e)
		{
			bool pinOver = _pinOver; 
			_pinOver = _pinRect.Contains(e.X, e.Y);
			if (pinOver != _pinOver)
			{
				_pinPressed = false;
				Invalidate(_pinRect);
				if (_pinOver)
				{
					string toolTip = Strings.DockingTabPinTooltip;
					if (Owner != null)
					{
						toolTip = Owner.GetUIString(UIStringsEnum.DockingTabPinTooltip);
					}

					CommandToolTip.ShowTooltipWindow(Owner, _pinRect, toolTip);
				}
				else
					CommandToolTip.HideTooltipWindow(Owner);
			}
		}
		
		private void ClearPinClose()
		{
			// Clears press and hover for all three buttons, repaints only those that were hovered,
			// hides the tooltip and cancels any pending drag start.
			_pinPressed = false;
			_closePressed = false;
			_listPressed = false;
			if (_closeOver)
			{
				_closeOver = false;
				Invalidate(_closeRectCaption);
			}
			if (_pinOver)
			{
				_pinOver = false;
				Invalidate(_pinRect);
			}
			if (_listOver)
			{
				_listOver = false;
				Invalidate(_listRect);
			}
			CommandToolTip.HideTooltipWindow(Owner);
			_start = Point.Empty;
		}

		private void ClearPins()
		{
			if (_closeOver)
			{
				Invalidate(_closeRectCaption);
			}
			if (_pinOver)
			{
				Invalidate(_pinRect);
			}
			if (_listOver)
			{
				Invalidate(_listRect);
			}

			// Same outcome as ClearPinClose, but it invalidates before clearing the flags.
			_pinPressed = _pinOver = false;
			_closePressed = _closeOver = false;
			_listPressed = _listOver = false;

			CommandToolTip.HideTooltipWindow(Owner);
			_start = Point.Empty;
		}
		#endregion

		#region Button click actions
		
		#region CloseButtonClick
		internal void CloseButtonClick()
		{	
			// With Close behavior the page is closed through its docking-tab parent, or else
			// through the collection's owner. Any other behavior only hides the tab, which runs
			// the TabVisible setter logic.
			if (this.CloseTabBehavior == CloseTabBehavior.Close)
			{
				if (this.Parent is C1DockingTab)
					((C1DockingTab)this.Parent).Close(this);
				else if (this.Collection.Owner != null)
			 		this.Collection.Owner.Close(this);
			}
			else
				this.TabVisible = false;
		}
		#endregion

		#region ListButtonClick
		private void ListButtonClick()
		{
			C1DockingTab tabControl = null;
			if (this.Parent is C1DockingTab)
				tabControl = (C1DockingTab)this.Parent;
			else if (this.Collection.Owner != null)
				tabControl = this.Collection.Owner;

			// The list rectangle is shifted by the page's position so the drop-down list is placed
			// relative to the owner instead of the page.
			Rectangle listRect = _listRect;
			listRect.X += this.Left;
			listRect.Y += this.Top;

			if (tabControl != null)
				tabControl.TabPageList.ShowList(listRect);
		}
		#endregion

		#region PinButtonClick
		private void PinButtonClick()
		{
			// Pinning is handled by the tab control, found first through Parent and then through
			// the collection.
			if (this.Parent is C1DockingTab)
				((C1DockingTab)this.Parent).PinButtonClick();
			else if (this.Collection.Owner != null)
				this.Collection.Owner.PinButtonClick();
		}
		#endregion
		#endregion

		#region SetDefaultText
		internal void SetDefaultText()
		{
			// Builds a default tab text from the design-time Name property.
			System.ComponentModel.PropertyDescriptor property = TypeDescriptor.GetProperties(this)["Name"];
			if (property != null && property.PropertyType == typeof(string))
			{
				string name = (string)property.GetValue(this);
				// A leading "c1" in any letter case is removed before the number is searched.
				if (name.ToLower().StartsWith("c1"))
					name = name.Substring(2);
				// From the first digit on, the rest of the name is formatted into the page-name
				// string. For example, "c1DockingTabPage3" becomes "DockingTabPage3", the first
				// digit is at index 14, and "3" is passed to the format.
				int i = name.IndexOfAny(s_digits);
				if (i >= 0)
					Text = string.Format(Strings.DsgnPageNameFmt, name.Substring(i));
			}
			// A name without digits leaves Text as it was; if Text is still empty, the letter X is
			// used as the number.
			if (this.Text == null || this.Text.Length == 0)
				Text = string.Format(Strings.DsgnPageNameFmt, 'X');
		}
		#endregion

		#region Validate
		internal bool Validate()
		{
			// A disabled page has no controls to validate and is always allowed to proceed.
			if (!Enabled)
				return true;
			
			// Cleared here so that the focus changes caused below do not make OnGotFocus replay
			// the button clicks.
			_mouseDownUnhandled = false;

			// Attempt to kill active controls by focusing a disposable control which we add to page.
			// If that fails, we return to the current state without acutally killing active controls.
			Control tempCtl = new Label();
			tempCtl.Size = new Size(0, 0);
			Controls.Add(tempCtl);		tempCtl.Focus();
			// Upon success, the added control should be focusable, and should remain focused before it is removed.
			bool okToClose = tempCtl.Focused || !tempCtl.CanFocus;
			Controls.Remove(tempCtl);
			// The temporary label is removed in either case, and the result tells the caller
			// whether the button press may continue.
			return okToClose;
		}
		#endregion
		#endregion

		#region Data Members
		/// <summary>
		/// Digits searched for in SetDefaultText.
		/// </summary>
		private static readonly char[] s_digits = new char[]
																{'0', '1', '2', '3', '4', '5', '6', '7', '8', '9'};
		#endregion

		#region C1DockingTabPageControlCollection class
		/// <summary>
		/// Control collection used for the page's children. It rejects another C1DockingTabPage, so
		/// pages cannot be nested directly.
		/// </summary>
		private class C1DockingTabPageControlCollection : Control.ControlCollection
		{
			public C1DockingTabPageControlCollection(C1DockingTabPage owner) : base(owner)
			{
			}

			public override void Add(System.Windows.Forms.Control value)
			{
				// Checked before base.Add, so a rejected page is never parented here.
				if (value is C1DockingTabPage)
					throw new ArgumentException(Strings.DockingTabTabPageOnTabPage);

				base.Add (value);
			}
		}
		#endregion
		#endregion

		#region ENUM PinEnum
		/// <summary>
		/// Pin button state: On shows the pinned look, Off shows the unpinned look and also hides
		/// the list button, and Hide removes the pin entirely.
		/// </summary>
		internal enum PinEnum { On, Off, Hide }
		#endregion
	}
}
