/*
 * Exposes the read-only image size, alignment and scaling of an image-holding element.
 */
namespace C1.Win.InputPanel
{
    interface IImageHolder
    {
        System.Drawing.Size ImageSize { get; }
        InputImageAlignment ImageAlign { get; }
        InputImageScaling ImageScaling { get; }
    }
}
