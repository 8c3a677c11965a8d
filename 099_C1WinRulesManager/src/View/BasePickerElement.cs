/*
 * Base for drop-down picker buttons. The value, popup form and drop-down pane live in a
 * PickerModel. The model builds the form and pane from two abstract factories that subclasses
 * implement. A click toggles the popup. Value changes from the model are re-raised with the picker
 * as sender. The accessible value is parsed with Convert.ChangeType, and failures are ignored.
 * Tooltip text goes through the enclosing RulesView's BeforeTooltipShow hook. Dispose releases the
 * model.
 */
using System;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.RulesManager.View
{
    // This class is pattern for all _*Picker elements
    internal abstract class BasePickerElement<T> : BaseButtonElement, IValuableElement<T>, IStyledElement, IDisposable
    {
        /// <summary>
        /// Owns the lazily created form and pane, and is disposed in Dispose(bool).
        /// </summary>
        private PickerModel<T> _model;

        protected abstract IPopupForm CreatePopupForm();
        protected abstract IValuableElement<T> CreateDropDownPane();

        public event EventHandler ValueChanged;
        public BasePickerElement(string text = null) : base(ButtonType.Default, null)
        {
            // The abstract methods are wrapped in delegates and not called here. The model invokes
            // them only when it first needs the form or the pane.
            _model = new PickerModel<T>(new Func<IPopupForm>(CreatePopupForm), new Func<IValuableElement<T>>(CreateDropDownPane));
            _model.ValueChanged += new EventHandler(OnValueChanged);
        }

        #region IValuableElement<T>
        public T Value
        {
            get { return _model.Value; }
            set { _model.Value = value; }
        }
        #endregion

        protected IValuableElement<T> Pane
        {
            get { return _model.Pane; }
        }

        #region Style
        public override void ApplyStyle(Styles.RulesManagerStyles theme)
        {
            base.ApplyStyle(theme);
            // The model keeps the theme so a pane created later is styled too, and restyles a pane
            // that already exists.
            _model.ApplyStyle(theme);
        }
        #endregion

        protected override string AccValue
        {
            get { return Value.ToString(); }
            set
            {
                try
                {
                    // convert safety
                    Value = (T)Convert.ChangeType(value, typeof(T));
                }
                catch (Exception) { }
            }
        }

        protected override void OnRightToLeftChanged()
        {
            base.OnRightToLeftChanged();
            // Keeps the model's direction in step, so a pane created later starts with the same
            // RightToLeft.
            _model.RightToLeft = RightToLeft;
        }

        protected override void OnClick()
        {
            // A click toggles the drop-down. An open popup closes, otherwise it opens. Reading
            // IsDropDown on the first click already creates the form. The toggle counts as the
            // button's click, so the view does not click it again after this mouse up.
            ButtonElement.ClicksRaised++;
            if (_model.IsDropDown)
            {
                _model.CloseDropDown();
            }
            else
            {
                _model.OpenDropDown();
            }
        }

        protected override AccessibleRole AccRole
        {
            get { return AccessibleRole.ButtonDropDown; }
        }

        protected virtual void OnValueChanged(object sender, EventArgs e)
        {
            // The sender is replaced with this picker, so subscribers never see the pane or the
            // model.
            ValueChanged?.Invoke(this, e);
        }

        public override string ToolTipText
        {
            get
            {
                // With no RulesView ancestor, DefaultToolTip is returned as is.
                RulesView view = GetParentOfType(typeof(RulesView)) as RulesView;
                if (view != null)
                {
                    // Handlers get the Name, the default tooltip and the current Value. Setting
                    // Cancel suppresses the tooltip with an empty string; otherwise whatever
                    // e.ToolTip holds is shown.
                    BeforeTooltipShowEventArgs e = new BeforeTooltipShowEventArgs(Name, DefaultToolTip, Value);
                    view.RaiseBeforeTooltipShow(e);
                    if (e.Cancel)
                    {
                        return string.Empty;
                    }
                    return e.ToolTip;
                }
                return DefaultToolTip;
            }
            // Only the default is set, so the getter may still return different text after
            // handlers run.
            set { DefaultToolTip = value; }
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
                // Disposing the model disposes the form and pane if they were created.
                _model.Dispose();
            }
        }
        #endregion

        #region IStyledElement
        Style IStyledElement.Style
        {
            get { return Style; }
        }
        bool IStyledElement.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        bool IStyledElement.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }
        #endregion
    }
}
