using C1.Blazor.Core;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Represents a column bound to an image URL.
    /// </summary>
    public class GridImageColumn : GridColumn
    {
        /// <summary>
        /// Creates new instance of <see cref="GridImageColumn"/>.
        /// </summary>
        public GridImageColumn() : base()
        {
            // Image cells show content only and are not edited.
            IsReadOnly = true;
        }

        /// <summary>
        /// Specifies the style clipPath property of images in the column to create non-rectangular images.
        /// For example, crop(30px 60px 20px 20px round 10px).
        /// </summary>
        [Parameter]
        public string ClipPath { get; set; } = null!;

        protected internal override void PrepareCellStyle(GridCellType cellType, GridRow row, C1Style style, C1Thickness internalBorders)
        {
            base.PrepareCellStyle(cellType, row, style, internalBorders);
            if (cellType == GridCellType.Cell)
            {
                style.JustifyContent = C1StyleJustifyContent.Center;
                // Removes padding so that the image can fill the full cell height.
                style.Padding = 0;
            }
        }

        protected internal override RenderFragment GetCellContentRenderFragment(GridCellType cellType, GridRow row)
        {
            if (cellType == GridCellType.Cell)
            {
                return b =>
                {
                    var value = GetCellValue(cellType, row);
                    // Values that are neither string nor Uri leave src empty.
                    var link = "";
                    if (value is string)
                    {
                        link = value as string;
                    }
                    else if (value is Uri)
                    {
                        // AbsoluteUri throws for a relative Uri.
                        var uri = (value as Uri)!;
                        link = uri.IsAbsoluteUri ? uri.AbsoluteUri : uri.OriginalString;
                    }
                    b.OpenElement(0, "img");
                    // The image height fits the cell and the width follows the image's aspect
                    // ratio. clip-path passes through verbatim.
                    b.AddAttribute(1, "style", new C1Style { Height = C1StyleLength.FitParent, ["clip-path"] = ClipPath });
                    b.AddAttribute(2, "src", link);
                    b.CloseElement();
                };
            }
            return base.GetCellContentRenderFragment(cellType, row);
        }
    }
}
