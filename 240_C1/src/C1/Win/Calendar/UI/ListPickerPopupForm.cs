/*
 * Shows a list picker's drop-down pane in a borderless, shadowed tool window that floats on the
 * desktop. Clicks on it do not activate it, and the owner form's caption is kept drawn as active.
 * On showing, the pane is laid out, the window is centered on the picker's content element and
 * kept on screen, and an application message filter is installed. While the filter is in place,
 * presses in other windows or focus moving away close the popup. A static field records which
 * popup holds the filter, so opening another popup first closes it. The nested view turns
 * mouse-up, Enter and Escape into selection and close requests on the owning picker.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Util.Localization;
using C1.Util.Win;
using C1.Win.Localization;

namespace C1.Win.Calendar.UI
{
  internal partial class ListPickerPopupForm : Form, IMessageFilter
  {
    private const int WM_SETFOCUS = 0x0007;
    private const int WM_PAINT = 0x000F;
    private const int WM_CANCELMODE = 0x001F;
    private const int WM_MOUSEACTIVATE = 0x0021;
    private const int WM_NCHITTEST = 0x0084;
    private const int WM_NCLBUTTONDOWN = 0x00A1;
    private const int WM_NCLBUTTONDBLCLK = 0x00A3;
    private const int WM_SYSCOMMAND = 0x0112;
    private const int WM_LBUTTONDOWN = 0x0201;
    private const int WM_LBUTTONDBLCLK = 0x0203;
    private const int WM_RBUTTONDOWN = 0x0204;
    private const int SC_MAXIMIZE = 0xF030;
    private const int SC_CLOSE = 0xF060;
    private const int SC_KEYMENU = 0xF100;
    private const int MA_NOACTIVATE = 3;
    private const int HTCLIENT = 1;
    private const uint GA_ROOT = 2;
    private const int GWL_EXSTYLE = -20;
    private const int WS_EX_TOPMOST = 0x0008;
    private const int WS_EX_TOOLWINDOW = 0x0080;
    private const int WS_CLIPSIBLINGS = 0x04000000;
    private const int CS_SAVEBITS = 0x0800;
    private const int CS_DROPSHADOW = 0x00020000;

    private ListPicker _ownerDropDown;
    private Form _topMostParentForm;
    private XView _xView;
    /// <summary>
    /// While set, losing activation does not close the popup. Internal close paths set it around
    /// hiding, so a deactivation raised by the hide does not start a second close.
    /// </summary>
    private bool _freeze;
    /// <summary>
    /// The popup currently registered as the application message filter, or null. It is shared by
    /// all instances, so a newly opened popup can close the previous one.
    /// </summary>
    private static ListPickerPopupForm _topForm;

    public ListPickerPopupForm(ListPicker ownerMonthPicker)
    {
            _ownerDropDown = ownerMonthPicker;
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.Opaque, true);
            KeyPreview = true;
            StartPosition = FormStartPosition.Manual;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            _xView = new DateListPickerPopupXView(this)
            {
              BorderStyle = BorderStyle.None,
              Cursor = Cursors.Default,
              ScrollBars = ScrollBars.None,
              Element = _ownerDropDown.DropDownPane,
              Dock = DockStyle.None,
              Anchor = AnchorStyles.Top | AnchorStyles.Left
            };
            XView ownerXView = _ownerDropDown.HostControl as XView;
            if (ownerXView != null)
            {
              _xView.TextRenderingHint = ownerXView.TextRenderingHint;
              _xView.Font = ownerXView.Font;
            }
            Controls.Add(_xView);

            AccessibleName =  "Drop down form" ;
    }

    internal class DateListPickerPopupXView : XView
    {
      private ListPickerPopupForm _form;
      public DateListPickerPopupXView(ListPickerPopupForm form)
        : base()
      {
        _form = form;
      }

      /// <summary>
      /// Closes the popup before reporting the item's index as the selection; a null item only
      /// closes it.
      /// </summary>
      public void SelectItem(ListElement item)
      {
        _form.OwnerDropDown.IsDroppedDown = false;
        if (item != null)
        {
          _form.OwnerDropDown.OnSelectedIndexChanged(item.Index);
          CapturedElement = null;
        }
      }

      protected override void OnMouseUp(MouseEventArgs e)
      {
        // A captured button element, such as the pane's scroll buttons, keeps the popup open. Any
        // other mouse-up closes it, and a captured list item becomes the selection.
        if ((CapturedElement as ButtonElement) == null)
        {
            _form.OwnerDropDown.IsDroppedDown = false;
          // Determine item under mouse here
          ListElement item = CapturedElement as ListElement;
          if (item != null)
          {
            _form.OwnerDropDown.OnSelectedIndexChanged(item.Index);
            CapturedElement = null;
          }
        }
        base.OnMouseUp(e);
      }

      protected override void OnKeyPress(KeyPressEventArgs e)
      {
        // Enter and Escape are acted on only if base processing left the key unhandled. Enter
        // selects whatever item is hovered, or only closes the popup when none is.
        base.OnKeyPress(e);
        if (!e.Handled)
        {
          if (e.KeyChar == '\r')
          {
            _form.OwnerDropDown.IsDroppedDown = false;
            ListElement item = HoveredElement as ListElement;
            if (item != null)
            {
              _form.OwnerDropDown.OnSelectedIndexChanged(item.Index);
            }
            e.Handled = true;
          }

          if ((char)Keys.Escape == e.KeyChar)
          {
            _form.OwnerDropDown.IsDroppedDown = false;
            e.Handled = true;
          }
        }
      }

      protected override AccessibleObject CreateAccessibilityInstance()
      {
        return new C1.Framework.Accessibility.DropDownAccessibleObject(this);
      }
    }

    internal ListPicker OwnerDropDown
    {
      get { return _ownerDropDown; }
    }

    private bool Freeze
    {
      get { return _freeze; }
      set { _freeze = value; }
    }

    /// <summary>
    /// Releases the static filter if this popup holds it. It also detaches the pane element, which
    /// comes from the picker rather than from this form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (_topForm == this)
          DetachMessageFilter();
        if (_xView != null && _xView.Element != null)
          _xView.Element = null; //IMPORTANT!
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Computes the popup's screen bounds from the pane size. 4 pixels are added for the 2-pixel
    /// frame, the width is raised to at least the owner's width, the popup is centered on the
    /// owner, and it is then moved inside the owner's screen. Example: a 100x60 pane and an 80x20
    /// owner at (200,300) give 104x64 at x = 200 - 12 = 188, y = 300 - 32 + 10 = 278.
    /// </summary>
    protected void UpdatePopupLocation(ref int x, ref int y, ref int width,
      ref int height, Rectangle ownerBounds)
    {
        width += 4;
      height += 4;
      Rectangle screenBounds =
        Screen.FromControl(_ownerDropDown.HostControl).Bounds;

      if (width < ownerBounds.Width)
        width = ownerBounds.Width;

        x = ownerBounds.X - ((width - ownerBounds.Width) >> 1);
      y = ownerBounds.Top - (height / 2) + (ownerBounds.Height / 2);

      if (x < screenBounds.Left)
        x = screenBounds.Left;
      else if (x + width > screenBounds.Right)
        x = screenBounds.Right - width;
      if (y < screenBounds.Top)
        y = screenBounds.Top;
      else if (y + height > screenBounds.Bottom)
        y = screenBounds.Bottom - height;
        
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);
      if (!e.Handled)
      {
        if (e.KeyData == Keys.F4 || (e.Modifiers == Keys.Alt && e.KeyCode == Keys.Up))
        {
            e.Handled = true;
            ClosePopup();
            return;
        }
      }
    }

    /// <summary>
    /// Returns true if the current platform is Windows XP or better.
    /// </summary>
    internal static bool IsWinXPOrBetter
    {
      get
      {
        var os = Environment.OSVersion.Version;
        return os.Major > 5 || (os.Major == 5 && os.Minor >= 1 && os.MajorRevision >= 1);
      }
    }

    protected override CreateParams CreateParams
    {
      get
      {
        // CS_SAVEBITS lets the system restore the pixels under the popup when it hides. The drop
        // shadow is added when IsWinXPOrBetter holds. WS_EX_TOOLWINDOW keeps the window off the
        // taskbar and out of Alt+Tab.
        CreateParams cp = base.CreateParams;
        cp.ClassStyle |= CS_SAVEBITS |
               (IsWinXPOrBetter ? CS_DROPSHADOW : 0);
        cp.Style |= WS_CLIPSIBLINGS;
        cp.ExStyle |= WS_EX_TOOLWINDOW;
        return cp;
      }
    }

    protected override void CreateHandle()
    {
      // Reparents the window to the desktop so it can lie outside the owner form. It then passes
      // WM_SETFOCUS straight to the default window procedure, bypassing the form's own handling.
      base.CreateHandle();
      Win32.SetParent(Handle, IntPtr.Zero);
      Message m = Message.Create(Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
      DefWndProc(ref m);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      // Draws the 2-pixel frame: a window-colored inner rectangle, 2x2 light squares in each
      // corner, then a dark outer rectangle on top.
      Rectangle r = ClientRectangle;
      int left = r.X;
      int top = r.Y;
      int right = left + r.Width - 1;
      int bottom = top + r.Height - 1;
      Graphics g = e.Graphics;
      Pen p = SystemPens.Window;
      g.DrawRectangle( p, left + 1, top + 1, right - left - 2, bottom - top - 2);
      p = SystemPens.ControlLight;
      g.DrawRectangle(p, left, top, 1, 1);
      g.DrawRectangle(p, right - 1, top, 1, 1);
      g.DrawRectangle(p, left, bottom - 1, 1, 1);
      g.DrawRectangle(p, right - 1, bottom - 1, 1, 1);
      p = SystemPens.ControlDarkDark;
      g.DrawRectangle(p, left, top, right - left, bottom - top);
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
      base.OnVisibleChanged(e);
      if (!Visible)
      {
        _ownerDropDown.OnCloseUp();
      }
      else
      {
        XView hostControl = _ownerDropDown.HostControl as XView;
        Rectangle ownerBounds = hostControl.GetBounds(_ownerDropDown.ContentElement);
        ownerBounds = hostControl.RectangleToScreen(ownerBounds);
        int x = 0;
        int y = 0;
        int width = 0;
        int height = 0;
        Element e2 = _xView.Element;
        using (Graphics g = _xView.CreateGraphics())
        {
          e2.Layout(g);
        }
        width = e2.Width;
        height = e2.Height;
        UpdatePopupLocation(ref x, ref y, ref width, ref height, ownerBounds);
          SetBounds(x, y, width, height);
        // The view sits inside the 2-pixel frame. The pane is stretched to the view's client
        // width, which can exceed the pane's own width once the owner-width minimum is applied.
        _xView.SetBounds(2, 2, width - 4, height - 4);
        _xView.Element.Width = _xView.ClientSize.Width;
        CutOffCorners();
        _xView.CheckHover();
      }
    }

    protected override void WndProc(ref Message m)
    {
      switch (m.Msg)
      {
        case WM_CANCELMODE:
        {
          CloseAllPopups();
          break;
        }
        case WM_SYSCOMMAND:
        {
          int wParam = (int)m.WParam;
          // Close and keyboard-menu commands are not carried out on the popup. A close is passed
          // on to the owner form, and maximize is dropped.
          if (wParam == SC_CLOSE || wParam == SC_KEYMENU)
          {
            if (wParam == SC_CLOSE)
            {
              Form ownerForm =
                GetParentForm();
              if (ownerForm != null)
                Win32.SendMessage(ownerForm.Handle, m.Msg, m.WParam,
                                  IntPtr.Zero);
            }
            m.Result = IntPtr.Zero;
            return;
          }
          if (wParam == SC_MAXIMIZE)
            return;
        }
          break;
      }
      // After default processing, mouse activation is answered with MA_NOACTIVATE so clicks do not
      // activate the popup. Every hit test reports the client area, so there is no caption to drag
      // or border to resize.
      base.WndProc(ref m);
      switch (m.Msg)
      {
        case WM_MOUSEACTIVATE:
          m.Result = (IntPtr)MA_NOACTIVATE;
          break;

        case WM_NCHITTEST:
          m.Result = (IntPtr)HTCLIENT;
          break;
      }
    }

    protected override void OnDeactivate(EventArgs e)
    {
      base.OnDeactivate(e);
      // Losing activation closes the popup unless another popup or the owner form became active,
      // or unless Freeze was set by an internal close.
      if (!Freeze)
      {
        Form active = Form.ActiveForm;
        Form parentForm = GetParentForm();
        if (!(active is ListPickerPopupForm) && active != parentForm)
        {
          CloseAllPopups();
        }
      }
    }

    internal void OpenPopup()
    {
      // Does nothing without a picker and its host control. Any other open popup is closed first.
      // A TopMost owner form with no handle yet has TopMost cleared; it is restored on close if it
      // has a handle by then.
      Form parentForm = GetParentForm();
      if (_ownerDropDown == null)
        return;
      if (_ownerDropDown.HostControl == null)
        return;

      // dimensions and positions are set in OnVisibleChanged
      if (parentForm != null)
      {
        if (_topForm != null)
          _topForm.CloseAllPopups(parentForm);
        if (parentForm.TopMost && !parentForm.IsHandleCreated)
        {
          _topMostParentForm = parentForm;
          parentForm.TopMost = false;
        }
      }
      DialogResult = DialogResult.None;
      WindowState = FormWindowState.Normal;
      var calendar = OwnerCalendar;
      if (calendar != null)
        calendar.RiseDropDownOpening();
      Visible = true;
      ActivateForm();
      TopMost = true;
      if (calendar != null)
        calendar.RiseDropDownOpened();
    }

    internal void ClosePopup()
    {
      // Focuses the owner form, hides the popup with Freeze set, and restores the previous Freeze
      // value. It then redraws the owner's caption as active and focuses the owner again.
      Form parentForm = GetParentForm();
      if (parentForm != null)
      {
        if (parentForm.CanFocus)
          parentForm.Focus();
      }
      bool freeze = Freeze;
      Freeze = true;
      ClosePopupInt();
      Freeze = freeze;
      ActivateMainForm(true);
    }

    internal void ClosePopupWithoutActivation()
    {
      bool freeze = Freeze;
      Freeze = true;
      ClosePopupInt();
      Freeze = freeze;
    }

    private C1CalendarView OwnerCalendar
    {
      get
      {
        Control ownerCalendar = _ownerDropDown?.HostControl?.Parent;
        if (ownerCalendar != null && ownerCalendar is C1CalendarView)
          return (C1CalendarView)ownerCalendar;
        return null;
      }
    }
    
    private void ClosePopupInt()
    {
      if (_topForm == this)
        DetachMessageFilter();
      C1CalendarView calendar = OwnerCalendar;
      if (calendar != null)
        calendar.RiseDropDownClosing();
      Visible = false;
      if (_topMostParentForm != null && _topMostParentForm.IsHandleCreated)
        _topMostParentForm.TopMost = true;
      _topMostParentForm = null;
      if (calendar != null)
        calendar.RiseDropDownClosed();
    }

    internal void CutOffCorners()
    {
      // Clips the window to an outline with one-pixel cuts at the top corners and two-pixel cuts
      // at the bottom. For a 100x60 client area the path runs
      // (0,1),(1,0),(99,0),(100,1),(100,58),(98,60),(2,60),(0,58).
      UpdateBounds();
      int width = ClientSize.Width;
      int height = ClientSize.Height;
      System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
      gp.AddLines(new Point[] { new Point(0, 1), new Point(1, 0),
        new Point(width - 1, 0), new Point(width, 1), new Point(width, height - 2),
        new Point(width - 2, height), new Point(2, height),
        new Point(0, height - 2), new Point(0, 1)});
      Region = new Region(gp);
      gp.Dispose();
    }

    internal void CloseAllPopups()
    {
      bool freeze = Freeze;
      Freeze = true;
      ClosePopupInt();
      Freeze = freeze;
    }

    void CloseAllPopups(Form formToBeActivated)
    {
      Form parentForm = GetParentForm();
      if (parentForm != null)
      {
        if (parentForm.CanFocus)
          parentForm.Focus();
      }
      bool freeze = Freeze;
      Freeze = true;
      ClosePopupInt();
      Freeze = freeze;
      if (formToBeActivated != null && formToBeActivated is ListPickerPopupForm)
        ActivateForm();
    }

    private void ActivateForm()
    {
      AttachMessageFilter();
      BringToFront();
      ActivateMainForm(false);
      if (_xView.CanFocus)
        _xView.Focus();
    }

    private void ActivateMainForm(bool doFocus)
    {
      const int wmNCActivate = 0x0086;
      Form parentForm = GetParentForm();
      if (parentForm != null)
      {
        if (Form.ActiveForm != parentForm)
          Win32.SendMessage(parentForm.Handle, wmNCActivate,
            (IntPtr)1, IntPtr.Zero);
        if (doFocus && parentForm.CanFocus)
          parentForm.Focus();
        if (parentForm.AllowTransparency)
          parentForm.Invalidate();
      }
    }

    internal Form GetParentForm()
    {
      Control ctrl = _ownerDropDown.HostControl;
      if (ctrl == null)
        return null;
      return ctrl.FindForm();
    }

    private void AttachMessageFilter()
    {
      Application.AddMessageFilter(this);
      _topForm = this;
    }

    private void DetachMessageFilter()
    {
      Application.RemoveMessageFilter(this);
      _topForm = null;
    }

    /// <summary>
    /// Sees messages from the application's message loop while this popup holds the filter, and
    /// never consumes any. On paint it checks whether focus has moved outside the popup. On a mouse
    /// press it first calls ClosePopupIfOtherWindowHasFocus. It then closes the popup if the
    /// clicked root window lacks the tool-window or topmost style; this popup has both, so clicks
    /// inside it pass.
    /// </summary>
    public bool PreFilterMessage(ref Message m)
    {
      bool cancelled = false;
      if (m.Msg == WM_PAINT)
      {
        IntPtr focusHandle = Win32.GetFocus();
        if (!Win32.IsChild(Handle, focusHandle))
        {
          ClosePopupIfOtherWindowHasFocus(focusHandle);
        }
      }
            else if (m.Msg == WM_LBUTTONDOWN ||
              m.Msg == WM_LBUTTONDBLCLK ||
              m.Msg == WM_RBUTTONDOWN ||
              m.Msg == WM_NCLBUTTONDOWN ||
              m.Msg == WM_NCLBUTTONDBLCLK
              )
      {
        cancelled = ClosePopupIfOtherWindowHasFocus(m.HWnd);
        if (!cancelled)
        {
          int lExStyle = Win32.GetWindowLong(Win32.GetAncestor(m.HWnd, GA_ROOT), GWL_EXSTYLE);
          if ((lExStyle & WS_EX_TOOLWINDOW) != WS_EX_TOOLWINDOW
            || (lExStyle & WS_EX_TOPMOST) != WS_EX_TOPMOST)
          {
            CloseAllPopups();
            cancelled = true;
          }
        }
      }
      if (!cancelled && DialogResult != DialogResult.None)
      {
        Form parentForm = GetParentForm();
        if (parentForm != null)
        {
          if (parentForm.CanFocus)
            parentForm.Focus();
        }
        bool freeze = Freeze;
        Freeze = true;
        ClosePopupInt();
        Freeze = freeze;
        // trying to activate the current form to:
        // 1) do not let the main form acquire the focus
        // 2) regain focus for the top-level popup form that could lose it
        // when clicking on a control in the underlying popup form
        ActivateForm();
      }
      return false;
    }
  }
}
