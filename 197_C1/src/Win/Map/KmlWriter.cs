/*
 * Serializes map vector items into KML and writes it to a stream. Write turns each placemark,
 * polygon and polyline into a Placemark element through the Save helpers. Those helpers share
 * SaveStyles for colors and widths, and the Create helpers for coordinate text. An optional
 * callback can replace or drop each element before it goes under a single kml/Document root, and
 * the tree is built in memory and saved only at the end.
 */
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Globalization;
using System.Text;

using System.Xml;
using System.Xml.Linq;
using C1.FlexMap;

namespace C1.Win.Map
{
	/// <summary>
	/// Represents a kml writer.
	/// </summary>
	public static class KmlWriter
	{
		/// <summary>
		/// Default KML namespace, used when the caller passes a null or empty namespace.
		/// </summary>
		private const string defNameSpace = "http://earth.google.com/kml/2.1";
		
		/// <summary>
		/// Writes the KML-elements and properties to the specified stream.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <param name="vectors">The vectors.</param>
		/// <param name="nsp">The namespace.</param>
		/// <param name="saveElementCallback">The save element callback function.</param>
		public static void Write(Stream stream, IEnumerable<VectorItem> vectors, string nsp, SaveElementCallback saveElementCallback)
		{
			XNamespace ns = string.IsNullOrEmpty(nsp) ? defNameSpace : nsp;

			XDocument doc = new XDocument();

			XElement kml = new XElement(ns + "kml");
			XElement document = new XElement(ns + "Document");

			// An item of any other type leaves elt null, so it reaches the output only if the
			// callback returns an element for it.
			foreach (var v in vectors)
			{
				XElement elt = null;
				List<XElement> additElts = new List<XElement>();
				var pm = v as VectorPlacemark;
				if (pm != null)
				{
					elt = SavePlacemark(pm, ns);
				}
				else
				{
					var p = v as VectorPolygon;
					if (p != null)
					{
						// A multipolygon becomes one Placemark per member polygon in additElts
						// while elt stays null. The callback is therefore handed null for it, and
						// the parts are added after whatever the callback returns.
						if (p.Geometry is C1.FlexMap.GeoMultiPolygon)
						{
							foreach (var g in (p.Geometry as C1.FlexMap.GeoMultiPolygon).Geometries)
							{
								additElts.Add(SavePolygon(p, g as C1.FlexMap.GeoPolygon, ns));
							}
						}
						else
						{
							elt = SavePolygon(p, p.Geometry as C1.FlexMap.GeoPolygon, ns);
						}
					}
					else
					{
						var pl = v as VectorPolyline;
						if (pl != null)
						{
							elt = SavePolyline(pl, pl.Geometry as C1.FlexMap.GeoLineString, ns);
						}
					}
				}
				// Whatever the callback returns is what gets added; returning null drops the item.
				if (saveElementCallback != null)
				{
					elt = saveElementCallback(v, elt);
				}
				if (elt != null)
					document.Add(elt);
				foreach (var addElt in additElts)
				{
					document.Add(addElt);
				}
			}

			kml.Add(document);
			doc.Add(kml);
			// Disposing the writer flushes it, and the stream stays open because CloseOutput keeps
			// its default of false.
			using (XmlWriter xmlWriter = XmlWriter.Create(stream, new XmlWriterSettings() { Indent = true }))
			{
				doc.Save(xmlWriter);
			}
		}

		/// <summary>
		/// Tag becomes the optional name. Invariant culture keeps a period as the decimal
		/// separator, so X=10.5, Y=-3 gives "10.5,-3" on any locale.
		/// </summary>
		private static XElement SavePlacemark(VectorPlacemark pm, XNamespace ns)
		{
			XElement xel = new XElement(ns + "Placemark");
			if (pm.Tag != null)
			{
				xel.Add(new XElement(ns + "name", pm.Tag));
			}

			XElement coordinates = new XElement(ns + "coordinates", 
				string.Format(CultureInfo.InvariantCulture, "{0},{1}", 
				(pm.Geometry as C1.FlexMap.GeoPoint).X, 
				(pm.Geometry as C1.FlexMap.GeoPoint).Y));
			XElement point = new XElement(ns + "Point");
			point.Add(coordinates);

			xel.Add(point);

			SaveStyles(pm, xel, ns);

			return xel;
		}

