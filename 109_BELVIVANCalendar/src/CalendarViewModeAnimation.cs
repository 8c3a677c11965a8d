using BELVIVAN.Core;
using System.Windows;

namespace BELVIVAN.Calendar
{
    /// <summary>
    /// The CalenderMonthSlot animation that is used to switch between month, year, decade views.
    /// </summary>
    public class CalendarViewModeAnimation : C1Animation
    {
        /// <summary>
        /// Defines <see cref="AnimationMode"/> property. 
        /// </summary>
        public static readonly DependencyProperty ModeProperty = DependencyPropertyEx.Register< 
            CalendarViewModeAnimation, CalendarViewModeAnimationMode>(nameof(AnimationMode), 
            CalendarViewModeAnimationMode.Zoom);

        /// <summary>
        /// Defines <see cref="ScaleFactor"/> property.
        /// </summary>
        public static readonly DependencyProperty ScaleFactorProperty = DependencyPropertyEx.Register
            <CalendarViewModeAnimation, double>(nameof(ScaleFactor), 0d);

        /// <summary>
        /// Defines <see cref="EasingIn"/> property.
        /// </summary>
        public static readonly DependencyProperty EasingInProperty = DependencyPropertyEx.Register
            <CalendarViewModeAnimation, C1Easing>(nameof(EasingIn), C1Easing .CircleIn);

        /// <summary>
        /// Defines <see cref="EasingOut"/> property.
        /// </summary>
        public static readonly DependencyProperty EasingOutProperty = DependencyPropertyEx.Register
            <CalendarViewModeAnimation, C1Easing>(nameof(EasingOut), C1Easing.CircleOut);

        /// <summary>
        /// Gets or sets the type of animation used to switch between month, year, decade views.
        /// </summary>
        public CalendarViewModeAnimationMode AnimationMode
        { 
            // The value is read through ModeProperty, which is registered under the name of this
            // property, so a style or binding that targets AnimationMode resolves to it; the
            // default is Zoom.
            get { return (CalendarViewModeAnimationMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the scale factor.
        /// The scale factor is used to determine how much element is going to scale.
        /// </summary>
        public double ScaleFactor
        {
            // The default of 0 comes from the registration; the value is stored as given and is
            // not clamped to any range here.
            get { return (double)GetValue(ScaleFactorProperty); }
            set { SetValue(ScaleFactorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="C1Easing"/> used for In part of the animation.
        /// </summary>
        public C1Easing EasingIn
        {
            // Defaults to CircleIn when nothing sets it, so the In part eases even if only
            // EasingOut is customized.
            get { return (C1Easing)GetValue(EasingInProperty); }
            set { SetValue(EasingInProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="C1Easing"/> used for Out part of the animation.
        /// </summary>
        public C1Easing EasingOut
        {
            // Defaults to CircleOut; both easings are independent dependency properties and can be
            // styled separately.
            get { return (C1Easing)GetValue(EasingOutProperty); }
            set { SetValue(EasingOutProperty, value); }
        }
    }
};
