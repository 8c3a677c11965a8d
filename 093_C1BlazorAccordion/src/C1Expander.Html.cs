/*
 * Renders the expander as a two-track CSS grid holding a toggle-button header and, only while
 * expanded, a content cell. BuildRenderTree chooses a vertical layout (rows) or a horizontal one
 * (columns) from ExpandDirection. Both layouts build the button's checked and unchecked content
 * from the icon template and the header template. Both bind the button's checked state two-way to
 * IsExpanded and store the rendered button in toggleButton. Direction only moves header and
 * content between grid tracks, so the markup always emits the header first.
 */
using C1.Blazor.Core;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System.Collections.Generic;
using Microsoft.JSInterop;

namespace C1.Blazor.Accordion
{
    /// <summary>
    /// Defines Expander
    /// </summary>
    partial class C1Expander
    {
        /// <inheritdoc/>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            switch(ExpandDirection)
            {
                // Left and Right place header and content side by side; Down, Up and any other
                // value use the vertical layout.
                case ExpandDirection.Left:
                case ExpandDirection.Right: RenderDirectionHorizontal(builder); break;
                default: RenderDirectionVertical(builder); break;
            }
        }

        void RenderDirectionVertical(RenderTreeBuilder builder)
        {
            bool isLeft = ExpandIconAlignment == ExpanderIconAlignment.Left;
            bool isUp = this.ExpandDirection == ExpandDirection.Up;

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", new C1Style(Style)
            {
                Display = C1StyleDisplay.Grid,
                GridTemplateRows = "auto 1fr",
            });

            //header
            builder.OpenComponent<C1.Blazor.Core.C1ToggleButton>(10);
            var styleIconDown = new C1Style(ExpandIconStyle);
            // scale(-1) mirrors the icon on both axes, so a downward-pointing icon ends up
            // pointing up.
            var styleIconUp = new C1Style(ExpandIconStyle)
            {
                { "transform", "scale(-1)" },
            };
            // With left alignment the icon comes before the header text in both states and the
            // header is packed to the start; otherwise the icon follows the text.
            if (isLeft)
            {
                // For Up the header goes in row 2 and the content in row 1, so the content opens
                // above the header even though the header comes first in the markup.
                builder.AddAttribute(11, "Style", new C1Style(HeaderStyle)
                {
                    JustifyContent = C1StyleJustifyContent.FlexStart,
                    GridRow = isUp ? 2 : 1,
                });

                builder.AddAttribute(12, "CheckedContent", (RenderFragment)(b =>
                {
                    // Checked means expanded. For Down the expanded icon is the flipped one; for
                    // Up it is the unflipped one. The unchecked branch reverses this.
                    b.AddContent(13, ExpandIconTemplate(isUp ? styleIconDown : styleIconUp));
                    b.AddContent(14, (HeaderTemplate ?? DefaultHeaderTemplate)(Header));
                }));
                builder.AddAttribute(15, "UncheckedContent", (RenderFragment)(b =>
                {
                    b.AddContent(16, ExpandIconTemplate(isUp ? styleIconUp : styleIconDown));
                    b.AddContent(17, (HeaderTemplate ?? DefaultHeaderTemplate)(Header));
                }));
            }
            else
            {
                builder.AddAttribute(11, "Style", new C1Style(HeaderStyle)
                {
                    GridRow = isUp ? 2 : 1,
                });

                builder.AddAttribute(12, "CheckedContent", (RenderFragment)(b =>
                {
                    b.AddContent(13, (HeaderTemplate ?? DefaultHeaderTemplate)(Header));
                    b.AddContent(14, ExpandIconTemplate(isUp ? styleIconDown : styleIconUp));
                }));
                builder.AddAttribute(15, "UncheckedContent", (RenderFragment)(b =>
                {
                    b.AddContent(16, (HeaderTemplate ?? DefaultHeaderTemplate)(Header));
                    b.AddContent(17, ExpandIconTemplate(isUp ? styleIconUp : styleIconDown));
                }));
            }
            // Tab index 0 together with IsFocusable puts the header in the keyboard tab order.
            builder.AddAttribute(18, nameof(C1ToggleButton.TabIndex), 0);
            builder.AddAttribute(19, nameof(C1ToggleButton.IsFocusable), true);
            builder.AddAttribute(20, nameof(C1ToggleButton.IsChecked), IsExpanded);
            // The button's new checked value is written back to IsExpanded, and a null value
            // becomes false. The expander's own property setter handles the change from there.
            builder.AddAttribute(21, "IsCheckedChanged", EventCallback.Factory.Create<bool?>(this, EventCallback.Factory.CreateInferred<bool?>(this, __value => IsExpanded = __value.GetValueOrDefault(), new bool?(IsExpanded))));
            // The captured button is what InitializeUI enables or disables according to
            // IsExpandable.
            builder.AddComponentReferenceCapture(22, (obj) => ComponentReferenceCaptureAction(obj));

