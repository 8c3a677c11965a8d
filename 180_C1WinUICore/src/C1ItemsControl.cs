using System;
using System.ComponentModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media.Animation;
using System.Collections;
using C1.CodeGeneration;
using C1.Util.Licensing;

namespace C1.WinUI.Core
{
    /// <summary>
    /// Represents a control that can be used to present a collection of items.
    /// </summary>
    [C1Control]
    public class C1ItemsControl : ItemsControl, IDependencyObject, IComponent, IDisposable
    {
        #region ** fields

        /// <summary>
        /// The field is only a marker for the C1DependencyProperty attribute; the value lives in
        /// ItemTemplateProperty below, so reads and writes go through GetValue and SetValue, never
        /// through this field.
        /// </summary>
        [C1DependencyProperty]
        private DataTemplate _itemTemplate;

        [C1DependencyProperty]
        private DataTemplateSelector _itemTemplateSelector;

        [C1DependencyProperty]
        private TransitionCollection _itemContainerTransitions;

        /// <summary>
        /// OnChangedNeedsValues asks for a change callback that receives the old and new values,
        /// and the registered ItemsSourceProperty callback below passes the new value to the base.
        /// </summary>
        [C1DependencyProperty(OnChangedNeedsValues = true)]
        private IEnumerable _itemsSource;

        [C1DependencyProperty]
        private string _displayMemberPath;

        #endregion
        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="ItemTemplate"/> dependency property.
        /// </summary>
        public static readonly new DependencyProperty ItemTemplateProperty =
            DependencyPropertyEx.Register<C1ItemsControl, DataTemplate>(nameof(ItemTemplate), null, null,
                (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="ItemTemplateSelector"/> dependency property.
        /// </summary>
        public static readonly new DependencyProperty ItemTemplateSelectorProperty =
            DependencyPropertyEx.Register<C1ItemsControl, DataTemplateSelector>(nameof(ItemTemplateSelector), null, null,
                (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="ItemContainerTransitions"/> dependency property.
        /// </summary>
        public static readonly new DependencyProperty ItemContainerTransitionsProperty =
            DependencyPropertyEx.Register<C1ItemsControl, TransitionCollection>(nameof(ItemContainerTransitions), null, null,
                (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the <see cref="ItemsSource"/> dependency property.
        /// </summary>
        public static readonly new DependencyProperty ItemsSourceProperty =
            DependencyPropertyEx.Register<C1ItemsControl, IEnumerable>(nameof(ItemsSource), null, null,
                (c, o, n) => { ((ItemsControl)c).ItemsSource = n; }, false);

        /// <summary>
        /// Identifies the <see cref="DisplayMemberPath"/> dependency property.
        /// </summary>
        public static readonly new DependencyProperty DisplayMemberPathProperty =
            DependencyPropertyEx.Register<C1ItemsControl, string>(nameof(DisplayMemberPath), null, null,
                (c, o, n) => { }, false);

        #endregion
        #region ** initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ItemsControl"/> class.
        /// </summary>
        public C1ItemsControl()
        {
            // Theme is taken from this instance before DefaultStyleKey is set, so the theme
            // context exists before any template is applied.
            Theme = ThemeEx.ForContext(this);
            // The default style is keyed to this exact type; a subclass must set its own key or it
            // renders with this control's template.
            DefaultStyleKey = typeof(C1ItemsControl);
        }

        /// <summary>
        /// Tracks whether OnApplyTemplate has run since construction or the last Dispose; it
        /// decides whether the licence check runs again.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        #endregion
        #region ** properties

        /// <summary>
        /// Gets or sets the template used to display each item.
        /// </summary>
        public new DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selector used to choose the template of each item.
        /// </summary>
        public new DataTemplateSelector ItemTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(ItemTemplateSelectorProperty); }
            set { SetValue(ItemTemplateSelectorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the transitions applied to the item containers.
        /// </summary>
        public new TransitionCollection ItemContainerTransitions
        {
            get { return (TransitionCollection)GetValue(ItemContainerTransitionsProperty); }
            set { SetValue(ItemContainerTransitionsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the collection used to generate the items.
        /// </summary>
        public new IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the path of the value displayed for each item.
        /// </summary>
        public new string DisplayMemberPath
        {
            get { return (string)GetValue(DisplayMemberPathProperty); }
            set { SetValue(DisplayMemberPathProperty, value); }
        }

        #endregion
        #region Overrides

        /// <summary>
        /// Builds the visual tree for the control when a new template is applied.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            // The licence is validated only the first time a template is applied. A later
            // re-template skips the check until Dispose clears the flag.
            if (!IsUIInitialized)
            {
                LicenseHelper.Validate(typeof(C1ItemsControl), this);
            }
            base.OnApplyTemplate();
            // The flag is set after base.OnApplyTemplate, so a throw from the base leaves it false
            // and the next apply validates again.
            IsUIInitialized = true;
        }

        /// <summary>
        /// Creates or identifies the element that is used to display the given item. 
        /// </summary>
        /// <returns>Returns the element that is used to display the specified item.</returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            var result = new ContentControl();
            // The container's Style is bound to this control's ItemContainerStyle, so a later
            // change to that style reaches containers that already exist and not only new ones.
            result.SetBinding(StyleProperty, BindingEx.From<C1ItemsControl>(new Binding(), this, x => x.ItemContainerStyle, null));

            return result;
        }

        /// <summary>
        /// Prepares the specified element to display the specified item. 
        /// </summary>
        /// <param name="element">Element used to display the specified item.</param>
        /// <param name="item">Specified item to display.</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            // When the item is its own container there is nothing to wrap; setting its Content to
            // itself would be circular.
            if (element != item)
            {
                var contentControl = element as ContentControl;
                if (contentControl != null)
                {
                    // The selector wins over ItemTemplate whenever it is set, even if it returns
                    // null for this item; a null result is not replaced by ItemTemplate.
                    var template = ItemTemplateSelector != null
                        ? ItemTemplateSelector.SelectTemplate(item, element)
                        : ItemTemplate;

                    contentControl.ContentTemplate = template;
                    // ContentTemplate is set before Content, so the content is presented with the
                    // chosen template from the start.
                    contentControl.Content = item;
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
                var contentControl = element as ContentControl;
                if (contentControl != null)
                {
                    // Both values are cleared so a recycled container holds no reference to the
                    // old item and keeps no template meant for another item.
                    contentControl.ContentTemplate = null;
                    contentControl.Content = null;
                }
            }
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
            // Dispose resets the initialization flag, so the next template apply validates
            // the licence again.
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
