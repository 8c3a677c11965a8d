/*
 * Rescales a container's child controls in proportion to how far its client area has grown or
 * shrunk from the size it had when captured. Initialize records the parent's client rectangle and
 * each direct child's bounds and hooks a resize event. Each event recomputes the children from
 * those recorded bounds, not their current ones, so rounding never builds up. With child resizing
 * on, nested containers get their own resizers, kept in a list, which follow their own parents'
 * size changes. The FixedX, FixedY and SizeButtons settings are pushed down to these resizers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.C1ChartBase
{
    internal class DialogResizer
    {
        Control _parentControl;
        /// <summary>
        /// Bounds captured by Initialize: the parent's client rectangle under its own key, and each
        /// direct child's location and size; only controls present here are moved.
        /// </summary>
        Dictionary<Control, Rectangle> _initialValues;
        List<DialogResizer> _dialogResizers;
        /// <summary>
        /// Containers listed here get no resizer of their own.
        /// </summary>
        Control[] _excludedControlsAsParents;
        bool _autoChildren;
        bool _suspended;
        bool _fixedX;
        bool _fixedY;
        bool _sizeButtons;

        public DialogResizer()
        { }

        public DialogResizer(Control parentControl)
        {
            this._parentControl = parentControl;
        }

        /// <summary>
        /// Creates a resizer for the control and captures its layout at once, so the control's
        /// children should already be placed when it is called.
        /// </summary>
        public static DialogResizer CreateInitialized(Control parentControl, bool autoChildren, Control[] excludedAsParents)
        {
            DialogResizer result = new DialogResizer(parentControl);
            result._autoChildren = autoChildren;
            result._excludedControlsAsParents = excludedAsParents;
            result.Initialize();
            return result;
        }

        public static DialogResizer CreateInitialized(Control parentControl, bool autoChildren)
        {
            DialogResizer result = new DialogResizer(parentControl);
            result._autoChildren = autoChildren;
            result._excludedControlsAsParents = null;
            result.Initialize();
            return result;
        }

        public static DialogResizer CreateInitialized(Control parentControl, Control[] excludedAsParents)
        {
            return CreateInitialized(parentControl, false, excludedAsParents);
        }

        public static DialogResizer CreateInitialized(Control parentControl)
        {
            return CreateInitialized(parentControl, false, null);
        }

        public Control ParentControl
        {
            get
            {
                return _parentControl;
            }
            set
            {
                // Switching to another control first detaches from the old one and discards its
                // captured bounds and child resizers; then the new control's current layout is
                // captured.
                if (_parentControl != null && _parentControl != value)
                {
                    DeInitialize();
                    _parentControl = null;
                }
                _parentControl = value;
                Initialize();
            }
        }

        public Control[] ExcludeAsParents
        {
            get
            {
                return _excludedControlsAsParents;
            }
            set
            {
                _excludedControlsAsParents = value;
            }
        }

        public bool ResizeChildren
        {
            get
            {
                return _autoChildren;
            }
            set
            {
                if (value != _autoChildren)
                {
                    // When the setting was on and child resizers exist, they are detached.
                    // Otherwise the new value is stored and nested containers are walked again,
                    // each getting a new resizer created with that value.
                    if (_autoChildren && _dialogResizers != null && _dialogResizers.Count > 0)
                    {
                        foreach (DialogResizer dlr in _dialogResizers)
                        {
                            dlr.DeInitialize();
                        }
                        _autoChildren = value;
                    }
                    else
                    {
                        _autoChildren = value;
                        foreach (Control c in _parentControl.Controls)
                        {
                            resizeChildren(c);
                        }
                    }
                }
            }
        }

        void _parentControl_Resize(object sender, EventArgs e)
        {
            // Only the parent's own event triggers a relayout.
            if (sender == _parentControl)
            {
                OnParentControlResize();
            }
        }

        public bool Suspended
        {
            get
            {
                return _suspended;
            }
            set
            {
                if (_suspended != value)
                {
                    // Any change relayouts: resuming applies the parent's current size at once,
                    // while suspending makes the call return straight away.
                    _suspended = !_suspended;
                    OnParentControlResize();
                }
            }
        }

        public bool FixedX
        {
            get
            {
                return _fixedX;
            }
            set
            {
                if (_fixedX != value)
                {
                    _fixedX = value;
                    // The new value is copied to each child resizer, which passes it on to its own
                    // children.
                    if (_autoChildren && _dialogResizers != null)
                    {
                        foreach (DialogResizer dlr in _dialogResizers)
                        {
                            dlr.FixedX = value;
                        }
                    }
                }
            }
        }

        public bool FixedY
        {
            get
            {
                return _fixedY;
            }
            set
            {
                if (_fixedY != value)
                {
                    _fixedY = value;
                    if (_autoChildren && _dialogResizers != null)
                    {
                        foreach (DialogResizer dlr in _dialogResizers)
                        {
                            dlr.FixedY = value;
                        }
                    }
                }
            }
        }

        public bool SizeButtons
        {
            get
            {
                return _sizeButtons;
            }
            set
            {
                if (_sizeButtons != value)
                {
                    _sizeButtons = value;
                    if (_autoChildren && _dialogResizers != null)
                    {
                        foreach (DialogResizer dlr in _dialogResizers)
                        {
                            dlr.SizeButtons = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Skips PropertyGrid controls and excluded ones. Any other control with children gets a
        /// resizer built with the current settings, and then its children are walked as well.
        /// </summary>
        void resizeChildren(Control c)
        {
            if (c is PropertyGrid) return;
            if (_excludedControlsAsParents!=null && _excludedControlsAsParents.Length > 0)
            {
                foreach (Control ctl in _excludedControlsAsParents)
                    if (c == ctl)
                        return;
            }

            if (c.Controls != null && c.Controls.Count > 0)
            {
                AddChildContainerResizer(DialogResizer.CreateInitialized(c, _autoChildren, _excludedControlsAsParents));
                foreach (Control cc in c.Controls)
                {
                    resizeChildren(cc);
                }
            }
        }

        public void Initialize()
        {
            if (_initialValues != null)
            {
                _initialValues.Clear();
                _initialValues = null;
            }

            if (_parentControl != null)
            {
                // A form without child resizing relayouts through ResizeEnd, once a user resize
                // finishes; otherwise every Resize triggers a relayout.
                if (_parentControl is Form && !_autoChildren)
                    ((Form)_parentControl).ResizeEnd += new EventHandler(_parentControl_Resize);
                else
                    _parentControl.Resize += new EventHandler(_parentControl_Resize);
                _initialValues = new Dictionary<Control, Rectangle>();
                // The parent is keyed by itself and stores its client rectangle, which
                // OnParentControlResize uses as the reference size.
                _initialValues.Add(_parentControl, _parentControl.ClientRectangle);

                foreach (Control c in _parentControl.Controls)
                {
                    _initialValues.Add(c, new Rectangle(c.Location, c.Size));
                    if (_autoChildren)
                        resizeChildren(c);
                }
            }
        }

        public void DeInitialize()
        {
            if (_dialogResizers != null)
            {
                // The field is cleared before the child resizers are torn down, and the old list
                // is emptied afterwards.
                List<DialogResizer> dialogResizers = _dialogResizers;
                _dialogResizers = null;
                foreach (DialogResizer dlr in dialogResizers)
                {
                    dlr.DeInitialize();
                }
                dialogResizers.Clear();
            }

            if (_parentControl != null)
            {
                Control parentControl = _parentControl;
                _parentControl = null;
                // The event to unhook is chosen by the same Form and child-resizing test that
                // Initialize used to hook it.
                if (parentControl is Form && !_autoChildren)
                    ((Form)parentControl).ResizeEnd -= new EventHandler(_parentControl_Resize);
                else
                    parentControl.Resize -= new EventHandler(_parentControl_Resize);
            }

            if (_initialValues != null)
            {
                _initialValues.Clear();
                _initialValues = null;
            }
        }

        /// <summary>
        /// Child resizers are only tracked here; each one relayouts from its own parent's event.
        /// </summary>
        public void AddChildContainerResizer(DialogResizer dialogResizer)
        {
            if (_dialogResizers == null)
                _dialogResizers = new List<DialogResizer>();
            _dialogResizers.Add(dialogResizer);
        }

        /// <summary>
        /// Maps each recorded child rectangle through the ratios of current to initial client width
        /// and height. The right and bottom edges are scaled and the size is taken as their
        /// distance from the new left and top, so neighbouring controls keep touching after
        /// rounding. For an initial 200x100 client now 300x150, a child at X 20 with width 40
        /// becomes X 30 with width 60; with FixedX it stays at X 20 and widens to 70.
        /// </summary>
        public void OnParentControlResize()
        {
            if (_suspended)
                return;
            if (_parentControl != null && _initialValues != null && _initialValues.ContainsKey(_parentControl))
            {
                bool layoutSuspended = false;
                try
                {
                    Size cSize = _parentControl.ClientSize;
                    Size iSize = _initialValues[_parentControl].Size;
                    double widthProportion = (double)cSize.Width / iSize.Width;
                    double heightProportion = (double)cSize.Height / iSize.Height;

                    _parentControl.SuspendLayout();
                    layoutSuspended = true;
                    foreach (Control c in _parentControl.Controls)
                    {
                        if (_initialValues.ContainsKey(c))
                        {
                            c.SuspendLayout();
                            Rectangle iRect = _initialValues[c];
                            Rectangle nRect = iRect;
                            int x = iRect.X;
                            int y = iRect.Y;
                            int w = iRect.Width;
                            int h = iRect.Height;

                            x = _fixedX?iRect.X:(int)System.Math.Round(iRect.X * widthProportion);
                            y = _fixedY?iRect.Y:(int)System.Math.Round(iRect.Y * heightProportion);
                            nRect.Location = new Point(x, y);
                            w = (int)System.Math.Round((iRect.X + iRect.Width) * widthProportion - x);
                            h = (int)System.Math.Round((iRect.Y + iRect.Height) * heightProportion - y);
                            nRect.Size = new Size(w, h);

                            // These controls keep their recorded height and are centred vertically
                            // in the scaled band, and buttons also keep their width unless
                            // SizeButtons is set. A vertical TrackBar instead keeps its width and
                            // is centred horizontally. With a scaled height of 30 and an original
                            // height of 20, the control moves down by 5.
                            if (c is TrackBar || c is NumericUpDown || c is CheckBox ||
                                (c is Button && !_sizeButtons) ||
                                (c is TextBox && !((TextBox)c).Multiline) ||
                                c is ComboBox)
                            {
                                TrackBar tb = c as TrackBar;
                                if (tb != null && tb.Orientation == Orientation.Vertical)
                                {
                                    nRect.Location = new Point(x + (w - iRect.Width) / 2, y);
                                    nRect.Width = iRect.Width;
                                }
                                else
                                {
                                    nRect.Location = new Point(x, y + (h - iRect.Height) / 2);
                                    nRect.Height = iRect.Height;
                                    if (c is Button)
                                        nRect.Width = iRect.Width;
                                }
                            }

                            c.Location = nRect.Location;
                            c.Size = nRect.Size;
                            // ResumeLayout(false) avoids a layout pass per control; the parent
                            // resumes the same way after the loop.
                            c.ResumeLayout(false);
                        }
                    }
                    _parentControl.ResumeLayout(false);
                    layoutSuspended = false;
                }
                catch { }
                finally
                {
                    // Any exception is swallowed. If it struck between SuspendLayout and the
                    // normal resume, the parent's layout is resumed here with a layout pass.
                    if (layoutSuspended)
                    {
                        _parentControl.ResumeLayout();
                        layoutSuspended = false;
                    }
                }
            }
        }
    }
}
