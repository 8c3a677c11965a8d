/*
 * Renders one tree row as a Blazor component. The row is a div with click and mouse-down
 * callbacks, holding an expand toggle or an empty placeholder, an optional read-only check box,
 * the header text or item template, optional connector lines, and top and bottom drop strips when
 * drag and drop is enabled. Every layout choice (RTL, WholeWidthSelection, ShowLines,
 * ShowCheckboxes, AllowDragDrop) is read from the owning C1TreeView in TreeView. BuildRenderTree
 * dereferences both TreeView and Data, so both must be set before rendering. IsSelected,
 * IsExpanded and ItemTemplate are stored through dependency properties. Loaded is raised when a
 * view that has rendered at least once is disposed.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using C1.Blazor.Core;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace C1.Blazor.TreeView
{
    /// <summary>
    /// Defines an item content in TreeView.
    /// </summary>
    [C1Control]
    public class TreeViewItemView : C1View, IDependencyObject
    {
        /// <summary>
        /// Identifies the <see cref="IsSelected"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyPropertyEx.Register<TreeViewItemView, bool?>(nameof(IsSelected), default, null, (c, o, n) => { });


        /// <summary>
        /// Identifies the <see cref="IsExpanded"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyPropertyEx.Register<TreeViewItemView, bool>(nameof(IsExpanded), false, null, (c, o, n) => { });

        /// <summary>
        /// Identifies the <see cref="ItemTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty =
            DependencyPropertyEx.Register<TreeViewItemView, RenderFragment<object>>(nameof(ItemTemplate), default, null, (c, o, n) => { });

        /// <summary>
        /// the <see cref="TreeView"/> object that contains this item.
        /// </summary>
        internal C1TreeView TreeView { get; set; }

        /// <summary>
        /// Gets or sets the item <see cref="TreeViewItem"/> data.
        /// </summary>
        [Parameter]
        public TreeViewItem Data { get; set; }

        /// <summary>
        /// Occurs when an item is clicked.
        /// </summary>
        [Parameter]
        public EventCallback<TreeViewItem> OnClick { get; set; }

        /// <summary>
        /// Occurs when an item is expanded or collapsed.
        /// </summary>
        [Parameter]
        public EventCallback<TreeViewItem> OnToggle { get; set; }

        /// <summary>
        /// Raised with Data when the row div receives a mouse-down, via HandleNodeMouseDown; the
        /// stack panel passes its own OnMouseDown callback here.
        /// </summary>
        [Parameter]
        public EventCallback<TreeViewItem> OnMouseDown { get; set; }

        /// <summary>
        /// Gets or sets a RenderFragment of an Icon template for expanded state to each node.
        /// Cannot use with selection checkbox at the same time.
        /// </summary>
        [Parameter]
        public RenderFragment<C1Style> ExpandedIconTemplate { get; set; }

        /// <summary>
        /// Passed as the argument to both the collapsed and expanded icon templates, or to the
        /// default chevrons; when null, DefaultExpandIconStyle is used instead.
        /// </summary>
        [Parameter]
        public C1Style ExpandedIconStyle { get; set; }

        /// <summary>
        /// Gets or sets a RenderFragment of an Icon template for collapsed state to each node.
        /// Cannot use with selection checkbox at the same time.
        /// </summary>
        [Parameter]
        public RenderFragment<C1Style> CollapsedIconTemplate { get; set; }

        /// <summary>
        /// Gets or sets the header string to be displayed on every item.
        /// </summary>
        [Parameter]
        public string Header { get; set; }

        /// <summary>
        /// Gets or sets the style applied when the item is selected.
        /// </summary>
        [Parameter]
        public C1Style SelectedStyle { get; set; }

        /// <summary>
        /// Invoked only from FinalizeUI, which Dispose calls for views that completed a first
        /// render, so subscribers hear about teardown, not first display.
        /// </summary>
        internal event EventHandler Loaded;

        /// <summary>
        /// Becomes true after the first render and false again on disposal, so FinalizeUI runs at
        /// most once and never for a view that was never rendered.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        /// <summary>
        /// Resolved once per view in the constructor.
        /// </summary>
        internal ThemeEx Theme { get; set; }

        /// <summary>
        /// A single instance shared by every row as the icon-style fallback, 14 by 14 with margin
        /// 4, so it must not be modified for an individual item.
        /// </summary>
        private static C1Style DefaultExpandIconStyle = new C1Style()
        {
            Width = 14,
            Height = 14,
            Margin = 4
        };

        public TreeViewItemView()
        {
            Theme = ThemeEx.ForContext(this);
            LicenseManager.Validate();
        }

        /// <summary>
        /// Gets or sets a RenderFragment template for each node.
        /// </summary>
        [Parameter]
        public RenderFragment<object> ItemTemplate
        {
            // The value lives in the dependency property store rather than a field; GetValue
            // returns object, hence the cast.
            get => (RenderFragment<object>)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether item is selected.
        /// </summary>
        [Parameter]
        public bool? IsSelected
        {
            // Nullable so the three-state check box can show an indeterminate mark; only an
            // explicit true applies the selected style in BuildRenderTree.
            get => (bool?)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether item is expanded.
        /// </summary>
        [Parameter]
        public bool IsExpanded
        {
            // Feeds the toggle button inverted: IsChecked is !IsExpanded, so checked means
            // collapsed.
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        /// <summary>
        /// The first-render flag is what lets Dispose tell whether finalization is needed.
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
            // Once the base reports the view as disposed, a repeated Dispose call stops here,
            // which keeps Loaded from firing twice.
            if (IsDisposed)
            {
                return;
            }
            base.Dispose(disposing);
            // Finalization happens only on the managed disposal path and only if the view had
            // rendered.
            if (disposing && IsUIInitialized)
            {
                FinalizeUI();
                IsUIInitialized = false;
            }
        }

        private void FinalizeUI()
        {
            Loaded?.Invoke(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// The outer div is the row itself. Its data-id and data-position "inside" mark the whole
        /// row as an inside drop target, and its relative positioning anchors the absolutely placed
        /// lines and drop strips.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleNodeClick));
            builder.AddAttribute(2, "onmousedown", EventCallback.Factory.Create<MouseEventArgs>(this, HandleNodeMouseDown));
            builder.AddAttribute(3, "data-id", Data.Id);
            builder.AddAttribute(4, "data-position", "inside");
            builder.AddAttribute(5, "class", "c1-tree-view-item" + (TreeView.AllowDragDrop ? " draggable droppable" : ""));

            // render root item width & selection style to match the virtual scroller's requirement
            int padding = 21 * Data.TreeLevel;

            // The indent is 21 px per TreeLevel; for example, level 3 gives 63 px. This matches
            // the 21 px first grid column that holds the toggle.
            C1Style dynamicStyle = new C1Style(Style)
            {
                GridTemplateColumns = "21px auto",
                Position = C1StylePosition.Relative,
                WhiteSpace = C1StyleWhiteSpace.NoWrap
            };
            dynamicStyle["cursor"] = "pointer";

            // With whole-width selection the indent is padding, so the selection background also
            // covers the indent. Otherwise it is margin, which shifts the entire row so the
            // background starts at the indent. RTL moves the indent to the right side.
            if (TreeView.WholeWidthSelection)
            {
                if (TreeView.IsRTL)
                {
                    dynamicStyle["padding-right"] = $"{padding}px";
                }
                else
                {
                    dynamicStyle["padding-left"] = $"{padding}px";
                }
            }
            else
            {
                if (TreeView.IsRTL)
                {
                    dynamicStyle["margin-right"] = $"{padding}px";
                }
                else
                {
                    dynamicStyle["margin-left"] = $"{padding}px";
                }
            }



            // Null (indeterminate) and false both render as unselected.
            if (IsSelected.HasValue && IsSelected.Value)
            {
                if (SelectedStyle != null)
                {
                    // A supplied SelectedStyle is merged over the row style; without one, the row
                    // falls back to light gray with black text.
                    dynamicStyle.Merge(SelectedStyle);
                }
                else
                {
                    dynamicStyle.BackgroundColor = ColorEx.LightGray;
                    dynamicStyle.Color = ColorEx.Black;
                }
            }

            builder.AddAttribute(9, "Style", dynamicStyle);

            // Only items with children get a toggle. The others get an empty div so the header
            // still lands in the second grid column.
            builder.AddContent(10, Data.HasItems() ? CreateToggleButton() : CreateEmpty());

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "tree-view-item-header");
            builder.AddAttribute(13, "style", new C1Style()
            {
                TextAlign = TreeView.IsRTL ? C1StyleTextAlign.Right : C1StyleTextAlign.Left
            });
            // The header click sets a flag on the tree, and the same click then bubbles to the
            // row's onclick, which raises OnClick. This lets the tree tell which part of the row
            // was hit.
            builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnHeaderClicked));
            builder.OpenElement(15, "div");

            // The check box is read-only and only mirrors IsSelected, including the null state;
            // its mouse-down just flags IsCheckboxesClicked on the tree.
            if (TreeView.ShowCheckboxes)
            {
                // Places 7 px of space between the check box and the header: on the right in LTR
                // and on the left in RTL.
                C1Style checkBoxSpacingStyle = !TreeView.IsRTL ? new C1Style
                {
                    { "padding-right", "7px" },
                } : new C1Style
                {
                    { "padding-left", "7px" },
                };


                builder.OpenElement(16, "span");

                builder.AddAttribute(17, "Style", checkBoxSpacingStyle);

                builder.OpenComponent<C1CheckBox>(18);
                builder.AddAttribute(20, "IsReadOnly", true);
                builder.AddAttribute(21, "IsThreeState", true);
                builder.AddAttribute(22, "IsChecked", IsSelected);
                builder.AddAttribute(23, "OnMouseDown", EventCallback.Factory.Create(this, () =>
                {
                    TreeView.IsCheckboxesClicked = true;
                }));
                builder.CloseComponent();
                builder.CloseElement();
            }

            // The template takes precedence over Header and receives the TreeViewItem as its
            // object argument.
            if (ItemTemplate != null)
            {
                builder.AddContent(23, ItemTemplate(Data));
            }
            else
            {
                builder.AddContent(24, Header);
            }

            builder.CloseElement();
            builder.CloseElement();
            // Master items get no lines. Every other row gets its own horizontal and vertical
            // connectors, plus a continuing vertical line for each ancestor that still has later
            // siblings below it.
            if (TreeView != null && TreeView.ShowLines && !Data.IsMaster)
            {
                var level = Data.TreeLevel;
                //horizontal line
                builder.AddContent(25, CreateHorizontalLine(level, 21, Data.HasItems()));
                //vertical line
                builder.AddContent(26, CreateVerticalLine(level, 21, Data.IsLastChild()));
                var parentChain = TreeView.Navigator.GetParentChain(Data);
                for (int m = 0; m < parentChain.Count; m++)
                {
                    TreeViewItem parent = parentChain[m];
                    if (parent.IsMaster || parent.IsLastChild())
                    {
                        continue;
                    }
                    // The offset depends on the selection mode. With whole-width selection it uses
                    // the ancestor's absolute level; for example, an ancestor at level 1 sits at
                    // 0*21+9.5 = 9.5 px. Otherwise it uses the level difference measured back from
                    // the row's margin-shifted edge; for example, a level 3 row with a level 1
                    // ancestor passes 2, giving -11.5-42 = -53.5 px.
                    builder.AddContent(27 + m, CreateVerticalLine(TreeView.WholeWidthSelection ? parent.TreeLevel : Data.TreeLevel - parent.TreeLevel, 21, false, true));

                }
            }
            // Two 7 px strips at the top and bottom act as before and after drop zones, while the
            // rest of the row counts as inside.
            if (TreeView.AllowDragDrop)
            {
                // drag and drop handler
                builder.AddContent(80, GetDropTarget(true));
                builder.AddContent(81, GetDropTarget(false));
            }
            builder.CloseElement();
        }

        /// <summary>
        /// The callback runs only if a handler is bound; the returned task is not awaited here.
        /// </summary>
        private void HandleNodeClick(MouseEventArgs obj)
        {
            if (OnClick.HasDelegate)
            {
                OnClick.InvokeAsync(Data);
            }
        }

        private void HandleNodeMouseDown(MouseEventArgs obj)
        {
            if (OnMouseDown.HasDelegate)
            {
                OnMouseDown.InvokeAsync(Data);
            }
        }

        /// <summary>
        /// Sets the tree's IsHeaderClicked flag before the click reaches the row's handler.
        /// </summary>
        private void OnHeaderClicked(MouseEventArgs ogj)
        {
            TreeView.IsHeaderClicked = true;
        }

        /// <summary>
        /// The toggle's checked state means collapsed, so CheckedContent shows the collapsed icon
        /// (right chevron by default) and UncheckedContent shows the expanded one. In RTL a
        /// collapsed item's icon is rotated 180 degrees so the chevron points left.
        /// </summary>
        private RenderFragment CreateToggleButton()
        {
            C1Style dynamicStyle = new C1Style();
            if (TreeView.IsRTL && !Data.IsExpanded)
            {
                dynamicStyle["transform"] = "rotate(180deg)";
            }
            return builder =>
            {
                builder.OpenComponent<C1ToggleButton>(0);
                builder.AddAttribute(1, "CheckedContent", CollapsedIconTemplate == null ? C1IconTemplate.ChevronRight(ExpandedIconStyle ?? DefaultExpandIconStyle) : CollapsedIconTemplate(ExpandedIconStyle ?? DefaultExpandIconStyle));
                builder.AddAttribute(2, "UncheckedContent", ExpandedIconTemplate == null ? C1IconTemplate.ChevronDown(ExpandedIconStyle ?? DefaultExpandIconStyle) : ExpandedIconTemplate(ExpandedIconStyle ?? DefaultExpandIconStyle));
                builder.AddAttribute(3, "style", dynamicStyle);
                // The new checked value is ignored; the callback just forwards Data to OnToggle,
                // which the stack panel binds to TreeView.HandleOnToggle.
                builder.AddAttribute(4, "IsCheckedChanged", EventCallback.Factory.Create<bool?>(this, () =>
                {
                    if (OnToggle.HasDelegate)
                    {
                        OnToggle.InvokeAsync(Data);
                    }
                }));
                builder.AddAttribute(5, "IsChecked", !IsExpanded);
                builder.AddAttribute(6, "IsChecked", !IsExpanded);
                // Flags the tree before the click so it can tell toggle presses apart from row
                // clicks.
                builder.AddAttribute(7, "OnMouseDown", EventCallback.Factory.Create(this, () =>
                {
                    TreeView.IsToggleBtnClicked = true;
                }));
                builder.CloseComponent();
            };
        }

        /// <summary>
        /// An empty placeholder that fills the toggle column for items without children.
        /// </summary>
        private RenderFragment CreateEmpty()
        {
            return builder =>
            {
                builder.OpenElement(0, "div");
                builder.CloseElement();
            };
        }

        /// <summary>
        /// Builds a full-width, 7 px tall strip pinned to the top (before) or bottom (after) of the
        /// relatively positioned row. Its data-position string is the one TreeViewDragDropEventArgs
        /// parses.
        /// </summary>
        private RenderFragment GetDropTarget(bool isTop)
        {
            C1Style dynamicStyle = new C1Style
            {
                Position = C1StylePosition.Absolute,
                Width = new C1StyleLength(100, C1StyleLengthUnit.PERCENTAGE),
                Height = new C1StyleLength(7, C1StyleLengthUnit.PX),
            };

            if (isTop)
            {
                dynamicStyle.Top = 0;
            }
            else
            {
                dynamicStyle.Bottom = 0;
            }

            return builder =>
            {
                builder.OpenElement(30, "div");
                builder.AddAttribute(31, "data-id", Data.Id);
                builder.AddAttribute(32, "data-position", isTop ? "before" : "after");
                builder.AddAttribute(33, "class", "droppable" + (isTop ? " before" : " after"));
                builder.AddAttribute(34, "Style", dynamicStyle);
                builder.CloseElement();
            };
        }

        /// <summary>
        /// The offset depends on the selection mode. With whole-width selection the line sits at
        /// (level-1)*21+9.5; for example, level 2 gives 30.5 px. Otherwise the row's own line sits
        /// at -11.5 px inside the margin. Top -5 joins the line to the row above. A last child's
        /// line stops at 60%, just past the 50% horizontal connector, while other lines run full
        /// height.
        /// </summary>
        private RenderFragment CreateVerticalLine(double level, double basePadding, bool lastChild, bool parentLine = false)
        {
            double left = 0;
            if (TreeView.WholeWidthSelection)
            {
                left = (level - 1) * basePadding + 9.5;
            }
            else
            {
                // Ancestor lines move a further level*21 px outward; for example, a level
                // difference of 2 gives -53.5 px.
                left = -11.5 - ((parentLine) ? (level * basePadding) : 0);
            }
            C1Style dynamicStyle = new C1Style
            {
                Position = C1StylePosition.Absolute,
                Top = -5,
                Width = 0,
                Height = lastChild ? (C1StyleLength)"60%" : C1StyleLength.FitParent,
                ["border"] = "0",
                ["border-left"] = "1px solid #dddddd"
            };

            // RTL mirrors the same offset from the right edge.
            if (TreeView.IsRTL)
            {
                dynamicStyle.Right = left;
            }
            else
            {
                dynamicStyle.Left = left;
            }

            return builder =>
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "Style", dynamicStyle);
                builder.AddAttribute(2, "class", "vertical-line");
                builder.CloseElement();
            };
        }

        /// <summary>
        /// The connector is drawn as the bottom border of a 50%-high box, so it sits at mid-row.
        /// Its width is 9.5 px when the toggle is present; for a leaf it is 21+6.5 = 27.5 px,
        /// reaching across the empty toggle cell.
        /// </summary>
        private RenderFragment CreateHorizontalLine(double level, double basePadding, bool hasChildren)
        {
            var width = hasChildren ? 9.5 : basePadding + 6.5;
            var left = TreeView.WholeWidthSelection ? (level - 1) * basePadding + 9.5
                     : -11.5;

            C1Style dynamicStyle = new C1Style
            {
                Position = C1StylePosition.Absolute,
                Top = 0,
                Width = width,
                Height = "50%",
                ["border"] = "0",
                ["border-bottom"] = "1px solid #dddddd"
            };

            if (TreeView.IsRTL)
            {
                dynamicStyle.Right = left;
            }
            else
            {
                dynamicStyle.Left = left;
            }



            return builder =>
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "Style", dynamicStyle);
                builder.AddAttribute(2, "class", "horizontal-line");
                builder.CloseElement();
            };

        }

        #region ** IDependencyObject
        /// <summary>
        /// The values are kept per instance by the DependencyProperty; the explicit
        /// IDependencyObject members below just forward to these private accessors.
        /// </summary>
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

        void IDependencyObject.SetValue(DependencyProperty dp, object value)
        {
            SetValue(dp, value);
        }

        object IDependencyObject.GetValue(DependencyProperty dp)
        {
            return GetValue(dp);
        }

        void IDependencyObject.ClearValue(DependencyProperty dp)
        {
            ClearValue(dp);
        }
        #endregion

    }


}
