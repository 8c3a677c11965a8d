/*
 * Hosts an accordion. Items declared as child content add themselves to the shared Items
 * collection through a cascading value, and an AccordionPanel inside a scroll viewer renders them
 * as expanders. ExpandMode controls how expansion is coordinated. In One and Collapsible modes,
 * the tracked item in _expanded is the only one kept open, and One also prevents that item from
 * being closed. In Any mode, items toggle independently. _expanded is updated from three paths:
 * item additions, user toggles reported by the panel, and mode changes.
 */
using C1.Blazor.Core;
using C1.CodeGeneration;
using C1.DataCollection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Linq;

namespace C1.Blazor.Accordion
{
    [C1Control]
    public class C1Accordion : C1HeaderedItemsControl
    {
        #region public members

        #region Dependency properties

        /// <summary>
        /// Fill and ExpandDirection have empty change callbacks here, and BuildRenderTree does not
        /// pass them to the AccordionPanel.
        /// </summary>
        public static readonly DependencyProperty FillProperty = DependencyPropertyEx.Register<C1Accordion, bool>(nameof(Fill), false, null,
            (c, o, n) =>
            {
            }, effectsLayout: false);

        [Parameter]
        public bool Fill
        {
            get => (bool)GetValue(FillProperty);
            set => SetValue(FillProperty, value);
        }

        public static readonly DependencyProperty ExpandDirectionProperty = DependencyPropertyEx.Register<C1Accordion, ExpandDirection>(nameof(ExpandDirection), Accordion.ExpandDirection.Down, null,
            (c, o, n) =>
            {
            }, effectsLayout: false);

        [Parameter]
        public ExpandDirection ExpandDirection
        {
            get => (ExpandDirection)GetValue(ExpandDirectionProperty);
            set => SetValue(ExpandDirectionProperty, value);
        }

        public static readonly DependencyProperty ExpandModeProperty = DependencyPropertyEx.Register<C1Accordion, ExpandMode>(nameof(ExpandMode), Accordion.ExpandMode.One, null,
            (c, o, n) =>
            {
                c.OnExpandModeChanged();
            }, effectsLayout: false);

        [Parameter]
        public ExpandMode ExpandMode
        {
            get => (ExpandMode)GetValue(ExpandModeProperty);
            set => SetValue(ExpandModeProperty, value);
        }

        /// <summary>
        /// Resets the tracked item for the new mode and reapplies it. Any clears tracking and
        /// leaves item states unchanged, since UpdateAccordionItemsIsExpanded acts only in the
        /// other two modes. One tracks the first item whether or not it was open. Collapsible keeps
        /// the current tracked item. For example, switching from Any with B and C open to One makes
        /// A open and closes B and C.
        /// </summary>
        void OnExpandModeChanged()
        {
            if (ExpandMode == ExpandMode.Any)
            {
                _expanded = null;
            }
            else if (ExpandMode == ExpandMode.One)
            {
                _expanded = Items.OfType<AccordionItem>().FirstOrDefault();
            }
            UpdateAccordionItemsIsExpanded();
        }

        public static readonly DependencyProperty ExpandIconStyleProperty = DependencyPropertyEx.Register<C1Accordion, C1Style>(nameof(ExpandIconStyle), null, null,
            (c, o, n) =>
            {
            }, effectsLayout: false);

        [Parameter]
        public C1Style ExpandIconStyle
        {
            get => (C1Style)GetValue(ExpandIconStyleProperty);
            set => SetValue(ExpandIconStyleProperty, value);
        }

        public static readonly DependencyProperty ExpandIconTemplateProperty = DependencyPropertyEx.Register<C1Accordion, RenderFragment<C1Style>>(nameof(ExpandIconTemplate), C1IconTemplate.ChevronDown, null,
            (c, o, n) =>
            {
            }, effectsLayout: false);

        [Parameter]
        public RenderFragment<C1Style> ExpandIconTemplate
        {
            get => (RenderFragment<C1Style>)GetValue(ExpandIconTemplateProperty);
            set => SetValue(ExpandIconTemplateProperty, value);
        }

        public static readonly DependencyProperty ExpandIconAlignmentProperty = DependencyPropertyEx.Register<C1Accordion, ExpanderIconAlignment>(nameof(ExpandIconAlignment), ExpanderIconAlignment.Right, null,
            (c, o, n) =>
            {
                c.OnExpandIconAlignmentChanged();
            }, effectsLayout: false);