		/// <summary>
		/// Each ring becomes its own Polygon with an outer boundary, and all of them sit in one
		/// Placemark.
		/// </summary>
		private static XElement SavePolygon(VectorItem vi, C1.FlexMap.GeoPolygon vp, XNamespace ns)
		{
			XElement xel = new XElement(ns + "Placemark");
			foreach (var r in vp.Rings)
			{
				xel.Add(CreatePolygon(r.Points, ns));
			}

			SaveStyles(vi, xel, ns);

			return xel;
		}

		private static XElement SavePolyline(VectorPolyline vi, C1.FlexMap.GeoLineString vp, XNamespace ns)
		{
			XElement xel = new XElement(ns + "Placemark");
			xel.Add(CreatePolyline(vp.Points, ns));
			SaveStyles(vi, xel, ns);

			return xel;
		}

		/// <summary>
		/// Each setting is written only when it is set. BackColor becomes the PolyStyle color,
		/// while the stroke color (when not Color.Empty) and a width above zero become LineStyle
		/// children. For example, width 2 with no colors gives Style/LineStyle/width "2". A Style
		/// left empty is not attached.
		/// </summary>
		private static void SaveStyles(VectorItem vect, XElement xel, XNamespace ns)
		{
			XElement xStyle = new XElement(ns + "Style");
			var c = vect.Style.BackColor;
			if (c != Color.Empty) {
				xStyle.Add(new XElement(ns + "PolyStyle", new XElement(ns + "color", ColorToString(c))));
			}

			c = vect.Style.Stroke.Color;
			double width = vect.Style.Stroke.Width;

			if (c != Color.Empty || width > 0) {
				var lineStyle = new XElement(ns + "LineStyle");
				if (c != Color.Empty)
				{
					lineStyle.Add(new XElement(ns + "color", ColorToString(c)));
				}
				if (width > 0)
				{
					lineStyle.Add(new XElement(ns + "width", width.ToString(CultureInfo.InvariantCulture)));
				}

				xStyle.Add(lineStyle);
			}


			if (!xStyle.IsEmpty)
			{
				xel.Add(xStyle);
			}
		}

		private static string ColorToString(Color clr)
		{
			// The bytes are in alpha, blue, green, red order. Opaque red (A=255, R=255) gives
			// ff0000ff. An alpha of 128 or more overflows int into a negative value, and "x" then
			// prints its two's-complement form, still eight hex digits. Leading zeros are
			// padded to eight digits.
			int val = (clr.A << 24) + (clr.B << 16) + (clr.G << 8) + (clr.R);
			return val.ToString("x8", CultureInfo.InvariantCulture);
		}

		private static XElement CreatePolyline(IEnumerable<C1.FlexMap.GeoPoint> pts, XNamespace ns)
		{
			var lineString = new XElement(ns + "LineString");
			lineString.Add(CreateCoordinates(pts, ns));

			return lineString;
		}

		private static XElement CreatePolygon(IEnumerable<C1.FlexMap.GeoPoint> pts, XNamespace ns)
		{
			XElement polygon = new XElement(ns + "Polygon");
			XElement outer = new XElement(ns + "outerBoundaryIs", 
				new XElement(ns + "LinearRing", CreateCoordinates(pts, ns)));

			polygon.Add(outer);
			return polygon;
		}

		/// <summary>
		/// Points (1.5,2) and (3,4) give "1.5,2,0 3,4,0 ", with zero altitude and a trailing space.
		/// An empty sequence gives an empty coordinates element.
		/// </summary>
		private static XElement CreateCoordinates(IEnumerable<C1.FlexMap.GeoPoint> pts, XNamespace ns)
		{
			StringBuilder sb = new StringBuilder();
			foreach (var pt in pts)
			{
				sb.AppendFormat(CultureInfo.InvariantCulture, "{0},{1},0 ", pt.X, pt.Y);
			}
			XElement coordinates = new XElement(ns + "coordinates", sb.ToString());
			return coordinates;
		}
	}
}
