using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using C1.CodeGeneration;
using BELVIVAN.Accordion;
using BELVIVAN.Core;
using BELVIVAN.Input;
using BELVIVAN.PropertyGrid;
using BELVIVAN.ColorPicker;
using C1.Util.Licensing;

namespace BELVIVAN.PropertyGrid
{
	/// <summary>
	/// Represents a property in the property grid.
	/// </summary>
	[C1Control]
	[C1TemplatePart(Name = "Label", Type = typeof(TextBlock))]
	[C1TemplatePart(Name = "EditorBorder", Type = typeof(C1Border))]
	[C1TemplatePart(Name = "Root", Type = typeof(Grid))]
	[C1TemplatePart(Name = "ResetButton", Type = typeof(Button))]
	[C1VisualState(Name = "ResetButtonShown", GroupName = "ResetButton", Condition = "ShowResetButton")]
	[C1VisualState(Name = "ResetButtonHidden", GroupName = "ResetButton")]
	[StyleTypedProperty(Property = "LabelStyle", StyleTargetType = typeof(TextBlock))]
	[TemplatePart(Name = "Label", Type = typeof(TextBlock))]
	[TemplatePart(Name = "EditorBorder", Type = typeof(C1Border))]
	[TemplatePart(Name = "Root", Type = typeof(Grid))]
	[TemplatePart(Name = "ResetButton", Type = typeof(Button))]
	[TemplateVisualState(Name = "ResetButtonShown", GroupName = "ResetButtonStates")]
	[TemplateVisualState(Name = "ResetButtonHidden", GroupName = "ResetButtonStates")]
	public class PropertyBox : Control, IComponent, IDisposable
	{
		#region ** fields
		[C1DependencyProperty]
		private PropertyAttribute _propertyAttribute;

		[C1DependencyProperty]
		private double _labelWidth;

		[C1DependencyProperty]
		private double _editorWidth;

		[C1DependencyProperty]
		private Style _labelStyle;

		[C1DependencyProperty]
		private bool _showResetButton;

		[C1DependencyProperty]
		private double _currentLabelWidth;

		[C1DependencyProperty]
		private double _minLabelWidth;

		[C1DependencyProperty]
		private double _minEditorWidth;

		[C1DependencyProperty]
		private double _maxLabelWidth = double.PositiveInfinity;

		[C1DependencyProperty]
		private double _maxEditorWidth = double.PositiveInfinity;
		#endregion

