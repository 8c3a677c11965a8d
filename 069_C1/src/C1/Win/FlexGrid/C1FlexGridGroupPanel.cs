using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Security = C1.Util.Licensing.ProviderInfo;
using C1.Framework;
using C1.Win.FlexGrid;
using C1.Win.Themes.Shared;

namespace C1.Win.FlexGrid
{
	/// <summary>
	/// Extends <see cref="C1FlexGrid"/> by providing the ability to create groups in grid at runtime.
	/// </summary>
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(C1FlexGridGroupPanel), "GroupPanel.png")]
	[Designer("C1.Win.Design.C1ControlDesigner")]
	[C1Description("C1FlexGridGroupPanel", "Extends C1FlexGrid by providing the ability to create groups in grid at runtime.")]
	public class C1FlexGridGroupPanel : XViewHost, IC1ThemeControl
	{
        #region ** fields


		/// <summary>
		/// Returned by DefaultSize, so a new panel starts 240 by 40 pixels unless the designer or
		/// AutoSize changes it.
		/// </summary>
		private static readonly Size _defaultSize = new(240, 40);
		private static object s_lock = new();
		/// <summary>
		/// Null until the first instance validates; once set to true, later constructors skip the
		/// lock and the validation call.
		/// </summary>
		private static bool? s_licensed;

        GroupDragHelper _groupDragHelper;
		GroupPanelElement _groupPanelElement;
		GroupPanelModel _groupPanelModel;
		GroupPanelThemeProvider _themeProvider;
		Color _previousBackColor = Color.Empty;
		Color _previousForeColor = Color.Empty;
		/// <summary>
		/// The last seen values are kept so that a theme change raises BackColorChanged or
		/// ForeColorChanged only when the value really moved.
		/// </summary>
		Font _previousFont = SystemFonts.DefaultFont;

		#endregion

		#region ** events

		/// <summary>
		/// Occurs when the context menu is opening.
		/// </summary>
		[
		C1Description("C1FlexGridGroupPanel.ContextMenuOpening", "Occurs when the context menu is opening."),
		C1Category("Appearance")
		]
		public event CancelEventHandler ContextMenuOpening;

		/// <summary>
		/// Occurs when theme or some style has changed.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("Style.StylesChanged", "Occurs when theme or some style has changed.")
		]
		public event EventHandler StylesChanged;

		/// <summary>
		/// Raised from the element's group mouse events and re-raised with this panel as sender, so
		/// listeners never need the element itself.
		/// </summary>
		internal event GroupMouseEventHandler GroupMouseDown;

		internal event GroupMouseEventHandler GroupMouseMove;

		internal event GroupMouseEventHandler GroupMouseUp;


        #endregion

        #region ** constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1FlexGridGroupPanel"/> class.
        /// </summary>
        public C1FlexGridGroupPanel()
		{
			// The check outside the lock is not repeated inside it, so two panels created at once
			// may both validate; this only repeats the call.
			if (!s_licensed.HasValue)
			{
				lock (s_lock)
				{
					Security.Validate(typeof(C1FlexGridGroupPanel), this);
					s_licensed = true;
				}
			}

			// Must run before any property is touched: nearly every property reads
			// _groupPanelModel or _themeProvider, which are created here.
			InitializeComponent();
		}

        #endregion

        #region ** object model

        /// <summary>
        /// Gets or sets whether all the groups within the View are automatically expanded.
        /// </summary>
		[C1Category("Behavior")]
		[DefaultValue(true)]
		[C1Description("C1FlexGridGroupPanel.AutoExpandAllGroups", "Gets or sets whether all the groups within the View are automatically expanded.")]
		public bool AutoExpandAllGroups
		{
			// Forwarded to the model; the panel keeps no copy, so the model is the only source of
			// truth.
			get
			{
				return _groupPanelModel.AutoExpandAllGroups;
			}

			set
			{
				_groupPanelModel.AutoExpandAllGroups = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the control is automatically resized to display its entire contents.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(true)]
		public override bool AutoSize
		{
			get
			{
				return base.AutoSize;
			}
			set
			{
				base.AutoSize = value;
			}
		}

		/// <summary>
		/// Gets or sets the background color of the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color BackColor
		{
			get
			{
				// BackColor lives in the current theme's common style rather than on the control,
				// so a theme switch changes what this returns.
				return Styles.Common.BackColor;
			}
			set
			{
				Styles.Common.BackColor = value;
			}
		}

		/// <summary>
		/// Determines whether the <see cref="BackColor"/> property should be persisted.
		/// </summary>
		/// <returns>true if the <see cref="BackColor"/> property should be persisted; otherwise, false.</returns>
		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeBackColor()
		{
			// Compared against the default theme, not the current one, so a color set by an
			// applied theme is still persisted.
			return !BackColor.Equals(((GroupPanelStyles)_themeProvider.DefaultTheme).Common.BackColor);
		}

		/// <summary>
		/// Resets the <see cref="BackColor"/> property to its default value.
		/// </summary>
		protected void ResetBackColor()
		{
			((GroupPanelStyles)_themeProvider.CurrentTheme).Common.ResetBackColor();
		}

		/// <summary>
		/// Gets or sets the foreground color of the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color ForeColor
		{
			get
			{
				return Styles.Common.ForeColor;
			}
			set
			{
				Styles.Common.ForeColor = value;
			}
		}

		/// <summary>
		/// Determines whether the <see cref="ForeColor"/> property should be persisted.
		/// </summary>
		/// <returns>true if the <see cref="ForeColor"/> property should be persisted; otherwise, false.</returns>
		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeForeColor()
		{
			return !ForeColor.Equals(((GroupPanelStyles)_themeProvider.DefaultTheme).Common.ForeColor);
		}

		/// <summary>
		/// Resets the <see cref="ForeColor"/> property to its default value.
		/// </summary>
		protected void ResetForeColor()
		{
			((GroupPanelStyles)_themeProvider.CurrentTheme).Common.ResetForeColor();
		}

		/// <summary>
		/// Gets or sets the color of the control border.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1FlexGridGroupPanel.BorderColor", "Gets or sets the color of the control border.")]
		public Color BorderColor
		{
			get
			{
				return Styles.Common.BorderColor;
			}
			set
			{
				// The view border is set first and the style second; the style change raises the
				// theme provider's change notification and a restyle.
				XView.BorderColor = value;
				Styles.Common.BorderColor = value;
			}
		}

		/// <summary>
		/// Determines whether the <see cref="BorderColor"/> property should be persisted.
		/// </summary>
		/// <returns>true if the <see cref="BorderColor"/> property should be persisted; otherwise, false.</returns>
		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeBorderColor()
		{
			return !BorderColor.Equals(((GroupPanelStyles)_themeProvider.DefaultTheme).Common.BorderColor);
		}

		/// <summary>
		/// Resets the <see cref="BorderColor"/> property to its default value.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetBorderColor()
		{
			((GroupPanelStyles)_themeProvider.CurrentTheme).Common.ResetBorderColor();
		}

		/// <summary>
		/// Gets or sets the <see cref="System.Windows.Forms.BorderStyle"/> value determining the type of border around the control.
		/// </summary>
		[C1Category("Appearance")]
		[DefaultValue(BorderStyle.FixedSingle)]
		[C1Description("C1FlexGridGroupPanel.BorderStyle", "Gets or sets the BorderStyle value determining the type of border around the control.")]
		public BorderStyle BorderStyle
		{
			get
			{
				return XView.BorderStyle;
			}

			set
			{
				// Assigning only on change avoids a needless relayout of the view.
				if (XView.BorderStyle != value)
				{
					XView.BorderStyle = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the background image displayed in the control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1FlexGridGroupPanel.BackgroundImage", "Gets or sets the background image displayed in the control.")]
		public override Image BackgroundImage
		{
			get
			{
				return Styles.Common.BackgroundImage;
			}
			set
			{
				Styles.Common.BackgroundImage = value;
			}
		}

		/// <summary>
		/// Gets or sets the shortcut menu associated with the control.
		/// </summary>
		public override ContextMenuStrip ContextMenuStrip
		{
			get
			{
				// Null-conditional because the base class may read this before InitializeComponent
				// has created the view.
				return XView?.ContextMenuStrip;
			}

			set
			{
				// The Opening handler is moved from the old strip to the new one, so
				// ContextMenuOpening fires once per open and the old strip is not held.
				if (XView.ContextMenuStrip != null)
				{
					((ToolStripDropDown)XView.ContextMenuStrip).Opening -= ContextMenuStrip_Opening;
				}

				XView.ContextMenuStrip = value;

				if (XView.ContextMenuStrip != null)
				{
					((ToolStripDropDown)XView.ContextMenuStrip).Opening += ContextMenuStrip_Opening;
				}
			}
		}

		/// <summary>
		/// Gets or sets the C1FlexGrid that is connected to this C1FlexGridGroupPanel.
		/// </summary>
		[C1Category("Behavior")]
		[DefaultValue(null)]
		[C1Description("C1FlexGridGroupPanel.FlexGrid", "Gets or sets the C1FlexGrid that is connected to this C1FlexGridGroupPanel.")]
		public C1FlexGrid FlexGrid
		{
			get
			{
				return _groupPanelModel.FlexGrid;
			}

			set
			{
				// The model is updated before the old drag helper is released; a null grid leaves
				// no helper, but the disposed one stays in the field and is disposed again on
				// Dispose.
				_groupPanelModel.FlexGrid = value;

				if (_groupDragHelper != null)
				{
					_groupDragHelper.Dispose();
				}

				if (value != null)
				{
					_groupDragHelper = new GroupDragHelper(value, this);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the control should automatically hide grouped columns.
		/// </summary>
		[C1Category("Behavior")]
		[DefaultValue(false)]
		[C1Description("C1FlexGridGroupPanel.HideGroupedColumns", "Gets or sets whether the control should automatically hide grouped columns.")]
		public bool HideGroupedColumns
		{
			get
			{
				return _groupPanelModel.HideGroupedColumns;
			}

			set
			{
				_groupPanelModel.HideGroupedColumns = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of groups allowed.
		/// </summary>
		[C1Category("Behavior")]
		[DefaultValue(-1)]
		[C1Description("C1FlexGridGroupPanel.MaxGroups", "Gets or sets the maximum number of groups allowed.")]
		public int MaxGroups
		{
			get
			{
				return _groupPanelModel.MaxGroups;
			}

			set
			{
				_groupPanelModel.MaxGroups = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicates whether to show clear button for each group.
		/// </summary>
		[C1Category("Appearance")]
		[DefaultValue(true)]
		[C1Description("C1FlexGridGroupPanel.ShowClearButton", "Gets or sets a value indicates whether to show clear button for each group.")]
		public bool ShowClearButton
		{
			get
			{
				return _groupPanelModel.ShowClearButton;
			}

			set
			{
				_groupPanelModel.ShowClearButton = value;
			}
		}

		/// <summary>
		/// Gets or sets styles.
		/// </summary>
		[C1Category("Appearance")]
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [C1Description("Styles", "Gets or sets styles.")]
		public GroupPanelStyles Styles
		{
			get
			{
				// Null if the current theme is not a GroupPanelStyles; the color properties above
				// would then throw.
				return _themeProvider.CurrentTheme as GroupPanelStyles;
			}

			set
			{
				_themeProvider.CurrentTheme = value;
			}
		}

		/// <summary>
		/// Determines whether the <see cref="Styles"/> property should be persisted.
		/// </summary>
		/// <returns>true if the <see cref="Styles"/> property should be persisted; otherwise, false.</returns>
		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeStyles()
		{
			// Styles are written out only when they differ from the default theme.
			return !_themeProvider.CurrentTheme.IsDefault;
		}

		/// <summary>
		/// Resets the <see cref="Styles"/> to its default values.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetStyles()
		{
			_themeProvider.CurrentTheme.Reset();
		}

		/// <summary>
		/// Gets or sets the message that appears in the empty group area.
		/// </summary>
		[C1Category("Behavior")]
		[DefaultValue("Drag a column here to group by that column.")]
		[C1Description("C1FlexGridGroupPanel.Text", "Gets or sets the message that appears in the empty group area.")]
		public override string Text
		{
			get
			{
				return _groupPanelModel.Text;
			}

			set
			{
				// TextChanged is raised only on a real change, so assigning the same string twice
				// raises nothing.
				if (_groupPanelModel.Text != value)
				{
					_groupPanelModel.Text = value;
					OnTextChanged(EventArgs.Empty);
				}
			}
		}

		#endregion

		#region ** overrides

		/// <summary>
		/// Gets the default size of this control.
		/// </summary>
		protected override Size DefaultSize
		{
			get
			{
				return _defaultSize;
			}
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="C1FlexGridGroupPanel"/>
		/// and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">
		/// true to release both managed and unmanaged resources;
		/// false to release only unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Runs only when disposing; the drag helper may still be the one disposed on the
				// last FlexGrid change.
				if (_groupDragHelper != null)
				{
					_groupDragHelper.Dispose();
				}

				if (_themeProvider != null)
				{
					// The handler is detached before the provider is disposed, so its final
					// notifications do not reach a half-disposed panel.
					_themeProvider.PropertyChanged -= _themeProvider_PropertyChanged;
					_themeProvider.Dispose();
				}

				if (_groupPanelElement != null)
				{
					_groupPanelElement.GroupMouseDown -= _groupPanelElement_GroupMouseDown;
					_groupPanelElement.GroupMouseMove -= _groupPanelElement_GroupMouseMove;
					_groupPanelElement.GroupMouseUp -= _groupPanelElement_GroupMouseUp;
					_groupPanelElement.Dispose();
				}

				if (XView != null)
				{
					XView.SizeChanged -= XView_SizeChanged;
				}

				// Read outside the null check above, so this throws if XView is null.
				if (XView.ContextMenuStrip != null)
				{
					((ToolStripDropDown)XView.ContextMenuStrip).Opening -= ContextMenuStrip_Opening;
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Raises the <see cref="Control.AutoSizeChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnAutoSizeChanged(EventArgs e)
		{
			if (AutoSize)
			{
				// The view sizes to the element in both directions; SetDirty(true) and Layout then
				// recompute the size at once instead of waiting for the next paint.
				XView.AutoSizeElement = AutoSizeElement.Both;
			}
			else
			{
				XView.AutoSizeElement = AutoSizeElement.None;
			}

			_groupPanelElement.SetDirty(true);
			_groupPanelElement.Layout();

			base.OnAutoSizeChanged(e);
		}

		/// <summary>
		/// Raises the ContextMenuOpening event.
		/// </summary>
		/// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data.</param>
		protected virtual void OnContextMenuOpening(CancelEventArgs e)
		{
			ContextMenuOpening?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="Control.EnabledChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);

			// Called after the base so that Enabled already holds the new value.
			_groupPanelElement.Enabled = Enabled;
		}

		/// <summary>
		/// Raises the <see cref="Control.RightToLeftChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			// The element is updated before the base raises the event, so handlers see the new
			// layout direction.
			SetRightToLeft(RightToLeft);
			base.OnRightToLeftChanged(e);
		}

		/// <summary>
		/// Raises the <see cref="Control.BackgroundImageLayoutChanged"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnBackgroundImageLayoutChanged(EventArgs e)
		{
			// Maps the WinForms layout onto theme scaling and alignment; any value not listed
			// behaves like Tile.
			switch (BackgroundImageLayout)
			{
				case ImageLayout.Center:
					Styles.Common.BackImageScaling = ImageScaling.None;
					Styles.Common.BackImageAlignment = ImageAlignment.MiddleCenter;
					break;

				case ImageLayout.None:
					Styles.Common.BackImageScaling = ImageScaling.None;
					Styles.Common.BackImageAlignment = ImageAlignment.TopLeft;
					break;

				case ImageLayout.Stretch:
					Styles.Common.BackImageScaling = ImageScaling.ScaleToFill;
					Styles.Common.BackImageAlignment = ImageAlignment.MiddleCenter;
					break;

				case ImageLayout.Tile:
					Styles.Common.BackImageScaling = ImageScaling.Tile;
					Styles.Common.BackImageAlignment = ImageAlignment.TopLeft;
					break;

				case ImageLayout.Zoom:
					Styles.Common.BackImageScaling = ImageScaling.Uniform;
					Styles.Common.BackImageAlignment = ImageAlignment.MiddleCenter;
					break;

				default:
					Styles.Common.BackImageScaling = ImageScaling.Tile;
					Styles.Common.BackImageAlignment = ImageAlignment.TopLeft;
					break;
			}

			base.OnBackgroundImageLayoutChanged(e);
		}

		/// <summary>
		/// Raises the <see cref="StylesChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnStylesChanged(EventArgs e)
		{
			StylesChanged?.Invoke(this, e);

		}

		#endregion

		#region ** initialize

		/// <summary>
		/// Order matters: the model and theme provider must exist before the element that takes
		/// them, and the element must exist before the context menu and the view use it.
		/// </summary>
		private void InitializeComponent()
		{
			base.InitializeComponent(null);

			XView.Dock = DockStyle.Fill;
            XView.BorderStyle = BorderStyle.FixedSingle;
            XView.AutoSizeElement = AutoSizeElement.None;
			XView.ScrollBars = ScrollBars.Horizontal | ScrollBars.Vertical;

			_groupPanelModel = new GroupPanelModel();
			_themeProvider = new GroupPanelThemeProvider();
			_groupPanelElement = new GroupPanelElement(_groupPanelModel, _themeProvider);
			_groupPanelElement.GroupMouseDown += _groupPanelElement_GroupMouseDown;
			_groupPanelElement.GroupMouseMove += _groupPanelElement_GroupMouseMove;
			_groupPanelElement.GroupMouseUp += _groupPanelElement_GroupMouseUp;
			_groupPanelElement.HideBorder();

			ContextMenuStrip = new GroupPanelContextMenuStrip(this);
			XView.Element = _groupPanelElement;
			XView.SizeChanged += XView_SizeChanged;
			_themeProvider.PropertyChanged += _themeProvider_PropertyChanged;

			_previousBackColor = BackColor;
			_previousForeColor = ForeColor;
			_previousFont = Font;
		}

		private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			OnContextMenuOpening(e);
		}

		void XView_SizeChanged(object sender, EventArgs e)
		{
			_groupPanelElement.SetDirty();
		}

		private void _groupPanelElement_GroupMouseDown(object sender, GroupMouseEventArgs e)
		{
			OnGroupMouseDown(e);
		}

		private void _groupPanelElement_GroupMouseMove(object sender, GroupMouseEventArgs e)
		{
			OnGroupMouseMove(e);
		}

		private void _groupPanelElement_GroupMouseUp(object sender, GroupMouseEventArgs e)
		{
			OnGroupMouseUp(e);
		}

		/// <summary>
		/// Only a change to "Common" can move BackColor or ForeColor, so only then are the stored
		/// values compared; every change restyles and raises StylesChanged.
		/// </summary>
		private void _themeProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Common")
			{
				if (_previousBackColor != BackColor)
				{
					OnBackColorChanged(EventArgs.Empty);
					_previousBackColor = BackColor;
				}

				if (_previousForeColor != ForeColor)
				{
					OnForeColorChanged(EventArgs.Empty);
					_previousForeColor = ForeColor;
				}

				UpdateTheme();
			}
			else
			{
				UpdateTheme();
			}

			OnStylesChanged(EventArgs.Empty);
		}

		#endregion

		#region ** internal methods

		internal void AddGroup(string groupName, int newGroupPosition, IList<GroupDescription> previousGroupDescriptions)
		{
			_groupPanelModel.AddGroup(groupName, newGroupPosition, previousGroupDescriptions);
		}

		internal bool CanAddNewGroup(IList<GroupDescription> groupDescriptions)
		{
			return _groupPanelModel.CanAddNewGroup(groupDescriptions);
		}

		internal int GetIndexOfCurrentGroup()
		{
			// Hit-tests at the current mouse position; the panel background or the watermark text
			// counts as "no group" and gives -1.
			var e = XView.HitTest();

			if(e == null || e is GroupPanelElement || e is WatermarkTextElement)
			{
				return -1;
			}
			else
			{
				var groupElement = e as GroupElement;

				if (groupElement != null)
				{
					// Gives -1 when the element is not a direct child of the panel element.
					return _groupPanelElement.Children.IndexOf(groupElement);
				}
			}

			return -1;
		}

		internal int GetIndexOfNewGroup()
		{
			return _groupPanelElement.GetNewGroupIndex();
		}

		internal IList<GroupDescription> GetFlexGridGroupDescriptionsList()
		{
			return _groupPanelModel.GetFlexGridGroupDescriptionsList();
		}

		internal void MoveGroupToNewPosition(string groupName, int newGroupPosition)
		{
			_groupPanelModel.MoveGroupToNewPosition(groupName, newGroupPosition);
		}

		internal void RemoveGroup(string groupName)
		{
			_groupPanelModel.RemoveGroup(groupName);
		}

		internal void RemoveGroupAt(int index)
		{
			_groupPanelModel.RemoveGroupAt(index);
		}

		internal void ExpandLevel(int level)
		{
			_groupPanelModel.ExpandLevel(level);
		}

		internal void CollapseLevel(int level)
		{
			_groupPanelModel.CollapseLevel(level);
		}

		internal void FullExpand()
		{
			_groupPanelModel.FullExpand();
		}

		internal void FullCollapse()
		{
			_groupPanelModel.FullCollapse();
		}

		internal void SetNewGroupMarkerVisibility(bool visible)
		{
			_groupPanelElement.SetNewGroupMarkerVisibility(visible);
		}

		#endregion

		#region ** private methods

		/// <summary>
		/// Prompts license information on about box.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ShowAboutBox()
		{
			Security.ShowAboutBox(this);

		}
		/// <summary>
		/// Forwarded to the model; the result for an unknown name is decided there.
		/// </summary>
		internal int FindIndexOfGroupDescription(string propertyName)
		{
			return _groupPanelModel.FindIndexOfGroupDescription(propertyName);
		}

		/// <summary>
		/// Raises the GroupMouseDown event.
		/// </summary>
		/// <param name="e">A <see cref="GroupMouseEventArgs"/> that contains the event data.</param>
		private void OnGroupMouseDown(GroupMouseEventArgs e)
		{
			GroupMouseDown?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the GroupMouseMove event.
		/// </summary>
		/// <param name="e">A <see cref="GroupMouseEventArgs"/> that contains the event data.</param>
		private void OnGroupMouseMove(GroupMouseEventArgs e)
		{
			GroupMouseMove?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the GroupMouseUp event.
		/// </summary>
		/// <param name="e">A <see cref="GroupMouseEventArgs"/> that contains the event data.</param>
		private void OnGroupMouseUp(GroupMouseEventArgs e)
		{
			GroupMouseUp?.Invoke(this, e);
		}

		private void HideBorder()
		{
			XView.BorderStyle = BorderStyle.None;
			_groupPanelElement.HideBorder();
		}

		/// <summary>
		/// Both this and HideBorder hide the element border; only the view border style differs.
		/// </summary>
		private void Set3DBorder()
		{
			XView.BorderStyle = BorderStyle.Fixed3D;
			_groupPanelElement.HideBorder();
		}

		internal void SetRightToLeft(RightToLeft rightToLeft)
		{
			if (_groupPanelElement != null)
			{
				// Reads the control's RightToLeft property, not the argument, so the argument is
				// ignored; the null check covers calls made before initialization.
				_groupPanelElement.RightToLeft = RightToLeft == RightToLeft.Yes;
			}
		}

		private void SetThemedBorder()
		{
			XView.BorderStyle = BorderStyle.None;
			_groupPanelElement.ShowBorder();
		}

		private void UpdateTheme()
		{
			_groupPanelElement.UpdateStyles();
		}

        #endregion

        protected override void OnFontChanged(System.EventArgs e)
        {
            base.OnFontChanged(e);

            // The base constructor can raise FontChanged before InitializeComponent creates the
            // provider.
            if(_themeProvider != null)
            {
                _themeProvider.ControlFont = Font;
            }   
        }

        #region IC1ThemeControl Members

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            // Converting theme data into C1Theme if possible.
            C1ThemeProxy c1Theme = null;
            // A null theme gives a null proxy, which ApplyTheme receives as is.
            if (newTheme != null)
            {
                c1Theme = new C1ThemeProxy(newTheme);
            }
            if (c1Theme != null)
            {
                // Applying a theme forces a single border so the themed border color is visible.
                BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            }
            _themeProvider.ApplyTheme(c1Theme);
        }
        #endregion


    }
}