            builder.CloseComponent();
            //content
            if (IsExpanded)
            {
                // The content exists in the render tree only while expanded. Collapsing removes
                // it, so components inside it are disposed and created again on the next expand.
                builder.OpenElement(30, "div");
                builder.AddAttribute(31, "style", new C1Style()
                {
                    GridRow = isUp ? 1 : 2,
                });
                builder.AddContent(32, ChildContent);
                builder.CloseElement();
            }


            builder.CloseElement();
        }

        private void ComponentReferenceCaptureAction(object obj)
        {
            // A reference that is not a C1ToggleButton leaves toggleButton unchanged.
            var c = obj as C1ToggleButton;
            if (c is not null)
            {
                toggleButton = c;
            }
        }

        void RenderDirectionHorizontal(RenderTreeBuilder builder)
        {
            bool isLeftAligment = ExpandIconAlignment == ExpanderIconAlignment.Left;
            bool isLeft = this.ExpandDirection == ExpandDirection.Left;

            // The rotations turn the icon sideways so it points along the horizontal expand axis.
            var styleIconLeft = new C1Style(ExpandIconStyle)
            {
                { "transform", "rotate(90deg)" },
            };
            var styleIconRight = new C1Style(ExpandIconStyle)
            {
                { "transform", "rotate(-90deg)" },
            };

            // The header track width comes from HeaderStyle.Width and falls back to 50px. For
            // example, Left with no width gives the columns "auto 50px": content in column 1 and
            // header in column 2.
            var width = HeaderStyle?.Width ?? new C1StyleLength(50, C1StyleLengthUnit.PX);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", new C1Style(Style)
            {
                Display = C1StyleDisplay.Grid,
                GridTemplateColumns = isLeft ? "auto " + width.ToString() : width.ToString() + " auto",
            });

            //header
            builder.OpenComponent<C1.Blazor.Core.C1ToggleButton>(10);
            if (isLeftAligment)
            {
                // The header is itself a grid with rows "auto 25px", which stacks the icon and the
                // header text vertically inside the narrow column.
                builder.AddAttribute(11, "Style", new C1Style(HeaderStyle)
                {
                    JustifyContent = C1StyleJustifyContent.FlexStart,
                    GridColumn = isLeft ? 2 : 1,
                    Display = C1StyleDisplay.Grid,
                    GridTemplateRows = "auto 25px",
                });

                builder.AddAttribute(12, "CheckedContent", (RenderFragment)(b =>
                {
                    // When expanding to the Left, the expanded icon uses rotate(-90deg) and the
                    // collapsed icon uses rotate(90deg); Right swaps the two.
                    b.AddContent(13, ExpandIconTemplate(isLeft ? styleIconRight : styleIconLeft));
                    b.AddContent(14, (HeaderTemplate ?? DefaultHeaderTemplate)(Header));
                }));
                builder.AddAttribute(15, "UncheckedContent", (RenderFragment)(b =>
                {
                    b.AddContent(16, ExpandIconTemplate(isLeft ? styleIconLeft : styleIconRight));
                    b.AddContent(17, (HeaderTemplate ?? DefaultHeaderTemplate)(Header));
                }));
            }
            else
            {
                builder.AddAttribute(11, "Style", new C1Style(HeaderStyle)
                {
                    GridColumn = isLeft ? 2 : 1,
                    Display = C1StyleDisplay.Grid,
                    GridTemplateRows = "auto 25px",
                });

                builder.AddAttribute(12, "CheckedContent", (RenderFragment)(b =>
                {
                    b.AddContent(13, (HeaderTemplate ?? DefaultHeaderTemplate)(Header));
                    b.AddContent(14, ExpandIconTemplate(isLeft ? styleIconRight : styleIconLeft));
                }));
                builder.AddAttribute(15, "UncheckedContent", (RenderFragment)(b =>
                {
                    b.AddContent(16, (HeaderTemplate ?? DefaultHeaderTemplate)(Header));
                    b.AddContent(17, ExpandIconTemplate(isLeft ? styleIconLeft : styleIconRight));
                }));

            }
            builder.AddAttribute(18, nameof(C1ToggleButton.TabIndex), 0);
            builder.AddAttribute(19, nameof(C1ToggleButton.IsFocusable), true);
            builder.AddAttribute(20, nameof(C1ToggleButton.IsChecked), IsExpanded);
            builder.AddAttribute(21, "IsCheckedChanged", EventCallback.Factory.Create<bool?>(this, EventCallback.Factory.CreateInferred<bool?>(this, __value => IsExpanded = __value.GetValueOrDefault(), new bool?(IsExpanded))));
            builder.AddComponentReferenceCapture(22, (obj) => ComponentReferenceCaptureAction(obj));
            builder.CloseComponent();
            //content
            if (IsExpanded)
            {
                builder.OpenElement(30, "div");
                // GridRow 1 keeps the content on the header's row. Text is aligned toward the
                // header: right when the content sits to its left.
                builder.AddAttribute(31, "style", new C1Style()
                {
                    GridColumn = isLeft ? 1 : 2,
                    GridRow = 1,
                    TextAlign = isLeft ? C1StyleTextAlign.Right : C1StyleTextAlign.Left
                });
                builder.AddContent(32, ChildContent);
                builder.CloseElement();
            }

            builder.CloseElement();
        }

    }
}
