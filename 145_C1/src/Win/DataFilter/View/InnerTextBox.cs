using System;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.DataFilter.View
{
  /// <summary>
  /// Single-line text box hosted inside an XView; forwards keyboard, mouse and focus events to the
  /// TextBoxElement stored in Tag so the element sees them before the control does.
  /// </summary>
  internal class InnerTextBox : TextBox
  {
    public InnerTextBox() : base()
    {
      Multiline = false;
      AcceptsReturn = false;
      AcceptsTab = false;
      // Tab stop is off because focus moves between elements through the hosting view, not through
      // the form's tab order.
      TabStop = false;
    }

    /// <summary>
    /// When the view handles element focus, Tab, Shift+Tab, Enter and Escape are referred to the
    /// view, which decides whether the box or the view consumes them.
    /// </summary>
    protected override bool IsInputKey(Keys keyData)
    {
      XView view = Parent as XView;
      if (view != null && view.HandleElementFocus)
      {
        switch (keyData)
        {
          case Keys.Tab:
          case Keys.Tab | Keys.Shift:
            if (!this.AcceptsTab)
              return view.IsInputKey(this, keyData);
            break;
          case Keys.Enter:
            if (!this.AcceptsReturn)
              return view.IsInputKey(this, keyData);
            break;
          // Shift+Enter is only taken as input when multiline; otherwise it falls through to the
          // base rule.
          case Keys.Enter | Keys.Shift:
            if (this.Multiline)
              return true;
            break;
          case Keys.Escape:
            return view.IsInputKey(this, keyData);
          default:
            break;
        }
      }
      return base.IsInputKey(keyData);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      TextBoxElement te = Tag as TextBoxElement;
      if(te != null)
      {
        te.OnKeyDown(e);
      }
      // Suppressing the key press keeps a tab character from being inserted once the view has
      // taken Tab for focus movement.
      if (e.KeyData == Keys.Tab || e.KeyData == (Keys.Tab | Keys.Shift))
      {
        if (!this.AcceptsTab)
          e.SuppressKeyPress = true;
      }

      // The element handler runs before base so it can mark the event handled or suppressed first.
      base.OnKeyDown(e);
    }
    protected override void OnKeyPress(KeyPressEventArgs e)
    {
      TextBoxElement te = Tag as TextBoxElement;
      if (te != null)
      {
        te.OnKeyPress(e);
      }
      base.OnKeyPress(e);
    }
    protected override void OnKeyUp(KeyEventArgs e)
    {
      TextBoxElement te = Tag as TextBoxElement;
      if (te != null)
      {
        te.OnKeyUp(e);
      }
      base.OnKeyUp(e);
    }
    protected override void OnMouseDown(MouseEventArgs e)
    {
      TextBoxElement te = Tag as TextBoxElement;
      if (te != null)
      {
        te.OnMouseDown(e);
      }
      base.OnMouseDown(e);
    }
    protected override void OnMouseUp(MouseEventArgs e)
    {
      TextBoxElement te = Tag as TextBoxElement;
      if (te != null)
      {
        te.OnMouseUp(e);
      }
      base.OnMouseUp(e);
    }
    // The focused box gets the wheel (Mono passes it on to the view at the box's own point): the
    // element takes it while the pointer is over the box.
    protected override void OnMouseWheel(MouseEventArgs e)
    {
      TextBoxElement te = Tag as TextBoxElement;
      if (te != null && ClientRectangle.Contains(PointToClient(MousePosition)) && te.OnMouseWheel(e) && e is HandledMouseEventArgs used)
      {
        used.Handled = true;
      }
      base.OnMouseWheel(e);
    }

    protected override void OnMouseEnter(EventArgs e)
    {
      TextBoxElement te = Tag as TextBoxElement;
      if (te != null)
      {
        te.OnMouseEnter(e);
      }
      base.OnMouseEnter(e);
    }
    protected override void OnMouseLeave(EventArgs e)
    {
      TextBoxElement te = Tag as TextBoxElement;
      if (te != null)
      {
        te.OnMouseLeave(e);
      }
      base.OnMouseLeave(e);
    }
    protected override void OnLostFocus(EventArgs e)
    {
      TextBoxElement te = Tag as TextBoxElement;
      if (te != null)
      {
        te.OnLostFocus(e);
      }
      base.OnLostFocus(e);
    }
    protected override void OnGotFocus(EventArgs e)
    {
      TextBoxElement te = Tag as TextBoxElement;
      if (te != null)
      {
        te.OnGotFocus(e);
      }
      base.OnGotFocus(e);
    }
  }
}
