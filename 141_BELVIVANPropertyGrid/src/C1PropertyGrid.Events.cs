using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BELVIVAN.Accordion;

namespace BELVIVAN.PropertyGrid
{
    /// <summary>
    /// Represents a property grid control allows you to create a rich customized data oriented user interface.
    /// </summary>
    public partial class C1PropertyGrid : IComponent, IDisposable
    {
        #region IDisposable Members

        private bool IsUIInitialized { get; set; }

        /// <summary>
        /// Gets a value that indicates whether the Dispose method has been called on this instance.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the site of this component.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// Occurs when this component is completely released from memory (disposed).
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Disposes this instance and releases all resources held.
        /// </summary>
        public void Dispose()
        {
            // This only clears the flag and raises Disposed; nothing else is released.
            if (IsUIInitialized)
            {
                IsUIInitialized = false;
            }

            if (Disposed != null)
            {
                Disposed(this, new EventArgs());
            }
        }

        internal BELVIVAN.Core.ThemeEx Theme
        {
            get;
            set;
        }
        #endregion

        static C1PropertyGrid()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(C1PropertyGrid),
                new FrameworkPropertyMetadata(typeof(C1PropertyGrid)));
        }

        #region contructor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1PropertyGrid"/> class.
        /// </summary>
        public C1PropertyGrid()
        {
            // Takes the theme from this control's context before anything else runs.
            Theme = BELVIVAN.Core.ThemeEx.ForContext(this);
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1PropertyGrid), this);
            // Every one of these inputs can change which of the four common states applies.
            IsEnabledChanged += (s, e) => ChangeVisualStateCommon(true);
            MouseEnter += (s, e) => ChangeVisualStateCommon(true);
            MouseLeave += (s, e) => ChangeVisualStateCommon(true);
            GotFocus += (s, e) =>
            {
                IsFocused = true;
                ChangeVisualStateCommon(true);
            };
            LostFocus += (s, e) =>
            {
                IsFocused = false;
                ChangeVisualStateCommon(true);
            };

            // The model is built in the constructor, so the collections and editor list exist
            // before the template is applied. Refresh returns early until then.
            InitializeModel();
        }

        #endregion constructor

        #region implementation

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code 
        /// or internal processes (such as a rebuilding layout pass) call 
        /// <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/> . 
        /// In simplest terms, this means the method is called just before a UI element 
        /// displays in an application. 
        /// For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Marks the template as applied before the element fields are set; the panel handlers
            // check this flag before touching them.
            IsUIInitialized = true;

            _elementProperties = GetTemplateChild("Properties") as ItemsControl;
            _elementMethods = GetTemplateChild("Methods") as ItemsControl;
            _elementDescription = GetTemplateChild("Description") as TextBlock;
            _elementDescriptionArea = GetTemplateChild("DescriptionArea") as BELVIVAN.Core.C1Border;

            // The first state is set with no transition so the control starts in the right state
            // without animating.
            ChangeVisualStateCommon(false);

            // Must run after the template parts are found, since Refresh needs both ItemsControls.
            InitializeUI();
        }

        private void InitializeModel()
        {
            // Editors are added in this order; boxes receive this same list, which may matter when
            // several editors could handle a type.
            AvailableEditors = new List<ITypeEditorControl>();
            // The handler is attached to this collection only. Assigning a new SelectedObjects
            // collection later leaves it unhooked and triggers only a full refresh.
            SelectedObjects = new ObservableCollection<object>();
            SelectedObjects.CollectionChanged += SelectedObjects_CollectionChanged;
            AvailableEditors.Add(new BoolEditor());
            AvailableEditors.Add(new ColorEditor());
            AvailableEditors.Add(new BrushEditor());
            AvailableEditors.Add(new ColorPaletteEditor());
            AvailableEditors.Add(new EnumEditor());
            AvailableEditors.Add(new NumericEditor());
            AvailableEditors.Add(new StringEditor());
            AvailableEditors.Add(new ImageSourceEditor());
            AvailableEditors.Add(new UriEditor());
            AvailableEditors.Add(new CollectionEditor(this));
            PropertyAttributes = new ObservableCollection<PropertyAttribute>();
            MethodAttributes = new ObservableCollection<MethodAttribute>();
            MethodBoxes = new List<MethodBox>();
            PropertyBoxes = new List<PropertyBox>();

            // Any change to the user's attributes rebuilds the grid.
            PropertyAttributes.CollectionChanged += (s, e) => Refresh();
            MethodAttributes.CollectionChanged += (s, e) => Refresh();

            // A set LabelWidth is copied into DesiredLabelWidthProperty on the grid itself.
            LabelWidthChanged += (s, e) => SetValue(PropertyBox.DesiredLabelWidthProperty, e.NewValue);
            _categories = new Dictionary<string, C1Expander>();
        }

        private void InitializeUI()
        {
            // The designer shows a sample object so there is something to render at design time.
            if (BELVIVAN.Core.ViewEx.IsDesignTime(this))
            {
                SelectedObject = new System.Windows.Controls.Button();
            }

            Refresh();
            OnPropertiesPanelChanged();
            OnMethodsPanelChanged();
            OnShowDescriptionChanged();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets whether this control has the focus.
        /// </summary>
        public bool IsFocused { get; private set; }

        /// <summary>
        /// Gets or sets the object.
        /// </summary>
        /// <remarks>
        /// Changing the object forces the PropertyGrid to reload its contents, which throws
        /// away any underlying temp buffer the PropertyGrid has built.
        /// </remarks>
        public object SelectedObject
        {
            get
            {
                return GetValue(SelectedObjectProperty);
            }
            set
            {
                SetValue(SelectedObjectProperty, value);
            }
        }

        /// <summary>
        /// Makes SelectedObjects hold only the new object, unless this change came from the
        /// collection handler. Boxes are rebuilt only when the type differs or either value is
        /// null; if the type is the same, the existing boxes are rebound.
        /// </summary>
        private void OnSelectedObjectChanged(object oldValue, object newValue)
        {
            if (SelectedObjects.Count > 0)
            {
                // Tells the collection handler that this Clear comes from here, so it does not
                // null SelectedObject.
                _isInnerDoingSetSelectObjects = true;
                if (!_isInnerDoingSetSelectObject)
                {
                    SelectedObjects.Clear();
                }
                _isInnerDoingSetSelectObjects = false;
            }
            // This Add raises CollectionChanged, which refreshes once more before the Refresh
            // below.
            if (SelectedObject != null && !SelectedObjects.Contains(SelectedObject))
            {
                SelectedObjects.Add(SelectedObject);
            }

            if (oldValue != null && SelectedObject != null && GetObjectType(oldValue).Equals(GetObjectType(SelectedObject)))
            {
                Refresh(false);
            }
            else
            {
                Refresh(true);
            }
        }

        /// <summary>
        /// Gets or sets the property attributes.
        /// </summary>
        /// <remarks>
        /// Changing the <see cref="PropertyAttributes"/> forces the PropertyGrid to reload its 
        /// contents, which throws away any underlying temp buffer the PropertyGrid has built.
        /// </remarks>
        public ObservableCollection<PropertyAttribute> PropertyAttributes
        {
            get
            {
                return (ObservableCollection<PropertyAttribute>)GetValue(PropertyAttributesProperty);
            }
            set
            {
                SetValue(PropertyAttributesProperty, value);
            }
        }

        private void OnPropertyAttributesChanged()
        {
            Refresh();
        }

        /// <summary>
        /// Gets or sets the method attributes.
        /// </summary>
        /// <remarks>
        /// Changing the <see cref="MethodAttributes"/> forces the PropertyGrid to reload 
        /// its contents, which throws away any underlying temp buffer the PropertyGrid has built.
        /// </remarks>
        public ObservableCollection<MethodAttribute> MethodAttributes
        {
            get
            {
                return (ObservableCollection<MethodAttribute>)GetValue(MethodAttributesProperty);
            }
            set
            {
                SetValue(MethodAttributesProperty, value);
            }
        }

        private void OnMethodAttributesChanged()
        {
            Refresh();
        }

        /// <summary>
        /// Gets or sets whether the properties are automatically created. 
        /// </summary>
        public bool AutoGenerateProperties
        {
            get { return (bool)GetValue(AutoGeneratePropertiesProperty); }
            set { SetValue(AutoGeneratePropertiesProperty, value); }
        }

        private void OnAutoGeneratePropertiesChanged()
        {
            Refresh();
        }

        /// <summary>
        /// Gets or sets whether the methods are automatically created. 
        /// </summary>
        public bool AutoGenerateMethods
        {
            get { return (bool)GetValue(AutoGenerateMethodsProperty); }
            set { SetValue(AutoGenerateMethodsProperty, value); }
        }

        private void OnAutoGenerateMethodsChanged()
        {
            Refresh();
        }

        /// <summary>
        /// Gets or sets the methods panel template.
        /// </summary>
        public ItemsPanelTemplate MethodsPanel
        {
            get { return (ItemsPanelTemplate)GetValue(MethodsPanelProperty); }
            set { SetValue(MethodsPanelProperty, value); }
        }

        private void OnMethodsPanelChanged()
        {
            // Before the template is applied, the item hosts are null. InitializeUI applies the
            // panel afterwards.
            if (IsUIInitialized && MethodsPanel != null)
            {
                _elementMethods.ItemsPanel = this.MethodsPanel;
            }
        }

        /// <summary>
        /// Gets or sets the properties panel template.
        /// </summary>
        public ItemsPanelTemplate PropertiesPanel
        {
            get { return (ItemsPanelTemplate)GetValue(PropertiesPanelProperty); }
            set { SetValue(PropertiesPanelProperty, value); }
        }

        private void OnPropertiesPanelChanged()
        {
            if (IsUIInitialized && PropertiesPanel != null)
            {
                _elementProperties.ItemsPanel = this.PropertiesPanel;
            }
        }

        /// <summary>
        /// Gets the property boxes.
        /// </summary>
        public List<PropertyBox> PropertyBoxes
        {
            get { return (List<PropertyBox>)GetValue(PropertyBoxesProperty); }
            set { SetValue(PropertyBoxesProperty, value); }
        }

        /// <summary>
        /// Gets the method boxes.
        /// </summary>
        public List<MethodBox> MethodBoxes
        {
            get { return (List<MethodBox>)GetValue(MethodBoxesProperty); }
            set { SetValue(MethodBoxesProperty, value); }
        }

        /// <summary>
        /// Gets or sets the label width.
        /// </summary>
        public double LabelWidth
        {
            get { return (double)GetValue(LabelWidthProperty); }
            set { SetValue(LabelWidthProperty, value); }
        }
        public event EventHandler<BELVIVAN.Core.PropertyChangedEventArgs<double>> LabelWidthChanged;

        /// <summary>
        /// Gets or sets the editor width.
        /// </summary>
        public double EditorWidth
        {
            get { return (double)GetValue(EditorWidthProperty); }
            set { SetValue(EditorWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the label style.
        /// </summary>
        public Style LabelStyle
        {
            get { return (Style)GetValue(LabelStyleProperty); }
            set { SetValue(LabelStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the category container style.
        /// </summary>
        public Style CategoryContainerStyle
        {
            get { return (Style)GetValue(CategoryContainerStyleProperty); }
            set { SetValue(CategoryContainerStyleProperty, value); }
        }

        [C1.CodeGeneration.C1DependencyProperty]
        private bool _autoGenerateProperties = true;
        [C1.CodeGeneration.C1DependencyProperty]
        private PropertySort _propertySort = PropertySort.CategorizedAlphabetical;

        /// <summary>
        /// Gets or sets how the properties are sorted.
        /// </summary>
        public PropertySort PropertySort
        {
            get { return (PropertySort)GetValue(PropertySortProperty); }
            set { SetValue(PropertySortProperty, value); }
        }

        private void OnPropertySortChanged()
        {
            Refresh();
        }

        [C1.CodeGeneration.C1DependencyProperty]
        private string _defaultCategoryName = "";

        /// <summary>
        /// Gets or sets the default category name.
        /// </summary>
        public string DefaultCategoryName
        {
            get { return (string)GetValue(DefaultCategoryNameProperty); }
            set { SetValue(DefaultCategoryNameProperty, value); }
        }

        private void OnDefaultCategoryNameChanged()
        {
            Refresh();
        }

        /// <summary>
        /// Gets or sets whether show the description of the currently selected property.
        /// </summary>
        public bool ShowDescription
        {
            get { return (bool)GetValue(ShowDescriptionProperty); }
            set { SetValue(ShowDescriptionProperty, value); }
        }

        private void OnShowDescriptionChanged()
        {
            // The area is shown or hidden only once the template exists. InitializeUI applies the
            // value then.
            if (IsUIInitialized && _elementDescriptionArea != null)
            {
                _elementDescriptionArea.Visibility = ShowDescription ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Gets or sets whether show the reset button.
        /// </summary>
        public bool ShowResetButton
        {
            get { return (bool)GetValue(ShowResetButtonProperty); }
            set { SetValue(ShowResetButtonProperty, value); }
        }

        /// <summary>
        /// Applies the setting to existing boxes without a rebuild. Reset is enabled only for
        /// properties with a default value.
        /// </summary>
        private void OnShowResetButtonChanged()
        {
            if (PropertyBoxes.Count > 0)
            {
                foreach (var pBox in PropertyBoxes)
                {
                    pBox.ShowResetButton = ShowResetButton;
                    pBox.ResetButtonEnabled = pBox.PropertyAttribute.DefaultValue != null;
                }
            }
        }

        /// <summary>
        /// Gets the current width of name part.
        /// </summary>
        public double CurrentLabelWidth
        {
            get { return (double)GetValue(CurrentLabelWidthProperty); }
            set { SetValue(CurrentLabelWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the min width of the name part.
        /// </summary>
        public double MinLabelWidth
        {
            get { return (double)GetValue(MinLabelWidthProperty); }
            set { SetValue(MinLabelWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the min width of the editor part.
        /// </summary>
        public double MinEditorWidth
        {
            get { return (double)GetValue(MinEditorWidthProperty); }
            set { SetValue(MinEditorWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the max width of the name part.
        /// </summary>
        public double MaxLabelWidth
        {
            get { return (double)GetValue(MaxLabelWidthProperty); }
            set { SetValue(MaxLabelWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the max width of the editor part.
        /// </summary>
        public double MaxEditorWidth
        {
            get { return (double)GetValue(MaxEditorWidthProperty); }
            set { SetValue(MaxEditorWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the scrollbar style.
        /// </summary>
        public Style ScrollBarStyle
        {
            get { return (Style)GetValue(ScrollBarStyleProperty); }
            set { SetValue(ScrollBarStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selected objects. The control also provides a SelectedObject property 
        /// to help the most common scenario of providing a single object. When this property is set, 
        /// it overrides the SelectedObject property.
        /// </summary>
        /// <remarks>
        /// This property should be changed only when needed because an each change 
        /// asks for a count of a selected object.
        /// </remarks>
        public ObservableCollection<object> SelectedObjects
        {
            get { return (ObservableCollection<object>)GetValue(SelectedObjectsProperty); }
            set { SetValue(SelectedObjectsProperty, value); }
        }

        /// <summary>
        /// Replacing the whole collection rebuilds. SelectedObject is left as it was.
        /// </summary>
        private void OnSelectedObjectsChanged()
        {
            Refresh(true);
        }

        /// <summary>
        /// Gets or sets the category style.
        /// </summary>
        public Style CategoryStyle
        {
            get { return (Style)GetValue(CategoryStyleProperty); }
            set { SetValue(CategoryStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the mouse over brush.
        /// </summary>
        public Brush MouseOverBrush
        {
            get
            {
                return (Brush)GetValue(MouseOverBrushProperty);
            }
            set
            {
                SetValue(MouseOverBrushProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the pressed brush.
        /// </summary>
        public Brush PressedBrush
        {
            get
            {
                return (Brush)GetValue(PressedBrushProperty);
            }
            set
            {
                SetValue(PressedBrushProperty, value);
            }
        }

        #endregion

        #region visual state
        /// <summary>
        /// Change to the correct visual state for the <see cref="Control"/>.
        /// </summary>
        /// <param name="useTransitions">
        /// <c>true</c> to use transitions when updating the visual state, <c>false</c> to
        /// snap directly to the new visual state.
        /// </param>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            // Order sets precedence: Disabled over Focused over MouseOver over Normal.
            if (!IsEnabled)
                BELVIVAN.Core.VisualStateManagerEx.GoToState(this, "Disabled", useTransitions);
            else if (IsFocused)
                BELVIVAN.Core.VisualStateManagerEx.GoToState(this, "Focused", useTransitions);
            else if (IsMouseOver)
                BELVIVAN.Core.VisualStateManagerEx.GoToState(this, "MouseOver", useTransitions);
            else
                BELVIVAN.Core.VisualStateManagerEx.GoToState(this, "Normal", useTransitions);
        }
        #endregion visual state
    }
}
