using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media;
using System;
using System.Diagnostics.CodeAnalysis;

namespace C1.WinUI.Core
{
    using C1.CodeGeneration;
    using C1.Util.Licensing;

    using RoutedEventArgs = Microsoft.UI.Xaml.RoutedEventArgs;

    /// <summary>
    /// The <see cref="C1ToggleButton"/> control extends standard <see cref="ToggleButton"/>
    /// control to provide additional features, including custom content for each visual state
    /// and different brushes for mouse over, press and checked states.
    /// </summary>
    [SuppressMessage("Design", "CA1010:Collections should implement generic interface", Justification = "<Pending>")]
    [C1Control]
    public class C1ToggleButton :  ToggleButton, IDependencyObject, System.ComponentModel.IComponent, IDisposable
    {
        /// <summary>
        /// Identifies the <see cref="BorderAlignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BorderAlignmentProperty = 
            DependencyPropertyEx.Register<C1ToggleButton, BorderAlignment>(nameof(BorderAlignment), Core.BorderAlignment.Inner, null, (c, o, n) => { });


        /// <summary>
        /// Identifies the <see cref="MouseOverBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyPropertyEx.Register<C1ToggleButton, Microsoft.UI.Xaml.Media.Brush>(nameof(MouseOverBrush), null, null, (c, o, n) => { });

        /// <summary>
        /// Identifies the <see cref="PressedBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PressedBrushProperty =
            DependencyPropertyEx.Register<C1ToggleButton, Microsoft.UI.Xaml.Media.Brush>(nameof(PressedBrush), null, null, (c, o, n) => { });


        /// <summary>
        /// Identifies the <see cref="CheckedBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CheckedBrushProperty =
            DependencyPropertyEx.Register<C1ToggleButton, Microsoft.UI.Xaml.Media.Brush>(nameof(CheckedBrush), null, null, (c, o, n) => { });

        /// <summary>
        /// Identifies the <see cref="FocusBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FocusBrushProperty =
            DependencyPropertyEx.Register<C1ToggleButton, Microsoft.UI.Xaml.Media.Brush>(nameof(FocusBrush), null, null, (c, o, n) => { });


        /// <summary>
        /// Identifies the <see cref="CheckedContent"/> dependency property.
        /// </summary>

        public static readonly DependencyProperty CheckedContentProperty =
            DependencyPropertyEx.Register<C1ToggleButton, object>(nameof(CheckedContent), null, null, (c, o, n) => c.UpdateContent());

        /// <summary>
        /// Identifies the <see cref="UncheckedContent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty UncheckedContentProperty =
            DependencyPropertyEx.Register<C1ToggleButton, object>(nameof(UncheckedContent), null, null, (c, o, n) => c.UpdateContent());

        /// <summary>
        /// Identifies the <see cref="IndeterminateContent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IndeterminateContentProperty =
            DependencyPropertyEx.Register<C1ToggleButton, object>(nameof(IndeterminateContent), null, null, (c, o, n) => c.UpdateContent());

        /// <summary>
        /// Checked, unchecked and indeterminate transitions all re-evaluate Content.
        /// </summary>
        private void OnChecked(object sender, RoutedEventArgs e)
        {
            UpdateContent();
        }

        private void OnUnchecked(object sender, RoutedEventArgs e)
        {
            UpdateContent();
        }

        private void OnIndeterminate(object sender, RoutedEventArgs e)
        {
            UpdateContent();
        }

        /// <summary>
        /// Picks the content that matches the current IsChecked state: null is indeterminate, true
        /// is checked, anything else is unchecked. If the matching state content is null, Content
        /// is left as it was, so the last shown content stays visible.
        /// </summary>
        private void UpdateContent()
        {
            if (IsChecked == null)
            {
                if (IndeterminateContent != null)
                {
                    Content = IndeterminateContent;
                }
            }
            else if (IsChecked == true)
            {
                if (CheckedContent != null)
                {
                    Content = CheckedContent;
                }
            }
            else if (UncheckedContent != null)
            {
                Content = UncheckedContent;
            }
        }

        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public C1ToggleButton()
        {
            // The theme is resolved for this instance before any template is applied, so it is
            // available from the start.
            Theme = ThemeEx.ForContext(this);
            DefaultStyleKey = typeof(C1ToggleButton); ;
            // State-change handlers are attached once, in the constructor. They stay attached for
            // the lifetime of the control.
            InitializeModel();
        }

