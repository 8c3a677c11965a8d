/*
 * Shows the model's rules as a column of RuleElement rows. Each Update reuses existing rows and
 * adds or removes only the difference. The checkbox, priority and delete-button options are pushed
 * down to the rows whenever they change or a row is refreshed. One row at a time is hot and shows
 * its buttons while the cursor is over it. Row clicks are reported as ItemClick with the row's
 * rule, and the list exposes itself to accessibility as a list of its accessible rows.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System;
using C1.Win.RulesManager.Accessibility;
using C1.Win.RulesManager.Model;

namespace C1.Win.RulesManager.View
{
    internal class RulesListElement : BaseColumnPanel, IAccessibleElement
    {
        /// <summary>
        /// The row whose buttons are currently shown, or null.
        /// </summary>
        private RuleElement _hotItem;
        private bool _isCheckBoxVisible = true;
        private bool _allowChangePriority = true;
        private bool _isDeleteButtonsVisible = true;
        private IRulesModel _model;

        public event EventHandler<RuleChangedEventErgs> ItemClick;

        public RulesListElement(IRulesModel model)
        {
            _model = model;

            // Builds no rows here unless the element is already visible and the model has rules.
            Update();
        }

        public bool IsCheckBoxVisible
        {
            get { return _isCheckBoxVisible; }
            set { SetProperty(ref _isCheckBoxVisible, value); }
        }

        public bool AllowChangePriority
        {
            get { return _allowChangePriority; }
            set { SetProperty(ref _allowChangePriority, value); }
        }

        public bool IsDeleteButtonVisible
        {
            get { return _isDeleteButtonsVisible; }
            set { SetProperty(ref _isDeleteButtonsVisible, value); }
        }

        public void Show()
        {
            // Visible is set before Update because Update does nothing while hidden.
            Visible = true;

            Update();
        }

        public void Update()
        {
            if (_model.Rules == null)
            {
                return;
            }

            if (!IsVisible)
            {
                return;
            }

            // Any shown buttons are hidden first because rows may be rebound to other rules below.
            _hotItem?.ShowButtons(false);
            _hotItem = null;

            int newSize = _model.Rules.Count();

            // A count of zero releases every row and stops.
            if (newSize == 0)
            {
                Clear();

                return;
            }

            int oldSize = Children.Count;
            int minSize = Math.Min(newSize, oldSize);

            // The first min(new, old) rows are rebound in place, with their options refreshed
            // before the new rule is applied.
            for (int i = 0; i < minSize; i++)
            {
                var re = (RuleElement)Children[i];

                UpdateOptions(re);
                re.UpdateWith(_model.Rules[i]);
            }

            if (newSize > oldSize)
            {
                for (int i = minSize; i < newSize; i++)
                {
                    var re = new RuleElement(_model);

                    UpdateOptions(re);
                    re.UpdateWith(_model.Rules[i]);
                    // Only new rows need the current theme applied here.
                    re.ApplyStyle(Theme);
                    AttachToItem(re);
                    Children.Add(re);
                }
            }

            if (newSize < oldSize)
            {
                // Each pass removes the row at minSize, so later rows shift down. Example: 5 rows
                // and 3 rules remove index 3 twice, leaving rows 0 to 2.
                for (int i = minSize; i < oldSize; i++)
                {
                    Release(Children[minSize] as RuleElement);
                    Children.RemoveAt(minSize);
                }
            }
        }

        public List<C1.Framework.Element> GetFocusableElements()
        {
            var list = new List<C1.Framework.Element>();

            foreach (var e in Children)
            {
                if (e is RuleElement re)
                {
                    list.Add(re);
                }
            }

            return list;
        }

        private void Clear()
        {
            foreach (var re in Children)
            {
                Release(re as RuleElement);
            }

            Children.Clear();
        }

        private void Release(RuleElement re)
        {
            if (re == null)
            {
                return;
            }

            DetachFromItem(re);
            // A released row is unsubscribed and disposed, so it must not be reused.
            re.Dispose();
        }

        private void UpdateOptions(RuleElement re)
        {
            if (re == null)
            {
                return;
            }

            re.IsCheckBoxVisible = IsCheckBoxVisible;
            re.AllowChangePriority = AllowChangePriority;
            re.IsDeleteButtonVisible = IsDeleteButtonVisible;
        }

        private void AttachToItem(RuleElement re)
        {
            if (re == null)
            {
                return;
            }

            re.Click += OnItemClick;
            re.MouseEnter += OnItemMouseEnter;
            re.MouseLeave += OnItemMouseLeave;
        }

        private void DetachFromItem(RuleElement re)
        {
            if (re == null)
            {
                return;
            }

            re.Click -= OnItemClick;
            re.MouseEnter -= OnItemMouseEnter;
            re.MouseLeave -= OnItemMouseLeave;
        }

        private void SetProperty<T>(ref T prop, T value)
        {
            // Only a real change is pushed to existing rows; rows created later pick up the values
            // in Update.
            if (!object.Equals(prop, value))
            {
                prop = value;

                foreach (var item in Children)
                {
                    if (item is RuleElement re)
                    {
                        UpdateOptions(re);
                    }
                }
            }
        }

        private void OnItemMouseEnter(object sender, EventArgs e)
        {
            // Entering a new row hides the previous row's buttons, so at most one row shows them.
            if (_hotItem != sender)
            {
                _hotItem?.ShowButtons(false);
                _hotItem = (RuleElement)sender;
                _hotItem.ShowButtons(true);
            }
        }

        private void OnItemMouseLeave(object sender, EventArgs e)
        {
            if (_hotItem != null)
            {
                var host = HostControl as C1.Framework.XView;
                var rect = host.GetBounds(_hotItem);

                rect = host.RectangleToScreen(rect);

                // The row stays hot while the cursor is still inside its screen bounds, and its
                // buttons stay shown.
                if (!rect.Contains(Control.MousePosition))
                {
                    _hotItem.ShowButtons(false);
                    _hotItem = null;
                }
            }
        }


        private void OnItemClick(object s, System.EventArgs e)
        {
            // With no subscribers no event args are built, and senders that aren't RuleElement are
            // ignored.
            if (ItemClick != null)
            {
                var re = s as RuleElement;
                if (re != null)
                {
                    ItemClick(s, new RuleChangedEventErgs(re.Rule));
                }
            }
        }

        #region IAccessibleElement implementation

        C1.Framework.Element IAccessibleElement.Element => this;
        string IAccessibleElement.DefaultAction => string.Empty;

        void IAccessibleElement.Focus()
        {
        }

        AccessibleRole IAccessibleElement.Role => AccessibleRole.List;

        ArrayList IAccessibleElement.Children
        {
            get
            {
                var children = new ArrayList();

                // Only children that implement IAccessibleElement are exposed.
                foreach (var child in Children)
                {
                    if (child is IAccessibleElement)
                    {
                        children.Add(child);
                    }
                }

                return children;
            }
        }

        AccessibleObject _accObject;
        AccessibleObject IAccessibleElement.AccessibleObject
        {
            get
            {
                // Created on the first request and reused afterwards.
                if (_accObject == null)
                {
                    _accObject = new ElementAccessibleObject(this);
                }

                return _accObject;
            }
        }

        string IAccessibleElement.Name => "Rules";
        string IAccessibleElement.Value
        {
            get { return string.Empty; } 
            set { }
        }

        AccessibleStates IAccessibleElement.State
        {
            get
            {
                AccessibleStates states = 0;

                // A hidden or disabled list reports Unavailable; otherwise no states are set.
                if (!IsEnabled || !IsVisible)
                {
                    states |= AccessibleStates.Unavailable;
                }

                return states;
            }
        }

        void IAccessibleElement.DoDefaultAction()
        {
        }

        #endregion

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposing releases every row, unsubscribing and disposing each one.
                Clear();
            }
        }
    }
}
