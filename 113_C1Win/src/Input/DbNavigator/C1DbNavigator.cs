/*
 * Hosts a data navigation bar built from three collaborators: a data-source wrapper that tracks
 * binding, records and position, a model holding the items, orientation and options, and a view
 * constructed from both that lays them out and renders them. Events from the data source and the
 * model are forwarded to the view so its position and text are refreshed, and the record events
 * are then re-raised from the control itself. Appearance comes from a theme provider whose current
 * theme is exposed as Styles, and any change to it re-applies styles to the view, the tooltip and
 * the background image. The redirected color and spacing properties read and write that theme
 * rather than the base control state.
 */
using C1.Framework;
using C1.Util.Licensing;
using C1.Win.Input.DbNavigator.Accessibility;
using C1.Win.Input.DbNavigator.Events;
using C1.Win.Input.DbNavigator.Items;
using C1.Win.Input.DbNavigator.Localization;
using C1.Win.Input.DbNavigator.Model;
using C1.Win.Input.DbNavigator.Styles;
using C1.Win.Input.DbNavigator.Themes;
using C1.Win.Input.DbNavigator.Util;
using C1.Win.Input.DbNavigator.View;
using C1.Win.SuperTooltip;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using INavView = C1.Win.Input.DbNavigator.View.INavView;

namespace C1.Win.Input.DbNavigator
{
	[C1Description("C1DbNavigator", "Represents a data bound control supporting convenient navigation over data source rows and common data actions.")]
	[ToolboxBitmap(typeof(C1DbNavigator), "C1DbNavigator.png")]
	[Designer("C1.Win.Input.DbNavigator.Design.C1DbNavigatorDesigner, C1.Win.Input.DbNavigator.6.Design, Version=6.0.20223.584")]
	[ToolboxItem(true)]
	public class C1DbNavigator : XViewLight, IDbNavigator, IDataSourceHolder, ISupportInitialize, C1.Win.Themes.Shared.IC1ThemeControl
	{
		/// <summary>
		/// Created once in InitializeComponent and disposed in Dispose, except the view, which is
		/// constructed from the model and the data source.
		/// </summary>
		private INavDataSource _dataSource;
		private INavModel _model;
		private INavView _view;

		/// <summary>
		/// Several overrides below check this for null because they may be read while the base
		/// constructor runs, before InitializeComponent assigns it.
		/// </summary>
		private IThemeProvider _themeProvider;

		public C1DbNavigator()
		{
			ProviderInfo.Validate(typeof(C1DbNavigator), this);

			InitializeComponent();
		}

		/// <summary>
		/// Order matters here. The view needs the model and the data source already built, and
		/// Subscribe needs all of its event sources. ApplyStyle needs the view set as Element,
		/// because SetBackgroundImage returns early while Element is null.
		/// </summary>
		private void InitializeComponent()
		{
			_dataSource = new NavDataSource(this);
			_model = new NavModel();
			_view = new NavView(_model, _dataSource);
			_themeProvider = new DbNavigatorThemeProvider(this);

			Subscribe();

			ShowToolTips = true;
			Element = (Element)(object)_view;

			ApplyStyle();
		}

		/// <summary>
		/// Paired with Unsubscribe, which detaches the same six handlers on dispose, so any new
		/// handler must be added to both.
		/// </summary>
		private void Subscribe()
		{
			_dataSource.BindingChanged += OnBindingChanged;
			_dataSource.RecordChanged += OnRecordChanged;
			_dataSource.RecordListChanged += OnRecordListChanged;
			_dataSource.RecordPositionChanged += OnPositionChanged;

			_model.PropertyChanged += OnModelPropertyChanged;
			_themeProvider.PropertyChanged += OnThemeProviderPropertyChanged;
		}

		private void Unsubscribe()
		{
			_dataSource.BindingChanged -= OnBindingChanged;
			_dataSource.RecordChanged -= OnRecordChanged;
			_dataSource.RecordListChanged -= OnRecordListChanged;
			_dataSource.RecordPositionChanged -= OnPositionChanged;

			_model.PropertyChanged -= OnModelPropertyChanged;
			_themeProvider.PropertyChanged -= OnThemeProviderPropertyChanged;
		}

		/// <summary>
		/// Every model property notification leads to a full view update, whichever property
		/// changed.
		/// </summary>
		private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			_view.Update();
		}

		#region Workaround

		internal INavView View
		{
			get
			{
				return _view;
			}
		}

