/*
 * A row that edits a range condition as two expression editors separated by an "&" label, both
 * built over the same expressions model. It forwards data refresh, button visibility and disposal
 * to both editors, and reports the visible, enabled ones as focus targets. For accessibility it
 * presents itself as a pane named "Range Condition" whose children are the two editors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.RulesManager.Accessibility;
using C1.Win.RulesManager.Model;

namespace C1.Win.RulesManager.View
{
    internal class RangeElement : BaseRowPanel, IAccessibleElement, IDisposable
    {
        AccessibleObject _accObject;
        IExpressionsModel _model;
        ExpressionEditorElement _start;
        LabelElement _lbl;
        ExpressionEditorElement _end;

        public RangeElement(IExpressionsModel model)
        {
            _model = model;
            // Children share one height and the row fills the width; the label is kept out of the
            // width stretching.
            this.IsHeightUnified = true;
            this.IsStretchToWidth = true;
            _start = new ExpressionEditorElement(model);
            // The names become the accessible names of the two editors.
            _start.Name = "StartRangeEditor";
            _lbl = new LabelElement("&");
            _end = new ExpressionEditorElement(model);
            _end.Name = "EndRangeEditor";

            this.Children.Add(_start);
            this.Children.Add(_lbl);
            this.Children.Add(_end);
        }

        public bool IsExpressionButtonVisible
        {
            // Visibility is read from the start editor's button only, while the setter updates
            // both buttons.
            get => _start.Button?.Visible ?? false;
            set
            {
                if (_start.Button != null)
                    _start.Button.Visible = value;
                if (_end.Button != null)
                    _end.Button.Visible = value;
            }
        }

        /// <summary>
        /// Returns the start editor, then the end editor, skipping any that is hidden or disabled;
        /// the list may be empty.
        /// </summary>
        public List<Element> GetFocusableElements()
        {
            List<Element> result = new List<Element>();
            if (_start.IsVisible && _start.IsEnabled)
                result.Add(_start);
            if (_end.IsVisible && _end.IsEnabled)
                result.Add(_end);
            return result;
        }

        public void UpdateData()
        {
            _start.UpdateData();
            _end.UpdateData();
        }

        protected override bool IsWidthStretchableElement(Element child)
        {
            return child != this._lbl;
        }

        public ExpressionEditorElement StartEditor
        {
            get => _start;
        }

        public ExpressionEditorElement EndEditor
        {
            get => _end;
        }

        #region IAccessibleElement

        Element IAccessibleElement.Element
        {
            get => this;
        }

        string IAccessibleElement.DefaultAction
        {
            get => string.Empty;
        }

        /// <summary>
        /// The pane takes no focus itself; focus goes to the editors listed by
        /// GetFocusableElements.
        /// </summary>
        void IAccessibleElement.Focus()
        {
            //do nothing
        }

        AccessibleRole IAccessibleElement.Role
        {
            get => AccessibleRole.Pane;
        }

        ArrayList IAccessibleElement.Children
        {
            // A new list is built on each call.
            get => new ArrayList() { _start, _end };
        }

        AccessibleObject IAccessibleElement.AccessibleObject
        {
            get
            {
                if (_accObject == null)
                {
                    _accObject = new ElementAccessibleObject(this);
                }
                return _accObject;
            }
        }

        string IAccessibleElement.Name
        {
            get => "Range Condition";
        }

        string IAccessibleElement.Value
        {
            // The pane has no value of its own and ignores writes; the values live in the two
            // editors.
            get => string.Empty;
            set
            {
                //do nothing
            }
        }

        AccessibleStates IAccessibleElement.State
        {
            get
            {
                AccessibleStates s = 0;
                if (!IsEnabled || !IsVisible)
                {
                    s |= AccessibleStates.Unavailable;
                }
                return s;
            }
        }

        void IAccessibleElement.DoDefaultAction()
        {
            //do nothing
        }
        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Both editors are disposed; the label is not.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _start.Dispose();
                _end.Dispose();
            }
        }

        #endregion
    }
}
