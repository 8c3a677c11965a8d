/*
 * Adds a split button to the input panel, built on the InputMenu base. CreateElement makes an
 * XInputSplitButton, and PerformClick forwards to that element's button part. Double clicks are
 * turned off, and the DoubleClick event is shadowed so it is hidden from the designer. New items
 * start with a default image and localized text. They are saved as a "splitButton" element holding
 * the menu's own data.
 */
using System;
using System.ComponentModel;
using System.Xml;
using C1.Framework;
using C1.Win.InputPanel.Localization;

namespace C1.Win.InputPanel {
    /// <summary>
    /// An InputSplitButton can be configured to display with different buttons and styles.
    /// </summary>
    [DefaultEvent("Click")]
    public class InputSplitButton : InputMenu
    {
        #region Public
        #region Ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="InputSplitButton"/> class. 
        /// </summary>
        public InputSplitButton() : base()
        {
        }
        #endregion

        #region Shadowed events
        /// <exclude/>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        new public event EventHandler DoubleClick;
        #endregion

        /// <summary>
        /// Generates a click event for the SplitButton.
        /// </summary>
        public void PerformClick()
        {
            // Clicks the button part of the element rather than the whole element.
            XInputSplitButton.ButtonElement.PerformClick();
        }
        #endregion
        #region Protected
        internal override NewItemType GetItemType()
        {
            return NewItemType.InputSplitButton;
        }

		internal override bool SupportDoubleClick
		{
			get
			{
				return false;
			}
		}

		#endregion
		#region Internal
		internal override void CreateElement()
        {
            XInputElement = new XInputSplitButton(this);
        }

        internal override void InitializeNewItem(InputComponentCollection collection)
        {
            // Only runs for items added new, so loaded items keep their saved image and text.
            Image = InputUtil.GetDefaultImage();
            Text = Strings.SplitButton;
        }

        internal override string GetEditorCaption()
        {
            return Strings.SplitButtonCollectionEditor;
        }

        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("splitButton");
            // Writes its content through the InputMenu's shared save routine, with no extra
            // attributes of its own.
            SaveMenuInternals(writer);
            writer.WriteEndElement();
        }

		#endregion

        internal XInputSplitButton XInputSplitButton {
            get {
                return (XInputSplitButton)XInputElement;
            }
        }
    }
}
