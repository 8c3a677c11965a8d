/*
 * Renders one combo box item as HTML and exposes it as a clickable, accessible list item.
 * UpdateContent builds the HTML through the holder's pattern, from DisplayText alone in Html mode
 * or from BoundItem and DisplayText otherwise. Click is raised for Enter, for a Space press
 * followed by its release, for a left mouse release while pressed, and for the accessible default
 * action. HotChanged fires whenever the Hot flag flips, and mouse enter and leave are overridden
 * to do nothing.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using C1.Framework;
using C1.Framework.Accessibility;
using C1.Framework.Html;
using C1.Win.Input.Utils;

namespace C1.Win.Input.Views
{
  internal class ComboBoxHtmlItemView : C1.Framework.Html.HtmlElement, IComboBoxItemView, IAccessibleElement
  {
    private readonly ComboBoxItem _owner;
    private readonly IComboBoxItemsFactoryHolder _holder;
    private bool _disposed;

    public ComboBoxHtmlItemView(ComboBoxItem owner, IComboBoxItemsFactoryHolder holder, IDictionary images, bool rtl)
      :base(new Style(owner), rtl)
    {
      ImageDictionary = images;
      AccessibleObject = new ElementAccessibleObject(this);
      _owner = owner;
      _holder = holder;
      Style.Name = "Item";
      Style.Padding = Consts.ComboBox_Item_Padding;
      Style.ChildSpacing = new Size(2, 0);
      HitTestable = true;
      UpdateContent();
    }

    public virtual void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      // Repeat calls return at once, and children and the style are released only when disposing.
      if (_disposed) return;
      if (disposing)
      {
        this.ClearChildren();
        Style?.Dispose();
      }
      _disposed = true;
    }

    public string Text => GetElementText(this);

    public void UpdateContent()
    {
      if (_holder.ItemMode == ComboBoxItemMode.Html)
        Html = Utils.Util.GetHtmlString(_owner.DisplayText, _holder.GetActualHtmlPattern());
      else
        Html = Utils.Util.GetHtmlPatternString(_owner.BoundItem, _owner.DisplayText, _holder.GetActualHtmlPattern());
    }

    public Element GetElement()
    {
      return this;
    }

    public ComboBoxItem GetItem()
    {
      return _owner;
    }

    public event EventHandler HotChanged;

    void OnHotChanged()
    {
      HotChanged?.Invoke(this, EventArgs.Empty);
    }

    public event EventHandler Click;

    void OnClick()
    {
      Click?.Invoke(this, EventArgs.Empty);
    }

    public void SetContentClean()
    {
      foreach (Element child in Children)
        child.SetDirty(false);
      SetDirty(false);
    }

    public string ToolTipText
    {
      get
      {
        var text = Text;
        // In HtmlPattern mode the tooltip is the plain DisplayText; otherwise the rendered text is
        // wrapped in a one-cell HTML table.
        if (_holder.ItemMode == ComboBoxItemMode.HtmlPattern)
          return _owner.DisplayText;
        
        return "<table><tr><td>" + text + "</td></tr></table>";
      }
    }

    Element IAccessibleElement.Element => this;
    public AccessibleObject AccessibleObject { get; }
    AccessibleRole IAccessibleElement.Role => AccessibleRole.ListItem;
    string IAccessibleElement.Name => _owner.DisplayText;
    string IAccessibleElement.Value
    {
      get => _owner.Value?.ToString();
      // Writes the accessible value back to the owner as a string.
      set => _owner.Value = value;
    }

    AccessibleStates IAccessibleElement.State
    {
      get
      {
        // Always selectable, with HotTracked added while the item is hot.
        AccessibleStates states = AccessibleStates.Selectable;
        if (IsHot) states |= AccessibleStates.HotTracked;
        return states;
      }
    }
    System.Collections.Generic.List<IAccessibleElement> IAccessibleElement.Children => null;
    string IAccessibleElement.DefaultAction => "Click";
    void IAccessibleElement.DoDefaultAction() => OnClick();
    void IAccessibleElement.Focus() => Focus();

    public override void OnMouseEnter(EventArgs e)
    {
    }

    public override void OnMouseLeave(EventArgs e)
    {
    }

    public override void OnKeyDown(KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Enter && !e.Handled)
      {
        OnClick();
        e.Handled = true;
      }
      // Space only marks the item pressed; the click waits for the release in OnKeyUp, and Escape
      // releases it without clicking.
      if (e.KeyCode == Keys.Space && !e.Handled)
      {
        IsPressed = true;
        e.Handled = true;
      }
      base.OnKeyDown(e);
    }

    public override void OnKeyUp(KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Space && !e.Handled && IsPressed)
      {
        OnClick();
        IsPressed = false;
        e.Handled = true;
      }
      if (e.KeyCode == Keys.Escape && !e.Handled)
      {
        IsPressed = false;
        e.Handled = true;
      }
      base.OnKeyUp(e);
    }

    public override void OnMouseUp(MouseEventArgs e)
    {
      // Only a left button release while pressed clicks, and the pressed flag is then cleared.
      if (IsPressed && e.Button == MouseButtons.Left)
      {
        OnClick();
        IsPressed = false;
      }
    }

    protected override void OnStateChanged(ElementFlags oldFlags)
    {
      base.OnStateChanged(oldFlags);
      // Fires when the Hot flag differs from the old one in either direction: hot before and not
      // now gives false ^ true = true.
      if (IsHot ^ (oldFlags & ElementFlags.Hot) == ElementFlags.Hot)
        OnHotChanged();
    }
    
    private string GetElementText(Element el)
    {
      // Joins the text of visible TextElements and recurses into other visible elements, so
      // invisible elements are skipped along with their subtrees.
      var buf = new StringBuilder();
      if (el.Children != null)
      {
        foreach (Element child in el.Children)
        {
          if (child.IsVisible)
          {
            if (child is TextElement)
            {
              // A text element counts if it has no style, or if its style has a font that is
              // neither Wingdings nor Webdings, which keeps symbol-font glyphs out of the text; a
              // style with no font leaves it out.
              if (child.Style == null || 
                  child.Style != null && child.Style.Font != null && 
                  child.Style.Font.Name != "Wingdings" && child.Style.Font.Name != "Webdings")
              {
                string text = ((TextElement)child).Text;
                buf.Append(text);
              }
            }
            else
            {
              buf.Append(GetElementText(child));
            }
          }
        }
      }
      return buf.ToString();
    }

    bool IComboBoxItemView.IsHot { get => base.IsHot; set => base.IsHot = value; }
    bool IComboBoxItemView.IsDirty => base.IsDirty;
    bool IComboBoxItemView.Visible { get => base.Visible; set => base.Visible = value; }
    int IComboBoxItemView.Height => base.Height;
  }
}
