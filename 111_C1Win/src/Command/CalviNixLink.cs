/*
 * Links one command object to a bar and keeps the per-link overrides (text, tooltip, delimiter,
 * look, padding, merge settings). It also sizes, lays out and paints that link, parents any
 * embedded WinForms control, and counts clicks for recent-link ranking. MeasureButton computes and
 * caches the size and records _textWidth and the control rectangles. CalcInternalRects then splits
 * Bounds, which is set through SetBounds, into out, image, text, arrow and check rectangles.
 * DrawCommandLink or DrawMenuLink paints those rectangles through the bar's renderer. Property
 * setters call RefreshBar, which clears the measurement cache so the next MeasureButton
 * recomputes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Command;
using C1.Win.Command.Localization;

namespace C1.Win.Command
{
	/// <summary>
	/// Represents link to a Command.
	/// </summary>
	[Serializable, ToolboxItem(false), DesignerCategory("Component"), Designer("C1.Win.Command.Design.CalviNixLinkDesigner"), DesignTimeVisible(false)]
	public class CalviNixLink : Component
	{
		#region Fields

		/// <summary>
		/// Explicit owner bar. When set, the Bar getter returns it instead of the bar of the owning
		/// links collection.
		/// </summary>
		private IBarInternal _bar;
		[NonSerialized]
		private CalviNixLinks _commandLinks;
		[NonSerialized]
		private CalviNix _command;
		[NonSerialized]
		private CalviNix _oldCommand;
		/// <summary>
		/// True only on links produced by CloneForMerge with forMerge left true.
		/// </summary>
		private bool _clonedForMerge;

		/// <summary>
		/// Null means there is no override and Text falls back to the command. The setter stores
		/// empty strings as null.
		/// </summary>
		private string _text;
		/// <summary>
		/// Same null-means-inherit rule as _text, but for ToolTipText.
		/// </summary>
		private string _tooltiptext;
		private bool _delimiter;
		private ButtonLookFlags _buttonLook;
		private MenuMerge _mergeType;
		private int _mergeOrder;
		private bool _disposing;
		private bool _defaultItem;
		private bool _ownerDraw;
		private bool _newColumn;
		private bool _alwaysRecent;
		/// <summary>
		/// Usage statistics. IncClickCount updates them, GetRank combines them and Reset zeroes
		/// them.
		/// </summary>
		private int _clickCount;
		private int _clickOrder;
		private int _runCount;
		/// <summary>
		/// Position assigned together with _percent by SetPercentAndIndex.
		/// </summary>
		private int _index;
		private int _sortOrder;

		/// <summary>
		/// Visual state. SetState may store Normal when Hot was requested.
		/// </summary>
		private ItemStateEnum _state;

		/// <summary>
		/// Reentrancy guard for the control parenting methods. Changing a control's Parent can
		/// raise events that call back into them.
		/// </summary>
		private bool _settingParent;

		/// <summary>
		/// Text width from the last MeasureButton call. CalcInternalRects reads it, so layout
		/// assumes a measurement has happened first.
		/// </summary>
		private int _textWidth;

		/// <summary>
		/// A link whose Text is exactly this string is treated as a separator.
		/// </summary>
		internal const string c_separatorText = "-";

		/// <summary>
		/// Cache flag for MeasureButton. RefreshBar clears it, and the Measured setter can also
		/// clear it.
		/// </summary>
		private bool _measured;
		private Rectangle _bounds = Rectangle.Empty;
		private bool _overArrow;
		private Padding _padding = Padding.Empty;
		/// <summary>
		/// Starts at 100 and is replaced through SetPercentAndIndex. IsRecent compares it with the
		/// holder threshold.
		/// </summary>
		private int _percent = 100;
		/// <summary>
		/// Recomputed from the bar on each measure, layout or draw. These values are never set by
		/// users.
		/// </summary>
		private bool _canShowImage;
		private bool _canShowText;

		/// <summary>
		/// Sub-rectangles derived from Bounds by CalcInternalRects and read by the drawing methods.
		/// </summary>
		private Rectangle _imgRect = Rectangle.Empty;
		private Rectangle _textRect = Rectangle.Empty;
		private Rectangle _outRect = Rectangle.Empty;
		private Rectangle _arrowRect = Rectangle.Empty;
		private Rectangle _checkRect = Rectangle.Empty;

		/// <summary>
		/// Space the nested control needs, including renderer offsets. It is set in MeasureButton
		/// and subtracted from text and button widths during layout.
		/// </summary>
		private Rectangle _ctrlRect = Rectangle.Empty;
		/// <summary>
		/// Holds the control's bounds as captured at measure time. CalcControlLocation and
		/// OwnerLayoutLink later overwrite its location with the position the control should move
		/// to.
		/// </summary>
		private Rectangle _ctrlBounds = Rectangle.Empty;

		/// <summary>
		/// Size returned by MeasureButton while _measured is set and the control size has not
		/// changed.
		/// </summary>
		private System.Drawing.Size _measuredSize = Size.Empty;

		[NonSerialized]
		private System.Windows.Forms.AccessibleObject _accessibilityObject;

		#endregion

		#region Fields for events

		/// <summary>
		/// Backing delegates for the public events declared below. Each On method invokes its
		/// delegate only when it is non-null.
		/// </summary>
		private EventHandler _commandChangedEvent;
		private EventHandler _toolTipChangedEvent;
		private EventHandler _textChangedEvent;
		private EventHandler _delimiterChangedEvent;
		private EventHandler _buttonLookChangedEvent;
		private EventHandler _alwaysRecentChangedEvent;
		private EventHandler _mergeTypeChangedEvent;
		private EventHandler _mergeOrderChangedEvent;
		private EventHandler _newColumnChangedEvent;

		#endregion

		#region constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CalviNixLink"/> class.
		/// </summary>
		public CalviNixLink()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CalviNixLink"/> class linked to given command.
		/// </summary>
		public CalviNixLink(CalviNix command)
		{
			// Goes through the Command setter, so the recursion check, AddCommandLink and
			// CommandChanged all run.
			Command = command;
		}

		/// <summary>
		/// Sets the bar before assigning the command, so the recursion check in the Command setter
		/// sees the owning bar.
		/// </summary>
		internal CalviNixLink(CalviNix command, C1VisibleLinks VisibleLinks)
		{
			// When the visible-links container has no bar, _bar stays null and Bar falls back to
			// the links collection.
			if (VisibleLinks.Bar != null)
			{
				_bar = VisibleLinks.Bar;
			}
			Command = command;
		}

		/// <summary>
		/// Used by CloneForMerge. The new link subscribes to the source link so that later
		/// Delimiter changes on the source are copied onto it.
		/// </summary>
		internal CalviNixLink(CalviNix command, CalviNixLink mainLink)
		{
			// With no bar or collection yet, Bar is null, so the recursion check inside the setter
			// accepts any command.
			Command = command;
			mainLink.DelimiterChanged += new EventHandler(mainLink_DelimiterChanged);
		}

		void mainLink_DelimiterChanged(object sender, EventArgs e)
		{
			// The sender is the main link passed to the constructor above.
			Delimiter = ((CalviNixLink) sender).Delimiter;
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Releases the unmanaged resources used by the System.ComponentModel.Component and optionally
		/// releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release
		/// only unmanaged resources.</param>      
		protected override void Dispose(bool disposing)
		{
			// Set before Command = null so that the RefreshBar call inside the setter returns at
			// once and the bar is not refreshed during disposal.
			_disposing = true;
			// Going through the setter removes this link from the command's link list.
			Command = null;
			_oldCommand = null;
			_commandLinks = null;
			base.Dispose(disposing);
		}

		#endregion

		#region Accessibility

		/// <summary>
		/// Retrieves the AccessibleObject assigned to this CommandLink.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected virtual AccessibleObject CreateAccessibilityInstance()
		{
			// Override point. Subclasses may return their own accessible object. SetState casts
			// the result to CommandLinkAccessibleObject.
			return new CommandLinkAccessibleObject(this);
		}

		/// <summary>
		/// Gets the accessible object that exposes this command link to accessibility clients.
		/// </summary>
		public AccessibleObject AccessibilityObject 
		{
			get 
			{
				// Created once and then reused for the lifetime of the link.
				if (_accessibilityObject == null) 
				{
					_accessibilityObject = CreateAccessibilityInstance();
				}
				return _accessibilityObject;
			}
		}

		#endregion

		#region Events

		/// <summary>
		/// Occurs when the value of the Command property of the command link changes.
		/// </summary>
		[C1Description("CalviNixLink.CommandChanged", "Occurs when the value of the Command property of the command link changes.")]
		public event EventHandler CommandChanged
		{
			// Each accessor below only combines or removes the delegate in its backing field.
			// Raising happens in the matching On method.
			add 
			{
				_commandChangedEvent += value;
			}
			remove
			{
				_commandChangedEvent -= value;
			}
		}
		/// <summary>
		/// Occurs when the value of the ToolTip property of the command link changes.
		/// </summary>
		[C1Description("CalviNixLink.ToolTipChanged", "Event fired when the ToolTip property of commandlink is changed.")]
		public event EventHandler ToolTipChanged
		{
			add 
			{
				_toolTipChangedEvent += value;
			}
			remove
			{
				_toolTipChangedEvent -= value;
			}
		}

		/// <summary>
		/// Occurs when the value of the Text property of the command link changes.
		/// </summary>
		[C1Description("CalviNixLink.TextChanged", "Event fired when the Text property of commandlink is changed.")]
		public event EventHandler TextChanged
		{
			add 
			{
				_textChangedEvent += value;
			}
			remove
			{
				_textChangedEvent -= value;
			}
		}

		/// <summary>
		/// Occurs when the value of the Delimiter property of the command link changes.
		/// </summary>
		[C1Description("CalviNixLink.DelimiterChanged", "Event fired when the Delimiter property of commandlink is changed.")]
		public event EventHandler DelimiterChanged
		{
			add 
			{
				_delimiterChangedEvent += value;
			}
			remove
			{
				_delimiterChangedEvent -= value;
			}
		}

		/// <summary>
		/// Occurs when the value of the ButtonLook property of the command link changes.
		/// </summary>
		[C1Description("CalviNixLink.ButtonLookChanged", "Event fired when the ButtonLook property of commandlink is changed.")]
		public event EventHandler ButtonLookChanged
		{
			add 
			{
				_buttonLookChangedEvent += value;
			}
			remove
			{
				_buttonLookChangedEvent -= value;
			}
		}

		/// <summary>
		/// Occurs when the value of the AlwaysRecent property of the command link changes.
		/// </summary>
		[C1Description("CalviNixLink.AlwaysRecentChanged", "Event fired when the AlwaysRecent property of commandlink is changed.")]
		public event EventHandler AlwaysRecentChanged
		{
			add 
			{
				_alwaysRecentChangedEvent += value;
			}
			remove
			{
				_alwaysRecentChangedEvent -= value;
			}
		}

		/// <summary>
		/// Occurs when the value of the MergeType property of the command link changes.
		/// </summary>
		[C1Description("CalviNixLink.MergeTypeChanged", "Event fired when the MergeType property of commandlink is changed.")]
		public event EventHandler MergeTypeChanged
		{
			add 
			{
				_mergeTypeChangedEvent += value;
			}
			remove
			{
				_mergeTypeChangedEvent -= value;
			}
		}

		/// <summary>
		/// Occurs when the value of the MergeOrder property of the command link changes.
		/// </summary>
		[C1Description("CalviNixLink.MergeOrderChanged", "Event fired when the MergeOrder property of commandlink is changed.")]
		public event EventHandler MergeOrderChanged
		{
			add 
			{
				_mergeOrderChangedEvent += value;
			}
			remove
			{
				_mergeOrderChangedEvent -= value;
			}
		}

		/// <summary>
		/// Occurs when the value of the NewColumn property of the command link changes.
		/// </summary>
		[C1Description("CalviNixLink.NewColumnChanged", "Event fired when the NewColumn property of commandlink is changed.")]
		public event EventHandler NewColumnChanged
		{
			add 
			{
				_newColumnChangedEvent += value;
			}
			remove
			{
				_newColumnChangedEvent -= value;
			}
		}

		/// <summary>
		/// Internal event that OnInvoke raises. Subscribers run before the link's action.
		/// </summary>
		[C1Description("CalviNixLink.Invoke", "Fired before the link is invoked.")]
		internal event EventHandler Invoke;
		/// <summary>
		/// Raises the <see cref="Invoke"/> event.
		/// </summary>
		protected internal virtual void OnInvoke(EventArgs e)
		{
			// Raised only when there are handlers. The sender is always this link.
			if (Invoke != null)
				Invoke(this, e);
		}

		#endregion

		#region Public Properties
		/// <summary>
		/// Gets position and size of the link on the command bar.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public Rectangle Bounds
		{
			// Set only through SetBounds, SetBoundsSize and SetBoundsLocation. An empty value
			// makes CalcInternalRects clear every sub-rectangle.
			get { return _bounds; }
		}

		/// <summary>
		/// Gets position and size of the picture on the command bar.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public Rectangle ImageRect
		{
			get
			{
				// Valid after CalcInternalRects. It is empty for service links, separators with
				// empty bounds, and links whose image is hidden.
				return _imgRect;
			}
		}
		/// <summary>
		/// Gets position and size of the text on the command bar.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public Rectangle TextRect
		{
			get
			{
				return _textRect;
			}
		}

		/// <summary>
		/// Gets position and size of the image in the pressed state.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public Rectangle CheckRect
		{
			get
			{
				// The check mark is drawn here. Outside menus with a separate check bar it equals
				// the image rectangle.
				return _checkRect;
			}
		}


		/// <summary>
		/// Gets the container of the command link.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		internal ICalviNixBar CommandBar
		{
			get
			{
				// Same object as Bar, seen through the ICalviNixBar interface. The drawing code
				// reads Horizontal from it.
				return Bar;
			}
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the linked command.
		/// </summary>
		[C1Description("CalviNixLink.Command", "Gets or sets the linked command."), C1Category("Behavior")]
		public CalviNix Command
		{
			get
			{
				// Callers never get null. An unset command is reported as CalviNix.Empty.
				if (_command != null)
					return _command;

				return CalviNix.Empty;
			}
			set
			{
				// Reassigning the same command does nothing and raises no event.
				if (_command == value)
					return;

				// The link is removed from its current command before the recursion check runs.
				if (_command != null && _command != CalviNix.Empty)
					_command.RemoveCommandLink(this);

				// Rejects a menu command that would make the current bar show itself as a submenu.
				// The setter then returns without raising CommandChanged.
				if (!CheckCommandMenuRecursion(this, value, Bar))
					return;

				_command = value;

				if (_command != null && _command != CalviNix.Empty)
				{
					// A real command replaces any merge leftover, so Text and NestedControl stop
					// falling back to the old command.
					_oldCommand = null;
					_command.AddCommandLink(this);
				}
				// In the designer, a link still showing the placeholder text starts following the
				// new command's text. This happens only while the owner is not initializing, so
				// text loaded by deserialization is kept.
				if (DesignMode && _text == DefaultText && _command != null && !MiscHelper.IsEmptyString(_command.Text))
				{
					if (_command.Owner != null && !_command.Owner.Initializing)
						// if not initializing (adding a new command command) then null the text so it gets updated
						// automatically with the command  -  otherwise retain the value which will only be set at 
						// design-time via deserialization
						_text = null;
				}
				// Clears the size cache and refreshes the bar, then notifies listeners.
				RefreshBar();
				OnCommandChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Resets Command property.
		/// </summary>
		protected internal void ResetCommand()
		{
			_command = null;
		}

		/// <summary>
		/// Indicates whether the Command property needs to be serialized.
		/// </summary>
		/// <returns></returns>
		protected internal bool ShouldSerializeCommand()
		{
			// An empty or unset command is not written out by the designer.
			return (_command != null && !_command.Equals(CalviNix.Empty));
		}

		/// <summary>
		/// If set, overrides the Command text.
		/// </summary>
		[C1Description("CalviNixLink.Text", "If set, overrides the Command text.")]
		[C1Category("Appearance")]
		[Localizable(true)]
		public string Text
		{
			get
			{
				// Fallback order: the link's own text, then the command's text, then the old merge
				// command's text, then an empty string. For example, with _text null and the
				// command text "Open", this returns "Open".
				if (_text != null && _text.Length > 0)
					return _text;
				if (_command != null)
					return _command.Text;
				if (_oldCommand != null)
					return _oldCommand.Text;

				return String.Empty;
			}
			set
			{
				if (_text != value)
				{
					// Empty strings are stored as null, so setting "" removes the override and
					// does not leave an empty override behind.
					if (value == null || value.Length == 0)
						_text = null;
					else
						_text = value;

					// Text affects measured width, so the cache is cleared before TextChanged is
					// raised.
					RefreshBar();
					OnTextChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Indicates whether the Text property needs to be serialized.
		/// </summary>
		/// <returns></returns>
		protected internal bool ShouldSerializeText()
		{
			// After normalization, _text is non-null only when an override exists.
			return (_text != null);
		}

		/// <summary>
		/// Resets Text property.
		/// </summary>
		protected internal void ResetText()
		{
			// Uses the setter, so the bar is refreshed and TextChanged fires.
			Text = null;
		}

		/// <summary>
		/// If set, overrides the Command tooltip text.
		/// </summary>
		[C1Description("CalviNixLink.ToolTipText", "If set, overrides the Command tooltip text.")]
		[C1Category("Appearance")]
		[Localizable(true)]
		public string ToolTipText
		{
			get
			{
				// Falls back to the command's tooltip. Unlike Text, there is no fallback to the
				// old merge command.
				if (_tooltiptext != null && _tooltiptext.Length > 0)
					return _tooltiptext;
				if (_command != null)
					return _command.ToolTipText;

				return String.Empty;
			}
			set
			{
				if (_tooltiptext != value)
				{
					if (value == null || value.Length == 0)
						_tooltiptext = null;
					else
						_tooltiptext = value;

					// Only the event is raised. Tooltip text takes no part in measurement, so the
					// bar is not refreshed.
					OnToolTipChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Indicates whether the ToolTipText property needs to be serialized.
		/// </summary>
		/// <returns></returns>
		protected internal bool ShouldSerializeToolTipText()
		{
			return (_tooltiptext != null);
		}

		/// <summary>
		/// Resets ToolTipText property.
		/// </summary>
		protected internal void ResetToolTipText()
		{
			ToolTipText = null;
		}

		/// <summary>
		/// Gets or sets a value indicating whether this item is default in a dropdown or context menu.
		/// </summary>
		[C1Description("CalviNixLink.DefaultItem", "Gets or sets a value indicating whether this item is default in a dropdown or context menu."), C1Category("Behavior"), DefaultValue(false)]
		public bool DefaultItem
		{
			get { return _defaultItem; }
			set
			{
				// Calls Bar.Refresh directly. The size cache is left alone, unlike with
				// RefreshBar.
				if (_defaultItem != value)
				{
					_defaultItem = value;
					if (Bar != null)
						Bar.Refresh();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this item is owner-drawn.
		/// </summary>
		[C1Description("CalviNixLink.OwnerDraw", "Gets or sets a value indicating whether this item is owner-drawn."), C1Category("Appearance"), DefaultValue(false)]
		public bool OwnerDraw
		{
			get { return _ownerDraw; }
			set
			{
				if (_ownerDraw != value)
				{
					_ownerDraw = value;
					// Same direct refresh as DefaultItem. The size cache is kept.
					if (Bar != null)
						Bar.Refresh();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether a delimiter should be drawn before this item.
		/// </summary>
		[C1Description("CalviNixLink.Delimiter", "Gets or sets a value indicating whether a delimiter should be drawn before this item."), C1Category("Appearance"), DefaultValue(false)]
		public bool Delimiter
		{
			get { return _delimiter; }
			set
			{
				if (_delimiter != value)
				{
					// A delimiter adds width or height in MeasureButton, so RefreshBar clears the
					// cache. Merge clones listen for this event and copy the value.
					_delimiter = value;
					RefreshBar();
					OnDelimiterChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the thickness of the padding between the element edges and its content.
		/// </summary>
		[C1Description("CalviNixLink.Padding", "Gets or sets the thickness of the padding between the element edges and its content."), C1Category("Appearance")]
		public Padding Padding
		{
			get { return _padding; }
			set
			{
				// Padding is added in MeasureButton and removed again in CalcInternalRects, so a
				// change needs a fresh measure.
				if (_padding != value)
				{
					_padding = value;
					RefreshBar();
				}
			}
		}

		/// <summary>
		/// Resets Padding property.
		/// </summary>
		protected internal void ResetPadding()
		{
			Padding = Padding.Empty;
		}

		/// <summary>
		/// Indicates whether the Padding property needs to be serialized.
		/// </summary>
		protected internal bool ShouldSerializePadding()
		{
			// Only non-empty padding is serialized. ResetPadding restores Padding.Empty.
			return (Padding != Padding.Empty);
		}

		/// <summary>
		/// Gets or sets the value indicating whether this link starts a new column in the menu
		/// </summary>
		[C1Description("CalviNixLink.NewColumn", "Gets or sets the value indicating whether this link starts a new column in the menu"), C1Category("Appearance"), DefaultValue(false)]
		public bool NewColumn
		{
			get { return _newColumn; }
            set
            {
                // Only the event is raised. The bar is not refreshed here.
                if (_newColumn != value)
                {
                    _newColumn = value;
                    OnNewColumnChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value controlling how to show the item.
        /// </summary>
        [C1Description("CalviNixLink.ButtonLook", "Gets or sets a value controlling how to show the item."), C1Category("Appearance")]
        [DefaultValue(ButtonLookFlags.Default)]
		public ButtonLookFlags ButtonLook
        {
            get { return _buttonLook; }
            set
            {
                // The look decides whether text and image are shown, so the size must be measured
                // again.
                if (_buttonLook != value)
                {
                    _buttonLook = value;
                    RefreshBar();
                    OnButtonLookChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the behavior of this menu item when its menu is merged with another.
        /// </summary>
        [C1Description("CalviNixLink.MergeType", "Gets or sets a value indicating the behavior of this menu item when its menu is merged with another."), C1Category("Behavior")]
        [DefaultValue(MenuMerge.Add)]
		public MenuMerge MergeType
        {
            get { return _mergeType; }
            set
            {
                // Stored and announced only. Merging code reads the value.
                if (_mergeType != value)
                {
                    _mergeType = value;
                    OnMergeTypeChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the relative position of the menu item when it is merged with another.
        /// </summary>
        [C1Description("CalviNixLink.MergeOrder", "Gets or sets a value indicating the relative position of the menu item when it is merged with another."), C1Category("Appearance")]
        [DefaultValue(0)]
		public int MergeOrder
        {
            get { return _mergeOrder; }
            set
            {
                // Stored and announced only. Nothing in this class refreshes the bar for it.
                if (_mergeOrder != value)
                {
                    _mergeOrder = value;
                    OnMergeOrderChanged(EventArgs.Empty);
                }
            }
        }

		/// <summary>
		/// Gets or sets a value determining the relative position of the item.
		/// </summary>
		[C1Description("CalviNixLink.SortOrder", "Gets or sets a value determining the relative position of the item."), C1Category("Appearance"), Browsable(false), DefaultValue(0), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int SortOrder
		{
			get { return _sortOrder; }
			set
			{
				// Plain storage, with no change check and no event.
				_sortOrder = value;
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the item is always recent (is never hidden when hiding non-recent links is on)
		/// </summary>
		[C1Description("CalviNixLink.AlwaysRecent", "Gets or sets the value indicating whether the item is always recent (is never hidden when hiding non-recent links is on)"), C1Category("Behavior"), DefaultValue(false)]
		public bool AlwaysRecent
		{
			get { return _alwaysRecent; }
			set
			{
				// Recency affects which links are shown, so the bar is refreshed.
				if (_alwaysRecent != value)
				{
					_alwaysRecent = value;
					RefreshBar();
					OnAlwaysRecentChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Shortcut to linked command's Enabled property.
		/// </summary>
		[C1Description("CalviNixLink.Enabled", "Shortcut to linked command's Enabled property."), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Enabled
		{
			// In customize mode the link reports enabled even when its command is disabled.
			get { return this.Command.Enabled || (_bar != null && _bar.CustomizeMode); }
		}

		/// <summary>
		/// Shortcut to linked command's Visible property.
		/// </summary>
		[C1Description("CalviNixLink.Visible", "Shortcut to linked command's Visible property."), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Visible
		{
			get { return this.Command.Visible; }
		}

		/// <summary>
		/// Returns true if the linked command is enabled and contains a submenu.
		/// </summary>
		[C1Description("CalviNixLink.IsEnabledParent", "Returns true if the linked command is enabled and contains a submenu."), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsEnabledParent
		{
			// True only when the command has a submenu and is enabled.
			get { return (this.Command.IsParent && this.Command.Enabled); }
		}

		/// <summary>
		/// Gets the object (menu, toolbar etc.) containing this command link.
		/// </summary>
		[C1Description("CalviNixLink.Owner", "Gets the object (menu, toolbar etc.) containing this command link."), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Owner
		{
			get { return Bar; }
		}


		/// <summary>
		/// Gets the current state of the command link (normal, hot, pressed, open).
		/// </summary>
		[C1Description("CalviNixLink.State", "Gets the current state of the command link (normal, hot, pressed, open)."), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ItemStateEnum State
		{
			get
			{
				return _state;
			}
		}

		/// <summary>
		/// Gets the current index in CommandLinks collection for recent links.
		/// </summary>
		[C1Description("CalviNixLink.Index", "Gets the current index in CommandLinks collection for recent links."), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Index
		{
			get
			{
				return _index;
			}
		}

		/// <summary>
		/// Indicates whether this link is a service link (more, customize, scroll button).
		/// </summary>
		[C1Description("CalviNixLink.IsServiceLink", "Indicates whether this link is a service link (more, customize, scroll button)."), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsServiceLink
		{
			get
			{
				// A link counts as a service link when its command carries the ServiceCommand
				// flag.
				return Command != null && Command.ServiceFlag == ServiceFlagEnum.ServiceCommand;
			}
		}

		/// <summary>
		/// Indicates whether this link is a More link.
		/// </summary>
		[C1Description("CalviNixLink.IsMoreLink", "Indicates whether this link is a More link."), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsMoreLink
		{
			get
			{
				// Service links that host a menu command count as More links, except
				// CalviNixCustomizer instances.
				return IsServiceLink && !(this is CalviNixCustomizer) && Command is CalviNixMenu;
			}
		}

		#endregion

		#region Internal properties

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal CalviNixLinks CommandLinks
		{
			get
			{
				return _commandLinks;
			}
			set
			{
				// Moving the link to another collection runs the recursion check against the new
				// collection's bar. A rejected move leaves the old collection in place.
				if( _commandLinks != value )
				{
					IBarInternal ownerOld = null;
					if( _commandLinks != null )
						ownerOld = _commandLinks.Bar;

					IBarInternal ownerNow = null;
					if( value != null )
						ownerNow = value.Bar;

					if( !CheckCommandMenuRecursion( this, Command, ownerNow ) )
						return;

					_commandLinks = value;
					// OwnerChanged fires only when the effective bar actually differs. Moving
					// between two collections of the same bar raises nothing.
					if( OwnerChanged != null && ownerOld != ownerNow )
						OwnerChanged( this, new OwnerChangedEventArgs( ownerOld, ownerNow ) );
				}
			}
		}

		/// <summary>
		/// Raised by the CommandLinks setter with the old and new bars.
		/// </summary>
		internal event OwnerChangedEventHandler OwnerChanged;

		internal IBarInternal Bar
		{
			get
			{
				// An explicit bar wins. Otherwise the owning collection's bar is used, and null is
				// returned when there is neither.
				if (_bar != null)
					return _bar;
				if (_commandLinks != null)
				{
					return _commandLinks.Bar;
				}
				return null;
			}
			set
			{
				// A rejected bar leaves the setter before any reparenting.
				if (_bar != value)
				{
					if (!CheckCommandMenuRecursion(this, Command, value))
						return;

					_bar = value;
				}
				// Runs even when the value is unchanged, so the nested control is re-parented or
				// detached to match the resulting bar.
				if (_bar != null)
				{
					CommandControlSetParent();
				}
				else
				{
					CommandControlClearParent();
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		static internal String DefaultText
		{
			get
			{
				// Comes from the localized strings. The Command setter compares _text with it to
				// detect placeholder text.
				return Strings.NewCommandText;
			}
		}

		internal bool IsSeparator
		{
			get
			{
				// Compares the effective Text, so a command whose text is "-" also makes the link
				// a separator.
				return Text == c_separatorText;
			}
		}

		internal bool IsCaptionLink
		{
			get
			{
				// Only command-less links on menu-like bars can be captions. For example,
				// "---Group 1---" or "-x-" qualify, while "--" fails the length test and "-" alone
				// is a separator.
				if (_command == null && Bar != null && Bar.BarLikeMenu)
				{
					// caption looks like "---Group 1---"
					string s = Text.Trim();
					if (s.Length > 2)
						return ((s[0] == '-') && (s[s.Length - 1] == '-'));
				}
				return false;
			}
		}
		#endregion

		#region internal methods

		/// <summary>
		/// Changing the state does nothing when the value is the same.
		/// </summary>
		internal void SetState(ItemStateEnum val)
		{
			if (_state != val)
			{
				_state = val;
				CalviNixControl cc = Command as CalviNixControl;
				// Control-hosting commands with HotFrame None never keep the Hot state outside
				// design mode. Hot is stored as Normal.
				if (cc != null && cc.HotFrame == HotFrameEnum.None && !DesignMode)
				{
					if (_state == ItemStateEnum.Hot)
						_state = ItemStateEnum.Normal;
				}
				((CommandLinkAccessibleObject)AccessibilityObject).NotifyClients(val);
			}
		}

		internal Rectangle OutRect
		{
			get
			{
				return _outRect;
			}
		}

		internal Rectangle ArrowRect
		{
			get
			{
				return _arrowRect;
			}
		}

		// true if the link is a parent and the submenu is being shown
		internal bool SubmenuOpened
		{
			get
			{
				// Open means the command has a submenu and the command is on the current popup
				// stack. On a bar in design mode this always reports false.
				bool res = Command.IsParent && CalviNixStack.CurrentStack.Contains(Command);
				if (Bar != null)
					return res && !Bar.DesignMode;

				return res;
			}
		}

		/// <summary>
		/// Gets an old comand
		/// </summary>
		internal CalviNix OldCommand
		{
			get
			{
				return _oldCommand;
			}
		}

		internal int Percent
		{
			get
			{
				return _percent;
			}
		}

		internal System.Windows.Forms.Control ParentControl
		{
			get
			{
				// The bar's hosting control is preferred, then its menu form. Without a bar the
				// result is null.
				System.Windows.Forms.Control parentControl = null;
				if (Bar != null)
				{
					if (Bar.Control != null)
						parentControl = Bar.Control;
					else if (Bar.MenuForm != null)
						parentControl = Bar.MenuForm;
					else
						parentControl = null;
				}
				return parentControl;
			}
		}


		#endregion

		/// <summary>
		/// Worked example with threshold 50: a percent of 60 is recent. A percent of 40 is recent
		/// only when the holder's RecentLinksRunCount exceeds the global run count.
		/// </summary>
		internal bool IsRecent
		{
			get
			{
				// A link counts as recent without a bar or holder, or when the threshold is 100 or
				// more. Otherwise its percent must be above the threshold, or the holder's
				// RecentLinksRunCount must be above CalviNixHolder.s_runCount.
				return ((Bar == null) || 
					(Bar.CommandHolder == null) || 
					Bar.CommandHolder.RecentLinksThreshold >= 100 ||
					(_percent > Bar.CommandHolder.RecentLinksThreshold ||
					Bar.CommandHolder.RecentLinksRunCount > CalviNixHolder.s_runCount));
			}
		}

		/// <summary>
		/// Clearing this makes the next MeasureButton call recompute the size.
		/// </summary>
		internal bool Measured
		{
			get
			{
				return _measured;
			}
			set
			{
				_measured = value;
			}
		}
		/// <summary>
		/// Last size computed by MeasureButton. It stays valid until RefreshBar or the Measured
		/// setter clears the cache.
		/// </summary>
		internal System.Drawing.Size MeasuredSize
		{
			get
			{
				return _measuredSize;
			}
		}

		/// <summary>
		/// These setters let collection code restore or copy statistics. IncClickCount is the
		/// normal writer.
		/// </summary>
		internal int ClickCount
		{
			get
			{
				return _clickCount;
			}
			set
			{
				_clickCount = value;
			}
		}

		internal int ClickOrder
		{
			get
			{
				return _clickOrder;
			}
			set
			{
				_clickOrder = value;
			}
		}

		internal int RunCount
		{
			get
			{
				return _runCount;
			}
			set
			{
				_runCount = value;
			}
		}

		internal bool ClonedForMerge
		{
			get
			{
				return _clonedForMerge;
			}
		}

		/// <summary>
		/// True while a toolbar drag is in progress and the drag is over this link. The draw
		/// methods then paint an insert line.
		/// </summary>
		internal bool OverLink
		{
			get
			{
				return (ToolbarDragControl.DragStarted && ToolbarDragControl.IsOverLink(this));
			}
		}

		internal bool OverArrow
		{
			get
			{
				return _overArrow;
			}
			set
			{
				_overArrow = value;
			}
		}

		/// <summary>
		/// True when this link is the drag source and its bar allows drag and drop.
		/// </summary>
		internal bool MovedLink
		{
			get
			{
				return ToolbarDragControl.IsSourceLink(this) && Bar.AllowDragDrop;
			}
		}

		/// <summary>
		/// Classifies the arrow area. Empty means no arrow, and equal to _outRect means the whole
		/// link is the arrow, as for service links. Anything else is a split drop-down part.
		/// </summary>
		internal ArrowRectEnum ArrowRectKind
		{
			get
			{
				if (_arrowRect.IsEmpty)
					return ArrowRectEnum.None;
				if (_arrowRect == _outRect)
					return ArrowRectEnum.OnlyArrow;
				return ArrowRectEnum.DropDown;
			}
		}

		/// <summary>
		/// Set the value of the Bounds rectangle.
		/// </summary>
		internal void SetBounds(Rectangle r)
		{
			// Replaces the whole bounds. CalcInternalRects must run afterwards to update the
			// sub-rectangles.
			_bounds = r;
		}

		/// <summary>
		/// Set the Width, Height parts of the Bounds rectangle.
		/// </summary>
		internal void SetBoundsSize(int w, int h)
		{
			// Changes only the size, and keeps the location.
			_bounds.Width = w;
			_bounds.Height = h;
		}

		/// <summary>
		/// Set the X, Y parts of the Bounds rectangle.
		/// </summary>
		internal void SetBoundsLocation(int x, int y)
		{
			// Changes only the location, and keeps the size.
			_bounds.X = x;
			_bounds.Y = y;
		}

		/// <summary>
		/// Create a new link for use in menu merge operations.
		/// </summary>
		/// <returns>The new clone.</returns>
		internal CalviNixLink CloneForMerge(bool forMerge = true)
		{
			// The source link remembers a control-hosting command in _oldCommand, so it can still
			// reach the hosted control and its picture.
			if (this.Command is CalviNixControl)
			{
				_oldCommand = Command;
			}
			// The clone is built with the main-link constructor, so it keeps tracking Delimiter.
			// It copies the overrides, but not the usage counters, state or geometry.
			return new CalviNixLink(Command, this)
			{
				_clonedForMerge = forMerge,
				_text = _text,
				_buttonLook = _buttonLook,
				_delimiter = _delimiter,
				_padding = _padding,
				_mergeOrder = _mergeOrder,
				_mergeType = _mergeType,
				_tooltiptext = _tooltiptext
			};
		}

		/// <summary>
		/// Перерасчитывает можно ли отображать картинку для ссылки (нужно для правильной отрисовки в меню).
		/// </summary>
		/// <param name="bar"></param>
		internal void RefreshCanShowImage(IBarInternal bar)
		{
			// Recomputes only the image flag, without a full measure or layout pass.
			_canShowImage = CanShowImage(bar);
		}

        /// <summary>
        /// Prefers the current command's control. A merge source falls back to the control of its
        /// old command.
        /// </summary>
        internal Control NestedControl
		{
			get
			{
				System.Windows.Forms.Control cc = null;
				if (this.Command is CalviNixControl)
				{
					cc = ((CalviNixControl) this.Command).Control;
				}
				if (cc == null && _oldCommand is CalviNixControl)
				{
					cc = ((CalviNixControl) _oldCommand).Control;
				}
				return cc;
			}
		}

		internal bool OldCommandHasControl()
		{
			// True only when the remembered command is a control host with a non-null control.
			return (_oldCommand is CalviNixControl && ((CalviNixControl)_oldCommand).Control != null);
		}

		internal bool HasControl()
		{
			return NestedControl != null;
		}

		internal bool CheckCircularParent()
		{
			System.Windows.Forms.Control parentControl = ParentControl;
			System.Windows.Forms.Control nestedControl = NestedControl;

			// Asks the helper whether making the bar's control the parent of the nested control
			// would create a parenting cycle.
			return MiscHelper.CheckParentingCycle(parentControl, nestedControl);
		}

		internal void CommandControlSetParent()
		{
			// Returns early when there is no control or when a parenting change is already in
			// progress.
			if (!HasControl())
				return;

			if (_settingParent)
				return;

			_settingParent = true;
			try
			{
				System.Windows.Forms.Control parentControl = ParentControl;
				System.Windows.Forms.Control nestedControl = NestedControl;

				// The Parent property is assigned only when it differs, which avoids redundant
				// reparenting events. A null ParentControl makes the control parentless.
				if( nestedControl.Parent != parentControl )
				{
					nestedControl.Parent = parentControl;
				}
			}
			finally
			{
				_settingParent = false;
			}
		}

		/// <summary>
		/// Clears the guard that CommandControlClearParent(false) leaves set, once the caller has
		/// finished its own parenting change.
		/// </summary>
		internal void EndChangingParent()
		{
			_settingParent = false;
		}

		/// <summary>
		/// With restoreSettingFlag false, the guard stays on after removal until EndChangingParent
		/// is called. This blocks reparenting in the meantime.
		/// </summary>
		internal void CommandControlClearParent(bool restoreSettingFlag = true)
		{
			if (!HasControl())
				return;

			if (_settingParent)
				return;

			_settingParent = true;
			try
			{
				System.Windows.Forms.Control nested_control = NestedControl;
				System.Windows.Forms.Control parentControl = ParentControl;
				// Removes the control only when this bar's control currently owns it and that
				// parent is not disposed. Controls placed elsewhere are left alone.
				if (nested_control.Parent != null && nested_control.Parent == parentControl && !nested_control.Parent.IsDisposed)
					parentControl.Controls.Remove(nested_control);
			}
			finally
			{
				if (restoreSettingFlag)
					_settingParent = false;
			}
		}

		/// <summary>
		/// Links on CalviNixMenu bars never get a drop-down arrow. On a main menu only a service
		/// menu command outside any collection does. Elsewhere, a drop-down flag, a submenu or a
		/// menu command qualifies.
		/// </summary>
		internal bool IsCommandLinkDropDown(IBarInternal bar)
		{
			if (bar is CalviNixMenu)
				return false;
			if (bar is C1MainMenu)
				return IsServiceLink && Command is CalviNixMenu && CommandLinks == null;

			return (Command.DropDown ||
				Command.IsParent ||
				Command is CalviNixMenu);
		}

		internal bool IsPointInArrowRect(int x, int y)
		{
			// Hit test against the arrow part computed by CalcInternalRects.
			return _arrowRect.Contains(x, y);
		}

		internal void LinkLocationChanged(Rectangle bounds)
		{
			// Only links with a real command and a nested control are repositioned.
			Control cc = NestedControl;
			if( cc == null || _command == null )
				return;

			if( bounds == Rectangle.Empty )
			{
				// An empty bounds rectangle sends the control to the fixed location (2048, 2048).
				cc.Location = new Point( 2048, 2048 );
			}
			else
			{
				// Moves the control to the location computed during layout, and only when it
				// differs from the current one.
				if( Bar != null && cc.Location != _ctrlBounds.Location )
				{
					cc.Location = _ctrlBounds.Location;

					// On toolbars whose HotFrame is Control, the hot frame follows the control
					// bounds, enlarged by 1 pixel on each side.
					if( Bar is C1ToolBar && ((CalviNixControl)Command).HotFrame == HotFrameEnum.Control )
					{
						_outRect = cc.Bounds;
						_outRect.Inflate( 1, 1 );
					}
				}
			}
		}

		/// <summary>
		/// Computes the link size from image, text, nested control, arrow, delimiter and padding,
		/// in that order. Owner-drawn links can then replace the result, and the result is cached
		/// until RefreshBar.
		/// </summary>
		internal Size MeasureButton(System.Drawing.Graphics g, IBarInternal bar)
		{
			System.Drawing.Size ls = Size.Empty;
			// Invisible links measure as Size.Empty. This result is not cached.
			if (!Visible)
				return ls;

            Control cc = NestedControl;
			// A nested control resized since the last measure forces a new measure even when the
			// cache is valid.
			bool ctrlResized = ( cc != null ) && (cc.Size.Equals(_ctrlBounds.Size) == false );
			if( _measured && !_measuredSize.IsEmpty && !ctrlResized )
				return _measuredSize;

			CommandBarRenderer cbr = bar.Renderer;
			// Reset so that links without text, and separators, report zero text width to
			// CalcInternalRects.
			_textWidth = 0;

			if (!IsSeparator)
			{
				// Separators skip all content sizing and only get delimiter and padding space.
				int fullImgSize = bar.BarAddIn.ItemSize;
				if (!(bar is C1MainMenu) && ParentControl != null)
				{
					// Scaled to the device DPI relative to 96, except on main menus. For example,
					// an item size of 16 at 144 DPI becomes 24.
					fullImgSize = (int)(ParentControl.GetDeviceDPI() / 96d * fullImgSize);
				}
				bool barLikeMenu = bar.BarLikeMenu;
				_canShowImage = CanShowImage(bar);
				// Menu-like bars reserve the image square even when no image is shown, so text
				// stays aligned in a column.
				if (_canShowImage || barLikeMenu)
					ls = new System.Drawing.Size(fullImgSize, fullImgSize);
				if (bar is CalviNixMenu)
				{
					CalviNixMenu mnu = bar as CalviNixMenu;
					int bw = mnu.ImageBarWidth;
					// A positive ImageBarWidth replaces the image square on menus.
					if (bw > 0)
						ls = new System.Drawing.Size(bw, bw);
					if (mnu.SeparateCheckBar)
					{
						// A separate check bar adds a second column. For example, with bw 20 the
						// result is 40 wide by 20 high, and with bw 0 and a 16-pixel item it
						// becomes the current width plus 16.
						if (bw > 0)
							ls = new System.Drawing.Size(ls.Width + bw, bw);
						else
							ls = new System.Drawing.Size(ls.Width + fullImgSize, fullImgSize);
					}
				}
				_canShowText = CanShowText(bar);
				if( _canShowText )
				{
					System.Drawing.Size totalTextSize = this.MeasureText(Text, g, bar);
					_textWidth = totalTextSize.Width;
					ButtonLayoutEnum tl = ButtonLayoutEnum.TextOnRight;
					// Toolbars that are not menu-like use their current layout. Every other bar
					// measures as text on the right.
					if( bar is C1ToolBar && !barLikeMenu )
						tl = ((C1ToolBar)bar).ButtonLayoutCurrent;

					switch( tl )
					{
						case ButtonLayoutEnum.TextBelow:
						case ButtonLayoutEnum.TextAbove:
							// Stacked layouts take the wider of the image and the padded text, and
							// add the text height. For example, an image of 16, text of 40x13 and
							// padding 4/3 give 48x35.
							ls.Width = Math.Max( ls.Width, totalTextSize.Width + bar.BarAddIn.PaddingH * 2 );
							ls.Height += totalTextSize.Height + bar.BarAddIn.PaddingV * 2;
							break;

						case ButtonLayoutEnum.TextOnRight:
						case ButtonLayoutEnum.TextOnLeft:
							// Side-by-side layouts add the padded text width after the image.
							ls.Width += totalTextSize.Width + bar.BarAddIn.PaddingH * 2;
							if( IsCaptionLink )
								ls.Height = totalTextSize.Height + bar.BarAddIn.PaddingV * 2;
							else
								ls.Height = Math.Max( ls.Height, totalTextSize.Height + bar.BarAddIn.PaddingV * 2 );
							break;
					}
				}

				// Cleared on each measure, so links whose control was removed reserve no control
				// space.
				_ctrlRect = Rectangle.Empty;
				_ctrlBounds = Rectangle.Empty;
				if( cc != null )
				{
					System.Drawing.Size linksize = cc.Size;
					_ctrlBounds = cc.Bounds;
					System.Drawing.Rectangle ir = new System.Drawing.Rectangle(0, 0, linksize.Width, linksize.Height);
					// The renderer's out offset shrinks the control rectangle. The shrink is added
					// back, plus 2 and optional padding. For example, an 80x20 control shrunk by 4
					// in each axis gives 86 plus padding by 26.
					System.Drawing.Rectangle cr = cbr.GetOutOffset(this, ir);
					int padding = (_canShowImage || _canShowText) ? bar.BarAddIn.PaddingH : 0;
					linksize.Width += ir.Width - cr.Width + 2 + padding;
					linksize.Height += ir.Height - cr.Height + 2;
					_ctrlRect = new Rectangle(0, 0, linksize.Width, linksize.Height);

					// The control sits beside the image and text, so widths add and the height is
					// the larger of the two.
					ls.Width += linksize.Width;
					ls.Height = Math.Max(ls.Height, linksize.Height);
				}

				// A link is never narrower than the image square. Captions are exempt from the
				// minimum height only.
				ls.Width = Math.Max(ls.Width, fullImgSize);
				if (!IsCaptionLink)
					ls.Height = Math.Max(ls.Height, fullImgSize);

				// Service links get the wide extension arrow, and other drop-down links get the
				// regular arrow width.
				if (IsServiceLink)
					ls.Width += cbr.GetExtArrowWidth();
				else if (IsCommandLinkDropDown(bar))
					ls.Width += cbr.GetArrowWidth();
			}

			// The delimiter takes space along the bar's direction: width on horizontal bars,
			// height on vertical ones.
			int delimiterWidth = cbr.GetDelimiterWidth(bar);
			if (Delimiter || IsSeparator)
			{
				if (bar.BarAddIn.Horizontal)
					ls.Width += delimiterWidth;
				else
					ls.Height += delimiterWidth;
			}

			// add padding
			ls.Width = ls.Width + Padding.Horizontal;
			// Link padding applies to separators as well.
			ls.Height = ls.Height + Padding.Vertical;

			// Owner-drawn links may replace the size through the MeasureLink handler. Whatever the
			// handler returns becomes the cached size.
			if (OwnerDraw)
			{
				int w = ls.Width;
				int h = ls.Height;
				MeasureLinkEventArgs e = new MeasureLinkEventArgs(g, this, w, h);
				bar.OnMeasureLink(bar, e);
				ls = new Size(e.Width, e.Height);
			}
			
			_measured = true;
			_measuredSize = ls;
			return ls;
		}

		/// <summary>
		/// Splits Bounds into the out, image, text, arrow and check rectangles. It also places any
		/// nested control, then lets owner-drawn links adjust the result.
		/// </summary>
		internal void CalcInternalRects(IBarInternal bar)
		{
			_canShowImage = CanShowImage(bar);
			// With no bounds there is nothing to lay out, so every sub-rectangle is cleared.
			if (Bounds.IsEmpty)
			{
				_textRect = Rectangle.Empty;
				_imgRect = Rectangle.Empty;
				_arrowRect = Rectangle.Empty;
				_outRect = Rectangle.Empty;
				_checkRect = Rectangle.Empty;
	
				return;
			}

			CommandBarRenderer cbr = bar.Renderer;

			Rectangle bounds = Bounds;

			int delimiterWidth = cbr.GetDelimiterWidth(bar);
			// Removes the delimiter space that MeasureButton added, on the same axis.
			if (Delimiter || IsSeparator)
			{
				if (bar.BarAddIn.Horizontal)
				{
					bounds.X += delimiterWidth;
					bounds.Width -= delimiterWidth;
				}
				else
				{
					bounds.Y += delimiterWidth;
					bounds.Height -= delimiterWidth;
				}
			}

			// process padding
			bounds.X += Padding.Left;
			// Padding is subtracted after the delimiter, which mirrors the order in which
			// MeasureButton added both.
			bounds.Width -= Padding.Horizontal;
			bounds.Y += Padding.Top;
			bounds.Height -= Padding.Vertical;

			// The renderer decides the frame inset. Every later rectangle is derived from
			// _outRect.
			_outRect = cbr.GetOutOffset(this, bounds);

			if (IsServiceLink)
			{
				// Service links are drawn entirely as an arrow, so they have no text, image or
				// check part.
				_arrowRect = _outRect;
				_textRect = Rectangle.Empty;
				_imgRect = Rectangle.Empty;
				_checkRect = Rectangle.Empty;

				return;
			}
			_arrowRect = Rectangle.Empty;
			int paddingH = bar.BarAddIn.PaddingH;
			bool barLikeMenu = bar.BarLikeMenu;
			int smallImgSize = bar.BarAddIn.ItemSize;
			// Menu-like layout starts with every part covering the full out rectangle, then trims
			// each part.
			if (barLikeMenu)
			{
				_textRect = _outRect;
				_imgRect = _outRect;

				if (!IsSeparator)
				{
					if (bar is CalviNixMenu)
					{
						CalviNixMenu mnu = bar as CalviNixMenu;
						int bw = mnu.ImageBarWidth;
						int realsize = bw > 0 ? bw : smallImgSize;
						// Taller rows center a square image of realsize vertically. Shorter rows
						// use a square of the row height.
						if (_imgRect.Height > realsize)
						{
							_imgRect.Y += (_imgRect.Height - realsize) / 2;
							_imgRect.Size = new Size(realsize, realsize);
						}
						else
						{
							_imgRect.Width = _imgRect.Height;
						}
						if (bar.RightToLeft == RightToLeft.No)
						{
							// Left to right with a check bar: the check column comes first and the
							// image after it. For example, X 0, width 200, realsize 20, item 16,
							// padding 4 and no control give text X 44 and width 140.
							if (mnu.SeparateCheckBar)
							{
								_checkRect = _imgRect;
								_checkRect.Inflate(-1, -1);
								_imgRect.X += realsize;
								_imgRect.Inflate(-1, -1);
								_textRect.X = bounds.X + (realsize * 2) + paddingH;
								_textRect.Width -= ((realsize * 2) + smallImgSize + paddingH + _ctrlRect.Width);
							}
							else
							{
								_imgRect.Inflate(-1, -1);
								_checkRect = _imgRect;
								_textRect.X = bounds.X + realsize + paddingH;
								_textRect.Width -= (realsize + smallImgSize + paddingH + _ctrlRect.Width);
							}
						}
						else
						{
							// Right to left mirrors this. The image and check columns sit at the
							// right edge and the text starts after the control space.
							if (mnu.SeparateCheckBar)
							{
								_imgRect.X = _outRect.Right - realsize * 2;
								_imgRect.Inflate(-1, -1);
								_checkRect = _imgRect;
								_checkRect.X += realsize;
								_textRect.X = bounds.X + _ctrlRect.Width + realsize;
								_textRect.Width -= (realsize * 2) + smallImgSize + paddingH + _ctrlRect.Width;
							}
							else
							{
								_imgRect.X = _outRect.Right - realsize;
								_imgRect.Inflate(-1, -1);
								_checkRect = _imgRect;
								_textRect.X = bounds.X + _ctrlRect.Width + realsize;
								_textRect.Width -= realsize + smallImgSize + paddingH + _ctrlRect.Width;
							}
						}
					}
					else if (bar.RightToLeft == RightToLeft.No)
					{
						// Other menu-like bars use a square image of the row height, at the left
						// edge or at the right edge in right-to-left mode.
						_imgRect.Width = _imgRect.Height;
						_imgRect.Inflate(-1, -1);
						_checkRect = _imgRect;
						_textRect.X = bounds.X + smallImgSize + paddingH;
						_textRect.Width -= (smallImgSize * 2) + paddingH + _ctrlRect.Width;
					}
					else
					{
						_imgRect.Width = _imgRect.Height;
						_imgRect.Inflate(-1, -1);
						_imgRect.X = _outRect.Right - _imgRect.Width;
						_checkRect = _imgRect;
						_textRect.X = bounds.X + smallImgSize + paddingH;
						_textRect.Width -= (smallImgSize * 2) + paddingH + _ctrlRect.Width;
					}

					if (IsCaptionLink)
					{
						// Caption text is only as wide as its measured text.
						_textRect.Width =  _textWidth;
					}
				}
                // CalviNixMenu bars stop here after placing the control. Captions on other
                // menu-like bars return without the owner layout step.
                if (bar is CalviNixMenu)
                {
                    CalcControlLocation();
                    OwnerLayoutLink(bar);
                    return;
                }
                else if (IsCaptionLink)
                {
                    return;
                }
				
			}

			// Button layout works inside the out rectangle minus the space reserved for the nested
			// control.
			bounds = _outRect;
			bounds.Width -= _ctrlRect.Width;

			// The arrow takes the trailing edge, or the left edge in right-to-left mode, and the
			// content area shrinks by its width.
			if (IsCommandLinkDropDown(bar))
			{
				int arrowWidth = cbr.GetArrowWidth();
				if (bar.RightToLeft == RightToLeft.No)
				{
					_arrowRect = new Rectangle(_outRect.Right - arrowWidth, _outRect.Y, 
						arrowWidth, _outRect.Height);
					bounds.Width -= arrowWidth;
				}
				else
				{
					_arrowRect = new Rectangle(_outRect.Left, _outRect.Y, 
						arrowWidth, _outRect.Height);
					bounds.Width -= arrowWidth;
					bounds.X += arrowWidth;
				}
				// Menu-like drop-down links keep the full-width text and image rectangles set
				// above.
				if (barLikeMenu)
				{
					OwnerLayoutLink(bar);
					return;
				}
			}

			// Non-toolbar bars lay out as centered text on the right. Vertical toolbars use their
			// ButtonAlign setting.
			ButtonLayoutEnum tl = ButtonLayoutEnum.TextOnRight;
			StringAlignment align = StringAlignment.Center;
			if (bar is C1ToolBar)
			{
				tl = ((C1ToolBar)bar).ButtonLayoutCurrent;
				if (!((C1ToolBar)bar).Horizontal)
				{
					align = ((C1ToolBar)bar).ButtonAlign;
				}
			}

			int tw = _textWidth;
			// rm is the image side: the item size minus 2, limited by the out rectangle's width
			// and height.
			int rm = smallImgSize - 2;
			rm = Math.Min(rm, _outRect.Width);
			rm = Math.Min(rm, _outRect.Height);

			if (_canShowImage)
			{
				if (tl == ButtonLayoutEnum.TextOnLeft || tl == ButtonLayoutEnum.TextOnRight)
				{
					// When the text sits beside the image (text on the left or right), tw is
					// the combined width. Otherwise the text and the image overlap in width,
					// so tw is the wider of the two.
					tw += rm + paddingH;
				}
				else
				{
					tw = Math.Max(_textWidth, rm);
				}
			}

			// Places the content block. Center splits the spare width, Far pushes it to the end,
			// and Near leaves X unchanged. For example, width 60 with tw 48 adds 6 when centered.
			switch (align)
			{
				case StringAlignment.Center:
					bounds.X += (bounds.Width - tw) / 2;
					break;
				case StringAlignment.Far:
					bounds.X += bounds.Width - tw;
					break;
			}
			// From here on, bounds covers only the content block.
			bounds.Width = tw;

			_imgRect = Rectangle.Empty;
			_textRect = Rectangle.Empty;

			if (_canShowImage)
			{
				if (bar is C1ToolBar)
				{
					// On toolbars the image side is scaled by the control's DPI relative to 96.
					// This happens after tw and bounds were fixed.
					rm = (int) (((IC1StyledControl) bar).Control.GetDeviceDPI() / 96d * rm);
				}
				_imgRect = bounds;
				_imgRect.Size = new Size(rm, rm);
				int ox = bounds.Width;
				int x = 0, y = 0;

				if (!_canShowText)
				{
					// An image without text is centered in the block.
					x = (ox - rm) / 2;
					y = (bounds.Height - rm) / 2;
				}
				else
				{
					switch (tl)
					{
						case ButtonLayoutEnum.TextAbove:
							x = (ox - rm) / 2;
							y = bounds.Height - rm;
							break;
						case ButtonLayoutEnum.TextBelow:
							x = (ox - rm) / 2;
							break;
						case ButtonLayoutEnum.TextOnLeft:
							if (bar.RightToLeft == RightToLeft.No)
							{
								// Text on the left puts the image after the text. For example, ox
								// 60, rm 14, text 30 and padding 4 give x = 6 + 34 = 40.
								x = (ox - rm - _textWidth - paddingH) / 2 + _textWidth + paddingH;
								y = (bounds.Height - rm) / 2;
							}
							else
							{
								x = (ox - rm - _textWidth - paddingH) / 2;
								y = (bounds.Height - rm) / 2;
							}
							break;
						case ButtonLayoutEnum.TextOnRight:
							if (bar.RightToLeft == RightToLeft.No)
							{
								// Text on the right puts the image first. With the same numbers, x
								// = 6.
								x = (ox - rm - _textWidth - paddingH) / 2;
								y = (bounds.Height - rm) / 2;
							}
							else
							{
								if (bar is C1ToolBar && ((bar.TopBar as C1ToolBar).ToolBarStyle == ToolBarStyleEnum.DropDownMenu))
								{
									// Right to left on a drop-down-menu toolbar pins the image
									// against the right side of the out rectangle.
									x = (_outRect.Right - _imgRect.Width - _imgRect.X);
								}
								else
								{
									x = (ox - rm - _textWidth - paddingH) / 2 + _textWidth + paddingH;
								}
								y = (bounds.Height - rm) / 2;
							}
							break;
					}
				}

				// x and y are offsets inside the content block, not absolute positions.
				_imgRect.Offset(x, y);

				if (_canShowText)
				{
					// The text gets the content block minus the image side plus padding, on the
					// side opposite the image.
					_textRect = bounds;
											
					switch (tl)
					{
						case ButtonLayoutEnum.TextAbove:
							_textRect.Height -= rm;
							break;
						case ButtonLayoutEnum.TextBelow:
							_textRect.Y += rm;
							_textRect.Height -= rm;
							break;
						case ButtonLayoutEnum.TextOnLeft:
							if (bar.RightToLeft == RightToLeft.No)
							{
								_textRect.Width -= rm + paddingH;
								_textRect.X += paddingH;
							}
							else
							{
								_textRect.X += rm + paddingH;
								_textRect.Width -= rm + paddingH;
							}
							break;
						case ButtonLayoutEnum.TextOnRight:
							if (bar.RightToLeft == RightToLeft.No)
							{
								_textRect.X += rm +  paddingH;
								_textRect.Width -= rm + paddingH;
							}
							else
							{
								_textRect.Width -= rm + paddingH;

								if (bar is C1ToolBar && ((bar.TopBar as C1ToolBar).ToolBarStyle ==  ToolBarStyleEnum.DropDownMenu))
								{
									// Right to left on a drop-down-menu toolbar shifts the text by
									// the spare width, so it lines up against the image.
									_textRect.X += _outRect.Width - tw;
								}
								else
								{
									_textRect.X += paddingH;
								}
							}
							break;
					}
				}
			}
			else
			{
				if (_canShowText)
				{
					_textRect = bounds;
				}
			}
			// Toolbar controls are positioned now. With HotFrame Control, the frame wraps the
			// control, enlarged by 1 pixel.
			if (Bar is C1ToolBar && Command is CalviNixControl)
			{
				CalviNixControl cc = Command as CalviNixControl;
				CalcControlLocation();

				if (cc.HotFrame == HotFrameEnum.Control)
				{
					_outRect = cc.Control.Bounds;
					_outRect.Inflate(1, 1);
				}
			}
			// Outside menus the check mark reuses the image rectangle.
			_checkRect = _imgRect;
			OwnerLayoutLink(bar);
		}

		private void OwnerLayoutLink(IBarInternal bar)
		{
			// The LayoutLink handler sees the proposed rectangles and control location. Each
			// returned value is accepted only if it lies inside Bounds, and otherwise the computed
			// value is kept.
			if (OwnerDraw)
			{
				Rectangle rcText = _textRect;
				Rectangle rcImg = _imgRect;
				Point ctrlLocation = _ctrlBounds.Location;
				if (HasControl())
					ctrlLocation = NestedControl.Location;
				LayoutLinkEventArgs e = new LayoutLinkEventArgs(this, Bounds, rcText, rcImg, ctrlLocation);
				bar.OnLayoutLink(bar, e);
				if (Bounds.Contains(e.TextRect))
				{
					_textRect = e.TextRect;
				}
				if (Bounds.Contains(e.ImageRect))
				{
					_imgRect = e.ImageRect;
				}
				if (Bounds.Contains(e.ControlLocation))
				{
					_ctrlBounds.Location = e.ControlLocation;
				}
			}
		}

		/// <summary>
		/// Computes where the nested control should go, storing it in _ctrlBounds.Location without
		/// moving the control itself. LinkLocationChanged performs the move.
		/// </summary>
		private void CalcControlLocation()
		{
			if (!HasControl())
				return;
			Control cc = NestedControl;
			System.Drawing.Point hp = _outRect.Location;
			// On menus the control stops one default item size before the right edge, which leaves
			// room for the submenu arrow column.
			int addRight = Bar is CalviNixMenu ? ((ICalviNixBar) Bar).DefaultItemSize : 0;
			if (_canShowImage || _canShowText)
			{
				// With text or an image, the control is right-aligned. For example, out right 200,
				// control width 80, no menu gives X 119.
				hp.X = _outRect.Right - cc.Width - 1 - addRight;
			}
			else
			{
				StringAlignment align = StringAlignment.Center;
				if (Bar is C1ToolBar && !((C1ToolBar) Bar).Horizontal)
				{
					align = ((C1ToolBar) Bar).ButtonAlign;
				}
				switch (align)
				{
					case StringAlignment.Center:
						// A control-only link is centered, or placed at the far end on vertical
						// toolbars set to Far alignment.
						hp.X += (_outRect.Width - cc.Width) / 2;
						break;
					case StringAlignment.Far:
						hp.X = _outRect.Right - cc.Width - 1;
						break;
				}
			}
			// The control is always centered vertically in the out rectangle.
			hp.Y += (_outRect.Height - cc.Height) / 2;
			_ctrlBounds.Location = hp;
		}

		internal bool IsDelimiterVisible(IBarInternal bar)
		{
			// Captions never show a delimiter. Neither does the first visible link on bars that
			// hide the first delimiter.
			if ((!Delimiter && !IsSeparator) || IsCaptionLink)
				return false;
			if (bar.HideFirstDelimiter && bar.VisibleLinks.IndexOf(this) == 0)
				return false;

			return true;
		}

		/// <summary>
		/// Paints a link on any bar. Errors raised while painting are caught, and painting of this
		/// link stops at that point.
		/// </summary>
		internal void DrawCommandLink( System.Drawing.Graphics g, IBarInternal bar )
		{
			try
			{
				_canShowImage = CanShowImage(bar);
				CommandBarRenderer cbr = bar.Renderer;
				bool fDone = false;
				// An OwnerDraw handler that sets Done skips the default content. The arrow,
				// extension and insert line are still drawn below.
				if (OwnerDraw)
				{
					DrawLinkEventArgs e = new DrawLinkEventArgs(g, this, _outRect, fDone);
					bar.OnDrawLink(bar, e);
					fDone = e.Done;
				}

				if (!fDone && !IsServiceLink)
				{
					if (IsDelimiterVisible(bar))
						cbr.DrawCommandDelimiter(this, g);

					if (bar.BarLikeMenu)
					{
						int fullImgWidth = bar.BarAddIn.ItemSize;
						if (bar is CalviNixMenu && ((CalviNixMenu)bar).ImageBarWidth > 0)
						{
							fullImgWidth = ((CalviNixMenu)bar).ImageBarWidth;
						}
						cbr.DrawMenuItemRegion(this, g, _outRect, fullImgWidth);
						// On menu-like bars a checked command shows the check mark instead of its
						// picture.
						if (Command.Checked)
						{
							cbr.DrawCheckMark(this, g, _imgRect);
						}
						else if (_canShowImage && !IsSeparator && !IsCaptionLink)
						{
							cbr.DrawCommandPicture(this, g, _imgRect);
						}
					}
					else
					{
						//skip it for ButtonLookFlags.Control
						if ((ButtonLook & ButtonLookFlags.Control) == 0)
							cbr.DrawCommandRegion(this, g, _outRect, _arrowRect);

						// On other bars the picture is drawn only when layout produced a non-empty
						// image rectangle.
						if (_canShowImage && !_imgRect.IsEmpty)
						{
							cbr.DrawCommandPicture(this, g, _imgRect);
						}
					}

					if (IsCaptionLink)
					{
						cbr.DrawCaptionText(this, g, _textRect);
					}
					else if (_canShowText && !_textRect.IsEmpty)
					{
						cbr.DrawCommandText(this, g, _textRect);
					}
				}

				// Customizer and service links draw the toolbar extension in the arrow rectangle.
				// Drop-down links draw an arrow that is highlighted when the link is hot or
				// checked.
				if (this is CalviNixCustomizer)
				{
					cbr.DrawToolBarExtension(this, g, _arrowRect);
				}
				else if (IsServiceLink)
				{
					cbr.DrawToolBarExtension(this, g, _arrowRect);
				}
				else if (IsCommandLinkDropDown(bar))
				{
					cbr.DrawCommandDropDownArrow(this, g, _arrowRect, ((State == ItemStateEnum.Hot) || Command.Checked));
				}

				// While a drag is over this link, an insert marker is drawn along the link bounds.
				if (OverLink)
				{
					cbr.DrawInsertLine(g, Bounds, CommandBar.Horizontal);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Paints a link in a popup menu. isdown is passed to the renderer's up/down drawing for
		/// service links.
		/// </summary>
		internal void DrawMenuLink( System.Drawing.Graphics g, IBarInternal bar, bool isdown)
		{
			CommandBarRenderer cbr = bar.Renderer;
			bool fDone = false;
			if (OwnerDraw)
			{
				DrawLinkEventArgs e = new DrawLinkEventArgs(g, this, _outRect, fDone);
				bar.OnDrawLink(bar, e);
				fDone = e.Done;
			}
			if (!fDone)
			{
				if (IsDelimiterVisible(bar))
					cbr.DrawCommandDelimiter(this, g);

				bool separateCheck = bar is CalviNixMenu && ((CalviNixMenu)bar).SeparateCheckBar;

				int fullImgWidth = bar.BarAddIn.ItemSize;
				if (bar is CalviNixMenu && ((CalviNixMenu)bar).ImageBarWidth > 0)
				{
					fullImgWidth = ((CalviNixMenu)bar).ImageBarWidth;
				}
				// The item region spans both icon columns when the menu has a separate check bar.
				cbr.DrawMenuItemRegion(this, g, _outRect, separateCheck ? (fullImgWidth * 2) : fullImgWidth);
				if (Command.Checked)
				{
					cbr.DrawCheckMark(this, g, _checkRect);
				}
				// Pictures are skipped in text-only look. A checked item shows its picture only
				// when the check mark has its own column.
				if (Command.HasPicture && !IsSeparator && !IsCaptionLink && ButtonLook != ButtonLookFlags.Text)
				{
					if (separateCheck || !Command.Checked)
					{
						cbr.DrawCommandPicture(this, g, _imgRect);
					}
				}

				if (IsCaptionLink)
				{
					cbr.DrawCaptionText(this, g, _textRect);
				}
				else if (_canShowText && !_textRect.IsEmpty)
				{
					cbr.DrawCommandText(this, g, _textRect);
				}
			}

			// Submenu arrows occupy one item-size column at the trailing edge, or the leading edge
			// in right-to-left mode. This is independent of owner drawing.
			if (Command.IsParent)
			{
				Rectangle rArrow = new Rectangle(_outRect.Right - bar.BarAddIn.ItemSize, _outRect.Top,
					bar.BarAddIn.ItemSize, _outRect.Height);
				if (bar.RightToLeft != RightToLeft.No)
				{
					rArrow = new Rectangle(_outRect.Left, _outRect.Top,
						bar.BarAddIn.ItemSize, _outRect.Height);
				}
				cbr.DrawSubMenuArrow(this, g, rArrow);
			}
			else
			{
				if (IsServiceLink)
				{
					cbr.DrawMenuUpDown(this, _outRect, g, isdown);
				}
			}

			if (OverLink)
			{
				cbr.DrawInsertLine(g, Bounds, CommandBar.Horizontal);
			}
		}

		internal void IncClickCount()
		{
			IBarInternal bar = Bar;

			// Statistics are kept only on bars that hide non-recent links.
			if (bar == null || !bar.HideNonRecentLinks)
				return;

			_clickCount++;
			_runCount = CalviNixHolder.s_runCount;
            // Stores the current global order and then advances it, so later clicks get higher
            // values.
            _clickOrder = CalviNixHolder.s_clickOrder++;

			// A click hides the non-recent links on the owner again.
			if (Command.Owner != null)
				Command.Owner.ShowNonRecentLinks = false;

			// Clicks propagate up through parent links, so the menus leading to this item also
			// become recent.
			if (bar.ParentLink != null)
				bar.ParentLink.IncClickCount();

			// The owning collection recomputes ranks after each click.
			if (CommandLinks != null)
				CommandLinks.CalcRecentRank();
		}

		internal int GetRank()
		{
			// Weights run count, then click order, then click count. For example, 3, 5 and 2 give
			// 300 + 50 + 2 = 352.
			return RunCount * 100 + ClickOrder * 10 + ClickCount;
		}
		internal void Reset()
		{
			_clickCount = _runCount = _clickOrder = 0;
		}

		/// <summary>
		/// Called with the computed percent and recent index. IsRecent reads the percent.
		/// </summary>
		internal void SetPercentAndIndex(int p, int i)
		{
			_percent = p;
			_index = i;
		}

		/// <summary>
		/// Checks if the specified command link can be shown in command holder. 
		/// </summary>
		/// <returns></returns>
		internal static bool CanBeVisible(CalviNixLink cl)
		{
			// Null and invisible links are rejected.
			if (cl == null)
				return false;
			if (!cl.Visible)
				return false;
			if (cl.HasControl())
			{
				System.Windows.Forms.Control cc = cl.NestedControl;
				System.Windows.Forms.Control pc = cl.ParentControl;
				// A link whose control is already parented by some other control cannot be shown
				// on this bar.
				if (cc.Parent != null && cc.Parent != pc)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Получить текущий способ отображения ссылки.
		/// </summary>
		/// <param name="bar"></param>
		/// <returns></returns>
		internal ButtonLookFlags GetCurrentLook(IBarInternal bar)
		{
			// An explicit look is used as is, unless the toolbar enforces its current look.
			// Default resolves per bar: the toolbar's look, text on main menus, or text and image
			// elsewhere.
			ButtonLookFlags bs = ButtonLook;
			if (bs == ButtonLookFlags.Default)
			{
				if (bar is C1ToolBar)
					bs = ((C1ToolBar) bar).ButtonLookCurrent;
				else if (bar is C1MainMenu)
					bs = ButtonLookFlags.Text;
				else
					bs = ButtonLookFlags.TextAndImage;
			}
			else
			{
				if (bar is C1ToolBar && ((C1ToolBar) bar).ButtonLookEnforceCurrent)
				{
					// Force style at run-time.
					bs = ((C1ToolBar) bar).ButtonLookCurrent;
				}
			}
			return bs;
		}

		internal void RefreshBar()
		{
			// No refresh during disposal, including the Command = null call in Dispose.
			if (_disposing)
				return;

			// The cache is cleared even when the bar is not refreshed, so the next measure picks
			// up the change.
			_measured = false;

			if (Bar != null && Bar.CommandHolder != null && !Bar.CommandHolder.Initializing)
			{
				// While the owning collection has suspended updates, only the cache is cleared.
				if (_commandLinks != null && _commandLinks._suspended > 0)
				{
					return;
				}

				Bar.Refresh();
			}
		}

		#region Private methods

		private System.Drawing.Size MeasureText(string text, System.Drawing.Graphics g, IBarInternal bar)
	   {
		   // No bar means no measuring font, so the text measures as Size.Empty.
		   if( bar == null )
			   return Size.Empty;

		   return bar.BarAddIn.MeasureText( text, g );
	   }

		/// <summary>
		/// Will this command's text be visible?
		/// </summary>
		bool CanShowText(IBarInternal bar)
		{
			// An empty text on a link with a control shows no text. Separators never show text.
			// Otherwise the resolved look decides.
			if (Text.Length == 0)
				if ((HasControl()))
					return false;
			if (IsSeparator)
				return false;
			ButtonLookFlags bs = GetCurrentLook(bar);
			return ((bs & ButtonLookFlags.Text) != 0);
		}

		/// <summary>
		/// Will this commands image be visible?
		/// </summary>
		bool CanShowImage(IBarInternal bar)
		{
			// Uses the old merge command's picture when that command hosts a control, or when the
			// current command has no picture.
			bool hasPicture = Command.HasPicture;
			if (OldCommandHasControl())
			{
				hasPicture = _oldCommand.HasPicture;
			}
			else if (!hasPicture && _oldCommand != null)
				hasPicture = _oldCommand.HasPicture;
			// A control-hosting link without a picture reserves no image space. Separators and
			// captions never show one.
			if (!hasPicture && HasControl())
				return false;
			if (IsSeparator || IsCaptionLink)
				return false;
			ButtonLookFlags bs = GetCurrentLook(bar);
			return ((bs & ButtonLookFlags.Image) != 0);
		}

		#endregion

		#region On methods for Events

		/// <summary>
		/// Raises the <see cref="CommandChanged"/> event.
		/// </summary>
		protected virtual void OnCommandChanged(EventArgs e)
		{
			// Each raiser invokes its delegate with this link as the sender, and only when the
			// delegate is non-null.
			if (_commandChangedEvent != null)
			{
				_commandChangedEvent(this, e);
			}
		}
		/// <summary>
		/// Raises the <see cref="TextChanged"/> event.
		/// </summary>
		protected virtual void OnTextChanged(EventArgs e)
		{
			if (_textChangedEvent != null)
			{
				_textChangedEvent(this, e);
			}
		}
		/// <summary>
		/// Raises the <see cref="DelimiterChanged"/> event.
		/// </summary>
		protected virtual void OnDelimiterChanged(EventArgs e)
		{
			if (_delimiterChangedEvent != null)
			{
				_delimiterChangedEvent(this, e);
			}
		}
		/// <summary>
		/// Raises the <see cref="ButtonLookChanged"/> event.
		/// </summary>
		protected virtual void OnButtonLookChanged(EventArgs e)
		{
			if (_buttonLookChangedEvent != null)
			{
				_buttonLookChangedEvent(this, e);
			}
		}
		/// <summary>
		/// Raises the <see cref="AlwaysRecentChanged"/> event.
		/// </summary>
		protected virtual void OnAlwaysRecentChanged(EventArgs e)
		{
			if (_alwaysRecentChangedEvent != null)
			{
				_alwaysRecentChangedEvent(this, e);
			}
		}
		/// <summary>
		/// Raises the <see cref="ToolTipChanged"/> event.
		/// </summary>
		protected virtual void OnToolTipChanged(EventArgs e)
		{
			if (_toolTipChangedEvent != null)
			{
				_toolTipChangedEvent(this, e);
			}
		}
		/// <summary>
		/// Raises the <see cref="MergeTypeChanged"/> event.
		/// </summary>
		protected virtual void OnMergeTypeChanged(EventArgs e)
		{
			if (_mergeTypeChangedEvent != null)
			{
				_mergeTypeChangedEvent(this, e);
			}
		}
		/// <summary>
		/// Raises the <see cref="MergeOrderChanged"/> event.
		/// </summary>
		protected virtual void OnMergeOrderChanged(EventArgs e)
		{
			if (_mergeOrderChangedEvent != null)
			{
				_mergeOrderChangedEvent(this, e);
			}
		}
		/// <summary>
		/// Raises the <see cref="NewColumnChanged"/> event.
		/// </summary>
		protected virtual void OnNewColumnChanged(EventArgs e)
		{
			if (_newColumnChangedEvent != null)
			{
				_newColumnChangedEvent(this, e);
			}
		}

		#endregion

		/// <summary>
		/// Returns false when linking cmd into bar would put a menu inside itself. The check walks
		/// upward through the bar of every link in bm.LinkedCommandLinks and compares each bar with
		/// cmd.
		/// </summary>
		internal static bool CheckCommandMenuRecursion(CalviNixLink cl, CalviNix cmd, ICalviNixBar bar)
		{
			CalviNixMenu cm = cmd as CalviNixMenu;
			CalviNixMenu bm = bar as CalviNixMenu;
			// If either the command or the bar is not a CalviNixMenu, no cycle can form and the
			// link is always accepted.
			if (cm == null || bm == null)
				return true;
			// A menu linked into itself is reported to the user with a message box and rejected.
			if (bm == cm)
			{
				MessageBox.Show(Strings.LinkRecursion);
				return false;
			}
			// If any link in the list lives on a bar that equals cmd, the recursive call finds bm
			// == cm and the whole check fails.
			foreach (CalviNixLink linkChild in bm.LinkedCommandLinks)
			{
				if (!CheckCommandMenuRecursion(linkChild, cmd, linkChild.Bar))
					return false;
			}
			return true;
		}

        #region this is a hook for tests

        /// <summary>
        /// Used internally for tests. Do not use it.
        /// It opens the the submenu of the link.
        /// </summary>
        /// <param>
        /// true - open submenu recursively
        /// </param>
        public void OpenSubmenu(bool allTree = false)
        {
            // Acts only for menu commands on a bar. Inside a parent menu it needs allTree and
            // first opens the submenu of the parent menu's first linked command link, recursively.
            if ((Command is CalviNixMenu) && Owner is IBarInternal)
            {
                if(Owner is CalviNixMenu)
                {
                    var parentmenu = Owner as CalviNixMenu;
                    if (allTree && parentmenu.LinkedCommandLinks.Count > 0)
                    {
                        (parentmenu.LinkedCommandLinks[0] as CalviNixLink).OpenSubmenu(allTree);
                    }
                    else
                        return;

                }
                // Marks this link current and invokes it programmatically, which opens its
                // submenu.
                Bar.BarAddIn.CurrentCL = this;
                Bar.BarAddIn.InvokeCommandLink(this, BarAddIn.InvokedBy.Programmatically);
            }
        }

        /// <summary>
        /// Used internally for tests. Do not use it.
        /// It closes the the submenu of the link.
        /// </summary>
        public void CloseSubmenu()
        {
            if ((Command is CalviNixMenu) && Owner is IBarInternal)
            {
                // Closes one popup level only when this link's submenu is open.
                if (this.SubmenuOpened)
                    Bar.BarAddIn.PopDownOne(false);
            }
        }

        #endregion
    }
}
