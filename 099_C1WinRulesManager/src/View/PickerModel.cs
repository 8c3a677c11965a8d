/*
 * Holds a picker's value and creates its popup form and drop-down pane lazily from the factories
 * passed in. Before the pane exists, the value lives in _value and setting it raises ValueChanged
 * here. Once the pane exists, it holds the value. Its ValueChanged closes the form and is
 * forwarded. Theme and right-to-left are stored, then pushed to the pane when it is created and
 * whenever they change.
 */
using System;
using C1.Framework;
using C1.Win.RulesManager.Styles;

namespace C1.Win.RulesManager.View
{
    internal class PickerModel<T> : IDisposable
    {
        private Func<IPopupForm> _formCreator;
        private Func<IValuableElement<T>> _paneCreator;
        private IPopupForm _form;
        private IValuableElement<T> _pane;
        private T _value;
        private bool _rtl;

        public event EventHandler ValueChanged;

        public PickerModel(Func<IPopupForm> formCreator, Func<IValuableElement<T>> paneCreator)
        {
            _formCreator = formCreator;
            _paneCreator = paneCreator;
        }

        protected RulesManagerStyles Theme { get; private set; }

        protected IPopupForm Form
        {
            get
            {
                // The form is created on first read. A null result from the factory is tried again
                // on the next read.
                if (_form == null && _formCreator != null)
                {
                    _form = _formCreator();
                }
                return _form;
            }
            private set { _form = value; }
        }

        public IValuableElement<T> Pane
        {
            get
            {
                if (_pane == null && _paneCreator != null)
                {
                    // The new pane takes the stored value before the handler is attached, so that
                    // first assignment is not forwarded. It then gets the direction, the theme and
                    // a DPI-scaled 1-pixel border, matching state set before it existed.
                    _pane = _paneCreator();
                    _pane.Value = _value;
                    _pane.ValueChanged += new EventHandler(OnDropDownValueChanged);
                    ((Element)_pane).RightToLeft = RightToLeft;
                    _pane.ApplyStyle(Theme);

                    if (_pane.Style != null)
                    {
                        _pane.Style.Border = Util.HighDpi.Scale(1);
                    }
                }
                return _pane;
            }
            private set { _pane = value; }
        }

        public T Value
        {
            get
            {
                // Once a pane exists, _value may be stale, so the pane is read instead.
                if (_pane != null)
                {
                    return _pane.Value;
                }
                return _value;
            }
            set
            {
                // Compares with the current Value, from the pane or the field, using
                // object.Equals. With a pane, notification comes from the pane's ValueChanged
                // through OnDropDownValueChanged. Without one, the event is raised here.
                if (!Equals(Value, value))
                {
                    _value = value;
                    if (_pane != null)
                    {
                        _pane.Value = value;
                    }
                    else
                    {
                        ValueChanged?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
        }

        public bool RightToLeft
        {
            get { return _rtl; }
            set
            {
                if (_rtl != value)
                {
                    _rtl = value;
                    if (_pane != null)
                    {
                        ((Element)_pane).RightToLeft = value;
                    }
                }
            }
        }

        /// <summary>
        /// Reading Form creates the form, so the first check already builds it. The result is false
        /// when no form can be made.
        /// </summary>
        public bool IsDropDown => Form?.Visible ?? false;

        public void OpenDropDown()
        {
            // Does nothing when no form could be created.
            Form?.OpenPopup();
        }

        public void CloseDropDown()
        {
            Form?.Close();
        }

        public void ApplyStyle(RulesManagerStyles theme)
        {
            Theme = theme;
            // The stored theme also serves a pane created later. An existing pane is restyled and
            // its border set again, as at creation.
            if (_pane != null)
            {
                _pane.ApplyStyle(theme);
                if (_pane.Style != null)
                {
                    _pane.Style.Border = Util.HighDpi.Scale(1);
                }
            }
        }

        private void OnDropDownValueChanged(object sender, EventArgs e)
        {
            // Uses _form rather than Form, so a value change never creates a form just to close
            // it.
            _form?.Close();
            // Forwards the pane's own sender; BasePickerElement replaces it with itself.
            ValueChanged?.Invoke(sender, e);
        }

        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes only what was created. The pane is unhooked first, and disposed only if
                // it implements IDisposable.
                _form?.Dispose();
                if (_pane != null)
                {
                    _pane.ValueChanged -= OnDropDownValueChanged;
                    if (_pane is IDisposable disposable)
                    {
                        disposable.Dispose();
                    }
                }
            }
        }
        #endregion
    }
}
