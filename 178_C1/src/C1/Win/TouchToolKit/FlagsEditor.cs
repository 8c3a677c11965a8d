/*
 * Designer drop-down that edits a flags enum through a checked list of its single-bit members.
 * Initialize picks the enum type and fills the list, narrowed by a DropDownValueAttribute on the
 * property when present. It then sizes the control, remembers the starting value and checks the
 * bits that value contains. Each check or uncheck ORs in or clears that bit in the edited value
 * through SetValue. Escape restores the starting value and Return closes the drop-down, while the
 * height is recomputed when the list's handle is created.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace C1.Win.TouchToolKit
{
    internal class FlagsEditor : DropDownEditor
    {
        public FlagsEditor()
        {
        }

        public override Type GetEditorType()
        {
            return typeof(FlagsDropDown);
        }

        private class FlagsDropDown : DropDownControlBase
        {
            private CheckedListBox _checkedListBox;
            private Panel panel;

            private Type _valueType;
            private IWindowsFormsEditorService _editorService;
            #region Constants

            /// <summary>
            /// Inset in pixels between this control's edge and the list panel, applied on every
            /// side.
            /// </summary>
            private const int BORDERWIDTH = 3;

            #endregion

            #region Fields

            /// <summary>
            /// Value as it was when Initialize ran; Escape writes it back.
            /// </summary>
            private object _value = (int)0;

            #endregion

            #region initialization

            public FlagsDropDown(FlagsEditor editor)
            {
                _checkedListBox = new CheckedListBox();
                _checkedListBox.CheckOnClick = true;
                _checkedListBox.HandleCreated += new EventHandler(OnHandleCreated);

                this.InitializeComponent();
            }

            protected override void OnFontChanged(EventArgs e)
            {
                base.OnFontChanged(e);

                // Size is the list's preferred size plus the inset on both sides, e.g. a list 120
                // wide gives 126.
                this.Height = (_checkedListBox.PreferredSize.Height + (BORDERWIDTH * 2));
                this.Width = (_checkedListBox.PreferredSize.Width+(BORDERWIDTH*2));
            }

            /// <summary>
            /// after handle created, countthe correspondent ListBox's height to judge the height of this UserControl.
            /// So there is no scrollbarY any more.
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            void OnHandleCreated(object sender, EventArgs e)
            {
                // With no items there is no item height to measure, so the current size is kept.
                if (_checkedListBox.Items.Count == 0)
                {
                    return;
                }

                int height = 0;
                int TotalNumber = _checkedListBox.Items.Count;
                // Every item is taken to be as tall as item 0. For example, 4 items of 15 pixels
                // give 60, plus 2 for the FixedSingle border set in InitializeComponent and 6 for
                // the inset, so 68 and no vertical scrollbar.
                height = _checkedListBox.GetItemHeight(0) * TotalNumber;

                if (_checkedListBox.BorderStyle == BorderStyle.FixedSingle)
                {
                    height += 2;
                }
                else
                {
                    if (_checkedListBox.BorderStyle == BorderStyle.Fixed3D)
                    {
                        height += System.Windows.Forms.SystemInformation.BorderSize.Height * 4;
                    }
                }
                height += BORDERWIDTH*2;

                this.Height = height;
                panel.Location = new System.Drawing.Point(BORDERWIDTH, BORDERWIDTH);
                // The panel sits inside the inset and is resized to the new client area, so the
                // docked list fills it.
                panel.Size = new System.Drawing.Size(this.ClientSize.Width - 2 * BORDERWIDTH, this.ClientSize.Height - 2 * BORDERWIDTH);
            }

            /// <summary>
            /// Initializes.
            /// </summary>
            private void InitializeComponent()
            {
                this.SuspendLayout();
                this._checkedListBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.OnItemCheck); 

                // checkedListBox1
                this._checkedListBox.Dock = System.Windows.Forms.DockStyle.Fill;
                this._checkedListBox.IntegralHeight = false;
                this._checkedListBox.BorderStyle = BorderStyle.FixedSingle;

                // panel1
                this.panel = new System.Windows.Forms.Panel();
                this.panel.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
                this.panel.Controls.Add(_checkedListBox);
                this.Controls.Add(this.panel);

                // self
                BackColor = SystemColors.Control;

                this.ResumeLayout();
            }
            #endregion

            #region private

            /// <summary>
            /// Adds all Enum values into ListBox.
            /// </summary>
            /// <param name="current"></param>
            private void AddValuesToUI(object current)
            {
                // Clearing first keeps repeated Initialize calls from piling up items.
                _checkedListBox.Items.Clear();

                // if the specified type is not an Enum, do nothing (read only previous behavior)
                if (_valueType == null || !_valueType.IsEnum)
                {
                    return;
                }

                int value = -1;
                bool currentGiven = false;

                // if current value is specified, then remember that and only add such items
                if (current is System.Enum)
                {
                    // Unboxing to int needs the enum's underlying type to be int; any other
                    // underlying type throws here.
                    value = (int)current;
                    currentGiven = true;
                }

                // add all the possible single-bit values to the list
                foreach (object obj in System.Enum.GetValues(_valueType))
                {
                    int val = (int)obj;
                    // Only values whose base-2 logarithm is whole are kept, so 1, 2, 4 and 8 pass.
                    // 3 (1.58), 0 (negative infinity) and negative values (NaN) are skipped, so
                    // combined members never appear.
                    double log = System.Math.Log((double)val, 2d);
                    if (log == (int)log)
                    {
                        if (currentGiven)
                        {
                            // With a root value only its own bits are offered; e.g. root 5 lists
                            // the members for 1 and 4 but not 2.
                            if ((val & value) == val)
                            {
                                _checkedListBox.Items.Add(obj);
                            }
                        }
                        else
                        {
                            _checkedListBox.Items.Add(obj);
                        }
                    }
                }
            }
            #endregion

            #region internal interface

            /// <summary>
            /// Initializes the drop down with the value to edit.
            /// </summary>
            /// <param name="editorService"></param>
            /// <param name="context"></param>
            /// <param name="o"></param>
            public override void Initialize(IWindowsFormsEditorService editorService, ITypeDescriptorContext context, object o)
            {
                _editorService = editorService;

                if (o != null)
                {
                    // The runtime type of a non-null value wins over the declared property type.
                    _valueType = o.GetType();
                }
                else
                {
                    _valueType = context.PropertyDescriptor.PropertyType;
                }

                // When the attribute is absent, root stays null and every single-bit member is
                // listed.
                DropDownValueAttribute atb = (DropDownValueAttribute)context.PropertyDescriptor.Attributes[typeof(DropDownValueAttribute)];
                // root的Enum值
                object root = null;
                if (atb != null)
                {
                    root = atb.Value;
                }

                AddValuesToUI(root);

                if (!_checkedListBox.IsHandleCreated)
                {
                    // If the handle is created here, OnHandleCreated sets the height from the
                    // items just added, and PreferredSize becomes meaningful for the width.
                    _checkedListBox.CreateControl();
                }
                Width = _checkedListBox.PreferredSize.Width + (BORDERWIDTH * 2);

                // The original value is kept for Escape, and a null value is treated as 0.
                _value = (o == null) ? 0 : o;

                base.Initialize(editorService, context, o);

                // set the initial checkstate
                if (_checkedListBox != null && _checkedListBox.Items.Count>0)
                {
                    for (int i = 0; i < _checkedListBox.Items.Count; ++i)
                    {
                        // All boxes are cleared before the value's bits are checked, so marks from
                        // an earlier value do not stay.
                        _checkedListBox.SetItemChecked(i, false);
                    }
                }
                SetCheckedListBoxValues((_value == null) ? 0 : (int)_value);
            }

            #region SetCheckedListBoxValues(int)

            /// <summary>
            /// Checked the correspondent items.
            /// </summary>
            /// <param name="value"></param>
            private void SetCheckedListBoxValues(int value)
            {
                for (int i = 0; i < _checkedListBox.Items.Count; i++)
                {
                    int curValue = Convert.ToInt32(_checkedListBox.Items[i]);
                    // An item is checked when all its bits are in the value; e.g. 5 checks 1 and 4
                    // and leaves 2 unchecked.
                    if ((value & curValue) == curValue)
                    {
                        _checkedListBox.SetItemChecked(i, true);
                    }
                }
            }

            #endregion

            #region OnItemCheckHandler
            private void OnItemCheck(object sender, ItemCheckEventArgs e)
            {
                // if not flags enumeration then do nothing
                if (_valueType == null || !_valueType.IsEnum)
                {
                    return;
                }

                // ItemCheck fires before the box changes, so e.NewValue is the state being
                // applied; a null value reads as 0.
                object current = (GetValue() == null) ? 0 : GetValue();
                // For example, current 5 with item 2 checked gives 7, and unchecking item 4 from 5
                // gives 1. Enum.ToObject turns the int back into the enum type.
                if (e.NewValue == CheckState.Checked)
                {
                    // user is trying to turn this bit flag on: OR it in
                    SetValue(Enum.ToObject(_valueType, Convert.ToInt32(current) | Convert.ToInt32(_checkedListBox.Items[e.Index])));
                }
                else
                {
                    // user is turning the flag off: NOT it then AND to remove it
                    SetValue(Enum.ToObject(_valueType, Convert.ToInt32(current) & ~Convert.ToInt32(_checkedListBox.Items[e.Index])));
                }
            }
            #endregion

            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                if (keyData == Keys.Escape)
                {
                    // Escape puts back the value captured by Initialize, undoing every toggle made
                    // since.
                    SetValue(_value);
                }
                if (keyData == Keys.Return && _editorService != null)
                {
                    _editorService.CloseDropDown();
                }
                // Both keys are still passed on to the base handling.
                return base.ProcessCmdKey(ref msg, keyData);
            }
            protected override void OnGotFocus(EventArgs e)
            {
                // Focus given to this control is forwarded to the list so keyboard toggling works
                // at once.
                _checkedListBox.Select();
                _checkedListBox.Focus();
                base.OnGotFocus(e);
            }
            #endregion
        }
    }

}
