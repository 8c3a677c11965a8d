using C1.Win.Map.Localization;
using System.ComponentModel;
#if !WPF
namespace C1
#else
namespace BELVIVAN
#endif
{
    namespace FlexMap
    {
        /// <summary>
        /// Represents the map unit.
        /// </summary>
        [TypeConverter(typeof(C1.Win.Map.Design.MapUnitConverter))]
        public class MapUnit : IMapUnit
        {
            private const string c_Millimeter = "Millimeter";
            private const string c_Centimeter = "Centimeter";
            private const string c_Decimeter = "Decimeter";
            private const string c_Meter = "Meter";
            private const string c_Kilometer = "Kilometer";
            private const string c_Inch = "Inch";
            private const string c_Foot = "Foot";
            private const string c_Yard = "Yard";
            private const string c_Fath = "Fath";
            private const string c_Furlong = "Furlong";
            private const string c_Mile = "Mile";
            private const string c_AbbrMillimeter = "mm";
            private const string c_AbbrCentimeter = "cm";
            private const string c_AbbrDecimeter = "dm";
            private const string c_AbbrMeter = "m";
            private const string c_AbbrKilometer = "km";
            private const string c_AbbrInch = "in";
            private const string c_AbbrFoot = "ft";
            private const string c_AbbrYard = "yd";
            private const string c_AbbrFath = "fa";
            private const string c_AbbrFurlong = "fu";
            private const string c_AbbrMile = "mi";

            /// <summary>
            /// Initializes a new instance of <see cref="MapUnit"/>.
            /// </summary>
            /// <param name="name">The name of this unit.</param>
            /// <param name="abbr">The abbreviation name of this unit.</param>
            /// <param name="metersPerUnit">Meters per unit.</param>
            public MapUnit(string name, string abbr, double metersPerUnit)
            {
                this.Name = name;
                this.Abbreviation = abbr;
                this.MetersPerUnit = metersPerUnit;
            }

            /// <summary>
            /// Gets the full name of this unit.
            /// </summary>
            [C1Description("MapUnit.Name", "Gets the full name of the unit.")]
            public string Name
            {
                get;
                private set;
            }

            /// <summary>
            /// Gets the abbreviation name of this unit.
            /// </summary>
            [C1Description("MapUnit.Abbreviation", "Gets the abbreviation name of the unit.")]
            public string Abbreviation
            {
                get;
                private set;
            }

            /// <summary>
            /// Gets the number of meters per unit.
            /// </summary>
            [C1Description("MapUnit.MetersPerUnit", "Gets the number of meters per unit.")]
            public double MetersPerUnit
            {
                get;
                private set;
            }

            /// <summary>
            /// Millimeter instance.
            /// </summary>
            public static IMapUnit Millimeter = new MapUnit(c_Millimeter, c_AbbrMillimeter, 1 / 1000f);

            /// <summary>
            /// Centimeter instance.
            /// </summary>
            public static IMapUnit Centimeter = new MapUnit(c_Centimeter, c_AbbrCentimeter, 1 / 100f);

            /// <summary>
            /// Decimeter instance.
            /// </summary>
            public static IMapUnit Decimeter = new MapUnit(c_Decimeter, c_AbbrDecimeter, 1 / 10f);

            /// <summary>
            /// Meter instance.
            /// </summary>
            public static IMapUnit Meter = new MapUnit(c_Meter, c_AbbrMeter, 1);

            /// <summary>
            /// Kilometer instance.
            /// </summary>
            public static IMapUnit Kilometer = new MapUnit(c_Kilometer, c_AbbrKilometer, 1000);

            /// <summary>
            /// Inch instance.
            /// </summary>
            public static IMapUnit Inch = new MapUnit(c_Inch, c_AbbrInch, 0.0254f);

            /// <summary>
            /// Foot instance.
            /// </summary>
            public static IMapUnit Foot = new MapUnit(c_Foot, c_AbbrFoot, 0.3048f);

            /// <summary>
            /// Yard instance.
            /// </summary>
            public static IMapUnit Yard = new MapUnit(c_Yard, c_AbbrYard, 0.9144f);

            /// <summary>
            /// Fath instance.
            /// </summary>
            public static IMapUnit Fath = new MapUnit(c_Fath, c_AbbrFath, 1.8288f);

            /// <summary>
            /// Furlong instance.
            /// </summary>
            public static IMapUnit Furlong = new MapUnit(c_Furlong, c_AbbrFurlong, 201.17f);

            /// <summary>
            /// Mile instance.
            /// </summary>
            public static IMapUnit Mile = new MapUnit(c_Mile, c_AbbrMile, 1609.344f);
        }
    }
}
