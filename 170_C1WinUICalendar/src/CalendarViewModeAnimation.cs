using C1.WinUI.Core;
using Microsoft.UI.Composition;
using Windows.UI.Composition;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Shapes;
using Microsoft.UI.Xaml.Media;

namespace C1.WinUI.Calendar
{
    /// <summary>
    /// Specifies the animation mode of the <see cref="C1Calendar"/> view.
    /// </summary>
    public enum CalendarViewModeAnimationMode
    {
        /// <summary>
        /// A zoom animation is used.
        /// </summary>
        Zoom,
        /// <summary>
        /// No animation is used.
        /// </summary>
        None,
        /// <summary>
        /// The view zooms out and straight back in to the target mode, in one step.
        /// </summary>
        ZoomOutIn
    }

    /// <summary>
    /// Specifies the animation for the <see cref="C1Calendar"/> view.
    /// </summary>
    public class CalendarViewModeAnimation : C1Animation
    {
        /// <summary>
        /// Identifies the <see cref="AnimationMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ModeProperty = DependencyPropertyEx.Register<CalendarViewModeAnimation, CalendarViewModeAnimationMode>("AnimationMode", CalendarViewModeAnimationMode.Zoom);
        /// <summary>
        /// Identifies the <see cref="ScaleFactor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ScaleFactorProperty = DependencyPropertyEx.Register<CalendarViewModeAnimation, double>("ScaleFactor", 0d);
        /// <summary>
        /// Identifies the <see cref="EasingIn"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EasingInProperty = DependencyPropertyEx.Register<CalendarViewModeAnimation, C1Easing>("EasingIn", C1Easing.CircleIn);
        /// <summary>
        /// Identifies the <see cref="EasingOut"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EasingOutProperty = DependencyPropertyEx.Register<CalendarViewModeAnimation, C1Easing>("EasingOut", C1Easing.CircleOut);

        #region Dependency properties

        /// <summary>
        /// Gets or sets the animation mode.
        /// </summary>
        public CalendarViewModeAnimationMode AnimationMode
        {
            // The CLR wrapper and the registered name "AnimationMode" must stay matched so that
            // bindings and styles reach the same value. The field name ModeProperty does not
            // follow that name.
            get
            {
                // Unboxes the stored value. The default is Zoom, so a new instance animates unless
                // a caller sets None.
                return (CalendarViewModeAnimationMode)GetValue(ModeProperty);
            }
            set 
            {
                SetValue(ModeProperty, value); 
            }
        }

        /// <summary>
        /// Gets or sets the animation easing for the incoming element. 
        /// </summary>
        public C1Easing EasingIn
        {
            // The default is C1Easing.CircleIn. This easing applies to the element coming into
            // view.
            get
            {
                // Unboxes the stored easing. A null set by the caller is returned as null; it is
                // not replaced with the default.
                return (C1Easing)GetValue(EasingInProperty);
            }
            set 
            {
                SetValue(EasingInProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the animation easing for the outgoing element.
        /// </summary>
        public C1Easing EasingOut
        {
            // The default is C1Easing.CircleOut. This easing applies to the element leaving view.
            get
            {
                return (C1Easing)GetValue(EasingOutProperty);
            }
            set
            {
                SetValue(EasingOutProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the scale factor.
        /// </summary>
        public double ScaleFactor
        {
            // The default is 0d. This class does not clamp or validate the value, so negative and
            // zero values are stored as given.
            get
            {
                // The stored value is always a double because the property is registered with
                // double as its type.
                return (double)GetValue(ScaleFactorProperty);
            }
            set
            {
                SetValue(ScaleFactorProperty, value);
            }
        }

        #endregion Dependency properties
    }
}
