// The rich tool tip the theme designers (parts 080 and 074) fill through their Utils helpers: the
// tool tip of C1SuperTooltipBase, whose images the tip text names by key.
using System.Drawing;

namespace C1.Win.SuperTooltip
{
    public class C1SuperTooltip : C1SuperTooltipBase
    {
        public C1SuperTooltip()
        {
        }

        /// <summary>Made by designer code with the form's container, which disposes it with the form.</summary>
        public C1SuperTooltip(System.ComponentModel.IContainer container)
        {
            var holder = new System.ComponentModel.Component();
            holder.Disposed += (sender, e) => Dispose();
            container.Add(holder);
        }
    }

    public static class ImageCollectionExtensions
    {
        /// <summary>Adds an image under the key a tip's text names it by.</summary>
        public static int Add(this ImageCollection images, string key, Image image)
        {
            return images.Add(new ImageEntry(key, image));
        }
    }
}
