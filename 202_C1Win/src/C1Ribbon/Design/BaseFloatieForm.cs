/*
 * Provides a borderless design-time popup that edits properties of a component through
 * TypeDescriptor property descriptors. Derived forms override the empty virtual hooks: FullRefresh
 * runs RefreshControlsValues and RefreshControlsState inside a BeginUpdate/EndUpdate lock, and
 * SetValue ignores writes while that lock is held, so control events raised during a refresh do
 * not write back. InitFloatieForm must be called with a ServiceHolder before the form is used,
 * because error display, the deactivation notifications and the popup window style depend on it.
 * When the form is deactivated it hides itself, unless it is already closing or a combo box list
 * is open. Dragging the caption moves the form at reduced opacity.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon.Design
{
    internal class BaseFloatieForm : System.Windows.Forms.Form
    {
        #region Fields
        /// <summary>
        /// Source of the ribbon designer used for error messages and hide notifications. It is null
        /// until InitFloatieForm runs, and it decides whether CreateParams adds WS_POPUP.
        /// </summary>
        protected ServiceHolder _sh;
        /// <summary>
        /// Component whose properties the helpers read and write. Every property helper does
        /// nothing, or returns false or null, while it is null.
        /// </summary>
        protected IComponent _component;
        /// <summary>
        /// Screen position of the cursor at the previous drag step. Each move is computed as a
        /// delta from it.
        /// </summary>
        private Point _moveAnchor = Point.Empty;
        private const double FloatieFormMoveOpacity = 0.7;
        /// <summary>
        /// Nesting depth of BeginUpdate/EndUpdate. Any value above zero means updates are locked.
        /// </summary>
        private int _lockCount = 0;
        /// <summary>
        /// Drag state. A left press sets Pending, the first move with the left button held sets
        /// Moving, and _moveEnd returns it to None.
        /// </summary>
        private Moving _moving;
        /// <summary>
        /// True while a combo box list is open, so OnDeactivate does not hide the form during that
        /// time.
        /// </summary>
        protected bool _inDropDown = false;
        /// <summary>
        /// Set once closing starts. It blocks repeated Close calls and stops OnDeactivate from
        /// hiding the form.
        /// </summary>
        protected bool _closing;
        /// <summary>
        /// Pressed and hover flags of the close button, read only by its Paint handler.
        /// </summary>
        private bool _closePushed = false;
        private bool _closeHasMouse = false;
        private enum Moving { None, Pending, Moving }

        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.Panel panelCaption;
        protected System.Windows.Forms.Panel panelContent;
        protected System.Windows.Forms.LinkLabel linkResetToDefault;
        protected System.Windows.Forms.Label labFormCaption;
        private System.Windows.Forms.Button btnClose;
        #endregion

        #region Ctor
        public BaseFloatieForm()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            InitializeComponent();
            // The reset link gets localized text, replacing the empty designer text.
            linkResetToDefault.Text = DesignStrings.MiscStrings.ResetProperties;
        }

        internal virtual void InitFloatieForm(ServiceHolder sh)
        {
            _sh = sh;
            // Pins the reset link near the bottom of the content panel. For example, a content
            // height of 239 puts it at y = 218.
            linkResetToDefault.Location = new Point(5, panelContent.Height - 21);
            // Values and link state are loaded before the caption gets its site-name prefix.
            FullRefresh();
            InitCaption();
        }

        internal virtual void InitCaption()
        {
            if (_component != null && _component.Site != null)
            {
                // Prefixes the current caption with the site name, for example "ribbonButton1 -
                // FormCaption". The caption is left unchanged when the component or its site is
                // null.
                labFormCaption.Text = string.Format("{0} - {1}", _component.Site.Name, labFormCaption.Text);
            }
        }
        #endregion

        #region Refresh
        /// <summary>
        /// Holds the update lock while derived forms push values into their controls, so change
        /// handlers that call SetValue are ignored. The reset link is enabled only when
        /// RefreshControlsState reports something resettable.
        /// </summary>
        internal virtual void FullRefresh()
        {
            BeginUpdate();
            RefreshControlsValues();
            linkResetToDefault.Enabled = RefreshControlsState();
            EndUpdate();
        }

        protected virtual void RefreshControlsValues()
        {
        }

        /// <summary>
        /// Returns whether any edited property can be reset. The base returns false, so the reset
        /// link stays disabled unless a derived form overrides this.
        /// </summary>
        protected virtual bool RefreshControlsState()
        {
            return false;
        }

        protected virtual void ResetValuesToDefault()
        {
        }

        /// <summary>
        /// Asks the property descriptor whether the value differs from its default. Returns false
        /// when there is no component or no property with that name.
        /// </summary>
        protected bool CanResetValue(string propertyName)
        {
            if (_component != null)
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(_component)[propertyName];
                if (pd != null)
                {
                    return pd.CanResetValue(_component);
                }
            }
            return false;
        }

        /// <summary>
        /// Does not refresh the form by itself. The reset link handler calls FullRefresh after
        /// ResetValuesToDefault.
        /// </summary>
        protected void ResetValue(string propertyName)
        {
            if (_component != null)
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(_component)[propertyName];
                if (pd != null)
                {
                    pd.ResetValue(_component);
                }
            }
        }

        /// <summary>
        /// Returns null both for a missing component or property and for a property whose value is
        /// null, so callers cannot tell these cases apart.
        /// </summary>
        protected object GetValue(string propertyName)
        {
            if (_component != null)
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(_component)[propertyName];
                if (pd != null)
                {
                    return pd.GetValue(_component);
                }
            }
            return null;
        }

        /// <summary>
        /// Writes only when the component exists, no update lock is held and the new value differs
        /// by object.Equals. After a successful write the whole form is refreshed so other controls
        /// show any side effects. An InvalidOperationException is shown through the designer and
        /// skips the refresh.
        /// </summary>
        protected void SetValue(string propertyName, object value)
        {
            if (_component != null && !UpdateLocked)
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(_component)[propertyName];
                if (pd != null && !object.Equals(pd.GetValue(_component), value))
                {
                    try
                    {
                        pd.SetValue(_component, value);
                    }
                    catch (InvalidOperationException ioe)
                    {
                        _sh.RibbonDesigner.ShowError(ioe);
                        return;
                    }
                    FullRefresh();
                }
            }
        }

        /// <summary>
        /// Writes to the given component without the lock or equality checks and without
        /// refreshing. Returns true only if SetValue did not throw InvalidOperationException; other
        /// exceptions propagate.
        /// </summary>
        protected bool SetValue(Component component, PropertyDescriptor pd, object value)
        {
            bool res = false;
            try
            {
                pd.SetValue(component, value);
                res = true;
            }
            catch (InvalidOperationException ioe)
            {
                _sh.RibbonDesigner.ShowError(ioe);
            }
            return res; 
        }

        /// <summary>
        /// Calls must be balanced with EndUpdate, otherwise UpdateLocked stays true and SetValue
        /// ignores every write.
        /// </summary>
        protected virtual void BeginUpdate()
        {
            _lockCount++;
        }

        protected virtual void EndUpdate()
        {
            _lockCount--;
        }

        protected bool UpdateLocked
        {
            get { return _lockCount > 0; }
        }
        #endregion

        #region Event handlers and overrides

        /// <summary>
        /// WS_BORDER is always added. WS_POPUP is added only if _sh is already set when the window
        /// handle is created, so the handle must not be created before InitFloatieForm.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.Style |= 8388608; //WS_BORDER
                if (_sh != null)
                {
                    cp.Style |= unchecked((int)0x80000000); //WS_POPUP
                }
                return cp;
            }
        }


        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad (e);
            // Subscribes to every combo box in the control tree, nested ones included, once the
            // controls exist.
            _attachToComboBoxes(this.Controls);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            _closing = true;
            base.OnClosing (e);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed (e);
            // Removes the combo box handlers that were added in OnLoad.
            _detachFromComboBoxes(this.Controls);
        }

        protected override void OnDeactivate(EventArgs e)
        {
            // Deactivation hides the form instead of closing it. The owner floatie's drop-down
            // flag is cleared, and the designer is told about the hide and then about the
            // deactivation.
            if (!_closing && !_inDropDown)
            {
                Hide();
                if (Owner as C1.Util.Design.Floaties.FloatieBase != null)
                {
                    (Owner as C1.Util.Design.Floaties.FloatieBase).InOwnerDropDown = false;
                }
                _sh.RibbonDesigner.AfterHideFloatieForm();
                _sh.RibbonDesigner.UpdateFloatieDeactivated();
            }
            base.OnDeactivate(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Only a plain Escape, with no modifier keys, closes the form. Because KeyPreview is
            // set, this works whichever child control has focus.
            if (e.KeyCode == Keys.Escape && !e.Alt && !e.Control && !e.Shift)
            {
                e.Handled = true;
                if (!_closing)
                {
                    Close();
                }
            }
            base.OnKeyDown (e);
        }

        /// <summary>
        /// Walks the control tree depth-first through each control's Controls collection.
        /// </summary>
        private void _attachToComboBoxes(IEnumerable controls)
        {
            foreach (Control c in controls)
            {
                ComboBox cb = c as ComboBox;
                if (cb != null)
                {
                    cb.DropDown += new EventHandler(ComboBoxDropDown);
                    cb.DropDownClosed += new EventHandler(ComboBoxDropDownClosed);
                }
                _attachToComboBoxes(c.Controls);
            }
        }

        private void _detachFromComboBoxes(IEnumerable controls)
        {
            foreach (Control c in controls)
            {
                ComboBox cb = c as ComboBox;
                if (cb != null)
                {
                    // A new delegate for the same method and instance compares equal to the
                    // subscribed one, so this removes the earlier subscription.
                    cb.DropDown -= new EventHandler(ComboBoxDropDown);
                    cb.DropDownClosed -= new EventHandler(ComboBoxDropDownClosed);
                }
                _detachFromComboBoxes(c.Controls);
            }
        }

        private void ComboBoxDropDown(object sender, EventArgs e)
        {
            _inDropDown = true;
        }

        private void ComboBoxDropDownClosed(object sender, EventArgs e)
        {
            _inDropDown = false;
            // OnDeactivate was skipped while the list was open. If the application lost activation
            // in that time, the form is closed here instead.
            if (!C1.Util.Design.Floaties.Util.InActiveApplication)
            {
                Close();
            }
        }

        /// <summary>
        /// Ignored during a refresh. Otherwise the derived form resets its values and all controls
        /// are reloaded.
        /// </summary>
        protected void linkResetToDefault_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (!UpdateLocked)
            {
                ResetValuesToDefault();
                FullRefresh();
            }
        }

        /// <summary>
        /// Returns false with img null when the dialog is cancelled or the file is not a readable
        /// image. In the second case a message box is shown.
        /// </summary>
        internal bool ImageFromFile(out Image img)
        {
            img = null;
            bool res = false;
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.RestoreDirectory = false;
            dlg.Filter = DesignStrings.MiscStrings.ImageFileMask;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Stream stream;
                if ((stream = dlg.OpenFile()) != null)
                {
                    try
                    {
                        img = Image.FromStream(stream);
                        res = true;
                    }
                    catch 
                    {
                        MessageBox.Show(DesignStrings.MiscStrings.InvalidImageFile, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
            return res;
        }

        #region Closing button
        /// <summary>
        /// Draws an X as two diagonals of seven 2x1 rectangles. At i = 0 they sit at (x, y) and
        /// (x+6, y); at i = 6 they sit at (x+6, y+6) and (x, y+6). The mark is 8 pixels wide and 7
        /// high.
        /// </summary>
        public static void DrawCross(Graphics g, Brush brush, int x, int y)
        {
            Rectangle r = new Rectangle(0, 0, 2, 1);
            for (int i = 0; i < 7; i++)
            {
                r.X = x + i; r.Y = y + i;
                g.FillRectangle(brush, r);
                r.X = x + 6 - i;
                g.FillRectangle(brush, r);
            }
        }

        private void DrawButton(Graphics g, Rectangle r, Brush fill, Brush cross, Pen border)
        {
            g.FillRectangle(fill, r);
            // Centres the cross in the button by subtracting the scaled 8x7 mark size and halving
            // the remainder.
            DrawCross(g, cross, r.Left + (r.Width - Util.Scale(8)) / 2, r.Top + (r.Height - Util.Scale(7)) / 2);
            if (border != null)
            {
                // Width and height are reduced by one because DrawRectangle covers one pixel more
                // than its size.
                g.DrawRectangle(border, r.Left, r.Top, r.Width - 1, r.Height - 1);
            }
        }

        /// <summary>
        /// Without the mouse over it the button is plain caption colour with no border. On hover it
        /// gets a border, and while pressed under the mouse it uses the inactive caption fill.
        /// </summary>
        private void m_btnClose_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Pen pen = null;
            Brush fil = SystemBrushes.ActiveCaption;
            if (_closeHasMouse)
            {
                pen = SystemPens.ActiveCaptionText;
                if (_closePushed)
                {
                    fil = SystemBrushes.InactiveCaption;
                }
            }
            DrawButton(e.Graphics, btnClose.ClientRectangle, fil, SystemBrushes.ActiveCaptionText, pen);
        }

        private void m_btnClose_MouseEnter(object sender, System.EventArgs e)
        {
            _closeHasMouse = true;
            btnClose.Invalidate();
        }

        private void m_btnClose_MouseLeave(object sender, System.EventArgs e)
        {
            _closeHasMouse = false;
            btnClose.Invalidate();
        }

        private void m_btnClose_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            _closePushed = true;
            btnClose.Invalidate();
        }

        private void m_btnClose_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            _closePushed = false;
            btnClose.Invalidate();
        }

        private void m_btnClose_Click(object sender, System.EventArgs e)
        {
            if (!_closing)
            {
                Close();
            }
        }
        #endregion

        #region Double-click Image
        private void m_pbxImage_DoubleClick(object sender, System.EventArgs e)
        {
            if (!_closing)
            {
                Close();
            }
        }
        #endregion

        #region Move FloatiePage
        /// <summary>
        /// Records only the anchor. The form does not move or fade until the mouse actually moves
        /// with the left button held.
        /// </summary>
        private void _moveBegin()
        {
            if (_moving == Moving.None)
            {
                _moving = Moving.Pending;
                _moveAnchor = Cursor.Position;
            }
        }

        private void _moveMove()
        {
            if (_moving != Moving.None)
            {
                // If the left button is no longer down, for example because it was released where
                // no MouseUp reached this form, the drag ends.
                if (MouseButtons != MouseButtons.Left)
                {
                    _moveEnd();
                }
                else
                {
                    if (_moving == Moving.Pending)
                    {
                        _moving = Moving.Moving;
                        this.Opacity = FloatieFormMoveOpacity;
                        // The first real move fades the form and captures the mouse, so later
                        // moves reach the form even when the cursor leaves the caption.
                        this.Capture = true;
                    }
                    Point p = Cursor.Position;
                    // With the anchor at (100,100) and the cursor at (105,98), the form moves by
                    // (5,-2) and the anchor becomes (105,98).
                    int dx = p.X - _moveAnchor.X;
                    int dy = p.Y - _moveAnchor.Y;
                    _moveAnchor = p;
                    p = this.Location;
                    p.Offset(dx, dy);
                    this.Location = p;
                }
            }
        }

        private void _moveEnd()
        {
            if (_moving != Moving.None)
            {
                this.Capture = false;
                // Full opacity is restored only if the drag had changed it.
                if (this.Opacity != 1.0)
                {
                    this.Opacity = 1.0;
                }
                _moveAnchor = Point.Empty;
                _moving = Moving.None;
            }
        }

        /// <summary>
        /// Caption panel and caption label share these handlers, so either one starts a drag with
        /// the left button.
        /// </summary>
        private void mover_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _moveBegin();
            }
        }

        private void mover_MouseMove(object sender, MouseEventArgs e)
        {
            _moveMove();
        }

        private void mover_MouseUp(object sender, MouseEventArgs e)
        {
            _moveEnd();
        }

        /// <summary>
        /// A press on the form itself ends any drag still in progress.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            _moveEnd();
            base.OnMouseDown(e);
        }

        /// <summary>
        /// After Capture is set, mouse moves arrive here rather than at the caption, so the form
        /// drives the drag too.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove (e);
            _moveMove();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp (e);
            _moveEnd();
        }
        #endregion
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Lays out a caption strip holding the title and a custom-painted close button above a
        /// content panel holding the reset link. The caption parts are wired to the drag handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelCaption = new System.Windows.Forms.Panel();
            this.labFormCaption = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.panelContent = new System.Windows.Forms.Panel();
            this.linkResetToDefault = new System.Windows.Forms.LinkLabel();
            this.panelCaption.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCaption
            // 
            this.panelCaption.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.panelCaption.Controls.Add(this.labFormCaption);
            this.panelCaption.Controls.Add(this.btnClose);
            this.panelCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelCaption.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.panelCaption.Location = new System.Drawing.Point(0, 0);
            this.panelCaption.Name = "panelCaption";
            this.panelCaption.Padding = new System.Windows.Forms.Padding(2);
            this.panelCaption.Size = new System.Drawing.Size(279, 19);
            this.panelCaption.TabIndex = 0;
            this.panelCaption.MouseDown += new System.Windows.Forms.MouseEventHandler(this.mover_MouseDown);
            this.panelCaption.MouseMove += new System.Windows.Forms.MouseEventHandler(this.mover_MouseMove);
            this.panelCaption.MouseUp += new System.Windows.Forms.MouseEventHandler(this.mover_MouseUp);
            // 
            // labFormCaption
            // 
            this.labFormCaption.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labFormCaption.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labFormCaption.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.labFormCaption.Location = new System.Drawing.Point(2, 2);
            this.labFormCaption.Name = "labFormCaption";
            this.labFormCaption.Size = new System.Drawing.Size(261, 15);
            this.labFormCaption.TabIndex = 2;
            this.labFormCaption.Text = "FormCaption";
            this.labFormCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labFormCaption.MouseDown += new System.Windows.Forms.MouseEventHandler(this.mover_MouseDown);
            this.labFormCaption.MouseMove += new System.Windows.Forms.MouseEventHandler(this.mover_MouseMove);
            this.labFormCaption.MouseUp += new System.Windows.Forms.MouseEventHandler(this.mover_MouseUp);
            // 
            // btnClose
            // 
            this.btnClose.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Location = new System.Drawing.Point(263, 2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(14, 15);
            this.btnClose.TabIndex = 0;
            this.btnClose.TabStop = false;
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.MouseLeave += new System.EventHandler(this.m_btnClose_MouseLeave);
            this.btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
            this.btnClose.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_btnClose_MouseDown);
            this.btnClose.MouseEnter += new System.EventHandler(this.m_btnClose_MouseEnter);
            this.btnClose.Paint += new System.Windows.Forms.PaintEventHandler(this.m_btnClose_Paint);
            this.btnClose.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_btnClose_MouseUp);
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.linkResetToDefault);
            this.panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelContent.Location = new System.Drawing.Point(0, 19);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(279, 239);
            this.panelContent.TabIndex = 1;
            // 
            // linkResetToDefault
            // 
            this.linkResetToDefault.AutoSize = true;
            this.linkResetToDefault.Location = new System.Drawing.Point(3, 222);
            this.linkResetToDefault.Name = "linkResetToDefault";
            this.linkResetToDefault.Size = new System.Drawing.Size(137, 13);
            this.linkResetToDefault.TabIndex = 2;
            this.linkResetToDefault.TabStop = true;
            this.linkResetToDefault.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkResetToDefault_LinkClicked);
            // 
            // BaseFloatieForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(279, 258);
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.panelCaption);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BaseFloatieForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "BaseFloatieForm";
            this.panelCaption.ResumeLayout(false);
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
