// Written for the build: the dependency properties that C1RepeatButton's [C1DependencyProperty] fields mark,
// in the form C1Button's same properties are written (no source generator runs here).
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;

namespace C1.WinUI.Core
{
    public partial class C1RepeatButton
    {
        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyPropertyEx.Register<C1RepeatButton, Brush>(nameof(MouseOverBrush), null);

        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        public static readonly DependencyProperty PressedBrushProperty =
            DependencyPropertyEx.Register<C1RepeatButton, Brush>(nameof(PressedBrush), null);

        public Brush PressedBrush
        {
            get { return (Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }

        public static readonly DependencyProperty FocusBrushProperty =
            DependencyPropertyEx.Register<C1RepeatButton, Brush>(nameof(FocusBrush), null);

        public Brush FocusBrush
        {
            get { return (Brush)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }

        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyPropertyEx.Register<C1RepeatButton, CornerRadius>(nameof(CornerRadius), default(CornerRadius));

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public static readonly DependencyProperty BorderAlignmentProperty =
            DependencyPropertyEx.Register<C1RepeatButton, BorderAlignment>(nameof(BorderAlignment), BorderAlignment.Inner);

        public BorderAlignment BorderAlignment
        {
            get { return (BorderAlignment)GetValue(BorderAlignmentProperty); }
            set { SetValue(BorderAlignmentProperty, value); }
        }
    }
}
