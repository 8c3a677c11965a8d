using System;
using System.ComponentModel;
using C1.CodeGeneration;
using C1.Util.Licensing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;

namespace C1.WinUI.Core
{
    /// <summary>
    /// Represents a headered control that can be used to present a collection of items.
    /// </summary>
    [C1Control]
    public class C1HeaderedItemsControl : C1ItemsControl, IComponent, IDisposable
    {
        #region ** fields

        /// <summary>
        /// Marker field for the C1DependencyProperty attribute; HeaderTemplateProperty holds the
        /// actual value.
        /// </summary>
        [C1DependencyProperty]
        private DataTemplate _headerTemplate;

        [C1DependencyProperty]
        private DataTemplateSelector _headerTemplateSelector;

        #endregion

        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="HeaderTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateProperty =
            DependencyPropertyEx.Register<C1HeaderedItemsControl, DataTemplate>(nameof(HeaderTemplate), null, null,
                (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="HeaderTemplateSelector"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateSelectorProperty =
            DependencyPropertyEx.Register<C1HeaderedItemsControl, DataTemplateSelector>(nameof(HeaderTemplateSelector), null, null,
                (c, o, n) => { }, false);

        #endregion

        #region ** initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="C1HeaderedItemsControl"/> class.
        /// </summary>
        public C1HeaderedItemsControl()
        {
            // This hides the base Theme with a property of its own; both constructors run, so the
            // base sets its Theme first and this line then sets the hiding one.
            Theme = ThemeEx.ForContext(this);
            DefaultStyleKey = typeof(C1HeaderedItemsControl);
        }

        /// <summary>
        /// This is separate from the base class's private flag. Both the base and this class
        /// validate the licence on the first apply, each for its own type.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        internal new ThemeEx Theme { get; set; }

        #endregion

        #region ** properties

        /// <summary>
        /// Gets or sets the template used to display the header of each item.
        /// </summary>
        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selector used to choose the header template of each item.
        /// </summary>
        public DataTemplateSelector HeaderTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(HeaderTemplateSelectorProperty); }
            set { SetValue(HeaderTemplateSelectorProperty, value); }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Builds the visual tree for the control when a new template is applied.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            if (!IsUIInitialized)
            {
                // Validation runs before base.OnApplyTemplate, which then performs the
                // C1ItemsControl check too.
                LicenseHelper.Validate(typeof(C1HeaderedItemsControl), this);
            }
            base.OnApplyTemplate();
            IsUIInitialized = true;
        }

        /// <summary>
        /// Determines whether the item is (or is eligible to be) its own container.
        /// </summary>
        /// <param name="item">The item to check.</param>
        /// <returns>Returns <c>true</c> if the item is (or is eligible to be) its own container;
        /// otherwise, <c>false</c>. If this method returns <c>false</c>, the 
        /// container generator will call GetContainerForItemOverride 
        /// and create a wrapper container for the item.</returns>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Only C1HeaderedContentControl items are used directly as containers. Any other item,
            // including other UI elements, is wrapped in a new C1HeaderedContentControl.
            return item is C1HeaderedContentControl;
        }

        /// <summary>
        /// Creates or identifies the element that is used to display the given item. 
        /// </summary>
        /// <returns></returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            var result = new C1HeaderedContentControl();
            // As in the base class, the wrapper's Style follows ItemContainerStyle through a
            // binding and is not copied once.
            result.SetBinding(StyleProperty, BindingEx.From<C1HeaderedItemsControl>(new Binding(), this, x => x.ItemContainerStyle, null));

            return result;
        }

        /// <summary>
        /// Prepares the specified element to display the specified item. 
        /// </summary>
        /// <param name="element">Element used to display the specified item. </param>
        /// <param name="item">Specified item to display.</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            if (element != item)
            {
                // The base call sets ContentTemplate and Content first, because
                // C1HeaderedContentControl is a ContentControl; the header is filled in
                // afterwards.
                base.PrepareContainerForItemOverride(element, item);
                var container = element as C1HeaderedContentControl;
                if (container != null)
                {
                    // The selector takes priority over HeaderTemplate, including when it returns
                    // null.
                    DataTemplate headerTemplate = HeaderTemplateSelector != null
                        ? HeaderTemplateSelector.SelectTemplate(item, element)
                        : HeaderTemplate;

                    container.HeaderTemplate = headerTemplate;

                    // A UIElement item is already the container's Content; also setting it as
                    // Header would try to show the same element in two places in the visual tree.
                    if (!(item is UIElement))
                    {
                        container.Header = item;
                    }
                }
            }
        }

        /// <summary>
        /// Undoes the effects of the PrepareContainerForItemOverride(DependencyObject, Object) method. 
        /// </summary>
        /// <param name="element">The container element.</param>
        /// <param name="item">The item being displayed within the container.</param>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            if (element != item)
            {
                // The base call clears content and template; the header is cleared here under the
                // same UIElement rule used in prepare, so what was set is exactly what gets reset.
                base.ClearContainerForItemOverride(element, item);
                var container = element as C1HeaderedContentControl;
                if (container != null)
                {
                    container.HeaderTemplate = null;

                    if (!(item is UIElement))
                    {
                        container.Header = null;
                    }
                }
            }
        }

        #endregion

        #region ** IDisposable

        /// <summary>
        /// Gets a value indicating whether the control has been disposed.
        /// </summary>
        public new bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the site of the component.
        /// </summary>
        public new ISite Site { get; set; }

        /// <summary>
        /// Occurs when the control is disposed.
        /// </summary>
        public new event EventHandler Disposed;

        /// <summary>
        /// Releases the resources used by the control.
        /// </summary>
        public new void Dispose()
        {
            // This hides the base Dispose. A call through a C1ItemsControl or IDisposable
            // reference that binds to the base method resets only the base flag and raises only
            // the base Disposed event.
            if (IsDisposed)
            {
                return;
            }
            if (IsUIInitialized)
            {
                IsUIInitialized = false;
            }
            IsDisposed = true;
            Disposed?.Invoke(this, new EventArgs());
        }

        #endregion
    }
}
