using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;

namespace C1.Win.TreeView.Util
{
    /// <summary>
    /// The converter implementation for ImageList objects (designer support).
    /// </summary>
    public class ImageListConverter : ComponentConverter
    {
        /// <summary>
        /// Initializes an ImageListConverter instance.
        /// </summary>
        /// <param name="type">Type of objects to convert.</param>
        public ImageListConverter(Type type) : base(type) { }

        /// <summary>
        /// Specifies whether this object supports properties.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // Returning false hides the image list's sub-properties, so the grid shows only the
            // summary text.
            return false;
        }
        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Only the string conversion is customised. It shows a count summary such as "Images:
            // 5" and sends every other case to the base converter.
            if (destinationType == typeof(string) && value is ImageList)
            {
                ImageList imageList = (ImageList)value;
                // The "Images" label is a literal and is not localized.
                return string.Format("{0}: {1}", "Images", imageList.Images.Count);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
