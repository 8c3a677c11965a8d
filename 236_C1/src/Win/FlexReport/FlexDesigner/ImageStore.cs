/*
 * Decodes a fixed set of PNG images embedded in the assembly that holds this code into Direct2D
 * bitmaps once, during construction, and hands them out by enum key. The constructor calls Add for
 * each icon, and Add opens the resource stream. LoadBitmap then converts that stream using the
 * imaging factory and device context of the resources provider. The store owns the bitmaps:
 * Dispose releases them and empties the table, after which GetIcon finds nothing.
 */
namespace C1.Win.FlexReport.FlexDesigner
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using C1.Util.DX;
    using C1.Util.DX.Direct2D;
    using C1.Util.DX.WIC;

    public class ImageStore : IDisposable
    {
        public enum Icons
        {
            None,
            ItemLocked,
            ItemDataBound,
            BandExpanded,
            BandCollapsed,
            SectionExpanded,
            SectionCollapsed,
            SectionSemiExpanded,
            PageSideMarker,
            ColumnDivMarker,
            MoveHandle,
            RenderError,
            ExpandSection,
            CollapseSection
        }

        /// <summary>
        /// Pairs a bitmap with the width and height given at registration; these sizes are stored
        /// as passed and are not read from the decoded image.
        /// </summary>
        public class Icon
        {
            public Icon(Bitmap bmp, int width, int height)
            {
                Bitmap = bmp;
                Width = width;
                Height = height;
            }

            public Bitmap Bitmap { get; private set; }
            public int Width { get; private set; }
            public int Height { get; private set; }
        }

        private IRenderResourcesProvider _irrp;
        private Dictionary<Icons, Icon> _icons = new Dictionary<Icons, Icon>();

        public ImageStore(IRenderResourcesProvider irrp)
        {
            _irrp = irrp;

            // GetExecutingAssembly returns the assembly containing this code, which is where the
            // PNG resources are looked up; Icons.None is never registered.
            Assembly entryAsm = Assembly.GetExecutingAssembly();
            Add(Icons.ItemLocked, entryAsm, "ItemLocked.png", 12, 12);
            Add(Icons.ItemDataBound, entryAsm, "ItemDataBound.png", 16, 16);
            Add(Icons.BandExpanded, entryAsm, "BandExpanded.png", 14, 14);
            Add(Icons.BandCollapsed, entryAsm, "BandCollapsed.png", 14, 14);
            Add(Icons.SectionExpanded, entryAsm, "SectionExpanded.png", 14, 14);
            Add(Icons.SectionCollapsed, entryAsm, "SectionCollapsed.png", 14, 14);
            Add(Icons.SectionSemiExpanded, entryAsm, "SectionSemiExpanded.png", 14, 14);
            Add(Icons.PageSideMarker, entryAsm, "PageSideMarker.png", 14, 14);
            Add(Icons.ColumnDivMarker, entryAsm, "ColumnDivMarker.png", 13, 14);
            Add(Icons.MoveHandle, entryAsm, "MoveHandle.png", 14, 14);
            Add(Icons.RenderError, entryAsm, "RenderError.png", 14, 14);
            Add(Icons.ExpandSection, entryAsm, "ExpandSection.png", 14, 14);
            Add(Icons.CollapseSection, entryAsm, "CollapseSection.png", 14, 14);
        }

        public void Dispose()
        {
            foreach (KeyValuePair<Icons, Icon> kvp in _icons)
            {
                kvp.Value.Bitmap.Dispose();
            }
            _icons.Clear();
        }

        /// <summary>
        /// Indexes the dictionary directly, so Icons.None, or any key after Dispose, throws
        /// KeyNotFoundException.
        /// </summary>
        public Icon GetIcon(Icons icon)
        {
            return _icons[icon];
        }

        private void Add(Icons key, Assembly asm, string name, int width, int height)
        {
            // The resource name is the fixed prefix plus the file name, so "ItemLocked.png"
            // becomes "C1.Win.FlexReport.Images.ItemLocked.png"; Dictionary.Add throws if a key is
            // registered twice.
            var stream = asm.GetManifestResourceStream("C1.Win.FlexReport.Images." + name);
            _icons.Add(key, new Icon(LoadBitmap(stream, ContainerFormatGuids.Png), width, height));
        }

        private Bitmap LoadBitmap(Stream stream, System.Guid formatGuid)
        {
            BitmapDecoder decoder = BitmapDecoder.Create(_irrp.ImagingFactory, stream, formatGuid);
            BitmapFrameDecode frame = decoder.GetFrame(0);
            FormatConverter converter = FormatConverter.Create(_irrp.ImagingFactory);
            // Only frame 0 is decoded, and it is converted to 32-bit premultiplied BGRA, the pixel
            // format the Direct2D bitmap is built from.
            converter.Initialize(frame, PixelFormat.Format32bppPBGRA);
            Bitmap bmp = _irrp.D2DDeviceContext.CreateBitmapFromWicBitmap(converter);

            // The converter, frame, decoder and stream are released only after the Direct2D bitmap
            // exists, since that bitmap is the only object kept.
            converter.Dispose();
            frame.Dispose();
            decoder.Dispose();
            stream.Dispose();

            return bmp;
        }
    }

}
