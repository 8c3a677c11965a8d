namespace C1.Win.Command
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using Localization;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Reflection;

	/// <summary>
	/// Base class for all commands - items that can be invoked by the user.
	/// </summary>
	[ToolboxItem(false)]
	[DesignerCategory("Component")]
	[DesignTimeVisible(false)]
	[TypeConverter(typeof(CalviNix.TypeConverter))]
	[Designer("C1.Win.Command.Design.CalviNixDesigner")]
	[DefaultEvent("Click")]
	[C1Description("CalviNix", "Executable command without a submenu. Base class for all commands.")]
	#region ** class CalviNix
	public class CalviNix : Component
	{
		public static readonly CalviNix Empty;
		/// <summary>
		/// The static constructor builds the shared read-only Empty command; every setter that
		/// calls CheckNonEmpty throws on it once this constructor has run.
		/// </summary>
		static CalviNix()
		{
			// create the empty command
			Empty = new CalviNix();
			// Empty is set up through the fields, not the properties, because the property setters
			// call CheckNonEmpty, which is satisfied here only while Empty still holds null; using
			// fields keeps Empty's setup independent of that ordering.
			Empty._enabled = false;
			Empty._text = Localization.Strings.EmptyCommandText;

			// retrieve empty icon
			Assembly assembly = Assembly.GetAssembly(typeof(CalviNix));
			Empty._icon = new Icon(assembly.GetManifestResourceStream("C1.Win.Command.Resources.Empty.ico"));

			// init flags
			new ShortcutHelper();
		}

		/// <summary>
		/// Default constructor.
		/// </summary>
		public CalviNix() { }
		
		/// <summary>
		/// Creates a command that is merged with the specified command.
		/// </summary>
		/// <param name="mergeCommand">Command that receives the events first.</param>
		internal CalviNix(CalviNix mergeCommand) 
		{
			_mergeCommand = mergeCommand;
		}

		/// <summary>
		/// Clean-up internal data structures.
		/// </summary>
		/// <param name="disposing">True if disposing</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Each link popped off the stack has its Command set to null so menus holding the
				// link do not keep this command alive. Clear then runs on an already empty stack.
				while (_linkedCommandLinks.Count > 0)
				{
					// clear references to this command because we don't
					// want the ContextMenu to retain them in memory
					(_linkedCommandLinks.Pop() as CalviNixLink).Command = null;
				}
				_linkedCommandLinks.Clear();

				_owner = null;
			}
			base.Dispose(disposing);
		}

		private C1Stack _linkedCommandLinks = new C1Stack();

		// those are explicitly initialized because they return the default value
		private string _text = string.Empty;
		private string _name = string.Empty;
		private string _toolTipText = string.Empty;
		private string _category = string.Empty;
		private bool _visible = true; 
		private bool _enabled = true;
		private bool _showShortcut = true;
		private bool _showTextAsToolTip = true;
		private string _shortcutText	= string.Empty;
		private int _imageIndex = -1;
		private Color _imageTransparentColor = Color.Empty;
		private CalviNixHolder _owner;
		
		internal void SetOwner(CalviNixHolder owner)
		{
			_owner = owner;
			// At run time an unnamed command gets a generated name from the owner's current
			// command count. If this runs before the command is added, the first command is named
			// runcmd_0.
			if (!DesignMode && _name == string.Empty && _owner != null)
				_name = "runcmd_" + _owner.Commands.Count.ToString();
		}

		protected internal virtual void AddCommandLink(CalviNixLink cl)
		{
			// A link already in the stack is not added twice, and no second CommandLinkAdded event
			// is raised for it.
			if (!_linkedCommandLinks.Contains((object)cl))
			{
				_linkedCommandLinks.Push(cl);
				OnCommandLinkAdded(new CommandLinkEventArgs(cl));
			}
		}

		protected internal virtual void RemoveCommandLink(CalviNixLink cl)
		{
			if (_linkedCommandLinks.Contains((object)cl))
			{
				_linkedCommandLinks.Remove(cl);
				OnCommandLinkRemoved(new CommandLinkEventArgs(cl));
			}
		}
		
		internal bool HasPicture { get { return (Image != null || Icon != null); } }

		internal bool Virgin
		{
			get { return _virgin; }
			set { _virgin = value; }
		}
		private bool _virgin;

		/// <summary>
		/// Gets LinkedCommandLinks collection.
		/// </summary>
		internal C1Stack LinkedCommandLinks
		{
			get { return _linkedCommandLinks; }
		}
		/// <summary>
		/// Gets or sets the service flag.
		/// </summary>
		internal ServiceFlagEnum ServiceFlag 
		{ 
			get { return _serviceFlag; } 
			set { _serviceFlag = value; } 
		}
		/// <summary>
		/// Gets whether this is the empty command.
		/// </summary>
		internal bool IsCommandEmpty
		{
			// A command also counts as empty when it is disabled and carries the empty-command
			// text, so a copy made with AssignFrom from Empty is treated like Empty even though it
			// is a different instance.
			get { return (this == CalviNix.Empty) || ((!_enabled) && (_text == Localization.Strings.EmptyCommandText)); }
		}

		/// <summary>
		/// Gets or sets the color to treat as transparent in a image.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("CalviNix.ImageTransparentColor", "Gets or sets the color to treat as transparent in a image.")]
		public Color ImageTransparentColor
		{
			get { return _imageTransparentColor; }
			set
			{
				if (value != _imageTransparentColor)
				{
					_imageTransparentColor = value;
					RefreshBars(true);
				}
			}
		}

		/// <summary>
		/// Gets the color to treat as transparent in this image.
		/// </summary>
		internal Color GetImageTransparentColor()
		{
			// An explicit color wins. Otherwise a Bitmap uses its bottom-left pixel, and an
			// ImageList image uses the holder's color.
			if (_imageTransparentColor != Color.Empty)
				return _imageTransparentColor;
			// If bitmap is done by setting Image property.
			if (_image is Bitmap)
				return ((Bitmap)_image).GetPixel(0, _image.Height - 1);
			// If image is done by image index.
			if (_imageIndex >= 0 && _owner != null)
				return _owner.ImageTransparentColor;
			// If no image given.
			return Color.Transparent;
		}

		/// <summary>
		/// States if ImageTransparentColor needs to be serialized
		/// (called at run-time by CodeDom serializers).
		/// </summary>
		/// <returns>True if the ImageTransparentColor needs serialization.</returns>
		protected bool ShouldSerializeImageTransparentColor()
		{
			return _imageTransparentColor != Color.Empty;
		}
		
		/// <summary>
		/// Resets the ImageTransparentColor to its default value.
		/// </summary>
		protected void ResetImageTransparentColor()
		{
			ImageTransparentColor = Color.Empty;
		}		
		
		/// <summary>
		/// Gets the CalviNixHolder containing this command.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[DefaultValue(null)]
		[C1Description("CalviNix.Owner", "CalviNixHolder containing this command.")]
		public CalviNixHolder Owner { get { return _owner; } }

		/// <summary>
		/// Default text for new items of this type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("CalviNix.DefaultText", "Default text for new items of this type.")]
		public virtual string DefaultText 
		{ 
			get { return Localization.Strings.NewCommandText; }
		}

		/// <summary>
		/// Gets or sets the text of the command.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Always)]
		[C1Category("Appearance")]
		[DefaultValue("")]
		[C1Description("CalviNix.Text", "Gets or sets the text of the command.")]
		[Localizable(true)]
		public string Text 
		{ 
			get { return _text; } 
			set 
			{ 
				// Virgin is cleared even when the value does not change, so any assignment counts
				// as a user edit.
				CheckNonEmpty();
				Virgin = false;
				if (_text != value)
				{
					// A null value is stored as an empty string, so Text never returns null.
					_text = (value == null) ? string.Empty : value;
					RefreshBars(true);
					OnTextChanged(EventArgs.Empty); 
				}
			} 
		}

		/// <summary>
		/// Gets or sets the name of the command. 
		/// </summary>
		[Browsable(false)]
		[DefaultValue("")]
		[C1Description("CalviNix.Name", "Gets or sets the name of the command.")]
		public string Name
		{
			// While the command is sited, the site name always overrides the stored name.
			get
			{
				// get the name from the site
				if (Site != null) 
					_name = Site.Name;
				// prevent NULLs
				if (_name == null) 
					_name = string.Empty;
				// return the name
				return _name;
			}
			set
			{
				CheckNonEmpty();
				if (_name != value)
				{
					// set the name
					_name = (value == null) ? string.Empty : value;

					// remove spaces
					_name = _name.Replace(" ", "_");

					// notify the site
					if (Site != null) 
						Site.Name = _name;
				}
			}
		}

		/// <summary>
		/// Gets or sets the tool tip text.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Always)]
		[C1Category("Appearance")]
		[DefaultValue("")]
		[C1Description("CalviNix.ToolTipText", "Gets or sets the tool tip text.")]
		[Localizable(true)]
		public string ToolTipText 
		{ 
			get { return _toolTipText; } 
			set 
			{ 
				CheckNonEmpty();
				Virgin = false;
				if (_toolTipText != value)
				{
					_toolTipText = (value == null) ? string.Empty : value;
					OnToolTipChanged(EventArgs.Empty); 
				}
			} 
		}
		
		/// <summary>
		/// Gets or sets the command category.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Always)]
		[C1Category("Behavior")]
		[DefaultValue("")]
		[C1Description("CalviNix.Category", "Gets or sets the command category.")]
		[Localizable(true)]
		public string Category 
		{ 
			// Category may hold null internally, because its setter stores the value as given, but
			// the getter returns an empty string instead.
			get { return _category == null ? string.Empty : _category; } 
			set 
			{
				CheckNonEmpty();
				Virgin = false;
				if (_category != value)
				{
					_category = value;
					OnCategoryChanged(EventArgs.Empty); 
				}
			} 
		}

		/// <summary>
		/// Gets or sets the command visibility.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Always)]
		[C1Category("Behavior")]
		[DefaultValue(true)]
		[C1Description("CalviNix.Visible", "Gets or sets the command visibility.")]
		public bool Visible
		{
			get { return _visible; }
			set
			{
				if (_visible != value)
				{
					SetBoolean(ref _visible, value);
					OnVisibleChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the command is enabled.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Always)]
		[C1Category("Behavior")]
		[DefaultValue(true)]
		[C1Description("CalviNix.Enabled", "Gets or sets whether the command is enabled.")]
		public virtual bool Enabled
		{
			get { return _enabled; }
			set
			{
				CheckNonEmpty();
				Virgin = false;
				if (_enabled != value)
				{
					_enabled = value;
					OnEnabledChanged(EventArgs.Empty);
					InvalidateBars();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the command is checked.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Always)]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		[C1Description("CalviNix.Checked", "Gets or sets whether the command is checked.")]
		public bool Checked
		{
			get 
			{ 
				return _checked; 
			}
			set
			{
				CheckNonEmpty();
				Virgin = false;
				if (_checked != value)
				{
					_checked = value;
					OnCheckedChanged(new CheckedChangedEventArgs(_checked)); 
					InvalidateBars();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the command is pressed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Always)]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		[C1Description("CalviNix.Pressed", "Gets or sets whether the command is pressed.")]
		public bool Pressed
		{
			get { return _pressed; }
			set
			{
				CheckNonEmpty();
				Virgin = false;
				if (_pressed != value)
				{
					_pressed = value;
					OnPressedChanged(EventArgs.Empty);
					InvalidateBars();
				}
			}
		}
		
		/// <summary>
		/// Gets or sets whether the command has a drop down arrow when it is in a toolbar.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Always)]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		[C1Description("CalviNix.DropDown", "Gets or sets whether the command has a drop down arrow when it is in a toolbar.")]
		public bool DropDown
		{
			get { return _dropDown; }
			set
			{
				CheckNonEmpty();
				Virgin = false;				
				SetBoolean(ref _dropDown, value);
				RefreshBars(true);
			}
		}
		
		/// <summary>
		/// If true, the Checked property value is toggled automatically when 
		/// this command is invoked.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Always)]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		[C1Description("CalviNix.CheckAutoToggle", "If true, the Checked property value is toggled automatically when this command is invoked.")]
		public bool CheckAutoToggle
		{
			get { return _checkAutoToggle; }
			set 
			{ 
				CheckNonEmpty(); 
				Virgin = false;
				_checkAutoToggle = value; 
			} 
		}

		/// <summary>
		/// Gets or sets the keyboard shortcut associated with the command.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Always)]
		[C1Category("Behavior")]
		[DefaultValue(Shortcut.None)]
		[Localizable(true)]
		[TypeConverter(typeof(EnumConverter))]
		[C1Description("CalviNix.Shortcut", "Gets or sets the keyboard shortcut associated with the command.")]
		public Shortcut Shortcut
		{
			get { return _shortcut; }
			set
			{
				CheckNonEmpty();
				Virgin = false;
				if (_shortcut != value)
				{
					// The old shortcut is passed to the owner so it can update its shortcut lookup
					// from the old key to the new one.
					Shortcut old = _shortcut;
					_shortcut = value;
					RefreshBars(true);
					if (_owner != null)
						_owner.OnCommandShortcutChanged(this, old);
				}
			}
		}

		/// <summary>
		/// Gets or sets the shortcut text associated with the command.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Localizable(true)]
		[C1Category("Behavior")]
		[C1Description("CalviNix.ShortcutText", "Gets or sets the shortcut text associated with the command.")]
		public string ShortcutText
		{
			get { return _shortcutText; }
			set
			{
				// ShortcutText does not call CheckNonEmpty, so unlike most setters it can change
				// Empty.
				Virgin = false;
				if (_shortcutText != value)
				{
					_shortcutText = value;
					RefreshBars(true);
				}
			}
		}
		/// <summary>
		/// Indicates whether the shortcut for this command will be shown.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Always)]
		[C1Category("Behavior")]
		[DefaultValue(true)]
		[C1Description("CalviNix.ShowShortcut", "Indicates whether the shortcut for this command will be shown.")]
		public bool ShowShortcut
		{
			get { return _showShortcut; }
			set
			{
				CheckNonEmpty();
				Virgin = false;
				if (_showShortcut != value)
				{
					SetBoolean(ref _showShortcut, value);
					OnShowShortcutChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Indicates whether this command's text will be shown as tooltip.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Always)]
		[C1Category("Behavior")]
		[DefaultValue(true)]
		[C1Description("CalviNix.ShowTextAsToolTip", "Indicates whether this command's text will be shown as tooltip.")]
		public bool ShowTextAsToolTip
		{
			get { return _showTextAsToolTip; }
			set
			{
				CheckNonEmpty();
				Virgin = false;
				if (_showTextAsToolTip != value)
				{
					SetBoolean(ref _showTextAsToolTip, value);
					OnShowTextAsToolTipChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the command icon.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Always)]
		[C1Category("Appearance")]
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("CalviNix.Icon", "Gets or sets the command icon.")]
		public Icon Icon
		{
			get { return _icon; }
			set
			{
				CheckNonEmpty();
				Virgin = false;
				if (_icon != value)
				{
					_icon = value;
					// Icon, Image and ImageIndex exclude each other: setting any one of them to a
					// real value clears the other two. Setting one to null or -1 leaves the others
					// alone.
					if (_icon != null)
					{
						_image = null;
						_imageIndex = -1;
					}
					RefreshBars(true);
					OnImageChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// States if Icon needs to be serialized
		/// (called at run-time by CodeDom serializers).
		/// </summary>
		/// <returns>True if the Icon needs serialization.</returns>
		protected bool ShouldSerializeIcon()
		{
			return _icon != null;
		}
		
		/// <summary>
		/// Resets the Icon to its default value.
		/// </summary>
		protected void ResetIcon()
		{
			Icon = null;
		}

		/// <summary>
		/// Gets or sets the index of the command image (in CalviNixHolder.ImageList).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Always)]
		[C1Category("Appearance")]
		[DefaultValue(-1)]
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("CalviNix.ImageIndex", "Gets or sets the index of the command image (in CalviNixHolder.ImageList).")]
		public int ImageIndex
		{
			get { return _imageIndex; }
			set
			{
				CheckNonEmpty();
				Virgin = false;
				if (_imageIndex != value)
				{
					_imageIndex = value;
					if (_imageIndex != -1)
					{
						_icon = null;
						_image = null;
					}
					RefreshBars(true);
					OnImageChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the command image.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Always)]
		[C1Category("Appearance")]
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("CalviNix.Image", "Gets or sets the command image.")]
		public Image Image 
		{ 
			// An Image set directly wins over ImageIndex. An index that is out of range, or
			// missing an owner or ImageList, gives null rather than throwing.
			get 
			{ 
				// return the bitmap if any
				if (_image != null) 
					return _image;

				// do we have an owner?
				if (Owner != null && Owner.ImageList != null && _imageIndex >= 0)
					if (_imageIndex < Owner.ImageList.Images.Count)
						return Owner.ImageList.Images[_imageIndex];

				// no image
				return null;
			} 
			set 
			{ 
				CheckNonEmpty();
				Virgin = false;
				if (_image != value)
				{
					_image = value;
					if (_image != null)
					{
						_icon = null;
						_imageIndex = -1;
					}
					RefreshBars(true);
					OnImageChanged(EventArgs.Empty);
				}
			} 
		}
		/// <summary>
		/// States if Image needs to be serialized
		/// (called at run-time by CodeDom serializers).
		/// </summary>
		/// <returns>True if the Image needs serialization.</returns>
		protected bool ShouldSerializeImage()
		{
			return _image != null;
		}
		
		/// <summary>
		/// Resets the Image to its default value.
		/// </summary>
		protected void ResetImage()
		{
			Image = null;
		}
		
		/// <summary>
		/// Arbitrary data that can be associated with the command.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Always)]
		[C1Category("Behavior")]
		[DefaultValue(null)]
		[C1Description("CalviNix.UserData", "Arbitrary data that can be associated with the command.")]
		[TypeConverter(typeof(StringConverter))]
		public object UserData 
		{ 
			get { return _userData;}
			set
			{
				CheckNonEmpty();
				Virgin = false;
				_userData = value;
			}
		}

		/// <summary>
		/// Check whether this command is a root command (and cannot be added to other commands).
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool IsParent	{ get { return false; } }

		/// <summary>
		/// Gets command's mnemonic based on the text contents.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public char Mnemonic
		{
			get
			{
				int i = Text.IndexOf('&');
				// A doubled "&&" is a literal ampersand, not a mnemonic. Only the first '&' is
				// examined, so "A&&&B" yields no mnemonic.
				if (i >= 0 && i + 1 < Text.Length && Text[i+1] != '&')
					return Text[i+1];
				// Zero means the text has no mnemonic.
				return (char)0;
			}
		}

		/// <summary>
		/// Gets or sets the C1ContextMenu component associated with this command.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("CalviNix.C1ContextMenu", "Gets or sets the C1ContextMenu component associated with this command.")]
		public C1ContextMenu C1ContextMenu
		{
			get
			{
				return _contextMenu;
			}
			set
			{
				if (_contextMenu == value)
					return;
				// check recursion
				if (value != null)
					foreach (CalviNixLink cl in _linkedCommandLinks)
						if (!CalviNixLink.CheckCommandMenuRecursion(cl, value, cl.Bar))
							return;
				// apply
				_contextMenu = value;
			}
		}

		/// <summary>
		/// States if C1ContextMenu needs to be serialized
		/// (called at run-time by CodeDom serializers).
		/// </summary>
		/// <returns>True if the C1ContextMenu needs serialization.</returns>
		protected bool ShouldSerializeC1ContextMenu()
		{
			return _contextMenu != null;
		}
		
		/// <summary>
		/// Resets the C1ContextMenu to its default value.
		/// </summary>
		protected void ResetC1ContextMenu()
		{
			_contextMenu = null;
		}

		private bool _checked, _pressed, _dropDown, _checkAutoToggle;
		private Shortcut _shortcut;
		private Icon _icon;
		private Image _image;
		private object _userData;
		private ServiceFlagEnum _serviceFlag;
		private C1ContextMenu _contextMenu;
		private readonly CalviNix _mergeCommand;

		/// <summary>
		/// Perform Click over this command externally.
		/// </summary>
		public virtual void Invoke(ClickEventArgs e)
		{
			// A disabled command ignores Invoke completely: it does not toggle Checked and raises
			// no Click event.
			if (!Enabled)
				return;

			// Checked toggles before Click handlers run, so they see the new state.
			if (_checkAutoToggle)
				Checked = !Checked;
			OnClick(e);

			// The holder receives its command-click notification after this command's own Click
			// handlers.
			if (_owner != null)
				_owner.OnCommandClick(new CommandClickEventArgs(this, e));
		}

		/// <summary>
		/// Simulate click.
		/// </summary>
		public void PerformClick()
		{
			Invoke(ClickEventArgs.Empty);
		}

		/// <summary>
		/// Simulate select.
		/// </summary>
		public void PerformSelect()
		{
			OnSelect(EventArgs.Empty);
		}

		/// <summary>
		/// Simulate command state query.
		/// </summary>
		public void StateQuery()
		{
			if (_commandStateQueryEvent != null)
			{
				CommandStateQueryEventArgs e = new CommandStateQueryEventArgs();
				// The args start with the current state, so handlers that leave a field alone
				// cause no change and no change event.
				bool oldVisible = e.Visible = Visible;
				bool oldEnabled = e.Enabled = Enabled;
				bool oldChecked = e.Checked = Checked;
				bool oldPressed = e.Pressed = Pressed;
				OnCommandStateQuery(e);
				// A property is copied from the query args only if no handler already changed that
				// property directly during the query. If a handler set Enabled itself, that value
				// wins over e.Enabled.
				if (Visible == oldVisible)
					Visible = e.Visible;
				if (Enabled == oldEnabled)
					Enabled = e.Enabled;
				if (Checked == oldChecked)
					Checked = e.Checked;
				if (Pressed == oldPressed)
					Pressed = e.Pressed;
			}
		}

		/// <summary>
		/// Event fired when the command is invoked by the user.
		/// </summary>
		[C1Description("CalviNix.Click", "Event fired when the command is invoked by the user.")]
		public event ClickEventHandler Click { add { _clickEvent += value; } remove { _clickEvent -= value; } }
		/// <summary>
		/// Event fired when the command is selected by the user.
		/// </summary>
		[C1Description("CalviNix.Select", "Event fired when the command is selected by the user.")]
		public event EventHandler Select { add { _selectEvent += value; } remove { _selectEvent -= value; } }
		/// <summary>
		/// Event fired when the Checked property has changed.
		/// </summary>
		[C1Description("CalviNix.CheckedChanged", "Event fired when the Checked property has changed.")]
		public event CheckedChangedEventHandler CheckedChanged { add { _checkedChangedEvent += value; } remove { _checkedChangedEvent -= value; } }
		/// <summary>
		/// Event fired when the Pressed property has changed.
		/// </summary>
		[C1Description("CalviNix.PressedChanged", "Event fired when the Pressed property has changed.")]
		public event EventHandler PressedChanged { add { _pressedChangedEvent += value; } remove { _pressedChangedEvent -= value; } }
		/// <summary>
		/// Event fired when the command state has to be verified.
		/// </summary>
		[C1Description("CalviNix.CommandStateQuery", "Event fired when the command state has to be verified.")]
		public event CommandStateQueryEventHandler CommandStateQuery { add { _commandStateQueryEvent += value; } remove { _commandStateQueryEvent -= value; } }
		/// <summary>
		/// Event fired after a command link was linked to this command.
		/// </summary>
		[C1Description("CalviNix.CommandLinkAdded", "Event fired after a command link was linked to this command.")]
		public event CommandLinkEventHandler CommandLinkAdded { add { _commandLinkAddedEvent += value; } remove { _commandLinkAddedEvent -= value; } }
		/// <summary>
		/// Event fired after a command link was unlinked from this command.
		/// </summary>
		[C1Description("CalviNix.CommandLinkRemoved", "Event fired after a command link was unlinked from this command.")]
		public event CommandLinkEventHandler CommandLinkRemoved { add { _commandLinkRemovedEvent += value; } remove { _commandLinkRemovedEvent -= value; } }
		/// <summary>
		/// Event fired when the Text property of command is changed.
		/// </summary>
		[C1Description("CalviNix.TextChanged", "Event fired when the Text property of command is changed.")]
		public event EventHandler TextChanged { add { _textChangedEvent += value; } remove { _textChangedEvent -= value; } }
		/// <summary>
		/// Event fired when the Image or ImageIndex or Icon property of command is changed.
		/// </summary>
		[C1Description("CalviNix.ImageChanged", "Event fired when the Image or ImageIndex or Icon property of command is changed.")]
		public event EventHandler ImageChanged { add { _imageChangedEvent += value; } remove { _imageChangedEvent -= value; } }
		/// <summary>
		/// Event fired when the Enabled property of command is changed.
		/// </summary>
		[C1Description("CalviNix.EnabledChanged", "Event fired when the Enabled property of command is changed.")]
		public event EventHandler EnabledChanged { add { _enabledChangedEvent += value; } remove { _enabledChangedEvent -= value; } }
		/// <summary>
		/// Event fired when the Visible property of command is changed.
		/// </summary>
		[C1Description("CalviNix.VisibleChanged", "Event fired when the Visible property of command is changed.")]
		public event EventHandler VisibleChanged { add { _visibleChangedEvent += value; } remove { _visibleChangedEvent -= value; } }
		/// <summary>
		/// Event fired when the Category property of command is changed.
		/// </summary>
		[C1Description("CalviNix.CategoryChanged", "Event fired when the Category property of command is changed.")]
		public event EventHandler CategoryChanged { add { _categoryChangedEvent += value; } remove { _categoryChangedEvent -= value; } }
		/// <summary>
		/// Event fired when the ToolTip property of command is changed.
		/// </summary>
		[C1Description("CalviNix.ToolTipChanged", "Event fired when the ToolTip property of command is changed.")]
		public event EventHandler ToolTipChanged { add { _toolTipChangedEvent += value; } remove { _toolTipChangedEvent -= value; } }
		/// <summary>
		/// Event fired when the ShowShortcut property of command is changed.
		/// </summary>
		[C1Description("CalviNix.ShowShortcutChanged", "Event fired when the ShowShortcut property of command is changed.")]
		public event EventHandler ShowShortcutChanged { add { _showShortcutChangedEvent += value; } remove { _showShortcutChangedEvent -= value; } }
		/// <summary>
		/// Event fired when the ShowTextAsToolTip property of command is changed.
		/// </summary>
		[C1Description("CalviNix.ShowTextAsToolTipChanged", "Event fired when the ShowTextAsToolTip property of command is changed.")]
		public event EventHandler ShowTextAsToolTipChanged { add { _showTextAsToolTipChangedEvent += value; } remove { _showTextAsToolTipChangedEvent -= value; } }
		/// <summary>
		/// Event fired when the drop down arrow is clicked on the toolbar button.
		/// </summary>
		[C1Description("CalviNix.DropDownClicked", "Event fired when the drop down arrow is clicked on the toolbar button.")]
		public event DropDownEventHandler DropDownClicked { add { _dropDownClickedEvent += value; } remove { _dropDownClickedEvent -= value; } }

		// events
		private ClickEventHandler _clickEvent;
		private EventHandler _selectEvent;
		private CheckedChangedEventHandler _checkedChangedEvent;
		private EventHandler _pressedChangedEvent;
		private CommandStateQueryEventHandler _commandStateQueryEvent;
		private CommandLinkEventHandler _commandLinkAddedEvent, _commandLinkRemovedEvent;
		private EventHandler _textChangedEvent, _imageChangedEvent, _enabledChangedEvent, _visibleChangedEvent;
		private EventHandler _categoryChangedEvent, _toolTipChangedEvent, _showShortcutChangedEvent;
		private EventHandler _showTextAsToolTipChangedEvent;
		private DropDownEventHandler _dropDownClickedEvent;

		// On* events
		/// <summary>
		/// This method is called when the command is clicked.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected virtual void OnClick(ClickEventArgs e)
		{
			// call our merged command first
			if (_mergeCommand != null)
				_mergeCommand.OnClick(e);

			// The merged command runs first, before the disposed check, so it is notified even
			// when this command's own handlers are skipped.
			if (!IsDisposed)
			{
				// fire event
				if (_clickEvent != null) 
					_clickEvent(this, e);
			}
		}
		/// <summary>
		/// This method is called when the command is selected in a menu.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected virtual void OnSelect(EventArgs e)
		{
			// call our merged command first
			if (_mergeCommand != null)
				_mergeCommand.OnSelect(e);

			if (!IsDisposed)
			{
				// fire event
				if (_selectEvent != null) 
					_selectEvent(this, e);
			}
		}
		/// <summary>
		/// This method is called when the Text property of this command is changed.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected virtual void OnTextChanged(EventArgs e)
		{
			// call our merged command first
			if (_mergeCommand != null)
				_mergeCommand.OnTextChanged(e);

			if (!IsDisposed)
			{
				// fire event
				if (_textChangedEvent != null) 
					_textChangedEvent(this, e);
			}
		}
		/// <summary>
		/// This method is called when the Image, Icon or ImageIndex properties of this command are changed.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected virtual void OnImageChanged(EventArgs e)
		{
			// call our merged command first
			if (_mergeCommand != null)
				_mergeCommand.OnImageChanged(e);

			if (!IsDisposed)
			{
				// fire event
				if (_imageChangedEvent != null) 
					_imageChangedEvent(this, e);
			}
		}
		/// <summary>
		/// This method is called when the Enabled property of this command is changed.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected virtual void OnEnabledChanged(EventArgs e)
		{
			// call our merged command first
			if (_mergeCommand != null)
				_mergeCommand.OnEnabledChanged(e);

			if (!IsDisposed)
			{
				// fire event
				if (_enabledChangedEvent != null) 
					_enabledChangedEvent(this, e);
			}
		}
		/// <summary>
		/// This method is called when the Visible property of this command is changed.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected virtual void OnVisibleChanged(EventArgs e)
		{
			// call our merged command first
			if (_mergeCommand != null)
				_mergeCommand.OnVisibleChanged(e);

			if (!IsDisposed)
			{
				// fire event
				if (_visibleChangedEvent != null) 
					_visibleChangedEvent(this, e);
			}
		}
		/// <summary>
		/// This method is called when the Category property of this command is changed.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected virtual void OnCategoryChanged(EventArgs e)
		{	
			// call our merged command first
			if (_mergeCommand != null)
				_mergeCommand.OnCategoryChanged(e);

			if (!IsDisposed)
			{
				// fire event
				if (_categoryChangedEvent != null) 
					_categoryChangedEvent(this, e);
			}
		}
		/// <summary>
		/// This method is called when the ToolTipText property of this command is changed.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected virtual void OnToolTipChanged(EventArgs e)
		{
			// call our merged command first
			if (_mergeCommand != null)
				_mergeCommand.OnToolTipChanged(e);
            
			if (!IsDisposed)
			{
				// fire event
				if (_toolTipChangedEvent != null) 
					_toolTipChangedEvent(this, e);
			}
		}
		/// <summary>
		/// This method is called when the ShowShortcut property of this command is changed.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected virtual void OnShowShortcutChanged(EventArgs e)
		{
			// call our merged command first
			if (_mergeCommand != null)
				_mergeCommand.OnShowShortcutChanged(e);
            
			if (!IsDisposed)
			{
				// fire event
				if (_showShortcutChangedEvent != null) 
					_showShortcutChangedEvent(this, e);
			}
		}
		/// <summary>
		/// This method is called when the ShowTextAsToolTip property of this command is changed.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected virtual void OnShowTextAsToolTipChanged(EventArgs e)
		{
			// call our merged command first
			if (_mergeCommand != null)
				_mergeCommand.OnShowTextAsToolTipChanged(e);
            
			if (!IsDisposed)
			{
				// fire event
				if (_showTextAsToolTipChangedEvent != null) 
					_showTextAsToolTipChangedEvent(this, e);
			}
		}
		/// <summary>
		/// This method is called when the Checked property of this command is changed.
		/// </summary>
		/// <param name="e">A CheckedChangedEventArgs that contains the event data.</param>
		protected virtual void OnCheckedChanged(CheckedChangedEventArgs e)
		{
			// call our merged command first
			if (_mergeCommand != null)
				_mergeCommand.OnCheckedChanged(e);

			if (!IsDisposed)
			{
				// fire event
				if (_checkedChangedEvent != null) 
					_checkedChangedEvent(this, e);
			}
		}
		/// <summary>
		/// This method is called when the Pressed property of this command is changed.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected virtual void OnPressedChanged(EventArgs e)
		{
			// call our merged command first
			if (_mergeCommand != null)
				_mergeCommand.OnPressedChanged(e);

			if (!IsDisposed)
			{
				// fire event
				if (_pressedChangedEvent != null) 
					_pressedChangedEvent(this, e);
			}
		}
		/// <summary>
		/// This method is called when the command checks its state (e.g. enabled, visible).
		/// </summary>
		/// <param name="e">A CommandStateQueryEventArgs that contains the event data.</param>
		protected virtual void OnCommandStateQuery(CommandStateQueryEventArgs e)
		{
			// call our merged command first
			if (_mergeCommand != null)
				_mergeCommand.OnCommandStateQuery(e);

			if (!IsDisposed)
			{
				// fire event
				if (_commandStateQueryEvent != null) 
					_commandStateQueryEvent(this, e);
			}
		}
		/// <summary>
		/// This method is called when a toolbar button or menu item has been added for this command to a toolbar or a menu.
		/// </summary>
		/// <param name="e">A CommandLinkEventArgs that contains the event data.</param>
		protected virtual void OnCommandLinkAdded(CommandLinkEventArgs e)
		{
			// call our merged command first
			if (_mergeCommand != null)
				_mergeCommand.OnCommandLinkAdded(e);

			if (!IsDisposed)
			{
				// fire event
				if (_commandLinkAddedEvent != null) 
					_commandLinkAddedEvent(this, e);
			}
		}
		/// <summary>
		/// This method is called when a toolbar button or menu item has been removed for this command from a toolbar or a menu.
		/// </summary>
		/// <param name="e">A CommandLinkEventArgs that contains the event data.</param>
		protected virtual void OnCommandLinkRemoved(CommandLinkEventArgs e)
		{
			// call our merged command first
			if (_mergeCommand != null)
				_mergeCommand.OnCommandLinkRemoved(e);

			if (!IsDisposed)
			{
				// fire event
				if (_commandLinkRemovedEvent != null) 
					_commandLinkRemovedEvent(this, e);
			}
		}
		/// <summary>
		/// This method is called when the drop down arrow is pressed.
		/// </summary>
		protected internal virtual void OnDropDown(DropDownEventArgs e)
		{
			// call our merged command first
			if (_mergeCommand != null)
				_mergeCommand.OnDropDown(e);

			if (!IsDisposed)
			{
				// fire event
				if (_dropDownClickedEvent != null) 
					_dropDownClickedEvent(this, e);
			}
		}
		/// <summary>
		/// Gets whether this command has the input focus.
		/// </summary>
		protected internal virtual bool HasInputFocus	{ get { return false; } }

		/// <summary>
		/// A command link displaying this command is about to disappear.
		/// </summary>
		protected internal virtual void OnBarPopDown() {}

		/// <summary>
		/// Called to highlight this command even if the link did not have focus.
		/// </summary>
		/// <param name="cl">Link that have received the focus.</param>
		protected internal virtual void LinkReceiveFocus(CalviNixLink cl) { }

		/// <summary>
		/// Refresh images, size and positions in all command links containing this command.
		/// </summary>
		protected internal void RefreshBars(bool measure)
		{
			// A refresh without measuring is skipped at design time; a refresh that changes layout
			// still runs so the designer shows the new size.
			if (!measure && DesignMode)
				return;

			// During owner initialization no bar is refreshed, because links and bars may not be
			// complete yet.
			if (_owner != null && _owner.Initializing)
				return;

			for (int i = 0; i < _linkedCommandLinks.Count; i++)
			{
				CalviNixLink cl = _linkedCommandLinks[i] as CalviNixLink;
				// Only non-menu bars are marked for re-measurement; menu bars are refreshed
				// without clearing Measured.
				if (measure && !(cl.Bar is CalviNixMenu))
					cl.Measured = false;
				cl.RefreshBar();
			}
		}

		/// <summary>
		/// Invalidate all command links containing this command.
		/// </summary>
		protected internal void InvalidateBars()
		{
			if (_owner != null && _owner.Initializing)
				return;

			// Links not placed on a bar are skipped; for the rest only the link's bounds are
			// repainted.
			foreach (CalviNixLink cl in this._linkedCommandLinks)
			{
				if (cl.Bar != null)
					cl.Bar.Invalidate(cl.Bounds);
			}
		}

		/// <summary>
		/// Check if this command is the non-modifyable empty command.
		/// </summary>
		protected void CheckNonEmpty()
		{
			if (this == CalviNix.Empty)
				throw new CalviNixException(Localization.Strings.EmptyIsReadOnly);
		}

		/// <summary>
		/// When overridden in derived class, copies all parent properties into
		/// this instance from the specified instance.
		/// </summary>
		/// <param name="cmd">Source instance.</param>
		protected internal virtual void AssignFrom(CalviNix cmd)
		{
			// Each property is assigned through its setter, so this throws when the target is
			// Empty and raises change events. Setting Image or Icon after ImageIndex means the
			// source's real picture kind is the one that ends up set.
			Text				= cmd.Text;
			ImageIndex			= cmd.ImageIndex;
			Image				= cmd.Image;
			Icon				= cmd.Icon;
			Category			= cmd.Category;
            Checked             = cmd.Checked;
            CheckAutoToggle     = cmd.CheckAutoToggle;
			C1ContextMenu		= cmd.C1ContextMenu;
			DropDown			= cmd.DropDown;
			Enabled				= cmd.Enabled;
			Pressed				= cmd.Pressed;
			Shortcut			= cmd.Shortcut;
			ShowShortcut		= cmd.ShowShortcut;
			ShortcutText		= cmd.ShortcutText;
			ShowTextAsToolTip	= cmd.ShowTextAsToolTip;
			ToolTipText			= cmd.ToolTipText;
			UserData			= cmd.UserData;
			Visible				= cmd.Visible;
		}

		/// <summary>
		/// SetBoolean checks Empty, clears Virgin, and does a refresh without measuring. It is
		/// shared by the boolean setters that do not re-measure on their own.
		/// </summary>
		protected bool SetBoolean(ref bool oldValue, bool newValue)
		{
			CheckNonEmpty();
			Virgin = false;
			if (oldValue != newValue)
			{
				oldValue = newValue;
				RefreshBars(false);
				// Returns true only when the value changed and the owner is not initializing, so
				// callers can tell whether listeners should be told. The shown setters compare
				// before calling, and they ignore this result.
				return (_owner == null || !_owner.Initializing);
			}
			return false;
		}

		private bool IsDisposed
		{
			get
			{
				// The owner holder or its form being disposed makes this command count as
				// disposed, which suppresses event firing. While the holder is initializing this
				// always reports false, so events still fire during setup.
				return (_owner != null &&
					!_owner.Initializing &&
					(_owner.IsDisposed || (_owner.Owner != null && _owner.Owner.IsDisposed)));
			}
		}

		/// <summary>
		/// Custom command type converter so that descriptors return properties correctly
		/// for command links connected to a predefined command.
		/// </summary>
		public class TypeConverter : ComponentConverter
		{
			public TypeConverter(Type type) : base(type) { }
			public override bool GetPropertiesSupported(ITypeDescriptorContext context)
			{
				CalviNixLink cls = context.Instance as CalviNixLink;
				// A link bound to Empty shows no expandable properties.
				if (cls != null && cls.Command == CalviNix.Empty)
					return false;
				return base.GetPropertiesSupported(context);
			}
			public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo cinfo, object o, Type type)
			{
				// Empty is shown as the localized "none" text in property grids.
				if (type == typeof(string) && o == CalviNix.Empty)
					return Localization.Strings.NoneInParen;
				return base.ConvertTo(context, cinfo, o, type);
			}
		}
	}
	#endregion
}
