/*
 * Builds and manages a grid of color buttons for picking a color. The grid has a row of palette
 * base colors with five rows of shades under each, a row of standard colors, a row of recently
 * selected colors and an optional transparent swatch. Once the template is applied, Populate fills
 * the named template grids through AddContainer, which records every button in _buttons under a
 * (row, column) point. Keyboard navigation, hover and focus all move or show a highlight by
 * looking up that map. Clicking a button or pressing Enter sets SelectedColor and raises
 * ColorPicked, and each SelectedColor change pushes the color into the recent-colors queue and
 * rebuilds that row. Changes to Palette, ShowRecentColors or ShowTransparentColor rebuild every
 * row, and nothing is built until OnApplyTemplate has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using BELVIVAN.Core;
using C1.CodeGeneration;
using System.ComponentModel;
using C1.Util.Licensing;

namespace BELVIVAN.ColorPicker
{
    /// <summary>
    /// Provides basic functionality for <see cref="C1ColorPicker"/> and <see cref="C1DropDownColorPicker"/>.
    /// </summary>
    [C1ControlAttribute]
    [StyleTypedProperty(Property = "ColorContainerStyle", StyleTargetType = typeof(ItemsControl))]
    [C1TemplatePart(Name = "StandardColors", Type = typeof(Grid))]
    [C1TemplatePart(Name = "RecentColors", Type = typeof(Grid))]
    [C1TemplatePart(Name = "ThemeColorsHeader", Type = typeof(Grid))]
    [C1TemplatePart(Name = "ThemeColorsValues", Type = typeof(Grid))]
    [C1TemplatePart(Name = "RecentColorsHeader", Type = typeof(FrameworkElement))]
    [C1TemplatePart(Name = "TransparentColor", Type = typeof(Grid))]
    [TemplatePart(Name = "StandardColors", Type = typeof(Grid))]
    [TemplatePart(Name = "RecentColors", Type = typeof(Grid))]
    [TemplatePart(Name = "ThemeColorsHeader", Type = typeof(Grid))]
    [TemplatePart(Name = "ThemeColorsValues", Type = typeof(Grid))]
    [TemplatePart(Name = "RecentColorsHeader", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "TransparentColor", Type = typeof(Grid))]
    public class C1BasicColorPickerPart : C1View, IComponent, IDisposable
    {
        #region ** fields

        /// <summary>
        /// Maps each button's grid position to the button, with Point.X holding the row and Point.Y
        /// the column; e.g. the third shade under the second palette color is at (3, 1).
        /// Navigation, highlighting and color lookups all read this map, so it must match what the
        /// grids show.
        /// </summary>
        private Dictionary<Point, C1ColorButton> _buttons = new Dictionary<Point, C1ColorButton>();
        /// <summary>
        /// Source of the recent-colors row, constructed with a size of 10; UpdateRecentColors feeds
        /// it and PopulateRecentColors lays its contents out one per column.
        /// </summary>
        private FixedQueue<Color> _recentColors = new FixedQueue<Color>(10);
        /// <summary>
        /// Keyboard and hover position in the same (row, column) form as the _buttons keys; it can
        /// name a point with no button, in which case nothing is highlighted.
        /// </summary>
        private Point _currentSelection;

        [C1DependencyProperty]
        private Color _selectedColor = Colors.White;

        [C1DependencyProperty]
        private ColorPalette _palette = ColorPalette.GetColorPalette(Office2007ColorTheme.Standard);

        [C1DependencyProperty]
        private bool _showRecentColors = true;

        [C1DependencyProperty]
        private bool _showTransparentColor = false;

        [C1DependencyProperty]
        private Style _colorContainerStyle;

        /// <summary>
        /// Template parts looked up in OnApplyTemplate. The theme header, theme values and standard
        /// grids are used without null checks once populating starts, so the template must supply
        /// them; the recent and transparent grids may be absent.
        /// </summary>
        private Grid _elementStandardColors;
        private Grid _elementRecentColors;
        private Grid _elementThemeColorsHeader;
        private Grid _elementThemeColorsValues;
        private FrameworkElement _elementRecentColorsHeader;
        private Grid _elementTransparentColor;

        #endregion

        #region ** ctor

        static C1BasicColorPickerPart()
        {
            // Makes the control use the default style keyed by its own type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1BasicColorPickerPart), new FrameworkPropertyMetadata(typeof(C1BasicColorPickerPart)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1BasicColorPickerPart"/>.
        /// </summary>
        public C1BasicColorPickerPart()
        {
            this.Theme = ThemeEx.ForContext(this);
            LicenseHelper.Validate(typeof(C1BasicColorPickerPart), this);
            // Focus and key handlers are hooked here, independent of the template; the button grid
            // itself waits for OnApplyTemplate.
            InitializeModel();
        }
        #endregion

        #region ** dependancy properties
        /// <summary>
        /// Identifies the <see cref="SelectedColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyPropertyEx.Register<C1BasicColorPickerPart, Color>("SelectedColor", Colors.White, null, (c, o, n) =>
            {
                // Runs for programmatic changes too, so any assigned color lands in the
                // recent-colors row, not only colors picked by the user.
                c.OnSelectedColorChanged();
            });

        /// <summary>
        /// Identifies the <see cref="Palette"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PaletteProperty =
            DependencyPropertyEx.Register<C1BasicColorPickerPart, ColorPalette>("Palette", ColorPalette.GetColorPalette(Office2007ColorTheme.Standard), null, (c, o, n) =>
            {
                // A new palette changes the header and shade rows, so the whole grid is rebuilt.
                c.OnPaletteChanged();
            });

        /// <summary>
        /// Identifies the <see cref="ShowRecentColors"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowRecentColorsProperty =
            DependencyPropertyEx.Register<C1BasicColorPickerPart, bool>("ShowRecentColors", true, null, (c, o, n) =>
            {
                // Everything is rebuilt because the transparent swatch's row depends on this flag:
                // row 8 when recent colors are shown, row 7 otherwise.
                c.OnShowRecentColorsChanged();
            });

        /// <summary>
        /// Identifies the <see cref="ShowTransparentColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowTransparentColorProperty =
            DependencyPropertyEx.Register<C1BasicColorPickerPart, bool>("ShowTransparentColor", false, null, (c, o, n) =>
            {
                // Rebuilds all rows; PopulateTransparentColor then adds or leaves out the swatch.
                c.OnShowTransparentColorChanged();
            });

        /// <summary>
        /// Identifies the <see cref="ColorContainerStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColorContainerStyleProperty =
            DependencyPropertyEx.Register<C1BasicColorPickerPart, Style>("ColorContainerStyle", null, null, (c, o, n) => {});

        #endregion

        #region ** events

        /// <summary>
        /// Fired when color selected.
        /// </summary>
        public event EventHandler ColorPicked;

        #endregion

        #region ** model logic

        private void UpdateRecentColors()
        {
            // A color already in the queue goes through ForceEnqueue and a new one through
            // Enqueue, then the row is rebuilt from the queue. Before the template is applied only
            // the queue changes, since PopulateRecentColors skips a missing grid.
            if (_recentColors.Contains(this.SelectedColor))
                _recentColors.ForceEnqueue(this.SelectedColor);
            else
                _recentColors.Enqueue(this.SelectedColor);
            PopulateRecentColors();
        }
        private void HandleKeyboard(object sender, KeyEventArgs e)
        {
            // x is the row and y the column, matching the _buttons keys.
            var x = (int)_currentSelection.X;
            var y = (int)_currentSelection.Y;

            // Rows are counted within the current column and columns within the current row, as
            // the highest index present plus one. E.g. a column holding rows 0 to 7 gives rows =
            // 8, so Up from row 0 wraps to row 7.
            var rows = GetRowCount(y) + 1;
            var cols = GetColCount(x) + 1;

            switch (e.Key)
            {
                // Up and Down step the row inside the current column and wrap at either end;
                // adding rows before the modulo keeps the result non-negative when x is 0.
                case Key.Up:
                    x = (x + rows - 1) % rows;
                    e.Handled = true;
                    break;
                case Key.Down:
                    x = (x + rows + 1) % rows;
                    e.Handled = true;
                    break;
                // Right and Left wrap within the current row; the cols > 0 check leaves y
                // unchanged when the row holds no buttons.
                case Key.Right:
                    if (cols > 0)
                        y = (y + cols + 1) % cols;
                    e.Handled = true;
                    break;
                case Key.Left:
                    if (cols > 0)
                        y = (y + cols - 1) % cols;
                    e.Handled = true;
                    break;
                case Key.Home:
                    x = y = 0;
                    e.Handled = true;
                    break;
                // End goes to the last row of column 0, then to the last column of that row.
                case Key.End:
                    x = GetRowCount(0);
                    y = GetColCount(x);
                    e.Handled = true;
                    break;
                case Key.Enter:
                    // Reads the button at the current location, if any; a location without a
                    // button selects nothing.
                    C1ColorButton button;
                    if (this._buttons.TryGetValue(CurrentSelection, out button))
                    {
                        // Setting SelectedColor runs its change callback, updating the
                        // recent-colors row, before ColorPicked is raised.
                        SelectedColor = button.Color;
                        e.Handled = true;
                        this.RaiseColorPicked();
                    }
                    break;
                // PageUp and PageDown keep the position and leave the key unhandled.
                case Key.PageUp:
                    break;
                case Key.PageDown:
                    break;
            }
            // Reassigning after every key, handled or not, refreshes which button shows as
            // selected.
            CurrentSelection = new Point(x, y);
        }

        /// <summary>
        /// Click and Enter share one path: set SelectedColor, then raise ColorPicked.
        /// </summary>
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            var btn = (C1ColorButton)sender;
            this.SelectedColor = btn.Color;
            this.RaiseColorPicked();
        }

        /// <summary>
        /// Raised only from a click or Enter, not when code sets SelectedColor.
        /// </summary>
        private void RaiseColorPicked()
        {
            if (this.ColorPicked != null)
                this.ColorPicked(this, new EventArgs());
        }

        /// <summary>
        /// Hovering moves the keyboard position to the button, so arrow keys continue from the last
        /// button under the mouse.
        /// </summary>
        private void btn_MouseEnter(object sender, MouseEventArgs e)
        {
            var btn = (C1ColorButton)sender;
            this.CurrentSelection = btn.Location;
        }

        /// <summary>
        /// Creates a container for color buttons.
        /// </summary>
        protected virtual ItemsControl CreateColorContainer() => new ItemsControl() { Style = this.ColorContainerStyle };

        /// <summary>
        /// Creates a color button.
        /// </summary>
        /// <param name="color">Color.</param>
        protected virtual C1ColorButton CreateColorButton(Color color) => this.CreateColorButton(new ColorPaletteEntry(color));

        /// <summary>
        /// Creates a color button.
        /// </summary>
        /// <param name="colorEntry">Color entry.</param>
        protected virtual C1ColorButton CreateColorButton(ColorPaletteEntry colorEntry)
        {
            // Each button gets its color name as tooltip, the click and hover handlers that drive
            // selection, and a BorderBrush binding to this picker's BorderBrush.
            var btn = new C1ColorButton();
            ToolTipService.SetToolTip(btn, colorEntry.ColorName);
            btn.Color = colorEntry.Color;
            btn.Click += btn_Click;
            btn.MouseEnter += btn_MouseEnter;
            btn.SetBinding(Control.BorderBrushProperty, BindingEx.From(new System.Windows.Data.Binding(), this, x => x.BorderBrush));
            return btn;
        }

        /// <summary>
        /// Builds one column of buttons: colors[i] goes to row initRow + i in column col and is
        /// keyed in _buttons by that point, replacing any earlier entry. E.g. col 2 and initRow 1
        /// with five colors give points (1,2) to (5,2).
        /// </summary>
        private void AddContainer(Grid grid, int col, int initRow, params Color[] colors)
        {
            var container = CreateColorContainer();
            for (int i = 0; i < colors.Length; i++)
            {
                var btn = CreateColorButton(colors[i]);
                container.Items.Add(btn);
                var location = new Point(initRow + i, col);
                btn.Location = location;
                _buttons[location] = btn;
            }
            // Adds at most one Auto-width column per call, so callers must pass columns in order
            // from 0; definitions are kept across rebuilds, so later passes add none.
            if (grid.ColumnDefinitions.Count < col + 1)
                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            grid.Children.Add(container);
            Grid.SetColumn(container, col);
        }

        /// <summary>
        /// Returns the highest row index used in the given column, or -1 when the column has no
        /// buttons; it is not a count, which is why callers add one.
        /// </summary>
        private int GetRowCount(int col)
        {
            var rows = this._buttons.Where(b => b.Key.Y == col).Select(b => (int)b.Key.X);
            return rows.Any() ? rows.Max() : -1;
        }
        /// <summary>
        /// Returns the highest column index used in the given row, or -1 when the row has no
        /// buttons.
        /// </summary>
        private int GetColCount(int row)
        {
            var cols = this._buttons.Where(b => b.Key.X == row).Select(b => (int)b.Key.Y);
            return cols.Any() ? cols.Max() : -1;
        }

        /// <summary>
        /// Rebuilds every section from scratch, doing nothing before OnApplyTemplate sets
        /// IsUIInitialized or after Dispose clears it. Clearing _buttons first means no stale
        /// position survives the rebuild.
        /// </summary>
        private void Populate()
        {
            if (!IsUIInitialized)
                return;

            _buttons.Clear();
            PopulatePaletteColors();
            PopulateExpandedPaletteColors();
            PopulateStandardColors();
            PopulateRecentColors();
            PopulateTransparentColor();
        }

        private void ShowCurrentSelected()
        {
            UpdateCurrentSelection(this._currentSelection);
        }

        /// <summary>
        /// Clears every highlight but keeps _currentSelection, so ShowCurrentSelected can restore
        /// it on the next focus.
        /// </summary>
        private void HideCurrentSelected()
        {
            UpdateCurrentSelection(null);
        }

        /// <summary>
        /// Setting the position always refreshes highlights, even when the value is unchanged.
        /// </summary>
        private Point CurrentSelection
        {
            get
            {
                return _currentSelection;
            }
            set
            {
                this._currentSelection = value;
                UpdateCurrentSelection(this._currentSelection);
            }
        }

        /// <summary>
        /// Moves the position to the first button found with exactly this color; if the color
        /// appears in several sections, such as a recent color also in the palette, whichever entry
        /// the dictionary enumerates first wins. With no match the position stays as it was.
        /// </summary>
        private void SetCurrentSelection(Color color)
        {
            foreach (var pair in _buttons)
            {
                if (pair.Value.Color == color)
                {
                    CurrentSelection = pair.Key;
                    return;
                }
            }
        }

        /// <summary>
        /// Highlights only the button at value; null equals no key, so every button is cleared.
        /// </summary>
        private void UpdateCurrentSelection(Point? value)
        {
            foreach (var pair in _buttons)
            {
                pair.Value.IsSelected = value == pair.Key;
            }
        }

        /// <summary>
        /// Header row 0 holds one base color per palette entry, entry i in column i; the shade rows
        /// below reuse those column numbers.
        /// </summary>
        private void PopulatePaletteColors()
        {
            RemoveContainer(this._elementThemeColorsHeader);
            this._elementThemeColorsHeader.Children.Clear();
            for (int i = 0; i < this.Palette.Count; i++)
            {
                AddContainer(this._elementThemeColorsHeader, i, 0, this.Palette[i].Color);
            }
        }
        private void PopulateExpandedPaletteColors()
        {
            RemoveContainer(this._elementThemeColorsValues);
            this._elementThemeColorsValues.Children.Clear();
            for (int i = 0; i < this.Palette.Count; i++)
            {
                var entry = this.Palette[i];
                // Luminance is scaled by 256 and truncated to pick one of five bands, each giving
                // five shades for rows 1 to 5. E.g. 0.5 gives 128, the middle band, with three
                // positive and two negative Lighter amounts; 1.0 gives 256 and falls to the last
                // branch.
                var hslColor = new C1HslColor(entry.Color);
                var luminance = (int)(hslColor.Luminance * 256);

                // Bands are exactly 0, 1 to 50, 51 to 203, 204 to 254, and 255 or more; the darker
                // bands use positive Lighter amounts and the lighter bands negative ones.
                if (luminance == 0)
                    AddContainer(this._elementThemeColorsValues, i, 1,
                        hslColor.Lighter(50).ToColor(),
                        hslColor.Lighter(35).ToColor(),
                        hslColor.Lighter(25).ToColor(),
                        hslColor.Lighter(15).ToColor(),
                        hslColor.Lighter(5).ToColor());
                else if (luminance < 51)
                    AddContainer(this._elementThemeColorsValues, i, 1,
                        hslColor.Lighter(90).ToColor(),
                        hslColor.Lighter(75).ToColor(),
                        hslColor.Lighter(50).ToColor(),
                        hslColor.Lighter(25).ToColor(),
                        hslColor.Lighter(10).ToColor());
                else if (luminance < 204)
                    AddContainer(this._elementThemeColorsValues, i, 1,
                        hslColor.Lighter(80).ToColor(),
                        hslColor.Lighter(60).ToColor(),
                        hslColor.Lighter(40).ToColor(),
                        hslColor.Lighter(-25).ToColor(),
                        hslColor.Lighter(-50).ToColor());
                else if (luminance < 255)
                    AddContainer(this._elementThemeColorsValues, i, 1,
                        hslColor.Lighter(-10).ToColor(),
                        hslColor.Lighter(-25).ToColor(),
                        hslColor.Lighter(-50).ToColor(),
                        hslColor.Lighter(-75).ToColor(),
                        hslColor.Lighter(-90).ToColor());
                else
                    AddContainer(this._elementThemeColorsValues, i, 1,
                        hslColor.Lighter(-5).ToColor(),
                        hslColor.Lighter(-15).ToColor(),
                        hslColor.Lighter(-25).ToColor(),
                        hslColor.Lighter(-35).ToColor(),
                        hslColor.Lighter(-50).ToColor());
            }
        }
        private void PopulateStandardColors()
        {
            RemoveContainer(this._elementStandardColors);
            this._elementStandardColors.Children.Clear();
            // Standard row 6 always uses the Office 2007 Standard palette, whatever Palette is set
            // to.
            var palette = ColorPalette.GetColorPalette(Office2007ColorTheme.Standard);
            for (int i = 0; i < palette.Count; i++)
            {
                AddContainer(this._elementStandardColors, i, 6, palette[i].Color);
            }
        }
        /// <summary>
        /// Also called alone from UpdateRecentColors, so RemoveContainer must drop the old recent
        /// buttons from _buttons before new ones are keyed at row 7. With ShowRecentColors false
        /// the grid is left empty.
        /// </summary>
        private void PopulateRecentColors()
        {
            if (this._elementRecentColors != null)
            {
                RemoveContainer(this._elementRecentColors);
                this._elementRecentColors.Children.Clear();
                if (this.ShowRecentColors)
                {
                    var values = this._recentColors.ToList();
                    for (int i = 0; i < values.Count; i++)
                    {
                        AddContainer(this._elementRecentColors, i, 7, values[i]);
                    }
                }
            }
        }
        /// <summary>
        /// The single transparent swatch sits in column 0, on row 8 below the recent row, or on row
        /// 7 when that row is hidden.
        /// </summary>
        private void PopulateTransparentColor()
        {
            if (this._elementTransparentColor != null)
            {
                RemoveContainer(this._elementTransparentColor);
                this._elementTransparentColor.Children.Clear();
                if (this.ShowTransparentColor)
                {
                    AddContainer(this._elementTransparentColor, 0, ShowRecentColors ? 8 : 7, Colors.Transparent);
                }
            }
        }
        /// <summary>
        /// Unregisters the position of every button in the grid. Each child is cast to ItemsControl
        /// and each item to C1ColorButton, so the grids must hold only containers made by
        /// AddContainer.
        /// </summary>
        private void RemoveContainer(Grid grid)
        {
            foreach (var child in grid.Children)
            {
                foreach (C1ColorButton item in ((ItemsControl)child).Items)
                {
                    this._buttons.Remove(item.Location);
                }
            }
        }
        #endregion

        #region ** overrides

        /// <summary>
        /// This method is invoked when the application calls <see cref="M:System.Windows.Controls.Control.OnApplyTemplate"/>.
        /// In simplest terms, this means the method is called just before a UI element displays in an application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Set before InitializeUI runs, otherwise its Populate call would return without
            // building anything.
            this.IsUIInitialized = true;

            // Each part is fetched with as, so a missing or mistyped part becomes null.
            this._elementStandardColors = this.GetTemplateChild("StandardColors") as Grid;
            this._elementRecentColors = this.GetTemplateChild("RecentColors") as Grid;
            this._elementThemeColorsHeader = this.GetTemplateChild("ThemeColorsHeader") as Grid;
            this._elementThemeColorsValues = this.GetTemplateChild("ThemeColorsValues") as Grid;
            this._elementRecentColorsHeader = this.GetTemplateChild("RecentColorsHeader") as FrameworkElement;
            this._elementTransparentColor = this.GetTemplateChild("TransparentColor") as Grid;

            this.InitializeUI();
        }

        #endregion

        #region ** properties

        /// <summary>
        /// Gets a value that indicates whether the object is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the <see cref="ISite"/> of the <see cref="IComponent"/>.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the template has been applied.
        /// </summary>
        private bool IsUIInitialized { get; set; } = false;

        internal ThemeEx Theme { get; set; }

        #endregion

        #region ** events

        /// <summary>
        /// Occurs when the object is disposed by a call to the <see cref="M:System.ComponentModel.IComponent.Dispose"/> method.
        /// </summary>
        public event EventHandler Disposed;

        #endregion

        #region ** methods

        /// <summary>
        /// Releases all resources used by the <see cref="C1BasicColorPickerPart"/> <see cref="IComponent"/>.
        /// </summary>
        public void Dispose()
        {
            // Clearing the flag makes later Populate calls return early; buttons already built
            // stay in place.
            if (IsUIInitialized)
                IsUIInitialized = false;
            this.Disposed?.Invoke(this, new EventArgs());
        }

        private void InitializeModel()
        {
            // On focus, the highlight moves to a button showing SelectedColor, if there is one,
            // and is shown; losing focus hides it.
            this.GotFocus += (s, e) =>
            {
                this.SetCurrentSelection(this.SelectedColor);
                this.ShowCurrentSelected();
            };
            this.LostFocus += (s, e) =>
            {
                this.HideCurrentSelected();
            };
            // Registered with handledEventsToo set, so keys reach HandleKeyboard even when a child
            // control has already handled them.
            this.AddHandler(KeyDownEvent, new KeyEventHandler(HandleKeyboard), true);
        }

        private void InitializeUI()
        {
            Populate();
        }

        /// <summary>
        /// Gets or sets the current selected color.
        /// </summary>
        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }
        private void OnSelectedColorChanged()
        {
            UpdateRecentColors();
        }

        /// <summary>
        /// Gets or sets <see cref="ColorPalette"/>.
        /// </summary>
        public ColorPalette Palette
        {
            get { return (ColorPalette)GetValue(PaletteProperty); }
            set { SetValue(PaletteProperty, value); }
        }
        private void OnPaletteChanged()
        {
            Populate();
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the recent color container.
        /// </summary>
        public bool ShowRecentColors
        {
            get { return (bool)GetValue(ShowRecentColorsProperty); }
            set { SetValue(ShowRecentColorsProperty, value); }
        }
        private void OnShowRecentColorsChanged()
        {
            Populate();
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the transparent color container.
        /// </summary>
        public bool ShowTransparentColor
        {
            get { return (bool)GetValue(ShowTransparentColorProperty); }
            set { SetValue(ShowTransparentColorProperty, value); }
        }
        private void OnShowTransparentColorChanged()
        {
            Populate();
        }

        /// <summary>
        /// Gets or sets a style used by color containers.
        /// </summary>
        public Style ColorContainerStyle
        {
            // The style is read only when CreateColorContainer builds a container, so a new value
            // reaches existing containers only after the next Populate.
            get { return (Style)GetValue(ColorContainerStyleProperty); }
            set { SetValue(ColorContainerStyleProperty, value); }
        }
        #endregion
    }
}