		#region dependency properties
		/// <summary>
		/// Gets or sets a value indicating whether the Reset button of this <see cref="PropertyBox"/> is enabled.
		/// </summary>
		public bool ResetButtonEnabled
		{
			get { return (bool)GetValue(ResetButtonEnabledProperty); }
			set { SetValue(ResetButtonEnabledProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="ResetButtonEnabled"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ResetButtonEnabledProperty =
			DependencyPropertyEx.Register<PropertyBox, bool>(
			"ResetButtonEnabled",
			true, null, null, false
			);

		internal static readonly DependencyProperty DesiredLabelWidthProperty =
			DependencyProperty.RegisterAttached(
				"DesiredLabelWidth",
				typeof(double),
				typeof(PropertyBox));

		/// <summary>
		/// An unset value yields the registered default for double, which is 0. A value of 0 means
		/// "no shared width yet".
		/// </summary>
		internal static double GetDesiredLabelWidth(DependencyObject element)
		{
			var value = element.GetValue(DesiredLabelWidthProperty);
			return value == null ? 0 : (double)value;
		}
		internal static void SetDesiredLabelWidth(DependencyObject element, double value)
		{
			element.SetValue(DesiredLabelWidthProperty, value);
		}
		internal PropertyGroup PropertyGroup { get; set; }
		#endregion // dependency properties

		bool _isEditorDetached = false;

		/// <summary>
		/// The ancestor chain is cached on first use and is never rebuilt, even if the box is later
		/// moved to another parent.
		/// </summary>
		IEnumerable<FrameworkElement> _parents;
		/// <summary>
		/// Gets the parent hierarchy of this <see cref="PropertyBox"/>.
		/// </summary>
		protected IEnumerable<FrameworkElement> Parents
		{
			get
			{
				if (_parents == null)
					_parents = this.GetAllParents();

				return _parents;
			}
		}

		#region events

		/// <summary>
		/// Occurs when the user clicks the reset button to reset the edited property.
		/// </summary>
		public event PropertyBoxChangedEventHandler PropertyResetting;

		/// <summary>
		/// Occurs after the user clicks the reset button to reset the edited property.
		/// </summary>
		public event PropertyBoxChangedEventHandler PropertyReset;

		/// <summary>
		/// Gets a list of possible editors for editing the current property.
		/// </summary>
		public List<ITypeEditorControl> AvailableEditors { get; internal set; }
		#endregion // events

		#region methods

		/// <summary>
		/// The editor's visual tree is invalidated so that it re-lays out when the box is resized.
		/// </summary>
		private void PropertyBox_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			var editor = _elementEditorBorder.Content as FrameworkElement;
			if (editor == null) return;
			editor.InvalidateVisualTree();
		}

		/// <summary>
		/// A zero or negative width is ignored. The first grid column is switched to Auto so that
		/// the explicit label width decides the column size.
		/// </summary>
		internal void AdjustLabelWidth(double width)
		{
			if (_elementLabel != null)
			{
				if (width > 0 && _elementLabel.Width != width)
				{
					if (_elementRoot.ColumnDefinitions != null && _elementRoot.ColumnDefinitions.Count > 0)
						_elementRoot.ColumnDefinitions[0].Width = GridLength.Auto;
					_elementLabel.Width = width;
				}
			}
		}

		private void InitializeResetButtonPart()
		{
			_elementResetButton.Click += (s, e) =>
			 {
				 OnPropertyResetting();
				 ResetPropertyValue(true);
				 OnPropertyReset();
			 };
		}

		/// <summary>
		/// Writes the group's DefaultValue onto each selected object. With force false, a property
		/// is written only when it is unreadable or its current value is null; with force true,
		/// every property is written. A null DefaultValue makes the whole call a no-op.
		/// </summary>
		private void ResetPropertyValue(bool force)
		{
			if (this.PropertyGroup.DefaultValue != null)
			{
				bool isChanged = false;
				for (int i = 0; i < this.PropertyGroup.Properties.Count; i++)
				{
					var property = this.PropertyGroup.Properties[i];
					bool isSet = false;
					if (property.PropertyInfo.CanRead)
						isSet = property.PropertyInfo.GetValue(property.SelectedObject, null) != null;

					if (force || !isSet)
					{
						// Conversion or setter failures are swallowed per object, so one object
						// that rejects the default does not stop the others from being reset.
						try
						{
							var propertyType = property.PropertyInfo.PropertyType.GetNonNullableType();
							var value = ConvertDefaultValue(this.PropertyGroup.DefaultValue, propertyType);
							if (property.PropertyInfo.CanWrite)
								property.PropertyInfo.SetValue(property.SelectedObject, value, null);
							// isChanged is set even when the property has no setter, so the editor
							// may be re-attached without any value having changed.
							isChanged = true;
						}
						catch { }
					}
				}
				// An object that implements INotifyPropertyChanged is left to refresh the editor
				// itself. Otherwise the editor is detached and re-attached so it reads the values
				// just written.
				if (isChanged && !(this.PropertyAttribute.SelectedObject is INotifyPropertyChanged) && CurrentEditor != null)
				{
					CurrentEditor.Detach(this.PropertyAttribute);
					if (CurrentEditor is ITypeMutipleEditorControl)
						(CurrentEditor as ITypeMutipleEditorControl).Attach(this.PropertyGroup);
					else
						CurrentEditor.Attach(this.PropertyAttribute);
				}
			}
		}

		/// <summary>
		/// Turns a declared default, often a string, into the property's non-nullable type. A value
		/// that is already assignable is returned as is. Strings are parsed as colors for Brush and
		/// Color, as a theme name for ColorPalette, case-insensitively for enums, and as a URI for
		/// ImageSource and Uri.
		/// </summary>
		private object ConvertDefaultValue(object value, Type targetType)
		{
			if (value == null) return null;
			if (targetType.IsAssignableFrom(value.GetType())) return value;
			if (targetType == typeof(bool))
				return Convert.ToBoolean(value);
			else if (targetType == typeof(Brush))
			{
				var str = value.ToString();
				Color color = WebColor.ToColor(str);
				return new SolidColorBrush(color);
			}
			else if (targetType == typeof(Color))
			{
				var str = value.ToString();
				return WebColor.ToColor(str);
			}
			else if (targetType == typeof(ColorPalette))
			{
				var str = value.ToString();
				return FindPalette(str);
			}
			else if (targetType.IsEnum)
				return Enum.Parse(targetType, value.ToString(), true);
			else if (targetType == typeof(ImageSource))
			{
				return new BitmapImage(Extensions.GetAbsoluteUri((value.ToString())));
			}
			else if (targetType.IsNumeric())
				return Convert.ChangeType(value, targetType, null);
			else if (targetType == typeof(Uri))
			{
				return Extensions.GetAbsoluteUri(value.ToString());
			}
			else
				return Convert.ChangeType(value, targetType, null);
		}

		#endregion

		/// <summary>
		/// Returns the palette whose ThemeName equals paletteName by ordinal, case-sensitive
		/// comparison, or null when no Office2007ColorTheme value matches.
		/// </summary>
		ColorPalette FindPalette(string paletteName)
		{
			foreach (Office2007ColorTheme theme in typeof(Office2007ColorTheme).GetEnumValues<Office2007ColorTheme>())
			{
				var palette = ColorPalette.GetColorPalette(theme);
				if (palette.ThemeName.Equals(paletteName))
					return palette;
			}
			return null;
		}

		void OnPropertyResetting()
		{
			if (PropertyResetting != null)
				PropertyResetting(this, new PropertyBoxChangedEventArgs(this));
		}

		void OnPropertyReset()
		{
			if (PropertyReset != null)
				PropertyReset(this, new PropertyBoxChangedEventArgs(this));
		}

		/// <summary>
		/// Does nothing until the template parts exist or while the editor is detached, so calls
		/// made before OnApplyTemplate or between DetachEditor and AttachEditor are dropped.
		/// </summary>
		void Refresh(bool createEditor)
		{
			if (_elementLabel == null || _elementEditorBorder == null) return;
			if (_isEditorDetached) return;

			// Labels and visibility come from the PropertyGroup, while editor creation uses the
			// PropertyAttribute. Both must be set before this runs.
			this.Visibility = PropertyGroup.Browsable ? Visibility.Visible : Visibility.Collapsed;
			_elementLabel.Text = PropertyGroup.DisplayName;
			if (createEditor)
			{
				if (PropertyAttribute.Editor != null)
				{
					var editor = PropertyAttribute.Editor.Create();

					// Create() returns a fresh instance, so Interval and Increment are copied over
					// from the configured NumericEditor, which serves only as a template.
					if (PropertyAttribute.Editor is NumericEditor && editor is NumericEditor)
					{
						((NumericEditor)editor).Interval = ((NumericEditor)PropertyAttribute.Editor).Interval;
						((NumericEditor)editor).Increment = ((NumericEditor)PropertyAttribute.Editor).Increment;
					}

					CurrentEditor = editor;
				}
				else
				{
					// An existing editor acts as the factory for its replacement. Otherwise the
					// first available editor that supports the property is used. StringEditor is
					// the fallback when none matches.
					var defaultEditor = CurrentEditor ?? this.AvailableEditors.FirstOrDefault(ed => ed.Supports(this.PropertyAttribute));
					var newEditor = defaultEditor == null ? (ITypeEditorControl)new StringEditor() : defaultEditor.Create();

					CurrentEditor = newEditor;
				}
			}

			// Passing false fills in the default only where the current value is null, so existing
			// values are never overwritten on refresh.
			ResetPropertyValue(false);

			if (CurrentEditor is Control)
			{
				var control = ((Control)CurrentEditor);
				// The editor stays enabled for a property without a public setter when its value
				// is an IList, because a collection can be edited in place.
				control.IsEnabled = !this.PropertyAttribute.ReadOnly
					&& (this.PropertyAttribute.PropertyInfo.CanWrite && this.PropertyAttribute.PropertyInfo.GetSetMethod() != null
					|| IsCollection(this.PropertyAttribute));
			}
		}

		/// <summary>
		/// A getter that throws counts as "not a collection". The parameter is not used; the value
		/// is always read from this.PropertyAttribute.
		/// </summary>
		bool IsCollection(PropertyAttribute property)
		{
			try
			{
				var value = this.PropertyAttribute.PropertyInfo.GetValue(this.PropertyAttribute.SelectedObject, null);
				return value is IList;
			}
			catch
			{
				return false;
			}
		}

		#region events
		/// <summary>
		/// Occurs when the value of the <see cref="PropertyAttribute"/> has been changed.
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler ValueChanged;

		void OnValueChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
		{
			if (ValueChanged != null)
				ValueChanged(this, args);
		}
		#endregion

		/// <summary>
		/// The flag is set even before the template is applied, so a later Refresh stays suppressed
		/// until AttachEditor is called.
		/// </summary>
		internal void DetachEditor()
		{
			_isEditorDetached = true;
			if (IsUIInitialized)
				CurrentEditor.Detach(this.PropertyAttribute);
		}

		/// <summary>
		/// Refresh(false) keeps the current editor instance and re-applies visibility, label,
		/// defaults and IsEnabled before the editor is re-attached.
		/// </summary>
		internal void AttachEditor()
		{
			_isEditorDetached = false;
			if (IsUIInitialized)
			{
				Refresh(false);
				if (CurrentEditor is ITypeMutipleEditorControl)
					(CurrentEditor as ITypeMutipleEditorControl).Attach(this.PropertyGroup);
				else
					CurrentEditor.Attach(this.PropertyAttribute);
			}
		}

		#region parts
		private TextBlock _elementLabel;

		private C1Border _elementEditorBorder;

		private Grid _elementRoot;

		private Button _elementResetButton;
		#endregion // parts

		static PropertyBox()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(PropertyBox), new FrameworkPropertyMetadata(typeof(PropertyBox)));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PropertyBox"/> class.
		/// </summary>
		public PropertyBox()
		{
			Theme = ThemeEx.ForContext(this);
			LicenseHelper.Validate(typeof(PropertyBox), this);
			InitializeModel();
		}

		/// <summary>
		/// Gets the currently used editor for editing the current property.
		/// </summary>
		public ITypeEditorControl CurrentEditor
		{
			get
			{
				return _elementEditorBorder?.Content as ITypeEditorControl;
			}
			// Non-null values that are not FrameworkElement are ignored silently, because the
			// editor must be placed into the border's Content.
			set
			{
				if (value == null || value is FrameworkElement)
				{
					// The old editor is detached and unsubscribed before it is replaced, so it no
					// longer writes to the property or raises ValueChanged.
					if (CurrentEditor != null)
					{
						CurrentEditor.Detach(this.PropertyAttribute);
						CurrentEditor.ValueChanged -= this.OnValueChanged;
					}

					var ed = value as FrameworkElement;
					_elementEditorBorder.Content = ed;

					if (value != null)
					{
						// Multi-object editors receive the whole PropertyGroup, and single editors
						// receive only the PropertyAttribute. The same split is repeated in
						// AttachEditor and ResetPropertyValue.
						if (value is ITypeMutipleEditorControl)
							(value as ITypeMutipleEditorControl).Attach(this.PropertyGroup);
						else
							value.Attach(this.PropertyAttribute);

						value.ValueChanged += this.OnValueChanged;
					}

					// CheckBox is excluded so that the border's background, border thickness and
					// padding do not restyle the check box.
					if (ed != null && !(ed is CheckBox))
					{
						ed.SetBinding(Control.BackgroundProperty, _elementEditorBorder, "Background", System.Windows.Data.BindingMode.Default, null, true);
						ed.SetBinding(Control.BorderThicknessProperty, _elementEditorBorder, "BorderThickness", System.Windows.Data.BindingMode.Default, null, true);
						ed.SetBinding(Control.PaddingProperty, _elementEditorBorder, "Padding", System.Windows.Data.BindingMode.Default, null, true);
					}
				}
			}
		}

		/// <summary>
		/// Gets the label of the element.
		/// </summary>
		public TextBlock Label => _elementLabel;

		/// <summary>
		/// Gets the root panel of the element.
		/// </summary>
		public Grid Panel => _elementRoot;

		/// <summary>
		/// Gets the reset button.
		/// </summary>
		public Button ResetButton => _elementResetButton;

		/// <summary>
		/// Resets the value of the edited property, if its value is not null.
		/// </summary>
		public void ResetValue()
		{
			ResetPropertyValue(true);
		}

		internal double DesiredLabelWidth { get; set; }

		#region ** overrides
		/// <summary>
		/// Measures the child elements of a <see cref="T:System.Windows.Controls.Grid"/> in anticipation of arranging them during the <see cref="M:System.Windows.Controls.Grid.ArrangeOverride(System.Windows.Size)"/> pass.
		/// </summary>
		/// <param name="availableSize">The available size that was given by the layout system. If the control is inside another control that allocates the size (such as a scroll viewer), the control being measured detects the size of the outer control and takes that into consideration during measurement.</param>
		/// <returns>
		/// The size of the control, up to the maximum specified by <paramref name="availableSize"/>.
		/// </returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			// Each box measures its label with unlimited space and raises the shared
			// DesiredLabelWidth on the nearest C1Expander, or on the grid when there is none. The
			// value only ever grows and is stored without the label margins. Example: a label with
			// a desired width of 120 and margins of 4 and 4 stores 112 when the current value is
			// below 112.
			var propertyGrid = Parents.FirstOrDefault(e => e is C1PropertyGrid) as C1PropertyGrid;
			var group = Parents.FirstOrDefault(e => e is C1Expander) as C1Expander;

			_elementLabel.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
			var extraSize = _elementLabel.Margin.Left + _elementLabel.Margin.Right;
			if (propertyGrid != null)
			{


				if (group != null)
				{
					double currentDesiredWidth = GetDesiredLabelWidth(group);
					if (_elementLabel.DesiredSize.Width > currentDesiredWidth + extraSize)
						SetDesiredLabelWidth(group, _elementLabel.DesiredSize.Width - extraSize);
				}
				else if (_elementLabel.DesiredSize.Width > (GetDesiredLabelWidth(propertyGrid) + extraSize))
					SetDesiredLabelWidth(propertyGrid, _elementLabel.DesiredSize.Width - extraSize);
			}

			return base.MeasureOverride(availableSize);
		}

