/*
 * Defines two bases for the control styles. InputStyles is an abstract style tied to a theme
 * provider that adds padding, margins and font. StateElementBaseStyle decides where a state style
 * looks for its parent, and that Parent lookup is the behavior every state style derived from it
 * shares. It first asks the owning style for a long-distance parent through
 * ILongDistanceInheritance and takes the same-named property there. Only when that yields nothing
 * does it fall back to the owner's Default sibling.
 */
using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.Themes;
using C1.Win.Input.Localization;
using C1.Win.Input.Theming;

namespace C1.Win.Input.Styles
{
    /// <summary>
    /// The base style for controls.
    /// </summary>
    public abstract class InputStyles : BaseC1FrameworkStyle
    {
        /// <summary>
        /// Passes the theme provider to the base. Padding and Margins start as Thickness.Empty,
        /// while Font is not assigned here.
        /// </summary>
        internal InputStyles(BaseThemeProvider provider) : base(provider) 
        {
            Padding = Thickness.Empty; 
            Margins = Thickness.Empty; 
        }

        #region Properties.

        #region Padding

        /// <summary>
        /// Gets or sets the padding for the control.
        /// </summary>
        [C1Description("Style.Padding", "The thickness of the padding between the element edges and its content.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Padding 
        {
            get { return ((Thickness)GetProperty("Padding"));}
            set { SetProperty(value, "Padding"); }
        }

        /// <exclude/>
        protected bool ShouldSerializePadding()
        {
            return !IsDefaultProperty("Padding");
        }

        /// <exclude/>
        protected void ResetPadding()
        {
            ResetProperty("Padding");
        }

        #endregion

        #region Margins

        /// <summary>
        /// Gets or sets the margins for the control.
        /// </summary>
        [C1Description("Style.Margins", "The thickness of the margins around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Margins 
        {
            get { return ((Thickness)GetProperty("Margins"));}
            set { SetProperty(value, "Margins"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeMargins()
        {
            return !IsDefaultProperty("Margins");
        }

        /// <exclude/>
        protected void ResetMargins()
        {
            ResetProperty("Margins");
        }

        #endregion

        #region Font

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        [C1Description("Style.Font", "The text font of the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Font Font
        {
            get { return ((Font)GetProperty("Font")); }
            set { SetProperty(value, "Font"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeFont()
        {
            return !IsDefaultProperty("Font");
        }

        /// <exclude/>
        protected void ResetFont()
        {
            ResetProperty("Font");
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// The base style for state elements.
    /// </summary>
    public class StateElementBaseStyle : BaseC1FrameworkStyle
    {
        #region Private fields.

        /// <summary>
        /// Property key of the sibling that non-default states fall back to.
        /// </summary>
        private static string s_parentPropertyName = "Default";

        #endregion

        #region Protected properties.

        /// <summary>
        /// Gets a parent styled collection of properties.
        /// </summary>
        [Browsable(false)]
        [StyledPropertyCollection.ExcludeFromStyledProperty]
        protected override StyledPropertyCollection Parent
        {
            get
            {
                // Without an owner, neither lookup can run and null is returned.
                var parent = Owner;
                if (parent != null)
                {
                    object tmp;

                    // Try to get style from the parent.
                    if ((parent as ILongDistanceInheritance) is ILongDistanceInheritance grandParent && grandParent.GetParent() is StyledPropertyCollection longDParent && longDParent.TryGetProperty(out tmp, Name))
                    {
                        // Example: a Hot style inside an ItemStyle, whose own parent holds a "Hot"
                        // property, takes that "Hot" as its parent, which links equal states
                        // across levels. If the long-distance parent holds the name but the value
                        // is not a StyledPropertyCollection, null is returned and the Default
                        // fallback is not tried.
                        return tmp as StyledPropertyCollection;
                    }
                    else if (Name != s_parentPropertyName && parent.TryGetProperty(out tmp, s_parentPropertyName))
                    {
                        // Example: the Hot style of a ButtonStyle whose owner offers no
                        // long-distance parent resolves to the owner's Default. The Default style
                        // fails the name test, so it never becomes its own parent.
                        return tmp as StyledPropertyCollection;
                    }
                }

                return null;
            }
        }

        #endregion

        #region Public.

        /// <summary>
        /// Initialize a new instance of the <see cref="StateElementBaseStyle"/> class.
        /// </summary>
        public StateElementBaseStyle()
        {
        }

        #endregion
    }
}
