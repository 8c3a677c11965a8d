using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Command.Localization;
using C1.Win.Command.RadialMenu;
using System.Drawing.Design;
using System.Drawing;

namespace C1.Win.Command
{
    /// <summary>
    /// Creates a radial menu item from an existing CalviNix.
    /// </summary>
    public class RadialMenuCommandItem : RadialMenuItemBase
    {
        /// <summary>
        /// Initializes a new instance of a <see cref="RadialMenuCommandItem"/>.
        /// </summary>
        public RadialMenuCommandItem()
        {
        }

        /// <summary>
        /// Gets or sets the CalviNix associated with this menu item.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RadialMenuCommandItem.Command", "The CalviNix associated with this menu item.")]
        public CalviNix Command
        {
            get { return _command; }
            set
            {
                // Null is refused. The unassigned state is CalviNix.Empty instead, so the
                // forwarding getters below always have a command to read.
                if (value == null)
                    throw new ArgumentNullException("Command");
                _command = value;
            }
        }

        /// <summary>
        /// Returns a value indicating whether the <see cref="Command"/> property value 
        /// has changed and should be persisted at design-time.
        /// </summary>
        protected bool ShouldSerializeCommand()
        {
            // The Empty placeholder is the default, so only a real command is persisted.
            return _command != CalviNix.Empty;
        }

        /// <summary>
        /// Resets the <see cref="Command"/> property to its default value.
        /// </summary>
        protected void ResetCommand()
        {
            // Bypasses the setter and restores the placeholder, not null.
            _command = CalviNix.Empty;
        }

        string _text;
        /// <summary>
        /// Gets or sets the text associated with the menu item.
        /// </summary>
        public override string Text 
        {
            // A locally set text overrides the command's text; after a reset to null, the
            // command's text shows through. An empty string still counts as an override.
            get { return  ShouldSerializeText() ? _text : _command.Text; }
            set { _text = value; }
        }

        /// <summary>
        /// Returns a value indicating whether the <see cref="Text"/> property value 
        /// has changed and should be persisted at design-time.
        /// </summary>
        protected override bool ShouldSerializeText()
        {
            return _text != null;
        }

        /// <summary>
        /// Resets the <see cref="Text"/> property to its default value.
        /// </summary>
        protected override void ResetText()
        {
            _text = null;
        }

        string _toolTip;
        /// <summary>
        /// Gets or sets the tooltip associated with the menu item.
        /// </summary>
        public override string ToolTip 
        {
            // Same rule as Text: any non-null tooltip, including an empty one, hides the command's
            // ToolTipText.
            get { return ShouldSerializeToolTip() ? _toolTip : _command.ToolTipText; }
            set { _toolTip = value; }
        }

        /// <summary>
        /// Returns a value indicating whether the <see cref="ToolTip"/> property value 
        /// has changed and should be persisted at design-time.
        /// </summary>
        protected override bool ShouldSerializeToolTip()
        {
            return _toolTip != null;
        }

        /// <summary>
        /// Resets the <see cref="ToolTip"/> property to its default value.
        /// </summary>
        protected override void ResetToolTip()
        {
            _toolTip = null;
        }

        Image _image;
        /// <summary>
        /// Gets or sets the image associated with the menu item.
        /// </summary>
        public override Image Image
        {
            get { return ShouldSerializeImage() ? _image : _command.Image; }
            set { _image = value; }
        }

        /// <summary>
        /// Returns a value indicating whether the <see cref="Image"/> property value 
        /// has changed and should be persisted at design-time.
        /// </summary>
        protected override bool ShouldSerializeImage()
        {
            return _image != null;
        }

        /// <summary>
        /// Resets the <see cref="Image"/> property to its default value.
        /// </summary>
        protected override void ResetImage()
        {
            _image = null;
        }

        /// <summary>
        /// Gets or sets whether the menu item is checked.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool Checked 
        {
            // No local storage. Checked and Enabled read and write the command directly, which is
            // why they are hidden from serialization here.
            get { return Command.Checked; }
            set { Command.Checked = value; }
        }

        /// <summary>
        /// Returns a value indicating whether the <see cref="RadialMenuItemBase.Checked"/> property value 
        /// has changed and should be persisted at design-time.
        /// </summary>
        protected override bool ShouldSerializeChecked()
        {
            // True whenever a real command is assigned, whatever the Checked value.
            return _command != CalviNix.Empty;
        }

        /// <summary>
        /// Resets the <see cref="RadialMenuItemBase.Checked"/> property to its default value.
        /// </summary>
        protected override void ResetChecked()
        {
            // Leaves the Empty placeholder untouched.
            if (ShouldSerializeChecked())
                Command.Checked = false;
        }

        /// <summary>
        /// Gets or sets whether the menu item is enabled.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool Enabled
        {
            get { return Command.Enabled; }
            set { Command.Enabled = value; }
        }

        /// <summary>
        /// Returns a value indicating whether the <see cref="Enabled"/> property value 
        /// has changed and should be persisted at design-time.
        /// </summary>
        protected override bool ShouldSerializeEnabled()
        {
            return _command != CalviNix.Empty;
        }

        /// <summary>
        /// Resets the <see cref="Enabled"/> property to its default value.
        /// </summary>
        protected override void ResetEnabled()
        {
            if (ShouldSerializeEnabled())
                Command.Enabled = true;
        }

        private CalviNix _command = CalviNix.Empty;

        #region Internal

        internal override int ItemsCount
        {
            get 
            {
                // Only a CalviNixMenu has children, one per command link; a menu with three links
                // gives a count of 3.
                return (Command is CalviNixMenu) ? ((CalviNixMenu)Command).CommandLinks.Count : 0;
            }
        }

        internal override IMenuProvider GetItem(int index)
        {
            // Each call wraps the link in a new CommandLinkProxy, so two calls for the same index
            // return different objects.
            return (Command is CalviNixMenu) ? 
                new CommandLinkProxy(((CalviNixMenu)Command).CommandLinks[index])
                : null;
        }

        internal override bool CanHandleClick
        {
            get
            {
                // A command menu exposes its links as children instead of handling a click itself.
                return !(Command is CalviNixMenu);
            }
        }

        internal override void HandleClick()
        {
            // Delegates to the command, so the command's own click handling runs.
            Command.PerformClick();
        }
        #endregion
    }
}
