using C1.CodeGeneration;
using C1.WinUI.Core;
using Microsoft.UI.Xaml;
using System;
using System.Linq;
using System.ComponentModel;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Represents a Border control that displays a cell of the grid.
    /// </summary>
    [TemplateVisualState(Name = "Selected", GroupName = "SelectionStates")]
    [TemplateVisualState(Name = "NotSelected", GroupName = "SelectionStates")]
    [TemplateVisualState(Name = "MouseOver", GroupName = "MouseOverStates")]
    [TemplateVisualState(Name = "Normal", GroupName = "MouseOverStates")]
    [C1Control(CheckLicense = false)]
    [C1VisualState(Name = "Selected", GroupName = "Selection", Condition = "IsSelected")]
    [C1VisualState(Name = "NotSelected", GroupName = "Selection")]
    [C1VisualState(Name = "MouseOver", GroupName = "MouseOver", Condition = "IsMouseOver")]
    [C1VisualState(Name = "Normal", GroupName = "MouseOver")]
    public class GridControlCellView : C1Border, IComponent
    {
        /// <summary>Identifies the <see cref="SelectedBrush"/> dependency property.</summary>
        public static readonly DependencyProperty SelectedBrushProperty =
            DependencyPropertyEx.Register<GridControlCellView, Microsoft.UI.Xaml.Media.Brush>(nameof(SelectedBrush), null, null, (c, o, n) => c.OnSelectedBrushChanged());
        /// <summary>Identifies the <see cref="MouseOverBrush"/> dependency property.</summary>
        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyPropertyEx.Register<GridControlCellView, Microsoft.UI.Xaml.Media.Brush>(nameof(MouseOverBrush), null, null, (c, o, n) => { });

        /// <summary>
        /// Identifies the IsMouseOver Dependency Property.
        /// </summary>
        public static readonly DependencyProperty IsMouseOverProperty =
            DependencyPropertyEx.Register<GridControlCellView, bool>(nameof(IsMouseOver), false, null, (c, o, n) => c.OnIsMouseOverChanged());

        /// <summary>
        /// Identifies the IsSelected Dependency Property.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyPropertyEx.Register<GridControlCellView, bool>(nameof(IsSelected), false, null, (c, o, n) => c.OnIsSelectedChanged());

        /// <summary>
        /// Gets range of cell that the control was cloned
        /// </summary>
        public GridControlRange Range
        {
            // Throws if Holder has not been assigned yet. The value comes from the holder's
            // extended range, not one owned by this view.
            get => Holder.ExtendedRange;
        }

        internal GridControlPanel.CellHolder Holder { get; set; }

        #region hit test to notify

        protected override void OnPointerEntered(Microsoft.UI.Xaml.Input.PointerRoutedEventArgs e)
        {
            base.OnPointerEntered(e);
            OnInternalPointerEntered(new GaldaZoEventArgs(this, e));
        }
        protected override void OnPointerExited(Microsoft.UI.Xaml.Input.PointerRoutedEventArgs e)
        {
            base.OnPointerExited(e);
            OnInternalPointerExited(new GaldaZoEventArgs(this, e));
        }
        private void OnInternalPointerEntered(GaldaZoEventArgs e)
        {
            // Looks up the owning C1GridControl on each event; a view that is not in a grid's
            // visual tree notifies nobody.
            var grid = this.GetParents(true, false)?.OfType<C1GridControl>()?.FirstOrDefault();
            if (grid != null)
            {
                // Reports Range on each event, so a view serving a merged block reports the whole
                // block.
                grid.Adapter.OnCellPointerEntered(new GridControlInputEventArgs(false, Range, e));
            }
        }
        private void OnInternalPointerExited(GaldaZoEventArgs e)
        {
            var grid = this.GetParents(true, false)?.OfType<C1GridControl>()?.FirstOrDefault();
            if (grid != null)
            {
                grid.Adapter.OnCellPointerExited(new GridControlInputEventArgs(false, Range, e));
            }
        }
        #endregion

        protected override void OnBorderThicknessChanged()
        {
            base.OnBorderThicknessChanged();
            // Sums all four sides so cells with thicker borders draw above neighbours they
            // overlap: thickness 1,1,2,2 gives ZIndex 6.
            var width = BorderThickness.Left + BorderThickness.Top + BorderThickness.Right + BorderThickness.Bottom;
            ViewEx.SetZIndex(this, (float)width);
        }

        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridControlCellView"/> class.
        /// </summary>
        public GridControlCellView()
        {
            // Theme and style key are set before InitializeModel, which also reads device data
            // from this context.
            Theme = ThemeEx.ForContext(this);

            DefaultStyleKey = typeof(GridControlCellView);

            InitializeModel();
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass)
        /// call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application.
        /// For more information, see Remarks.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Visual states are applied without transitions when the template is attached, so
            // property changes made before that show up at once.
            IsUIInitialized = true;

            ChangeVisualStateSelection(false);
            ChangeVisualStateMouseOver(false);
        }

        #region IComponent
        public bool IsDisposed { get; private set; }

        public ISite Site { get; set; }

        public event EventHandler Disposed;

        public void Dispose()
        {
            // The flag is cleared, but the view is not detached and IsDisposed is never set here.
            if (IsUIInitialized)
                IsUIInitialized = false;

            Disposed?.Invoke(this, new EventArgs());
        }
        #endregion

        void InitializeModel()
        {
            BorderAlignment = BorderAlignment.Outer;
            // Layout rounding is on only at screen density 1; at other densities it is off.
            UseLayoutRounding = DeviceEx.ForContext(this).ScreenDensity == 1;
        }

        /// <summary>
        /// Gets or sets the brush to use for selection.
        /// </summary>
        public Microsoft.UI.Xaml.Media.Brush SelectedBrush
        {
            get => (Microsoft.UI.Xaml.Media.Brush)GetValue(SelectedBrushProperty);
            set => SetValue(SelectedBrushProperty, value);
        }

        private void OnSelectedBrushChanged()
        {

        }

        /// <summary>
        /// Gets or sets the brush when moving over the cell view.
        /// </summary>
        public Microsoft.UI.Xaml.Media.Brush MouseOverBrush
        {
            get => (Microsoft.UI.Xaml.Media.Brush)GetValue(MouseOverBrushProperty);
            set => SetValue(MouseOverBrushProperty, value);
        }

        /// <summary>
        /// Gets a value indicating whether the pointer is currently over GridViewCell
        /// </summary>
        /// <returns>true if the pointer is currently over GridViewCell; otherwise, false.
        /// </returns>
        public bool IsMouseOver
        {
            get => (bool)GetValue(IsMouseOverProperty);
            set => SetValue(IsMouseOverProperty, value);
        }

        private void OnIsMouseOverChanged()
        {
            // Uses transitions because this runs after a live state change, unlike the first
            // application in OnApplyTemplate.
            ChangeVisualStateMouseOver(true);
        }

        /// <summary>
        /// Gets or sets a value indicating whether GridViewCell is selected.
        /// </summary>
        /// <returns>true if GridViewCell is selected; otherwise, false.
        /// </returns>
        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        private void OnIsSelectedChanged()
        {
            ChangeVisualStateSelection(true);
        }

        /// <summary>
        /// Moves the control to the visual state that matches <see cref="IsSelected"/>.
        /// </summary>
        protected void ChangeVisualStateSelection(bool useTransitions)
        {
            if (IsSelected)
                VisualStateManagerEx.GoToState(this, "Selected", useTransitions);
            else
                VisualStateManagerEx.GoToState(this, "NotSelected", useTransitions);
        }

        /// <summary>
        /// Moves the control to the visual state that matches <see cref="IsMouseOver"/>.
        /// </summary>
        protected void ChangeVisualStateMouseOver(bool useTransitions)
        {
            if (IsMouseOver)
                VisualStateManagerEx.GoToState(this, "MouseOver", useTransitions);
            else
                VisualStateManagerEx.GoToState(this, "Normal", useTransitions);
        }
    }

    internal static class GridCellViewStyleEx
    {
        public static Microsoft.UI.Xaml.Media.Brush GetSelectedBackground(this Microsoft.UI.Xaml.Style style)
        {
            // Reads the brush from the Style's setter for SelectedBrushProperty; any other value type
            // comes back as null.
            return StyleEx.GetValue(style, GridControlCellView.SelectedBrushProperty) as Microsoft.UI.Xaml.Media.Brush;
        }
        public static void SetSelectedBackground(this Microsoft.UI.Xaml.Style style, Microsoft.UI.Xaml.Media.Brush brush)
        {
            StyleEx.AddSetter(style, GridControlCellView.SelectedBrushProperty, brush, true);
        }
    }
}
