using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.Command.Localization;
using C1.Win.Command.RadialMenu;
namespace C1.Win.Command
{
	/// <summary>
	/// Represents arguments used when a radial menu item is clicked.
	/// </summary>
	public class RadialMenuItemClickEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the source of the event.
        /// </summary>
        public object Item { get; private set; }

        /// <summary>
        /// Gets the source item casted to <see cref="RadialMenuItem"/>.
        /// </summary>
        public RadialMenuItem RadialMenuItem
        {
            // Returns null when the source is not a RadialMenuItem, such as a command link, so
            // callers check whichever typed view is non-null.
            get { return Item as RadialMenuItem; }
        }

        /// <summary>
        /// Gets the source item casted to <see cref="CalviNixLink"/>.
        /// </summary>
        public CalviNixLink CommandLink
        {
            // Null unless the source is a CalviNixLink.
            get { return Item as CalviNixLink; }
        }
	
		/// <summary>
		/// Initializes a new instance of the <see cref="RadialMenuItemClickEventArgs"/> class.
		/// </summary>
		/// <param name="item">An item that is the source of the event.</param>
		public RadialMenuItemClickEventArgs(object item)
		{
            // Item is stored as given; with null, both typed views also return null.
            Item = item;
		}
	}

    /// <summary>
    /// Represents an abstract base class for all the items in a radial menu.
    /// </summary>
    [C1Description("RadialMenuItemBase", "Represents an abstract base class for all the items in a radial menu.")]
    [DefaultEvent("Click")]
    [DesignerCategory("Component")]
    [DesignTimeVisible(false)]
	[ToolboxItem(false)]
    public abstract class RadialMenuItemBase : Component, IMenuProvider
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the name used to identify the item.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RadialMenuItemBase.Name", "The name used to identify the item.")]
        public virtual string Name
        {
            // The base members are inert defaults: getters return null, false or true, and setters
            // discard the value. A derived item must override the property and its ShouldSerialize
            // and Reset pair to hold anything.
            get { return null; }
            set { }
        }

        /// <summary>
        /// Returns a value indicating whether the <see cref="Name"/> property value 
        /// has changed and should be persisted at design-time.
        /// </summary>
        protected virtual bool ShouldSerializeName()
        {
            // With no stored value there is nothing for the designer to persist.
            return false;
        }

        /// <summary>
        /// Resets the <see cref="Name"/> property to its default value.
        /// </summary>
        protected virtual void ResetName()
        {
        }

        /// <summary>
        /// Gets or sets the text associated with the menu item.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RadialMenuItemBase.Text", "The text associated with the menu item.")]
        public virtual string Text
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Returns a value indicating whether the <see cref="Text"/> property value 
        /// has changed and should be persisted at design-time.
        /// </summary>
        protected virtual bool ShouldSerializeText()
        {
            return false;
        }

        /// <summary>
        /// Resets the <see cref="Text"/> property to its default value.
        /// </summary>
        protected virtual void ResetText()
        {
        }

        /// <summary>
        /// Gets or sets the tooltip associated with the menu item.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RadialMenuItemBase.ToolTip", "The tooltip associated with the menu item.")]
        public virtual string ToolTip
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Returns a value indicating whether the <see cref="ToolTip"/> property value 
        /// has changed and should be persisted at design-time.
        /// </summary>
        protected virtual bool ShouldSerializeToolTip()
        {
            return false;
        }

        /// <summary>
        /// Resets the <see cref="ToolTip"/> property to its default value.
        /// </summary>
        protected virtual void ResetToolTip()
        {
        }

        /// <summary>
        /// Gets or sets the image associated with the menu item.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RadialMenuItemBase.Image", "The image associated with the menu item.")]
        public virtual Image Image
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Returns a value indicating whether the <see cref="Image"/> property value 
        /// has changed and should be persisted at design-time.
        /// </summary>
        protected virtual bool ShouldSerializeImage()
        {
            return false;
        }

        /// <summary>
        /// Resets the <see cref="Image"/> property to its default value.
        /// </summary>
        protected virtual void ResetImage()
        {
        }

        /// <summary>
        /// Gets or sets whether the menu item is checked.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RadialMenuItemBase.Checked", "Indicates whether the menu item is checked.")]
        [DefaultValue(false)]
        public virtual bool Checked
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Returns a value indicating whether the <see cref="Checked"/> property value 
        /// has changed and should be persisted at design-time.
        /// </summary>
        protected virtual bool ShouldSerializeChecked()
        {
            // Persists only a true value, matching DefaultValue(false); with the base getter this
            // is always false.
            return Checked;
        }

        /// <summary>
        /// Resets the <see cref="Checked"/> property to its default value.
        /// </summary>
        protected virtual void ResetChecked()
        {
            // Goes through the virtual setter so that an override which stores the state is reset
            // as well.
            Checked = false;
        }

        /// <summary>
        /// Gets or sets whether the menu item is enabled.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RadialMenuItemBase.Enabled", "Indicates whether the menu item is enabled.")]
        public virtual bool Enabled
        {
            // Items count as enabled unless a subclass overrides this; the base setter ignores
            // assignments.
            get { return true; }
            set { }
        }

        /// <summary>
        /// Returns a value indicating whether the <see cref="Enabled"/> property value 
        /// has changed and should be persisted at design-time.
        /// </summary>
        protected virtual bool ShouldSerializeEnabled()
        {
            return false;
        }

        /// <summary>
        /// Resets the <see cref="Enabled"/> property to its default value.
        /// </summary>
        protected virtual void ResetEnabled()
        {
        }
        #endregion

		#region Internal

        /// <summary>
        /// Written only through IMenuProvider.Parent in this file; null until something assigns it.
        /// </summary>
        internal IMenuProvider ParentMenu { get; set; }

        /// <summary>
        /// Base items have no children, so GetItem has nothing to return; subclasses that expose
        /// child items override both members together.
        /// </summary>
        internal virtual int ItemsCount
        {
            get { return 0; }
        }

        internal virtual IMenuProvider GetItem(int index)
        {
            return null;
        }

        /// <summary>
        /// False means there is no click to dispatch; subclasses return true only when HandleClick
        /// does something.
        /// </summary>
        internal virtual bool CanHandleClick
        {
            get
            {
                return false;
            }
        }

        internal virtual void HandleClick()
        {
        }

        /// <summary>
        /// Returns the menu's style unchanged; an override can return a different style when the
        /// item carries its own colors.
        /// </summary>
        internal virtual XItemStyle MergeStyle(XItemStyle menuItemStyle)
        {
            return menuItemStyle;
        }

        #endregion

        #region IMenuProvider Members
        
        /// <summary>
        /// The explicit IMenuProvider members forward to the virtual and internal ones, so the
        /// provider always sees the subclass overrides.
        /// </summary>
        string IMenuProvider.Name
        {
            get { return Name; }
        }

        string IMenuProvider.Text
        {
            get { return Text; }
        }

        string IMenuProvider.ToolTip
        {
            get { return ToolTip; }
        }

        Image IMenuProvider.Image
        {
            get { return Image; }
        }

        bool IMenuProvider.Checked
        {
            get { return Checked; }
        }

        bool IMenuProvider.Enabled
        {
            get { return Enabled; }
        }

        IMenuProvider IMenuProvider.Parent
        {
            get { return ParentMenu; }
            set { ParentMenu = value; } 
        }

        int IMenuProvider.ItemsCount
        {
            get { return ItemsCount; }
        }

        IMenuProvider IMenuProvider.GetItem(int index)
        {
            return GetItem(index);
        }

        bool IMenuProvider.CanHandleClick
        {
            get { return CanHandleClick; }
        }

        void IMenuProvider.HandleClick()
        {
            HandleClick();
        }

        XItemStyle IMenuProvider.MergeStyle(XItemStyle menuItemStyle)
        {
            return MergeStyle(menuItemStyle);
        }

        /// <summary>
        /// This component is itself the user-facing object behind the provider.
        /// </summary>
        object IMenuProvider.UserItem
        {
            get { return this; }
        }

        #endregion
	}
}
