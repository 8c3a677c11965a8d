// Written for the build: the angle conversion constants the gauge's drawing code uses and
// GaugeUtil.cs lacks.
using System;

namespace C1.Win.Gauge
{
    internal static partial class GaugeUtil
    {
        internal const double DegToRad = Math.PI / 180d;
        internal const double RADIAN = DegToRad;
        internal const double RadToDeg = 180d / Math.PI;
    }
}
