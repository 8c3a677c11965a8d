namespace C1.Win.TrueDBGrid
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
#if !COMPACT_FRAMEWORK
    using System.Windows.Forms.ComponentModel;
#endif
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.Runtime.InteropServices;

    using C1.Win.TrueDBGrid;
  
    using C1.Win.TrueDBGrid.BaseGrid;
    using C1.Util.Win;


    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    public partial class DropDownForm : Form, IMessageFilter
    {
        private System.ComponentModel.Container components = null;
        private Frame _ownerControl;
        private Size _initSize = Size.Empty;
        private DropDownFormOptionsFlags _dropDownFormOptions = DropDownFormOptionsFlags.FixedSize;
        private bool _formIsTopMost = false;
        private DropDownForm _parentDropDownForm = null;
        private bool _freeze = false;
        private bool _fromCreateHandle = false;
        private ToolStripButton _btnApplyFilter;
        private ToolStripButton _btnCancel;
        private ToolStripButton _btnClearFilter;
        internal ParentFormListener _pfl;

#if !COMPACT_FRAMEWORK && (!PRE_VSTUDIO)
        [DllImport("dwmapi.dll", SetLastError = false, ExactSpelling = true, PreserveSig = false)]
        internal static extern bool DwmIsCompositionEnabled();
#endif

		public DropDownForm(Frame owner)
		{
			this.KeyPreview = true;
			this.StartPosition = FormStartPosition.Manual;
			this.TopMost = true;
			this.ShowInTaskbar = false;
			this.ControlBox = IsWindows7OrVista;
			this.Text = String.Empty;
			_ownerControl = owner;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        #region Properties
        // gets the current style
		private bool CheckOption(DropDownFormOptionsFlags option)
		{
			return ((_dropDownFormOptions & option) == option);
		}

		private System.Globalization.CultureInfo CultureInfo
		{
			get
			{
				if (_ownerControl is C1TrueDBGrid)
				{
					return Util.Localization.XmlLocalizer.GetCultureInfo(((C1TrueDBGrid)_ownerControl).Language);
				}
				return Util.Localization.XmlLocalizer.GetCultureInfo(Util.Localization.Language.Default);
			}
		}

		private BorderStyle BorderStyle
		{
			get
			{
				if (!SupportsDropShadow)
				{
					return BorderStyle.FixedSingle;
				}
				return BorderStyle.None;
			}
		}

        private bool IsWindows7OrVista
        {
            get
            {
                return (Environment.OSVersion.Version.Major == 6) && ((Environment.OSVersion.Version.Minor == 0) || (Environment.OSVersion.Version.Minor == 1));
            }
        }

		private bool SupportsDropShadow
		{
			get
			{
				return (Environment.OSVersion.Version.Major > 5 || (Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor > 0));
			}
		}
        #endregion

        #region multi-select dropdown
        internal void SetMultiSelectDropdownControl(C1TrueDBDropdown dropdown)
        {
            this.MinimumSize = new Size(0, 0);

            this.FormBorderStyle = FormBorderStyle.None;
            dropdown.BorderStyle = BorderStyle.None;

            int dropDownHeight = dropdown.Height;
            this.Width = dropdown.Width;
            _initSize = dropdown.Size;

            this.Controls.Clear();
            this.Controls.Add(dropdown);
            dropdown.Parent = this;
            dropdown.Visible = true;

            ToolStrip toolStrip = new ToolStrip();

            _btnApplyFilter = new ToolStripButton();
            _btnCancel = new ToolStripButton();
            _btnClearFilter = new ToolStripButton();

            _btnApplyFilter.Name = "_btnApplyFilter";
            _btnCancel.Name = "_btnCancel";
            _btnClearFilter.Name = "_btnClearFilter";


            toolStrip.Dock = DockStyle.Bottom;
            toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip.Items.AddRange(new ToolStripItem[] { _btnCancel, _btnClearFilter, _btnApplyFilter });
            toolStrip.RenderMode = ToolStripRenderMode.System;

            _btnApplyFilter.Text = dropdown.FilterApplyText;
            _btnCancel.Text = dropdown.FilterCancelText;
            _btnClearFilter.Text = dropdown.FilterClearText;

            this.Controls.Add(toolStrip);

            C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.TrueDBGrid.Localization.Strings), this, typeof(DropDownForm));

            if (dropdown.FilterApplyText != "&Apply")
            {
                _btnApplyFilter.Text = dropdown.FilterApplyText;
            }
            _btnApplyFilter.Alignment = ToolStripItemAlignment.Right;
            _btnApplyFilter.Font = new Font(dropdown.Font, FontStyle.Regular);
            _btnApplyFilter.Click += new EventHandler(ApplyClicked);

            if (dropdown.FilterCancelText != "&Close")
            {
                _btnCancel.Text = dropdown.FilterCancelText;
            }
            _btnCancel.Alignment = ToolStripItemAlignment.Right;
            _btnCancel.Font = new Font(dropdown.Font, FontStyle.Regular);
            _btnCancel.Click += new EventHandler(CancelClicked);

            if (dropdown.FilterClearText != "C&lear")
            {
                _btnClearFilter.Text = dropdown.FilterClearText;
            }
            _btnClearFilter.Alignment = ToolStripItemAlignment.Right;
            _btnClearFilter.Font = new Font(dropdown.Font, FontStyle.Regular);
            _btnClearFilter.Click += new EventHandler(ClearClicked);

            if (toolStrip.OverflowButton.HasDropDownItems)
            {
                this.Width = Math.Max(this.Width, _btnApplyFilter.Width + _btnCancel.Width + _btnClearFilter.Width + 10);
            }
            this.Height = dropDownHeight + toolStrip.Height;

            dropdown.Dock = DockStyle.Fill;

            // check C1TrueDBDropdown
            C1TrueDBDropdown c1dropdown = dropdown as C1TrueDBDropdown;
            if (c1dropdown is not null)
            {
                if (c1dropdown.AllowSizing)
                {
                    _dropDownFormOptions = DropDownFormOptionsFlags.None;
                    this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                }
            }

            this.MinimumSize = new Size(this.Width, this.Height);           
        }
        #endregion
        internal void SetDropdownControl(Frame dropdown)
        {
            this.FormBorderStyle = FormBorderStyle.None;
            dropdown.BorderStyle = BorderStyle.None;

            this.MinimumSize = new Size(dropdown.Width, dropdown.Height);
            _initSize = this.MinimumSize;
            this.Height = dropdown.Height;
            this.Width = dropdown.Width;

            // check C1TrueDBDropdown
            C1TrueDBDropdown c1dropdown = (C1TrueDBDropdown)dropdown;
            if (c1dropdown is not null)
            {
                if (c1dropdown.AllowSizing)
                {
                    dropdown.Dock = DockStyle.Fill;
                    _dropDownFormOptions = DropDownFormOptionsFlags.None;
                    this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                }
            }

            this.Controls.Clear();
            this.Controls.Add(dropdown);
            dropdown.Visible = true;
            dropdown.Location = new Point(0, 0);
        }
        #region popup staff

        internal void ShowPopup(C1TrueDBDropdown drop, Form parentForm, Point loc, bool showMultiSelectButtons)
        {
            if (!this.Visible && _ownerControl != null)
            {
                if (showMultiSelectButtons)
                {
                    SetMultiSelectDropdownControl(drop);
                    drop.AfterColUpdate += new ColEventHandler(Dropdown_Click);
                }
                else
                {
                    SetDropdownControl(drop);
                } 
                
                if (parentForm != null && CanChangeTopMostForm(parentForm))
                {
                    _formIsTopMost = parentForm.TopMost;
                    parentForm.TopMost = false;
                    parentForm.FormClosed += new FormClosedEventHandler(ParentForm_FormClosed);
                }
                _parentDropDownForm = null;


                this.DialogResult = DialogResult.None;

                AttachMessageFilter();

                this.Location = loc;
                this.Visible = true;
                this.BringToFront();
                ActivateParentForm();
            }
        }
        #region closing

        private void ActivateParentForm()
        {
            Form parent = _ownerControl.FindForm();
            if (parent is not null)
            {
                while (parent is DropDownForm)
                {
                    DropDownForm ddf = (DropDownForm)parent;
                    if (ddf._ownerControl is null)
                    {
                        break;
                    }
                    parent = ddf._ownerControl.FindForm();
                }
                Win32.SendMessage(parent.Handle, Win32.WM.NCACTIVATE, (IntPtr)Win32.WA_FLAGS.ACTIVE, IntPtr.Zero);
            }
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            if (CheckOption(DropDownFormOptionsFlags.Focusable) && _ownerControl is not null)
            {
                ActivateParentForm();
            }
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            if (!_freeze && CheckOption(DropDownFormOptionsFlags.Focusable) && _ownerControl is null == false)
            {
                CloseDropDown();
            }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams c = base.CreateParams;
                if (!DesignMode)
                {
                    c.Style |= (int)Win32.WS.CLIPSIBLINGS;
                    if (!CheckOption(DropDownFormOptionsFlags.Focusable))
                    {
                        c.Style |= (int)(Win32.WS.CHILD |
                                    Win32.WS.CLIPCHILDREN);
                    }
                    if (!CheckOption(DropDownFormOptionsFlags.FixedSize))
                    {
                        c.Style |= (int)Win32.WS.SIZEBOX;
                    }
                    c.ExStyle |= (int)Win32.WSEX.TOOLWINDOW;
                    if (TopMost)
                    {
                        c.ExStyle |= (int)Win32.WSEX.TOPMOST;
                    }

                    c.ClassStyle |= (int)Win32.CS.SAVEBITS;
                    if (SupportsDropShadow)
                    {
                        c.ClassStyle |= (int)Win32.CS.DROPSHADOW;
                    }
                }
                return c;
            }
        }

        protected override void CreateHandle()
        {
            _fromCreateHandle = true;
            base.CreateHandle();
            if (!DesignMode)
            {
                Win32.SetParent(Handle, IntPtr.Zero);
                if (CheckOption(DropDownFormOptionsFlags.Focusable))
                {
                    Message m = Message.Create(Handle,
                                           Win32.WM.SETFOCUS,
                                           (IntPtr)0, (IntPtr)0);
                    DefWndProc(ref m);
                }
                else
                {
                    Parent = null;
                }
            }
            _fromCreateHandle = false;
        }
        #endregion
        #endregion
        #region toolStrip buttons
        private void Dropdown_Click(object sender, ColEventArgs e)
        {
            bool bActive = true;
            C1TrueDBDropdown dropDown = (C1TrueDBDropdown)sender;
            if (dropDown is not null)
            {
                C1FilterVal[] vals = (C1FilterVal[])dropDown.DataSource;
                foreach (C1FilterVal val in vals)
                {
                    if (val.Selected)
                    {
                        bActive = false;
                        break;
                    }
                }
            }
            _btnApplyFilter.Enabled = !bActive;
        }
        private void CancelClicked(object sender, EventArgs e)
        {
            CloseDropDown();
        }

        private void ClearClicked(object sender, EventArgs e)
        {
            C1TrueDBDropdown dd = this.Controls[0] as C1TrueDBDropdown;
            if (dd is not null)
            {
                dd.OnClearBtnClicked();
            }
        }

        private void ApplyClicked(object sender, EventArgs e)
        {
            C1TrueDBDropdown dd = this.Controls[0] as C1TrueDBDropdown;
            if (dd is not null)
            {
                dd.OnApplyBtnClicked();
            }
        }
        #endregion
        private void ParentForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            ((Form)sender).FormClosed -= new FormClosedEventHandler(ParentForm_FormClosed);
            Close();
        }
        #region Keys processing
        internal void DropKeyDown(KeyEventArgs e)
        {
            CheckAcceleratorKey(_btnApplyFilter, e);            
            if (!e.Handled)
            {
                CheckAcceleratorKey(_btnClearFilter, e);
            }            
            if (!e.Handled)
            {
                CheckAcceleratorKey(_btnCancel, e);
            }
        }

        /// <summary>
        /// Handles accelerator keys
        /// </summary>
        private void CheckAcceleratorKey(ToolStripButton button, KeyEventArgs e)
        {
            new KeysConverter();
            if (e.Alt && (!e.Control && Char.IsLetterOrDigit((char)e.KeyValue)))
            {
                string s = "&" + ((char)e.KeyValue).ToString();
                s = s.ToLower();
                int i = button.Text.ToLower().IndexOf(s);
                while (i >= 0)
                {
                    if ((i == 0) || (button.Text[i - 1] != '&'))
                    {
                        button.PerformClick();
                        e.Handled = true;

                        return;
                    }
                    i = button.Text.ToLower().IndexOf(s, i + 1);
                }
            }
        }
        #endregion
        #region Wm... handlers
        protected override void WndProc(ref Message m)
        {
            if (DesignMode)
            {
                base.WndProc(ref m);
                return;
            }
            switch (m.Msg)
            {
                case Win32.WM.ACTIVATEAPP:
                case Win32.WM.CANCELMODE:
                    CloseDropDown();
                    break;

                case Win32.WM.SYSCOMMAND:
                    if (WmNSysCommand(ref m))
                    {
                        return;
                    }
                    break;

                case Win32.WM.NCCALCSIZE:
                    WmNCCalcSize(ref m);
                    return;

                case Win32.WM.NCPAINT:
                    WmNCPaint(ref m);
                    return;
            }
            base.WndProc(ref m);

            switch (m.Msg)
            {
                case Win32.WM.MOUSEACTIVATE:
                    m.Result = (IntPtr)Win32.MA_FLAGS.NOACTIVATE;
                    return;

                case Win32.WM.NCHITTEST:
                    WmNCHitTest(ref m);
                    return;
            }
        }

		private bool WmNSysCommand(ref Message m)
		{
			int wparam = m.WParam.ToInt32();
			if (wparam == Win32.SC_CLOSE || wparam == Win32.SC_KEYMENU)
			{
				if (wparam == Win32.SC_CLOSE)
				{
					Form parent = (_ownerControl is null ? null : _ownerControl.FindForm());
					if (parent is not null)
					{
						Win32.SendMessage(parent.Handle, m.Msg, m.WParam, IntPtr.Zero);
					}
				}
				m.Result = IntPtr.Zero;
				return true;
			}
			return false;
		}

        #region NC message processing
        private void WmNCCalcSize(ref Message m)
		{
			Win32.RECT r = (Win32.RECT)m.GetLParam(typeof(Win32.RECT));
			Size useBorder = Size.Empty;
			if (!_fromCreateHandle)
			{
				if (BorderStyle == BorderStyle.Fixed3D)
				{
					useBorder = new Size(2, 2);
				}
				if (BorderStyle == BorderStyle.FixedSingle || (!CheckOption(DropDownFormOptionsFlags.FixedSize)))
				{
					useBorder = new Size(1, 1);
				}
			}
			r.Deflate(useBorder.Width, useBorder.Height);
			Marshal.StructureToPtr(r, m.LParam, true);
		}

		private void WmNCPaint(ref Message m)
		{
			if (Disposing)
			{
				m.Result = IntPtr.Zero;
				return;
			}
			IntPtr dc = Win32.GetWindowDC(Handle);
			Graphics g = null;
			try
			{
				g = Graphics.FromHdc(dc);
				Win32.RECT rect = new Win32.RECT(0, 0, 0, 0);
				if (Win32.GetWindowRect(Handle, ref rect))
				{
					Rectangle bounds = new Rectangle(0, 0, rect.right - rect.left, rect.bottom - rect.top);
					switch (BorderStyle)
					{
						default:
							return;

						case BorderStyle.None:
							if (CheckOption(DropDownFormOptionsFlags.FixedSize))
							{
								return;
							}
							ControlPaint.DrawBorder(g, bounds, BackColor, ButtonBorderStyle.Solid);
							return;
						case BorderStyle.FixedSingle:
							ControlPaint.DrawBorder3D(g, bounds, Border3DStyle.Flat);
							return;

						case BorderStyle.Fixed3D:
							ControlPaint.DrawBorder3D(g, bounds, Border3DStyle.Raised);
							return;
					}
				}
			}
			finally
			{
				if (g is not null)
				{
					g.Dispose();
				}
				Win32.ReleaseDC(Handle, dc);
			}
		}

		private void WmNCHitTest(ref Message m)
		{
			if (CheckOption(DropDownFormOptionsFlags.FixedHeight))
			{
				switch ((int)m.Result)
				{
					case Win32.HTTOP:
					case Win32.HTBOTTOM:
						m.Result = (IntPtr)Win32.HTCLIENT;
						break;

					case Win32.HTTOPLEFT:
					case Win32.HTBOTTOMLEFT:
						m.Result = (IntPtr)Win32.HTLEFT;
						break;

					case Win32.HTTOPRIGHT:
					case Win32.HTBOTTOMRIGHT:
						m.Result = (IntPtr)Win32.HTRIGHT;
						break;
				}
			}

			if (CheckOption(DropDownFormOptionsFlags.FixedWidth))
			{
				switch ((int)m.Result)
				{
					case Win32.HTLEFT:
					case Win32.HTRIGHT:
						m.Result = (IntPtr)Win32.HTCLIENT;
						break;

					case Win32.HTTOPLEFT:
					case Win32.HTTOPRIGHT:
						m.Result = (IntPtr)Win32.HTTOP;
						break;

					case Win32.HTBOTTOMLEFT:
					case Win32.HTBOTTOMRIGHT:
						m.Result = (IntPtr)Win32.HTBOTTOM;
						break;
				}
			}

			switch ((int)m.Result)
			{
				case Win32.HTTOP:
					m.Result = (IntPtr)Win32.HTCLIENT;
					break;

				case Win32.HTTOPLEFT:
					m.Result = (IntPtr)Win32.HTLEFT;
					break;

				case Win32.HTTOPRIGHT:
					m.Result = (IntPtr)Win32.HTRIGHT;
					break;
			}
		}
		#endregion
		#region message filter
		internal void AttachMessageFilter()
		{
			Application.AddMessageFilter(this);
			if (_pfl is null)
			{
				Form parentForm = null;
				if (_ownerControl.Parent is Form)
				{
					parentForm = _ownerControl.Parent as Form;
				}
				else
				{
					parentForm = _ownerControl.Parent.FindForm();
				}
				if (parentForm is not null)
				{
					_pfl = new ParentFormListener(parentForm.Handle);
					_pfl.ParentFormEvent += new ParentFormListenerEventDelegate(_pfl_ParentFormEvent);
				}
			}
			else
			{
				_pfl.ParentFormEvent += new ParentFormListenerEventDelegate(_pfl_ParentFormEvent);
			}
		}

		internal void DetachMessageFilter()
		{
			if (_pfl is not null)
			{
				_pfl.ParentFormEvent -= new ParentFormListenerEventDelegate(_pfl_ParentFormEvent);
			}
			Application.RemoveMessageFilter(this);
		}

        public void CloseDropDown()
        {
            CloseDropDown(CheckOption(DropDownFormOptionsFlags.AlwaysPostChanges));
        }

        public void CloseDropDown(bool doPost)
        {
            if (_ownerControl is null)
            {
                return;
            }

            // if this is DropDownForm inside stray DropDownForm then
            if (Form.ActiveForm == this && _parentDropDownForm is not null)
            {
                _freeze = true;
                try
                {
                    if (_parentDropDownForm.CanFocus)
                    {
                        _parentDropDownForm.Focus();
                    }
                }
                finally
                {
                    _freeze = false;
                }
                _ownerControl.m_views.hideCombos();
                return;
            }

            // find top DropDownForm
            DropDownForm ddf = this;
            while (ddf._parentDropDownForm is not null)
            {
                ddf = ddf._parentDropDownForm;
            }
            Control focusControl = null;

            if (ddf._ownerControl is not null)
            {
                focusControl = ddf._ownerControl.Parent;
            }
            _ownerControl.m_views.hideCombos();
            if (Form.ActiveForm is null && focusControl is not null && focusControl.Visible)
            {
                Win32.PostMessage(focusControl.Handle, Win32.WM.NCACTIVATE, IntPtr.Zero, IntPtr.Zero);
            }
        }

        internal void ClosePopup(Form parentForm, bool editorModified = false, bool enterPressed = false)
        {
            if (_initSize != Size.Empty)
            {
                this.Size = _initSize;
                if (this.Controls.Count > 0)
                {
                    Control c = this.Controls[0];
                    c.Dock = DockStyle.None;
                    c.Size = _initSize;
                }                
            }

            if (_formIsTopMost)
            {
                if (parentForm is not null)
                {
                    parentForm.TopMost = true;
                }
                _formIsTopMost = false;
            }

            if (this.Visible)
            {
                DetachMessageFilter();

                if (this.Controls.Count > 0)
                {
                    C1TrueDBDropdown cDropdown = this.Controls[0] as C1TrueDBDropdown;
                    if (cDropdown is not null)
                    {
                        cDropdown.HideCombo(editorModified, enterPressed);
                        cDropdown.AfterColUpdate -= new ColEventHandler(Dropdown_Click);
                    }
                }                

                this.Visible = false;
            }
        }

        private bool CanChangeTopMostForm(Form parent)
        {
            foreach (Form frm in Application.OpenForms)
            {
                if (frm.Visible && frm.TopMost && frm != parent)
                {
                    return false;
                }
            }
            return true;
        }

		#endregion

		private void _pfl_ParentFormEvent(object sender)
		{
			CloseDropDown(true);
		}

		internal class ParentFormListener : NativeWindow
		{
			internal event ParentFormListenerEventDelegate ParentFormEvent = null;
			internal ParentFormListener(IntPtr hwnd)
			{
				AssignHandle(hwnd);
			}

			~ParentFormListener()
			{
				ReleaseHandle();
			}

			protected override void WndProc(ref Message m)
			{
				switch (m.Msg)
				{
					case Win32.WM.NCACTIVATE:
						if (ParentFormEvent is not null)
						{
							if ((int)m.WParam == Win32.WA_FLAGS.INACTIVE)
							{
								ParentFormEvent(this);
								m.Result = new IntPtr(1);
								return;
							}
						}
						break;
				}
				base.WndProc(ref m);
			}
		}

		internal delegate void ParentFormListenerEventDelegate(object sender);
		#endregion
	}
}
