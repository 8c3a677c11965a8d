/*
 * Acts as a split button whose drop-down is a list of values with display text. Add and AddRange
 * fill the list, and the display text "-" produces a separator in place of an item. When a text
 * item is selected, the pressed highlight moves to it and its text is copied onto the button. The
 * popup form is kept so PopupPlacement changes made after it is created still reach it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.RulesManager.Model;
using C1.Win.RulesManager.Styles;

namespace C1.Win.RulesManager.View;

/// <summary>
/// This class is an implementation of a Splitbutton control for RulesManager
/// </summary>
/// <typeparam name="T">The type of value the element represents.</typeparam>
internal class SplitButtonElement<T> : BasePickerElement<T>
{
    /// <summary>
    /// Display text that marks a separator; the item value passed along with it is discarded.
    /// </summary>
    private string c_separator = "-";
    private Element _selectedItem;
    private PopupPlacement _look;
    private PopupForm<T> _form;
    private IconElement _arrow;

    public SplitButtonElement() : base(null)
    {
        _arrow = IconElement.CreateElement(ImageHolder.Instance.Down.ToC1Icon(16));
        _arrow.Size = Util.HighDpi.Scale(_arrow.Size);
        Children.Add(_arrow);
    }

    #region API

    /// <summary>
    /// Gets or sets the index of the currently selected item.
    /// </summary>
    public int CurrentIndex
    {
        get => List.CurrentIndex;
        set => List.CurrentIndex = value;
    }

    /// <summary>
    /// The position and orientation of the drop down pane.
    /// </summary>
    public PopupPlacement PopupPlacement
    {
        get => _look;
        set
        {
            _look = value;
            // Before the form exists the value is only stored, and CreatePopupForm applies it
            // later.
            if (_form != null)
            {
                _form.PopupPlacement = value;
            }
        }
    }

    public void Add(T item, string displayText)
    {
        if (displayText == c_separator)
        {
            List.Add(new SeparatorElement<T>());
        }
        else
        {
            List.Add(new TextItemElement<T>(item, displayText));
        }
    }

    public void AddRange(IEnumerable<KeyValuePair<T, string>> items)
    {
        // A null sequence is ignored. Each pair goes through Add, so a value of "-" inserts a
        // separator.
        if (items != null)
        {
            foreach (var item in items)
            {
                Add(item.Key, item.Value);
            }
        }
    }

    /// <summary>
    /// Removes all Items from the SplitButton
    /// </summary>
    public void Clear()
    {
        List.Clear();
    }

    #endregion API

    private ListElement<T> List => (ListElement<T>)Pane;

    protected override void OnValueChanged(object sender, System.EventArgs e)
    {
        // Separators and any other non-text elements leave both the highlight and the button text
        // unchanged.
        if (List.CurrentElement is TextItemElement<T> item)
        {
            if (_selectedItem != null)
            {
                _selectedItem.IsPressed = false;
            }
            _selectedItem = item;
            _selectedItem.IsPressed = true;
            Text = item.Text;
        }
        base.OnValueChanged(sender, e);
    }

    /// <summary>
    /// Lays out once, then adds any nonzero free width to the text element and lays out again with
    /// the wider text.
    /// </summary>
    protected override void LayoutChildren(Graphics g)
    {
        base.LayoutChildren(g);
        var freeWidth = this.GetFreeWidth();
        if (freeWidth != 0)
        {
            GetTextElement().Width += freeWidth;
            base.LayoutChildren(g);
        }
    }

    protected override void OnClick()
    {
        base.OnClick();
        // Keeps the current list item shown as pressed after the base click handling.
        if (List.CurrentElement is Element e)
        {
            e.IsPressed = true;
        }
    }

    protected override IPopupForm CreatePopupForm()
    {
        // Keeps the form so later PopupPlacement changes can be passed on to it.
        _form = new PopupForm<T>(this, (IListElement<T>)Pane);
        _form.PopupPlacement = this.PopupPlacement;
        return _form;
    }

    protected override C1.Win.Themes.BaseC1FrameworkStyle GetBaseStyle(RulesManagerStyles theme)
    {
        return theme?.Buttons.SplitButton;
    }

    protected override IValuableElement<T> CreateDropDownPane()
    {
        return new ListElement<T>();
    }

    protected override AccessibleRole AccRole
    {
        get => AccessibleRole.SplitButton;
    }
}
