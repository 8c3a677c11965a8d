namespace C1.Win.TouchToolKit
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    /// <summary>
    /// The base control shown in a drop-down property editor.
    /// </summary>
    [ToolboxItem(false)]
    internal abstract class ControlUI : Control
    {
        #region Fields (2)

        /// <summary>
        /// The value of ControlUI.
        /// </summary>
        private object _value;

        /// <summary>
        /// The editor service.
        /// </summary>
        private IWindowsFormsEditorService _editorService;
        #endregion Fields

        #region Properties (1)

        /// <summary>
        /// Gets or sets the value used in UI.
        /// </summary>
        /// <value>The value.</value>
        public virtual object Value
        {
            get { return this._value; }
            set { this._value = value; }
        }
        #endregion Properties

        #region Methods (3)

        // Public Methods (2)

        /// <summary>
        /// Starts to use the udiUIEditor.
        /// </summary>
        /// <param name="editorService">The editor service.</param>
        /// <param name="context">The type descriptor context.</param>
        /// <param name="value">The value.</param>
        public virtual void Start(IWindowsFormsEditorService editorService, ITypeDescriptorContext context, object value)
        {
            // Start and End bracket one editing session; the service is valid only between them.
            this._editorService = editorService;
            this._value = value;
        }

        /// <summary>
        /// Stops to use the udiUIEditor.
        /// </summary>
        public virtual void End()
        {
            this._editorService = null;
            this._value = null;
        }

        // Protected Methods (1)

        /// <summary>
        /// Teardown window.
        /// </summary>
        protected virtual void TearDown()
        {
            // Works only during an editing session; after End the service reference is null.
            this._editorService.CloseDropDown();
        }
        #endregion Methods
    }
}
