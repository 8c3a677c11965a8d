// The compression of a device-independent bitmap (the BITMAPINFOHEADER's biCompression) that 217's RtfDib checks,
// in no part: written from its caller, which takes uncompressed bitmaps only.
namespace C1.ElbeLio
{
    internal enum RtfCompression
    {
        /// <summary>Uncompressed.</summary>
        BI_RGB = 0,
    }
}
