/*
 * Design-time designer for a C1Map that draws a dashed border and adds a smart-tag list with a
 * style reset and a vector file import. The import runs in two steps. LoadVectorFile() only sends
 * a notification carrying a file filter, and the handler for the same Map/LoadVectorFile name then
 * calls LoadVectorFile(string) with the chosen file. Shapefile or KML records become vector items
 * in a new layer. Map changes made from the list or the import are wrapped in component change
 * notifications.
 */
using C1.Util.Licensing;
using C1.Win.Map.Localization;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Design.Server.Designers.Generic;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using Microsoft.DotNet.DesignTools.Helpers;
using Microsoft.DotNet.DesignTools.Services;
using System.Linq;
using C1.FlexMap;
using C1.Win.Design.Protocol.Notifications.Map;

namespace C1.Win.Map.Design.Server.Designers
{
    internal class DalneRex : C1ControlDesigner
    {
        public override void Initialize(IComponent component)
        {
            // Map is set before base.Initialize, so it is already non-null for designer code that
            // runs during base initialization. A component that is not a C1Map throws
            // InvalidCastException.
            this.Map = (C1Map)component;
            base.Initialize(component);
        }

        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            // Runs only for a newly created control. Once the base defaults are applied, the map
            // is reset to its default style. A component that is not a C1Map is skipped.
            base.InitializeNewComponent(defaultValues);
            (Component as C1Map)?.ResetToDefaultStyle();
        }

        internal C1Map Map { get; private set; }

        protected override void OnPaintAdornments(PaintEventArgs pe)
        {
            base.OnPaintAdornments(pe);

            DrawBorder(pe.Graphics);
        }

        void DrawBorder(Graphics graphics)
        {
            var backColor = Control.BackColor;
            // Picks a color that contrasts with the background. A dark color (brightness under
            // 0.5, such as Black at 0) is lightened, and a light one such as White at 1.0 is
            // darkened.
            var color = backColor.GetBrightness() < 0.5
                ? ControlPaint.Light(backColor)
                : ControlPaint.Dark(backColor);

            var rect = Control.ClientRectangle;
            // DrawRectangle spans Width+1 by Height+1 pixels. A 200x100 client is therefore drawn
            // as 0..199 by 0..99, which keeps the right and bottom edges visible.
            rect.Width--;
            rect.Height--;

            using (var pen = new Pen(color))
            {
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                graphics.DrawRectangle(pen, rect);
            }
        }

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // The collection is rebuilt on every get, with the base lists first and the map
                // list appended.
                var list = new DesignerActionListCollection();
                list.AddRange(base.ActionLists);

                list.Add(new MapActionList(this));

