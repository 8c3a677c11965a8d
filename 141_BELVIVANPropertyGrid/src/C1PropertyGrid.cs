/*
 * Builds a WPF property grid that shows editors for the public properties, and optionally the
 * methods, of one or more selected objects. Refresh is the central path: it clears or reuses
 * boxes, RefreshProperties reflects each selected object into PropertyAttribute items, merges them
 * with the caller's PropertyAttributes, filters, sorts and groups them, then places one
 * PropertyBox per group into a category expander or straight into the Properties items control;
 * RefreshMethods does the same for MethodBox items. Loaded handlers count the new boxes down to
 * zero to publish a shared label width and raise the loaded events. SelectedObject and
 * SelectedObjects are kept in step through two flags shared with the change handlers, and nothing
 * is built until OnApplyTemplate has found the template parts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using C1.Util.Licensing;
using BELVIVAN.Accordion;
using BELVIVAN.Core;

namespace BELVIVAN.PropertyGrid
{
    /// <summary>
    /// Represents a property grid control allows you to create a rich customized data oriented user interface.
    /// </summary>
    [C1.CodeGeneration.C1TemplatePart(Name = "Properties", Type = typeof(ItemsControl))]
    [C1.CodeGeneration.C1TemplatePart(Name = "Methods", Type = typeof(ItemsControl))]
    [C1.CodeGeneration.C1TemplatePart(Name = "Description", Type = typeof(TextBlock))]
    [C1.CodeGeneration.C1TemplatePart(Name = "DescriptionArea", Type = typeof(BELVIVAN.Core.C1Border))]
    [TemplatePart(Name = "Properties", Type = typeof(ItemsControl))]
    [TemplatePart(Name = "Methods", Type = typeof(ItemsControl))]
    [TemplatePart(Name = "Description", Type = typeof(TextBlock))]
    [TemplatePart(Name = "DescriptionArea", Type = typeof(BELVIVAN.Core.C1Border))]
    [StyleTypedProperty(Property = "LabelStyle", StyleTargetType = typeof(TextBlock))]
    [StyleTypedProperty(Property = "CategoryContainerStyle", StyleTargetType = typeof(C1Expander))]
    [StyleTypedProperty(Property = "ScrollBarStyle", StyleTargetType = typeof(System.Windows.Controls.Primitives.ScrollBar))]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Focused", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    [C1.CodeGeneration.C1Control(GenerateCommonApi = true)]
    public partial class C1PropertyGrid : Control, IComponent, IDisposable
    {
        #region Fields

        /// <summary>
        /// Number of property boxes added in the current pass whose Loaded event has not yet
        /// arrived; RefreshProperties counts up as it adds boxes and pBox_Loaded counts down,
        /// publishing CurrentLabelWidth and raising PropertyBoxesLoaded when it reaches zero.
        /// </summary>
        private int _propertyBoxesToLoad;
        /// <summary>
        /// Set by RefreshMethods to the number of method boxes it adds; mBox_Loaded decrements it
        /// and raises MethodBoxesLoaded when it hits zero. A recreating Refresh resets it to zero.
        /// </summary>
        private int _methodBoxesToLoad;
        /// <summary>
        /// True while OnSelectedObjectChanged clears SelectedObjects, so the Reset branch of
        /// SelectedObjects_CollectionChanged does not set SelectedObject back to null in the middle
        /// of that assignment.
        /// </summary>
        private bool _isInnerDoingSetSelectObjects;
        /// <summary>
        /// True while SelectedObjects_CollectionChanged assigns SelectedObject;
        /// OnSelectedObjectChanged checks it and then skips clearing the collection that is being
        /// changed, which would otherwise wipe the items the caller just added.
        /// </summary>
        private bool _isInnerDoingSetSelectObject;

        /// <summary>
        /// Gets the control's detail editors.
        /// </summary>
        public List<ITypeEditorControl> AvailableEditors { get; internal set; }

        /// <summary>
        /// Maps a category name to the expander that holds its property boxes.
        /// CreateCategoryContainer fills it, a recreating Refresh raises CategoryContainerRemoved
        /// for each entry and clears it, and CategoryContainers exposes it. Keys use the default
        /// string comparison, so "Layout" and "layout" get separate expanders.
        /// </summary>
        private Dictionary<string, C1Expander> _categories;
        [C1.CodeGeneration.C1DependencyProperty(OnChangedNeedsValues = true)]
        private object _selectedObject;
        [C1.CodeGeneration.C1DependencyProperty]
        private ObservableCollection<PropertyAttribute> _propertyAttributes;
        [C1.CodeGeneration.C1DependencyProperty]
        private ObservableCollection<MethodAttribute> _methodAttributes;
        [C1.CodeGeneration.C1DependencyProperty]
        private bool _autoGenerateMethods;
        [C1.CodeGeneration.C1DependencyProperty]
        private ItemsPanelTemplate _methodsPanel;
        [C1.CodeGeneration.C1DependencyProperty]
        private ItemsPanelTemplate _propertiesPanel;
        [C1.CodeGeneration.C1DependencyProperty]
        private List<PropertyBox> _propertyBoxes;
        [C1.CodeGeneration.C1DependencyProperty]
        private List<MethodBox> _methodBoxes;
        /// <summary>
        /// The LabelWidth change callback raises LabelWidthChanged with old and new values;
        /// InitializeModel subscribes to that event and copies the new value into
        /// PropertyBox.DesiredLabelWidthProperty on the grid.
        /// </summary>
        [C1.CodeGeneration.C1DependencyProperty(OnChangedEvent = true)]
        private double _labelWidth;
        [C1.CodeGeneration.C1DependencyProperty]
        private double _editorWidth;
        [C1.CodeGeneration.C1DependencyProperty]
        private Style _labelStyle;
        [C1.CodeGeneration.C1DependencyProperty]
        private Style _categoryContainerStyle;
        [C1.CodeGeneration.C1DependencyProperty]
        private bool _showDescription;
        [C1.CodeGeneration.C1DependencyProperty]
        private bool _showResetButton;
        [C1.CodeGeneration.C1DependencyProperty]
        private double _currentLabelWidth;
        [C1.CodeGeneration.C1DependencyProperty]
        private double _minLabelWidth;
        [C1.CodeGeneration.C1DependencyProperty]
        private double _minEditorWidth;
        [C1.CodeGeneration.C1DependencyProperty]
        private Style _scrollBarStyle;

        [C1.CodeGeneration.C1DependencyProperty]
        private ObservableCollection<object> _selectedObjects;
        [C1.CodeGeneration.C1DependencyProperty]
        private Style _categoryStyle;
        [C1.CodeGeneration.C1DependencyProperty]
        private Brush _mouseOverBrush;
        [C1.CodeGeneration.C1DependencyProperty]
        private Brush _pressedBrush;

        /// <summary>
        /// Dependency property identifies the EditorPadding.
        /// </summary>
        public static readonly DependencyProperty EditorPaddingProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1PropertyGrid, System.Windows.Thickness>("EditorPadding", new Thickness(),
                                                                                             null,
                                                                                             (c, o, n) => c.Refresh());

        /// <summary>
        /// Dependency property identifies the PropertyBorderBrush.
        /// </summary>
        public static readonly DependencyProperty PropertyBorderBrushProperty =
            DependencyProperty.Register("PropertyBorderBrush", typeof(Brush), typeof(C1PropertyGrid),
                new PropertyMetadata(new SolidColorBrush() { Color = (Color)ColorConverter.ConvertFromString("#FFDCDCDC") }));

        /// <summary>
        /// Dependency property identifies the PropertyBorderThickness.
        /// </summary>
        public static readonly DependencyProperty PropertyBorderThicknessProperty =
            DependencyProperty.Register("PropertyBorderThickness", typeof(Thickness), typeof(C1PropertyGrid),
                new PropertyMetadata(new Thickness(0, 0, 0, 1)));

        /// <summary>
        /// Running maximum of DesiredLabelWidth over the boxes loaded in the current pass. A
        /// recreating Refresh resets it to zero, but a non-recreating one keeps it, so the previous
        /// width can be republished at the end of RefreshProperties.
        /// </summary>
        private double _tempDesiredLabelWidth;

        /// <summary>
        /// Template parts found in OnApplyTemplate. They stay null until the template is applied,
        /// which is why Refresh returns early without the two items controls and the description
        /// parts are null-checked before use.
        /// </summary>
        private ItemsControl _elementProperties;
        private ItemsControl _elementMethods;
        private TextBlock _elementDescription;
        private BELVIVAN.Core.C1Border _elementDescriptionArea;

        /// <summary>
        /// Dependency property identifies the SelectedObject.
        /// </summary>
        public static readonly DependencyProperty SelectedObjectProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1PropertyGrid, object>("SelectedObject",
                                                                           null,
                                                                           null,
                                                                           (c, o, n) => c.OnSelectedObjectChanged(o, n));

        /// <summary>
        /// Dependency property identifies the PropertyAttributes.
        /// </summary>
        public static readonly DependencyProperty PropertyAttributesProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1PropertyGrid, ObservableCollection<PropertyAttribute>>("PropertyAttributes",
                                                                                                       null,
                                                                                                       null,
                                                                                                       (c, o, n) => c.OnPropertyAttributesChanged());

        /// <summary>
        /// Dependency property identifies the MethodAttributes.
        /// </summary>
        public static readonly DependencyProperty MethodAttributesProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1PropertyGrid, ObservableCollection<MethodAttribute>>("MethodAttributes",
                                                                                                       null,
                                                                                                       null,
                                                                                                       (c, o, n) => c.OnMethodAttributesChanged());

        /// <summary>
        /// Dependency property identifies the AutoGenerateProperties.
        /// </summary>
        public static readonly DependencyProperty AutoGeneratePropertiesProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1PropertyGrid, bool>("AutoGenerateProperties",
                                                                                                       true,
                                                                                                       null,
                                                                                                       (c, o, n) => c.OnAutoGeneratePropertiesChanged());

        /// <summary>
        /// Dependency property identifies the AutoGenerateMethods.
        /// </summary>
        public static readonly DependencyProperty AutoGenerateMethodsProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1PropertyGrid, bool>("AutoGenerateMethods",
                                                                                                       false,
                                                                                                       null,
                                                                                                       (c, o, n) => c.OnAutoGenerateMethodsChanged());

        /// <summary>
        /// Dependency property identifies the MethodsPanel.
        /// </summary>
        public static readonly DependencyProperty MethodsPanelProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1PropertyGrid, ItemsPanelTemplate>("MethodsPanel",
                                                                           null,
                                                                           null,
                                                                           (c, o, n) => c.OnMethodsPanelChanged());

        /// <summary>
        /// Dependency property identifies the PropertiesPanel.
        /// </summary>
        public static readonly DependencyProperty PropertiesPanelProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1PropertyGrid, ItemsPanelTemplate>("PropertiesPanel",
                                                                           null,
                                                                           null,
                                                                           (c, o, n) => c.OnPropertiesPanelChanged());

        /// <summary>
        /// Dependency property identifies the PropertyBoxes.
        /// </summary>
        public static readonly DependencyProperty PropertyBoxesProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1PropertyGrid, List<PropertyBox>>("PropertyBoxes",
                                                                           null,
                                                                           null,
                                                                           (c, o, n) => { });

        /// <summary>
        /// Dependency property identifies the MethodBoxes.
        /// </summary>
        public static readonly DependencyProperty MethodBoxesProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1PropertyGrid, List<MethodBox>>("MethodBoxes",
                                                                           null,
                                                                           null,
                                                                           (c, o, n) => { });

        /// <summary>
        /// Dependency property identifies the LabelWidth.
        /// </summary>
        public static readonly DependencyProperty LabelWidthProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1PropertyGrid, double>("LabelWidth",
                                                                           0d,
                                                                           null,
                                                                           (c, o, n) => c.LabelWidthChanged?.Invoke(c, new BELVIVAN.Core.PropertyChangedEventArgs<double>(){ OldValue = o, NewValue = n}));

        /// <summary>
        /// Dependency property identifies the EditorWidth.
        /// </summary>
        public static readonly DependencyProperty EditorWidthProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1PropertyGrid, double>("EditorWidth",
                                                                           0d,
                                                                           null,
                                                                           (c, o, n) => { });

        /// <summary>
        /// Dependency property identifies the LabelStyle.
        /// </summary>
        public static readonly DependencyProperty LabelStyleProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1PropertyGrid, Style>("LabelStyle",
                                                                           null,
                                                                           null,
                                                                           (c, o, n) => { });

        /// <summary>
        /// Dependency property identifies the CategoryContainerStyle.
        /// </summary>
        public static readonly DependencyProperty CategoryContainerStyleProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1PropertyGrid, Style>("CategoryContainerStyle",
                                                                           null,
                                                                           null,
                                                                           (c, o, n) => { });

        /// <summary>
        /// Dependency property identifies the PropertySort.
        /// </summary>
        public static readonly DependencyProperty PropertySortProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1PropertyGrid, PropertySort>("PropertySort",
                                                                           PropertySort.CategorizedAlphabetical,
                                                                           null,
                                                                           (c, o, n) => c.OnPropertySortChanged());

        /// <summary>
        /// Dependency property identifies the DefaultCategoryName.
        /// </summary>
        public static readonly DependencyProperty DefaultCategoryNameProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1PropertyGrid, string>("DefaultCategoryName",
                                                                           "",
                                                                           null,
                                                                           (c, o, n) => c.OnDefaultCategoryNameChanged());

        /// <summary>
        /// Dependency property identifies the ShowDescription.
        /// </summary>
        public static readonly DependencyProperty ShowDescriptionProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1PropertyGrid, bool>("ShowDescription",
                                                                           false,
                                                                           null,
                                                                           (c, o, n) => c.OnShowDescriptionChanged());

        /// <summary>
        /// Dependency property identifies the ShowResetButton.
        /// </summary>
        public static readonly DependencyProperty ShowResetButtonProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1PropertyGrid, bool>("ShowResetButton",
                                                                           false,
                                                                           null,
                                                                           (c, o, n) => c.OnShowResetButtonChanged());

        /// <summary>
        /// Dependency property identifies the CurrentLabelWidth.
        /// </summary>
        public static readonly DependencyProperty CurrentLabelWidthProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1PropertyGrid, double>("CurrentLabelWidth",
                                                                           0d,
                                                                           null,
                                                                           (c, o, n) => { });

        /// <summary>
        /// Dependency property identifies the MinLabelWidth.
        /// </summary>
        public static readonly DependencyProperty MinLabelWidthProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1PropertyGrid, double>("MinLabelWidth",
                                                                           0d,
                                                                           null,
                                                                           (c, o, n) => { });

        /// <summary>
        /// Dependency property identifies the MinEditorWidth.
        /// </summary>
        public static readonly DependencyProperty MinEditorWidthProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1PropertyGrid, double>("MinEditorWidth",
                                                                           0d,
                                                                           null,
                                                                           (c, o, n) => { });

        /// <summary>
        /// PositiveInfinity means the label column has no upper bound unless a caller sets one; it
        /// matches the default registered for MaxLabelWidthProperty.
        /// </summary>
        [C1.CodeGeneration.C1DependencyProperty]
        private double _maxLabelWidth = double.PositiveInfinity;

        /// <summary>
        /// Same unbounded default as the registered MaxEditorWidthProperty metadata.
        /// </summary>
        [C1.CodeGeneration.C1DependencyProperty]
        private double _maxEditorWidth = double.PositiveInfinity;

        /// <summary>
        /// Dependency property identifies the MaxLabelWidth.
        /// </summary>
        public static readonly DependencyProperty MaxLabelWidthProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1PropertyGrid, double>("MaxLabelWidth",
                                                                           double.PositiveInfinity,
                                                                           null,
                                                                           (c, o, n) => { });

        /// <summary>
        /// Dependency property identifies the MaxEditorWidth.
        /// </summary>
        public static readonly DependencyProperty MaxEditorWidthProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1PropertyGrid, double>("MaxEditorWidth",
                                                                           double.PositiveInfinity,
                                                                           null,
                                                                           (c, o, n) => { });

        /// <summary>
        /// Dependency property identifies the ScrollBarStyle.
        /// </summary>
        public static readonly DependencyProperty ScrollBarStyleProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1PropertyGrid, Style>("ScrollBarStyle",
                                                                           null,
                                                                           null,
                                                                           (c, o, n) => { });

        /// <summary>
        /// Dependency property identifies the SelectedObjects.
        /// </summary>
        public static readonly DependencyProperty SelectedObjectsProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1PropertyGrid, ObservableCollection<object>>("SelectedObjects",
                                                                           null,
                                                                           null,
                                                                           (c, o, n) => c.OnSelectedObjectsChanged());

        /// <summary>
        /// Dependency property identifies the CategoryStyle.
        /// </summary>
        public static readonly DependencyProperty CategoryStyleProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1PropertyGrid, Style>("CategoryStyle",
                                                                           null,
                                                                           null,
                                                                           (c, o, n) => { });

        /// <summary>
        /// Dependency property identifies the MouseOverBrush.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1PropertyGrid, Brush>("MouseOverBrush",
                                                                           null,
                                                                           null,
                                                                           (c, o, n) => { });

        /// <summary>
        /// Dependency property identifies the PressedBrush.
        /// </summary>
        public static readonly DependencyProperty PressedBrushProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1PropertyGrid, Brush>("PressedBrush",
                                                                           null,
                                                                           null,
                                                                           (c, o, n) => { });

        /// <summary>
        /// Occurs when the value of a property has changed.
        /// </summary>
        public event PropertyChangedEventHandler ValueChanged;
        /// <summary>
        /// Occurs when a category container has been added.
        /// </summary>
        public event CategoryContainerChangedEventHandler CategoryContainerAdded;
        /// <summary>
        /// Occurs when a category container has been removed.
        /// </summary>
        public event CategoryContainerChangedEventHandler CategoryContainerRemoved;
        /// <summary>
        /// Occurs before a property box is added.
        /// </summary>
        public event ChangingPropertyBoxEventHandler AddingPropertyBox;
        /// <summary>
        /// Occurs when a property box has been added.
        /// </summary>
        public event PropertyBoxChangedEventHandler PropertyBoxAdded;
        /// <summary>
        /// Occurs when a property box has been removed.
        /// </summary>
        public event PropertyBoxChangedEventHandler PropertyBoxRemoved;
        /// <summary>
        /// Occurs when all property boxes have been loaded.
        /// </summary>
        public event EventHandler PropertyBoxesLoaded;
        /// <summary>
        /// Occurs when all method boxes have been loaded.
        /// </summary>
        public event EventHandler MethodBoxesLoaded;
        /// <summary>
        /// Occurs before a property is reset.
        /// </summary>
        public event PropertyBoxChangedEventHandler PropertyResetting;
        /// <summary>
        /// Occurs after a property has been reset.
        /// </summary>
        public event PropertyBoxChangedEventHandler PropertyReset;

        /// <summary>
        /// Gets the category containers.
        /// </summary>
        public Dictionary<string, C1Expander> CategoryContainers
        {
            // Returns the live dictionary itself, whose contents are cleared and refilled on every
            // recreating refresh, so a caller that keeps expanders should follow
            // CategoryContainerAdded and CategoryContainerRemoved.
            get { return _categories; }
        }

        /// <summary>
        /// Gets or sets the editor padding.
        /// </summary>
        public Thickness EditorPadding
        {
            // The EditorPadding change callback calls Refresh(), so each change rebuilds every box
            // and applies the new padding in RefreshProperties.
            get { return (Thickness)GetValue(EditorPaddingProperty); }
            set { SetValue(EditorPaddingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the property border brush.
        /// </summary>
        public Brush PropertyBorderBrush
        {
            // This property has no change callback; a new brush reaches the boxes only on the next
            // Refresh, when RefreshProperties assigns it to every new or reused box.
            get { return (Brush)GetValue(PropertyBorderBrushProperty); }
            set { SetValue(PropertyBorderBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the property border thickness.
        /// </summary>
        public Thickness PropertyBorderThickness
        {
            // Like PropertyBorderBrush, the thickness is copied into boxes only during
            // RefreshProperties, not when it changes.
            get { return (Thickness)GetValue(PropertyBorderThicknessProperty); }
            set { SetValue(PropertyBorderThicknessProperty, value); }
        }

        #endregion

        #region Public API

        /// <summary>
        /// Gets the <see cref="EditorControl"/> of the specified property.
        /// </summary>
        /// <param name="propertyName">The name of the property to get its editor.</param>
        /// <returns>The <see cref="EditorControl"/>of the specific property.</returns>
        public ITypeEditorControl GetEditorControl(string propertyName)
        {
            // Looks the box up through the name indexer and returns null when no box has that
            // member name.
            var bx = this[propertyName];
            return bx == null ? null : bx.CurrentEditor;
        }

        /// <summary>
        /// Gets the label of the specified property.
        /// </summary>
        /// <param name="propertyName">The name of the property to get its label.</param>
        /// <returns>The label of the specific property.</returns>
        public TextBlock GetLabel(string propertyName)
        {
            // Same lookup as GetEditorControl; yields the box's label or null.
            var bx = this[propertyName];
            return bx == null ? null : bx.Label;
        }

        /// <summary>
        /// Gets the specified property box.
        /// </summary>
        /// <value></value>
        public PropertyBox this[string propertyName]
        {
            // Linear search that returns the first box whose PropertyAttribute.MemberName equals
            // the name with ordinal, case-sensitive comparison. A null name matches nothing,
            // because string.Equals(null) is false. With several selected objects each box stands
            // for a group, and its PropertyAttribute is the group's first entry.
            get
            {
                if (PropertyBoxes != null && PropertyBoxes.Count > 0)
                {
                    foreach (var pb in PropertyBoxes)
                    {
                        if (pb.PropertyAttribute.MemberName.Equals(propertyName))
                        {
                            return pb;
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Keeps SelectedObject equal to the first item of SelectedObjects. Add, remove, replace
        /// and move compare the first item by reference and assign it when it differs; a Reset
        /// (Clear) sets SelectedObject to null unless the clear came from OnSelectedObjectChanged.
        /// Every change then ends in a full Refresh.
        /// </summary>
        private void SelectedObjects_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action != NotifyCollectionChangedAction.Reset)
            {
                if (SelectedObjects.Count > 0 && (SelectedObject == null || SelectedObjects[0] != SelectedObject))
                {
                    // Example: adding b to an empty collection sets SelectedObject to b here.
                    // OnSelectedObjectChanged sees this flag and does not clear the collection,
                    // and since b is already in it nothing more is added.
                    _isInnerDoingSetSelectObject = true;
                    SelectedObject = SelectedObjects[0];
                    _isInnerDoingSetSelectObject = false;
                }
            }
            else
            {
                // The flag is false when a caller clears the collection directly, so
                // SelectedObject follows it to null. It is true when OnSelectedObjectChanged is
                // replacing the selection, and then SelectedObject keeps its new value.
                if (SelectedObject != null && !_isInnerDoingSetSelectObjects)
                {
                    _isInnerDoingSetSelectObject = true;
                    SelectedObject = null;
                    _isInnerDoingSetSelectObject = false;
                }
            }

            // Runs even when the assignment above has already refreshed through
            // OnSelectedObjectChanged, so the boxes are rebuilt from the final collection state.
            Refresh();
        }

        /// <summary>
        /// Gets the specified property box.
        /// </summary>
        public PropertyBox GetPropertyPresenter(string propertyName)
        {
            // Gives the same result as the string indexer, but through LINQ over PropertyBoxes.
            return PropertyBoxes.FirstOrDefault(box => box.PropertyAttribute.MemberName.Equals(propertyName));
        }

        /// <summary>
        /// Gets the specified method box.
        /// </summary>
        public MethodBox GetMethodPresenter(string methodName)
        {
            // Matches on name only, so when overloads share a name the first box in DisplayName
            // order is returned.
            return MethodBoxes.FirstOrDefault(box => box.MethodAttribute.MemberName.Equals(methodName));
        }

        /// <summary>
        /// Always rebuilds from scratch; attribute collection changes and most property change
        /// callbacks route here.
        /// </summary>
        private void Refresh()
        {
            Refresh(true);
        }

        /// <summary>
        /// With recreate false the existing PropertyBoxes are kept and rebound to the new groups by
        /// member name; OnSelectedObjectChanged uses this when the new object has the same runtime
        /// type as the old one. With true every box, method box and category is discarded and built
        /// again.
        /// </summary>
        private void Refresh(bool recreate)
        {
            // Cleared first so that even an early return leaves no stale width; the width is
            // published again once boxes load, or at the end of RefreshProperties when none need
            // to load.
            CurrentLabelWidth = 0;
            // Until OnApplyTemplate has run there is nowhere to put boxes; InitializeUI calls
            // Refresh right after the parts are found, so changes made before that are not lost.
            if (_elementProperties == null || _elementMethods == null)
            {
                return;
            }
            // With no selected objects the item controls and box lists are emptied and the method
            // stops before any reflection runs.
            if (SelectedObjects.Count < 1)
            {
                _elementProperties.Items.Clear();
                _elementMethods.Items.Clear();
                MethodBoxes.Clear();
                PropertyBoxes.Clear();
                return;
            }

            // Teardown order matters: handlers are removed and removal events raised while the
            // boxes and expanders still exist, and only then are the lists cleared and the
            // counters reset for the new pass.
            if (recreate)
            {
                _elementMethods.Items.Clear();
                foreach (var mBox in MethodBoxes)
                {
                    // Unhooks Loaded so a box from the discarded pass that loads late cannot
                    // decrement the counter of the new pass.
                    mBox.Loaded -= mBox_Loaded;
                }
                MethodBoxes.Clear();

                _elementProperties.Items.Clear();
                foreach (var pBox in PropertyBoxes)
                {
                    // Removes the box's handlers before raising PropertyBoxRemoved, so the grid
                    // stops forwarding its events before subscribers see the removal.
                    DetachPropertyBox(pBox);
                    OnPropertyBoxRemoved(pBox);
                }
                PropertyBoxes.Clear();

                // Raises CategoryContainerRemoved once for each expander before the dictionary is
                // cleared.
                foreach (var category in _categories.Values)
                {
                    OnCategoryContainerRemoved(category);
                }
                _categories.Clear();

                _propertyBoxesToLoad = 0;
                _methodBoxesToLoad = 0;
                _tempDesiredLabelWidth = 0;
            }

            // Properties are built before methods; RefreshMethods works from SelectedObject, the
            // first selected item.
            RefreshProperties(recreate);
            RefreshMethods(recreate);

            // Collapses a section that ended up with no items, so an empty methods area takes no
            // space.
            _elementProperties.Visibility = _elementProperties.Items.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            _elementMethods.Visibility = _elementMethods.Items.Count > 0 ? Visibility.Visible : Visibility.Collapsed;

            // Cleared because the box whose description was shown may no longer exist after a
            // rebuild.
            if (_elementDescription != null)
            {
                _elementDescription.Text = null;
            }
        }

        /// <summary>
        /// Returns the runtime type; a null obj throws, which is why CheckMember skips null entries
        /// before calling it.
        /// </summary>
        internal static Type GetObjectType(object obj)
        {
            return obj.GetType();
        }

        #region Properties

        /// <summary>
        /// Collects the public instance properties of obj. When AutoGenerateProperties is on,
        /// properties whose DisplayAttribute turns auto-generation off are dropped. If obj is a
        /// FrameworkElement with a logical parent, attached properties are added through
        /// TypeDescriptor. isCustomized is true when the caller's attribute list decides what to
        /// show, and then attached properties of any owner are accepted.
        /// </summary>
        private PropertyInfo[] GetAllProperties(object obj, bool isCustomized)
        {
            PropertyInfo[] properties = ((Type)GetObjectType(obj)).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            if (AutoGenerateProperties)
            {
                List<PropertyInfo> typeProperties = new List<PropertyInfo>();
                for (int i = 0; i < properties.Length; i++)
                {
                    PropertyInfo propertyInfo = properties[i];
                    // The inherit argument true also returns attributes declared on overridden
                    // base members.
                    object[] attributes = propertyInfo.GetCustomAttributes(true);

                    bool isGenerate = false;
                    bool isAutoGenerateField = false;
                    for (int j = 0; j < attributes.Length; j++)
                    {
                        object attribute = attributes[j];
                        // Any DisplayAttribute marks the property as explicitly configured, and
                        // its AutoGenerateField value, read through the GetPropertyValue helper,
                        // decides whether it is kept; if several are present, the last one read
                        // wins.
                        if (attribute is DisplayAttribute displayAttribute)
                        {
                            isGenerate = true;
                            isAutoGenerateField = attribute.GetPropertyValue<bool>("AutoGenerateField", null);
                        }
                    }

                    // Examples: no DisplayAttribute means the property is kept; a DisplayAttribute
                    // with AutoGenerateField false drops it; one with true keeps it. The single &
                    // evaluates both operands, which gives the same result here.
                    if (!isGenerate || (isGenerate & isAutoGenerateField))
                    {
                        typeProperties.Add(propertyInfo);
                    }
                }

                // If the filter removed every property, the unfiltered array is kept rather than
                // showing nothing.
                if (typeProperties != null && typeProperties.Count != 0)
                {
                    properties = typeProperties.ToArray();
                }
            }

            List<PropertyInfo> attachedProperties = new List<PropertyInfo>();

            // Attached properties are gathered only for elements that sit under a logical parent,
            // because ownership is judged against that parent's type.
            FrameworkElement fe = obj as FrameworkElement;
            if (fe != null && fe.Parent != null)
            {
                DependencyObject parent = fe.Parent;
                DependencyPropertyDescriptor dpd;
                foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(obj, new Attribute[] { new PropertyFilterAttribute(PropertyFilterOptions.SetValues | PropertyFilterOptions.All) }))
                {
                    dpd = DependencyPropertyDescriptor.FromProperty(pd);
                    // Keeps only attached properties and skips those whose name starts with "C1".
                    if (dpd != null && dpd.IsAttached && !dpd.Name.StartsWith("C1"))
                    {
                        // Example: a Button inside a Grid has Panel.ZIndex kept, because
                        // IsTypeEquals walks up from Grid to Panel, which owns it. With
                        // isCustomized true, the owner test is skipped.
                        if (isCustomized || IsTypeEquals(dpd.DependencyProperty.OwnerType, parent.GetType()))
                        {
                            attachedProperties.Add(new AttachedPropertyInfo(pd));
                        }
                    }
                }
                // Attached properties are appended after the plain ones, and this branch applies
                // no Distinct.
                return properties.Concat(attachedProperties).ToArray();
            }
            else
            {
                // Removes duplicates as defined by PropertyComparer before returning the reflected
                // properties.
                return properties.ToList().Distinct(new PropertyComparer()).ToArray();
            }
        }

        /// <summary>
        /// Returns true when ownerType is parentType or one of its base classes, walking BaseType
        /// until null; interfaces are not considered.
        /// </summary>
        private bool IsTypeEquals(Type ownerType, Type parentType)
        {
            for (; parentType != null; parentType = parentType.BaseType)
            {
                if (ownerType == parentType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds the PropertyAttribute list for all selected objects. In auto mode every reflected
        /// property is shown, and the caller's PropertyAttributes only override settings; otherwise
        /// only properties named in PropertyAttributes are shown. The list is then filtered, sorted
        /// by PropertySort, grouped across objects, and turned into new or reused PropertyBox
        /// instances.
        /// </summary>
        private void RefreshProperties(bool recreate)
        {
            // Starts from the caller's list; both branches below replace it.
            var props = PropertyAttributes as IEnumerable<PropertyAttribute>;
            if (AutoGenerateProperties)
            {
                if (SelectedObjects.Count > 0)
                {
                    // Pairs each reflected property with the object it came from and skips
                    // indexers, since they need arguments to read. Example: two selected objects
                    // with 40 such properties each give 80 attributes, which are grouped further
                    // down.
                    props = SelectedObjects.SelectMany(obj => GetAllProperties(obj, false), (obj, info) => new { obj = obj, info = info })
                        .Where(a => a.info.GetIndexParameters().Length == 0)
                        .Select(a => new PropertyAttribute(a.obj, a.info))
                        .ToList();
                }

                // Overlays the caller's settings, such as display name or category, onto the
                // generated attributes with the same member name.
                MergeAttributes(props, PropertyAttributes);
            }
            else
            {
                // Cross-joins the reflected properties with the caller's attributes and keeps the
                // name matches. Example: caller entries for Width and Height with two selected
                // objects give four attributes, one per object and name.
                var allProps = SelectedObjects
                    .SelectMany(obj => GetAllProperties(obj, true), (obj, info) => new { obj = obj, info = info })
                    .SelectMany(a => PropertyAttributes, (a, prop) => new { a = a, prop = prop })
                    .Where(a => a.a.info.GetIndexParameters().Length == 0 && a.a.info.Name == a.prop.MemberName)
                    .Select(a => new PropertyAttribute(a.a.obj, a.a.info))
                    .ToList();

                // Merges before assigning, so the caller's settings override the fresh reflection
                // data in this mode too.
                MergeAttributes(allProps, PropertyAttributes);
                props = allProps;
            }

            if (props != null)
            {
                // Keeps browsable attributes that are either attached properties or names
                // CheckPropertyPath can resolve on the first non-null selected object.
                props = props.Where(PropertyAttributesFilter);

                switch (PropertySort)
                {
                    // No category expanders are created in this mode, so every box goes straight
                    // into the Properties control in DisplayName order.
                    case PropertySort.Alphabetical:
                        props = props.OrderBy(pd => pd.DisplayName);
                        break;
                    // CreateCategories returns false when no attribute has a category and
                    // DefaultCategoryName is empty; the merged order is then kept unchanged.
                    case PropertySort.Categorized:
                        if (CreateCategories(props))
                        {
                            // Uncategorized attributes sort under DefaultCategoryName; the string
                            // sort is culture-sensitive.
                            props = props.OrderBy(pd => string.IsNullOrEmpty(pd.Category) ? DefaultCategoryName : pd.Category);
                        }
                        break;
                    // Example with DefaultCategoryName empty and categories Layout and Brush:
                    // uncategorized items get the key "" and sort first, so they become loose
                    // boxes ahead of the Brush expander, which comes before Layout; each group is
                    // ordered by DisplayName.
                    case PropertySort.CategorizedAlphabetical:
                        if (CreateCategories(props))
                        {
                            props = props
                                .OrderBy(pd => string.IsNullOrEmpty(pd.Category) ? DefaultCategoryName : pd.Category)
                                .ThenBy(pd => pd.DisplayName);
                        }
                        break;
                    // Same category ordering as above, but within a category boxes follow
                    // DisplayIndex.
                    case PropertySort.CategorizedCustom:
                        if (CreateCategories(props))
                        {
                            props = props
                                .OrderBy(pd => string.IsNullOrEmpty(pd.Category) ? DefaultCategoryName : pd.Category)
                                .ThenBy(pd => pd.DisplayIndex);
                        }
                        break;
                    // Expanders are still created and boxes still go into them, but ordering
                    // follows DisplayIndex only, so each expander appears where its first box
                    // falls.
                    case PropertySort.Custom:
                        CreateCategories(props);
                        props = props.OrderBy(pd => pd.DisplayIndex);
                        break;
                    // Any other value leaves the order as filtered.
                    default:
                        break;
                }
                // Groups the sorted attributes, given the selected object count; each group
                // produces at most one box, and its first property drives that box.
                var groups = PropertyGroupHelper.CreateGroupsbyProperties(props, SelectedObjects.Count);

                // pBox_Loaded counts down from the number of boxes added below. Cancelled and
                // reused boxes do not load again, so they are not counted.
                _propertyBoxesToLoad = 0;
                // The loop adds items in sorted order, so panel order matches the sort.
                foreach (var group in groups)
                {
                    PropertyBox pBox = null;
                    // A recreating pass makes a new box and offers it to AddingPropertyBox
                    // handlers first; a handler that sets Cancel keeps it out of the panel,
                    // PropertyBoxes and the load count.
                    if (recreate)
                    {
                        pBox = new PropertyBox();
                        // Handlers receive the PropertyInfo of the group's first property only,
                        // even when several objects are selected.
                        var args = new ChangingPropertyBoxEventArgs(group.Properties[0].PropertyInfo, pBox);
                        OnAddingPropertyBox(args);

                        if (!args.Cancel)
                        {
                            AttachPropertyBox(pBox, group);
                            C1Expander category;
                            // Falls back to DefaultCategoryName. When that is empty, or no
                            // expander exists for the name, as in Alphabetical mode, the box is
                            // added directly to the Properties control.
                            string categoryName = string.IsNullOrEmpty(group.Category) ? DefaultCategoryName : group.Category;
                            if (!string.IsNullOrEmpty(categoryName) && _categories.TryGetValue(categoryName, out category))
                            {
                                (category.Content as ItemsControl).Items.Add(pBox);
                                // An expander joins the panel when its first box arrives, so
                                // categories without boxes are never shown and expander order
                                // follows the sorted boxes.
                                if (!_elementProperties.Items.Contains(category))
                                {
                                    _elementProperties.Items.Add(category);
                                }
                            }
                            else
                            {
                                _elementProperties.Items.Add(pBox);
                            }
                            // Counted only after the box is in the visual tree, since only those
                            // boxes will raise Loaded.
                            PropertyBoxes.Add(pBox);
                            _propertyBoxesToLoad++;
                        }
                    }
                    else
                    {
                        // Reuse path: the existing box is matched to the group by member name, and
                        // its editor is detached and reattached so it works against the new
                        // group's objects. Groups with no matching box get no box.
                        pBox = PropertyBoxes.FirstOrDefault(pb => pb.PropertyGroup.MemberName.Equals(group.MemberName));
                        if (pBox != null)
                        {
                            pBox.DetachEditor();
                            pBox.PropertyGroup = group;
                            pBox.PropertyAttribute = group.Properties[0];
                            pBox.AttachEditor();
                        }
                    }
                    if (pBox != null)
                    {
                        // Visual settings are applied on every pass, so reused boxes also pick up
                        // changes to these grid properties.
                        pBox.Padding = EditorPadding;
                        pBox.BorderBrush = PropertyBorderBrush;
                        pBox.BorderThickness = PropertyBorderThickness;
                    }
                    // Links the group back to the box that presents it; the assignment happens
                    // even when pBox is null.
                    group.PropertyBox = pBox;
                }
                // Nothing is waiting to load when every box was reused or cancelled; publishing
                // now restores the width cleared at the start of Refresh, using the maximum kept
                // from the last pass.
                if (_propertyBoxesToLoad == 0)
                {
                    CurrentLabelWidth = _tempDesiredLabelWidth;
                    OnPropertyBoxesLoaded();
                }
            }
        }

        /// <summary>
        /// Prepares a new box for its group: copies attribute, editors and label style, binds its
        /// width settings to the grid's properties by path, configures the reset button and
        /// subscribes the grid's forwarding handlers.
        /// </summary>
        private void AttachPropertyBox(PropertyBox pBox, PropertyGroup group)
        {
            pBox.PropertyGroup = group;
            pBox.PropertyAttribute = group.Properties[0];
            pBox.AvailableEditors = AvailableEditors;
            // LabelStyle is assigned, not bound, and its change callback does nothing, so a new
            // style reaches only boxes made by the next recreating Refresh.
            pBox.LabelStyle = LabelStyle;

            // These bindings use the grid as source, tying the box's label and editor sizing,
            // limits and CurrentLabelWidth to the grid's values of the same name.
            pBox.SetBinding(PropertyBox.LabelWidthProperty, this, "LabelWidth", BindingMode.Default, null, true);
            pBox.SetBinding(PropertyBox.EditorWidthProperty, this, "EditorWidth", BindingMode.Default, null, true);

            pBox.SetBinding(PropertyBox.MinLabelWidthProperty, this, "MinLabelWidth", BindingMode.Default, null, true);
            pBox.SetBinding(PropertyBox.MinEditorWidthProperty, this, "MinEditorWidth", BindingMode.Default, null, true);

            pBox.SetBinding(PropertyBox.MaxLabelWidthProperty, this, "MaxLabelWidth", BindingMode.Default, null, true);
            pBox.SetBinding(PropertyBox.MaxEditorWidthProperty, this, "MaxEditorWidth", BindingMode.Default, null, true);
            pBox.SetBinding(PropertyBox.CurrentLabelWidthProperty, this, "CurrentLabelWidth", BindingMode.Default, null, true);
            // The reset button is enabled only when the group has a default value to reset to; a
            // group without properties never shows it.
            if (group.Properties.Count > 0)
            {
                pBox.ShowResetButton = ShowResetButton;
                pBox.ResetButtonEnabled = group.DefaultValue != null;
            }
            else
            {
                pBox.ShowResetButton = false;
            }

            // Forwards the box's value change, load, focus and reset events to the grid's
            // handlers, which re-raise them as grid events.
            pBox.ValueChanged += OnSOPropertyChanged;
            pBox.Loaded += pBox_Loaded;
            pBox.GotFocus += pBox_GotFocus;
            pBox.PropertyResetting += pBox_PropertyResetting;
            pBox.PropertyReset += pBox_PropertyReset;
        }

        /// <summary>
        /// Reverses the ValueChanged, Loaded and GotFocus subscriptions made in AttachPropertyBox;
        /// Refresh calls it before a box is discarded.
        /// </summary>
        private void DetachPropertyBox(PropertyBox pBox)
        {
            pBox.ValueChanged -= OnSOPropertyChanged;
            pBox.Loaded -= pBox_Loaded;
            pBox.GotFocus -= pBox_GotFocus;
        }

        /// <summary>
        /// Creates one expander per distinct non-empty category plus one for DefaultCategoryName
        /// when it is set, and reports whether any exist. Example: categories Layout and empty with
        /// DefaultCategoryName "Misc" create Layout and Misc and return true; the uncategorized
        /// boxes then go into Misc.
        /// </summary>
        private bool CreateCategories(IEnumerable<PropertyAttribute> properties)
        {
            bool hasCategory = false;
            foreach (var pd in properties.Where(pa => !string.IsNullOrEmpty(pa.Category)))
            {
                CreateCategoryContainer(pd.Category);
                hasCategory = true;
            }

            if (!string.IsNullOrEmpty(DefaultCategoryName))
            {
                CreateCategoryContainer(DefaultCategoryName);
                hasCategory = true;
            }

            return hasCategory;
        }

        /// <summary>
        /// Does nothing when the name already has an expander, so repeated calls for the same
        /// category are harmless and CategoryContainerAdded fires once per new name.
        /// </summary>
        private void CreateCategoryContainer(string categoryName)
        {
            if (!_categories.ContainsKey(categoryName))
            {
                var expander = new C1Expander();
                // The style is copied once at creation, so changing CategoryContainerStyle affects
                // only expanders created by a later recreating Refresh.
                expander.Style = CategoryContainerStyle;
                var panel = new ItemsControl();
                // The inner list is not a tab stop, so Tab moves straight into the property boxes.
                panel.IsTabStop = false;
                if (PropertiesPanel != null)
                {
                    panel.ItemsPanel = PropertiesPanel;
                }

                expander.Content = panel;
                expander.Header = categoryName;
                // Categories start expanded so every property is visible after a rebuild.
                expander.IsExpanded = true;
                // Colors and header style are bound to the grid, so they follow later changes
                // without a rebuild.
                expander.SetBinding(Control.BackgroundProperty, this, "Background", BindingMode.Default, null, false);
                expander.SetBinding(Control.ForegroundProperty, this, "Foreground", BindingMode.Default, null, false);
                expander.SetBinding(C1Expander.HeaderStyleProperty, this, "CategoryStyle", BindingMode.Default, null, false);
                expander.SetBinding(Control.BorderBrushProperty, this, "BorderBrush", BindingMode.Default, null, false);
                expander.SetBinding(C1Expander.MouseOverBrushProperty, this, "MouseOverBrush", BindingMode.Default, null, false);
                expander.SetBinding(C1Expander.ExpandedBackgroundProperty, this, "PressedBrush", BindingMode.Default, null, false);

                _categories.Add(categoryName, expander);
                OnCategoryContainerAdded(expander);
            }
        }

        /// <summary>
        /// A null entry is rejected; otherwise the attribute must be browsable and be either
        /// attached or resolvable as a property path on the selected object.
        /// </summary>
        private bool PropertyAttributesFilter(PropertyAttribute pd)
        {
            return pd == null ? false : (pd.Browsable && (pd.IsAttached || CheckMember(false, pd.MemberName)));
        }

        #endregion

        #region Methods

        private void RefreshMethods(bool recreate)
        {
            var methods = MethodAttributes as IEnumerable<MethodAttribute>;
            if (AutoGenerateMethods)
            {
                // DeclaredOnly leaves out inherited methods, and the IsSpecialName filter removes
                // property accessors, event add and remove methods and operators.
                methods = ((Type)GetObjectType(SelectedObject)).GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public)
                   .Where(info => !info.IsSpecialName).Select(info => new MethodAttribute(SelectedObject, info))
                   .ToList();

                MergeAttributes(methods, MethodAttributes);
            }

            if (methods != null)
            {
                // The query is deferred; Count() is taken before the loop so mBox_Loaded starts
                // from the number of boxes about to be added. Both enumerations yield the same
                // attribute instances because their source is a concrete list.
                methods = methods.Where(MethodAttributesFilter).OrderBy(md => md.DisplayName);
                _methodBoxesToLoad = methods.Count();

                foreach (var md in methods)
                {
                    // Writes the current SelectedObject into each attribute, including ones from
                    // the caller's MethodAttributes collection.
                    md.SelectedObject = SelectedObject;
                    var mBox = new MethodBox();
                    mBox.MethodAttribute = md;
                    mBox.Loaded += mBox_Loaded;
                    _elementMethods.Items.Add(mBox);
                    MethodBoxes.Add(mBox);
                }
            }
        }

        /// <summary>
        /// A null entry is rejected; the name must exist among all public methods of the checked
        /// object, inherited ones included.
        /// </summary>
        private bool MethodAttributesFilter(MethodAttribute md)
        {
            return md == null ? false : (md.Browsable && CheckMember(true, md.MemberName));
        }

        /// <summary>
        /// For each generated attribute, finds the caller entries that FindAttribute matches and
        /// merges the first into it. When nothing matches, ca is null and Merge is still called.
        /// </summary>
        private void MergeAttributes<TAttribute>(IEnumerable<TAttribute> main, IEnumerable<TAttribute> customAttributes) where TAttribute : MemberAttribute
        {
            if (main != null && customAttributes != null)
            {
                List<TAttribute> temps = new List<TAttribute>();
                foreach (var item in main)
                {
                    var attrs = customAttributes.Where(d => FindAttribute(d, item)).ToList();
                    TAttribute ca = attrs.FirstOrDefault();

                    // With one selected object and several matching caller entries, each generated
                    // item takes the first entry not yet used. Example: two generated items and
                    // two entries with the same key pair up first with first and second with
                    // second; a third item finds none left and gets null.
                    if (attrs.Count > 1 && SelectedObjects.Count == 1)
                    {
                        ca = attrs.Where(a => !temps.Contains(a)).FirstOrDefault();
                        temps.Add(ca);
                    }
                    item.Merge(ca);
                }
            }
        }

        /// <summary>
        /// Property entries match on member name alone. Method entries must also have the same
        /// parameter count, with a null array counted as -1, and pairwise-equal parameters, so
        /// Foo(int) and Foo(int, string) do not match.
        /// </summary>
        private bool FindAttribute<TAttribute>(TAttribute target, TAttribute current)
            where TAttribute : MemberAttribute
        {
            bool result = false;
            if (target != null && current != null)
            {
                if (!target.MemberName.Equals(current.MemberName))
                {
                    result = false;
                }
                else
                {
                    // type property
                    if (typeof(TAttribute).Equals(typeof(PropertyAttribute)))
                    {
                        result = true;
                    }
                    else // method
                    {
                        MethodAttribute methodTarget = target as MethodAttribute;
                        MethodAttribute methodCurrent = current as MethodAttribute;
                        var count1 = methodTarget.Parameters == null ? -1 : methodTarget.Parameters.Length;
                        var count2 = methodCurrent.Parameters == null ? -1 : methodCurrent.Parameters.Length;
                        result = count1 == count2;
                        if (result)
                        {
                            for (int i = 0; i < methodCurrent.Parameters.Length; i++)
                            {
                                result = result && methodCurrent.Parameters[i].Equals(methodTarget.Parameters[i]);
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Check if the selected object has specified method or property.
        /// </summary>
        private bool CheckMember(bool isMethod, string name)
        {
            // Decides on the first non-null selected object only, because both branches return
            // inside the loop; later objects are not consulted.
            if (SelectedObjects.Count > 0)
            {
                for (int i = 0; i < SelectedObjects.Count; i++)
                {
                    if (SelectedObjects[i] == null) continue;
                    var sType = (Type)GetObjectType(SelectedObjects[i]);
                    if (isMethod)
                    {
                        if (sType.GetMethods() != null)
                        {
                            return sType.GetMethods()
                                        .Select(mi => mi.Name)
                                        .Contains(name);
                        }
                    }
                    else
                    {
                        // Property names may be dotted paths, resolved by CheckPropertyPath.
                        return CheckPropertyPath(sType, name);
                    }
                }
            }
            else if (SelectedObject != null)
            {
                // Falls back to SelectedObject when the collection is empty.
                var sType = (Type)GetObjectType(SelectedObject);
                if (isMethod)
                {
                    if (sType.GetMethods() != null)
                    {
                        return sType.GetMethods()
                                    .Select(mi => mi.Name)
                                    .Contains(name);
                    }
                }
                else
                {
                    return CheckPropertyPath(sType, name);
                }
            }
            return false;
        }

        /// <summary>
        /// Resolves a dotted path one segment at a time through public property types,
        /// case-sensitively. Example: "Margin.Left" on a Button finds Margin of type Thickness,
        /// then Left on Thickness, and returns true; "Margin.Foo" returns false.
        /// </summary>
        private bool CheckPropertyPath(Type target, string path)
        {
            if (target == null || string.IsNullOrEmpty(path))
            {
                return false;
            }

            if (path.Contains("."))
            {
                var currentPath = path.Substring(0, path.IndexOf('.'));
                var prop = target.GetProperties().FirstOrDefault(pi => pi.Name.Equals(currentPath));
                return prop != null && CheckPropertyPath(prop.PropertyType, path.Substring(path.IndexOf('.') + 1));
            }
            else
            {
                return target.GetProperties().FirstOrDefault(pi => pi.Name.Equals(path)) != null;
            }
        }

        #region Event & Method

        /// <summary>
        /// Tracks the widest wanted label across newly loaded boxes. When the last one loads, that
        /// width becomes CurrentLabelWidth and PropertyBoxesLoaded fires. _tempDesiredLabelWidth is
        /// reset when the boxes are recreated.
        /// </summary>
        private void pBox_Loaded(object sender, RoutedEventArgs e)
        {
            // A Loaded event that arrives after the count is already zero is ignored.
            if (_propertyBoxesToLoad > 0)
            {
                PropertyBox pBox = (PropertyBox)sender;
                if (pBox.DesiredLabelWidth > _tempDesiredLabelWidth)
                {
                    _tempDesiredLabelWidth = pBox.DesiredLabelWidth;
                }

                OnPropertyBoxAdded(pBox);

                // Loaded can fire again whenever an element re-enters the tree, so the handler is
                // removed to count each box and raise PropertyBoxAdded only once.
                pBox.Loaded -= pBox_Loaded;

                // Example: three boxes wanting 60, 95 and 80 load in that order; the maximum
                // becomes 60, then 95, and stays 95, so when the count reaches zero
                // CurrentLabelWidth is 95 and PropertyBoxesLoaded fires.
                _propertyBoxesToLoad--;
                if (_propertyBoxesToLoad == 0)
                {
                    CurrentLabelWidth = _tempDesiredLabelWidth;
                    OnPropertyBoxesLoaded();
                }
            }
        }

        /// <summary>
        /// Counts down from the number set in RefreshMethods and raises MethodBoxesLoaded when it
        /// reaches zero; with no methods no box loads and the event is not raised.
        /// </summary>
        private void mBox_Loaded(object sender, RoutedEventArgs e)
        {
            _methodBoxesToLoad--;
            if (_methodBoxesToLoad == 0)
            {
                OnMethodBoxesLoaded();
            }
        }

        /// <summary>
        /// GotFocus is a routed event that bubbles from the editor inside the box, and the handler
        /// sits on the box, so sender is always the box and its description is shown.
        /// </summary>
        private void pBox_GotFocus(object sender, RoutedEventArgs e)
        {
            PropertyBox pBox = sender as PropertyBox;
            if (_elementDescription != null)
            {
                _elementDescription.Text = pBox.PropertyAttribute.Description;
            }
        }

        /// <summary>
        /// Re-raises the box's reset notification with the grid as sender and the box's own
        /// arguments.
        /// </summary>
        private void pBox_PropertyReset(object sender, PropertyBoxChangedEventArgs e)
        {
            if (PropertyReset != null) PropertyReset(this, e);
        }

        /// <summary>
        /// Same forwarding, raised before the reset takes place.
        /// </summary>
        private void pBox_PropertyResetting(object sender, PropertyBoxChangedEventArgs e)
        {
            if (PropertyResetting != null) PropertyResetting(this, e);
        }

        #endregion

        #endregion

        #endregion

        #region Event raising

        /// <summary>
        /// Forwards a box's value change with the grid as sender and the original arguments, so
        /// subscribers get one event for all boxes.
        /// </summary>
        private void OnSOPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (ValueChanged != null)
                ValueChanged(this, args);
        }

        /// <summary>
        /// Raised by mBox_Loaded once every method box of the pass has loaded.
        /// </summary>
        private void OnMethodBoxesLoaded()
        {
            if (MethodBoxesLoaded != null)
                MethodBoxesLoaded(this, new EventArgs());
        }

        /// <summary>
        /// Raised from pBox_Loaded after the last new box loads, or directly from RefreshProperties
        /// when nothing needed to load.
        /// </summary>
        private void OnPropertyBoxesLoaded()
        {
            if (PropertyBoxesLoaded != null)
            {
                PropertyBoxesLoaded(this, new EventArgs());
            }
        }

        /// <summary>
        /// Handlers may set Cancel on the arguments; RefreshProperties reads it after this returns.
        /// </summary>
        private void OnAddingPropertyBox(ChangingPropertyBoxEventArgs e)
        {
            if (AddingPropertyBox != null)
                AddingPropertyBox(this, e);
        }

        /// <summary>
        /// Called from pBox_Loaded, so subscribers see the box only once it is loaded and its
        /// desired label width is known.
        /// </summary>
        private void OnPropertyBoxAdded(PropertyBox propertyBox)
        {
            if (PropertyBoxAdded != null)
            {
                PropertyBoxAdded(this, new PropertyBoxChangedEventArgs(propertyBox));
            }
        }

        /// <summary>
        /// Called during a recreating Refresh after the box's handlers are removed but before the
        /// lists are cleared.
        /// </summary>
        private void OnPropertyBoxRemoved(PropertyBox propertyBox)
        {
            if (PropertyBoxRemoved != null)
                PropertyBoxRemoved(this, new PropertyBoxChangedEventArgs(propertyBox));
        }

        /// <summary>
        /// Raised once per newly created expander, before any box is placed in it.
        /// </summary>
        private void OnCategoryContainerAdded(C1Expander categoryContainer)
        {
            if (CategoryContainerAdded != null)
                CategoryContainerAdded(this, new CategoryContainerChangedEventArgs(categoryContainer));
        }

        /// <summary>
        /// Raised for each expander just before a recreating Refresh clears the category
        /// dictionary.
        /// </summary>
        private void OnCategoryContainerRemoved(C1Expander categoryContainer)
        {
            if (CategoryContainerRemoved != null)
                CategoryContainerRemoved(this, new CategoryContainerChangedEventArgs(categoryContainer));
        }

        #endregion
    }
}