		/// <summary>
		/// Supplies the rendering logic for the new <see cref="ArrangeOverride"/> base class.
		/// </summary>
		/// <param name="finalSize">The final content area size to apply to control rendering.</param>
		/// <returns>
		/// A new width to be used for the control.Optionally, one can also specify a different desired width.
		/// </returns>
		protected override Size ArrangeOverride(Size finalSize)
		{
			var propertyGrid = Parents.FirstOrDefault(e => e is C1PropertyGrid) as C1PropertyGrid;
			var group = Parents.FirstOrDefault(e => e is C1Expander) as C1Expander;
			// The group's value takes precedence over the grid's. When there is no grid,
			// the grid's value counts as 0.
			double desiredLabelWidth = propertyGrid != null ? GetDesiredLabelWidth(propertyGrid) : 0;
			if (group != null)
			{
				desiredLabelWidth = GetDesiredLabelWidth(group);
			}

			if (desiredLabelWidth > 0)
				AdjustLabelWidth(desiredLabelWidth);

			return base.ArrangeOverride(finalSize);
		}
		#endregion

		#region UI integration

		private bool IsUIInitialized { get; set; }

		/// <summary>
		/// Called when Template is applied.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			this.IsUIInitialized = true;

			_elementLabel = GetTemplateChild("Label") as TextBlock;
			_elementEditorBorder = GetTemplateChild("EditorBorder") as C1Border;
			_elementRoot = GetTemplateChild("Root") as Grid;
			_elementResetButton = GetTemplateChild("ResetButton") as Button;

