using System;
using System.Drawing;

namespace C1.Win.Gauge
{
    /// <summary>
    /// Default values and numeric helpers shared across the gauge code.
    /// </summary>
    internal static class GaugeConst
    {
        /// <summary>
        /// This constant represents the default thickness of <see cref="C1GaugeBorder"/>.
        /// </summary>
        internal const double Border_DefaultThickness = 0.1;

        /// <summary>
        /// This constant represents the default radius of cap mesh.
        /// </summary>
        internal const double Cap_DefaultRadius = 10.0;

        /// <summary>
        /// This constant represents the default scale factor of <see cref="C1GaugeClipping"/>.
        /// </summary>
        internal const double Clipping_DefaultScaleFactor = 1.0;

        /// <summary>
        /// This constant represents the default angle of <see cref="C1GaugeCustomShape"/>.
        /// </summary>
        internal const double CustomShape_DefaultAngle = 0.0;

        /// <summary>
        /// This constant represents the default radius of <see cref="C1GaugeCustomShape"/>.
        /// </summary>
        internal const double CustomShape_DefaultRadius = 0.0;

        /// <summary>
        /// This constant represents the default swell size of <see cref="C1GaugeCustomShape"/>.
        /// </summary>
        internal const double CustomShape_DefaultSwellSize = 0.0;

        /// <summary>
        /// This constant represents the default width of <see cref="C1GaugeCustomShape"/>.
        /// </summary>
        internal const double CustomShape_DefaultWidth = 5.0;

        /// <summary>
        /// This constant represents the default opacity of <see cref="C1GaugeFilling"/>.
        /// </summary>
        internal const double Filling_DefaultOpacity = 1.0;

        /// <summary>
        /// This constant represents the default value of frames per second of <see cref="C1GaugeBase"/>.
        /// </summary>
        internal const double Gauge_DefaultFramesPerSecond = 30.0;

        /// <summary>
        /// This constant represents the default log base of <see cref="C1GaugeBase"/>.
        /// </summary>
        internal const double Gauge_DefaultLogBase = 10.0;

        /// <summary>
        /// This constant represents the default minimum of <see cref="C1GaugeBase"/>.
        /// </summary>
        internal const double Gauge_DefaultMinimum = 0.0;

        /// <summary>
        /// This constant represents the default maximum of <see cref="C1GaugeBase"/>.
        /// </summary>
        internal const double Gauge_DefaultMaximum = 100.0;

        /// <summary>
        /// This constant represents the default value of <see cref="C1GaugeBase"/>.
        /// </summary>
        internal const double Gauge_DefaultValue = 0.0;

        /// <summary>
        /// This constant represents the default center point of <see cref="C1GaugeGradient"/>.
        /// </summary>
        internal const double Gradient_DefaultCenterPoint = 0.5;

        /// <summary>
        /// This constant represents the default focus of <see cref="C1GaugeGradient"/>.
        /// </summary>
        internal const double Gradient_DefaultFocus = 0.5;

        /// <summary>
        /// This constant represents the default focus scale of <see cref="C1GaugeGradient"/>.
        /// </summary>
        internal const double Gradient_DefaultFocusScale = 0.0;

        /// <summary>
        /// This constant represents the default scale of <see cref="C1GaugeGradient"/>.
        /// </summary>
        internal const double Gradient_DefaultScale = 1.0;

        /// <summary>
        /// This constant represents the default translate of <see cref="C1GaugeGradient"/>.
        /// </summary>
        internal const double Gradient_DefaultTranslate = 0.0;

        /// <summary>
        /// This constant represents the default HSL of <see cref="C1GaugeCustomImage"/>.
        /// </summary>
        internal const double Image_DefaultHSL = 0.0;

        /// <summary>
        /// This constant represents the default opacity of <see cref="C1GaugeCustomImage"/>.
        /// </summary>
        internal const double Image_DefaultOpacity = 1.0;

        /// <summary>
        /// This constant represents the default format of <see cref="C1GaugeLabelIndicator"/>.
        /// </summary>
        internal static readonly string Label_DefaultFormat = "G";

        /// <summary>
        /// This constant represents the default Location of <see cref="C1GaugeLabelIndicator"/>.
        /// </summary>
        internal const double Label_DefaultLocation = 65.0;

        /// <summary>
        /// This constant represents the default orthogonal offset of <see cref="C1GaugeLabelIndicator"/>.
        /// </summary>
        internal const double Label_DefaultOrthogonalOffset = 0.0;

        /// <summary>
        /// This constant represents the default text angle of <see cref="C1GaugeLabelIndicator"/>.
        /// </summary>
        internal const double Label_DefaultTextAngle = 0.0;

        /// <summary>
        /// This constant represents the default value factor of <see cref="C1GaugeLabelIndicator"/>.
        /// </summary>
        internal const double Label_DefaultValueFactor = 1.0;

        /// <summary>
        /// This constant represents the default value offset of <see cref="C1GaugeLabelIndicator"/>.
        /// </summary>
        internal const double Label_DefaultValueOffset = 0.0;