		internal void ClickMoreButton()
		{
			_view.ClickMoreButton();
		}

		/// <summary>
		/// Forwards the optional flags unchanged and passes null as the first GetBounds argument.
		/// </summary>
		internal Rectangle GetBoundsInternal(Element e, bool contentArea = false, bool clip = false)
		{
			return e.GetBounds(null, contentArea, clip);
		}

		#endregion

		#region Appearance

		#region Themes
		[C1Category("Appearance")]
		[C1Description("C1DbNavigator.Styles", "The C1DbNavigator styles.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DbNavigatorStyles Styles
		{
			get
			{
				// The current theme object is itself the DbNavigatorStyles instance, reached
				// through a cast.
				return (DbNavigatorStyles)(object)_themeProvider.CurrentTheme;
			}
			// Copies the values into the existing theme instead of replacing it, so the provider
			// keeps the same instance. Assigning the instance it already holds does nothing.
			set
			{
				if ((object)_themeProvider.CurrentTheme != (object)value)
				{
					_themeProvider.CurrentTheme.Copy(value);
				}
			}
		}

		/// <summary>
		/// Designer pattern: Styles is written only when the current theme differs from its
		/// defaults, and ResetStyles restores those defaults.
		/// </summary>
		protected bool ShouldSerializeStyles()
		{
			return !_themeProvider.CurrentTheme.IsDefault;
		}

		protected void ResetStyles()
		{
			_themeProvider.CurrentTheme.Reset();
		}

		#endregion

		#region BackgroundImage
		protected override void OnBackgroundImageChanged(EventArgs e)
		{
			base.OnBackgroundImageChanged(e);
			SetBackgroundImage();
		}

		protected override void OnBackgroundImageLayoutChanged(EventArgs e)
		{
			base.OnBackgroundImageLayoutChanged(e);
			SetBackgroundImage();
		}

		/// <summary>
		/// Element is null until InitializeComponent assigns the view, so the early return covers
		/// any call made before then.
		/// </summary>
		private void SetBackgroundImage()
		{
			var element = Element;

			if (element == null)
			{
				return;
			}

			element.Style.SetBackgroundImage(BackgroundImage, BackgroundImageLayout);
		}
		#endregion

		#region ToolTipStyle

		/// <summary>
		/// The gradient is turned off so that the tooltip shows the flat colors copied from the
		/// editor's default style.
		/// </summary>
		private void SetToolTipStyle()
		{
			EffectiveTooltip.BackgroundGradient = BackgroundGradient.None;

			var style = Styles.Editor.Default;

			EffectiveTooltip.ForeColor = style.ForeColor;
			EffectiveTooltip.BackColor = style.BackColor;
			EffectiveTooltip.BorderColor = style.BorderColor;
		}

		/// <summary>
		/// Reached from construction, DPI rescaling and every theme-provider property change. The
		/// view styles come first, then the tooltip colors and the background image.
		/// </summary>
		private void ApplyStyle()
		{
			((IStyleElement)_view).ApplyStyle(Styles);

			SetToolTipStyle();
			SetBackgroundImage();
		}

		private void OnThemeProviderPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			ApplyStyle();
			Invalidate();
		}
		#endregion

		#endregion

		#region Layout
		/// <summary>
		/// Re-applies styles after the base class has rescaled its constants for the new DPI.
		/// </summary>
		protected override void RescaleConstantsForDpi(int deviceDpiOld, int deviceDpiNew)
		{
			base.RescaleConstantsForDpi(deviceDpiOld, deviceDpiNew);

			ApplyStyle();
		}

		/// <summary>
		/// Only an auto-sized control recomputes its layout here; a fixed-size one keeps its
		/// bounds.
		/// </summary>
		protected override void OnDpiChangedAfterParent(EventArgs e)
		{
			base.OnDpiChangedAfterParent(e);
			if (AutoSize)
			{
				PerformLayout();
			}
		}

		/// <summary>
		/// _model can be null if this is read during base construction, so the horizontal size
		/// serves as the fallback and as the default for any orientation other than Vertical.
		/// </summary>
		private Size GetActualDefaultSize()
		{
			if (_model == null || Orientation != Orientation.Vertical)
			{
				return Constants.DefaultSizeHorizontal;
			}

			return Constants.DefaultSizeVertical;
		}

		/// <summary>
		/// With AutoSize on, the default size becomes the measured preferred size, seeded with the
		/// orientation's default size.
		/// </summary>
		protected override Size DefaultSize
		{
			get
			{
				if (!AutoSize)
				{
					return GetActualDefaultSize();
				}

				return GetPreferredSize(GetActualDefaultSize());
			}
		}

		[C1Category("Layout"), C1Description("C1DbNavigator.AutoSize", "A value that indicates whether the control resizes based on its contents."), DefaultValue(false), Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override bool AutoSize
		{
			get
			{
				return base.AutoSize;
			}
			set
			{
				base.AutoSize = value;

				// Mirrors the flag into the view, which keeps its own copy.
				_view.ControlAutoSize = value;
			}
		}

		private Size _cachedSize = Size.Empty;

		/// <summary>
		/// Measures by laying the element out twice. After resetting the view height, it lays out
		/// at MinimumSize, then enables AutoHeight and AutoWidth and lays out again so the element
		/// grows to its content. It marks the element dirty before each pass and returns the final
		/// element size. This runs only when AutoSize is on and the element is dirty or the cached
		/// size differs from Size; otherwise the base result is used.
		/// </summary>
		public override Size GetPreferredSize(Size proposedSize)
		{
			if (AutoSize && (Element.IsDirty || !_cachedSize.Equals(Size)))
			{
				_view.ResetHeight();
				Element.Size = MinimumSize;

				Element.SetDirty(true, false);
				Element.Layout();

				Element.AutoHeight = true;
				Element.AutoWidth = true;

				Element.SetDirty(true, false);
				Element.Layout();

				return Element.Size;
			}

			return base.GetPreferredSize(proposedSize);
		}

		/// <summary>
		/// The view height is reset before the base handler runs, so any layout the resize triggers
		/// starts from a fresh height.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			_view.ResetHeight();
			base.OnResize(e);
		}
		#endregion

		#region Accessibility
		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new DbNavigatorAccessibleObject(this);
		}
		#endregion

