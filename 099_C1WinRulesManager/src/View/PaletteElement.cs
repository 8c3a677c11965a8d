/*
 * Shows a grid of color swatches, ten per row, and works as a single-value color chooser.
 * CurrentIndex tracks the selected child, keeps at most that one child pressed, and raises
 * ValueChanged on each change. Setting Value selects the first swatch with the same ARGB, or
 * appends a new swatch when none matches. An optional trailing plus button opens a custom color
 * picker, and a color picked there is appended and then selected. Clicking a swatch selects it,
 * and clicking the swatch that is already selected closes the host drop-down form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.RulesManager.View;

internal class PaletteElement : BaseFlowPanel, IValuableElement<Color>, IStyledElement, IDisposable
{
    /// <summary>
    /// Unscaled grid pitch; each swatch is given half of the scaled value.
    /// </summary>
    private const int c_diameter = 22;
    /// <summary>
    /// Number of cells in a row before LayoutChildren wraps to the next row.
    /// </summary>
    private const int c_maxCol = 10;
    /// <summary>
    /// Set while OnAddClick pushes the current value into the plus button, so the ValueChanged that
    /// follows is not taken as a newly picked color.
    /// </summary>
    private bool _updating;
    private CustomColorPickerElement _add;
    /// <summary>
    /// _currentIndex is -1 while nothing is selected.
    /// </summary>
    private int _currentIndex = -1, _scaledDiameter;
    /// <summary>
    /// Built once and shared by every instance created with the parameterless constructor.
    /// </summary>
    private static IList<Color> _defaultPalette;

    public PaletteElement(IEnumerable<Color> colors, bool addBtn)
    {
        _scaledDiameter = Util.HighDpi.Scale(c_diameter);
        if (colors != null)
        {
            foreach (var color in colors)
            {
                AddColor(color);
            }
        }
        // The given colors are added before _add is assigned, so they go to the end of Children.
        // Later AddColor calls insert before the plus button, which stays last.
        if (addBtn)
        {
            _add = new CustomColorPickerElement();
            _add.Click += OnAddClick;
            _add.ValueChanged += OnAddValueChanged;
            Children.Add(_add);
        }
    }

    public PaletteElement()
        : this(DefaultPalette, false)
    {
    }

    public IValuableElement<Color> CurrentElement
    {
        get => CurrentIndex >= 0 && CurrentIndex < Children.Count ? Children[CurrentIndex] as IValuableElement<Color> : null;
        // An element that is not a child gives IndexOf -1, which clears the selection.
        set => CurrentIndex = Children.IndexOf(value);
    }

    public int CurrentIndex
    {
        get => _currentIndex;
        set
        {
            // Any out-of-range index becomes -1. The old child is unpressed before the index
            // changes and the new one is pressed after it. Assigning the current index does
            // nothing and raises no event.
            if (value < 0 || value >= Children.Count)
            {
                value = -1;
            }
            if (_currentIndex != value)
            {
                if (CurrentElement is Element previous)
                {
                    previous.IsPressed = false;
                }
                _currentIndex = value;
                if (CurrentElement is Element current)
                {
                    current.IsPressed = true;
                }
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// Compares ARGB values and not Color equality, so a named color matches an unnamed color with
    /// the same components.
    /// </summary>
    public bool Contains(Color color)
    {
        int argb = color.ToArgb();
        foreach (var obj in Children)
        {
            if (obj is IValuableElement<Color> e)
            {
                if (e.Value.ToArgb() == argb)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Each new swatch routes its ValueChanged through OnItemSelected. The swatch is returned so
    /// callers such as the Value setter can select it.
    /// </summary>
    public IValuableElement<Color> AddColor(Color color)
    {
        var e = new ColorElement(color, (int)(_scaledDiameter * 0.5));
        e.ValueChanged += OnItemSelected;
        if (_add != null)
        {
            Children.Insert(Children.Count - 1, e);
        }
        else
        {
            Children.Add(e);
        }
        return e;
    }

    /// <summary>
    /// Returns the drop-down form that directly parents the hosting control, or null when the
    /// palette is not shown in one.
    /// </summary>
    private DropDownForm FindForm()
    {
        if (HostControl != null)
        {
            if (HostControl.Parent is DropDownForm form)
            {
                return form;
            }
        }
        return null;
    }

    /// <summary>
    /// Seeds the custom picker with the current color under the _updating guard, then closes the
    /// palette's drop-down form.
    /// </summary>
    private void OnAddClick(object sender, EventArgs e)
    {
        _updating = true;
        _add.Value = Value;
        _updating = false;
        FindForm()?.Close();
    }

    /// <summary>
    /// The picked color is always appended, and then Value selects the first child whose ARGB
    /// matches it.
    /// </summary>
    private void OnAddValueChanged(object sender, EventArgs e)
    {
        if (!_updating)
        {
            AddColor(_add.Value);
            Value = _add.Value;
        }
    }

    /// <summary>
    /// A swatch's ValueChanged selects that swatch. If the index did not change because the swatch
    /// was already selected, the host form is closed.
    /// </summary>
    private void OnItemSelected(object sender, EventArgs e)
    {
        var curr = CurrentIndex;
        CurrentElement = (IValuableElement<Color>)sender;
        if (curr == CurrentIndex)
        {
            FindForm()?.Close();
        }
    }

    /// <summary>
    /// Places children on a grid whose pitch is the scaled diameter, wrapping after c_maxCol
    /// columns. In right-to-left mode column 0 sits at x = c_maxCol * pitch and later columns move
    /// left. For example, with a pitch of 22, child 12 is at row 1, column 2, which is (44, 22)
    /// left to right or (220 - 44, 22) = (176, 22) right to left.
    /// </summary>
    protected override void LayoutChildren(Graphics g)
    {
        var row = 0;
        var col = 0;
        var scaledOffset = _scaledDiameter;
        if (RightToLeft)
        {
            var offset = c_maxCol * scaledOffset;
            foreach (Element e in Children)
            {
                e.Location = new Point(offset - col * scaledOffset, row * scaledOffset);
                e.Layout(g);
                col++;
                if (col == c_maxCol)
                {
                    col = 0;
                    row++;
                }
            }
        }
        else
        {
            foreach (Element e in Children)
            {
                e.Location = new Point(col * scaledOffset, row * scaledOffset);
                e.Layout(g);
                col++;
                if (col == c_maxCol)
                {
                    col = 0;
                    row++;
                }
            }
        }
        SizeToContent(g, false);
    }

    /// <summary>
    /// Forces a fully opaque alpha byte over a 24-bit RGB value.
    /// </summary>
    private static Color FromRgb(int rgb)
    {
        return Color.FromArgb(unchecked((int)0xFF000000) | rgb);
    }

    /// <summary>
    /// Created on first use. Its 80 colors fill eight rows of c_maxCol.
    /// </summary>
    private static IList<Color> DefaultPalette
    {
        get
        {
            if (_defaultPalette == null)
            {
                _defaultPalette = new List<Color>
                {
                    FromRgb(0x000000),
                    FromRgb(0x434343),
                    FromRgb(0x666666),
                    FromRgb(0x999999),
                    FromRgb(0xB7B7B7),
                    FromRgb(0xCCCCCC),
                    FromRgb(0xD9D9D9),
                    FromRgb(0xEFEFEF),
                    FromRgb(0xF3F3F3),
                    FromRgb(0xFFFFFF),
                    FromRgb(0x980000),
                    FromRgb(0xFF0000),
                    FromRgb(0xFF9900),
                    FromRgb(0xFFFF00),
                    FromRgb(0x00FF00),
                    FromRgb(0x00FFFF),
                    FromRgb(0x4A86E8),
                    FromRgb(0x0000FF),
                    FromRgb(0x9900FF),
                    FromRgb(0xFF00FF),

                    FromRgb(0xE6B8AF),
                    FromRgb(0xF4C9C9),
                    FromRgb(0xFCE5CD),
                    FromRgb(0xFFF2CC),
                    FromRgb(0xD9EAD3),
                    FromRgb(0xD0E0E3),
                    FromRgb(0xC9DAF8),
                    FromRgb(0xCFE2F3),
                    FromRgb(0xD9D2E9),
                    FromRgb(0xEAD1DC),
                    FromRgb(0xDD7E6B),
                    FromRgb(0xEA9999),
                    FromRgb(0xF9CB9C),
                    FromRgb(0xFFE599),
                    FromRgb(0xB6D7A8),
                    FromRgb(0xA2C4C9),
                    FromRgb(0xA4C2F4),
                    FromRgb(0x9FC5E8),
                    FromRgb(0xB4A7D6),
                    FromRgb(0xD5A6BD),
                    FromRgb(0xCC4125),
                    FromRgb(0xE06666),
                    FromRgb(0xF6B26B),
                    FromRgb(0xFFD966),
                    FromRgb(0x93C47D),
                    FromRgb(0x76A5AF),
                    FromRgb(0x6D9EEB),
                    FromRgb(0x6FA8DC),
                    FromRgb(0x8E7CC3),
                    FromRgb(0xC27BA0),
                    FromRgb(0xA61C00),
                    FromRgb(0xCC0000),
                    FromRgb(0xE69138),
                    FromRgb(0xF1C232),
                    FromRgb(0x6AA84F),
                    FromRgb(0x45818E),
                    FromRgb(0x3C78D8),
                    FromRgb(0x3D85C6),
                    FromRgb(0x674EA7),
                    FromRgb(0xA64D79),
                    FromRgb(0x85200C),
                    FromRgb(0x990000),
                    FromRgb(0xB45F06),
                    FromRgb(0xBF9000),
                    FromRgb(0x38761D),
                    FromRgb(0x134F5C),
                    FromRgb(0x1155CC),
                    FromRgb(0x0B5394),
                    FromRgb(0x351C75),
                    FromRgb(0x741B47),
                    FromRgb(0x5B0F00),
                    FromRgb(0x660000),
                    FromRgb(0x783F04),
                    FromRgb(0x7F6000),
                    FromRgb(0x274E13),
                    FromRgb(0x0C343D),
                    FromRgb(0x1C4587),
                    FromRgb(0x073763),
                    FromRgb(0x20124D),
                    FromRgb(0x4C1130)
                };
            }
            return _defaultPalette;
        }
    }

    public event EventHandler ValueChanged;

    public Color Value
    {
        // Gives Color.Empty when nothing is selected.
        get => CurrentElement?.Value ?? Color.Empty;
        set
        {
            var current = CurrentElement;
            // Does nothing when the selected swatch already has the same ARGB.
            if (current == null || current.Value.ToArgb() != value.ToArgb())
            {
                // Color.Empty clears the selection instead of adding a swatch.
                if (value.IsEmpty)
                {
                    CurrentIndex = -1;
                }
                else
                {
                    var found = false;
                    int argb = value.ToArgb();
                    foreach (var obj in Children)
                    {
                        if (obj is IValuableElement<Color> e)
                        {
                            if (e.Value.ToArgb() == argb)
                            {
                                found = true;
                                CurrentElement = e;
                                break;
                            }
                        }
                    }
                    // An unknown color is appended and selected, so the palette grows.
                    if (!found)
                    {
                        CurrentElement = AddColor(value);
                    }
                }
            }
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Unsubscribes the color children and disposes the plus button after detaching its handler.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            foreach (var obj in Children)
            {
                if (obj is IValuableElement<Color> e)
                {
                    e.ValueChanged -= OnItemSelected;
                }
            }
            if (_add != null)
            {
                _add.ValueChanged -= OnAddValueChanged;
                _add.Dispose();
            }
        }
    }

    /// <summary>
    /// The explicit IStyledElement members forward to the element's own properties.
    /// </summary>
    Style IStyledElement.Style => Style;

    bool IStyledElement.Enabled { get => Enabled; set => Enabled = value; }

    bool IStyledElement.Visible { get => Visible; set => Visible = value; }
}
