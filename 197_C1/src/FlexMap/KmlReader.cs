/*
 * Turns KML text, or the first .kml entry of a KMZ zip archive, into a list of GeoGeometryRecord
 * objects, up to one per geometry kind found in each placemark. Read unpacks the archive and loads
 * the whole text. ReadImpl parses it once into an XElement tree and collects three things: the
 * placemark element names, a style lookup keyed by id, and the typed data fields declared in
 * Schema elements. ReadPlacemarks then walks every matching element. It builds each record's
 * attribute data through GetRecordData and ApplyStyle, and its shapes through the TryRead methods,
 * which recurse into MultiGeometry. The helpers are static and share no state beyond the
 * collections ReadImpl passes down.
 */
namespace C1.FlexMap
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using C1.Zip;

    /// <summary>
    /// Provides methods for reading KML data from a <see cref="Stream"/>.
    /// </summary>
    public static class KmlReader
    {
        #region Predefined parameters

        /// <summary>
        /// Defines a predefined field name for read features 'Name' property.
        /// </summary>
        public const string ItemName = "name";

        /// <summary>
        /// Defines a predefined field name for read features fill color.
        /// </summary>
        public const string StyleFillColor = "style-fillcolor";

        /// <summary>
        /// Defines a predefined field name for read features stroke color.
        /// </summary>
        public const string StyleStrokeColor = "style-strokecolor";

        #endregion Predefined parameters

        #region Public members

        /// <summary>
        /// Reads KML version of a <see cref="GeoSpatialRecords"/> from a specified <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">The <see cref="Stream"/> to read.</param>
        /// <returns>A collection of <see cref="GeoGeometryRecord"/>.</returns>
        public static IEnumerable<GeoGeometryRecord> Read(Stream stream)
        {
            // Detection needs a seekable stream, so a KMZ archive given as a non-seekable stream
            // is read as plain text.
            if (stream.CanSeek && C1ZipFile.IsZipFile(stream))
            {
                // KMZ (.kmz) file is a zipped format of KML (.kml) file, it is extracted here.

                var zipFile = new C1ZipFile(stream);
                // Only the first entry whose name ends in .kml, compared without case, is used and
                // other entries are ignored; if none matches, the stream variable is left as it
                // was.
                foreach (var entry in zipFile.Entries)
                {
                    if (entry.FileName.EndsWith(".kml", StringComparison.OrdinalIgnoreCase))
                    {
                        // Reassigning stream makes the rest of the method read the entry's text
                        // instead of the archive bytes.
                        stream = entry.OpenReader();
                        break;
                    }
                }
            }

            // Disposing the reader at the end of the method also disposes the stream it wraps,
            // whether that is the caller's stream or the archive entry reader.
            using var reader = new StreamReader(stream);
            var content = reader.ReadToEnd();

            // The whole document is held in memory as one string, and the result list is built in
            // full before Read returns.
            return ReadImpl(content);
        }

        #endregion Public members

        #region Private members

        /// <summary>
        /// Reads the KML version of a <see cref="GeoSpatialRecords"/>
        /// from a string representation of an XML version of GeoSpatialRecords.
        /// </summary>
        /// <param name="s">The XML string.</param>
        /// <returns><see cref="GeoSpatialRecords"/>.</returns>
        private static List<GeoGeometryRecord> ReadImpl(string s)
        {
            // Parse throws on malformed XML; the root's default namespace is then prefixed to
            // every element name lookup, so documents with or without a declared default namespace
            // both match.
            XElement xdoc = XElement.Parse(s);
            XNamespace ns = xdoc.GetDefaultNamespace();

            // The list starts with Placemark and grows with custom element names from Schema
            // elements whose parent attribute is Placemark; for example, a Schema named "Park"
            // with parent Placemark makes Park elements read as placemarks too. Here and below,
            // only Document elements directly under the root are searched.
            var placeNames = new List<XName>
            {
                ns + "Placemark"
            };
            // For some reason descendants function does not work properly with XNamespace type,
            // but works perfectly fine when trying to find elements of inner element.
            placeNames.AddRange(xdoc.Elements(ns + "Document").Descendants(ns + "Schema")
                .Where(schema => (string)schema.Attribute("parent") == "Placemark")
                .Select(schema => (string)schema.Attribute(ItemName))
                .Select(field => ns + field));

            // Placemarks may not have a defined style or may use one of the avaliable styles (defined by id attribute).
            // It is required to associate placemark with one of the corresponding styles to get information.
            var styles = new Dictionary<string, XElement>();
            // Only Style elements with an id are stored; Dictionary.Add throws on a second Style
            // with the same id, which ends the whole read.
            foreach (var styl in xdoc.Elements(ns + "Document").Descendants(ns + "Style"))
            {
                var id = styl.Attribute("id");
                if(id != null)
                {
                    styles.Add(id.Value, styl);
                }
            }
            // Here is another hint, if placemark style is StyleMap type it
            // should get style with specified definition (e.g. normal, highlight).
            foreach (var styleMap in xdoc.Elements(ns + "Document").Descendants(ns + "StyleMap"))
            {
                // StyleMap ids go into the same dictionary, so a StyleMap whose id equals a Style
                // id replaces that style.
                var id = styleMap.Attribute("id");
                if (id != null && !string.IsNullOrEmpty(id.Value))
                {
                    // The loop stops at the first Pair that has a styleUrl, whether or not its
                    // target resolves, so only that Pair's style stands for the map; for a map
                    // listing normal before highlight, placemarks get the normal style.
                    var pairs = styleMap.Descendants(ns + "Pair");
                    foreach (var pair in pairs)
                    {
                        var styleUrl = pair.Element(ns + "styleUrl");
                        if (styleUrl != null)
                        {
                            XElement? mappedStyle;
                            // Only leading '#' characters are stripped, so "#poly" looks up
                            // "poly"; the target must be a Style or a StyleMap already handled
                            // earlier in this loop.
                            var key = styleUrl.Value.TrimStart('#');
                            if (!styles.TryGetValue(key, out mappedStyle))
                            {
                                break;
                            }
                            styles[id.Value] = mappedStyle;
                            break;
                        }
                    }
                }
            }

            // The name field always comes first and is typed as text; each SimpleField from any
            // Schema under the Document follows in document order, with String used when no type
            // attribute is given.
            var simpleFields = new List<KmlSimpleField> { new KmlSimpleField(ItemName, KmlDataType.String) };
            var simpleFieldsXml = xdoc.Elements(ns + "Document")
                .Descendants(ns + "Schema")
                .Descendants(ns + "SimpleField");
            foreach (var field in simpleFieldsXml)
            {
                // Every SimpleField is expected to carry a name attribute, since its Value is read
                // directly.
                var name = field.Attribute(ItemName).Value;
                var typeAttribute = field.Attribute("type");
                var type = typeAttribute == null ? KmlDataType.String : ConvertDataType(typeAttribute.Value);
                simpleFields.Add(new KmlSimpleField(name, type));
            }

            var geometryRecords = new List<GeoGeometryRecord>();
            // Names are passed as an array because ReadPlacemarks tests every element of the tree
            // against them.
            ReadPlacemarks(xdoc, geometryRecords, placeNames.ToArray(), simpleFields, styles);

            return geometryRecords;
        }

        /// <summary>
        /// Retrieves data from placemark element.
        /// Could be basic placemark name where arbitrary data is saved with format tag or in ExtendedData element.
        /// </summary>
        /// <param name="place">Placemark element.</param>
        /// <param name="simpleFields">All possible fields for this placemark.</param>
        /// <param name="styles">Style information for every placemark.</param>
        /// <returns>Placemark arbitrary data.</returns>
        private static GeoGeometryRecordData GetRecordData(XElement place, IEnumerable<KmlSimpleField> simpleFields, Dictionary<string, XElement> styles)
        {
            var data = new GeoGeometryRecordData();
            var ns = place.GetDefaultNamespace();

            // Placemark element may contain data directly from the element.
            foreach (var field in simpleFields)
            {
                // Each declared field is looked up as a direct child element of the placemark
                // named after the field; fields without such a child are left unset in data.
                var dataElem = place.Element(ns + field.Name);
                if (dataElem != null)
                {
                    // Values that fail conversion come back as raw text, so a field typed as
                    // numeric can still hold a string.
                    var value = ParseSimpleFieldValue(dataElem.Value, field.Type);
                    data[field.Name] = value;
                }
            }

            // Apply style if it is defined by styleUrl element.
            var styleUrlElem = place.Element(ns + "styleUrl");
            if (styleUrlElem != null)
            {
                var styleId = styleUrlElem.Value;
                // Only local references starting with '#' are resolved; any other styleUrl value
                // is ignored.
                if (styleId.StartsWith("#"))
                {
                    styleId = styleId.Substring(1);
                    if (styles.ContainsKey(styleId))
                    {
                        XElement? styleElem = styles[styleId];
                        if (styleElem != null)
                        {
                            ApplyStyle(ns, data, styleElem);
                        }
                    }
                }

            }
            // Apply style if available Style element.
            var styleElement = place.Element(ns + "Style");
            // The inline Style is applied after the shared one, so its colors override those from
            // styleUrl, while colors it lacks keep the shared values.
            if (styleElement != null)
            {
                ApplyStyle(ns, data, styleElement);
            }

            return data;
        }

        /// <summary>
        /// Copies the PolyStyle color into the fill key and the LineStyle color into the stroke key
        /// as raw text, without converting it; a missing or empty color leaves any value already in
        /// data untouched.
        /// </summary>
        private static void ApplyStyle(XNamespace ns, GeoGeometryRecordData data, XElement style)
        {
            var polyStyle = style.Element(ns + "PolyStyle");
            if (polyStyle != null)
            {
                var fillColor = GetColor(polyStyle);
                if (fillColor != null)
                {
                    data[StyleFillColor] = fillColor;
                }
            }

            var lineStyle = style.Element(ns + "LineStyle");
            if (lineStyle != null)
            {
                var strokeColor = GetColor(lineStyle);
                if (strokeColor != null)
                {
                    data[StyleStrokeColor] = strokeColor;
                }
            }
        }

        /// <summary>
        /// Gets color element in AABBGGRR format from specified element.
        /// </summary>
        /// <param name="pe">The element that contains color element.</param>
        private static string? GetColor(XElement pe)
        {
            var ns = pe.GetDefaultNamespace();
            var colorElem = pe.Element(ns + "color");
            if (colorElem != null)
            {
                var color = colorElem.Value;
                // Empty text counts as no color, so callers keep any value set earlier.
                if (!string.IsNullOrEmpty(color))
                {
                    return color;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads placemarks from the specified XML tree and adds to geometry records.
        /// </summary>
        /// <param name="xdoc">Root element of XML tree.</param>
        /// <param name="geometryRecords">List of geometry records.</param>
        /// <param name="names">List of Placemark element names.</param>
        /// <param name="simpleFields">Placemark data fields descrpitions.</param>
        /// <param name="styles">Available styles affecting placemarks.</param>
        private static void ReadPlacemarks(XElement xdoc, List<GeoGeometryRecord> geometryRecords, XName[] names, List<KmlSimpleField> simpleFields, Dictionary<string, XElement> styles)
        {
            var ns = xdoc.GetDefaultNamespace();
            // The tree is searched at any depth, including the root itself and placemarks nested
            // inside folders, and each element name is compared against the whole names array.
            var places = xdoc.DescendantsAndSelf().Where(place => names.Contains(place.Name));
            // One field list is built once and shared by every record's data.
            IList<IGeoGeometryRecordField> fields = GetRecordFields(simpleFields);

            foreach (var place in places)
            {
                var data = GetRecordData(place, simpleFields, styles);
                // The full field list is attached even when the placemark left some fields unset.
                data.Fields = fields;

                // Writes the placemark name as raw text, replacing any value GetRecordData stored
                // under that key.
                var itemNameElement = place.Element(ns + ItemName);
                if (itemNameElement != null)
                {
                    data[ItemName] = itemNameElement.Value;
                }

                // The sequence is lazy, so each OfType pass below reads the placemark's geometry
                // elements again.
                var geometries = TryReadGeometries(place, ns);

                // Geometries are grouped by kind, so a placemark yields up to three records
                // (polygons, then lines, then points) that share one data object. For example, two
                // Polygons and a Point inside a MultiGeometry give a GeoMultiPolygon record and a
                // GeoPoint record. A placemark with no readable geometry adds nothing.
                var multiPoly = geometries.OfType<GeoPolygon>().ToArray();
                if (multiPoly.Length > 1)
                {
                    geometryRecords.Add(new GeoGeometryRecord(new GeoMultiPolygon(multiPoly), data));
                }
                else if (multiPoly.Length == 1)
                {
                    geometryRecords.Add(new GeoGeometryRecord(multiPoly[0], data));
                }

                var multiLine = geometries.OfType<GeoLineString>().ToArray();
                if (multiLine.Length > 1)
                {
                    geometryRecords.Add(new GeoGeometryRecord(new GeoMultiLineString(multiLine), data));
                }
                else if (multiLine.Length == 1)
                {
                    geometryRecords.Add(new GeoGeometryRecord(multiLine[0], data));
                }

                // OfType also drops the null entries yielded for Point elements whose coordinates
                // are missing or do not parse.
                var multiPoint = geometries.OfType<GeoPoint>().ToArray();
                if (multiPoint.Length > 1)
                {
                    geometryRecords.Add(new GeoGeometryRecord(new GeoMultiPoint(multiPoint), data));
                }
                else if (multiPoint.Length == 1)
                {
                    geometryRecords.Add(new GeoGeometryRecord(multiPoint[0], data));
                }
            }
        }

        private static IList<IGeoGeometryRecordField> GetRecordFields(List<KmlSimpleField> simpleFields)
        {
            // The three predefined fields come first, then one field per declared simple field;
            // since simpleFields already begins with the name entry, name appears twice in the
            // result.
            var fields = new List<IGeoGeometryRecordField>
            {
                new GeoGeometryRecordField(ItemName, GeoGeometryRecordFieldType.String),
                new GeoGeometryRecordField(StyleFillColor, GeoGeometryRecordFieldType.String),
                new GeoGeometryRecordField(StyleStrokeColor, GeoGeometryRecordFieldType.String)
            };
            fields.AddRange(simpleFields.Select(f => (IGeoGeometryRecordField)new GeoGeometryRecordField(f.Name, ConvertDataType(f.Type))));
            return fields;
        }

        private static GeoGeometryRecordFieldType ConvertDataType(KmlDataType type)
        {
            // The vector types map to the scalar type that ParseSimpleFieldValue gives them;
            // Wstring, the shared string types and Icon fall through to String.
            switch (type)
            {
                case KmlDataType.Uint:
                    return GeoGeometryRecordFieldType.Long;
                case KmlDataType.Short:
                case KmlDataType.Ushort:
                    return GeoGeometryRecordFieldType.Integer;
                case KmlDataType.Float:
                case KmlDataType.Vec2f:
                    return GeoGeometryRecordFieldType.Float;
                case KmlDataType.Double:
                case KmlDataType.Vec3d:
                    return GeoGeometryRecordFieldType.Double;
                case KmlDataType.Bool:
                    return GeoGeometryRecordFieldType.Boolean;
                case KmlDataType.Icon:
                default:
                    return GeoGeometryRecordFieldType.String;
            }
        }

        private static IEnumerable<GeoGeometry> TryReadGeometries(XElement place, XNamespace ns)
        {
            // Yields points, line strings, polygons, then the contents of MultiGeometry children,
            // in that order; at each level only direct children of the given element are read.
            foreach (var point in TryReadPoints(place, ns))
            {
                yield return point;
            }
            foreach (var lineString in TryReadLineStrings(place, ns))
            {
                yield return lineString;
            }
            foreach (var poly in TryReadPolygons(place, ns))
            {
                yield return poly;
            }
            // Recursing through TryReadMultiGeomeries flattens MultiGeometry elements nested to
            // any depth into this one sequence.
            foreach (var multi in TryReadMultiGeomeries(place, ns))
            {
                yield return multi;
            }
        }

        private static IEnumerable<GeoGeometry> TryReadPoints(XElement place, XNamespace ns)
        {
            var points = place.Elements(ns + "Point");
            foreach (var point in points)
            {
                // GetPoint may return null, which is yielded as is and filtered out later by
                // OfType.
                yield return GetPoint(point);
            }
        }

        private static IEnumerable<GeoGeometry> TryReadLineStrings(XElement place, XNamespace ns)
        {
            var lines = place.Elements(ns + "LineString");
            foreach (var l in lines)
            {
                var points = GetPoints(l);
                // A LineString with no coordinates element, or with empty text, is skipped; one
                // whose tuples all fail to parse still yields a line with no points.
                if (points != null)
                {
                    yield return new GeoLineString(points);
                }
            }
        }

        private static IEnumerable<GeoGeometry> TryReadPolygons(XElement place, XNamespace ns)
        {
            var polygons = place.Elements(ns + "Polygon");
            foreach (var po in polygons)
            {
                yield return GetPolygon(po);
            }
        }

        private static IEnumerable<GeoGeometry> TryReadMultiGeomeries(XElement place, XNamespace ns)
        {
            var multiGeom = place.Elements(ns + "MultiGeometry");
            foreach (var mg in multiGeom)
            {
                foreach (var multi in TryReadGeometries(mg, ns))
                {
                    yield return multi;
                }
            }
        }

        private static GeoPolygon GetPolygon(XElement element)
        {
            // Rings are collected with the outer ring first, then the inner rings in document
            // order. If outerBoundaryIs is missing, the first ring is an inner one, and a polygon
            // with no readable rings is still returned with an empty ring list.
            var linearRings = new List<GeoLinearRing>();
            var ns = element.GetDefaultNamespace();
            var outerBorders = element.Element(ns + "outerBoundaryIs");
            if (outerBorders != null)
            {
                // Expecting to read outer borders based in KML reference.
                var linearRing = outerBorders.Element(ns + "LinearRing");
                if (linearRing != null)
                {
                    var points = GetPoints(linearRing);
                    if (points != null)
                    {
                        linearRings.Add(new GeoLinearRing(points));
                    }
                }
            }
            var innerBorders = element.Element(ns + "innerBoundaryIs");
            if (innerBorders != null)
            {
                // It is possible to have multiple inner borders in polygon.
                var innerRings = innerBorders.Elements(ns + "LinearRing");
                foreach (var linearRing in innerRings)
                {
                    if(linearRing != null)
                    {
                        var points = GetPoints(linearRing);
                        if (points != null)
                        {
                            linearRings.Add(new GeoLinearRing(points));
                        }
                    }
                }
            }
            return new GeoPolygon(linearRings);
        }

        private static KmlDataType ConvertDataType(string typeString)
        {
            // Matching trims and upper-cases the text, so " float " and "Float" both give Float;
            // any unknown type name falls back to String.
            switch (typeString.Trim().ToUpper())
            {
                case "UINT":
                    return KmlDataType.Uint;
                case "SHORT":
                    return KmlDataType.Short;
                case "USHORT":
                    return KmlDataType.Ushort;
                case "FLOAT":
                    return KmlDataType.Float;
                case "DOUBLE":
                    return KmlDataType.Double;
                case "BOOL":
                    return KmlDataType.Bool;
                case "STRING":
                    return KmlDataType.String;
                case "WSTRING":
                    return KmlDataType.Wstring;
                case "SHAREDSTRING":
                    return KmlDataType.SharedString;
                case "SHAREDWSTRING":
                    return KmlDataType.SharedWstring;
                case "VEC2F":
                    return KmlDataType.Vec2f;
                case "VEC3D":
                    return KmlDataType.Vec3d;
                case "ICON":
                    return KmlDataType.Icon;
                default:
                    return KmlDataType.String;
            }
        }

        private static object ParseSimpleFieldValue(string content, KmlDataType type)
        {
            // Any conversion exception returns the original text instead. For example, "-5" for a
            // uint field overflows and stays a string, and "1" for a bool field stays "1", because
            // only "True" or "False", in any case, convert.
            try
            {
                switch (type)
                {
                    case KmlDataType.Uint:
                        return Convert.ToUInt32(content, CultureInfo.InvariantCulture);
                    case KmlDataType.Short:
                        return Convert.ToInt16(content, CultureInfo.InvariantCulture);
                    case KmlDataType.Ushort:
                        return Convert.ToUInt16(content, CultureInfo.InvariantCulture);
                    case KmlDataType.Float:
                    case KmlDataType.Vec2f:
                        // Invariant culture fixes the decimal separator to '.', so "3.5" parses
                        // the same on any machine; vector types are read here as a single number.
                        return Convert.ToSingle(content, CultureInfo.InvariantCulture);
                    case KmlDataType.Double:
                    case KmlDataType.Vec3d:
                        return Convert.ToDouble(content, CultureInfo.InvariantCulture);
                    case KmlDataType.Bool:
                        return Convert.ToBoolean(content, CultureInfo.InvariantCulture);
                    case KmlDataType.String:
                    case KmlDataType.Wstring:
                    case KmlDataType.SharedString:
                    case KmlDataType.SharedWstring:
                    case KmlDataType.Icon:
                        return content;
                    default:
                        return content;
                }
            } 
            catch (Exception)
            {
                return content;
            }
        }

        /// <summary>
        /// Gets point from string of form: longitude,latitude[,altitude].
        /// </summary>
        /// <param name="pointStr">Point string.</param>
        private static GeoPoint? GetPointFromString(string pointStr)
        {
            if (string.IsNullOrEmpty(pointStr))
            {
                return null;
            }
            // The text is split on commas, so "-122.08,37.42,15" gives longitude -122.08, latitude
            // 37.42 and altitude 15; parts past the third are ignored.
            var parts = pointStr.Split(',');
            if (parts.Length >= 2 &&
                    double.TryParse(parts[0], NumberStyles.Number, CultureInfo.InvariantCulture, out var longitude) &&
                    double.TryParse(parts[1], NumberStyles.Number, CultureInfo.InvariantCulture, out var latitude))
            {
                // A missing, unparseable or zero altitude yields a two-dimensional point, so
                // "-122.08,37.42,0" and "-122.08,37.42" give the same result.
                if (parts.Length >= 3 &&
                    double.TryParse(parts[2], NumberStyles.Number, CultureInfo.InvariantCulture, out var altitude) &&
                    altitude != 0)
                {
                    return new GeoPoint(longitude, latitude, altitude, null);
                }
                else
                {
                    return new GeoPoint(longitude, latitude);
                }
            }
            // Fewer than two parts, or a longitude or latitude that is not a number, gives null.
            return null;
        }

        /// <summary>
        /// Retrieves Point from element.
        /// </summary>
        /// <param name="pe">The element that contains Point.</param>
        private static GeoPoint? GetPoint(XElement pe)
        {
            // Returns null when there is no coordinates child or when its text is not a valid
            // tuple.
            var coord = pe.Element(pe.GetDefaultNamespace() + "coordinates");
            if (coord != null)
            {
                return GetPointFromString(coord.Value);
            }
            return null;
        }

        /// <summary>
        /// Retrieves collecion of Points from element.
        /// </summary>
        /// <param name="el">The element that contains Points.</param>
        private static List<GeoPoint>? GetPoints(XElement el)
        {
            var coordinateSpan = el.Element(el.GetDefaultNamespace() + "coordinates");
            if (coordinateSpan != null)
            {
                var content = coordinateSpan.Value;
                if (!string.IsNullOrEmpty(content))
                {
                    // An empty separator array splits on any whitespace, so tuples must be
                    // separated by spaces or line breaks with no space inside a tuple. "1,2 3,4"
                    // gives two points, while "1, 2" splits into "1," and "2", and neither of
                    // these parses.
                    var pointStrs = content.Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
                    var count = pointStrs.Length;
                    var points = new List<GeoPoint>();
                    for (var i = 0; i < count; i++)
                    {
                        GeoPoint? p = GetPointFromString(pointStrs[i]);
                        // Tuples that do not parse are dropped, so the list can be shorter than
                        // the token count, or empty.
                        if(p != null)
                        {
                            points.Add(p);
                        }
                    }
                    return points;
                }
            }
            // Null is returned only when the coordinates element is absent or its text is empty,
            // which callers use to skip the shape.
            return null;
        }
        #endregion Private members

        /// <summary>
        /// Pairs a declared field name with its KML type; both values are set only by the
        /// constructor.
        /// </summary>
        private class KmlSimpleField
        {
            public KmlSimpleField(string name, KmlDataType type)
            {
                Name = name;
                Type = type;
            }
            public string Name { get; private set; }
            public KmlDataType Type { get; private set; }
        }

        /// <summary>
        /// The KML SimpleField type names, produced from text by the string overload of
        /// ConvertDataType, mapped to record field types by the other overload, and used by
        /// ParseSimpleFieldValue to pick a conversion.
        /// </summary>
        enum KmlDataType
        {
            Uint,
            Short,
            Ushort,
            Float,
            Double,
            Bool,
            String,
            Wstring,
            SharedString,
            SharedWstring,
            Vec2f,
            Vec3d,
            Icon
        }

    }
}