        [Parameter]
        public ExpanderIconAlignment ExpandIconAlignment
        {
            get => (ExpanderIconAlignment)GetValue(ExpandIconAlignmentProperty);
            set => SetValue(ExpandIconAlignmentProperty, value);
        }

        /// <summary>
        /// The alignment is handed to each expander during the panel's render, so a change only
        /// needs the panel invalidated. Panel stays null until its reference has been captured.
        /// </summary>
        void OnExpandIconAlignmentChanged()
        {
            Panel?.Invalidate();
        }

        public static readonly DependencyProperty HeaderStyleProperty = DependencyPropertyEx.Register<C1Accordion, C1Style>(nameof(HeaderStyle), null, null,
            (c, o, n) =>
            {
            }, effectsLayout: false);

        [Parameter]
        public C1Style HeaderStyle
        {
            get => (C1Style)GetValue(HeaderStyleProperty);
            set => SetValue(HeaderStyleProperty, value);
        }

        public static readonly DependencyProperty ItemStyleProperty = DependencyPropertyEx.Register<C1Accordion, C1Style>(nameof(ItemStyle), null, null,
            (c, o, n) =>
            {
            }, effectsLayout: false);

        [Parameter]
        public C1Style ItemStyle
        {
            get => (C1Style)GetValue(ItemStyleProperty);
            set => SetValue(ItemStyleProperty, value);
        }

        #endregion Dependency properties

        public event EventHandler IsItemExpandedChanged;

        /// <summary>
        /// The panel calls this after the user toggles an item, with the item's IsExpanded already
        /// updated. The _updating flag makes any call that arrives while the method is running
        /// return at once. In One mode with A tracked, expanding B closes A and tracks B, and
        /// collapsing B sets it open again. In Collapsible mode that collapse is accepted and B
        /// stays tracked. In Any mode the toggled item is only recorded.
        /// </summary>
        internal void OnItemIsExpandedChanged(AccordionItem sender)
        {
            if (_updating)
            {
                return;
            }

            _updating = true;
            if (ExpandMode == ExpandMode.One || ExpandMode == ExpandMode.Collapsible)
            {
                if (sender.IsExpanded)
                {
                    // Another item was open, so it is closed to leave the sender as the single
                    // expanded item.
                    if (_expanded is not null && _expanded != sender)
                    {
                        _expanded.IsExpanded = false;
                    }
                    _expanded = sender;
                }
                else if (sender == _expanded && ExpandMode == ExpandMode.One)
                {
                    // One mode never leaves the tracked item closed. The flag is restored on the
                    // item model, which the panel passes to its expander when it next renders.
                    _expanded.IsExpanded = true;
                }
            }
            else
            {
                _expanded = sender;
            }
            _updating = false;
        }

        /// <summary>
        /// In One and Collapsible modes, opens exactly the tracked item and closes all others; if
        /// _expanded is null, every item closes. In Any mode nothing changes and the panel is not
        /// invalidated.
        /// </summary>
        void UpdateAccordionItemsIsExpanded()
        {
            if (ExpandMode == ExpandMode.One || ExpandMode == ExpandMode.Collapsible)
            {
                foreach (AccordionItem item in Items)
                {
                    item.IsExpanded = item == _expanded;
                }
                Panel?.Invalidate();
            }
        }

        #endregion

        #region internal members

