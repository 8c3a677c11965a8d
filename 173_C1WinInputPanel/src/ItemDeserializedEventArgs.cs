using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace C1.Win.InputPanel
{
    /// <summary>
    /// The ItemDeserializedEventArgs object passed by the <see cref="InputPanel.ItemDeserialized"/> event. 
	/// The instance of the object is created to retrieve the created item any other component from the loaded param
    /// stored somewhere. 
    /// </summary>
    public class ItemDeserializedEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the component the panel just created; a handler may swap it for another one.
        /// </summary>
        private InputComponent _component;

        /// <summary>
        /// Initializes the instance of the ItemDeserializedEventArgs class with specified component.
        /// </summary>
        /// <param name="component">Newly created component. The event handler can dispose the previously 
		/// created component and use the new one instead.</param>
		public ItemDeserializedEventArgs(InputComponent component)
        {
            // Stored without a null check, so a handler may find null here.
            _component = component;
        }

        /// <summary>
        /// Gets or sets the previously created or new InputComponent.
        /// </summary>
        public InputComponent Component
        {
            get { return _component; }
            // The caller reads this back after the handlers run; a handler that replaces it owns
            // the disposal of the old component.
            set { _component = value; }
        }
    }
}
