// The conversions to and from device pixels as the WPF report engine (037) calls them, without units: the report
// measures in twips (as 095's added/Model/Part090.Measurement.cs gives them to the WinForms report).
using BELVIVAN.Document.Util;

namespace BELVIVAN.Document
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
