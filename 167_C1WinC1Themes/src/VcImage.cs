using System.Drawing;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// VcImage is a VC for Image types, such as local images and skin themes.
    /// </summary>
    public class VcImage : ValueConverter
    {
        /// <summary>
        /// Override to return true for an ImageProp.
        /// </summary>
        /// <param name="ti"></param>
        /// <returns></returns>
        override public bool CanReference(ThemeItem ti)
        {
            // Only an ImageProp can be referenced; a null item or any other property type gives
            // false.
            return ti is ImageProp;
        }
    }
}
