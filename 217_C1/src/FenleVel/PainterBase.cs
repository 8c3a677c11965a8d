/*
 * Provides a borderless single-line RichTextBox used as an in-place editor, plus two painters that
 * draw form controls with flat frames and system colors. The text box keeps its own password
 * character, pushes it to the native control with EM_SETPASSWORDCHAR, and sends it again whenever
 * the handle is recreated. It stores the requested zoom unchanged but clamps the value given to
 * the native control. It answers WM_PRINT by drawing its own masked or plain text instead of
 * calling the base. AcrobatPainter overrides the text box, combo box, button, check box and radio
 * button drawing of StandardPainter. InfoPathPainter overrides only text box bounds and drawing of
 * WinXpPainter. Empty colors passed in fall back to SystemColors values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using static C1.FenleVel.GraphicsUtils;
using C1.Util.Win;

namespace C1.FenleVel
{
  [System.ComponentModel.ToolboxItem(false)]
  internal class InnerTextBox : RichTextBox
  {
    /// <summary>
    /// These bound the zoom applied to the native control to 0.0171875 through 63.9984375, keeping
    /// it just inside the min and max values.
    /// </summary>
    private const float c_Delta = 0.0015625f;
    private const float c_MinRichEditZoom = 0.015625f;
    private const float c_MaxRichEditZoom = 64f;
    /// <summary>
    /// WM_PRINT is the Win32 message asking a window to draw itself into a supplied device context.
    /// </summary>
    private const int WM_PRINT = 0x0317;

    /// <summary>
    /// BeginUpdate and EndUpdate must be paired; UpdateLocked reports true while this count is
    /// nonzero.
    /// </summary>
    private int _updateLockCount;
    /// <summary>
    /// This is kept here and applied to the native control by message, since the handle may not
    /// exist yet when the property is set.
    /// </summary>
    private char _passwordChar;
    /// <summary>
    /// This is the zoom exactly as requested and is returned by ZoomFactor, while the native
    /// control gets a clamped copy.
    /// </summary>
    private double _zoomFactor = 1;

    //-------------------------------------------
    //Constructors

    public InnerTextBox()
    {
      Multiline = false;
      BorderStyle = BorderStyle.None;
    }
    //-------------------------------------------
    //Methods

    private void SetPasswordChar()
    {
      // The character goes in wParam; '\0' is sent as zero.
      Win32.SendMessage(this.Handle, Win32.EM_SETPASSWORDCHAR, (IntPtr)_passwordChar, IntPtr.Zero);
    }

    protected void BeginUpdate()
    {
      _updateLockCount++;
    }

    protected void EndUpdate()
    {
      _updateLockCount--;
    }

    protected override void CreateHandle()
    {
      base.CreateHandle();
      // A newly created native window starts without the password character, so it is applied
      // again after every handle creation.
      this.SetPasswordChar();
    }

    //-------------------------------------------
    //Event handlers

    protected override void OnEnabledChanged(EventArgs e)
    {
      base.OnEnabledChanged(e);
    }


    /// <summary>
    /// For WM_PRINT with empty text nothing is drawn and the base handler is not called either; all
    /// other messages go to the base.
    /// </summary>
    protected override void WndProc(ref Message m)
    {
      if (m.Msg == WM_PRINT)
      {
        var s = Text;

        if (s != null && s.Length > 0)
        {
          // Masking keeps the length, so "abc" with '*' is drawn as "***".
          if (PasswordChar != '\0')
            s = new String(PasswordChar, s.Length);

          using (var dc = new GdiDc(m.WParam, false))
          {
            // When the box has a parent, the parent's back color fills the client area.
            dc.FillRect(ClientRectangle, Parent == null ? BackColor : Parent.BackColor);
            // Disabled text is drawn in GrayText, on one vertically centred line, with '&' shown
            // literally.
            dc.DrawText(s, ClientRectangle, Font, Enabled ? ForeColor : SystemColors.GrayText, Win32.DT_VCENTER | Win32.DT_SINGLELINE | Win32.DT_NOPREFIX);
          }
        }
      }
      else
      {
        base.WndProc(ref m);
      }
    }

    //-------------------------------------------
    //Properties

    /// <summary>
    /// Is true when we are between lock/unlock statements. We must ignore events in this case.
    /// </summary>
    protected bool UpdateLocked
    {
      get { return _updateLockCount != 0; }
    }

    protected override CreateParams CreateParams
    {
      get
      {
        CreateParams cp = base.CreateParams;
        // Every window created for this control gets the WS_EX_TRANSPARENT extended style.
        cp.ExStyle |= Win32.WS_EX_TRANSPARENT;
        return cp;
      }
    }

    public void SetBounds(Rectangle bounds, double zoomFactor)
    {
      SetBounds(bounds.X, bounds.Y, bounds.Width, bounds.Height, zoomFactor);
    }

    public void SetBounds(int x, int y, int width, int height, double zoomFactor)
    {
      // The raw zoom is stored before clamping, so ZoomFactor may differ from base.ZoomFactor.
      _zoomFactor = zoomFactor;
      base.SetBounds(x, y, width, height);
      float zf = (float)_zoomFactor;
      // For example, 0.01 becomes 0.0171875 and 100 becomes 63.9984375.
      if (zf < c_MinRichEditZoom + c_Delta)
        zf = c_MinRichEditZoom + c_Delta;
      else if (zf > c_MaxRichEditZoom - c_Delta)
        zf = c_MaxRichEditZoom - c_Delta;

      base.ZoomFactor = zf;
    }

    public double ZoomFactor
    {
      get { return _zoomFactor; }
    }

    public char PasswordChar
    {
      get { return _passwordChar; }
      set
      {
        // Setting the same character again sends no message.
        if (_passwordChar == value)
          return;

        _passwordChar = value;
        // Without a handle the value is only stored, and CreateHandle applies it later.
        if (IsHandleCreated)
          this.SetPasswordChar();
      }
    }
  }

  //----------------------------------------------------------------------------

  /// <summary>
  /// This class implements the painter used to draw the controls.
  /// </summary>
  internal class AcrobatPainter : StandardPainter
  {
    //-------------------------------------------
    // Inheritance

    /// Calculates the bounding box for the text inside a rectangle representing the TextBox control.
    public override Rectangle GetTextBoxContentAreaBounds(Rectangle bounds, double zoomFactor)
    {
      // The content area is offset by a 1-unit margin scaled with the zoom.
      return PainterBase.OffsetRect(bounds, zoomFactor, 1);
    }

    protected override void DrawTextBox(IntPtr controlHandle, GdiDc dc, Rectangle bounds, ControlStateEnum state,
      Color backColor, Color foreColor, bool borderVisible)
    {
      // With a border the box is framed in WindowFrame. With or without one, the fill uses the
      // given back color, or Window if it is empty.
      if (borderVisible)
      {
        if (Utils.IsColorEmpty(backColor))
          dc.Rectangle(bounds, SystemColors.WindowFrame, SystemColors.Window);
        else
          dc.Rectangle(bounds, SystemColors.WindowFrame, backColor);
      }
      else
      {
        if (Utils.IsColorEmpty(backColor))
          dc.FillRect(bounds, SystemColors.Window);
        else
          dc.FillRect(bounds, backColor);
      }
    }

    protected override void DrawComboBoxButton(IntPtr controlHandle, GdiDc dc, Rectangle bounds, ControlStateEnum state)
    {
      Win32.RECT r = new Win32.RECT(bounds);
      Win32.DrawFrameControl(dc.Dc, ref r, Win32.DFC_SCROLL, Win32.DFCS_SCROLLCOMBOBOX | Win32.DFCS_FLAT | ControlStateToDFCS(state));
    }

    protected override void DrawComboBox(IntPtr controlHandle, GdiDc dc, Rectangle bounds, ControlStateEnum state,
      Color backColor, Color foreColor, string s, Font f, Rectangle textBounds, bool drawText, bool borderVisible)
    {
      if (borderVisible)
      {
        if (Utils.IsColorEmpty(backColor))
          dc.Rectangle(bounds, SystemColors.WindowFrame, SystemColors.Window);
        else
          dc.Rectangle(bounds, SystemColors.WindowFrame, backColor);
        bounds.Inflate(-1, -1);
      }
      else
      {
        if (Utils.IsColorEmpty(backColor))
          dc.FillRect(bounds, SystemColors.Window);
        else
          dc.FillRect(bounds, backColor);
      }

      if (drawText)
      {

        Color focusColor = backColor;
        // Text color priority is Disabled, then Focused, then the empty-color fallback; a focused
        // box ignores the given fore color.
        if ((state & ControlStateEnum.Disabled) != 0)
        {
          foreColor = SystemColors.GrayText;
        }
        else if ((state & ControlStateEnum.Focused) != 0)
        {
          foreColor = SystemColors.HighlightText;
          focusColor = SystemColors.Highlight;
        }
        else if (Utils.IsColorEmpty(foreColor))
        {
          foreColor = SystemColors.WindowText;
        }
        // When both Disabled and Focused are set, the text is gray and the highlight fill uses
        // backColor, because focusColor changes only in the non-disabled branch.
        if ((state & ControlStateEnum.Focused) != 0)
        {
          dc.FillRect(textBounds, focusColor);
          dc.DrawFocusRect(textBounds);
        }

        dc.DrawText(s, textBounds, f, foreColor, Win32.DT_VCENTER | Win32.DT_NOPREFIX);
      }
    }

    protected override void DrawButton(IntPtr handle, GdiDc dc, Rectangle bounds, ControlStateEnum state,
        Color backColor, Color foreColor, string s, Font f, ContentAlignment textAlign)
    {
      // The default button gets an extra 1-pixel outer frame, which shrinks everything inside it.
      if ((state & ControlStateEnum.Default) != 0)
      {
        dc.FrameRect(bounds, SystemColors.WindowFrame);
        bounds.Inflate(-1, -1);
      }

      if (Utils.IsColorEmpty(backColor))
        dc.Rectangle(bounds, SystemColors.WindowFrame, SystemColors.ButtonFace);
      else
        dc.Rectangle(bounds, SystemColors.WindowFrame, backColor);
      // Focus rectangle and text sit 2 pixels inside the frame: a 100x30 button gives 96x26, or
      // 94x24 when it is the default.
      bounds.Inflate(-2, -2);

      if ((state & ControlStateEnum.Focused) != 0)
      {
        dc.DrawFocusRect(bounds);
      }

      if ((state & ControlStateEnum.Pushed) != 0)
      {
        // Pushed state shifts only the text by one pixel; the focus rectangle was already drawn
        // unshifted.
        bounds.Offset(1, 1);
      }

      if (Utils.IsColorEmpty(foreColor))
        foreColor = COLOR_BTNTEXT;

      if ((state & ControlStateEnum.Disabled) != 0)
      {
        // Disabled text ignores the given fore color.
        dc.DrawDisabledText(s, bounds, f, Win32.DT_WORDBREAK | (int)ContentAlignmentToDT(textAlign));
      }
      else
      {
        dc.DrawText(s, bounds, f, foreColor, Win32.DT_WORDBREAK | (int)ContentAlignmentToDT(textAlign));
      }
    }
    protected override void DrawCheckBoxText(IntPtr controlHandle, GdiDc dc, Rectangle bounds, ControlStateEnum state,
        Color foreColor, string s, Font f, ContentAlignment textAlign)
    {
      if ((state & ControlStateEnum.Disabled) != 0)
      {
        dc.DrawDisabledText(s, bounds, f, Win32.DT_WORDBREAK | (int)ContentAlignmentToDT(textAlign));
      }
      else
      {
        if (Utils.IsColorEmpty(foreColor))
          foreColor = COLOR_BTNTEXT;
        dc.DrawText(s, bounds, f, foreColor, Win32.DT_WORDBREAK | (int)ContentAlignmentToDT(textAlign));
      }
    }

    protected override void DrawCheckBoxCheck(IntPtr controlHandle, GdiDc dc, Rectangle bounds, ControlStateEnum state)
    {
      dc.FrameRect(bounds, SystemColors.WindowFrame);
      bounds.Inflate(-1, -1);

      Color faceColor, shapeColor;
      // Colors are chosen by priority: Disabled, then Indeterminate, then Pushed, then normal.
      if ((state & ControlStateEnum.Disabled) != 0)
      {
        faceColor = SystemColors.ButtonFace;
        shapeColor = SystemColors.ButtonShadow;
      }
      else if ((state & ControlStateEnum.Indeterminate) != 0)
      {
        faceColor = SystemColors.ButtonHighlight;
        shapeColor = SystemColors.ButtonShadow;
      }
      else if ((state & ControlStateEnum.Pushed) != 0)
      {
        faceColor = SystemColors.ButtonFace;
        shapeColor = SystemColors.WindowText;
      }
      else
      {
        faceColor = SystemColors.Window;
        shapeColor = SystemColors.WindowText;
      }

      dc.FillRect(bounds, faceColor);

      // An indeterminate box draws the same check mark, but in ButtonShadow on ButtonHighlight
      // unless disabled.
      if ((state & ControlStateEnum.Checked) != 0 || (state & ControlStateEnum.Indeterminate) != 0)
      {
        dc.DrawCheck(bounds, shapeColor);
      }
    }

    protected override void DrawRadioButtonText(IntPtr controlHandle, GdiDc dc, Rectangle bounds, ControlStateEnum state,
      Color foreColor, string s, Font f, ContentAlignment textAlign)
    {
      if ((state & ControlStateEnum.Disabled) != 0)
      {
        dc.DrawDisabledText(s, bounds, f, Win32.DT_WORDBREAK | (int)ContentAlignmentToDT(textAlign));
      }
      else
      {
        if (Utils.IsColorEmpty(foreColor))
          foreColor = COLOR_BTNTEXT;
        dc.DrawText(s, bounds, f, foreColor, Win32.DT_WORDBREAK | (int)ContentAlignmentToDT(textAlign));
      }
    }

    protected override void DrawRadioButtonCheck(IntPtr controlHandle, GdiDc dc, Rectangle bounds, ControlStateEnum state)
    {
      // The circle is drawn 1 pixel inside the bounds and the dot 3 pixels further in; 13x13
      // bounds give an 11x11 circle and a 5x5 dot.
      bounds.Inflate(-1, -1);

      Color faceColor;
      if ((state & ControlStateEnum.Disabled) != 0)
      {
        // Disabled and pushed share ButtonFace; only the normal state uses Window.
        faceColor = SystemColors.ButtonFace;
      }
      else if ((state & ControlStateEnum.Pushed) != 0)
      {
        faceColor = SystemColors.ButtonFace;
      }
      else
      {
        faceColor = SystemColors.Window;
      }

      dc.Ellipse(bounds, SystemColors.WindowText, faceColor);
      bounds.Inflate(-3, -3);
      if ((state & ControlStateEnum.Checked) != 0)
      {
        dc.Ellipse(bounds, SystemColors.WindowText, SystemColors.WindowText);
      }
    }
  }

  //----------------------------------------------------------------------------

  /// <summary>
  /// This class implements the InfoPath style painter.
  /// </summary>
  internal class InfoPathPainter : WinXpPainter
  {
    //-------------------------------------------
    // Constructors

    public InfoPathPainter()
    {
    }

    //-------------------------------------------
    // Inheritance

    /// Calculates the bounding box for the text inside a rectangle representing the TextBox control.
    public override Rectangle GetTextBoxContentAreaBounds(Rectangle bounds, double zoomFactor)
    {
      return PainterBase.OffsetRect(bounds, zoomFactor, c_TextBoxContentAreaMargin);
    }

    /// <summary>
    /// This is the margin used by GetTextBoxContentAreaBounds.
    /// </summary>
    public const int c_TextBoxContentAreaMargin = 1;

    protected override void DrawTextBox(IntPtr controlHandle, GdiDc dc, Rectangle bounds, ControlStateEnum state,
      Color backColor, Color foreColor, bool borderVisible)
    {
      // A disabled box switches to ButtonFace only when its border is visible; without a border it
      // keeps the given or Window color.
      if (Utils.IsColorEmpty(backColor))
        backColor = SystemColors.Window;

      if (borderVisible)
      {
        Color borderColor;
        // Border color priority is Disabled, then Focused, then Hot, which uses a darkened
        // ActiveCaption, then normal.
        if ((state & ControlStateEnum.Disabled) != 0)
        {
          borderColor = SystemColors.ControlLight;
          backColor = SystemColors.ButtonFace;
        }
        else
        {
          if ((state & ControlStateEnum.Focused) != 0)
          {
            borderColor = SystemColors.ActiveCaption;
          }
          else if ((state & ControlStateEnum.Hot) != 0)
          {
            borderColor = ControlPaint.Dark(SystemColors.ActiveCaption);
          }
          else
          {
            borderColor = SystemColors.ControlLight;
          }
        }
        dc.DrawFrameRectangle(bounds, borderColor);
        // The fill stays inside the 1-pixel border so it does not paint over it.
        bounds.Inflate(-1, -1);
      }

      dc.FillRect(bounds, backColor);
    }
  }
}