		#region Behavior

		/// <summary>
		/// ItemClick and ItemClicked are raised through OnItemClick and OnItemClicked. Those
		/// methods are protected internal so that code elsewhere in the assembly can raise them.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1DbNavigator.ItemClick", "Occurs when the NavItem is about to click.")]
		public event NavItemClickEventHandler ItemClick;

		[C1Category("Behavior")]
		[C1Description("C1DbNavigator.ItemClicked", "Occurs when the NavItem is clicked.")]
		public event NavItemClickedEventHandler ItemClicked;

		/// <summary>
		/// Stored in the model, so changing it goes through the model's property notification.
		/// </summary>
		[C1Category("Behavior"), DefaultValue(true), Localizable(true), C1Description("C1DbNavigator.ConfirmDelete", "Whether a confirmation dialog is shown before deleting a record.")]
		public bool ConfirmDelete
		{
			get
			{
				return _model.ConfirmDelete;
			}
			set
			{
				_model.ConfirmDelete = value;
			}
		}

		/// <summary>
		/// Redeclared to attach designer attributes; the value itself lives in the base class.
		/// </summary>
		[C1Category("Behavior"), DefaultValue(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), C1Description("C1DbNavigator.ShowToolTips", "Whether the control should display tooltips for elements.")]
		public bool ShowToolTips
		{
			get
			{
				return base.ShowToolTips;
			}
			set
			{
				base.ShowToolTips = value;
			}
		}