        /// <summary>
        /// This constant represents the default value of axis length of <see cref="C1GaugeScale"/>.
        /// </summary>
        internal const double Linear_DefaultAxisLength = 0.9;

        /// <summary>
        /// This constant represents the default value of axis start of <see cref="C1GaugeScale"/>.
        /// </summary>
        internal const double Linear_DefaultAxisStart = 0.05;

        /// <summary>
        /// This constant represents the default value of base factor of <see cref="C1GaugeScale"/>.
        /// </summary>
        internal const double Linear_DefaultBaseFactor = 0.82;

        /// <summary>
        /// This constant represents the default value of base origin of <see cref="C1GaugeScale"/>.
        /// </summary>
        internal const double Linear_DefaultBaseOrigin = 0.09;

        /// <summary>
        /// This constant represents the default shape angle of <see cref="C1GaugeMark"/>.
        /// </summary>
        internal const double Mark_DefaultShapeAngle = 0.0;

        /// <summary>
        /// This constant represents the default orthogonal offset of <see cref="C1GaugeMark"/>.
        /// </summary>
        internal const double Mark_DefaultOrthogonalOffset = 0.0;

        /// <summary>
        /// This constant represents the default shape angle of <see cref="C1GaugePointer"/>.
        /// </summary>
        internal const double Pointer_DefaultShapeAngle = 0.0;

        /// <summary>
        /// This constant represents the default sweep time of <see cref="C1GaugePointer"/>.
        /// </summary>
        internal const double Pointer_DefaultSweepTime = 0.0;

        /// <summary>
        /// This constant represents the default orthogonal offset of <see cref="C1GaugePointer"/>.
        /// </summary>
        internal const double Pointer_DefaultOrthogonalOffset = 0.0;

        /// <summary>
        /// This constant represents the default value factor of <see cref="C1GaugePointer"/>.
        /// </summary>
        internal const double Pointer_DefaultValueFactor = 1.0;

        /// <summary>
        /// This constant represents the default value offset of <see cref="C1GaugePointer"/>.
        /// </summary>
        internal const double Pointer_DefaultValueOffset = 0.0;

        /// <summary>
        /// This constant represents the default width of <see cref="C1GaugePointer"/>.
        /// </summary>
        internal const double Pointer_DefaultWidth = 9.0;

        /// <summary>
        /// This constant represents the default pointer origin of <see cref="C1GaugeScale"/>.
        /// </summary>
        internal const double Radial_DefaultPointerOrigin = 0.5;

        /// <summary>
        /// This constant represents the default radius of <see cref="C1GaugeScale"/>.
        /// </summary>
        internal const double Radial_DefaultRadius = 0.46;

        /// <summary>
        /// This constant represents the default start angle of <see cref="C1GaugeScale"/>.
        /// </summary>
        internal const double Radial_DefaultStartAngle = -140.0;

        /// <summary>
        /// This constant represents the default sweep angle of <see cref="C1GaugeScale"/>.
        /// </summary>
        internal const double Radial_DefaultSweepAngle = 280.0;

        /// <summary>
        /// This constant represents the default location of <see cref="C1GaugeRange"/>.
        /// </summary>
        internal const double Range_DefaultLocation = 45.0;

        /// <summary>
        /// This constant represents the default width of <see cref="C1GaugeRange"/>.
        /// </summary>
        internal const double Range_DefaultWidth = 12.0;

        /// <summary>
        /// This constant represents the default interval coeff of <see cref="C1GaugeScale"/>.
        /// </summary>
        internal const double Scale_DefaultIntervalCoeff = 1.0;

        /// <summary>
        /// This constant represents the default resolution of <see cref="C1GaugeScale"/>.
        /// </summary>
        internal const double Scale_DefaultResolution = 0;

        /// <summary>
        /// This constant represents the default center radius of <see cref="C1GaugeSector"/>.
        /// </summary>
        internal const double Sector_DefaultCenterRadius = 10.0;

        /// <summary>
        /// This constant represents the default inner offset of <see cref="C1GaugeSector"/>.
        /// </summary>
        internal const double Sector_DefaultInnerOffset = 0.0;

        /// <summary>
        /// This constant represents the default inner radius of <see cref="C1GaugeSector"/>.
        /// </summary>
        internal const double Sector_DefaultInnerRadius = -20.0;

        /// <summary>
        /// This constant represents the default outer radius of <see cref="C1GaugeSector"/>.
        /// </summary>
        internal const double Sector_DefaultOuterRadius = 100.0;

        /// <summary>
        /// This constant represents the default start angle of <see cref="C1GaugeSector"/>.
        /// </summary>
        internal const double Sector_DefaultStartAngle = 0.0;

        /// <summary>
        /// This constant represents the default sweep angle of <see cref="C1GaugeSector"/>.
        /// </summary>
        internal const double Sector_DefaultSweepAngle = 45.0;

        /// <summary>
        /// This constant represents the default inner radius of <see cref="C1GaugeSegment"/>.
        /// </summary>
        internal const double Segment_DefaultInnerRadius = 0.0;

        /// <summary>
        /// This constant represents the default outer radius of <see cref="C1GaugeSegment"/>.
        /// </summary>
        internal const double Segment_DefaultOuterRadius = 100.0;

