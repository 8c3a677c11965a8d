/*
 * Extends the base calendar-view style bag with a background image, its alignment, its scaling and
 * a font.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Contains a property bag with properties for <see cref="C1.Win.CalviNix.CalendarViewCommonStyles"/> class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1CalendarViewCommonStylesPropBag : C1CalendarViewBaseStylesPropBag
    {
        /// <inheritdoc />
        protected override void InitChildren()
        {
            // The base call runs first, so the inherited children are added before the four added
            // here.
            base.InitChildren();
            // The image is stored as a ThemeImage through ImageProp.
            Children.AddInt(new ImageProp()
            {
                Name = "BackImage"
            });
            // Alignment and scaling are kept as enum properties of the Windows Forms
            // ImageAlignment and ImageScaling types.
            Children.AddInt(new EnumProp<ImageAlignment>()
            {
                Name = "BackImageAlignment"
            });
            Children.AddInt(new EnumProp<ImageScaling>()
            {
                Name = "BackImageScaling"
            });
            Children.AddInt(new FontProp()
            {
                Name = "Font"
            });
        }

        /// <summary>
        /// Gets the <see cref="ThemeItemAttrs.InitChildren"/> attribute.
        /// </summary>
        public override ThemeItemAttrs Attrs
        {
            // Returns the InitChildren flag, as each style bag in this group does.
            get { return C1.Win.C1Themes.ThemeItemAttrs.InitChildren; }
        }
    }
}