			// The initial state is applied without transitions so that the reset button does not
			// animate when the template first loads.
			ChangeVisualStateResetButton(false);
			InitializeUI();
		}

		internal ThemeEx Theme { get; set; }
		#endregion // UI integration

		#region IDisposable
		/// <summary>
		/// Gets a value indicating whether the object is disposed.
		/// </summary>
		public bool IsDisposed { get; private set; }

		/// <summary>
		/// Gets or sets the site of the <see cref="PropertyBox"/>.
		/// </summary>
		public ISite Site { get; set; }

		/// <summary>
		/// Occurs when the object is disposing.
		/// </summary>
		public event EventHandler Disposed;

		/// <summary>
		/// Releases all resources used by the <see cref="PropertyBox"/>.
		/// </summary>
		public void Dispose()
		{
			// Dispose only clears the UI flag and raises Disposed. Editors remain attached and
			// handlers remain subscribed.
			if (IsUIInitialized)
				this.IsUIInitialized = false;

			if (Disposed != null)
				Disposed(this, new EventArgs());
		}
		#endregion // IDisposable

		#region initialization

		private void InitializeModel()
		{
			// Clicking anywhere on the box gives it focus.
			this.MouseLeftButtonDown += (s, e) => { this.Focus(); };
			this.AvailableEditors = new List<ITypeEditorControl>();
			this.SizeChanged += this.PropertyBox_SizeChanged;
		}

