using System.ComponentModel;
using C1.Framework;
using C1.Win.Themes;
using C1.Win.Input.Localization;

namespace C1.Win.Input.Styles
{
    /// <summary>
    /// Represents status item for drop down control.
    /// </summary>
    public class ItemStyle : ItemStyle<StateElementStyle>
    {
    }

    /// <summary>
    /// Represents state item for drop down office partial control.
    /// </summary>
    public class ItemStyle<T> : BaseC1FrameworkStyle, ILongDistanceInheritance where T : BaseStyle, new()
    {
        #region Constructors

        /// <summary>
        /// All five states are created so that every accessor and serialization helper has a
        /// non-null value. T must have a public parameterless constructor because of the new()
        /// constraint.
        /// </summary>
        internal ItemStyle()
        {
            Default = new T();
            Hot = new T();
            Pressed = new T();
            HotPressed = new T();
            Disabled = new T();
        }

        #endregion

        #region Explicitly implemented interfaces

        /// <summary>
        /// Lets child state styles find this item's inherited parent, so each of this item's states
        /// can inherit from the same-named state of the parent.
        /// </summary>
        StyledPropertyCollection ILongDistanceInheritance.GetParent()
        {
            // Returns the item's own resolved parent, which may be null.
            return Parent;
        }

        #endregion
        #region Properties.

        #region Default

        /// <summary>
        /// Gets or sets the style used to draw the default item.
        /// </summary>
        [C1Description("Style.Default", "The style containing display attributes that determine the general appearance of the element in the default state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public T Default
        {
            // The state key names must match the names used by the children's Parent lookup, such
            // as "Default", because that lookup works by name.
            get { return ((T)GetProperty("Default")); }
            set { SetProperty(value, "Default"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeDefault()
        {
            return !Default.IsDefault;
        }

        /// <exclude/>
        protected void ResetDefault()
        {
            Default.Reset();
        }

        #endregion Default

        #region Hot

        /// <summary>
        /// Gets or sets the style used to draw the Hot item.
        /// </summary>
        [C1Description("Style.Hot", "The style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public T Hot
        {
            get { return ((T)GetProperty("Hot")); }
            set { SetProperty(value, "Hot"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeHot()
        {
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
        /// Gets or sets the style used to draw the Pressed item.
        /// </summary>
        [C1Description("Style.Pressed", "The style containing display attributes that determine the general appearance of the pressed element on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public T Pressed
        {
            get { return ((T)GetProperty("Pressed")); }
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
        /// Gets or sets the style used to draw the HotPressed item.
        /// </summary>
        [C1Description("Style.HotPressed", "The style containing display attributes that determine the general appearance of the pressed element on the screen when the cursor is over it.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public T HotPressed
        {
            get { return ((T)GetProperty("HotPressed")); }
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
            HotPressed.Reset();
        }

        #endregion HotPressed

        #region Disabled
         
        /// <summary>
        /// Gets or sets the style used to draw the Disabled item.
        /// </summary>
        [C1Description("Style.Disabled", "The style containing display attributes that determine the general appearance of the disabled element on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public T Disabled
        {
            get { return ((T)GetProperty("Disabled")); }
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
