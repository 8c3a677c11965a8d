using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using System;
using System.ComponentModel;
using System.Linq;
using Windows.Foundation;
using C1.CodeGeneration;
using C1.Util.Licensing;
using C1.WinUI.Core;

namespace C1.WinUI.Accordion
{
    /// <summary>
    /// Represent a control which provides a layout containing one or more <see cref="C1Expander"/> items.
    /// </summary>
    [C1Control]
    [StyleTypedProperty(Property = nameof(HeaderStyle), StyleTargetType = typeof(ExpanderButton))]
    [StyleTypedProperty(Property = nameof(ItemContainerStyle), StyleTargetType = typeof(C1Expander))]
    public class C1Accordion : C1.WinUI.Core.C1HeaderedItemsControl, IComponent, IDisposable
    {
        C1Expander _expanded = null;
        bool _updating = false;

        #region ctor

        AccordionPanel _panel;

        private bool IsUIInitialized { get; set; }

        internal C1.WinUI.Core.ThemeEx Theme { get; set; }

        public C1Accordion()
        {
            this.Theme = ThemeEx.ForContext(this);

            this.DefaultStyleKey = typeof(C1Accordion);

            InitializeModel();
        }

        protected override void OnApplyTemplate()
        {
            // License validation runs only on the first template application; a re-application
            // drops the cached panel so it is resolved again from the new template.
            if (!IsUIInitialized)
            {
                LicenseHelper.Validate(typeof(C1Accordion), this);
            }
            else
            {
                FinalizeUI();
            }
            base.OnApplyTemplate();
            IsUIInitialized = true;
        }

        void InitializeModel()
        {
        }

        /// <summary>
        /// Clearing the cache lets Panel look up the items host again on next access.
        /// </summary>
        void FinalizeUI()
        {
            if (_panel != null)
            {
                _panel = null;
            }
        }

        #endregion

        #region IDisposable

        public bool IsDisposed { get; private set; }
        public ISite Site { get; set; }

        public event EventHandler Disposed;

        public void Dispose()
        {
            // Finalization runs only if a template was applied; the Disposed event is raised on
            // every call.
            if (IsUIInitialized)
            {
                FinalizeUI();
                IsUIInitialized = false;
            }
            Disposed?.Invoke(this, new EventArgs());
        }

        #endregion

        // FILL PROPERTY

        #region Fill DependencyProperty (public bool Fill { get; set; })

        /// <summary>
        /// Identifies the <see cref="Fill"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FillProperty =
            DependencyPropertyEx.Register<C1Accordion, bool>(
                nameof(Fill),
                false,
                null,
                (c, o, n) => OnFillChanged(c, o, n),
                false);

        /// <summary>
        /// Gets or sets a value specifying whether expanded <see cref="C1Expander"/> items should
        /// stretch to fill the remaining space.
        /// </summary>
        public bool Fill
        {
            get => (bool)GetValue(FillProperty);
            set => SetValue(FillProperty, value);
        }

        private static void OnFillChanged(C1Accordion c, bool o, bool n)
        {
        }

        #endregion

        // EXPANDDIRECTION PROPERTY

        #region ExpandDirection DependencyProperty (public ExpandDirection ExpandDirection { get; set; })

        /// <summary>
        /// Identifies the <see cref="ExpandDirection"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ExpandDirectionProperty =
            DependencyPropertyEx.Register<C1Accordion, ExpandDirection>(
                nameof(ExpandDirection),
                ExpandDirection.Down,
                null,
                (c, o, n) => OnExpandDirectionChanged(c, o, n),
                false);

        /// <summary>
        /// Gets or sets a value specifying how items expand when an item is made visible.
        /// </summary>
        public ExpandDirection ExpandDirection
        {
            get => (ExpandDirection)GetValue(ExpandDirectionProperty);
            set => SetValue(ExpandDirectionProperty, value);
        }

        private static void OnExpandDirectionChanged(C1Accordion c, ExpandDirection o, ExpandDirection n)
        {
        }

        #endregion

        // EXPANDMODE PROPERTY

        #region ExpandMode DependencyProperty (public ExpandMode ExpandMode { get; set; })

