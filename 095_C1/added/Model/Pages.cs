// Page-side classes of the document model that no part holds, written from their callers: hit-test results
// (C1Page, the fragments), the document outline (C1Document.Outlines, the PDF/SSRS sources, the PDF export),
// the owner of pages, the measurement graphics (C1Document, the RTF fragment, raster exports), highlight
// attributes, and the arguments of the notify delegates (Delegates.cs).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;

namespace C1.Win.Document
{
    /// <summary>What lies under a point of a page (<see cref="C1Page.HitTest"/>).</summary>
    public partial class HitTestInfo
    {
        /// <summary>The part of the page (margins or content area) the point is in.</summary>
        public PageArea PageArea { get; set; }

        /// <summary>The fragment under the point, or null.</summary>
        public RenderFragment Fragment { get; set; }

        /// <summary>Whether the point is over text of the fragment.</summary>
        public bool IsInsideText { get; set; }

        /// <summary>The text position nearest to the point, or null.</summary>
        public C1DocumentTextPosition TextPosition { get; set; }

        /// <summary>The hyperlink of the object under the point, or null.</summary>
        public C1Hyperlink Hyperlink { get; set; }

        /// <summary>The tooltip of the object under the point.</summary>
        public string ToolTip { get; set; }
    }

    /// <summary>An object that owns pages (the document sources).</summary>
    public interface IC1PageOwner
    {
    }

    /// <summary>An entry of the document outline: a caption, a link target and child entries.</summary>
    public class OutlineNode
    {
        private OutlineNodeCollection _children;

        public string Caption { get; set; }

        public C1LinkTargetBase LinkTarget { get; set; }

        public object Owner { get; internal set; }

        public OutlineNodeCollection Children
        {
            get
            {
                if (_children == null)
                    _children = new OutlineNodeCollection { Owner = this };
                return _children;
            }
        }

        public bool HasChildren
        {
            get { return _children != null && _children.Count > 0; }
        }

        /// <summary>The depth of the entry in the outline: 0 for a top entry, 1 for its children and so on.</summary>
        public int Level
        {
            get
            {
                int level = 0;
                for (var collection = Owner as OutlineNodeCollection; collection != null && collection.Owner is OutlineNode; collection = ((OutlineNode)collection.Owner).Owner as OutlineNodeCollection)
                    level++;
                return level;
            }
        }
    }

    /// <summary>The outline entries of a document or of a parent entry.</summary>
    public class OutlineNodeCollection : System.Collections.ObjectModel.Collection<OutlineNode>
    {
        public object Owner { get; set; }

        protected override void InsertItem(int index, OutlineNode item)
        {
            base.InsertItem(index, item);
            item.Owner = this;
        }

        protected override void SetItem(int index, OutlineNode item)
        {
            this[index].Owner = null;
            base.SetItem(index, item);
            item.Owner = this;
        }

        protected override void RemoveItem(int index)
        {
            this[index].Owner = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var item in this)
                item.Owner = null;
            base.ClearItems();
        }
    }

    /// <summary>
    /// A GDI+ graphics to measure with, and the bitmap or printer context it draws on; disposing releases both.
    /// </summary>
    internal class GraphicsHolder : IDisposable
    {
        private Bitmap _bitmap;

        private GraphicsHolder(Graphics graphics, Bitmap bitmap)
        {
            Graphics = graphics;
            _bitmap = bitmap;
        }

        public Graphics Graphics { get; private set; }

        public float DpiX { get { return Graphics.DpiX; } }

        public float DpiY { get { return Graphics.DpiY; } }

        /// <summary>A graphics over a 1x1 screen-compatible bitmap.</summary>
        public static GraphicsHolder FromBitmap()
        {
            var bitmap = new Bitmap(1, 1);
            return new GraphicsHolder(Graphics.FromImage(bitmap), bitmap);
        }

        /// <summary>
        /// A graphics of the printer (by name, or the default printer when the name is empty) when the device is
        /// <see cref="MeasurementDevice.Printer"/> and that printer is installed; otherwise of the screen.
        /// <paramref name="usedDevice"/> and <paramref name="deviceName"/> tell which was taken.
        /// </summary>
        public static GraphicsHolder FromDevice(MeasurementDevice device, string printerName, out MeasurementDevice usedDevice, out string deviceName)
        {
            if (device == MeasurementDevice.Printer)
            {
                try
                {
                    var settings = new PrinterSettings();
                    if (!string.IsNullOrEmpty(printerName))
                        settings.PrinterName = printerName;
                    if (settings.IsValid)
                    {
                        usedDevice = MeasurementDevice.Printer;
                        deviceName = settings.PrinterName;
                        return new GraphicsHolder(settings.CreateMeasurementGraphics(), null);
                    }
                }
                catch (InvalidPrinterException)
                {
                }
                catch (Win32Exception)
                {
                }
            }
            usedDevice = MeasurementDevice.Screen;
            deviceName = null;
            return FromBitmap();
        }

        public void Dispose()
        {
            if (Graphics != null)
            {
                Graphics.Dispose();
                Graphics = null;
            }
            if (_bitmap != null)
            {
                _bitmap.Dispose();
                _bitmap = null;
            }
        }
    }

    /// <summary>Colours of highlighted text.</summary>
    public struct C1HighlightAttrs
    {
        public Color BackColor { get; set; }

        public Color ForeColor { get; set; }
    }

    /// <summary>Arguments of <see cref="PropertyNotifyEventHandler"/>: the property that changes.</summary>
    public class PropertyNotifyEventArgs : EventArgs
    {
        public PropertyNotifyEventArgs(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; private set; }
    }

    /// <summary>Arguments of <see cref="NotifyCollectionEventHandler"/>: what happens to which item at which index.</summary>
    public class NotifyCollectionEventArgs : EventArgs
    {
        public NotifyCollectionEventArgs(CollectionAction action, object item, int index)
        {
            Action = action;
            Item = item;
            Index = index;
        }

        public CollectionAction Action { get; private set; }

        public object Item { get; private set; }

        public int Index { get; private set; }
    }
}