		private void InitializeUI()
		{
			InitializeResetButtonPart();

			// set label
			if (LabelStyle != null)
			{
				// The TargetType check runs every time a template is applied, so a mismatched
				// LabelStyle throws from OnApplyTemplate.
				if (LabelStyle.TargetType == typeof(TextBlock))
					Label.Style = LabelStyle;
				else
					throw new InvalidOperationException("TargetType for LabeStyle must be of type TextBlock");
			}
			if (_elementLabel != null)
			{
				// Set binding for minimum and maximum width, but not optimal width.
				_elementLabel.SetBinding(TextBlock.MinWidthProperty, this, "MinLabelWidth", System.Windows.Data.BindingMode.Default, null, true);
				_elementLabel.SetBinding(TextBlock.MaxWidthProperty, this, "MaxLabelWidth", System.Windows.Data.BindingMode.Default, null, true);
			}
			if (_elementEditorBorder != null)
			{
				_elementEditorBorder.SetBinding(C1Border.MinWidthProperty, this, "MinEditorWidth", System.Windows.Data.BindingMode.Default, null, true);
				_elementEditorBorder.SetBinding(C1Border.MaxWidthProperty, this, "MaxEditorWidth", System.Windows.Data.BindingMode.Default, null, true);
			}

			// The width callbacks may have run before the parts existed, so explicit widths are
			// applied again here, before the editor is created.
			OnEditorWidthChanged();
			OnLabelWidthChanged();
			Refresh(true);
		}

