/*
 * Turns a GeoRSS document, given as an RSS or Atom feed, into a list of geometry records, each
 * pairing one shape with the title, link and description text of the element it came from. Read
 * loads the whole stream as text and passes it to ReadImpl. ReadImpl picks out the items, builds a
 * list of geometry readers for the namespace prefixes declared on the root, and asks those readers
 * in turn for each item's shape. The nested reader classes share a base that holds the namespace
 * they search, and they use the static helpers ReadPoint, ReadPoints and ReadDoubles, which read
 * coordinate text latitude first. An item yields at most one record, taken from the first reader
 * that finds a shape.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;

namespace C1.FlexMap
{
    /// <summary>
    /// Provides methods for reading data from GeoRSS source.
    /// </summary>
    public static class GeoRssReader
    {
        /// <summary>
        /// Local names of the three text children copied into every record; they are used both as
        /// the field names and as the keys into the record data.
        /// </summary>
        const string c_Title = "title";
        const string c_Link = "link";
        const string c_Description = "description";

        /// <summary>
        /// Reads data from the specified stream.
        /// </summary>
        /// <param name="stream">Source stream.</param>
        /// <returns>Collection of <see cref="GeoGeometryRecord"/> objects read from source.</returns>
        public static List<GeoGeometryRecord> Read(Stream stream)
        {
            // Disposing the reader at the end of the block also closes the caller's stream.
            using (var reader = new StreamReader(stream))
            {
                var xml = reader.ReadToEnd();
                return ReadImpl(xml);
            }
        }

        /// <summary>
        /// Builds records in this order: an optional record for a georss:where directly under the
        /// root, then at most one record per item in document order. A root that is neither rss nor
        /// feed gives no items, so only that first record can appear.
        /// </summary>
        static List<GeoGeometryRecord> ReadImpl(string s)
        {
            // See http://georss.org/

            var records = new List<GeoGeometryRecord>();

            // XElement.Parse throws on text that is not well-formed XML; nothing here catches it,
            // so the exception reaches the caller of Read.
            var doc = XElement.Parse(s);
            var dns = doc.GetDefaultNamespace();

            // get items

            IEnumerable<XElement> items = Enumerable.Empty<XElement>();

            // Roots are matched in the document's default namespace. RSS channels and items are
            // then looked up with no namespace, while Atom entries use the default namespace.
            if (doc.Name == dns + "rss")
            {
                // rss/channel/item
                items = doc.Descendants("channel").Descendants("item");
            }
            else if (doc.Name == dns + "feed")
            {
                // atom
                items = doc.Descendants(dns + "entry");
            }

            // create supported elements

            var nsrss = doc.GetNamespaceOfPrefix("georss");
            // Prefixes are resolved on the root element, so geo markup whose prefix is declared
            // only lower in the tree is not recognised.
            var nsgeo = doc.GetNamespaceOfPrefix("geo");
            var nsgml = doc.GetNamespaceOfPrefix("gml");

            // Order in this list is the order of trial for each item, and the loop below stops at
            // the first reader that returns a shape. An item carrying both georss:point and
            // geo:lat/long is therefore read by the georss reader.
            var supported = new List<GeoRssElement>();

            if (nsrss != null)
            {
                supported.Add(new GeoRssPoint(nsrss));
                supported.Add(new GeoRssLine(nsrss));
                supported.Add(new GeoRssPolygon(nsrss));
                supported.Add(new GeoRssBox(nsrss));
                supported.Add(new GeoRssCircle(nsrss));
            }

            if (nsgeo != null)
            {
                supported.Add(new GeoLatLon(nsgeo));
            }

            if (nsgml != null)
            {
                supported.Add(new GmlPolygon(nsgml));
                supported.Add(new GmlPoint(nsgml));
                supported.Add(new GmlLineString(nsgml));
                supported.Add(new GmlEnvelope(nsgml));
            }

            // define fields   

            var fields = new List<IGeoGeometryRecordField>
            {
                new GeoGeometryRecordField(c_Title, GeoGeometryRecordFieldType.String),
                new GeoGeometryRecordField(c_Link, GeoGeometryRecordFieldType.String),
                new GeoGeometryRecordField(c_Description, GeoGeometryRecordFieldType.String)
            };

            // special case: georss:element in rss element (not in item)

            if (nsrss != null && nsgml != null)
            {
                // The where reader is used twice: once here against the root element, and, because
                // it is added to the list, as the last reader tried for each item.
                var where = new GeoRssWhere(nsrss, nsgml);
                supported.Add(where);

                // Title, link and description for this record come from direct children of the
                // root element itself.
                var data = ReadRssElements(doc, dns);
                data.Fields = fields;

                var geometry = where.Read(doc);
                if (geometry != null)
                {
                    records.Add(new GeoGeometryRecord(geometry, data));
                }
            }

            // items

            foreach (var item in items)
            {
                // A fresh data object is made per item; an item missing one of the three children
                // just leaves that key unset.
                var data = ReadRssElements(item, dns);
                data.Fields = fields;

                foreach (var element in supported)
                {
                    var geometry = element.Read(item);
                    if (geometry != null)
                    {
                        records.Add(new GeoGeometryRecord(geometry, data));
                        // Stopping here keeps one record per item even when several readers would
                        // match.
                        break;
                    }
                }
            }

            return records;
        }

        /// <summary>
        /// Fills the three text keys from direct children of el in the default namespace; the order
        /// of the calls does not matter, because each call writes its own key.
        /// </summary>
        static GeoGeometryRecordData ReadRssElements(XElement el, XNamespace dns)
        {
            var data = new GeoGeometryRecordData();
            ReadElement(el, dns, c_Title, data);
            ReadElement(el, dns, c_Link, data);
            ReadElement(el, dns, c_Description, data);
            return data;
        }

        /// <summary>
        /// Only a direct child with the exact namespace and local name counts. Its Value is the
        /// joined text of all its descendant nodes, so markup inside the child is flattened to
        /// text.
        /// </summary>
        static void ReadElement(XElement el, XNamespace dns, string name, GeoGeometryRecordData data)
        {
            var child = el.Element(dns + name);
            if (child == null)
                return;
            data[name] = child.Value;
        }

        /// <summary>
        /// Reads one "lat lon" pair and returns a point whose X is longitude and Y is latitude; for
        /// example, "45.5 -122.6" gives X = -122.6 and Y = 45.5. Numbers past the second are
        /// ignored. Empty text or a single number gives null, and non-numeric text makes
        /// double.Parse throw a FormatException.
        /// </summary>
        static GeoPoint ReadPoint(string s)
        {
            GeoPoint point = null;

            if (!string.IsNullOrEmpty(s))
            {
                // Splitting on whitespace and comma while removing empty entries means "45.5,
                // -122.6" yields just the two numbers.
                var items = s.Split(new char[] { ' ', ',', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                if (items.Length >= 2)
                {
                    point = new GeoPoint(
                        double.Parse(items[1], CultureInfo.InvariantCulture),
                        double.Parse(items[0], CultureInfo.InvariantCulture));
                }
            }

            return point;
        }

        /// <summary>
        /// Returns every number in the text in order, with commas counting as separators. Null or
        /// empty text gives an empty list rather than null, and any token that is not a number
        /// makes double.Parse throw.
        /// </summary>
        static List<double> ReadDoubles(string s)
        {
            var list = new List<double>();

            if (!string.IsNullOrEmpty(s))
            {
                s = s.Replace(',', ' ');

                // An empty separator array makes Split break on whitespace characters, so tabs and
                // line breaks between values work as well as spaces.
                var items = s.Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
                var count = items.Length;

                if (count > 0)
                {
                    for (var i = 0; i < count; i++)
                    {
                        list.Add(double.Parse(items[i], CultureInfo.InvariantCulture));
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Reads a flat run of numbers as latitude-longitude pairs and returns points as
        /// (longitude, latitude). For "45 -122 46 -121", count is 2 and the points are (-122, 45)
        /// and (-121, 46); a trailing odd number is dropped. Fewer than two numbers, or empty text,
        /// gives null, which the callers treat as no shape.
        /// </summary>
        static List<GeoPoint> ReadPoints(string s)
        {
            List<GeoPoint> points = null;

            if (!string.IsNullOrEmpty(s))
            {
                s = s.Replace(',', ' ');

                var items = s.Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
                var count = items.Length / 2;

                if (count > 0)
                {
                    points = new List<GeoPoint>();
                    for (var i = 0; i < count; i++)
                    {
                        points.Add(new GeoPoint(
                            double.Parse(items[i * 2 + 1], CultureInfo.InvariantCulture),
                            double.Parse(items[i * 2], CultureInfo.InvariantCulture)));
                    }
                }
            }

            return points;
        }

        /// <summary>
        /// Base for every geometry reader. Each one looks for its own child element of the item, or
        /// of the where element, in the namespace given at construction. It returns a shape, or
        /// null when that child is absent or unusable.
        /// </summary>
        abstract class GeoRssElement
        {
            readonly XNamespace _geons;

            public abstract GeoGeometry Read(XElement el);

            protected GeoRssElement(XNamespace geons)
            {
                _geons = geons;
            }

            protected XNamespace GeoNs
            {
                get
                {
                    return _geons;
                }
            }
        }

        /// <summary>
        /// georss:point holds one "lat lon" pair.
        /// </summary>
        class GeoRssPoint : GeoRssElement
        {
            public GeoRssPoint(XNamespace nsgeo)
                : base(nsgeo)
            {
            }

            public override GeoGeometry Read(XElement el)
            {
                var child = el.Element(GeoNs + "point");
                if (child != null)
                {
                    return ReadPoint(child.Value);
                }

                return null;
            }
        }

        /// <summary>
        /// georss:line holds a run of pairs, read in order into a line string.
        /// </summary>
        class GeoRssLine : GeoRssElement
        {
            public GeoRssLine(XNamespace nsgeo)
                : base(nsgeo)
            {
            }

            public override GeoGeometry Read(XElement el)
            {
                var child = el.Element(GeoNs + "line");
                if (child != null)
                {
                    var points = ReadPoints(child.Value);
                    if (points != null)
                    {
                        return new GeoLineString(points);
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// georss:polygon holds the pairs of a single ring, passed on as given; no closing point is
        /// added here.
        /// </summary>
        class GeoRssPolygon : GeoRssElement
        {
            public GeoRssPolygon(XNamespace nsgeo)
                : base(nsgeo)
            {
            }

            public override GeoGeometry Read(XElement el)
            {
                var child = el.Element(GeoNs + "polygon");
                if (child != null)
                {
                    var points = ReadPoints(child.Value);
                    if (points != null)
                    {
                        var ring = new GeoLinearRing(points);
                        return new GeoPolygon(new List<GeoLinearRing> { ring });
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// georss:box holds two pairs, lower corner then upper corner, which are expanded into a
        /// four-corner ring.
        /// </summary>
        class GeoRssBox : GeoRssElement
        {
            public GeoRssBox(XNamespace nsgeo)
                : base(nsgeo)
            {
            }

            public override GeoGeometry Read(XElement el)
            {
                var child = el.Element(GeoNs + "box");
                if (child != null)
                {
                    var points = ReadPoints(child.Value);
                    if (points != null)
                    {
                        // Corners run counter-clockwise from the lower corner: for "42 -71 43 -69"
                        // the ring is (-71, 42), (-69, 42), (-69, 43), (-71, 43).
                        var ring = new GeoLinearRing(new List<GeoPoint>
                        {
                            points[0],
                            new GeoPoint(points[1].X, points[0].Y), // lower right
                            points[1],
                            new GeoPoint(points[0].X, points[1].Y)  // upper left
                        });

                        return new GeoPolygon(new List<GeoLinearRing> { ring });
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// georss:circle holds "lat lon radius", with the radius in metres, and is approximated by
        /// a ring of Npts points around the centre.
        /// </summary>
        class GeoRssCircle : GeoRssElement
        {
            const int Npts = 100;

            public GeoRssCircle(XNamespace nsgeo)
                : base(nsgeo)
            {
            }

            /// <summary>
            /// Returns the point reached by travelling radius kilometres from the centre along a
            /// great circle on a sphere of radius ER, setting out at bearing angle in radians,
            /// where 0 is due north and π/2 due east. Centre and result are in degrees, with X as
            /// longitude.
            /// </summary>
            static GeoPoint CalcPoint(double centerX, double centerY, double radius, double angle)
            {
                // http://www.movable-type.co.uk/scripts/latlong.html

                centerX *= Math.PI / 180;
                centerY *= Math.PI / 180;

                var ER = 6371; // earth's mean radius in km
                // radius / ER is the angular distance in radians; a 1 km radius gives about
                // 0.000157 rad, roughly 0.009 degrees.
                var latA = Math.Asin(Math.Sin(centerY) * Math.Cos(radius / ER) + Math.Cos(centerY) * Math.Sin(radius / ER) * Math.Cos(angle));
                var lonA = centerX + Math.Atan2(Math.Sin(angle) * Math.Sin(radius / ER) * Math.Cos(centerY), Math.Cos(radius / ER) - Math.Sin(centerY) * Math.Sin(latA));
                // Shifts longitude by π, takes the remainder of a full turn, then shifts back, so
                // a value just past +π wraps to just past -π.
                lonA = (lonA + Math.PI) % (Math.PI * 2) - Math.PI;

                return new GeoPoint(lonA * 180 / Math.PI, latA * 180 / Math.PI);
            }

            public override GeoGeometry Read(XElement el)
            {
                var child = el.Element(GeoNs + "circle");
                if (child != null)
                {
                    var parts = ReadDoubles(child.Value);
                    // Anything other than exactly three numbers gives null, while non-numeric text
                    // throws inside ReadDoubles.
                    if (parts != null && parts.Count == 3)
                    {
                        // The radius is converted from metres to kilometres to match ER; a value
                        // of 500 becomes 0.5.
                        var radius = 1e-3 * parts[2]; // in km
                        // With a step of π/50, the 100 bearings run from 0 to 99π/50, going round
                        // once without repeating the start point. The step is fixed rather than
                        // derived from Npts, so the two must change together for the ring to stay
                        // one full turn.
                        var step = Math.PI / 50;

                        var points = new List<GeoPoint>();
                        for (var i = 0; i < Npts; i++)
                        {
                            // parts[0] is latitude and parts[1] is longitude, so CalcPoint gets
                            // the centre as x = longitude, y = latitude.
                            points.Add(CalcPoint(parts[1], parts[0], radius, i * step));
                        }

                        var ring = new GeoLinearRing(points);
                        return new GeoPolygon(new List<GeoLinearRing> { ring });
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// georss:where
        /// </summary>
        class GeoRssWhere : GeoRssElement
        {
            /// <summary>
            /// GML readers tried inside georss:where in the order polygon, point, line string,
            /// envelope; the first shape found is returned.
            /// </summary>
            readonly List<GeoRssElement> _supported;

            public GeoRssWhere(XNamespace nsrss, XNamespace nsgml)
                : base(nsrss)
            {
                _supported = new List<GeoRssElement>{
                    new GmlPolygon(nsgml),
                    new GmlPoint(nsgml),
                    new GmlLineString(nsgml),
                    new GmlEnvelope(nsgml)
                };
            }

            public override GeoGeometry Read(XElement el)
            {
                // Only a direct where child of el is examined, and the GML element must be a
                // direct child of where.
                var child = el.Element(GeoNs + "where");
                if (child != null)
                {
                    foreach (var gml in _supported)
                    {
                        var geometry = gml.Read(child);
                        if (geometry != null)
                        {
                            return geometry;
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Reads the W3C geo vocabulary, in which latitude and longitude sit in separate lat and
        /// long elements.
        /// </summary>
        class GeoLatLon : GeoRssElement
        {
            public GeoLatLon(XNamespace nsgeo)
                : base(nsgeo)
            {
            }

            public override GeoGeometry Read(XElement el)
            {
                var elat = el.Element(GeoNs + "lat");
                var elon = el.Element(GeoNs + "long");
                // Both elements must be present, or the result is null; text that is not a number
                // makes double.Parse throw.
                if (elat != null && elon != null)
                {
                    // Longitude goes to X and latitude to Y, matching ReadPoint.
                    return new GeoPoint(
                        double.Parse(elon.Value, CultureInfo.InvariantCulture),
                        double.Parse(elat.Value, CultureInfo.InvariantCulture));
                }

                return null;
            }
        }

        /// <summary>
        /// gml:Point
        /// </summary>
        class GmlPoint : GeoRssElement
        {
            public GmlPoint(XNamespace nsgeo)
                : base(nsgeo)
            {
            }

            /// <summary>
            /// Expects a Point with a pos child holding "lat lon"; a Point without pos gives null.
            /// </summary>
            public override GeoGeometry Read(XElement el)
            {
                var child = el.Element(GeoNs + "Point");
                if (child != null)
                {
                    var pos = child.Element(GeoNs + "pos");
                    if (pos != null)
                    {
                        return ReadPoint(pos.Value);
                    }
                }

                return null;
            }
        }

        class GmlPolygon : GeoRssElement
        {
            public GmlPolygon(XNamespace nsgeo)
                : base(nsgeo)
            {
            }

            /// <summary>
            /// Follows Polygon, exterior, LinearRing and posList, each a direct child in the GML
            /// namespace, and a break anywhere in that chain gives null. Only the exterior ring is
            /// read, so holes described by interior elements are left out.
            /// </summary>
            public override GeoGeometry Read(XElement el)
            {
                var child = el.Element(GeoNs + "Polygon");
                if (child != null)
                {
                    var ext = child.Element(GeoNs + "exterior");
                    if (ext != null)
                    {
                        var ring = ext.Element(GeoNs + "LinearRing");
                        if (ring != null)
                        {
                            var pos = ring.Element(GeoNs + "posList");
                            if (pos != null)
                            {
                                var points = ReadPoints(pos.Value);
                                if (points != null)
                                {
                                    var ring2 = new GeoLinearRing(points);
                                    return new GeoPolygon(new List<GeoLinearRing> { ring2 });
                                }
                            }
                        }
                    }
                }

                return null;
            }
        }

        class GmlLineString : GeoRssElement
        {
            public GmlLineString(XNamespace nsgeo)
                : base(nsgeo)
            {
            }

            /// <summary>
            /// The coordinates come from a posList child of "lat lon" pairs.
            /// </summary>
            public override GeoGeometry Read(XElement el)
            {
                var child = el.Element(GeoNs + "LineString");
                if (child != null)
                {
                    var pos = child.Element(GeoNs + "posList");
                    if (pos != null)
                    {
                        var points = ReadPoints(pos.Value);
                        if (points != null)
                        {
                            return new GeoLineString(points);
                        }
                    }
                }

                return null;
            }
        }

        class GmlEnvelope : GeoRssElement
        {
            public GmlEnvelope(XNamespace nsgeo)
                : base(nsgeo)
            {
            }

            /// <summary>
            /// Each corner is read with ReadPoint, and the same four-corner ring as in GeoRssBox is
            /// built from them, starting at lowerCorner.
            /// </summary>
            public override GeoGeometry Read(XElement el)
            {
                var child = el.Element(GeoNs + "Envelope");
                if (child != null)
                {
                    var lower = child.Element(GeoNs + "lowerCorner");
                    var upper = child.Element(GeoNs + "upperCorner");
                    if (lower != null && upper != null)
                    {
                        var il = ReadPoint(lower.Value);
                        var iu = ReadPoint(upper.Value);

                        var ring = new GeoLinearRing(new List<GeoPoint>
                        {
                            il,
                            new GeoPoint(iu.X, il.Y), // lower right
                            iu,
                            new GeoPoint(il.X, iu.Y)  // upper left
                        });

                        return new GeoPolygon(new List<GeoLinearRing> { ring });
                    }
                }

                return null;
            }
        }
    }
}