		[C1Category("Behavior"), C1Description("C1DbNavigator.Items", "The collection of the items contained in this control.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public NavItemsCollection Items
		{
			get
			{
				return _model.Items;
			}
		}

		/// <summary>
		/// Always serialized, so the designer writes the item list even when it matches the
		/// defaults. ResetItems refills it through the model's Populate.
		/// </summary>
		protected bool ShouldSerializeItems()
		{
			return true;
		}

		protected void ResetItems()
		{
			_model.Populate();
		}

		#endregion

		#region Methods
		/// <summary>
		/// Suspends both the data source and the view. EndUpdate must follow, and it resumes them
		/// in the same order.
		/// </summary>
		public void BeginUpdate()
		{
			_dataSource.BeginUpdate();
			((IUpdatable)_view).BeginUpdate();
		}

		public void EndUpdate()
		{
			_dataSource.EndUpdate();
			((IUpdatable)_view).EndUpdate();
		}

		public void ShowAboutBox()
		{
			ProviderInfo.ShowAboutBox(this);
		}
		#endregion

		#region Event Triggering Methods

		protected internal virtual void OnItemClick(NavItemClickEventArgs e)
		{
			ItemClick?.Invoke(this, e);
		}

		protected internal virtual void OnItemClicked(NavItemClickedEventArgs e)
		{
			ItemClicked?.Invoke(this, e);
		}

		#endregion

		#region IDataSourceHolder
		#region Clients
		/// <summary>
		/// These are re-raised from the data source's own events through the private handlers
		/// below. For list and position changes, the view is refreshed first.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1DbNavigator.RecordChanged", "Occurs when the current record has been modified, some of its fields changed.")]
		public event ItemChangedEventHandler RecordChanged;

		[C1Category("Data")]
		[C1Description("C1DbNavigator.RecordListChanged", "Occurs when the record list changes or an record in the list changes.")]
		public event ListChangedEventHandler RecordListChanged;

		[C1Category("Data")]
		[C1Description("C1DbNavigator.PositionChanged", "Occurs when the Position has changed.")]
		public event EventHandler RecordPositionChanged;
		#endregion

		[C1Category("Data"), DefaultValue(null), RefreshProperties(RefreshProperties.Repaint)]
		[AttributeProvider(typeof(IListSource))]
		[MergableProperty(false), C1Description("C1DbNavigator.DataSource", "The data source object to which the control is bound.")]
		public object DataSource
		{
			get
			{
				return _dataSource.DataSource;
			}
			set
			{
				_dataSource.DataSource = value;
			}
		}

		[C1Category("Data"), DefaultValue(""), Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
		[MergableProperty(false), C1Description("C1DbNavigator.DataMember", "For multi-table data sources, specifies a specific table to which the control is bound.")]
		public string DataMember
		{
			get
			{
				return _dataSource.DataMember;
			}
			set
			{
				_dataSource.DataMember = value;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int RecordCount
		{
			get
			{
				return _dataSource.RecordCount;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int RecordPosition
		{
			get
			{
				return _dataSource.RecordPosition;
			}
			set
			{
				_dataSource.RecordPosition = value;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Record
		{
			get
			{
				return _dataSource.Record;
			}
		}
		#endregion

		#region Other
		[C1Category("Appearance"), DefaultValue(Orientation.Horizontal), C1Description("C1DbNavigator.Orientation", "Specifies the orientation of control.")]
		public Orientation Orientation
		{
			get
			{
				return _model.Orientation;
			}
			set
			{
				_model.Orientation = value;
			}
		}

		[C1Category("Appearance"), DefaultValue(null), C1Description("C1DbNavigator.ImageList", "The ImageList contains the images used by the control.")]
		public ImageList ImageList
		{
			get
			{
				return _model.ImageList;
			}
			set
			{
				_model.ImageList = value;
			}
		}
		#endregion

		#region NavDataSource

		/// <summary>
		/// Record actions are delegated to the wrapper. Any refresh of the view comes through the
		/// wrapper events handled below.
		/// </summary>
		public void AddRecord()
		{
			_dataSource.AddRecord();
		}

		public void DeleteRecord()
		{
			_dataSource.DeleteRecord();
		}

		public void Apply()
		{
			_dataSource.Apply();
		}

		public void Cancel()
		{
			_dataSource.Cancel();
		}

		public void RefreshDataSource()
		{
			_dataSource.RefreshDataSource();
		}

		protected virtual void OnRecordChanged(ItemChangedEventArgs e)
		{
			RecordChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Position and text are refreshed before subscribers are notified, so handlers see an
		/// up-to-date view.
		/// </summary>
		protected virtual void OnRecordListChanged(ListChangedEventArgs e)
		{
			_view.UpdatePosition();
			_view.UpdateText();
			RecordListChanged?.Invoke(this, e);
		}

		protected virtual void OnPositionChanged(EventArgs e)
		{
			_view.UpdatePosition();
			_view.UpdateText();
			RecordPositionChanged?.Invoke(this, e);
		}

		/// <summary>
		/// These private adapters match the wrapper's event signatures and route to the protected
		/// virtual methods. A subclass override therefore also sees events that originate in the
		/// data source.
		/// </summary>
		private void OnRecordChanged(object s, ItemChangedEventArgs e)
		{
			OnRecordChanged(e);
		}

		private void OnRecordListChanged(object s, ListChangedEventArgs e)
		{
			OnRecordListChanged(e);
		}

		private void OnPositionChanged(object s, EventArgs e)
		{
			OnPositionChanged(e);
		}

		/// <summary>
		/// A binding change refreshes the view but raises no public event.
		/// </summary>
		private void OnBindingChanged(object s, EventArgs e)
		{
			_view.UpdatePosition();
			_view.UpdateText();
		}
		#endregion IDataSourceHolder

		#region ISupportInitialize
		/// <summary>
		/// Designer-loaded code calls BeginInit, sets properties and items, then calls EndInit.
		/// Items are cleared first so that loaded items replace the defaults instead of being
		/// appended to them, and updates stay suspended until EndInit.
		/// </summary>
		public void BeginInit()
		{
			Items.Clear();
			BeginUpdate();
		}

		public void EndInit()
		{
			// When initialization added no items, the model's Populate refills the list before
			// updates resume.
			if (Items.Count == 0)
			{
				_model.Populate();
			}

			EndUpdate();
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Handlers are detached first, then the data source, model and theme provider are
		/// disposed; the view is not disposed here.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				Unsubscribe();
				_dataSource.Dispose();
				_model.Dispose();
				_themeProvider.Dispose();
			}

			base.Dispose(disposing);
		}
		#endregion

		/// <summary>
		/// Taken from the default theme rather than the current one, with empty padding used before
		/// the provider exists. The margins are converted from Thickness to Padding.
		/// </summary>
		protected override Padding DefaultMargin
		{
			get
			{
				if (_themeProvider == null)
				{
					return Padding.Empty;
				}

				return (Padding)((DbNavigatorStyles)(object)_themeProvider.DefaultTheme).Common.Margins;
			}
		}

		protected override Padding DefaultPadding
		{
			get
			{
				if (_themeProvider == null)
				{
					return Padding.Empty;
				}

				return (Padding)((DbNavigatorStyles)(object)_themeProvider.DefaultTheme).Common.Padding;
			}
		}

		#region Redirect

		/// <summary>
		/// The getter prefers the current theme's common back color and falls back to
		/// base.BackColor when that color is empty or transparent. For example, a theme color of
		/// Transparent yields the base value. The setter writes only to the theme, so setting
		/// Transparent here still reads back as the base color.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color BackColor
		{
			get
			{
				Color backgroundColor = Color.Empty;

				if (_themeProvider != null)
				{
					backgroundColor = Styles.Common.BackColor;
				}

				if (!backgroundColor.IsEmpty && (backgroundColor != Color.Transparent))
				{
					return backgroundColor;
				}

				return base.BackColor;
			}
			set
			{
				if (_themeProvider != null)
				{
					Styles.Common.BackColor = value;
				}
			}
		}

		/// <summary>
		/// Same rule as BackColor: an empty or transparent theme fore color falls back to
		/// base.ForeColor, and the setter writes only to the theme.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color ForeColor
		{
			get
			{
				Color foreColor = Color.Empty;

				if (_themeProvider != null)
				{
					foreColor = Styles.Common.ForeColor;
				}

				if (!foreColor.IsEmpty && (foreColor != Color.Transparent))
				{
					return foreColor;
				}

				return base.ForeColor;
			}
			set
			{
				if (_themeProvider != null)
				{
					Styles.Common.ForeColor = value;
				}
			}
		}

		/// <summary>
		/// Hides the base Margin with a non-virtual property mapped to the theme's common margins,
		/// converting between Padding and Thickness. Access through a Control reference reaches the
		/// base property instead.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Padding Margin
		{
			get
			{
				if (_themeProvider == null)
				{
					return Padding.Empty;
				}

				return (Padding)Styles.Common.Margins;
			}
			set
			{
				if (_themeProvider != null)
				{
					Styles.Common.Margins = (Thickness)value;
				}
			}
		}

		/// <summary>
		/// Hides the base Padding in the same way, mapping it to the theme's common padding.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Padding Padding
		{
			get
			{
				if (_themeProvider == null)
				{
					return Padding.Empty;
				}

				return (Padding)Styles.Common.Padding;
			}
			set
			{
				if (_themeProvider != null)
				{
					Styles.Common.Padding = (Thickness)value;
				}
			}
		}
		#endregion

		#region Themes
		/// <summary>
		/// Hidden from the editor, this passes the given theme object to the provider. If the
		/// provider reports a property change, OnThemeProviderPropertyChanged re-applies the
		/// styles.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			_themeProvider.ApplyTheme(theme);
		}
		#endregion
	}
}
