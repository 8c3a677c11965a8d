using C1.CodeGeneration;
using C1.WinUI.Core;
using System;
using System.ComponentModel;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Windows.Foundation;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Represents a cell in the row header that has IsExpanded property and toggle button.
    /// </summary>
    [C1Control(CheckLicense = false)]
    public partial class DetailProviderRowHeaderCell : C1Border, IDependencyObject, IComponent, IDisposable
    {
        #region Fields

        /// <summary>
        /// The default is true, so rows start expanded.
        /// </summary>
        [C1DependencyProperty]
        bool _isExpanded = true;//to speed up  we assume that the masterView is expanded

        C1ToggleButton _expandButton;

        [C1DependencyProperty(OnChangedCallback = nameof(UpdateIcons))]
        C1IconTemplate _expandedIconTemplate;

        [C1DependencyProperty(OnChangedCallback = nameof(UpdateIcons))]
        C1IconTemplate _collapsedIconTemplate;
        #endregion Fields

        #region ExpandedChanged events
        /// <summary>
        /// Occurs when IsExpanded property is changed.
        /// </summary>
        public event EventHandler ExpandedChanged;

        /// <summary>
        /// Raises the <see cref="ExpandedChanged"/> event.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected internal void OnExpandedChanged(EventArgs e)
        {
            ExpandedChanged?.Invoke(this, e);
        }
        #endregion ExpandedChanged events

        #region RowIndex property.

        internal int RowIndex { get; set; }

        #endregion RowIndex property.


        #region UpdateUI

        void UpdateIsExpanded()
        {
            // Setting IsChecked raises Checked or Unchecked, which writes IsExpanded back and
            // raises ExpandedChanged.
            _expandButton.IsChecked = IsExpanded;
        }

        void UpdateIcons()
        {
            // When only one template is set, it is used for both states. The other state shows it
            // flipped vertically, see below.
            var expandedTemplate = ExpandedIconTemplate ?? CollapsedIconTemplate ?? C1IconTemplate.ChevronUp;
            var collapsedTemplate = CollapsedIconTemplate ?? ExpandedIconTemplate ?? C1IconTemplate.ChevronDown;
            var expandedIcon = expandedTemplate.CreateContent<C1Icon>();
            var collapsedIcon = collapsedTemplate.CreateContent<C1Icon>();

            // If either template cannot create a C1Icon, the current icons are kept unchanged.
            if (expandedIcon == null || collapsedIcon == null)
            {
                return;
            }
            expandedIcon.SetRenderSize(C1GridControl.DefaultIconSize, C1GridControl.DefaultIconSize);
            collapsedIcon.SetRenderSize(C1GridControl.DefaultIconSize, C1GridControl.DefaultIconSize);

            // The centred origin makes the vertical flip mirror the icon in place instead of
            // moving it out of its cell.
            expandedIcon.RenderTransformOrigin = new Point(0.5, 0.5);
            expandedIcon.RenderTransform = new ScaleTransform();
            collapsedIcon.RenderTransformOrigin = new Point(0.5, 0.5);
            collapsedIcon.RenderTransform = new ScaleTransform();

            // Only the collapsed template is set, so the expanded icon is the same icon turned
            // upside down.
            if (ExpandedIconTemplate == null && CollapsedIconTemplate != null)
            {
                expandedIcon.SetRenderScaleY(-1);
            }

            if (CollapsedIconTemplate == null && ExpandedIconTemplate != null)
            {
                collapsedIcon.SetRenderScaleY(-1);
            }
            _expandButton.CheckedContent = expandedIcon;
            _expandButton.UncheckedContent = collapsedIcon;
        }

        void OnExpandButtonChecked(object sender, RoutedEventArgs e)
        {
            // One handler serves both Checked and Unchecked. Without three states, a null
            // IsChecked would read as false, meaning collapsed.
            IsExpanded = _expandButton.IsChecked.GetValueOrDefault();
            OnExpandedChanged(new EventArgs());
        }

        #endregion UpdateUI

        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="DetailProviderRowHeaderCell"/> class.
        /// </summary>
        public DetailProviderRowHeaderCell()
        {
            Theme = ThemeEx.ForContext(this);
            // InitializeModel runs in the constructor, so the toggle button exists before any
            // property-changed callback calls UpdateIcons or UpdateIsExpanded.
            DefaultStyleKey = typeof(DetailProviderRowHeaderCell);
            InitializeModel();
        }

        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        /// <inheritdoc />
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            IsUIInitialized = true;
        }

        #endregion Initialization

        #region IDisposable
        /// <summary>
        /// Gets if the component is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the site of the component.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// Event fires when component is disposed.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Releases all resources used by the Component.
        /// </summary>
        public void Dispose()
        {
            // Dispose only clears the UI flag and raises Disposed. IsDisposed is never set here.
            if (IsUIInitialized)
            {
                IsUIInitialized = false;
            }

            Disposed?.Invoke(this, new EventArgs());
        }

        #endregion IDisposable

        #region UI
        void InitializeModel()
        {
            _expandButton = new C1ToggleButton();
            _expandButton.SetBackground(BrushEx.Transparent);
            _expandButton.IsTabStop = false;
            _expandButton.BorderThickness = new Thickness(0);
            _expandButton.CornerRadius = default(CornerRadius);
            _expandButton.IsThreeState = false;
            _expandButton.PressedBrush = new SolidColorBrush(Colors.Transparent);
            _expandButton.CheckedBrush = new SolidColorBrush(Colors.Transparent);
            _expandButton.MouseOverBrush = new SolidColorBrush(Colors.Transparent);
            // The button's state is synced before the handlers are attached, so the initial value
            // does not raise ExpandedChanged.
            UpdateIsExpanded();
            _expandButton.Checked += OnExpandButtonChecked;
            _expandButton.Unchecked += OnExpandButtonChecked;

            UpdateIcons();
            Content = _expandButton;
        }

        /// <summary>
        /// Gets or sets whether the row details are expanded.
        /// </summary>
        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        void OnIsExpandedChanged()
        {
            UpdateIsExpanded();
        }

        /// <summary>
        /// Gets or sets the template of the icon shown when the details are expanded.
        /// </summary>
        public C1IconTemplate ExpandedIconTemplate
        {
            get { return (C1IconTemplate)GetValue(ExpandedIconTemplateProperty); }
            set { SetValue(ExpandedIconTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template of the icon shown when the details are collapsed.
        /// </summary>
        public C1IconTemplate CollapsedIconTemplate
        {
            get { return (C1IconTemplate)GetValue(CollapsedIconTemplateProperty); }
            set { SetValue(CollapsedIconTemplateProperty, value); }
        }
        #endregion UI
    }
}
