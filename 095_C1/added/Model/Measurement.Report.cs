// The conversions to and from device pixels as the report engine (090) calls them, without units: the report
// measures in twips.
using C1.Win.Document.Util;

namespace C1.Win.Document
{
    internal static partial class MeasurementExtensions
    {
        public static double ToPixelsX(this IC1TextMeasurementContext tmc, double valueTw)
        {
            return tmc.ToPixelsX(valueTw, UnitTypeEnum.Twip);
        }

        public static double ToPixelsY(this IC1TextMeasurementContext tmc, double valueTw)
        {
            return tmc.ToPixelsY(valueTw, UnitTypeEnum.Twip);
        }

        public static double FromPixelsX(this IC1TextMeasurementContext tmc, double value)
        {
            return tmc.FromPixelsX(value, UnitTypeEnum.Twip);
        }

        public static double FromPixelsY(this IC1TextMeasurementContext tmc, double value)
        {
            return tmc.FromPixelsY(value, UnitTypeEnum.Twip);
        }
    }
}