        /// <summary>
        /// Identifies the <see cref="ExpandMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ExpandModeProperty =
            DependencyPropertyEx.Register<C1Accordion, ExpandMode>(
                nameof(ExpandMode),
                ExpandMode.One,
                null,
                (c, o, n) => c.OnExpandModeChanged(),
                false);

        /// <summary>
        /// Gets or sets a value specifying whether multiple items can be expanded at once.
        /// </summary>
        public ExpandMode ExpandMode
        {
            get => (ExpandMode)GetValue(ExpandModeProperty);
            set => SetValue(ExpandModeProperty, value);
        }

	    private void OnExpandModeChanged()
	    {
		    // Switching to One picks the first item that is itself a C1Expander, or else the first
		    // container, then syncs every container so only that one is open.
		    if (ExpandMode == ExpandMode.Any)
		    {
			    _expanded = null;
		    }
		    else if (ExpandMode == ExpandMode.One)
		    {
			    _expanded = Items.OfType<C1Expander>().FirstOrDefault() ?? Panel?.Children.OfType<C1Expander>().FirstOrDefault();
		    }
		    UpdateAccordionItemsIsExpanded();

	    }

        #endregion

        // EXPANDICONSTYLE PROPERTY

        #region ExpandIconStyle DependencyProperty (public Style ExpandIconStyle { get; set; })

        /// <summary>
        /// Identifies the <see cref="ExpandIconStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ExpandIconStyleProperty =
            DependencyPropertyEx.Register<C1Accordion, Style>(
                nameof(ExpandIconStyle),
                (Style)null,
                null,
                (c, o, n) => OnExpandIconStyleChanged(c, o, n),
                false);

        /// <summary>
        /// Gets or sets the <see cref="Style"/> for the expand icon that shows the expand state, when its <see cref="ExpandIconTemplate"/> property is not set.
        /// </summary>
        public Style ExpandIconStyle
        {
            get => (Style)GetValue(ExpandIconStyleProperty);
            set => SetValue(ExpandIconStyleProperty, value);
        }

        private static void OnExpandIconStyleChanged(C1Accordion c, Style o, Style n)
        {
        }

        #endregion

        // EXPANDICONTEMPLATE PROPERTY

        #region ExpandIconTemplate DependencyProperty (public DataTemplate ExpandIconTemplate { get; set; })

        /// <summary>
        /// Identifies the <see cref="ExpandIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ExpandIconTemplateProperty =
            DependencyPropertyEx.Register<C1Accordion, DataTemplate>(
                nameof(ExpandIconTemplate),
                C1IconTemplate.ChevronDown,
                null,
                (c, o, n) => OnExpandIconTemplateChanged(c, o, n),
                false);

        /// <summary>
        /// Gets or sets the <see cref="DataTemplate"/> for the expand icon that shows the expand state.
        /// If this is null, the default expand icon is used.
        /// </summary>
        public DataTemplate ExpandIconTemplate
        {
            get => (DataTemplate)GetValue(ExpandIconTemplateProperty);
            set => SetValue(ExpandIconTemplateProperty, value);
        }

        private static void OnExpandIconTemplateChanged(C1Accordion c, DataTemplate o, DataTemplate n)
        {
        }

        #endregion

        // EXPANDICONALIGNMENT PROPERTY

        #region ExpandIconAlignment DependencyProperty (public ExpanderIconAlignment ExpandIconAlignment { get; set; })

        /// <summary>
        /// Identifies the <see cref="ExpandIconAlignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ExpandIconAlignmentProperty =
            DependencyPropertyEx.Register<C1Accordion, ExpanderIconAlignment>(
                nameof(ExpandIconAlignment),
                ExpanderIconAlignment.Right,
                null,
                (c, o, n) => OnExpandIconAlignmentChanged(c, o, n),
                false);

        /// <summary>
        /// Gets or sets a value specifying the alignment of the <see cref="C1Expander"/> expand icon within the accordion panel.
        /// </summary>
        /// <remarks>
        /// This uses the <see cref="ExpanderIconAlignment"/> enumeration, and will be one of the following values: 
        /// <br/><see cref="ExpanderIconAlignment.Left"/>
        /// <br/><see cref="ExpanderIconAlignment.Right"/>
        /// </remarks>
        public ExpanderIconAlignment ExpandIconAlignment
        {
            get => (ExpanderIconAlignment)GetValue(ExpandIconAlignmentProperty);
            set => SetValue(ExpandIconAlignmentProperty, value);
        }