        /// <summary>
        /// This constant represents the default start angle of <see cref="C1GaugeSegment"/>.
        /// </summary>
        internal const double Segment_DefaultStartAngle = -120.0;

        /// <summary>
        /// This constant represents the default sweep angle of <see cref="C1GaugeSegment"/>.
        /// </summary>
        internal const double Segment_DefaultSweepAngle = 240.0;

        /// <summary>
        /// This constant represents the default center point of <see cref="C1GaugeShape"/>.
        /// </summary>
        internal const double Shape_DefaultCenterPoint = 0.5;

        /// <summary>
        /// This constant represents the default corner radius of <see cref="C1GaugeShape"/>.
        /// </summary>
        internal const double Shape_DefaultCornerRadius = 0.0;

        /// <summary>
        /// This constant represents the default height width of <see cref="C1GaugeShape"/>.
        /// </summary>
        internal const double Shape_DefaultHeightWidth = -1.0;

        /// <summary>
        /// This constant represents the default rotate angle of <see cref="C1GaugeShape"/>.
        /// </summary>
        internal const double Shape_DefaultRotateAngle = 0.0;

        /// <summary>
        /// This constant represents the default slant angle of <see cref="C1GaugeShape"/>.
        /// </summary>
        internal const double Shape_DefaultSlantAngle = 0.0;

        /// <summary>
        /// This constant represents the default scale of <see cref="C1GaugeViewport"/>.
        /// </summary>
        internal const double Viewport_DefaultScale = 1.0;

        /// <summary>
        /// This constant represents the default translate of <see cref="C1GaugeViewport"/>.
        /// </summary>
        internal const double Viewport_DefaultTranslate = 0.0;

        /// <summary>
        /// This constant represents the default length of all RadialPointers/RadialMarks.
        /// </summary>
        internal const double RadialPointer_DefaultLength = 90.0;

        /// <summary>
        /// This constant represents the default offset of all RadialPointers.
        /// </summary>
        internal const double RadialPointer_DefaultOffset = -20.0;

        /// <summary>
        /// This constant represents the default length of all LinearPointers.
        /// </summary>
        internal const double LinearPointer_DefaultLength = 20.0;

        /// <summary>
        /// This constant represents the default offset of all LinearPointers.
        /// </summary>
        internal const double LinearPointer_DefaultOffset = 10.0;

        /// <summary>
        /// This constant represents the default length of all RadialMarks/LinearMarks.
        /// </summary>
        internal const double Mark_DefaultLength = 14.0;

        /// <summary>
        /// This constant represents the default location of <see cref="C1GaugeMark"/>.
        /// </summary>
        internal const double Mark_DefaultLocation = 85.0;

        /// <summary>
        /// This constant represents the default width of all RadialMarks/LinearMarks.
        /// </summary>
        internal const double Mark_DefaultWidth = 5.0;

        /// <summary>
        /// This constant represents step of the angle
        /// </summary>
        internal const int AngleInterval = 5;

        /// <summary>
        /// This constant is used to limit count of mark.
        /// </summary>
        internal const int MarkCountLimit = 10000;

        /// <summary>
        /// This constant represents the offset of the angle.
        /// When GDI draws a arc, it takes Right-Zero-Clockwise as princinple.
        /// While for angle, it takes Down-Zero-Clockwise as princinple, with this
        /// to convert the princinple of angle to that of GDI.
        /// </summary>
        internal const double AngleOffset = 270.0;

        /// <summary>
        /// This constant represents the near to negative infinity.
        /// </summary>
        internal const double DoubleNearToNegativeInfinity = -1E+33;

        /// <summary>
        /// This Constant represents the precision of double comparision.
        /// </summary>
        internal const double DoublePrecision = 0.00000000001;

        /// <summary>
        /// This constant represents the coefficient which can convert angle from 
        /// Radians to Degrees.
        /// </summary>
        internal const double ToDegreesCoeff = 180 / Math.PI;

        /// <summary>
        /// This constant represents the coefficient which can convert angle from 
        /// Degrees to Radians.
        /// </summary>
        internal const double ToRadiansCoeff = Math.PI / 180;

        /// <summary>
        /// This constant represents Math.PI / 2
        /// </summary>
        internal const double PiD2 = Math.PI / 2.0;

        /// <summary>
        /// This constant represents 2 * Math.PI
        /// </summary>
        internal const double PiM2 = Math.PI * 2.0;

        /// <summary>
        /// This constant represents the MinimumFontSize
        /// </summary>
        internal const float MinimumFontSize = 0.1f;

        /// <summary>
        /// Default hover highlight: a 50% hatch drawn between the two colors below at 0.6 opacity.
        /// </summary>
        internal const C1GaugeHatchStyle DefaultHotHatchStyle = C1GaugeHatchStyle.Percent50;
        internal const double DefaultHotOpacity = 0.6;
        /// <summary>
        /// Color values cannot be compile-time constants, so these are static readonly fields.
        /// </summary>
        internal static readonly Color DefaultHotColor1 = Color.Yellow;
        internal static readonly Color DefaultHotColor2 = Color.Fuchsia;
    }
}