        /// <summary>
        /// A template can be applied more than once. Content placed by the previous application is
        /// cleared before the new template is built. License validation runs only on the first
        /// application.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            if (IsUIInitialized)
            {
                FinalizeUI();
            }
            else
            {
                LicenseHelper.Validate(typeof(C1ToggleButton), this);
            }
            base.OnApplyTemplate();
            // This is set before InitializeUI so that a later re-template or Dispose knows it has
            // UI to finalize.
            IsUIInitialized = true;
            InitializeUI();
        }

        #region IDisposable and Site
        public bool IsDisposed { get; private set; }
        public event EventHandler Disposed;
        public System.ComponentModel.ISite Site { get; set; }

        /// <summary>
        /// FinalizeUI runs only if a template was applied. Resetting the flag means a second
        /// Dispose skips it.
        /// </summary>
        public void Dispose()
        {
            if (IsUIInitialized)
            {
                FinalizeUI();
                IsUIInitialized = false;
            }
            FinalizeModel();
            // Disposed is raised on every call, including repeated ones.
            Disposed?.Invoke(this, new System.EventArgs());
        }
        #endregion

        private void InitializeModel()
        {
            Checked += OnChecked;
            Unchecked += OnUnchecked;
            Indeterminate += OnIndeterminate;
        }

        private void FinalizeModel()
        {
        }

        private void InitializeUI()
        {
            UpdateContent();
        }

        /// <summary>
        /// Content is cleared only when it is one of the three state contents. Content the user set
        /// directly is kept.
        /// </summary>
        private void FinalizeUI()
        {
            if (Content != null)
            {
                if (IndeterminateContent == Content ||
                    CheckedContent == Content     ||
                    UncheckedContent == Content     )
                {
                    Content = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the location of the border relative to the control's bounds.
        /// </summary>
        public BorderAlignment BorderAlignment
        {
            get { return (BorderAlignment)GetValue(BorderAlignmentProperty); }
            set { SetValue(BorderAlignmentProperty, value); }
        }
        /// <summary>
        /// Gets or sets the <see cref="Brush"/> to use for the background of the button
        /// when the mouse is over it.
        /// </summary>
        public Microsoft.UI.Xaml.Media.Brush MouseOverBrush
        {
            get { return (Microsoft.UI.Xaml.Media.Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="Brush"/> to use for the background of the button
        /// when the button is pressed. 
        /// </summary>
        public Microsoft.UI.Xaml.Media.Brush PressedBrush
        {
            get { return (Microsoft.UI.Xaml.Media.Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="Brush"/> to use for the background of the button
        /// when the button is checked. 
        /// </summary>
        public Microsoft.UI.Xaml.Media.Brush CheckedBrush
        {
            get { return (Microsoft.UI.Xaml.Media.Brush)GetValue(CheckedBrushProperty); }
            set { SetValue(CheckedBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="Brush"/> to use for the background of the button
        /// when the button has focus. 
        /// </summary>
        public Microsoft.UI.Xaml.Media.Brush FocusBrush
        {
            get { return (Microsoft.UI.Xaml.Media.Brush)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content of the <see cref="C1ToggleButton"/>
        /// when the <see cref="C1ToggleButton.IsChecked"/> is true.
        /// </summary>
        public object CheckedContent
        {
            get { return GetValue(CheckedContentProperty); }
            set { SetValue(CheckedContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content of the <see cref="C1ToggleButton"/>
        /// when the <see cref="C1ToggleButton.IsChecked"/> is false.
        /// </summary>
        public object UncheckedContent
        {
            get { return GetValue(UncheckedContentProperty); }
            set { SetValue(UncheckedContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content of the <see cref="C1ToggleButton"/>
        /// when the <see cref="C1ToggleButton.IsChecked"/> is null.
        /// </summary>
        public object IndeterminateContent
        {
            get { return GetValue(IndeterminateContentProperty); }
            set { SetValue(IndeterminateContentProperty, value); }
        }
    }
}
