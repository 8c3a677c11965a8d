/*
 * Fills the templated "Background" canvas with a checkerboard by drawing one two-by-two tile of
 * squares and tiling it as a VisualBrush. Each of the three brush and size properties has a change
 * callback that rebuilds the tile. Applying the template supplies the canvas that the tile is
 * painted onto, so changes made before that are dropped until the template step rebuilds the
 * pattern.
 */
using BELVIVAN;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Xaml;
using BELVIVAN.Core;
using System.Runtime.Versioning;
using System.Windows.Markup;
using BELVIVAN.TabControl;
using BELVIVAN.Input;
using C1.Util.Licensing;
using C1.CodeGeneration;

namespace BELVIVAN.ColorPicker
{
    /// <summary>
    /// Represents an area of the UI that is filled with alternating same-sized squares of color.
    /// </summary>
    [C1Control]
    [C1TemplatePart(Name = "Background", Type = typeof(Canvas))]
    [TemplatePart(Name = "Background", Type = typeof(Canvas))]
    public partial class C1CheckeredBorder : C1View, IComponent, IDisposable
    {
        /// <summary>
        /// Template part named "Background". It stays null until the template is applied, or if the
        /// part is missing or is not a Canvas, and UpdateSquares does nothing while it is null.
        /// </summary>
        private Canvas _elementBackground;

        /// <summary>
        /// Identifies the <see cref="C1CheckeredBorder.SquareBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SquareBrushProperty =
            DependencyPropertyEx.Register<C1CheckeredBorder, Brush>(nameof(SquareBrush), new SolidColorBrush(Color.FromArgb(255, 215, 215, 215)), null,
            (c, o, n) => c.OnSquareBrushChanged(),
            false);

        /// <summary>
        /// Identifies the <see cref="C1CheckeredBorder.AlternatingSquareBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AlternatingSquareBrushProperty =
            DependencyPropertyEx.Register<C1CheckeredBorder, Brush>(nameof(AlternatingSquareBrush), new SolidColorBrush(Colors.White), null,
            (c, o, n) => c.OnAlternatingSquareBrushChanged(),
            false);

        /// <summary>
        /// Identifies the <see cref="C1CheckeredBorder.SquareWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SquareWidthProperty =
            DependencyPropertyEx.Register<C1CheckeredBorder, double>(nameof(SquareWidth), 4.0, null,
            (c, o, n) => c.OnSquareWidthChanged(),
            false);

        static C1CheckeredBorder()
        {
            // Makes WPF look up the default style keyed by this type, which is where the
            // Background part comes from.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1CheckeredBorder), new FrameworkPropertyMetadata(typeof(C1CheckeredBorder)));
        }

        private void UpdateSquares()
        {
            if (_elementBackground != null)
            {
                // Widths below 1 are drawn as 1. Non-positive values are also reset to 4 by the
                // width change callback.
                var width = Math.Max(1, SquareWidth);
                // With SquareWidth 4 the tile is 8 by 8: SquareBrush at (0,0) and (4,4), and
                // AlternatingSquareBrush at (4,0) and (0,4), so neighbouring squares differ once
                // the tile repeats.
                var squares = new Canvas { Width = width * 2, Height = width * 2 };
                var square1 = new Rectangle { Fill = SquareBrush, Width = width, Height = width };
                Canvas.SetLeft(square1, 0);
                Canvas.SetTop(square1, 0);
                var altsquare1 = new Rectangle { Fill = AlternatingSquareBrush, Width = width, Height = width };
                Canvas.SetLeft(altsquare1, width);
                Canvas.SetTop(altsquare1, 0);
                var altsquare2 = new Rectangle { Fill = AlternatingSquareBrush, Width = width, Height = width };
                Canvas.SetLeft(altsquare2, 0);
                Canvas.SetTop(altsquare2, width);
                var square2 = new Rectangle { Fill = SquareBrush, Width = width, Height = width };
                Canvas.SetLeft(square2, width);
                Canvas.SetTop(square2, width);
                squares.Children.Add(square1);
                squares.Children.Add(altsquare1);
                squares.Children.Add(altsquare2);
                squares.Children.Add(square2);
                // Stretch.None with an absolute viewport the size of the tile keeps squares at
                // their set width however large the border is, repeating the tile instead of
                // scaling it.
                _elementBackground.Background = new VisualBrush(squares)
                {
                    Stretch = Stretch.None,
                    TileMode = TileMode.Tile,
                    ViewportUnits = BrushMappingMode.Absolute,
                    Viewport = new Rect(0, 0, width * 2, width * 2)
                };
            }
        }
    }
}
