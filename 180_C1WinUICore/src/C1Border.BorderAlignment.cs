/*
 * Adds the BorderAlignment dependency property to C1Border. It defaults to Inner, and every change
 * recomputes ComputedMargin through UpdateBorder. Subclasses can override
 * OnBorderAlignmentChanged, but they must call the base method to keep the margin in step with the
 * new alignment.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using C1.CodeGeneration;
using Microsoft.UI;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using C1.Util.Licensing;
using Windows.Foundation;
using Windows.System;
using DependencyObject = Microsoft.UI.Xaml.DependencyObject;

namespace C1.WinUI.Core
{
    public partial class C1Border : IDependencyObject, IDisposable
    {
        /// <summary>
        /// The change callback receives the owning C1Border as c and ignores the old and new
        /// values. It re-reads the property through UpdateBorder instead.
        /// </summary>
        public static readonly DependencyProperty BorderAlignmentProperty = DependencyPropertyEx.Register<C1Border, BorderAlignment>(nameof(BorderAlignment), BorderAlignment.Inner, default, (c, o, n) => {
            c.OnBorderAlignmentChanged();
        }, false);

        [C1DependencyProperty(OnChangedCallback = "OnBorderAlignmentChanged")]
        public BorderAlignment _borderAlignment;

        public BorderAlignment BorderAlignment
        {
            get
            {
                return (BorderAlignment)GetValue(BorderAlignmentProperty);
            }
            set
            {
                SetValue(BorderAlignmentProperty, value);
            }
        }

        /// <summary>
        /// UpdateBorder does nothing until the template has supplied the root Border.
        /// </summary>
        protected virtual void OnBorderAlignmentChanged()
        {
            UpdateBorder();
        }
    }
}
