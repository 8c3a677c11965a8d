// The animation options the theme designer's chart primitive (074's C1ChartPrimitive designer code) sets on the
// chart's load and update animations: the easing curve, how the series or points are grouped into steps, the
// direction a load animation grows in, and the pie slices' animated attribute. Written from those callers; the
// options hold the settings for the chart that reads them.
namespace C1.Chart
{
    /// <summary>The curve an animation's progress follows over its duration.</summary>
    public enum Easing
    {
        Linear,
        Swing
    }

    /// <summary>How the chart's elements are animated: all at once, by point, by series or by group.</summary>
    public enum AnimationType
    {
        All,
        ByPoint,
        BySeries,
        ByGroup
    }

    /// <summary>The direction a load animation grows in; Default takes the chart type's own.</summary>
    public enum AnimationDirection
    {
        Default,
        X,
        Y
    }

    /// <summary>The pie slices' attribute a load animation grows: the value (sweep), or the radius.</summary>
    public enum SliceAttribute
    {
        Value,
        Radius
    }

    public partial class AnimationOptions
    {
        /// <summary>Gets or sets the curve the animation's progress follows.</summary>
        [System.ComponentModel.DefaultValue(Easing.Swing)]
        public Easing Easing { get; set; } = Easing.Swing;

        /// <summary>Gets or sets how the elements are grouped into animation steps.</summary>
        [System.ComponentModel.DefaultValue(AnimationType.All)]
        public AnimationType Type { get; set; } = AnimationType.All;
    }

    public partial class AnimationLoadOptions
    {
        /// <summary>Gets or sets the direction the load animation grows in.</summary>
        [System.ComponentModel.DefaultValue(AnimationDirection.Default)]
        public AnimationDirection Direction { get; set; } = AnimationDirection.Default;
    }

    public partial class PieAnimationOptions
    {
        /// <summary>Gets or sets the slices' attribute the load animation grows.</summary>
        [System.ComponentModel.DefaultValue(SliceAttribute.Value)]
        public SliceAttribute Attributes { get; set; } = SliceAttribute.Value;
    }
}
