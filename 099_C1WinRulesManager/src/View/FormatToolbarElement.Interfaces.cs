/*
 * Adds an update counter, theme styling, change notification and accessibility support to the
 * format toolbar. Child element events funnel into OnPropertyChanged, which raises PropertyChanged
 * with the name "Format" unless an update is in progress. Code that pushes values into the
 * children wraps that work in BeginUpdate and EndUpdate, so its own writes are not reported back
 * as user edits.
 */
using C1.Win.RulesManager.Accessibility;
using C1.Win.RulesManager.Model;
using C1.Win.RulesManager.Styles;
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.RulesManager.View
{
    partial class FormatToolbarElement : IUpdatable, INotifyPropertyChanged, IAccessibleElement
    {
        #region ** fields

        /// <summary>
        /// Nesting depth of BeginUpdate calls; zero means no update is in progress.
        /// </summary>
        private int _update;

        #endregion

        #region ** implementation

        public bool IsUpdating
        {
            get
            {
                return _update != 0;
            }
        }

        public void BeginUpdate()
        {
            _update++;
        }

        public void EndUpdate()
        {
            // Clamped at zero so an extra EndUpdate cannot drive the counter negative and leave
            // IsUpdating stuck true; Begin, End, End leaves 0, not -1.
            _update = Math.Max(0, _update - 1);
        }

        #endregion

        #region ** IThemeable

        public override void ApplyStyle(RulesManagerStyles theme)
        {
            base.ApplyStyle(theme);
            if (theme != null)
            {
                var l = theme.Common.Line;
                // The top edge gets zero thickness, so the toolbar draws left, right and bottom
                // lines of the theme's line width but no top line.
                this.Style.Border = new C1.Framework.Thickness(l, 0, l, l);
                this.Style.BorderColor = theme.Common.BorderColor;
            }
        }

        #endregion

        #region INotifyPropertyChanged

        protected void OnPropertyChanged()
        {
            if (!IsUpdating)
            {
                // Every change is reported under the single name "Format", so listeners re-read
                // the whole format instead of one property.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Format"));
            }
        }
        protected void OnPropertyChanged(object sender, EventArgs e) => OnPropertyChanged();

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region IAccessibleElement

        private AccessibleObject _accObject;

        C1.Framework.Element IAccessibleElement.Element
        {
            get { return this; }
        }
        string IAccessibleElement.DefaultAction
        {
            get { return string.Empty; }
        }
        void IAccessibleElement.Focus() { }
        AccessibleRole IAccessibleElement.Role
        {
            get
            {
                return AccessibleRole.ToolBar;
            }
        }
        /// <summary>
        /// Children that do not implement IAccessibleElement are left out of the accessible tree;
        /// order follows the Children collection.
        /// </summary>
        ArrayList IAccessibleElement.Children
        {
            get
            {
                var result = new ArrayList();
                foreach (var child in this.Children)
                {
                    if (child is IAccessibleElement)
                    {
                        result.Add(child);
                    }
                }
                return result;
            }
        }
        AccessibleObject IAccessibleElement.AccessibleObject
        {
            get
            {
                // Created lazily on first request and cached, so each later call returns the same
                // accessible object.
                if (_accObject == null)
                {
                    _accObject = new ElementAccessibleObject(this);
                }
                return _accObject;
            }
        }
        string IAccessibleElement.Name => "Format Toolbar";
        string IAccessibleElement.Value
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }
        AccessibleStates IAccessibleElement.State
        {
            get
            {
                var state = AccessibleStates.None;
                // Reported unavailable when disabled or hidden; otherwise no state flags are set.
                if (!IsEnabled || !IsVisible)
                {
                    state |= AccessibleStates.Unavailable;
                }
                return state;
            }
        }
        void IAccessibleElement.DoDefaultAction() { }
        #endregion
    }
}