        private static void OnExpandIconAlignmentChanged(C1Accordion c, ExpanderIconAlignment o, ExpanderIconAlignment n)
        {
        }

        #endregion

        // HEADERSTYLE PROPERTY

        #region HeaderStyle DependencyProperty (public Style HeaderStyle { get; set; })

        /// <summary>
        /// Identifies the <see cref="HeaderStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderStyleProperty =
            DependencyPropertyEx.Register<C1Accordion, Style>(
                nameof(HeaderStyle),
                (Style)null,
                null,
                (c, o, n) => OnHeaderStyleChanged(c, o, n),
                false);

        /// <summary>
        /// Gets or sets the <see cref="Style"/> for the header button.
        /// </summary>
        public Style HeaderStyle
        {
            get => (Style)GetValue(HeaderStyleProperty);
            set => SetValue(HeaderStyleProperty, value);
        }

        private static void OnHeaderStyleChanged(C1Accordion c, Style o, Style n)
        {
        }

        #endregion

        /// <summary>
        /// Gets the currently expanded item.
        /// Returns <c>null</c> if no item is expanded.
        /// </summary>
        /// <remarks>
        /// The returned item could be an <see cref="C1Expander"/> instance, if the <see cref="C1Accordion"/> does not use 
        /// templates, or may be a bound data item instead.
        /// </remarks>
        public object ExpandedItem
        {
            get
            {
                if (this._expanded == null || this.Panel == null)
                {
                    return null;
                }

                int index = this.Panel.Children.IndexOf(this._expanded);
                if (index >= 0 && Items.Count > index)
                {
                    return Items[index];
                }

                return null;
            }
        }

        /// <summary>
        /// Occurs when <see cref="C1Expander.IsExpanded"/> property changed.
        /// </summary>
        public event EventHandler IsItemExpandedChanged;

        /// <summary>
        /// Gets the panel that the accordion items are hosted with.
        /// </summary>
        public AccordionPanel Panel
        {
            get
            {
                if (_panel == null)
                {
                    // The items host exists only once the template is applied, so the panel is
                    // resolved lazily and cached.
                    _panel = this.GetItemsHost(true) as AccordionPanel;
                    if (_panel != null)
                    {
                        // Fill and ExpandDirection reach the panel only through these bindings,
                        // which is why the accordion's own change handlers do nothing.
                        InitializePanel();
                    }
                }
                return _panel;
            }
        }

        void InitializePanel()
        {
            Panel.SetBinding(AccordionPanel.FillProperty, this, nameof(Fill), BindingMode.OneWay, null, true);
            Panel.SetBinding(AccordionPanel.ExpandDirectionProperty, this, nameof(ExpandDirection), BindingMode.OneWay, null, true);
        }

        void OnIsItemExpandedChanged(object sender, C1.WinUI.Core.PropertyChangedEventArgs<bool> e)
        {
            OnItemIsExpandedChanged(sender as C1Expander);
            if (IsItemExpandedChanged != null)
            {
                IsItemExpandedChanged(sender, e);
            }
        }

        /// <summary>
        /// The _updating guard stops re-entry, since setting IsExpanded on another item raises this
        /// handler again.
        /// </summary>
        internal void OnItemIsExpandedChanged(C1Expander sender)
        {
            if (_updating)
            {
                return;
            }

            _updating = true;

            // One and Collapsible keep at most one item open by closing the previous one when
            // another opens.
            if (ExpandMode == ExpandMode.One  || ExpandMode == ExpandMode.Collapsible)
            {
                if (sender.IsExpanded)
                {
                    if (_expanded != null && _expanded != sender)
                    {
                        _expanded.IsExpanded = false;
                    }
                    _expanded = sender;
                }
                else if (sender == _expanded && ExpandMode == ExpandMode.One)
                {
                    _expanded.IsExpanded = true;
                }
            }
            else
            {
                // In Any mode this only records the last item whose state changed.
                _expanded = sender;
            }

            _updating = false;
        }

