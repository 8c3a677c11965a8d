/*
 * Base for editor add-ons that hook events on an IExpressionTextEditor and can be switched on and
 * off. Setting Enabled to a new value calls EnabledChanged, which attaches the events when on and
 * detaches them when off, and Dispose detaches them. The constructor only marks the module
 * enabled, so a subclass attaches its own events, as IntelliDescription does.
 */
using System;

namespace BELVIVAN.ExpressionEditor
{
    internal abstract class BaseIntelliModule : IDisposable
    {
        #region singleton

        private bool _enabled;

        #endregion

        #region implement

        protected abstract void AttachEvents();

        protected abstract void DetachEvents();

        public BaseIntelliModule(IExpressionTextEditor editor)
        {
            Editor = editor;
            _enabled = true;
        }

        #endregion

        #region overriden

        public virtual void Dispose()
        {
            DetachEvents();
        }

        #endregion

        #region property

        protected IExpressionTextEditor Editor { get; private set; }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    EnabledChanged();
                }
            }
        }

        #endregion

        protected virtual void EnabledChanged()
        {
            if (Enabled)
            {
                AttachEvents();
                return;
            }
            DetachEvents();
        }
    }
}
