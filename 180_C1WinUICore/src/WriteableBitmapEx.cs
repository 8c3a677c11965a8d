/*
 * Encodes a WriteableBitmap as PNG in memory and returns the encoded bytes, by copying its pixel
 * buffer into a BitmapEncoder, flushing it, and reading the stream back from the start.
 */
using System;
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Microsoft.UI.Xaml.Media.Imaging;
using Windows.Graphics.Imaging;
using Windows.Storage.Streams;

namespace C1.WinUI.Core
{
    public static class WriteableBitmapEx
    {
        public static async Task<byte[]> ToArray(this WriteableBitmap writeableBitmap)
        {
            using (var stream = new InMemoryRandomAccessStream())
            {
                var bitmapEncoder = await BitmapEncoder.CreateAsync(BitmapEncoder.PngEncoderId, stream);

                var pixelStream = writeableBitmap.PixelBuffer.ToArray();
                // Pixels are passed as 8-bit BGRA with premultiplied alpha at 96 DPI; a 10x10 bitmap
                // supplies 400 bytes.
                bitmapEncoder.SetPixelData(
                    BitmapPixelFormat.Bgra8,
                    BitmapAlphaMode.Premultiplied,
                    (uint)writeableBitmap.PixelWidth,
                    (uint)writeableBitmap.PixelHeight,
                    96,
                    96,
                    pixelStream);

                // The encoder is flushed before the stream so the PNG data is fully written before
                // it is read.
                await bitmapEncoder.FlushAsync();
                await stream.FlushAsync();
                var netStream = stream.AsStream();
                // Writing leaves the position at the end, so the stream is rewound before reading.
                netStream.Seek(0, SeekOrigin.Begin);
                var data=new byte[netStream.Length];
                netStream.Read(data, 0, data.Length);
                return data;
            }
        }

    }
}