        void UpdateAccordionItemsIsExpanded()
        {
            if (ExpandMode == ExpandMode.One || ExpandMode == ExpandMode.Collapsible)
            {
                if (this.Panel != null)
                {
                    foreach (C1Expander item in this.Panel.Children)
                    {
                        // Only the item held in _expanded stays open; if it is null all items
                        // close.
                        item.IsExpanded = item == _expanded;
                    }
                }
            }
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is C1Expander;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1Expander();
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            var accordionItem = element as C1Expander;
            var panel = this.Panel;

            // The expand state is set only after the bindings are in place, so the item opens with
            // the accordion's styling.
            base.PrepareContainerForItemOverride(element, item);

            accordionItem.ExpandDirection = this.ExpandDirection;
            accordionItem.IsExpandedChanged += OnIsItemExpandedChanged;

            accordionItem.SetBinding(FrameworkElement.StyleProperty, this, nameof(ItemContainerStyle), BindingMode.OneWay, null, false);
            accordionItem.SetBinding(Control.BackgroundProperty, this, nameof(Background), BindingMode.OneWay, null, false);
            accordionItem.SetBinding(C1Expander.ExpandIconStyleProperty, this, nameof(ExpandIconStyle), BindingMode.OneWay, null, false);
            accordionItem.SetBinding(C1Expander.ExpandIconTemplateProperty, this, nameof(ExpandIconTemplate), BindingMode.OneWay, null, false);            
            accordionItem.SetBinding(C1Expander.ExpandIconAlignmentProperty, this, nameof(ExpandIconAlignment), BindingMode.OneWay, null, false);
            accordionItem.SetBinding(C1Expander.HeaderStyleProperty, this, nameof(HeaderStyle), BindingMode.OneWay, null, false);
            accordionItem.SetBinding(C1Expander.HeaderTemplateProperty, this, nameof(HeaderTemplate), BindingMode.OneWay, null, false);
            accordionItem.SetBinding(C1Expander.ExpandIconAlignmentProperty, this, nameof(ExpandIconAlignment), BindingMode.OneWay, null, false);

            // The first prepared container opens by default; calling the handler afterwards
            // records it as _expanded and, in One or Collapsible mode, closes any earlier open
            // item.
            if (_expanded == null)
            {
                accordionItem.IsExpanded = true;
            }

            OnItemIsExpandedChanged(accordionItem);
        }

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            var accordionItem = element as C1Expander;
            accordionItem.IsExpandedChanged -= OnIsItemExpandedChanged;
            var el = element as DependencyObject;

            base.ClearContainerForItemOverride(element, item);
            el.ClearValue(FrameworkElement.StyleProperty);
            el.ClearValue(Control.BackgroundProperty);
            el.ClearValue(HeaderStyleProperty);
            el.ClearValue(C1HeaderedItemsControl.HeaderTemplateProperty);
            el.ClearValue(ExpandIconAlignmentProperty);
            el.ClearValue(ExpandIconStyleProperty);
            el.ClearValue(ExpandIconTemplateProperty);
            el.ClearValue(ExpandIconAlignmentProperty);

            // After a container is removed, if no remaining item is open the first remaining one
            // is opened so the accordion is not left fully collapsed.
            if (Panel != null)
            {
                C1Expander firstExpander = null; //handle the default expand states of remaining C1Expanders when you clear container for item
                foreach (UIElement child in Panel.Children)
                {
                    var expander = child as C1Expander;
                    if (expander != null && element != expander)
                    {
                        if (expander.IsExpanded)
                        {
                            // Any open item among the rest means no default needs to be chosen.
                            firstExpander = null; //stop trying to determine the first expander if an expander is already open
                            break;
                        }
                        else
                        {
                            if (firstExpander == null) //otherwise, set the first expander that isn't the one that is cleared
                            {
                                firstExpander = expander;
                            }

                        }
                    }
                }
                if (firstExpander != null) //if no open expander was found, open the first remaining one
                {
                    firstExpander.IsExpanded = true;
                }
            }

        }
    }
}
