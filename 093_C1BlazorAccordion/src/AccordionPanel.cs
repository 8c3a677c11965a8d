/*
 * Renders the visible body of a C1Accordion. For each item in the accordion's Items it emits one
 * C1Expander inside a single div, taking styles and templates first from the item, then from the
 * owning accordion, then from built-in defaults. The Accordion property is supplied by
 * C1Accordion's render tree and must be set before rendering, because BuildRenderTree reads it
 * without a null check. When the user toggles an expander, the callback writes the new state back
 * to the AccordionItem and then asks the accordion to apply its expand mode. Changes to Fill or
 * ExpandDirection only schedule a re-render through InvalidateMeasure.
 */
using C1.Blazor.Core;
using C1.CodeGeneration;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace C1.Blazor.Accordion
{
    [C1Control(SetDefaultStyleKey = false, CheckLicense = false)]
    public class AccordionPanel : C1View
    {
        [C1DependencyProperty]
        private bool _fill;
        [C1DependencyProperty]
        private ExpandDirection _expandDirection;
        [C1DependencyProperty]
        private C1Accordion _accordion;

        /// <summary>
        /// The change callback only schedules a re-render via OnFillChanged; BuildRenderTree itself
        /// does not read Fill.
        /// </summary>
        public static readonly DependencyProperty FillProperty = DependencyPropertyEx.Register<AccordionPanel, bool>(nameof(Fill), false, null,
            (c, o, n) =>
            {
                c.OnFillChanged();
            }, effectsLayout: false);

        [Parameter]
        public bool Fill
        {
            get => (bool)GetValue(FillProperty);
            set => SetValue(FillProperty, value);
        }

        void OnFillChanged()
        {
            InvalidateMeasure();
        }

        public static readonly DependencyProperty ExpandDirectionProperty = DependencyPropertyEx.Register<AccordionPanel, ExpandDirection>(nameof(ExpandDirection), ExpandDirection.Down, null,
            (c, o, n) =>
            {
                c.OnExpandDirectionChanged();
            }, effectsLayout: false);

        [Parameter]
        public ExpandDirection ExpandDirection
        {
            get => (ExpandDirection)GetValue(ExpandDirectionProperty);
            set => SetValue(ExpandDirectionProperty, value);
        }

        void OnExpandDirectionChanged()
        {
            InvalidateMeasure();
        }

        /// <summary>
        /// C1Accordion sets this to itself when it renders the panel. The change callback is empty
        /// because the panel reads this property again on every render.
        /// </summary>
        public static readonly DependencyProperty AccordionProperty = DependencyPropertyEx.Register<AccordionPanel, C1Accordion>(nameof(Accordion), null, null,
            (c, o, n) =>
            {
            }, effectsLayout: false);

        [Parameter]
        public C1Accordion Accordion
        {
            get => (C1Accordion)GetValue(AccordionProperty);
            set => SetValue(AccordionProperty, value);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            foreach (AccordionItem item in Accordion.Items)
            {
                // Styles fall back from the item to the accordion-wide value to the panel default.
                // For example, an item with no ItemStyle inside an accordion whose ItemStyle is
                // null gets DefaultItemStyle: border width 1, radius 8, margin 13, with hidden
                // overflow.
                C1Style style = item.ItemStyle ?? Accordion.ItemStyle ?? DefaultItemStyle;
                C1Style headerStyle = item.ItemHeaderStyle ?? Accordion.HeaderStyle ?? DefaultHeaderStyle;
                builder.OpenComponent<C1Expander>(10);
                builder.AddAttribute(11, "Style", style);
                builder.AddAttribute(12, "HeaderStyle", headerStyle);
                // C1Accordion's constructor assigns a non-null ExpandIconStyle, so
                // DefaultExpandIconStyle applies only if that style is later set to null.
                builder.AddAttribute(13, "ExpandIconStyle", Accordion.ExpandIconStyle ?? DefaultExpandIconStyle);
                builder.AddAttribute(14, "IsExpanded", item.IsExpanded);
                // Each iteration's item is captured separately, so every expander reports changes
                // for its own AccordionItem.
                builder.AddAttribute(15, "IsExpandedChanged", EventCallback.Factory.Create<bool>(this, isExpanded => { OnItemExpandedChanged(item, isExpanded); }));
                builder.AddAttribute(16, "Header", item.Header);
                builder.AddAttribute(17, "HeaderTemplate", item.HeaderTemplate ?? Accordion.HeaderTemplate);
                builder.AddAttribute(18, "ChildContent", item.ChildContent);
                builder.AddAttribute(19, "ExpandIconAlignment", Accordion.ExpandIconAlignment);
                builder.AddAttribute(20, "ExpandIconTemplate", Accordion.ExpandIconTemplate);
                builder.CloseComponent();
            }
            builder.CloseElement();
        }

        /// <summary>
        /// The item's state is stored before the accordion is notified, because
        /// OnItemIsExpandedChanged reads sender.IsExpanded to decide whether to close the
        /// previously open item or reopen this one.
        /// </summary>
        void OnItemExpandedChanged(AccordionItem item, bool isExpanded)
        {
            item.IsExpanded = isExpanded;
            Accordion.OnItemIsExpandedChanged(item);
        }

        /// <summary>
        /// Both Fill and ExpandDirection changes route here. No measuring is done; Invalidate is
        /// called so the panel renders again.
        /// </summary>
        internal void InvalidateMeasure()
        {
            Invalidate();
        }

        #region UI initialization

        private bool IsUIInitialized { get; set; }

        private C1Style DefaultItemStyle = new C1Style() 
        {  
            BorderWidth = 1,
            BorderRadius = 8,
            Margin = 13,
            ["overflow"] = "hidden",
            ["box-shadow"] = "0px 6px 13px rgba(0,0,0,0.2);",
        };
        private C1Style DefaultExpandIconStyle = new C1Style() 
        {  
            Margin = 4
        };
        private C1Style DefaultHeaderStyle = new C1Style() 
        {  
            ["cursor"] = "pointer"
        };

        internal ThemeEx Theme { get; set; }

        public AccordionPanel()
        {
            Theme = ThemeEx.ForContext(this);
        }

        /// <summary>
        /// IsUIInitialized becomes true after the first render and is cleared again in Dispose.
        /// </summary>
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
        #endregion UI initialization
    }
}
