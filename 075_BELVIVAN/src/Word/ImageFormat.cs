namespace BELVIVAN.Word {
    /// <summary>
    /// Specifies the image format of the picture.
    /// </summary>
    internal enum ImageFormat { Unknown, Png, Jpeg, Gif, Bmp }
}
