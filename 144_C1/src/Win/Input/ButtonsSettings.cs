using System.ComponentModel;
using System.Runtime.CompilerServices;
using C1.Win.Input.Localization;

namespace C1.Win.Input
{
    /// <summary>
    /// Represents the settings of the NumericEdit/C1DateEdit buttons.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ButtonsSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ButtonSettings" />.
        /// </summary>
        public ButtonsSettings(bool defaulVisibleUpDown = false, bool defaultVisibleDropDown = false, bool defaultVisibleModal = false, bool defaultVisibleCustom = false)
        {
            // The four child objects are created once and exposed through getter-only properties,
            // so these subscriptions last for the life of this object.
            // DesignerSerializationVisibility.Content makes the designer persist their contents,
            // not replace them.
            UpDownButton = new UpDownButtonSettings(defaulVisibleUpDown);
            UpDownButton.PropertyChanged += UpDownButton_PropertyChanged;
            // The drop-down, modal and custom buttons share the ButtonSettings type. The events
            // below tell them apart by the prefix added to the property name.
            DropDownButton = new ButtonSettings(defaultVisibleDropDown);
            DropDownButton.PropertyChanged += DropDownButton_PropertyChanged;
            ModalButton = new ButtonSettings(defaultVisibleModal);
            ModalButton.PropertyChanged += ModalButton_PropertyChanged;
            CustomButton = new ButtonSettings(defaultVisibleCustom);
            CustomButton.PropertyChanged += CustomButton_PropertyChanged;
        }

        #region UpDownButton

        /// <summary>
        /// Gets or sets a value indicating the properties of the UpDown buttons.
        /// </summary>
        /// <value>An object that contains all the properties of the UpDown buttons.</value>
        [C1Description("ButtonsSettings.UpDownButton", "The properties of the UpDown buttons.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public UpDownButtonSettings UpDownButton { get; }

        /// <summary>
        /// Determines whether the UpDownButton should be serialized.
        /// </summary>
        protected bool ShouldSerializeUpDownButton()
        {
            // The designer finds ShouldSerialize/Reset pairs such as this one by name. Renaming
            // either method or the property stops persistence and reset for that button.
            return UpDownButton.ShouldSerialize();
        }

        /// <summary>
        /// Resets the UpDownButton.
        /// </summary>
        protected void ResetUpDownButton()
        {
            UpDownButton.Reset();
        }

        #endregion

        #region DropDownButton

        /// <summary>
        /// Gets or sets a value indicating the properties of the DropDown buttons.
        /// </summary>
        /// <value>An object that contains all the properties of the DropDown buttons.</value>
        [C1Description("ButtonsSettings.DropDownButton", "The properties of the DropDown button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ButtonSettings DropDownButton { get; }

        /// <summary>
        /// Determines whether the DropDownButton should be serialized.
        /// </summary>
        protected bool ShouldSerializeDropDownButton()
        {
            return DropDownButton.ShouldSerialize();
        }

        /// <summary>
        /// Resets the DropDownButton.
        /// </summary>
        protected void ResetDropDownButton()
        {
            DropDownButton.Reset();
        }

        #endregion

        #region ModalButton

        /// <summary>
        /// Gets or sets a value indicating the properties of the Modal buttons.
        /// </summary>
        /// <value>An object that contains all the properties of the Modal buttons.</value>
        [C1Description("ButtonsSettings.ModalButton", "The properties of the Modal button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ButtonSettings ModalButton { get; }

        /// <summary>
        /// Determines whether the ModalButton should be serialized.
        /// </summary>
        protected bool ShouldSerializeModalButton()
        {
            return ModalButton.ShouldSerialize();
        }

        /// <summary>
        /// Resets the ModalButton.
        /// </summary>
        protected void ResetModalButton()
        {
            ModalButton.Reset();
        }

        #endregion

        #region CustomButton

        /// <summary>
        /// Gets or sets a value indicating the properties of the Custom buttons.
        /// </summary>
        /// <value>An object that contains all the properties of the Custom buttons.</value>
        [C1Description("ButtonsSettings.CustomButton", "The properties of the Custom button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ButtonSettings CustomButton { get; }

        /// <summary>
        /// Determines whether the CustomButton should be serialized.
        /// </summary>
        protected bool ShouldSerializeCustomButton()
        {
            return CustomButton.ShouldSerialize();
        }

        /// <summary>
        /// Resets the CustomButton.
        /// </summary>
        protected void ResetCustomButton()
        {
            CustomButton.Reset();
        }

        #endregion

        private void CustomButton_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The prefix names the button that changed. For example, a Width change on the custom
            // button arrives as "Custom_Width". Listeners have to match these exact prefixed
            // names.
            OnPropertyChanged("Custom_" + e.PropertyName);
        }

        private void ModalButton_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Modal_" + e.PropertyName);
        }

        private void DropDownButton_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("DropDown_" + e.PropertyName);
        }

        private void UpDownButton_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every UpDownButtonSettings property, InterceptKeys included, arrives with this
            // prefix, for example "UpDown_InterceptKeys".
            OnPropertyChanged("UpDown_"+ e.PropertyName);
        }

        /// <summary>
        /// Occurs when one or more property values change.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged" /> event.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        internal virtual bool ShouldSerialize()
        {
            // True when any of the four buttons holds a non-default setting. Evaluation stops at
            // the first true.
            return UpDownButton.ShouldSerialize() || DropDownButton.ShouldSerialize() || CustomButton.ShouldSerialize() || ModalButton.ShouldSerialize();
        }

        internal virtual void Reset()
        {
            // Each reset raises the forwarded events for the properties it changes, one button
            // after another in this order.
            UpDownButton.Reset();
            CustomButton.Reset();
            ModalButton.Reset();
            DropDownButton.Reset();
        }

        /// <summary>
        /// Returns a string representation of this object.
        /// </summary>
        /// <returns>A <see cref="T:System.String"/>  that represents the Button.</returns>
        public override string ToString()
        {
            return "ButtonsSettings";
        }
    }
}
