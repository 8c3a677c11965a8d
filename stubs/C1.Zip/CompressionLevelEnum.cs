// The compression levels of the maker's zip library that the grid's print engine (204_C1, C1.TalreNex) names for
// its cached image data (C1PrintDocument.ImageCompressionLevel, DictionaryImageLink): the levels of a deflate stream.
namespace C1.Zip
{
    public enum CompressionLevelEnum
    {
        NoCompression = 0,
        BestSpeed = 1,
        BestCompression = 9,
        DefaultCompression = -1,
    }
}