                return list;
            }
        }

        internal class MapActionList : DesignerActionList
        {
            private readonly DalneRex _designer;
            private DesignerActionItemCollection _actions;

            public MapActionList(DalneRex designer) : base(designer.Component)
            {
                _designer = designer;
            }

            public override DesignerActionItemCollection GetSortedActionItems()
            {
                if (_actions == null)
                {
                    // Built once and then cached. Each item invokes the method named by nameof, so
                    // those public methods must keep their names. The final true also lists each
                    // command as a designer verb.
                    _actions = new DesignerActionItemCollection
                    {
                        new DesignerActionMethodItem(this, nameof(ResetToDefaultStyle), DesignStrings.ResetToDefaultStyle, "Behavior", true),
                        new DesignerActionMethodItem(this, nameof(LoadVectorFile), DesignStrings.LoadVectorFile, "Behavior", true),
                    };
                }

                return _actions;
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public void ResetToDefaultStyle()
            {
                _designer.ResetToDefaultStyle();
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public void LoadVectorFile()
            {
                _designer.LoadVectorFile();
            }
        }

        internal void ResetToDefaultStyle()
        {
            // A null member marks the whole component as changed. The changing call must come
            // before the mutation and the changed call after it.
            RaiseComponentChanging(null);
            Map.ResetToDefaultStyle();
            RaiseComponentChanged(null, null, null);
        }

        /// <summary>
        /// Shows no dialog here; the client receives the localized file filter and picks a file.
        /// Returns silently when the component, its site or the service is missing.
        /// </summary>
        internal void LoadVectorFile()
        {
            if (Component is null)
            {
                return;
            }

            var site = Component.Site;
            if (site is null)
            {
                return;
            }

            var service = site.GetRequiredService<INotificationService>();
            if (service is null)
            {
                return;
            }

            service.SendObjectNotification("Map/LoadVectorFile",
                Component, new LoadVectorFileNotification.Data(DesignStrings.VectorFileFilter));
        }

        internal (bool, string) LoadVectorFile(string fileName)
        {
            IEnumerable<VectorItem> vectors;
            try
            {
                // The check is case-sensitive. roads.shp goes to the shapefile reader, while
                // roads.SHP or any other name is read as KML.
                vectors = fileName.EndsWith(".shp")
                    ? LoadShpFile(fileName)
                    : LoadKmlFile(fileName);
            }
            catch (Exception exc)
            {
                // Exceptions from the reader calls reach the caller as false plus the full
                // exception text instead of being thrown.
                return (false, exc.ToString());
            }

            // The layer is named after the file without its folder, so C:\maps\roads.shp gives
            // roads.shp.
            var layer = new VectorLayer { Name = System.IO.Path.GetFileName(fileName) };
            foreach (var vector in vectors)
            {
                layer.Items.Add(vector);
            }

            RaiseComponentChanging(null);
            Map.Layers.Add(layer);
            RaiseComponentChanged(null, null, null);
            return (true, "");
        }

        IEnumerable<VectorItem> LoadShpFile(string filePath)
        {
            using (var shpFileStream = System.IO.File.OpenRead(filePath))
            {
                // The attribute table is optional: roads.shp pairs with roads.dbf in the same
                // folder. If that file cannot be opened, the reader gets null, which the using
                // below accepts without disposing anything.
                var dbfPath = System.IO.Path.ChangeExtension(filePath, ".dbf");
                System.IO.Stream dbfFileStream;
                try
                {
                    dbfFileStream = System.IO.File.OpenRead(dbfPath);
                }
                catch
                {
                    dbfFileStream = null;
                }
                using (dbfFileStream)
                {
                    return ShapeReader.Read(shpFileStream, dbfFileStream)
                        .Select(CreateVector);
                }
            }
        }

        IEnumerable<VectorItem> LoadKmlFile(string filePath)
        {
            using (var stream = System.IO.File.OpenRead(filePath))
            {
                return KmlReader.Read(stream)
                    .Select(record =>
                    {
                        var vector = CreateVector(record);
                        // A null vector means an unsupported geometry, and it is returned without
                        // styling.
                        if (vector != null)
                        {
                            // An empty or missing color leaves the default stroke or fill
                            // unchanged.
                            var strokeColor = record.Data["style-strokecolor"] as string;
                            var fillColor = record.Data["style-fillcolor"] as string;
                            if (!string.IsNullOrEmpty(strokeColor))
                            {
                                vector.Style.Stroke.Color = GetKmlStyleColor(strokeColor);
                            }
                            if (!string.IsNullOrEmpty(fillColor))
                            {
                                vector.Style.BackColor = GetKmlStyleColor(fillColor);
                            }
                            var name = record.Data["name"] as string;
                            // The record name becomes the Tag and, for placemarks, also the marker
                            // caption.
                            vector.Tag = name;
                            if (vector.Type == VectorType.Placemark)
                            {
                                ((VectorPlacemark)vector).Marker.Caption = name;
                            }
                        }
                        return vector;
                    });
            }
        }

        VectorItem CreateVector(GeoGeometryRecord record)
        {
            VectorItem vector;
            // Each multi-geometry maps to the vector type of its single form. Any other geometry
            // type yields null.
            switch (record.Geometry.Type)
            {
                case GeoGeometryType.Point:
                case GeoGeometryType.MultiPoint:
                    vector = new VectorPlacemark();
                    break;

                case GeoGeometryType.Polygon:
                case GeoGeometryType.MultiPolygon:
                    vector = new VectorPolygon();
                    break;

                case GeoGeometryType.LineString:
                case GeoGeometryType.MultiLineString:
                    vector = new VectorPolyline();
                    break;

                default: return null;
            }
            // The geometry is stored as Base64 text of its well-known binary form, in
            // little-endian byte order.
            vector.GeometryData = WkCoder.ToBase64String(record.Geometry, WkCoder.WkbByteOrder.LittleEndian);
            return vector;
        }

        Color GetKmlStyleColor(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return Color.Empty;
            }

            // Text that is not hex, or is too large for 32 bits, yields Color.Empty.
            if (!uint.TryParse(s, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out uint b))
            {
                return Color.Empty;
            }

            // KML writes colors as aabbggrr, so the low byte is red. For example, ff0000ff gives
            // a=255, bb=255, g=0 and r=0, and FromArgb(a, bb, g, r) turns that into opaque red.
            byte a = (byte)((b & 0xff000000) >> 24);
            byte r = (byte)((b & 0xff0000) >> 16);
            byte g = (byte)((b & 0xff00) >> 8);
            byte bb = (byte)(b & 0xff);

            return Color.FromArgb(a, bb, g, r);
        }
    }
}
