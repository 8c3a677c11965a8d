/*
 * Renders the calendar header. The left part holds the display month and year label plus a toggle
 * between Month and Year views. When ShowNavigationButtons is set, a right part adds back, present
 * and forward buttons. Clicks call straight into the calendar (ChangeViewMode, GoBack, GoPresent,
 * GoForward), and the present button also calls a JavaScript function. Icons come from
 * caller-supplied templates when present, otherwise from C1IconTemplate chevrons and a star.
 * Chevron direction is chosen from the view mode or the calendar's orientation.
 */
using C1.Blazor.Core;
using static C1.Blazor.Calendar.C1Calendar;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace C1.Blazor.Calendar
{
    internal class CalendarHeadersPanel : CalendarPanel
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var style = CreateBoundStyle();
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "style", style);
            builder.AddAttribute(3, "class", "c1-calendar-header");
            // The method group converts to a RenderFragment. Each nested fragment has its own
            // sequence space, which is why numbering restarts at 1 inside them.
            builder.AddContent(4, CreateLabelFragment);
            if (Calendar.ShowNavigationButtons)
            {
                builder.AddContent(5, CreateNavigationFragment);
            }
            builder.CloseElement();
        }

        private void CreateLabelFragment(RenderTreeBuilder builder)
        {
           
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", $"c1-calendar-header-left");
            
            // months and year label
            builder.AddContent(5, treeBuilder =>
            {
                treeBuilder.OpenElement(1, "span");
                treeBuilder.AddAttribute(2, "class", $"c1-calendar-header-left");
                // OnHeaderClicked handles no click; it only returns the label text.
                treeBuilder.AddContent(4, OnHeaderClicked());
                treeBuilder.CloseElement();
            });
            // expand dropdown
            builder.AddContent(6, treeBuilder =>
            {
                treeBuilder.OpenElement(1, "span");
                treeBuilder.AddAttribute(2, "class", $"c1-calendar-header-panel-navigation");
                treeBuilder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                    mouseEventArgs =>
                    {
                        // Year and Decade both go back to Month, and Month goes to Year; any other
                        // view mode makes the click do nothing.
                        if (Calendar.ViewMode == CalendarViewMode.Year || Calendar.ViewMode == CalendarViewMode.Decade)
                        {
                            Calendar.ChangeViewMode(CalendarViewMode.Month);
                        }
                        else if(Calendar.ViewMode == CalendarViewMode.Month)
                        {
                            Calendar.ChangeViewMode(CalendarViewMode.Year);
                        }
                    }));
                var iconStyle = CreateIconStyle();
                RenderFragment<C1Style> icon = (Calendar.ViewMode == CalendarViewMode.Year || Calendar.ViewMode == CalendarViewMode.Decade)
                    ? C1IconTemplate.ChevronUp
                    : C1IconTemplate.ChevronDown;
                // A custom expand/collapse fragment wins. CreateExpandFragment returns null when
                // there is none, and the ?? falls back to the chevron chosen above: up in Year or
                // Decade, down otherwise.
                treeBuilder.AddContent(4, CreateExpandFragment() ?? icon(iconStyle));
                treeBuilder.CloseElement();
            });
            
            builder.CloseElement();
        }
        
        private void CreateNavigationFragment(RenderTreeBuilder builder)
        {
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", $"c1-calendar-header-right");
            builder.AddContent(1, nestedBuilder =>
            {
                nestedBuilder.OpenElement(1, "div");
                nestedBuilder.AddAttribute(2, "class", $"c1-calendar-header-panel-navigation");
                nestedBuilder.AddAttribute(3, "Style", CreatePrevNavButtonStyle());
                nestedBuilder.AddAttribute(4, "onclick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, mouseEventArgs => { Calendar.GoBack(); }));
                // In vertical orientation back uses a down chevron and forward (below) an up
                // chevron; otherwise they use left and right.
                RenderFragment<C1Style> icon = Calendar.Orientation == CalendarOrientation.Vertical
                    ? C1IconTemplate.ChevronDown
                    : C1IconTemplate.ChevronLeft;
                // Custom templates get CreateCustomIconStyle and built-in icons get
                // CreateIconStyle; both give 14 by 14.
                nestedBuilder.AddContent(5, 
                    Calendar.PrevIconTemplate != null 
                        ? Calendar.PrevIconTemplate(CreateCustomIconStyle()) 
                        : icon(CreateIconStyle()));
                nestedBuilder.CloseElement();
            });
            builder.AddContent(2, nestedBuilder =>
            {
                nestedBuilder.OpenElement(1, "div");
                nestedBuilder.AddAttribute(2, "class", $"c1-calendar-header-panel-navigation");
                nestedBuilder.AddAttribute(3, "Style", CreateMiddleNavButtonStyle());
                nestedBuilder.AddAttribute(4, "onclick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, mouseEventArgs =>
                    {
                        Calendar.GoPresent();
                        // InvokeVoidAsync is not awaited, so the handler does not wait for the
                        // script. The element reference is passed so the script can act on this
                        // calendar's element.
                        Js.InvokeVoidAsync("window.C1Calendar.presentRequested", Calendar.CalendarElementReference);
                    }));
                nestedBuilder.AddContent(5, 
                    Calendar.TodayIconTemplate != null 
                        ? Calendar.TodayIconTemplate(CreateCustomIconStyle())
                        : C1IconTemplate.Star5(CreateIconStyle()));
                nestedBuilder.CloseElement();
            });
            builder.AddContent(3, nestedBuilder =>
            {
                nestedBuilder.OpenElement(1, "div");
                nestedBuilder.AddAttribute(2, "class", $"c1-calendar-header-panel-navigation");
                nestedBuilder.AddAttribute(3, "Style", CreateNextNavButtonStyle());
                nestedBuilder.AddAttribute(4, "onclick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, mouseEventArgs => { Calendar.GoForward(); }));
                RenderFragment<C1Style> icon = Calendar.Orientation == CalendarOrientation.Vertical
                    ? C1IconTemplate.ChevronUp
                    : C1IconTemplate.ChevronRight;
                nestedBuilder.AddContent(5, 
                    Calendar.NextIconTemplate != null
                        ? Calendar.NextIconTemplate(CreateCustomIconStyle())
                        : icon(CreateIconStyle()));
                nestedBuilder.CloseElement();
            });
            builder.CloseElement();
        }

        private C1Style CreateCustomIconStyle()
        {
            return new C1Style()
            {
                Width = 14,
                Height = 14
            };
        }

        private string OnHeaderClicked()
        {
            // The month part follows HeaderMonthFormat and a space and four-digit year are
            // appended. For example, "MMMM" becomes "MMMM yyyy": the full month name, then the
            // year, in the current culture.
            var label = Calendar.ActualDisplayDate.ToString(Calendar.HeaderMonthFormat + " yyyy");
            
            return label;
        }

        /// <summary>
        /// Picks the custom icon for the view toggle. It returns null when neither template is set,
        /// or when the view mode is not Year, Decade or Month, so the caller uses a chevron.
        /// </summary>
        private RenderFragment CreateExpandFragment()
        {
            RenderFragment expandFragment = null;
            var expandViewStyle = CreateCustomIconStyle();
            // Custom toggle icons get a 7px gap from the label in addition to the 14 by 14 size.
            expandViewStyle["margin-left"] = "7px";
            
            // has no template
            if (Calendar.ExpandViewIconTemplate == null && Calendar.CollapseViewIconTemplate == null)
            {
                return null;
            }
            
            // year
            else if (Calendar.ViewMode == CalendarViewMode.Year || Calendar.ViewMode == CalendarViewMode.Decade)
            {
                // has collapse template
                if (Calendar.CollapseViewIconTemplate != null)
                {
                    expandFragment = Calendar.CollapseViewIconTemplate(expandViewStyle);
                }
                // has no collapse template but has expand template
                else if (Calendar.ExpandViewIconTemplate != null && Calendar.CollapseViewIconTemplate == null)
                {
                    expandViewStyle["transform"] = "scale(-1)";
                    expandFragment = Calendar.ExpandViewIconTemplate(expandViewStyle);
                }
            }
            
            // month
            else if (Calendar.ViewMode == CalendarViewMode.Month)
            {
                // has expand template
                if (Calendar.ExpandViewIconTemplate != null)
                {
                    expandFragment = Calendar.ExpandViewIconTemplate(expandViewStyle);
                }
                // has no expand template but has collapse template
                else if (Calendar.ExpandViewIconTemplate == null && Calendar.CollapseViewIconTemplate != null)
                {
                    expandViewStyle["transform"] = "scale(-1)";
                    expandFragment= Calendar.CollapseViewIconTemplate(expandViewStyle);
                }
            }
            return expandFragment;
        }
        
        private C1Style CreateIconStyle()
        {
            return new C1Style()
            {
                Width = 14,
                Height = 14
            };
        }
        
        private C1Style CreateBoundStyle()
        {
            var style = new C1Style()
            {
                ["width"] = CalculatePanelWidth(),
            };
            // Width is set first, then ActualHeaderStyle is merged in.
            style.Merge(Calendar.ActualHeaderStyle);
            return style;
        }
        
        public override void Refresh(bool keepSlotContent = false)
        {
            Invalidate();
        }
        
        /// <summary>
        /// Each of the three button-style helpers returns a new Flex style on every call, so
        /// changing one button's style cannot affect another.
        /// </summary>
        internal static C1Style CreatePrevNavButtonStyle() => new C1Style
        {
            Display = C1StyleDisplay.Flex
        };
        
        internal static C1Style CreateMiddleNavButtonStyle() => new C1Style
        {
            Display = C1StyleDisplay.Flex
        };
        
        internal static C1Style CreateNextNavButtonStyle() => new C1Style
        {
            Display = C1StyleDisplay.Flex
        };
    }
}
