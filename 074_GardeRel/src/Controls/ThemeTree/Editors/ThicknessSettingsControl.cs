/*
 * Edits a Padding through four numeric boxes and an "All" checkbox. While "All" is checked, a
 * change in any box is copied to the other three. The last focused box is tracked so that checking
 * "All" spreads that box's number. Value reads the boxes into a Padding and, when set, first sets
 * the checkbox by whether all four sides are equal, then fills the boxes. UpdateEditors applies
 * per-side ranges from a ThicknessProp.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.InputPanel;
using C1.Win.Themes;
using C1.Win.Localization;

namespace GardeRel.Controls.ThemeTree.Editors
{
    [System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public partial class ThicknessSettingsControl : UserControl
    {
        /// <summary>
        /// Starts as neLeft (set in the constructor), so checking "All" before any box gets focus
        /// copies Left.
        /// </summary>
        private InputNumericBox _lastFocusedEdit = null;
        private InputNumericBox[] _allNumericEditors;

        #region Ctor

        // Constructors ///////////////////////////////////////////////////////////////////////////

        #region ** constructors

        public ThicknessSettingsControl()
        {
            this.InitializeComponent();
            // Both SetValue overloads and the "All" logic work over this array of the four side
            // boxes.
            _allNumericEditors = new InputNumericBox[] { neLeft, neTop, neRight, neBottom };
            _lastFocusedEdit = neLeft;

            StringsManager.LocalizeControl(typeof(Strings), this, typeof(ThicknessDropDownForm));
        }

        #endregion

        #endregion

        #region Tools

        // Tools ///////////////////////////////////////////////////////////////////////////////////

        #region ** tools

        void SetValue(InputNumericBox src)
        {
            // Copies src to every other box; if a target raises ValueChanged, it copies the same
            // number back, so all four stay equal.
            for (int i = 0; i < _allNumericEditors.Length; i++)
            {
                if (_allNumericEditors[i] != src)
                    _allNumericEditors[i].Value = src.Value;
            }
        }

        /// <summary>
        /// Copies src only to the listed boxes; an empty list changes nothing.
        /// </summary>
        void SetValue(InputNumericBox src, params InputNumericBox[] dst)
        {
            for (int i = 0; i < dst.Length; i++)
            {
                dst[i].Value = src.Value;
            }
        }

        #endregion

        #endregion

        private void cbAll_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking keeps the current numbers; checking with Top=5 focused and Left=2 sets
            // all four to 5.
            if (cbAll.Checked)
            {
                SetValue(_lastFocusedEdit);
            }
        }

        private void ne_Enter(object sender, EventArgs e)
        {
            // Hooked only to the four numeric boxes' GotFocus, so the cast holds.
            _lastFocusedEdit = (InputNumericBox)sender;
        }

        private void ne_ValueChanged(object sender, EventArgs e)
        {
            if (cbAll.Checked)
            {
                SetValue((InputNumericBox)sender);
            }
        }

        #region Properties

        // Properties ///////////////////////////////////////////////////////////////////////////

        #region ** Designer support

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal Padding Value
        {
            get
            {
                // Padding takes left, top, right, bottom in that order; the decimal-to-int cast
                // drops any fraction.
                return new Padding((int)neLeft.Value, (int)neTop.Value, (int)neRight.Value, (int)neBottom.Value);
            }
            set
            {
                // An equal value is skipped, leaving the checkbox untouched.
                if (Value != value)
                {
                    // The checkbox is set before the boxes, so that for (1,2,3,4) "All" is already
                    // off and the four assignments don't overwrite each other; for (3,3,3,3) it is
                    // on and every copy is 3.
                    if (value.Left == value.Right && value.Left == value.Top && value.Left == value.Bottom)
                    {
                        cbAll.Checked = true;
                    }
                    else
                    {
                        cbAll.Checked = false;
                    }
                    neLeft.Value = (decimal)value.Left;
                    neTop.Value = (decimal)value.Top;
                    neRight.Value = (decimal)value.Right;
                    neBottom.Value = (decimal)value.Bottom;
                }
            }
        }

        #endregion

        #endregion

        #region Methods

        // Methods ///////////////////////////////////////////////////////////////////////////

        #region ** Designer support

        internal void UpdateEditors(ThicknessProp tp)
        {
            UpdateEdit(neLeft, tp.Left);
            UpdateEdit(neRight, tp.Right);
            UpdateEdit(neTop, tp.Top);
            UpdateEdit(neBottom, tp.Bottom);
        }

        private void UpdateEdit(InputNumericBox edit, IntProp prop)
        {
            // Equal bounds, such as 0 and 0, count as no range, and the box keeps its current
            // limits.
            if (prop.MinValue != prop.MaxValue)
            {
                edit.Minimum = (decimal)prop.MinValue;
                edit.Maximum = (decimal)prop.MaxValue;
            }
        }
        #endregion
        #endregion
    }
}
