/*
 * Acts as a picker button for choosing an icon set. Its drop-down list holds a "none" entry, then
 * groups of icon sets, each group under a text heading. The button image shows the first icon of
 * the chosen set in color, or a monochrome placeholder when the value is null. IconKey converts
 * between list indexes, which count the heading rows, and IconListKey values, which count only the
 * selectable entries. The accessible value is read and written through the enum names.
 */
using System.Collections.Generic;
using System.Drawing;
using C1.Framework;
using C1.Win.RulesManager.Localization;
using C1.Win.RulesManager.Model;

namespace C1.Win.RulesManager.View;

internal class IconPickerElement : BasePickerElement<IList<C1Icon>>
{
    private BitmapIconElement _icon;
    private Element _selectedItem;

    public IconPickerElement() : base(null)
    {
        Name = "Icons";
        _icon = (BitmapIconElement)IconElement.CreateElement(
            ImageHolder.Instance.Icon.ToC1Icon(ShowAsMonochrome.ShowAsMonochromeOn, Stretch.NoStretch));
        _icon.Size = Util.HighDpi.Scale(_icon.Size);
        Children.Add(_icon);
    }

    #region API

    public int CurrentIndex { get => List.CurrentIndex; set => List.CurrentIndex = value; }

    /// <summary>
    /// Headings sit at list indexes 1, 6, 10 and 14, so the key is the index minus one for each
    /// heading before it. Each test runs on the value already reduced by the earlier tests. For
    /// example, Star at index 15 gives 14, 13, 12, 11, so its key is 11, and the setter adds one at
    /// each threshold to turn 11 back into 15. A heading index maps to the key of the entry before
    /// it.
    /// </summary>
    public IconListKey IconKey
    {
        get
        {
            var index = CurrentIndex;
            if (index > 0)
            {
                --index;
            }
            if (index > 4)
            {
                --index;
            }
            if (index > 7)
            {
                --index;
            }
            if (index > 10)
            {
                --index;
            }
            return (IconListKey)index;
        }
        set
        {
            int index = (int)value;
            if ((int)value > 0)
            {
                ++index;
            }
            if ((int)value > 4)
            {
                ++index;
            }
            if ((int)value > 7)
            {
                ++index;
            }
            if ((int)value > 10)
            {
                ++index;
            }
            CurrentIndex = index;
        }
    }

    #endregion API

    private ListElement<IList<C1Icon>> List => (ListElement<IList<C1Icon>>)Pane;

    /// <summary>
    /// Value is the selected icon list, and its first icon, cast to C1BitmapIcon, supplies the
    /// button image. The pressed highlight moves from the last item to the current one only when
    /// the current element is an ImageItemElement, so heading rows never take it.
    /// </summary>
    protected override void OnValueChanged(object sender, System.EventArgs e)
    {
        if (Value != null)
        {
            _icon.ShowAsMonochrome = false;
            _icon.Source = ((C1BitmapIcon)Value[0]).Source;
        }
        else
        {
            _icon.Source = ImageHolder.Instance.Icon;
            _icon.ShowAsMonochrome = true;
        }
        if (List.CurrentElement is ImageItemElement item)
        {
            if (_selectedItem != null)
            {
                _selectedItem.IsPressed = false;
            }
            _selectedItem = item;
            _selectedItem.IsPressed = true;
        }
        base.OnValueChanged(sender, e);
    }

    protected override IValuableElement<IList<C1Icon>> CreateDropDownPane()
    {
        var list = new ListElement<IList<C1Icon>>();
        // The null entry is the "none" choice at index 0. It is an ImageItemElement, so it can be
        // highlighted like the icon sets.
        list.Add(new ImageItemElement(null));
        list.Add(new BaseTextElement(Strings.Directional));
        list.Add(new ImageItemElement(ImageHolder.Instance.Triangle));
        list.Add(new ImageItemElement(ImageHolder.Instance.Arrow3));
        list.Add(new ImageItemElement(ImageHolder.Instance.Arrow4));
        list.Add(new ImageItemElement(ImageHolder.Instance.Arrow5));
        list.Add(new BaseTextElement(Strings.Shapes));
        list.Add(new ImageItemElement(ImageHolder.Instance.TrafficLight));
        list.Add(new ImageItemElement(ImageHolder.Instance.RimmedTrafficLight));
        list.Add(new ImageItemElement(ImageHolder.Instance.Sign));
        list.Add(new BaseTextElement(Strings.Indicators));
        list.Add(new ImageItemElement(ImageHolder.Instance.Symbol));
        list.Add(new ImageItemElement(ImageHolder.Instance.UncircledSymbol));
        list.Add(new ImageItemElement(ImageHolder.Instance.Flag));
        list.Add(new BaseTextElement(Strings.Ratings));
        list.Add(new ImageItemElement(ImageHolder.Instance.Star));
        list.Add(new ImageItemElement(ImageHolder.Instance.Quarter));
        list.Add(new ImageItemElement(ImageHolder.Instance.Box));
        list.Add(new ImageItemElement(ImageHolder.Instance.Rating));
        // The list starts on the "none" entry and records it as highlighted, so the first
        // selection change can unpress it.
        list.CurrentIndex = 0;
        _selectedItem = (Element)list.CurrentElement;
        return list;
    }

    protected override string AccValue { 
        get => IconKey.ToString();
        set
        {
            // A matching name's position in GetNames is used as the IconListKey value. Text with
            // no match, including null, selects None.
            var values = System.Enum.GetNames(typeof(IconListKey));
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] == value)
                {
                    IconKey = (IconListKey)i;
                    return;
                }
            }
            IconKey = IconListKey.None;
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
        return new PickerForm(this, (Element)Pane);
    }

    protected override C1.Win.Themes.BaseC1FrameworkStyle GetBaseStyle(Styles.RulesManagerStyles theme)
    {
        return theme?.Buttons.ImageButton;
    }
}
