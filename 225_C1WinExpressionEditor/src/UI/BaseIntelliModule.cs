using System;

namespace C1.Win.ExpressionEditor.UI
{
    /// <summary>
    /// Base for autocompletion helpers. Enabling or disabling attaches or detaches editor events,
    /// and a module starts enabled.
    /// </summary>
    abstract class BaseIntelliModule : IDisposable
    {
        /// <summary>
        /// Gets the text box.
        /// </summary>
        /// <value>The text box.</value>
        protected IExpressionTextEditor Editor { get; private set; }

        /// <summary>
        /// Enable/disable intelli module
        /// </summary>
        private bool _enabled;

        /// <summary>
        /// Gets or sets a value indicating whether this module is enabled.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public bool Enabled { get { return _enabled; } set { if (_enabled != value) { _enabled = value; EnabledChanged(); } } }

        /// <summary>
        /// Attach all necessary events.
        /// </summary>
        protected abstract void AttachEvents();

        /// <summary>
        /// Detaches all the events.
        /// </summary>
        protected abstract void DetachEvents();

        public BaseIntelliModule(IExpressionTextEditor editor)
        {
            Editor = editor;
            // The field is set directly so the constructor does not call the abstract
            // AttachEvents, which would run before the subclass is constructed.
            this._enabled = true;
        }

        public virtual void Dispose()
        {
            // Detaches even if the module is already disabled, so DetachEvents must tolerate being
            // called twice.
            DetachEvents();
        }

        #region protected

        /// <summary>
        /// Called when module is enabled or disabled.
        /// </summary>
        protected virtual void EnabledChanged()
        {
            if (Enabled)
                AttachEvents();
            else
                DetachEvents();
        }

        #endregion
    }
}
