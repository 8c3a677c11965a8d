/*
 * Builds and runs a record-navigation strip for a data-bound input panel. It has
 * first/previous/next/last buttons, an editable position box, a record-count label, and add,
 * delete, edit, apply, cancel, save and reload buttons. Initialize creates the element tree once.
 * The option setters store a value and call ReapplyTheme. ApplyStyleSet styles and sizes every
 * part, then refreshes the enabled states and the count text from the owning InputDataNavigator's
 * CurrencyManager. Button clicks only report the button kind to the owner; the On* methods do the
 * CurrencyManager work and send failures through HandleException. Text typed in the position box
 * sets the TextChanged flag and is checked as a 1-based position before it is committed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using C1.Framework;

namespace C1.Win.InputPanel
{
    /// <summary>
    /// Implements IImageHolder so the image settings stored here can be read through that
    /// interface; every ButtonImageElement child is constructed with this instance as its first
    /// argument.
    /// </summary>
    internal class XInputDataNavigator : XInputElement, IImageHolder
    {
        /// <summary>
        /// Root layout container: _leftPanel is docked to its left and _fillPanel fills the rest;
        /// _fillPanel gets no children in this class.
        /// </summary>
        private DockPanel _dockPanel;
        /// <summary>
        /// Holds the buttons in visual order, with _leftCenterPanel nested between the previous and
        /// next buttons.
        /// </summary>
        private RowPanel _leftPanel;
        /// <summary>
        /// Groups the position box, the count label and the three separators around them, and is
        /// styled to middle-align its contents.
        /// </summary>
        private RowPanel _leftCenterPanel;
        private RowPanel _fillPanel;

        /// <summary>
        /// Each button keeps its InputNavigatorButton kind, which it uses to look up its tooltip.
        /// </summary>
        private NavigatorButtonElement _moveFirstButton;
        private NavigatorRepeatButtonElement _movePreviousButton;
        /// <summary>
        /// Separators are never hidden; their width is computed in
        /// NavigatorSeparatorElement.ApplyStyleSet from their visible neighbours and can be zero.
        /// </summary>
        private NavigatorSeparatorElement _separator1;
        private InputTextBoxElement _positionElement;
        private NavigatorSeparatorElement _separator2;
        private TextElement _countLabelElement;
        private NavigatorSeparatorElement _separator3;
        private NavigatorRepeatButtonElement _moveNextButton;
        private NavigatorButtonElement _moveLastButton;
        private NavigatorSeparatorElement _separator4;
        private NavigatorButtonElement _addNewButton;
        private NavigatorButtonElement _deleteButton;
        private NavigatorButtonElement _editButton;
        private NavigatorSeparatorElement _separator5;
        private NavigatorButtonElement _applyButton;
        private NavigatorButtonElement _cancelButton;
        private NavigatorSeparatorElement _separator6;
        private NavigatorButtonElement _saveButton;
        private NavigatorButtonElement _reloadButton;

        /// <summary>
        /// Each image element is the only child of its matching button and holds the Image exposed
        /// by the matching *Image property.
        /// </summary>
        private ButtonImageElement _moveFirstImageElement;
        private ButtonImageElement _movePreviousImageElement;
        private ButtonImageElement _moveNextImageElement;
        private ButtonImageElement _moveLastImageElement;
        private ButtonImageElement _addNewImageElement;
        private ButtonImageElement _deleteImageElement;
        private ButtonImageElement _editImageElement;
        private ButtonImageElement _applyImageElement;
        private ButtonImageElement _cancelImageElement;
        private ButtonImageElement _saveImageElement;
        private ButtonImageElement _reloadImageElement;

        /// <summary>
        /// Indexed by (int)InputNavigatorButton and sized to the number of enum values, so each
        /// enum value cast to int must be below that count.
        /// </summary>
        private string[] _buttonToolTips;

        // properties
        private InputNavigatorItems _navigatorItems = InputNavigatorItems.All;
        /// <summary>
        /// Flat list of the 19 navigator parts in visual order, without _leftCenterPanel itself, so
        /// a neighbour scan runs straight across the nested panel; CheckButtonPlace and the
        /// separators rely on this order.
        /// </summary>
        private ArrayList _elements = new ArrayList();
        /// <summary>
        /// NotSetSize until a caller assigns a size.
        /// </summary>
        private Size _imageSize = InputUtil.NotSetSize;
        private InputImageAlignment _imageAlign = InputImageAlignment.MiddleCenter;
        private InputImageScaling _imageScaling = InputImageScaling.Scale;
        /// <summary>
        /// Position box width in unzoomed units; ApplyStyleSet scales it with the style set's Zoom.
        /// </summary>
        private int _posWidth = 50;
        /// <summary>
        /// Defaults to HorizontalAlignment.Left, the enum's zero value.
        /// </summary>
        private HorizontalAlignment _textAlign;
        /// <summary>
        /// Composite format string whose {0} receives the rejected text from the position box.
        /// </summary>
        private string _wrongPositionErrorText;
        /// <summary>
        /// These three flags mirror the Visible state of the edit, save and reload buttons; all
        /// start false, matching Initialize, which hides those buttons.
        /// </summary>
        private bool _showEditButton;
        private bool _showSaveButton;
        private bool _showReloadButton;

        /// <summary>
        /// All child elements are created in Initialize, not in the constructor.
        /// </summary>
        internal XInputDataNavigator(InputDataNavigator inputDataNavigator) : base(inputDataNavigator)
        {
        }

        /// <summary>
        /// Builds the whole element tree, wires button and text-box events, and seeds the tooltips
        /// and the error text; the fields it fills are used by every other member.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            Orientation = Orientation.Horizontal;
            // Starts out not focusable; UpdateButtons makes it focusable once there are records
            // and the position box is visible.
            Focusable = false;

            _dockPanel = new DockPanel();
            _leftPanel = new RowPanel();
            _leftCenterPanel = new RowPanel();
            _fillPanel = new RowPanel();

            _moveFirstButton = new NavigatorButtonElement(this, InputNavigatorButton.MoveFirst);
            // Previous and next use the repeat-button type, whose Delay and Interval are set
            // together through MoveButtonPressDelay and MoveButtonPressInterval.
            _movePreviousButton = new NavigatorRepeatButtonElement(this, InputNavigatorButton.MovePrevious);
            _separator1 = new NavigatorSeparatorElement(this);
            _positionElement = new InputTextBoxElement(this);
            _separator2 = new NavigatorSeparatorElement(this);
            _countLabelElement = new TextElement();
            _separator3 = new NavigatorSeparatorElement(this);
            _moveNextButton = new NavigatorRepeatButtonElement(this, InputNavigatorButton.MoveNext);
            _moveLastButton = new NavigatorButtonElement(this, InputNavigatorButton.MoveLast);
            _separator4 = new NavigatorSeparatorElement(this);
            _addNewButton = new NavigatorButtonElement(this, InputNavigatorButton.AddNew);
            _deleteButton = new NavigatorButtonElement(this, InputNavigatorButton.Delete);
            _editButton = new NavigatorButtonElement(this, InputNavigatorButton.Edit);
            _separator5 = new NavigatorSeparatorElement(this);
            _applyButton = new NavigatorButtonElement(this, InputNavigatorButton.Apply);
            _cancelButton = new NavigatorButtonElement(this, InputNavigatorButton.Cancel);
            _separator6 = new NavigatorSeparatorElement(this);
            _saveButton = new NavigatorButtonElement(this, InputNavigatorButton.Save);
            _reloadButton = new NavigatorButtonElement(this, InputNavigatorButton.Reload);

            // Hidden by default to match the false _show* fields; the NavigatorItems setter never
            // touches these three, so only the Show* properties control them.
            _editButton.Visible = false;
            _saveButton.Visible = false;
            _reloadButton.Visible = false;

            // The move buttons pass true and the action buttons pass false as the second argument.
            _moveFirstImageElement = new ButtonImageElement(this, true);
            _movePreviousImageElement = new ButtonImageElement(this, true);
            _moveNextImageElement = new ButtonImageElement(this, true);
            _moveLastImageElement = new ButtonImageElement(this, true);
            _addNewImageElement = new ButtonImageElement(this, false);
            _deleteImageElement = new ButtonImageElement(this, false);
            _editImageElement = new ButtonImageElement(this, false);
            _applyImageElement = new ButtonImageElement(this, false);
            _cancelImageElement = new ButtonImageElement(this, false);
            _saveImageElement = new ButtonImageElement(this, false);
            _reloadImageElement = new ButtonImageElement(this, false);

            _moveFirstButton.Children.Add(_moveFirstImageElement);
            _movePreviousButton.Children.Add(_movePreviousImageElement);
            _moveNextButton.Children.Add(_moveNextImageElement);
            _moveLastButton.Children.Add(_moveLastImageElement);
            _addNewButton.Children.Add(_addNewImageElement);
            _deleteButton.Children.Add(_deleteImageElement);
            _editButton.Children.Add(_editImageElement);
            _applyButton.Children.Add(_applyImageElement);
            _cancelButton.Children.Add(_cancelImageElement);
            _saveButton.Children.Add(_saveImageElement);
            _reloadButton.Children.Add(_reloadImageElement);

            _leftPanel.Children.Add(_moveFirstButton);
            _leftPanel.Children.Add(_movePreviousButton);
            _leftCenterPanel.Children.Add(_separator1);
            _leftCenterPanel.Children.Add(_positionElement);
            _leftCenterPanel.Children.Add(_separator2);
            _leftCenterPanel.Children.Add(_countLabelElement);
            _leftCenterPanel.Children.Add(_separator3);
            // Nesting _leftCenterPanel at this point places the position box and count label
            // between the previous and next buttons.
            _leftPanel.Children.Add(_leftCenterPanel);
            _leftPanel.Children.Add(_moveNextButton);
            _leftPanel.Children.Add(_moveLastButton);
            _leftPanel.Children.Add(_separator4);
            _leftPanel.Children.Add(_addNewButton);
            _leftPanel.Children.Add(_deleteButton);
            _leftPanel.Children.Add(_editButton);
            _leftPanel.Children.Add(_separator5);
            _leftPanel.Children.Add(_applyButton);
            _leftPanel.Children.Add(_cancelButton);
            _leftPanel.Children.Add(_separator6);
            _leftPanel.Children.Add(_saveButton);
            _leftPanel.Children.Add(_reloadButton);

            // The left dock keeps the buttons at their natural width, and the fill panel takes up
            // any width left over.
            _dockPanel.AddChild(_leftPanel, DockStyle.Left);
            _dockPanel.AddChild(_fillPanel, DockStyle.Fill);
            Children.Add(_dockPanel);

            // Must list the elements in the same visual order as the panels above, because
            // neighbour checks walk this list by index.
            _elements.Add(_moveFirstButton);
            _elements.Add(_movePreviousButton);
            _elements.Add(_separator1);
            _elements.Add(_positionElement);
            _elements.Add(_separator2);
            _elements.Add(_countLabelElement);
            _elements.Add(_separator3);
            _elements.Add(_moveNextButton);
            _elements.Add(_moveLastButton);
            _elements.Add(_separator4);
            _elements.Add(_addNewButton);
            _elements.Add(_deleteButton);
            _elements.Add(_editButton);
            _elements.Add(_separator5);
            _elements.Add(_applyButton);
            _elements.Add(_cancelButton);
            _elements.Add(_separator6);
            _elements.Add(_saveButton);
            _elements.Add(_reloadButton);

            _moveFirstButton.Click += MoveFirstButton_Click;
            _movePreviousButton.Click += MovePreviousButton_Click;
            _moveNextButton.Click += MoveNextButton_Click;
            _moveLastButton.Click += MoveLastButton_Click;
            _addNewButton.Click += AddNewButton_Click;
            _deleteButton.Click += DeleteButton_Click;
            _editButton.Click += EditButton_Click;
            _applyButton.Click += ApplyButton_Click;
            _cancelButton.Click += CancelButton_Click;
            _saveButton.Click += SaveButton_Click;
            _reloadButton.Click += ReloadButton_Click;
            // Every tooltip starts empty, so GetButtonToolTip never returns null.
            _buttonToolTips = new string[Enum.GetValues(typeof(InputNavigatorButton)).Length];
            for (int i = 0; i < _buttonToolTips.Length; i++)
            {
                _buttonToolTips[i] = string.Empty;
            }
            _wrongPositionErrorText = InputConst.DataNavigator_WrongPositionText;

            // Single-line box with no tab stop; Enter and Escape are handled in TextBox_KeyDown
            // instead of by the text box.
            TextBox textBox = _positionElement.TextBox;
            textBox.AcceptsTab = false;
            textBox.TabStop = false;
            textBox.AcceptsReturn = false;
            textBox.Multiline = false;
            textBox.TextChanged += TextBox_TextChanged;
            textBox.GotFocus += TextBox_GotFocus;
            textBox.LostFocus += TextBox_LostFocus;
            textBox.KeyDown += TextBox_KeyDown;
            textBox.KeyUp += TextBox_KeyUp;
            textBox.KeyPress += TextBox_KeyPress;
            textBox.MouseDown += TextBox_MouseDown;
            textBox.MouseMove += TextBox_MouseMove;
            textBox.MouseUp += TextBox_MouseUp;
            // WasEnabled is the base enabled state that UpdateButtons applies to the navigator and
            // to its save and reload buttons.
            WasEnabled = true;
        }

        // IImageHolder
        Size IImageHolder.ImageSize
        {
            // The explicit interface members forward to the internal properties, so the interface
            // and the internal setters share the same stored values.
            get { return ImageSize; }
        }

        InputImageAlignment IImageHolder.ImageAlign
        {
            get { return ImageAlign; }
        }

        InputImageScaling IImageHolder.ImageScaling
        {
            get { return ImageScaling; }
        }

        /// <summary>
        /// Returns the live list, not a copy; separators call IndexOf on it while they are styled.
        /// </summary>
        internal ArrayList Elements
        {
            get { return _elements; }
        }

        /// <summary>
        /// Flags value: each part listed below is visible only when all bits of its item are set.
        /// For example, MoveFirstButton|MoveLastButton shows just those two of the ten listed
        /// parts; edit, save, reload and the separators are not affected.
        /// </summary>
        internal InputNavigatorItems NavigatorItems
        {
            get { return _navigatorItems; }
            set
            {
                if (_navigatorItems != value)
                {
                    _navigatorItems = value;
                    _moveFirstButton.Visible = TestItem(InputNavigatorItems.MoveFirstButton);
                    _movePreviousButton.Visible = TestItem(InputNavigatorItems.MovePreviousButton);
                    _positionElement.Visible = TestItem(InputNavigatorItems.PositionInputBox);
                    _countLabelElement.Visible = TestItem(InputNavigatorItems.CountLabel);
                    _moveNextButton.Visible = TestItem(InputNavigatorItems.MoveNextButton);
                    _moveLastButton.Visible = TestItem(InputNavigatorItems.MoveLastButton);
                    _addNewButton.Visible = TestItem(InputNavigatorItems.AddNewButton);
                    _deleteButton.Visible = TestItem(InputNavigatorItems.DeleteButton);
                    _applyButton.Visible = TestItem(InputNavigatorItems.ApplyButton);
                    _cancelButton.Visible = TestItem(InputNavigatorItems.CancelButton);

                    // Restyling after visibility changes lets the separators recompute their
                    // widths from their new neighbours.
                    ReapplyTheme();
                }
            }
        }

        /// <summary>
        /// Shows or hides the edit button on its own, independent of NavigatorItems; unchanged
        /// values trigger no restyle.
        /// </summary>
        internal bool ShowEditButton
        {
            get { return _showEditButton; }
            set
            {
                if (_showEditButton != value)
                {
                    _showEditButton = value;
                    _editButton.Visible = value;
                    ReapplyTheme();
                }
            }
        }

        internal bool ShowSaveButton
        {
            get { return _showSaveButton; }
            set
            {
                if (_showSaveButton != value)
                {
                    _showSaveButton = value;
                    _saveButton.Visible = value;
                    ReapplyTheme();
                }
            }
        }

        internal bool ShowReloadButton
        {
            get { return _showReloadButton; }
            set
            {
                if (_showReloadButton != value)
                {
                    _showReloadButton = value;
                    _reloadButton.Visible = value;
                    ReapplyTheme();
                }
            }
        }

        /// <summary>
        /// Compares width and height separately and restyles only when one of them differs.
        /// </summary>
        internal Size ImageSize
        {
            get { return _imageSize; }
            set
            {
                if (_imageSize.Width != value.Width || _imageSize.Height != value.Height)
                {
                    _imageSize = value;
                    ReapplyTheme();
                }
            }
        }

        internal InputImageAlignment ImageAlign
        {
            get { return _imageAlign; }
            set
            {
                if (_imageAlign != value)
                {
                    _imageAlign = value;
                    ReapplyTheme();
                }
            }
        }

        internal InputImageScaling ImageScaling
        {
            get { return _imageScaling; }
            set
            {
                if (_imageScaling != value)
                {
                    _imageScaling = value;
                    ReapplyTheme();
                }
            }
        }

        /// <summary>
        /// Values of zero or below are ignored without an error: assigning 0 keeps the current
        /// width (50 by default).
        /// </summary>
        internal int PositionWidth
        {
            get { return _posWidth; }
            set
            {
                if (_posWidth != value && value > 0)
                {
                    _posWidth = value;
                    ReapplyTheme();
                }
            }
        }

        /// <summary>
        /// The image properties pass straight through to the image elements and do not call
        /// ReapplyTheme.
        /// </summary>
        internal Image MoveFirstImage
        {
            get { return _moveFirstImageElement.Image; }
            set { _moveFirstImageElement.Image = value; }
        }

        internal Image MovePreviousImage
        {
            get { return _movePreviousImageElement.Image; }
            set { _movePreviousImageElement.Image = value; }
        }

        internal Image MoveNextImage
        {
            get { return _moveNextImageElement.Image; }
            set { _moveNextImageElement.Image = value; }
        }

        internal Image MoveLastImage
        {
            get { return _moveLastImageElement.Image; }
            set { _moveLastImageElement.Image = value; }
        }

        internal Image AddNewImage
        {
            get { return _addNewImageElement.Image; }
            set { _addNewImageElement.Image = value; }
        }

        internal Image DeleteImage
        {
            get { return _deleteImageElement.Image; }
            set { _deleteImageElement.Image = value; }
        }

        internal Image EditImage
        {
            get { return _editImageElement.Image; }
            set { _editImageElement.Image = value; }
        }

        internal Image ApplyImage
        {
            get { return _applyImageElement.Image; }
            set { _applyImageElement.Image = value; }
        }

        internal Image CancelImage
        {
            get { return _cancelImageElement.Image; }
            set { _cancelImageElement.Image = value; }
        }

        internal Image SaveImage
        {
            get { return _saveImageElement.Image; }
            set { _saveImageElement.Image = value; }
        }

        internal Image ReloadImage
        {
            get { return _reloadImageElement.Image; }
            set { _reloadImageElement.Image = value; }
        }

        /// <summary>
        /// The getter reads only the next button; the setter writes both repeat buttons, so they
        /// hold the same value whenever it is set through here.
        /// </summary>
        internal int MoveButtonPressDelay
        {
            get { return _moveNextButton.Delay; }
            set
            {
                _movePreviousButton.Delay = value;
                _moveNextButton.Delay = value;
            }
        }

        internal int MoveButtonPressInterval
        {
            get { return _moveNextButton.Interval; }
            set
            {
                _movePreviousButton.Interval = value;
                _moveNextButton.Interval = value;
            }
        }

        /// <summary>
        /// Applied to the position box by mapping Left, Right and Center to Near, Far and Center in
        /// ApplyStyleSet.
        /// </summary>
        internal HorizontalAlignment TextAlign
        {
            get { return _textAlign; }
            set
            {
                if (_textAlign != value)
                {
                    _textAlign = value;
                    ReapplyTheme();
                }
            }
        }

        /// <summary>
        /// Used as a format string in CheckPositionText, with the typed text as argument {0}.
        /// </summary>
        internal string WrongPositionErrorText
        {
            get { return _wrongPositionErrorText; }
            set { _wrongPositionErrorText = value; }
        }

        internal TextBox TextBoxControl
        {
            get { return _positionElement.TextBox; }
        }

        /// <summary>
        /// Reports -1 when the dock panel sizes its own width; otherwise it reports the fixed
        /// width.
        /// </summary>
        internal override int ElementWidth
        {
            get { return _dockPanel.AutoWidth ? -1 : _dockPanel.Width; }
            set { _dockPanel.Width = value; }
        }

        internal override int ElementHeight
        {
            get { return _dockPanel.AutoHeight ? -1 : _dockPanel.Height; }
            set { _dockPanel.Height = value; }
        }

        /// <summary>
        /// The position box is the element treated as this navigator's content.
        /// </summary>
        internal override Element ContentElement
        {
            get { return _positionElement; }
        }

        /// <summary>
        /// Adjusts three named dynamic styles from the current press, hover, focus and enabled
        /// state and returns true for them; any other style name returns false without changes.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            XStyleSet xss = (XStyleSet)ds.Owner;
            InputStyle inputStyle = xss.InputStyle;
            StyleColorSet csh = inputStyle.ColorSet;

            string styleName = ds.Name;
            switch (styleName)
            {
                // A pressed button takes precedence over a hot one; when it is neither, the back
                // brush is left as it was.
                case "NavigatorButton":
                    {
                        ButtonElement btn = (ButtonElement)te;
                        if (btn.IsPressed)
                            ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonPressed);
                        else if (btn.IsHot)
                            ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonHot);
                    }
                    break;

                // The disabled palette depends on the navigator's IsEnabled, not on te; the border
                // turns to the hot color while the navigator has focus or is hovered.
                case "TextBoxElement":
                    {
                        ds.Border = new Thickness(1, 1, 1, 1);
                        if (!IsEnabled)
                        {
                            ds.ForeColor = csh[StyleColor.BoxDisabledText];
                            ds.BorderBrush = csh.GetBrush(StyleColor.BoxDisabledBorder);
                            ds.BackBrushProvider = csh.GetBrushProvider(StyleColor.BoxDisabledBackground);
                        }
                        else
                        {
                            ds.ForeColor = InputComponent.Style.GetForeColor(csh[StyleColor.BoxText]);
                            ds.BorderBrush = csh.GetBrush(HasFocus || IsHot ? StyleColor.BoxHotBorder : StyleColor.BoxBorder);
                            ds.BackBrushProvider = csh.GetBrushProvider(StyleColor.BoxBackground);
                        }
                    }
                    break;

                // Unlike the text box case, the color here depends on te's own enabled state.
                case "NormalText":
                    if (!te.IsEnabled)
                        ds.ForeColor = csh[StyleColor.DisabledText];
                    else
                        ds.ForeColor = InputComponent.Style.GetForeColor(csh[StyleColor.Text]);
                    break;

                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Restyles every part. Visibility must already be final, because the separators measure
        /// their visible neighbours here. Enabled states and the count text are refreshed at the
        /// end, so a restyle also resynchronizes them with the CurrencyManager.
        /// </summary>
        internal override void ApplyStyleSet(XStyleSet xss)
        {
            UpdateHW();

            CustomStyle customStyle = InputComponent.Style;
            Style = customStyle.GetElementStyle(this, xss[XCoreStyles.TopAlignedContents]);
            _dockPanel.Style = xss[XCoreStyles.SpreadContents];
            _leftPanel.Style = xss[XCoreStyles.SpreadContents];
            _leftCenterPanel.Style = xss[XCoreStyles.MiddleAlignedContents];

            // The position box and count label are not INavigatorElement, so only buttons and
            // separators are styled in this loop.
            for (int i = 0; i < _elements.Count; i++)
            {
                INavigatorElement elem = _elements[i] as INavigatorElement;
                if (elem != null)
                {
                    elem.ApplyStyleSet(xss);
                }
            }
            // The image elements are not in _elements, so each is styled separately here.
            _moveFirstImageElement.ApplyStyleSet(xss);
            _movePreviousImageElement.ApplyStyleSet(xss);
            _moveNextImageElement.ApplyStyleSet(xss);
            _moveLastImageElement.ApplyStyleSet(xss);
            _addNewImageElement.ApplyStyleSet(xss);
            _deleteImageElement.ApplyStyleSet(xss);
            _editImageElement.ApplyStyleSet(xss);
            _applyImageElement.ApplyStyleSet(xss);
            _cancelImageElement.ApplyStyleSet(xss);
            _saveImageElement.ApplyStyleSet(xss);
            _reloadImageElement.ApplyStyleSet(xss);

            // The switch maps the WinForms alignment onto the framework's Alignment; other values
            // keep the style's own alignment.
            Style st = customStyle.GetTextStyle(xss[XElementStyles.TextBoxElement], true);
            switch (_textAlign)
            {
                case HorizontalAlignment.Left:
                    st.HorizontalAlignment = Alignment.Near;
                    break;
                case HorizontalAlignment.Right:
                    st.HorizontalAlignment = Alignment.Far;
                    break;
                case HorizontalAlignment.Center:
                    st.HorizontalAlignment = Alignment.Center;
                    break;
            }
            _positionElement.Style = st;
            // The width is scaled by the style set's zoom, so PositionWidth stays in unzoomed
            // units.
            _positionElement.Width = xss.Zoom(_posWidth);
            _countLabelElement.Style = customStyle.GetTextStyle(xss[XCoreStyles.NormalText], false);

            UpdateButtons();
            UpdateCountLabel();
        }

        /// <summary>
        /// (oldFlags &amp; Hot) == Hot is evaluated before ^, so this fires only when the hot state
        /// differs from before. For example, old flags contain Hot and IsHot is now false, so false
        /// ^ true is true and the navigator redraws. The null check skips calls made before
        /// Initialize has created the box.
        /// </summary>
        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            if (_positionElement != null && IsHot ^ (oldFlags & ElementFlags.Hot) == ElementFlags.Hot)
                OnHotChanged();
        }

        internal override void OnHotChanged()
        {
            Invalidate();
        }

        /// <summary>
        /// Cancels validation only when the box was edited and its text is not a valid position;
        /// CheckPositionText has already set the error text.
        /// </summary>
        public override void OnValidating(System.ComponentModel.CancelEventArgs e)
        {
            if (TextChanged && !CheckPositionText())
                e.Cancel = true;
        }

        /// <summary>
        /// Edited text that passed validation is moved into the data position.
        /// </summary>
        public override void OnValidated(EventArgs e)
        {
            if (TextChanged)
                OnCommitChanges();
        }

        /// <summary>
        /// Enter and Escape count as input keys only while an edit is pending, so they reach
        /// TextBox_KeyDown instead of being handled as dialog keys.
        /// </summary>
        public override bool IsInputKey(Keys keyData)
        {
            if (TextChanged && (keyData == Keys.Enter || keyData == Keys.Escape))
                return true;
            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// Focus on the navigator is passed on to the position text box, which owns the keyboard
        /// handling.
        /// </summary>
        public override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            _positionElement.TextBox.Focus();
        }

        public override void OnMouseEnter(EventArgs e)
        {
            IsHot = true;
        }

        /// <summary>
        /// Wheel toward the user (negative delta) goes to the next record and wheel away goes to
        /// the previous one; holding exactly Ctrl jumps 10 records. The wheel is consumed even when
        /// the matching button is disabled; only a zero delta returns false.
        /// </summary>
        internal override bool HandleMouseWheel(MouseEventArgs e)
        {
            if (e.Delta < 0)
            {
                if (_moveNextButton.Enabled)
                    OnMoveNext(Control.ModifierKeys == Keys.Control);
                return true;
            }
            if (e.Delta > 0)
            {
                if (_movePreviousButton.Enabled)
                    OnMovePrevious(Control.ModifierKeys == Keys.Control);
                return true;
            }
            return false;
        }

        // implementation
        private InputDataNavigator InputDataNavigator
        {
            // Casts the owning component to InputDataNavigator, which supplies the CurrencyManager
            // and raises every event.
            get { return (InputDataNavigator)InputComponent; }
        }

        /// <summary>
        /// True only when every bit of item is set in _navigatorItems.
        /// </summary>
        private bool TestItem(InputNavigatorItems item)
        {
            return (_navigatorItems & item) == item;
        }

        /// <summary>
        /// Walks outward from index past hidden elements to the nearest visible neighbour on each
        /// side. A side counts as a button when that neighbour exists and is not a separator, so
        /// the position box and count label also count. Example: for _moveNextButton (index 7), the
        /// always-visible _separator3 at 6 makes isButtonBefore false.
        /// </summary>
        internal void CheckButtonPlace(int index, out bool isButtonBefore, out bool isButtonAfter)
        {
            int i = index - 1;
            int j = index + 1;
            while (i >= 0 && !((Element)_elements[i]).Visible)
                --i;
            while (j < _elements.Count && !((Element)_elements[j]).Visible)
                ++j;

            isButtonBefore = i >= 0 && !(_elements[i] is NavigatorSeparatorElement);
            isButtonAfter = j < _elements.Count && !(_elements[j] is NavigatorSeparatorElement);
        }

        internal string GetButtonToolTip(InputNavigatorButton button)
        {
            return _buttonToolTips[(int)button];
        }

        /// <summary>
        /// Null is stored as an empty string.
        /// </summary>
        internal void SetButtonToolTip(InputNavigatorButton button, string text)
        {
            _buttonToolTips[(int)button] = text != null ? text : string.Empty;
        }

        /// <summary>
        /// Returns the current enabled state of the listed buttons; Save, Reload and any other
        /// value return true.
        /// </summary>
        internal bool IsButtonEnabled(InputNavigatorButton button)
        {
            switch (button)
            {
                case InputNavigatorButton.MoveFirst:
                    return _moveFirstButton.Enabled;
                case InputNavigatorButton.MovePrevious:
                    return _movePreviousButton.Enabled;
                case InputNavigatorButton.MoveNext:
                    return _moveNextButton.Enabled;
                case InputNavigatorButton.MoveLast:
                    return _moveLastButton.Enabled;
                case InputNavigatorButton.AddNew:
                    return _addNewButton.Enabled;
                case InputNavigatorButton.Delete:
                    return _deleteButton.Enabled;
                case InputNavigatorButton.Edit:
                    return _editButton.Enabled;
                case InputNavigatorButton.Apply:
                    return _applyButton.Enabled;
                case InputNavigatorButton.Cancel:
                    return _cancelButton.Enabled;
            }
            return true;
        }

        /// <summary>
        /// Recomputes the enabled state of the navigator, the position box and every button from
        /// the CurrencyManager's Count and Position, the list's Allow* flags and the read-only
        /// state. Design mode restores WasEnabled only, and a missing CurrencyManager disables the
        /// whole navigator.
        /// </summary>
        internal void UpdateButtons()
        {
            if (InDesignMode)
            {
                Enabled = WasEnabled;
                return;
            }

            CurrencyManager cm = InputDataNavigator.CurrencyManager;
            if (cm == null)
            {
                Enabled = false;
                Invalidate();
                return;
            }

            // Example: Count 5, Position 0 disables first and previous and enables next and last.
            // Count 1 disables all four, and an empty list (Position -1) makes notEmpty false,
            // which also disables all four.
            bool notEmpty = cm.Count > 0 && cm.Position >= 0;
            bool firstDisabled = notEmpty && cm.Position == 0;
            bool lastDisabled = notEmpty && cm.Position == cm.Count - 1;
            bool isReadOnly = InputComponent.IsReadOnly;
            Enabled = WasEnabled;
            // The navigator takes focus only when there is a record to show and the position box
            // can receive it.
            Focusable = notEmpty && _positionElement.Visible;
            _positionElement.Enabled = WasEnabled && notEmpty;
            _positionElement.Invalidate();

            _moveFirstButton.Enabled = !firstDisabled && notEmpty;
            _movePreviousButton.Enabled = !firstDisabled && notEmpty;
            _moveNextButton.Enabled = !lastDisabled && notEmpty;
            _moveLastButton.Enabled = !lastDisabled && notEmpty;

            // Add is not gated on notEmpty, so records can be added to an empty list; lists that
            // are not IBindingList disable all five edit-related buttons.
            IBindingList bindingList = cm.List as IBindingList;
            if (bindingList != null)
            {
                _addNewButton.Enabled = bindingList.AllowNew && !isReadOnly;
                _deleteButton.Enabled = notEmpty && bindingList.AllowRemove && !isReadOnly;
                bool itemEditable = notEmpty && bindingList.AllowEdit && !isReadOnly;
                _editButton.Enabled = itemEditable;
                _applyButton.Enabled = itemEditable;
                _cancelButton.Enabled = itemEditable;
            }
            else
            {
                _addNewButton.Enabled = false;
                _deleteButton.Enabled = false;
                _editButton.Enabled = false;
                _applyButton.Enabled = false;
                _cancelButton.Enabled = false;
            }
            // Save and reload follow WasEnabled only, whatever the list's state.
            _saveButton.Enabled = WasEnabled;
            _reloadButton.Enabled = WasEnabled;
        }

        /// <summary>
        /// Shows the current position 1-based: Position 3 shows "4", an empty list (Position -1)
        /// shows "0", and a missing CurrencyManager also shows "0". The flag is cleared last
        /// because assigning Text can raise the text box's TextChanged, whose handler sets it.
        /// </summary>
        internal void UpdatePositionText()
        {
            ClearPositionError();
            if (InDesignMode)
            {
                _positionElement.Text = string.Empty;
            }
            else
            {
                CurrencyManager cm = InputDataNavigator.CurrencyManager;
                if (cm == null)
                {
                    _positionElement.Text = "0";
                }
                else
                {
                    _positionElement.Text = (cm.Position + 1).ToString();
                }
            }
            TextChanged = false;
        }

        /// <summary>
        /// In design mode the raw format string is shown; otherwise its {0} receives the record
        /// count, or 0 when there is no CurrencyManager.
        /// </summary>
        internal void UpdateCountLabel()
        {
            if (InDesignMode)
            {
                _countLabelElement.Text = InputDataNavigator.CountLabelFormat;
            }
            else
            {
                CurrencyManager cm = InputDataNavigator.CurrencyManager;
                _countLabelElement.Text = string.Format(InputDataNavigator.CountLabelFormat, cm != null ? cm.Count : 0);
            }
        }

        /// <summary>
        /// Raises the owner's error event with the button kind; when no handler sets Handled, the
        /// same exception is rethrown to the caller of the On* method, for example a key handler.
        /// </summary>
        private void HandleException(InputNavigatorButton button, Exception e)
        {
            InputNavigatorErrorEventArgs e2 = new InputNavigatorErrorEventArgs(button, e);
            InputDataNavigator.RaiseError(e2);
            if (!e2.Handled)
                throw e;
        }

        // implementation
        internal void OnMoveFirst()
        {
            // Empty lists and a missing CurrencyManager are ignored without an error.
            CurrencyManager cm = InputDataNavigator.CurrencyManager;
            if (cm != null && cm.Count > 0)
            {
                try
                {
                    cm.Position = 0;
                }
                catch (Exception e)
                {
                    HandleException(InputNavigatorButton.MoveFirst, e);
                }
            }
        }

        internal void OnMovePrevious(bool fast)
        {
            CurrencyManager cm = InputDataNavigator.CurrencyManager;
            if (cm != null && cm.Count > 0)
            {
                // A fast move steps 10 records and clamps at 0: Position 4 with fast gives -6,
                // which becomes 0.
                int n = cm.Position - (fast ? 10 : 1);
                if (n < 0)
                    n = 0;
                try
                {
                    cm.Position = n;
                }
                catch (Exception e)
                {
                    HandleException(InputNavigatorButton.MovePrevious, e);
                }
            }
        }

        internal void OnMoveNext(bool fast)
        {
            CurrencyManager cm = InputDataNavigator.CurrencyManager;
            if (cm != null && cm.Count > 0)
            {
                // Clamped to the last index: Count 8, Position 5, fast gives 15, which becomes 7.
                int n = cm.Position + (fast ? 10 : 1);
                if (n >= cm.Count)
                    n = cm.Count - 1;
                try
                {
                    cm.Position = n;
                }
                catch (Exception e)
                {
                    HandleException(InputNavigatorButton.MoveNext, e);
                }
            }
        }

        internal void OnMoveLast()
        {
            CurrencyManager cm = InputDataNavigator.CurrencyManager;
            if (cm != null && cm.Count > 0)
            {
                try
                {
                    cm.Position = cm.Count - 1;
                }
                catch (Exception e)
                {
                    HandleException(InputNavigatorButton.MoveLast, e);
                }
            }
        }

        /// <summary>
        /// Does not require any records, so AddNew also works on an empty list as long as the
        /// IBindingList allows new items.
        /// </summary>
        internal void OnAddNew()
        {
            CurrencyManager cm = InputDataNavigator.CurrencyManager;
            if (cm != null)
            {
                IBindingList bindingList = cm.List as IBindingList;
                if (bindingList != null && bindingList.AllowNew)
                {
                    try
                    {
                        cm.AddNew();
                    }
                    catch (Exception e)
                    {
                        HandleException(InputNavigatorButton.AddNew, e);
                    }
                }
            }
        }

        /// <summary>
        /// Raises the confirm event before removing anything; a handler that sets Cancel stops the
        /// delete. The range check skips a Position of -1.
        /// </summary>
        internal void OnDelete()
        {
            CurrencyManager cm = InputDataNavigator.CurrencyManager;
            if (cm != null && cm.Count > 0)
            {
                IBindingList bindingList = cm.List as IBindingList;
                if (bindingList != null && bindingList.AllowRemove)
                {
                    int i = cm.Position;
                    if (i >= 0 && i < cm.Count)
                    {
                        CancelEventArgs e = new CancelEventArgs();
                        InputDataNavigator.RaiseConfirmDelete(e);
                        if (!e.Cancel)
                        {
                            try
                            {
                                cm.RemoveAt(i);
                            }
                            catch (Exception e2)
                            {
                                HandleException(InputNavigatorButton.Delete, e2);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Changes no data itself; it only raises the owner's Editing event with the current index,
        /// and an exception thrown by a handler is reported under Edit.
        /// </summary>
        internal void OnEdit()
        {
            CurrencyManager cm = InputDataNavigator.CurrencyManager;
            if (cm != null && cm.Count > 0)
            {
                IBindingList bindingList = cm.List as IBindingList;
                if (bindingList != null && bindingList.AllowEdit)
                {
                    int i = cm.Position;
                    if (i >= 0 && i < cm.Count)
                    {
                        try
                        {
                            InputDataNavigator.RaiseEditing(i);
                        }
                        catch (Exception e)
                        {
                            HandleException(InputNavigatorButton.Edit, e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Commits the pending edit of the current item through EndCurrentEdit; works whether or
        /// not there are records.
        /// </summary>
        internal void OnApply()
        {
            CurrencyManager cm = InputDataNavigator.CurrencyManager;
            if (cm != null)
            {
                IBindingList bindingList = cm.List as IBindingList;
                if (bindingList != null && bindingList.AllowEdit)
                {
                    try
                    {
                        cm.EndCurrentEdit();
                    }
                    catch (Exception e)
                    {
                        HandleException(InputNavigatorButton.Apply, e);
                    }
                }
            }
        }

        internal void OnCancel()
        {
            CurrencyManager cm = InputDataNavigator.CurrencyManager;
            if (cm != null)
            {
                IBindingList bindingList = cm.List as IBindingList;
                if (bindingList != null && bindingList.AllowEdit)
                {
                    try
                    {
                        cm.CancelCurrentEdit();
                    }
                    catch (Exception e)
                    {
                        HandleException(InputNavigatorButton.Cancel, e);
                    }
                }
            }
        }

        /// <summary>
        /// Commits pending edits before raising the save event. An Apply error that no handler
        /// marks as handled is rethrown from OnApply, so the save event is not raised. Afterwards,
        /// focus goes back to the navigator when the position box is enabled.
        /// </summary>
        internal void OnSave()
        {
            OnApply();
            try
            {
                InputDataNavigator.RaiseSaveData();
            }
            catch (Exception e)
            {
                HandleException(InputNavigatorButton.Save, e);
            }
            if (_positionElement.IsEnabled)
                FocusIfAvailable(false);
        }

        /// <summary>
        /// Discards pending edits before raising the reload event; error handling and refocusing
        /// work the same way as in OnSave.
        /// </summary>
        internal void OnReload()
        {
            OnCancel();
            try
            {
                InputDataNavigator.RaiseReloadData();
            }
            catch (Exception e)
            {
                HandleException(InputNavigatorButton.Reload, e);
            }
            if (_positionElement.IsEnabled)
                FocusIfAvailable(false);
        }

        /// <summary>
        /// Clears the error only when one is showing, so an empty ErrorText is not assigned again
        /// each time.
        /// </summary>
        private void ClearPositionError()
        {
            if (ErrorTextShowing)
                ErrorText = string.Empty;
        }

        /// <summary>
        /// Accepts whole numbers from 1 to Count: with Count 10, "0", "11" and "abc" are rejected
        /// and the error is shown. With no CurrencyManager or no records, any text passes. Parsing
        /// uses int.TryParse with its default number style.
        /// </summary>
        private bool CheckPositionText()
        {
            ClearPositionError();
            bool ok = true;

            CurrencyManager cm = InputDataNavigator.CurrencyManager;
            if (cm != null && cm.Count > 0)
            {
                int n;
                if (!int.TryParse(_positionElement.Text, out n) || n <= 0 || n > cm.Count)
                {
                    // The current culture formats the message, and the rejected text fills {0}.
                    ErrorText = string.Format(CultureInfo.CurrentCulture, _wrongPositionErrorText, _positionElement.Text);
                    ErrorTextShowing = true;
                    ok = false;
                }
            }
            return ok;
        }

        /// <summary>
        /// Converts the typed 1-based number to a 0-based index and sets it through
        /// InputDataNavigator.Position, then raises ChangeCommitted. Text that does not parse or
        /// lies out of range is ignored without an error.
        /// </summary>
        private void OnCommitChanges()
        {
            CurrencyManager cm = InputDataNavigator.CurrencyManager;
            int n;
            if (cm != null && int.TryParse(_positionElement.Text, out n))
            {
                n--;
                if (n >= 0 && n < cm.Count)
                {
                    // Chooses which button a failure is reported under: typing "3" while at
                    // Position 5 gives n = 2, so it is reported as MovePrevious; the same or a
                    // later position is reported as MoveNext.
                    bool prev = n < cm.Position;
                    try
                    {
                        InputDataNavigator.Position = n;
                        InputComponent.RaiseChangeCommitted();
                    }
                    catch (Exception e)
                    {
                        HandleException(prev ? InputNavigatorButton.MovePrevious : InputNavigatorButton.MoveNext, e);
                    }
                    // Selects all the text even after a handled exception, so the next number
                    // typed replaces it.
                    TextBoxControl.SelectAll();
                }
            }
        }

        /// <summary>
        /// Restores the text from the data position, which also clears the TextChanged flag and any
        /// error, then raises ChangeCanceled.
        /// </summary>
        private void OnCancelChanges()
        {
            UpdatePositionText();
            InputComponent.RaiseChangeCanceled();
            TextBoxControl.SelectAll();
        }

        #region Events

        /// <summary>
        /// Each click handler only reports the button kind to the owner's ButtonClick event; none
        /// of them moves the data position itself.
        /// </summary>
        private void MoveFirstButton_Click(object sender, EventArgs e)
        {
            InputDataNavigator.RaiseButtonClick(InputNavigatorButton.MoveFirst);
        }

        private void MovePreviousButton_Click(object sender, EventArgs e)
        {
            InputDataNavigator.RaiseButtonClick(InputNavigatorButton.MovePrevious);
        }

        private void MoveNextButton_Click(object sender, EventArgs e)
        {
            InputDataNavigator.RaiseButtonClick(InputNavigatorButton.MoveNext);
        }

        private void MoveLastButton_Click(object sender, EventArgs e)
        {
            InputDataNavigator.RaiseButtonClick(InputNavigatorButton.MoveLast);
        }

        private void AddNewButton_Click(object sender, EventArgs e)
        {
            InputDataNavigator.RaiseButtonClick(InputNavigatorButton.AddNew);
        }

        private void DeleteButton_Click(object sender, EventArgs e)
        {
            InputDataNavigator.RaiseButtonClick(InputNavigatorButton.Delete);
        }

        private void EditButton_Click(object sender, EventArgs e)
        {
            InputDataNavigator.RaiseButtonClick(InputNavigatorButton.Edit);
        }

        private void ApplyButton_Click(object sender, EventArgs e)
        {
            InputDataNavigator.RaiseButtonClick(InputNavigatorButton.Apply);
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            InputDataNavigator.RaiseButtonClick(InputNavigatorButton.Cancel);
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            InputDataNavigator.RaiseButtonClick(InputNavigatorButton.Save);
        }

        private void ReloadButton_Click(object sender, EventArgs e)
        {
            InputDataNavigator.RaiseButtonClick(InputNavigatorButton.Reload);
        }

        // text box
        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            // Marks the box as edited, which Enter, Escape, validation and IsInputKey all check.
            TextChanged = true;
            InputComponent.RaiseTextChanged();
        }

        /// <summary>
        /// The owner's KeyDown handlers run first, and a key they mark as handled is left alone.
        /// Enter commits only text that passes CheckPositionText; otherwise the error stays
        /// visible. Escape reverts any edit. Both are always consumed.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            InputComponent.RaiseKeyDown(e);
            if (!e.Handled)
            {
                if (e.KeyData == Keys.Enter)
                {
                    if (TextChanged && CheckPositionText())
                        OnCommitChanges();
                    e.Handled = true;
                    return;
                }
                if (e.KeyData == Keys.Escape)
                {
                    if (TextChanged)
                        OnCancelChanges();
                    e.Handled = true;
                    return;
                }
                // Up and Down step one record, Page Up (Prior) and Page Down (Next) step 10, and
                // Home and End jump to the ends, each only while the matching button is enabled.
                if (e.KeyData == Keys.Up)
                {
                    if (_movePreviousButton.Enabled)
                        OnMovePrevious(false);
                }
                else if (e.KeyData == Keys.Prior)
                {
                    if (_movePreviousButton.Enabled)
                        OnMovePrevious(true);
                }
                else if (e.KeyData == Keys.Down)
                {
                    if (_moveNextButton.Enabled)
                        OnMoveNext(false);
                }
                else if (e.KeyData == Keys.Next)
                {
                    if (_moveNextButton.Enabled)
                        OnMoveNext(true);
                }
                else if (e.KeyData == Keys.Home)
                {
                    if (_moveFirstButton.Enabled)
                        OnMoveFirst();
                }
                else if (e.KeyData == Keys.End)
                {
                    if (_moveLastButton.Enabled)
                        OnMoveLast();
                }
                else
                {
                    // Any other key returns without setting Handled, so ordinary typing reaches
                    // the text box.
                    return;
                }
                // After a navigation key the text is fully selected and the key is consumed, even
                // when the move was skipped.
                _positionElement.SelectAll();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Enter and Escape are also consumed as characters, so they never reach the single-line
        /// text box as input.
        /// </summary>
        private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            InputComponent.RaiseKeyPress(e);
            if (!e.Handled)
            {
                char c = e.KeyChar;
                if (c == '\r' || c == '\x1B')
                {
                    e.Handled = true;
                    return;
                }
            }
        }

        private void TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            InputComponent.RaiseKeyUp(e);
        }

        /// <summary>
        /// Returns early when focus is already being processed or when focus was redirected to an
        /// element that failed validation. Focus that arrives by keyboard selects all the text at
        /// once. Focus from a mouse press sets JustFocused, and the select-all happens in MouseUp,
        /// after the click has placed the caret.
        /// </summary>
        private void TextBox_GotFocus(object sender, EventArgs e)
        {
            if (InGotFocus || FocusNotValidatedElementIfNecessary())
                return;
            if (!HasFocus)
            {
                HasFocus = true;
                OnHotChanged();
                InputComponent.RaiseGotFocus();
            }
            if (!InputUtil.IsMouseDownInControl(_positionElement.TextBox))
                _positionElement.TextBox.SelectAll();
            else
                JustFocused = true;
        }

        /// <summary>
        /// Collapses the selection, then raises LostFocus only once for each time focus was gained,
        /// guarded by HasFocus.
        /// </summary>
        private void TextBox_LostFocus(object sender, EventArgs e)
        {
            TextBoxControl.Select(0, 0);
            if (HasFocus)
            {
                HasFocus = false;
                OnHotChanged();
                InputComponent.RaiseLostFocus();
            }
        }

        /// <summary>
        /// Mouse events on the text box are passed to the panel with the text box as the source
        /// control.
        /// </summary>
        private void TextBox_MouseDown(object sender, MouseEventArgs e)
        {
            RaisePanelMouseDown(e, TextBoxControl);
        }

        private void TextBox_MouseMove(object sender, MouseEventArgs e)
        {
            RaisePanelMouseMove(e, TextBoxControl);
        }

        /// <summary>
        /// A left-button release right after the focusing click selects all the text; JustFocused
        /// is cleared on every release, so only that first click selects.
        /// </summary>
        private void TextBox_MouseUp(object sender, MouseEventArgs e)
        {
            RaisePanelMouseUp(e, TextBoxControl);
            if (e.Button == MouseButtons.Left)
            {
                if (JustFocused)
                    _positionElement.TextBox.SelectAll();
            }
            JustFocused = false;
        }

        #endregion

        /// <summary>
        /// Draws a gap between button groups. Its width is non-zero only when there is a visible
        /// element on both sides and the left neighbour is not a separator; otherwise the separator
        /// collapses to width 0 but stays visible.
        /// </summary>
        internal class NavigatorSeparatorElement : RowPanel, INavigatorElement
        {
            private XInputDataNavigator _owner;

            internal NavigatorSeparatorElement(XInputDataNavigator owner)
            {
                _owner = owner;
            }

            void INavigatorElement.ApplyStyleSet(XStyleSet xss)
            {
                InputStyle inputStyle = xss.InputStyle;
                ArrayList list = _owner.Elements;

                // Finds its own slot by a linear search, so it must be in the owner's element
                // list.
                int i = list.IndexOf(this);

                int j = i - 1;
                for (; j >= 0 && !((Element)list[j]).Visible; j--) ;
                int k = i + 1;
                // Separators are always visible, so only ordinary elements are skipped. For
                // example, save and reload are hidden by default, so the scan after _separator6
                // runs off the end and its width becomes 0.
                for (; k < list.Count && !((Element)list[k]).Visible; k++) ;

                int width = 0;
                if (j >= 0 && k < list.Count && !(list[j] is NavigatorSeparatorElement))
                    width = inputStyle.ConstSet[StyleConst.NavigatorSeparatorWidth];

                // The height is fixed at 4 unzoomed units; only the width depends on the
                // neighbours.
                Size = xss.ZoomSize(width, 4);
                Style = null;
            }
        }

        /// <summary>
        /// Looks up its tooltip from the owner on every read, so SetButtonToolTip takes effect
        /// without rebuilding the element.
        /// </summary>
        internal class NavigatorButtonElement : ButtonElement, IToolTipElement, INavigatorElement
        {
            private XInputDataNavigator _owner;
            private InputNavigatorButton _button;

            internal NavigatorButtonElement(XInputDataNavigator owner, InputNavigatorButton button)
            {
                _owner = owner;
                _button = button;
            }

            string IToolTipElement.ToolTipText
            {
                get { return _owner.GetButtonToolTip(_button); }
            }

            void INavigatorElement.ApplyStyleSet(XStyleSet xss)
            {
                Style = xss[XElementStyles.NavigatorButton];
            }

            /// <summary>
            /// Setting IsHot on mouse enter lets UpdateStyle pick the hot brush for the
            /// NavigatorButton style.
            /// </summary>
            public override void OnMouseEnter(EventArgs e)
            {
                IsHot = true;
            }
        }

        /// <summary>
        /// Same tooltip and style behaviour as NavigatorButtonElement, built on the repeat-button
        /// base used for previous and next.
        /// </summary>
        internal class NavigatorRepeatButtonElement : InputRepeatButtonElement, IToolTipElement, INavigatorElement
        {
            private XInputDataNavigator _owner;
            private InputNavigatorButton _button;

            internal NavigatorRepeatButtonElement(XInputDataNavigator owner, InputNavigatorButton button)
            {
                _owner = owner;
                _button = button;
            }

            string IToolTipElement.ToolTipText
            {
                get { return _owner.GetButtonToolTip(_button); }
            }

            void INavigatorElement.ApplyStyleSet(XStyleSet xss)
            {
                Style = xss[XElementStyles.NavigatorButton];
            }
        }

        /// <summary>
        /// Lets ApplyStyleSet style buttons and separators in one loop over _elements while
        /// skipping the position box and count label.
        /// </summary>
        private interface INavigatorElement
        {
            void ApplyStyleSet(XStyleSet xss);
        }
    }
}
