/*
 * Holds the check state and visibility of the checkbox in the tree view header and reports changes
 * to listeners. Writes to CheckState, directly or through Checked, first raise a cancelable
 * HeaderCheckStateChanging. If no handler cancels, the new state is stored,
 * HeaderCheckStateChanged fires and then PropertyChanged. Visible changes raise only
 * PropertyChanged, through SetField, which skips the notification when the value is equal.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.TreeView.Localization;

namespace C1.Win.TreeView
{
    #region information
    [System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
    #endregion information
    /// <summary>
    ///     Manages the behavior of checkboxes in the C1TreeView header.
    /// </summary>
    public class CheckBoxInfo : INotifyPropertyChanged
    {
        #region ctor
        /// <summary>
        /// Starts unchecked and hidden, matching the DefaultValue attributes on Visible, Checked
        /// and CheckState.
        /// </summary>
        internal CheckBoxInfo()
        {
            _checkState = CheckState.Unchecked;
            _visible = false;
        }
        #endregion ctor

        #region Public Properties

        /// <summary>
        ///     Gets or sets a value indicating whether the CheckBox are displayed in header of first visible C1TreeColumn.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("CheckBoxInfo.Visible", "Gets or sets a value indicating whether the CheckBox are displayed in header of first visible C1TreeColumn.")]
        [DefaultValue(false)]
        public bool Visible
        {
            get { return _visible; }
            set
            {
                SetField<bool>(ref _visible, value, "Visible");
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether the tree node checkbox is in the checked state.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("CheckBoxInfo.Checked", "Gets or sets a value indicating whether the tree node checkbox is in the checked state.")]
        [DefaultValue(false)]
        public bool Checked
        {
            // Indeterminate counts as checked, so only Unchecked reads as false.
            get { return _checkState != CheckState.Unchecked; }
            set
            {
                // Because of this early return, setting true while the state is Indeterminate
                // leaves it Indeterminate; setting false moves it to Unchecked.
                if (value == Checked)
                {
                    return;
                }

                // Goes through CheckState, so the change can be cancelled and raises the same
                // events.
                CheckState = value
                    ? CheckState.Checked
                    : CheckState.Unchecked;
            }
        }

        /// <summary>
        ///     Gets or sets the state of the tree node checkbox.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("CheckBoxInfo.CheckState", "Gets or sets the state of the tree node checkbox.")]
        [DefaultValue(CheckState.Unchecked)]
        public CheckState CheckState
        {
            get { return _checkState; }
            set
            {
                // Assigning the current state does nothing and raises no events.
                if (value != _checkState)
                {
                    var e = new System.ComponentModel.CancelEventArgs();
                    // Handlers see the old state here, because the field is written only after
                    // this call; setting Cancel keeps the old state and suppresses both later
                    // notifications.
                    OnHeaderCheckStateChanging(e);
                    if (e.Cancel)
                    {
                        return;
                    }
                    _checkState = value;
                    // Internal HeaderCheckStateChanged subscribers are notified before
                    // PropertyChanged listeners.
                    OnHeaderCheckStateChanged(EventArgs.Empty);
                    OnPropertyChanged("CheckState");
                }
            }
        }
        #endregion Public Properties

        #region events
        #region HeaderCheckStateChanging

        internal event System.ComponentModel.CancelEventHandler HeaderCheckStateChanging;

        internal void OnHeaderCheckStateChanging(System.ComponentModel.CancelEventArgs e)
        {
            HeaderCheckStateChanging?.Invoke(this, e);
        }
        #endregion HeaderCheckStateChanging

        #region HeaderCheckStateChanged

        internal event EventHandler HeaderCheckStateChanged;

        internal void OnHeaderCheckStateChanged(EventArgs e)
        {
            HeaderCheckStateChanged?.Invoke(this, e);
        }
        #endregion HeaderCheckStateChanged

        #region PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion PropertyChanged
        
        #region SetField
        internal bool SetField<T>(ref T field, T value, string propertyName = null)
        {
            // Returns false without raising PropertyChanged when the value equals the stored one
            // under the type's default equality; otherwise stores it, notifies and returns true.
            if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
        #endregion SetField

        #endregion events

        #region fields
        private CheckState _checkState;
        private bool _visible;
        #endregion fields
    }
}
