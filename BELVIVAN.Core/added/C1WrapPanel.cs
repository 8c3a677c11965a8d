// Written from its callers (the WPF calendar's slot panels derive from it, set its Rows and Columns and lay
// their slots out in those cells themselves); no part holds it. Lays its children out in Columns x Rows equal
// cells, filling a row before starting the next.
using System;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.Core
{
    /// <summary>
    /// Positions its children in equal cells, left to right, breaking to the next row after <see cref="Columns"/>.
    /// </summary>
    public class C1WrapPanel : Panel
    {
        /// <summary>
        /// Identifies the <see cref="Rows"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowsProperty = DependencyProperty.Register(
            nameof(Rows), typeof(int), typeof(C1WrapPanel), new FrameworkPropertyMetadata(1, FrameworkPropertyMetadataOptions.AffectsMeasure), IsPositive);

        /// <summary>
        /// Identifies the <see cref="Columns"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register(
            nameof(Columns), typeof(int), typeof(C1WrapPanel), new FrameworkPropertyMetadata(1, FrameworkPropertyMetadataOptions.AffectsMeasure), IsPositive);

        /// <summary>
        /// Gets or sets the number of rows of cells.
        /// </summary>
        public int Rows
        {
            get { return (int)GetValue(RowsProperty); }
            set { SetValue(RowsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the number of cells in a row.
        /// </summary>
        public int Columns
        {
            get { return (int)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        private static bool IsPositive(object value)
        {
            return (int)value > 0;
        }

        /// <summary>
        /// Each cell gets an equal share of the available size; the panel asks for its largest child times the
        /// cell counts.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            var cell = new Size(availableSize.Width / Columns, availableSize.Height / Rows);
            double width = 0, height = 0;
            foreach (UIElement child in InternalChildren)
            {
                child.Measure(cell);
                width = Math.Max(width, child.DesiredSize.Width);
                height = Math.Max(height, child.DesiredSize.Height);
            }
            return new Size(width * Columns, height * Rows);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double width = finalSize.Width / Columns, height = finalSize.Height / Rows;
            for (int i = 0; i < InternalChildren.Count; i++)
            {
                InternalChildren[i].Arrange(new Rect(i % Columns * width, i / Columns * height, width, height));
            }
            return finalSize;
        }
    }
}
