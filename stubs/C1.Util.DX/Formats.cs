// Stand-in for the maker's C1.Util.DX wrapper (not available): pixel format and container
// identifiers. The pixel format GUIDs here are this stand-in's own, one distinct value per format.
using System;
using System.Collections.Generic;
using SDI = System.Drawing.Imaging;

namespace C1.Util.DX.WIC
{
    public static class PixelFormat
    {
        static Guid F(int n) { return new Guid(0x6fddc324, 0x4e03, 0x4bfe, 0xb1, 0x85, 0x3d, 0x77, 0x76, 0x8d, 0xc9, (byte)n); }

        public static readonly Guid FormatBlackWhite = F(1);
        public static readonly Guid Format1bppIndexed = F(2);
        public static readonly Guid Format2bppGray = F(3);
        public static readonly Guid Format2bppIndexed = F(4);
        public static readonly Guid Format4bppGray = F(5);
        public static readonly Guid Format4bppIndexed = F(6);
        public static readonly Guid Format8bppAlpha = F(7);
        public static readonly Guid Format8bppCb = F(8);
        public static readonly Guid Format8bppCr = F(9);
        public static readonly Guid Format8bppGray = F(10);
        public static readonly Guid Format8bppIndexed = F(11);
        public static readonly Guid Format8bppY = F(12);
        public static readonly Guid Format16bppBGR555 = F(13);
        public static readonly Guid Format16bppBGR565 = F(14);
        public static readonly Guid Format16bppBGRA5551 = F(15);
        public static readonly Guid Format16bppCbCr = F(16);
        public static readonly Guid Format16bppGray = F(17);
        public static readonly Guid Format16bppGrayFixedPoint = F(18);
        public static readonly Guid Format16bppGrayHalf = F(19);
        public static readonly Guid Format24bpp3Channels = F(20);
        public static readonly Guid Format24bppBGR = F(21);
        public static readonly Guid Format24bppRGB = F(22);
        public static readonly Guid Format32bpp3ChannelsAlpha = F(23);
        public static readonly Guid Format32bpp4Channels = F(24);
        public static readonly Guid Format32bppBGR = F(25);
        public static readonly Guid Format32bppBGR101010 = F(26);
        public static readonly Guid Format32bppBGRA = F(27);
        public static readonly Guid Format32bppCMYK = F(28);
        public static readonly Guid Format32bppGrayFixedPoint = F(29);
        public static readonly Guid Format32bppGrayFloat = F(30);
        public static readonly Guid Format32bppPBGRA = F(31);
        public static readonly Guid Format32bppPRGBA = F(32);
        public static readonly Guid Format32bppRGB = F(33);
        public static readonly Guid Format32bppRGBA = F(34);
        public static readonly Guid Format32bppRGBA1010102 = F(35);
        public static readonly Guid Format32bppRGBA1010102XR = F(36);
        public static readonly Guid Format32bppRGBE = F(37);
        public static readonly Guid Format40bpp4ChannelsAlpha = F(38);
        public static readonly Guid Format40bpp5Channels = F(39);
        public static readonly Guid Format40bppCMYKAlpha = F(40);
        public static readonly Guid Format48bpp3Channels = F(41);
        public static readonly Guid Format48bpp5ChannelsAlpha = F(42);
        public static readonly Guid Format48bpp6Channels = F(43);
        public static readonly Guid Format48bppBGR = F(44);
        public static readonly Guid Format48bppBGRFixedPoint = F(45);
        public static readonly Guid Format48bppRGB = F(46);
        public static readonly Guid Format48bppRGBFixedPoint = F(47);
        public static readonly Guid Format48bppRGBHalf = F(48);
        public static readonly Guid Format56bpp6ChannelsAlpha = F(49);
        public static readonly Guid Format56bpp7Channels = F(50);
        public static readonly Guid Format64bpp3ChannelsAlpha = F(51);
        public static readonly Guid Format64bpp4Channels = F(52);
        public static readonly Guid Format64bpp7ChannelsAlpha = F(53);
        public static readonly Guid Format64bpp8Channels = F(54);
        public static readonly Guid Format64bppBGRA = F(55);
        public static readonly Guid Format64bppBGRAFixedPoint = F(56);
        public static readonly Guid Format64bppCMYK = F(57);
        public static readonly Guid Format64bppPBGRA = F(58);
        public static readonly Guid Format64bppPRGBA = F(59);
        public static readonly Guid Format64bppPRGBAHalf = F(60);
        public static readonly Guid Format64bppRGB = F(61);
        public static readonly Guid Format64bppRGBA = F(62);
        public static readonly Guid Format64bppRGBAFixedPoint = F(63);
        public static readonly Guid Format64bppRGBAHalf = F(64);
        public static readonly Guid Format64bppRGBFixedPoint = F(65);
        public static readonly Guid Format64bppRGBHalf = F(66);
        public static readonly Guid Format72bpp8ChannelsAlpha = F(67);
        public static readonly Guid Format80bpp4ChannelsAlpha = F(68);
        public static readonly Guid Format80bpp5Channels = F(69);
        public static readonly Guid Format80bppCMYKAlpha = F(70);
        public static readonly Guid Format96bpp5ChannelsAlpha = F(71);
        public static readonly Guid Format96bpp6Channels = F(72);
        public static readonly Guid Format96bppRGBFixedPoint = F(73);
        public static readonly Guid Format96bppRGBFloat = F(74);
        public static readonly Guid Format112bpp6ChannelsAlpha = F(75);
        public static readonly Guid Format112bpp7Channels = F(76);
        public static readonly Guid Format128bpp7ChannelsAlpha = F(77);
        public static readonly Guid Format128bpp8Channels = F(78);
        public static readonly Guid Format128bppPRGBAFloat = F(79);
        public static readonly Guid Format128bppRGBAFixedPoint = F(80);
        public static readonly Guid Format128bppRGBAFloat = F(81);
        public static readonly Guid Format128bppRGBFixedPoint = F(82);
        public static readonly Guid Format128bppRGBFloat = F(83);
        public static readonly Guid Format144bpp8ChannelsAlpha = F(84);

