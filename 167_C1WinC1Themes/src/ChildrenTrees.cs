/*
 * Declares the property-bag theme items whose child properties are created in InitChildren, each
 * added under a fixed name through Children.AddInt. The accessors in StylePropBag look children up
 * by those same names and cast them to the expected property class. A name or class changed in
 * InitChildren must therefore be changed in the matching accessor too. State bags sit inside the
 * element style bags, one per visual state, and TextElementStylePropBag extends the state bag with
 * layout properties.
 */
using System.ComponentModel;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Item with constant reference tree
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ThemeSectionPropBag : ThemeItem
    {
    }

    /// <summary>
    /// Item with constant reference tree
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class BaseThemePropertiesPropBag : ThemeSectionPropBag
    {
    }

    /// <summary>
    /// Item with constant reference tree
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ProductPropBag : ThemeSectionPropBag
    {
        /// <summary>
        /// Item attributes for the object
        /// </summary>
        public override ThemeItemAttrs Attrs { get { return ThemeItemAttrs.FixedTree; } }
    }

    /// <summary>
    /// Standard style
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class StylePropBag : ThemeItem
    {
        /// <summary>
        /// Item attributes for the object
        /// </summary>
        public override ThemeItemAttrs Attrs { get { return ThemeItemAttrs.InitChildren; } }

        #region Init
        /// <summary>
        /// Initializes ready-to-use object
        /// </summary>
        protected override void InitChildren()
        {
            // These are the seven style children. Only Font, Background, ForeColor and BorderColor
            // have typed accessors below; the image-related children are reached only through
            // Children by name.
            Children.AddInt(new FontProp { Name = "Font" });
            Children.AddInt(new BackgroundProp { Name = "Background" });
            Children.AddInt(new ColorProp { Name = "ForeColor" });
            Children.AddInt(new ColorProp { Name = "BorderColor" });
            Children.AddInt(new ImageProp { Name = "BackImage" });
            // These EnumProp children have no AllowedValues set, so no restriction list is written
            // for them.
            Children.AddInt(new EnumProp<ImageAlignment> { Name = "BackImageAlignment" });
            Children.AddInt(new EnumProp<ImageScaling> { Name = "BackImageScaling" });
        }
        #endregion

        /// <summary>
        /// Font
        /// </summary>
        public FontProp Font { get { return (FontProp)Children["Font"]; } }

        /// <summary>
        /// Background color
        /// </summary>
        public BackgroundProp Background { get { return (BackgroundProp)Children["Background"]; } }

        /// <summary>
        /// Foreground color
        /// </summary>
        public ColorProp ForeColor { get { return (ColorProp)Children["ForeColor"]; } }

        /// <summary>
        /// Border color
        /// </summary>
        public ColorProp BorderColor { get { return (ColorProp)Children["BorderColor"]; } }
    }

    /// <summary>
    /// Standard style
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ClickableElementStylePropBag : ThemeItem
    {
        /// <summary>
        /// Item attributes for the object
        /// </summary>
        public override ThemeItemAttrs Attrs { get { return ThemeItemAttrs.InitChildren; } }

        #region Init
        /// <summary>
        /// Initializes ready-to-use object
        /// </summary>
        protected override void InitChildren()
        {
            // Shared layout properties come first, then one StateElementStylePropBag per state.
            // The state names here, Pressed and HotPressed, differ from the text box bag's
            // Selected and HotSelected, so a lookup by state name depends on which bag is used.
            Children.AddInt(new FontProp { Name = "Font" });
            Children.AddInt(new ThicknessProp { Name = "Padding" });
            Children.AddInt(new ThicknessProp { Name = "Margins" });
            Children.AddInt(new ThicknessProp { Name = "Border" });
            Children.AddInt(new IntProp { Name = "Corners" });
            // Each state bag creates its own Background, BorderColor and ForeColor children in its
            // own InitChildren.
            Children.AddInt(new StateElementStylePropBag { Name = "Default" });
            Children.AddInt(new StateElementStylePropBag { Name = "Hot" });
            Children.AddInt(new StateElementStylePropBag { Name = "Pressed" });
            Children.AddInt(new StateElementStylePropBag { Name = "HotPressed" });
            Children.AddInt(new StateElementStylePropBag { Name = "Disabled" });
        }
        #endregion
    }

    /// <summary>
    /// Standard style
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TextBoxElementStylePropBag : ThemeItem
    {
        /// <summary>
        /// Item attributes for the object
        /// </summary>
        public override ThemeItemAttrs Attrs { get { return ThemeItemAttrs.InitChildren; } }

        #region Init
        /// <summary>
        /// Initializes ready-to-use object
        /// </summary>
        protected override void InitChildren()
        {
            // These are the same layout children as in the clickable element bag; only the state
            // names that follow differ.
            Children.AddInt(new FontProp { Name = "Font" });
            Children.AddInt(new ThicknessProp { Name = "Padding" });
            Children.AddInt(new ThicknessProp { Name = "Margins" });
            Children.AddInt(new ThicknessProp { Name = "Border" });
            Children.AddInt(new IntProp { Name = "Corners" });
            Children.AddInt(new StateElementStylePropBag { Name = "Default" });
            Children.AddInt(new StateElementStylePropBag { Name = "Hot" });
            Children.AddInt(new StateElementStylePropBag { Name = "Selected" });
            Children.AddInt(new StateElementStylePropBag { Name = "HotSelected" });
            Children.AddInt(new StateElementStylePropBag { Name = "Disabled" });
        }
        #endregion
    }

    /// <summary>
    /// Standard style
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TextElementStylePropBag : StateElementStylePropBag
    {
        #region Init
        /// <summary>
        /// Initializes ready-to-use object
        /// </summary>
        protected override void InitChildren()
        {
            // The base call runs first, so the children are Background, BorderColor and ForeColor,
            // followed by Font, Padding, Margins, Border and Corners. The InitChildren attribute
            // is inherited from StateElementStylePropBag.
            base.InitChildren();
            Children.AddInt(new FontProp { Name = "Font" });
            Children.AddInt(new ThicknessProp { Name = "Padding" });
            Children.AddInt(new ThicknessProp { Name = "Margins" });
            Children.AddInt(new ThicknessProp { Name = "Border" });
            Children.AddInt(new IntProp { Name = "Corners" });
        }
        #endregion
    }

    /// <summary>
    /// Standard style
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class StateElementStylePropBag : ThemeItem
    {
        /// <summary>
        /// Item attributes for the object
        /// </summary>
        public override ThemeItemAttrs Attrs { get { return ThemeItemAttrs.InitChildren; } }

        #region Init
        /// <summary>
        /// Initializes ready-to-use object
        /// </summary>
        protected override void InitChildren()
        {
            // Each state gets three colour-related children, in the order Background, BorderColor,
            // ForeColor.
            Children.AddInt(new BackgroundProp { Name = "Background" });
            Children.AddInt(new ColorProp { Name = "BorderColor" });
            Children.AddInt(new ColorProp { Name = "ForeColor" });
        }
        #endregion
    }
}
