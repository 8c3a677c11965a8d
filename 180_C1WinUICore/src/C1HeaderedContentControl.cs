using System;
using System.ComponentModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using Windows.UI.Text;
using C1.CodeGeneration;
using C1.Util.Licensing;

namespace C1.WinUI.Core
{
    /// <summary>
    /// Represents a content control that has a header.
    /// </summary>
    [C1Control(NeedsInitializeStatic = true, GenerateCommonApi = true), C1TemplatePart(Name = "HeaderPresenter", Type = typeof(ContentPresenter)), TemplatePart(Name = "HeaderPresenter", Type = typeof(ContentPresenter)), TemplateVisualState(Name = "Normal", GroupName = "CommonStates"), TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates"), TemplateVisualState(Name = "Focused", GroupName = "CommonStates"), TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    public class C1HeaderedContentControl : ContentControl, IDependencyObject, IComponent, IDisposable
    {
        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="Header"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyPropertyEx.Register<C1HeaderedContentControl, object>(nameof(Header), null, null,
                (c, o, n) => { c.OnHeaderChanged(o, n); }, false);

        /// <summary>
        /// Identifies the <see cref="HeaderTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateProperty =
            DependencyPropertyEx.Register<C1HeaderedContentControl, DataTemplate>(nameof(HeaderTemplate), null, null,
                (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="HeaderFontFamily"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontFamilyProperty =
            DependencyPropertyEx.Register<C1HeaderedContentControl, FontFamily>(nameof(HeaderFontFamily), new FontFamily("Portable User Interface"), null,
                (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="HeaderFontSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontSizeProperty =
            DependencyPropertyEx.Register<C1HeaderedContentControl, double>(nameof(HeaderFontSize), 11.0, null,
                (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="HeaderFontStretch"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontStretchProperty =
            DependencyPropertyEx.Register<C1HeaderedContentControl, FontStretch>(nameof(HeaderFontStretch), FontStretch.Undefined, null,
                (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="HeaderFontStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontStyleProperty =
            DependencyPropertyEx.Register<C1HeaderedContentControl, FontStyle>(nameof(HeaderFontStyle), FontStyle.Normal, null,
                (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="HeaderFontWeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontWeightProperty =
            DependencyPropertyEx.Register<C1HeaderedContentControl, FontWeight>(nameof(HeaderFontWeight), default(FontWeight), null,
                (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="HeaderPadding"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderPaddingProperty =
            DependencyPropertyEx.Register<C1HeaderedContentControl, Thickness>(nameof(HeaderPadding), default(Thickness), null,
                (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="HorizontalHeaderAlignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HorizontalHeaderAlignmentProperty =
            DependencyPropertyEx.Register<C1HeaderedContentControl, HorizontalAlignment>(nameof(HorizontalHeaderAlignment), HorizontalAlignment.Stretch, null,
                (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="VerticalHeaderAlignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VerticalHeaderAlignmentProperty =
            DependencyPropertyEx.Register<C1HeaderedContentControl, VerticalAlignment>(nameof(VerticalHeaderAlignment), VerticalAlignment.Stretch, null,
                (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="HeaderBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderBackgroundProperty =
            DependencyPropertyEx.Register<C1HeaderedContentControl, Brush>(nameof(HeaderBackground), null, null,
                (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="HeaderForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderForegroundProperty =
            DependencyPropertyEx.Register<C1HeaderedContentControl, Brush>(nameof(HeaderForeground), null, null,
                (c, o, n) => { }, false);
        #endregion
        #region ** fields

        /// <summary>
        /// OnChangedNeedsValues matches the HeaderProperty callback, which passes the old and new
        /// values to OnHeaderChanged.
        /// </summary>
        [C1DependencyProperty(OnChangedNeedsValues = true)]
        private object _header;

        [C1DependencyProperty]
        private DataTemplate _headerTemplate;

        /// <summary>
        /// This matches the registered default of HeaderFontFamilyProperty. The binding to
        /// FontFamily in InitializeModel replaces it at run time.
        /// </summary>
        [C1DependencyProperty]
        private FontFamily _headerFontFamily = new FontFamily("Portable User Interface");

        /// <summary>
        /// This matches the registered default of 11.0; the binding in InitializeModel makes the
        /// control's FontSize the value actually used.
        /// </summary>
        [C1DependencyProperty]
        private double _headerFontSize = 11.0;

        [C1DependencyProperty]
        private FontStretch _headerFontStretch;

        [C1DependencyProperty]
        private FontStyle _headerFontStyle;

        [C1DependencyProperty]
        private FontWeight _headerFontWeight;

        [C1DependencyProperty]
        private Thickness _headerPadding;

        [C1DependencyProperty]
        private HorizontalAlignment _horizontalHeaderAlignment = HorizontalAlignment.Stretch;

        [C1DependencyProperty]
        private VerticalAlignment _verticalHeaderAlignment = VerticalAlignment.Stretch;

        [C1DependencyProperty]
        private Brush _headerBackground;

        [C1DependencyProperty]
        private Brush _headerForeground;

        /// <summary>
        /// This stays null until a template with a "HeaderPresenter" part is applied. Every use is
        /// null-checked, so a template without that part still works, just without a header.
        /// </summary>
        private ContentPresenter _elementHeaderPresenter;
        #endregion
        #region ** initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="C1HeaderedContentControl"/> class.
        /// </summary>
        public C1HeaderedContentControl()
        {
            Theme = ThemeEx.ForContext(this);
            DefaultStyleKey = typeof(C1HeaderedContentControl);
            // Every state input is re-evaluated through ChangeVisualStateCommon. The flags are
            // updated before the call, so the new state reads the current pointer and focus.
            IsEnabledChanged += (s, e) =>
            {
                ChangeVisualStateCommon(true);
            };
            PointerEntered += (s, e) =>
            {
                IsMouseOver = true;
                ChangeVisualStateCommon(true);
            };
            PointerExited += (s, e) =>
            {
                IsMouseOver = false;
                ChangeVisualStateCommon(true);
            };
            // GotFocus and LostFocus bubble, so focus moving into a child element also marks this
            // control as focused.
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
            // Bindings are set up in the constructor so the header font follows the control font
            // from the start, before any template is applied.
            InitializeModel();
        }

        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        private void InitializeModel()
        {
            // This is a one-way binding to the control's own FontSize, so the header font tracks
            // the control font unless HeaderFontSize is set locally. A local set replaces the
            // binding.
            BindingEx.SetBinding(this, HeaderFontSizeProperty, this, "FontSize", BindingMode.OneWay, null, true);
            BindingEx.SetBinding(this, HeaderFontFamilyProperty, this, "FontFamily", BindingMode.OneWay, null, true);
        }

        private void InitializeUI()
        {
            if (_elementHeaderPresenter != null)
            {
                // The header is pushed into the presenter in code rather than through a template
                // binding, so the presenter must be re-fed after every template apply and every
                // Header change.
                _elementHeaderPresenter.Content = Header;
            }
        }

        private void FinalizeUI()
        {
            if (_elementHeaderPresenter != null)
            {
                // The old presenter's Content is detached so the header object can be placed in
                // the new template's presenter. A UIElement header cannot have two parents at
                // once.
                _elementHeaderPresenter.Content = null;
            }
        }

        /// <summary>
        /// Builds the visual tree for the control when a new template is applied.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            // On a re-template the old presenter is released first. The licence is checked only on
            // the first apply after construction or Dispose.
            if (IsUIInitialized)
            {
                FinalizeUI();
            }
            else
            {
                LicenseHelper.Validate(typeof(C1HeaderedContentControl), this);
            }
            base.OnApplyTemplate();
            IsUIInitialized = true;
            // The part is looked up after base.OnApplyTemplate, so the new template's children are
            // available.
            _elementHeaderPresenter = GetTemplateChild("HeaderPresenter") as ContentPresenter;
            // The first state is set without transitions so the control does not animate into its
            // initial look.
            ChangeVisualStateCommon(false);
            InitializeUI();
        }
        #endregion
        #region ** properties

        /// <summary>
        /// HeaderForeground falls back to Foreground when it is null. This is computed on each read
        /// and raises no change notification, so bindings to it do not update by themselves.
        /// </summary>
        public Brush ActualHeaderForeground => HeaderForeground ?? Foreground;

        /// <summary>
        /// Gets a value indicating whether the control has the focus.
        /// </summary>
        public bool IsFocused { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the pointer is over the control.
        /// </summary>
        public bool IsMouseOver { get; private set; }

        /// <summary>
        /// Gets or sets the header of the control.
        /// </summary>
        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        private void OnHeaderChanged(object oldValue, object newValue)
        {
            if (_elementHeaderPresenter != null)
            {
                // This reads Header again instead of using newValue; inside the change callback
                // both give the same value.
                _elementHeaderPresenter.Content = Header;
            }
        }

        /// <summary>
        /// Gets or sets the template used to display the header.
        /// </summary>
        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font family of the header.
        /// </summary>
        public FontFamily HeaderFontFamily
        {
            get { return (FontFamily)GetValue(HeaderFontFamilyProperty); }
            set { SetValue(HeaderFontFamilyProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font size of the header.
        /// </summary>
        public double HeaderFontSize
        {
            get { return (double)GetValue(HeaderFontSizeProperty); }
            set { SetValue(HeaderFontSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font stretch of the header.
        /// </summary>
        public FontStretch HeaderFontStretch
        {
            get { return (FontStretch)GetValue(HeaderFontStretchProperty); }
            set { SetValue(HeaderFontStretchProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font style of the header.
        /// </summary>
        public FontStyle HeaderFontStyle
        {
            get { return (FontStyle)GetValue(HeaderFontStyleProperty); }
            set { SetValue(HeaderFontStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font weight of the header.
        /// </summary>
        public FontWeight HeaderFontWeight
        {
            get { return (FontWeight)GetValue(HeaderFontWeightProperty); }
            set { SetValue(HeaderFontWeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the padding of the header.
        /// </summary>
        public Thickness HeaderPadding
        {
            get { return (Thickness)GetValue(HeaderPaddingProperty); }
            set { SetValue(HeaderPaddingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the horizontal alignment of the header.
        /// </summary>
        public HorizontalAlignment HorizontalHeaderAlignment
        {
            get { return (HorizontalAlignment)GetValue(HorizontalHeaderAlignmentProperty); }
            set { SetValue(HorizontalHeaderAlignmentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the vertical alignment of the header.
        /// </summary>
        public VerticalAlignment VerticalHeaderAlignment
        {
            get { return (VerticalAlignment)GetValue(VerticalHeaderAlignmentProperty); }
            set { SetValue(VerticalHeaderAlignmentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background brush of the header.
        /// </summary>
        public Brush HeaderBackground
        {
            get { return (Brush)GetValue(HeaderBackgroundProperty); }
            set { SetValue(HeaderBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the foreground brush of the header.
        /// </summary>
        public Brush HeaderForeground
        {
            get { return (Brush)GetValue(HeaderForegroundProperty); }
            set { SetValue(HeaderForegroundProperty, value); }
        }
        #endregion
        #region ** visual states

        /// <summary>
        /// Moves the control to the visual state that matches its common state.
        /// </summary>
        /// <param name="useTransitions">Whether to use transitions.</param>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            // The priority is Disabled, then Focused, then MouseOver, then Normal. For example, a
            // focused control under the pointer shows Focused, and a disabled one always shows
            // Disabled.
            if (!IsEnabled)
            {
                VisualStateManagerEx.GoToState(this, "Disabled", useTransitions);
                return;
            }
            if (IsFocused)
            {
                VisualStateManagerEx.GoToState(this, "Focused", useTransitions);
                return;
            }
            if (IsMouseOver)
            {
                VisualStateManagerEx.GoToState(this, "MouseOver", useTransitions);
                return;
            }
            VisualStateManagerEx.GoToState(this, "Normal", useTransitions);
        }
        #endregion
        #region ** IDisposable

        /// <summary>
        /// Gets a value indicating whether the control has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the site of the component.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// Occurs when the control is disposed.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Releases the resources used by the control.
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            // FinalizeUI runs only if a template was applied, so the presenter releases the
            // header. Clearing the flag means the next apply validates the licence again.
            if (IsUIInitialized)
            {
                FinalizeUI();
                IsUIInitialized = false;
            }
            IsDisposed = true;
            Disposed?.Invoke(this, new EventArgs());
        }
        #endregion
    }
}
