// Stand-in additions for the FlexViewer pane (065): the DirectWrite text layout of the newer interface (TextLayout1,
// the same layout as TextLayout here) and the Windows print path the pane prints and exports XPS through (the print
// document package target on the print spooler, the COM streams it is handed). There is no print spooler here:
// making the target factory throws NotSupportedException, as PrintControl.Create does.
using System;
using System.IO;

namespace C1.Util.DX.DirectWrite
{
    public partial class TextLayout
    {
        /// <summary>A layout of the same text, format and box as <paramref name="source"/>.</summary>
        protected TextLayout(TextLayout source) : this(source.Text, source.Format, source.MaxWidth, source.MaxHeight)
        {
            Metrics = source.Metrics;
        }
    }

    /// <summary>The text layout of IDWriteTextLayout1; lays text out as <see cref="TextLayout"/> does.</summary>
    public class TextLayout1 : TextLayout
    {
        TextLayout1(TextLayout source) : base(source) { }

        public static new TextLayout1 Create(Factory factory, string text, TextFormat textFormat, float maxWidth, float maxHeight)
        {
            using (var layout = TextLayout.Create(factory, text, textFormat, maxWidth, maxHeight))
                return new TextLayout1(layout);
        }
    }
}

namespace C1.Util.DX.Storage
{
    /// <summary>A COM IStream over memory (a print ticket, for example).</summary>
    public class ComStream : ComObject
    {
        public ComStream(Stream stream) { Stream = stream; }

        public Stream Stream { get; private set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Stream != null)
                Stream.Dispose();
            Stream = null;
        }
    }

    /// <summary>Shows a .NET stream to native code as an IStream; the stream stays owned by the caller.</summary>
    public class ComStreamProxy : ComObject
    {
        public ComStreamProxy(Stream stream) { Stream = stream; }

        public Stream Stream { get; private set; }
    }

    /// <summary>The native IStream pointer of a proxy.</summary>
    public static class ComStreamShadow
    {
        public static IntPtr ToIntPtr(ComStreamProxy proxy)
        {
            throw new NotSupportedException("Native COM streams are not available here.");
        }
    }
}

namespace C1.Util.DX.DXGI
{
    /// <summary>Makes print document package targets on the Windows print spooler.</summary>
    public class PrintDocumentPackageTargetFactory : ComObject
    {
        PrintDocumentPackageTargetFactory() { }

        public static PrintDocumentPackageTargetFactory Create()
        {
            throw new NotSupportedException("The print document package target factory (the Windows print spooler) is not available here.");
        }

        public PrintDocumentPackageTarget CreateDocumentPackageTargetForPrintJob(string printerName, string jobName, IntPtr jobOutputStream, Storage.ComStream jobPrintTicketStream)
        {
            throw new NotSupportedException("The Windows print spooler is not available here.");
        }
    }

    /// <summary>A print job's document package target.</summary>
    public class PrintDocumentPackageTarget : ComObject
    {
        PrintDocumentPackageTarget() { }

        public IntPtr NativePointer { get; private set; }

        /// <summary>The package formats (XPS, OpenXPS) the target takes, first the preferred one.</summary>
        public Guid[] GetPackageTargetTypes()
        {
            return new Guid[0];
        }
    }
}
