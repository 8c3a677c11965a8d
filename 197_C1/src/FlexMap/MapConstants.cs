/*
 * Gathers numeric constants for map scaling and unit conversion. XPerKilometer values convert
 * kilometers into unit X, MetersPerX values convert unit X into meters, and XPerMile values
 * convert miles into unit X.
 */
namespace C1.FlexMap
{
  internal class MapConstants
  {
    public const double SimplizeRatio = 1.5;
    public const int TwipsPerPoint = 20;
    public const float KilometersToMiles = 0.621F;

    /// <summary>
    /// Stored as float. This whole value fits exactly in single precision, but the fractional
    /// factors below are rounded.
    /// </summary>
    public const float EarthRadius = 6378137.0F;
    public const float MillimetersPerKilometer = 1000000.0F;
    public const float CentimetersPerKilometer = 100000.0F;
    public const float DecimetersPerKilometer = 10000.0F;
    public const float MetersPerKilometer = 1000.0F;
    public const float KilometersPerKilometer = 1.0F;
    public const float MetersPerMillimeter = 0.001F;
    public const float MetersPerCentimeter = 0.01F;
    public const float MetersPerDecimeter = 0.1F;
    public const float MetersPerMeter = 1.0F;
    public const float InchesPerMile = 63360.0F;
    public const float FeetPerMile = 5280.0F;
    public const float FathsPerMile = 880.0F;
    public const float YardsPerMile = 1760.0F;
    public const float FurlongsPerMile = 8.0F;
    public const float MilesPerMile = 1.0F;
    public const float MetersPerInch = 0.0254F;
    public const float MetersPerFoot = 0.3048F;
    public const float MetersPerYard = 0.9144F;
    public const float MetersPerFath = 1.8288F;
    public const float MetersPerFurlong = 201.17F;
    public const float MetersPerMile = 1609.344F;
    public const float KilometersPerMeter = 0.001F;
    /// <summary>
    /// Evaluated at compile time as a constant expression.
    /// </summary>
    public const float MilesPerFoot = 1.0F / 5280.0F;
  }
}