		#endregion // initialization

		#region ** C# properties

		/// <summary>
		/// Gets or sets the property attribute.
		/// </summary>
		public PropertyAttribute PropertyAttribute
		{
			get { return (PropertyAttribute)GetValue(PropertyAttributeProperty); }
			set { SetValue(PropertyAttributeProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="PropertyAttribute"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PropertyAttributeProperty =
			DependencyPropertyEx.Register<PropertyBox, PropertyAttribute>(
			"PropertyAttribute",
			null, null, (c, o, n) => c.OnPropertyAttributeChanged(), false
			);

		private void OnPropertyAttributeChanged()
		{
			Refresh(true);
		}

		/// <summary>
		/// Gets or sets the width of the label. The default value is an empty value, which means it is undefined.
		/// The assumed value will be the same for all properties in the category or for all categories in the <see cref="C1PropertyGrid"/>,
		/// respectively the same for all <see cref="PropertyBox"/> in the <see cref="C1PropertyGrid"/>.
		/// </summary>
		public double LabelWidth
		{
			get { return (double)GetValue(LabelWidthProperty); }
			set { SetValue(LabelWidthProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="LabelWidth"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelWidthProperty =
			DependencyPropertyEx.Register<PropertyBox, double>(
			"LabelWidth",
			0d, null, (c, o, n) => c.OnLabelWidthChanged(), false
			);

		private void OnLabelWidthChanged()
		{
			AdjustLabelWidth(LabelWidth);
		}

		/// <summary>
		/// Gets or sets the width of the editor part.
		/// </summary>
		public double EditorWidth
		{
			get { return (double)GetValue(EditorWidthProperty); }
			set { SetValue(EditorWidthProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="EditorWidth"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty EditorWidthProperty =
			DependencyPropertyEx.Register<PropertyBox, double>(
			"EditorWidth",
			0d, null, (c, o, n) => c.OnEditorWidthChanged(), false
			);

		private void OnEditorWidthChanged()
		{
			if (_elementEditorBorder != null && EditorWidth > 0)
			{
				if (_elementRoot.ColumnDefinitions != null && _elementRoot.ColumnDefinitions.Count > 1)
					_elementRoot.ColumnDefinitions[1].Width = GridLength.Auto;
				_elementEditorBorder.Width = EditorWidth;
			}
		}

		/// <summary>
		/// Gets or sets the style for the label of the property box. The default value is null.
		/// </summary>
		public Style LabelStyle
		{
			get { return (Style)GetValue(LabelStyleProperty); }
			set { SetValue(LabelStyleProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="LabelStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelStyleProperty =
			DependencyPropertyEx.Register<PropertyBox, Style>(
			"LabelStyle",
			null, null, (c, o, n) => { }, false
			);

		/// <summary>
		/// Gets or sets a value indicating whether the reset button of the property box will be displayed.
		/// </summary>
		public bool ShowResetButton
		{
			get { return (bool)GetValue(ShowResetButtonProperty); }
			set { SetValue(ShowResetButtonProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="ShowResetButton"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowResetButtonProperty =
			DependencyPropertyEx.Register<PropertyBox, bool>(
			"ShowResetButton",
			false, null, (c, o, n) => c.OnShowResetButtonChanged(), false
			);

		private void OnShowResetButtonChanged()
		{
			ChangeVisualStateResetButton(true);
		}

		/// <summary>
		/// Gets or sets the actual width of the label.
		/// </summary>
		public double CurrentLabelWidth
		{
			get { return (double)GetValue(CurrentLabelWidthProperty); }
			set { SetValue(CurrentLabelWidthProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="CurrentLabelWidth"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CurrentLabelWidthProperty =
			DependencyPropertyEx.Register<PropertyBox, double>(
			"CurrentLabelWidth",
			0d, null, (c, o, n) => c.OnCurrentLabelWidthChanged(), false
			);

		private void OnCurrentLabelWidthChanged()
		{
			// An explicit LabelWidth greater than 0 always wins over CurrentLabelWidth.
			if (CurrentLabelWidth > 0 && LabelWidth <= 0)
				AdjustLabelWidth(CurrentLabelWidth);
		}

		/// <summary>
		/// Gets or sets the minimum width of the label part.
		/// </summary>
		public double MinLabelWidth
		{
			get { return (double)GetValue(MinLabelWidthProperty); }
			set { SetValue(MinLabelWidthProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="MinLabelWidth"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MinLabelWidthProperty =
			DependencyPropertyEx.Register<PropertyBox, double>(
			"MinLabelWidth",
			0d, null, (c, o, n) => { }, false
			);

		/// <summary>
		/// Gets or sets the minimum width of the editor part.
		/// </summary>
		public double MinEditorWidth
		{
			get { return (double)GetValue(MinEditorWidthProperty); }
			set { SetValue(MinEditorWidthProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="MinEditorWidth"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MinEditorWidthProperty =
			DependencyPropertyEx.Register<PropertyBox, double>(
			"MinEditorWidth",
			0d, null, (c, o, n) => { }, false
			);

		/// <summary>
		/// Gets or sets the maximum width of the label part.
		/// </summary>
		public double MaxLabelWidth
		{
			get { return (double)GetValue(MaxLabelWidthProperty); }
			set { SetValue(MaxLabelWidthProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="MaxLabelWidth"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MaxLabelWidthProperty =
			DependencyPropertyEx.Register<PropertyBox, double>(
			"MaxLabelWidth",
			double.PositiveInfinity, null, (c, o, n) => { }, false
			);

		/// <summary>
		/// Gets or sets the maximum width of the editor part.
		/// </summary>
		public double MaxEditorWidth
		{
			get { return (double)GetValue(MaxEditorWidthProperty); }
			set { SetValue(MaxEditorWidthProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="MaxEditorWidth"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MaxEditorWidthProperty =
			DependencyPropertyEx.Register<PropertyBox, double>(
			"MaxEditorWidth",
			double.PositiveInfinity, null, (c, o, n) => { }, false
			);
		#endregion

		protected void ChangeVisualStateResetButton(bool useTransitions)
		{
			if (ShowResetButton)
			{
				VisualStateManagerEx.GoToState(this, "ResetButtonShown", useTransitions);
			}
			else
			{
				VisualStateManagerEx.GoToState(this, "ResetButtonHidden", useTransitions);
			}
		}
	}
}