        static readonly Dictionary<Guid, SDI.PixelFormat> _toGdi = new Dictionary<Guid, SDI.PixelFormat>
        {
            { Format1bppIndexed, SDI.PixelFormat.Format1bppIndexed }, { Format4bppIndexed, SDI.PixelFormat.Format4bppIndexed },
            { Format8bppIndexed, SDI.PixelFormat.Format8bppIndexed }, { Format16bppGray, SDI.PixelFormat.Format16bppGrayScale },
            { Format16bppBGR555, SDI.PixelFormat.Format16bppRgb555 }, { Format16bppBGR565, SDI.PixelFormat.Format16bppRgb565 },
            { Format16bppBGRA5551, SDI.PixelFormat.Format16bppArgb1555 }, { Format24bppBGR, SDI.PixelFormat.Format24bppRgb },
            { Format32bppBGR, SDI.PixelFormat.Format32bppRgb }, { Format32bppBGRA, SDI.PixelFormat.Format32bppArgb },
            { Format32bppPBGRA, SDI.PixelFormat.Format32bppPArgb }, { Format48bppBGR, SDI.PixelFormat.Format48bppRgb },
            { Format64bppBGRA, SDI.PixelFormat.Format64bppArgb }, { Format64bppPBGRA, SDI.PixelFormat.Format64bppPArgb },
        };

        /// <summary>The GDI+ format that holds pixels of this format; throws for formats GDI+ can't hold.</summary>
        internal static SDI.PixelFormat ToGdi(Guid format)
        {
            SDI.PixelFormat pf;
            if (!_toGdi.TryGetValue(format, out pf))
                throw new NotSupportedException("Pixel format " + format + " is not supported by System.Drawing.");
            return pf;
        }

        internal static bool IsGdi(Guid format) { return _toGdi.ContainsKey(format); }

        internal static Guid FromGdi(SDI.PixelFormat pf)
        {
            foreach (var kv in _toGdi)
                if (kv.Value == pf) return kv.Key;
            return Guid.Empty;
        }
    }

    public static class ContainerFormatGuids
    {
        public static readonly Guid Bmp = SDI.ImageFormat.Bmp.Guid;
        public static readonly Guid Png = SDI.ImageFormat.Png.Guid;
        public static readonly Guid Ico = SDI.ImageFormat.Icon.Guid;
        public static readonly Guid Jpeg = SDI.ImageFormat.Jpeg.Guid;
        public static readonly Guid Tiff = SDI.ImageFormat.Tiff.Guid;
        public static readonly Guid Gif = SDI.ImageFormat.Gif.Guid;
        public static readonly Guid Wmp = new Guid(0x57a37caa, 0x367a, 0x4540, 0x91, 0x6b, 0xf1, 0x83, 0xc5, 0x09, 0x3a, 0x4b);
    }
}
