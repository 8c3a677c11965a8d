/*
 * Defines a Foreground dependency property that hides the inherited Control.Foreground. Each
 * change copies the brush into five check-box resource keys on this control, so the glyph's fill
 * and stroke follow it.
 */
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using DependencyObject = Microsoft.UI.Xaml.DependencyObject;

namespace C1.WinUI.Core
{
    public partial class C1CheckBox
    {
        public static readonly DependencyProperty ForegroundProperty =
            DependencyPropertyEx.Register<C1CheckBox, Microsoft.UI.Xaml.Media.Brush>(
            nameof(Foreground),
            null,
            default,
            (c, o, n) =>
            {
                // Ignores the old and new values and re-reads the property when it writes the
                // resources.
                c.OnForegroundChanged();
            },
            false);

        public Microsoft.UI.Xaml.Media.Brush Foreground
        {
            get
            {
                return (Microsoft.UI.Xaml.Media.Brush)GetValue(ForegroundProperty);
            }
            set
            {
                SetValue(ForegroundProperty, value);
            }
        }

        /// <summary>
        /// Writes into this control's own Resources, so only this instance is affected. The keys
        /// cover the checked fill in its normal, pointer-over and pressed states, and the stroke
        /// when unchecked and when checked.
        /// </summary>
        private void OnForegroundChanged()
        {
            this.Resources["CheckBoxCheckBackgroundFillChecked"] = this.Foreground;
            this.Resources["CheckBoxCheckBackgroundFillCheckedPointerOver"] = this.Foreground;
            this.Resources["CheckBoxCheckBackgroundFillCheckedPressed"] = this.Foreground;
            this.Resources["CheckBoxCheckBackgroundStrokeUnchecked"] = this.Foreground;
            this.Resources["CheckBoxCheckBackgroundStrokeChecked"] = this.Foreground;
        }
    }
}
