/*
 * Holds a button's appearance settings: a border thickness and corner radii shared by every state,
 * plus one StateElementStyle for each visual state (default, hot, pressed, hot-pressed and
 * disabled). Every value is kept in the inherited property store under its property-name string
 * and is read and written through GetProperty and SetProperty. ApplyToStyle sends these values
 * outward in two steps: the base class fills a framework Style first, then the shared Border and
 * Corners and each state's own settings go onto the matching state sub-style of that target. The
 * ShouldSerialize and Reset pairs follow the System.ComponentModel naming pattern that the Windows
 * Forms designer looks for.
 */
using C1.Framework;
using C1.Win.Themes;

namespace C1.Win.Input.Styles
{
    /// <summary>
    /// Represents style for Button control.
    /// </summary>
    public class ButtonStyle : BaseC1FrameworkStyle
    {
        #region Constructors

        /// <summary>
        /// Internal, so instances are created inside this library and not by user code. Each of the
        /// five state children is created here, so the state properties hold an object from the
        /// start. The ShouldSerialize and Reset methods below call into those children without a
        /// null check.
        /// </summary>
        internal ButtonStyle()
        {
            Border = Thickness.Empty;

            Corners = Corners.Empty;

            Default = new StateElementStyle();
            Hot = new StateElementStyle();
            Pressed = new StateElementStyle();
            HotPressed = new StateElementStyle();
            Disabled = new StateElementStyle();
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Copies the button-wide Corners and Border onto one destination style, then asks the
        /// state style src to apply its own values to it. The shared values are written first, so
        /// anything src writes to the same properties takes precedence. A null destination is
        /// skipped, so ApplyToStyle can pass target sub-styles that may be absent.
        /// </summary>
        void BaseApplyToStyle(C1.Framework.Style dst, BaseC1FrameworkStyle src)
        {
            if (dst != null)
            {
                dst.Corners = Corners;
                dst.Border = Border;
                src.ApplyToStyle(dst);
            }
        }

        #endregion

        #region Public Methods.

        /// <exclude/>
        public override bool ApplyToStyle(C1.Framework.Style dst)
        {
            // A null target returns false and nothing is applied. Any non-null target ends in
            // true, whatever the state styles did.
            if (dst == null) return false;

            // The base class writes its settings before the state pass, so per-state values
            // written below replace any base value for the same property on the target.
            base.ApplyToStyle(dst);

            // The Default state is applied to the target itself, not to a sub-style, so its values
            // become the target's baseline. The other four states go onto dst.Hot, dst.Pressed,
            // dst.HotPressed and dst.Disabled, and each of those also receives the same Border and
            // Corners.
            BaseApplyToStyle(dst, Default);
            BaseApplyToStyle(dst.Hot, Hot);
            BaseApplyToStyle(dst.Pressed, Pressed);
            BaseApplyToStyle(dst.HotPressed, HotPressed);
            BaseApplyToStyle(dst.Disabled, Disabled);

            return true;
        }

        #endregion

        #region Properties.

        #region Border

        /// <summary>
        /// Gets or sets the border thickness.
        /// </summary>
        [C1.Win.Input.Localization.C1Description("Style.Border", "The thickness of the border around the element.")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public virtual C1.Framework.Thickness Border
        {
            get { return ((C1.Framework.Thickness)GetProperty("Border")); }
            set { SetProperty(value, "Border"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeBorder()
        {
            // The designer writes Border into generated code only when IsDefaultProperty reports
            // that the stored value is not the store's default.
            return !IsDefaultProperty("Border");
        }

        /// <exclude/>
        protected void ResetBorder()
        {
            // Called by the designer's Reset command. It clears the stored value through the base
            // store instead of assigning Thickness.Empty here.
            ResetProperty("Border");
        }

        #endregion Border

        #region Corners

        /// <summary>
        /// Gets or sets the corners.
        /// </summary>
        [C1.Win.Input.Localization.C1Description("Style.Corners", "The radii of the element corners.")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public Corners Corners
        {
            get { return ((Corners)GetProperty("Corners")); }
            set { SetProperty(value, "Corners"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeCorners()
        {
            return !IsDefaultProperty("Corners");
        }

        /// <exclude/>
        protected void ResetCorners()
        {
            ResetProperty("Corners");
        }

        #endregion Corners
         
        #region Default

        /// <summary>
        /// Gets or sets the style used to draw the default item.
        /// </summary>
        [C1.Win.Input.Localization.C1Description("Style.Default", "The style containing display attributes that determine the general appearance of the element in the default state.")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public StateElementStyle Default
        {
            get { return ((StateElementStyle)GetProperty("Default")); }
            set { SetProperty(value, "Default"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeDefault()
        {
            // A nested state style is judged by its own IsDefault. With Content visibility, the
            // designer then writes Default's inner properties instead of assigning a new object.
            return !Default.IsDefault;
        }

        /// <exclude/>
        protected void ResetDefault()
        {
            // Resets the existing Default object in place instead of replacing it, so the instance
            // held under "Default" stays the same object.
            Default.Reset();
        }

        #endregion Default

        #region Hot

        /// <summary>
        /// Gets or sets the style used to draw the hot item.
        /// </summary>
        [C1.Win.Input.Localization.C1Description("Style.Hot", "The style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public StateElementStyle Hot
        {
            // Hot, Pressed, HotPressed and Disabled are StateElementStyle objects. As
            // StateElementBaseStyle shows, their Parent resolves to this style's Default sibling
            // unless the owner offers a long-distance parent holding the same name.
            get { return ((StateElementStyle)GetProperty("Hot")); }
            set { SetProperty(value, "Hot"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeHot()
        {
            // Same rule as Default: Hot is written only when the child reports a non-default
            // state.
            return !Hot.IsDefault;
        }

        /// <exclude/>
        protected void ResetHot()
        {
            Hot.Reset();
        }

        #endregion Hot

        #region Pressed

        /// <summary>
        /// Gets or sets the style used to draw a pressed item.
        /// </summary>
        [C1.Win.Input.Localization.C1Description("Style.Pressed", "The style containing display attributes that determine the general appearance of the pressed element on the screen.")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public StateElementStyle Pressed
        {
            get { return ((StateElementStyle)GetProperty("Pressed")); }
            set { SetProperty(value, "Pressed"); }
        }

        /// <exclude/>
        protected bool ShouldSerializePressed()
        {
            return !Pressed.IsDefault;
        }

        /// <exclude/>
        protected void ResetPressed()
        {
            Pressed.Reset();
        }

        #endregion Pressed

        #region HotPressed

        /// <summary>
        /// Gets or sets the style used to draw a pressed item when the cursor is over i.
        /// </summary>
        [C1.Win.Input.Localization.C1Description("Style.HotPressed", "The style containing display attributes that determine the general appearance of the pressed element on the screen when the cursor is over it.")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public StateElementStyle HotPressed
        {
            get { return ((StateElementStyle)GetProperty("HotPressed")); }
            set { SetProperty(value, "HotPressed"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeHotPressed()
        {
            return !HotPressed.IsDefault;
        }

        /// <exclude/>
        protected void ResetHotPressed()
        {
            // Keeps the HotPressed instance and clears its contents, so ApplyToStyle still finds
            // an object to pass on.
            HotPressed.Reset();
        }

        #endregion HotPressed
         
        #region Disabled

        /// <summary>
        /// Gets or sets the style used to draw a disabled item.
        /// </summary>
        [C1.Win.Input.Localization.C1Description("Style.Disabled", "The style containing display attributes that determine the general appearance of the disabled element on the screen.")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public StateElementStyle Disabled
        {
            get { return ((StateElementStyle)GetProperty("Disabled")); }
            set { SetProperty(value, "Disabled"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeDisabled()
        {
            return !Disabled.IsDefault;
        }

        /// <exclude/>
        protected void ResetDisabled()
        {
            Disabled.Reset();
        }

        #endregion Disabled

        #endregion
    }
}