        // Builds the render tree for the C1Accordion, used internaly.
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The scroll viewer wraps the AccordionPanel, which renders the items. The panel
            // receives this accordion as its Accordion, and its reference is kept in Panel so that
            // state changes can invalidate it.
            builder.OpenComponent<C1ScrollViewer>(0);
            if (!string.IsNullOrEmpty(Class))
            {
                builder.AddAttribute(1, "Class", Class);
            }
            builder.AddAttribute(2, "Style", Style);
            builder.AddAttribute(3, "VerticalScrollBarVisibility", ScrollBarVisibility.Auto);
            builder.AddAttribute(7, nameof(ChildContent), (RenderFragment)((builder2) => {
                builder2.OpenComponent(8, typeof(AccordionPanel));
                builder2.AddAttribute(9, "Accordion", this);
                builder2.AddComponentReferenceCapture(10, r => 
                {
                    Panel = r as AccordionPanel;
                });
                builder2.CloseComponent();
            }));
            // Assigns an empty PreventDefaultBehaviorKeysList once the scroll viewer instance is
            // available through its reference.
            builder.AddComponentReferenceCapture(10, r =>
            {
                ((C1ScrollViewer)r).PreventDefaultBehaviorKeysList = Array.Empty<string>();
            });
            builder.CloseComponent();
            // ChildContent is rendered inside a cascading value of Items, so each declared
            // AccordionItem receives the collection and adds itself in OnInitialized.
            // AccordionItem renders no markup of its own; its header and content appear only
            // through the panel's expanders.
            builder.OpenComponent<CascadingValue<AccordionItemsCollection>>(30);
            builder.AddAttribute(31, "Value", Items);
            builder.AddAttribute(32, "ChildContent", ChildContent);
            builder.CloseComponent();
            builder.OpenComponent<C1View.RenderSynchronizer>(40);
            builder.CloseComponent();
        }

        #endregion internal members

        #region Private members

        #region fields

        [C1DependencyProperty]
        private bool _fill;
        [C1DependencyProperty]
        private ExpandDirection _expandDirection;
        [C1DependencyProperty]
        private ExpandMode _expandMode;
        [C1DependencyProperty]
        private C1Style _expandIconStyle;
        [C1DependencyProperty]
        private C1Style _headerStyle;
        [C1DependencyProperty]
        private C1Style _itemStyle;

        #endregion fields

        #region properties
        public AccordionPanel Panel { get; private set; }
        #region UI initialization

        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        [C1DependencyProperty]
        private Microsoft.AspNetCore.Components.RenderFragment<C1Style> _expandIconTemplate = C1IconTemplate.ChevronDown;
        [C1DependencyProperty]
        private ExpanderIconAlignment _expandIconAlignment = ExpanderIconAlignment.Right;

        /// <summary>
        /// InitializeModel runs here so that Items already exists when child AccordionItems receive
        /// it and call Add.
        /// </summary>
        public C1Accordion()
        {
            Theme = ThemeEx.ForContext(this);
            LicenseManager.Validate();
            InitializeModel();
        }

        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);

            if (firstRender)
            {
                IsUIInitialized = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (IsDisposed)
                return;

            base.Dispose(disposing);

            if (disposing)
            {
                if (IsUIInitialized)
                {
                    IsUIInitialized = false;
                }
            }
        }

        private void InitializeModel()
        {
            ExpandIconStyle = new C1Style()
            {
                Width = 14,
                Height = 14,
                Margin = 4
            };
            // The collection's change notifications drive OnAccordionItemsCollectionChanged, which
            // keeps expansion consistent as each item registers.
            Items = new AccordionItemsCollection(new System.Collections.ObjectModel.ObservableCollection<AccordionItem>().AsDataCollection<object>()); 
            Items.CollectionChanged += OnAccordionItemsCollectionChanged;
        }

        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        private void ClearValue(DependencyProperty dp)
        {
            dp.ClearValue(this);
        }

        /// <summary>
        /// _updating guards OnItemIsExpandedChanged against nested calls. _expanded is the single
        /// item kept open in One and Collapsible modes, or null when no item is tracked.
        /// </summary>
        private bool _updating = false;
        private AccordionItem _expanded = null;

        #endregion UI initialization
        #endregion properties
        #region event handlers
        /// <summary>
        /// Runs after each change to Items. If no item is tracked in a single-item mode, the first
        /// item that is already expanded becomes tracked, and then every item is reset to match.
        /// Because AccordionItem.IsExpanded defaults to true, adding A, B and C in order gives this
        /// result: A is tracked when added, and B and C are each closed on arrival. If every item
        /// was declared collapsed, none is tracked and all stay closed.
        /// </summary>
        private void OnAccordionItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (_expanded is null)
            {
                if(ExpandMode == ExpandMode.One || ExpandMode == ExpandMode.Collapsible)
                {
                    _expanded = Items.OfType<AccordionItem>().FirstOrDefault(i => i.IsExpanded);
                }
            }
            UpdateAccordionItemsIsExpanded();
        }
        #endregion event handlers

        #region methods
        #endregion methods

        #endregion private members
    }
}
