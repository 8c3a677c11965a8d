/*
 * A WPF rich text box for editing expressions that keeps a plain string Text property in step with
 * its FlowDocument, re-applies error underlines and syntax colors after each change, and drives an
 * intellisense popup plus a description tooltip. When the user types, the TextChanged handler
 * copies the document text into Text with RichTextChangingFlag set, so OnTextChanged does not
 * rebuild the document. It then re-highlights with the handler detached, works out the partial
 * word before the caret and filters the model's items into the popup. When Text is set from
 * outside, OnTextChanged rebuilds the paragraphs instead. The popup, list box and tooltip come
 * from template parts found in OnApplyTemplate, and model data comes from InitializeModel; the
 * key, popup and tooltip code relies on both having run.
 */
using C1.ExpressionEditor;
using C1.ExpressionEditor.Engine;
using C1.ExpressionEditor.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace BELVIVAN.ExpressionEditor
{
    /// <summary>
    /// Represents a rich text box for editing expressions with syntax highlighting and intellisense.
    /// </summary>
    [TemplatePart(Name = IntellisensePopupElementName, Type = typeof(Popup))]
    [TemplatePart(Name = IntellisenseBoxElementName, Type = typeof(ListBox))]
    [TemplatePart(Name = DescriptionToolTipElementName, Type = typeof(ToolTip))]
    public class C1ExpressionRichTextBox : RichTextBox, IExpressionTextEditor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ExpressionRichTextBox"/> class.
        /// </summary>
        #region ctors      
        public C1ExpressionRichTextBox()
        {
            SetCustomDefaultValues();
        }

        #endregion ctors

        #region fields

        /// <summary>
        /// Supplies errors, the current Expression and the completion items; set only through
        /// InitializeModel.
        /// </summary>
        private ExpressionEditorModel _model;
        /// <summary>
        /// Text between _searchStartIndex and the caret; it filters popup items, and a leading '['
        /// limits them to fields.
        /// </summary>
        private string _searchString = string.Empty;
        /// <summary>
        /// Start of the word being completed; AutoCompletion replaces everything from here to the
        /// caret.
        /// </summary>
        private TextPointer _searchStartIndex;
        private UIElement _root;
        /// <summary>
        /// True only while the TextChanged handler writes Text, so OnTextChanged knows the change
        /// came from the document and skips rebuilding it.
        /// </summary>
        bool RichTextChangingFlag;
        /// <summary>
        /// Single characters that end the backward scan in UpdateSearchString, compared against a
        /// one-position TextRange.
        /// </summary>
        private string[] _separationString = new string[] { " ", "(", ")", "\r", "\n", ",", ".", "!", "+", "-", "*", "/", "%" };
        /// <summary>
        /// Set by OnApplyTemplate and cleared again if any template part was missing; typing opens
        /// the popup only when it is true.
        /// </summary>
        internal bool _isLoaded;

        // IntellisensePopupElement
        internal Popup _elementIntellisensePopup;
        internal const string IntellisensePopupElementName = "IntellisensePopup";

        internal ListBox _elementIntellisenseBox;
        internal const string IntellisenseBoxElementName = "IntellisenseBox";

        internal ToolTip _elementDescriptionToolTip;
        internal const string DescriptionToolTipElementName = "DescriptionToolTip";

        /// <summary>
        /// Last word reported through WordMouseEnter; the event is not raised again while the mouse
        /// stays on the same word, and the field resets to empty on leave.
        /// </summary>
        private string _preHoverWord = string.Empty;
        #endregion fields

        #region DependencyProperties

        /// <summary>
        /// A plain property rather than a dependency property; the constructor fills it, and
        /// HighlighterContent calls its Highlight for each text position.
        /// </summary>
        public IHighlighter CurrentHighlighter
        {
            get; set;
        }

        /// <summary>
        /// Assigning rules re-initializes CurrentHighlighter through OnExpressionRulesChanged.
        /// </summary>
        public static readonly DependencyProperty ExpressionRulesProperty =
   DependencyProperty.Register(nameof(ExpressionRules), typeof(RuleCollection), typeof(C1ExpressionRichTextBox), new PropertyMetadata(OnExpressionRulesPropertyChanged));

        /// <summary>
        /// Kept two-way with the document: the TextChanged handler writes it, and an outside write
        /// rebuilds the paragraphs.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
    DependencyProperty.Register(nameof(Text), typeof(string), typeof(C1ExpressionRichTextBox), new PropertyMetadata(OnTextPropertyChanged));

        /// <summary>
        /// No default is given, so error underlining is off (false) until enabled.
        /// </summary>
        public static readonly DependencyProperty UnderlineErrorsProperty =
    DependencyProperty.Register(nameof(UnderlineErrors), typeof(bool), typeof(C1ExpressionRichTextBox), new PropertyMetadata(OnUnderlineErrorsPropertyChanged));

        /// <summary>
        /// Unlike UnderlineErrors, this defaults to true.
        /// </summary>
        public static readonly DependencyProperty SyntaxHighlightingProperty =
    DependencyProperty.Register(nameof(SyntaxHighlighting), typeof(bool), typeof(C1ExpressionRichTextBox), new PropertyMetadata(true, OnSyntaxHighlightingPropertyChanged));

        /// <summary>
        /// Gets or sets the syntax highlighting rules.
        /// </summary>
        public RuleCollection ExpressionRules
        {
            get { return (RuleCollection)GetValue(ExpressionRulesProperty); }
            set { SetValue(ExpressionRulesProperty, value); }
        }

        /// <summary>
        /// Each static callback like this one passes the old value to the instance method that does
        /// the work.
        /// </summary>
        private static void OnExpressionRulesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = d as C1ExpressionRichTextBox;
            var oldValue = (RuleCollection)e.OldValue;
            box.OnExpressionRulesChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets the text of the expression.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        private static void OnTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = d as C1ExpressionRichTextBox;
            var oldValue = (string)e.OldValue;
            box.OnTextChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets whether errors are underlined.
        /// </summary>
        public bool UnderlineErrors
        {
            get { return (bool)GetValue(UnderlineErrorsProperty); }
            set { SetValue(UnderlineErrorsProperty, value); }
        }

        private static void OnUnderlineErrorsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = d as C1ExpressionRichTextBox;
            var oldValue = (bool)e.OldValue;
            box.OnUnderlineErrorsChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets whether syntax highlighting is applied.
        /// </summary>
        public bool SyntaxHighlighting
        {
            get { return (bool)GetValue(SyntaxHighlightingProperty); }
            set { SetValue(SyntaxHighlightingProperty, value); }
        }

        private static void OnSyntaxHighlightingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = d as C1ExpressionRichTextBox;
            var oldValue = (bool)e.OldValue;
            box.OnSyntaxHighlightingChanged(oldValue);
        }

        #endregion

        #region Init

        static C1ExpressionRichTextBox()
        {
            //
            // This OverrideMetadata call tells the system that this element wants to provide a style that is different than its base class.
            // This style is defined in themes\generic.xaml
            //
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(C1ExpressionRichTextBox), new FrameworkPropertyMetadata(typeof(C1ExpressionRichTextBox)));
        }

        /// <summary>
        /// ExpressionRules has no default value, so at construction the check normally fails and
        /// rules reach the highlighter later through OnExpressionRulesChanged.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            CurrentHighlighter = new SyntaxHighlighter();
            if (CurrentHighlighter != null && ExpressionRules != null)
            {
                CurrentHighlighter.InitRules(ExpressionRules);
            }
            AttachEvents();
        }

        private void AttachEvents()
        {
            TextChanged += C1ExpressionRichTextBox_TextChanged;
            MouseMove += C1ExpressionRichTextBox_MouseMove;
            MouseLeave += C1ExpressionRichTextBox_MouseLeave;
            PreviewKeyDown += C1ExpressionRichTextBox_PreviewKeyDown;
            // Registered with handledEventsToo set to true, so this handler still runs for keys
            // the RichTextBox has already handled itself.
            AddHandler(KeyDownEvent, new KeyEventHandler(C1ExpressionRichTextBox_KeyDown), true);
        }

        private void C1ExpressionRichTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            TextChanged += C1ExpressionRichTextBox_TextChanged;
        }

        /// <summary>
        /// Removes what AttachEvents added; Dispose calls it.
        /// </summary>
        private void DetachEvents()
        {
            TextChanged -= C1ExpressionRichTextBox_TextChanged;
            MouseMove -= C1ExpressionRichTextBox_MouseMove;
            MouseLeave -= C1ExpressionRichTextBox_MouseLeave;
            PreviewKeyDown -= C1ExpressionRichTextBox_PreviewKeyDown;
            RemoveHandler(KeyDownEvent, new KeyEventHandler(C1ExpressionRichTextBox_KeyDown));
        }

        /// <summary>
        /// Raises WordMouseLeave only when a word was reported before, then clears the stored word.
        /// </summary>
        private void C1ExpressionRichTextBox_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!_preHoverWord.Equals(string.Empty))
            {
                OnWordMouseLeave(e);
                _preHoverWord = string.Empty;
            }
        }


        /// <summary>
        /// Gets a ToolTip element defined as a template part.
        /// </summary>
        public ToolTip ToolTipDescription
        {
            get
            {
                return _elementDescriptionToolTip;
            }
        }

        protected void OnWordMouseEnter(WordLocationEventArgs e)
        {
            if (WordMouseEnter != null)
            {
                WordMouseEnter(this, e);
            }
        }

        protected void OnWordMouseLeave(EventArgs e)
        {
            if (WordMouseLeave != null)
            {
                WordMouseLeave(this, e);
            }
        }

        public event WordLocationEventHandler WordMouseEnter;
        public event EventHandler WordMouseLeave;

        /// <summary>
        /// Reports the word under the mouse, raising WordMouseEnter only when that word changes.
        /// </summary>
        private void C1ExpressionRichTextBox_MouseMove(object sender, MouseEventArgs e)
        {
            // With snapToText false, null comes back when the mouse is not over text, which leads
            // to the leave branch.
            var textPointer = GetPositionFromPoint(e.GetPosition(this), false);
            if (textPointer != null)
            {
                // Joins the run text on both sides of the pointer, and index counts the characters
                // before it; for example, a pointer after "Sum(" in the run "Sum([Price])" gives
                // index 4.
                var TextInRun = textPointer.GetTextInRun(LogicalDirection.Backward) + textPointer.GetTextInRun(LogicalDirection.Forward);
                int index = textPointer.GetNextContextPosition(LogicalDirection.Backward).GetOffsetToPosition(textPointer);
                var word = TextHelper.GetWordByIndex(TextInRun, index);
                if (!word.Equals(_preHoverWord))
                {
                    _preHoverWord = word;
                    // The start argument is always 0 here, not the word's real offset.
                    OnWordMouseEnter(new WordLocationEventArgs(e.GetPosition(this), word, 0));
                }
            }
            else
            {
                OnWordMouseLeave(e);
                _preHoverWord = string.Empty;
            }
        }

        /// <summary>
        /// Content is replaced even when null, but the tooltip opens only when a description
        /// exists.
        /// </summary>
        public void ShowDescriptionToolTip(ExpressionItem item, double x, double y)
        {
            var content = ToolTipHelper.GetFuncDescriptionToolTip(item);
            ToolTipDescription.Content = content;
            if (content != null)
            {
                ShowToolTipUnderWord(ToolTipDescription, x, y);
            }
        }

        /// <summary>
        /// Same as the overload above, but asks for the description of the argument at argNum.
        /// </summary>
        public void ShowDescriptionToolTip(ExpressionItem item, double x, double y, int argNum)
        {
            var content = ToolTipHelper.GetFuncDescriptionToolTip(item, argNum);
            ToolTipDescription.Content = content;
            if (content != null)
            {
                ShowToolTipUnderWord(ToolTipDescription, x, y);
            }
        }

        /// <summary>
        /// Collapses, empties and closes the tooltip, so the next Show call must set all three
        /// again.
        /// </summary>
        public void HideDescriptionToolTip()
        {
            ToolTipDescription.Visibility = Visibility.Collapsed;
            ToolTipDescription.Content = null;
            ToolTipDescription.IsOpen = false;
        }

        /// <summary>
        /// Places the tooltip relative to this control at the given point, 4 units lower so it sits
        /// under the word.
        /// </summary>
        private void ShowToolTipUnderWord(ToolTip toolTip, double x, double y)
        {
            ToolTipDescription.Visibility = Visibility.Visible;
            toolTip.InvalidateVisualTree();
            toolTip.PlacementTarget = this;
            toolTip.Placement = PlacementMode.Relative;
            toolTip.HorizontalOffset = x;
            toolTip.VerticalOffset = y + 4;
            toolTip.IsOpen = true;
        }
        private void InitializeDescriptionToolTipPart()
        {
        }

        private void InitializeIntellisenseBoxPart()
        {
            // Double-clicking an item completes it just as Tab or Enter does.
            _elementIntellisenseBox.MouseDoubleClick += (a, c) => { AutoCompletion(); };
        }

        #endregion Init

        public void Dispose()
        {
            DetachEvents();
        }

        internal void InitializeModel(ExpressionEditorModel model)
        {
            _model = model;
        }

        /// <summary>
        /// Synchronizes Text, re-highlights and refreshes the popup after each document edit.
        /// </summary>
        private void C1ExpressionRichTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            RichTextChangingFlag = true;
            // Read before Text is written so it can be compared with the new text below; the popup
            // refreshes only when they differ.
            var oldValue = _model?.Expression;
            Text = GetRichText();
            RichTextChangingFlag = false;

            // Highlighting changes formatting, which raises TextChanged again; detaching the
            // handler stops that loop.
            TextChanged -= C1ExpressionRichTextBox_TextChanged;
            HighlighterContent();
            TextChanged += C1ExpressionRichTextBox_TextChanged;

            if (_isLoaded && oldValue != Text)
            {
                UpdateSearchString();
                ShowIntelligencePopup();
            }
        }

        /// <summary>
        /// Walks back one position at a time from the caret until the preceding character is a
        /// separator or empty (such as a paragraph start), then takes the text from there to the
        /// caret. For "Sum([Pri" with the caret at the end, the scan passes i, r, P and '[' and
        /// stops at '(', so the search string is "[Pri". At the document start the search string
        /// becomes empty.
        /// </summary>
        void UpdateSearchString()
        {
            _searchStartIndex = CaretPosition;
            var isEnd = false;
            while (!isEnd)
            {
                var start = _searchStartIndex.GetPositionAtOffset(-1);
                if (start == null)
                {
                    _searchString = string.Empty;
                    return;
                }
                var str = new TextRange(start, _searchStartIndex).Text;
                if (_separationString.Contains(str) || str.Equals(string.Empty))
                {
                    isEnd = true;
                    _searchString = new TextRange(_searchStartIndex, CaretPosition).Text;
                }
                else
                {
                    _searchStartIndex = _searchStartIndex.GetPositionAtOffset(-1);
                }
            }
        }

        void OnExpressionRulesChanged(RuleCollection oldValue)
        {
            if (CurrentHighlighter != null && ExpressionRules != null)
            {
                CurrentHighlighter.InitRules(ExpressionRules);
            }
        }

        void OnUnderlineErrorsChanged(bool oldValue)
        {
            HighlighterContent();
        }

        void OnSyntaxHighlightingChanged(bool oldValue)
        {
            HighlighterContent();
        }

        /// <summary>
        /// Plain text of the whole document, including paragraph breaks.
        /// </summary>
        string GetRichText()
        {
            return new TextRange(Document.ContentStart, Document.ContentEnd)?.Text;
        }

        /// <summary>
        /// Yields each position whose forward context is text, that is, the start of each run's
        /// text, in document order.
        /// </summary>
        IEnumerable<TextPointer> GetTextPointer()
        {
            var pointer = Document.ContentStart;
            while (pointer != null && pointer.CompareTo(Document.ContentEnd) < 0)
            {
                if (pointer.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text)
                {
                    yield return pointer;
                }
                pointer = pointer.GetNextContextPosition(LogicalDirection.Forward);
            }
        }

        /// <summary>
        /// Builds a red zigzag underline: two lines form a V in a unit drawing, tiled every 3
        /// pixels and used as a 3-pixel pen. The collection is frozen before it is returned.
        /// </summary>
        private static TextDecorationCollection GetErrorTextDecorations()
        {
            DrawingGroup drawingGroup = new DrawingGroup();
            DrawingContext drawingContext = drawingGroup.Open();
            Pen p1 = new Pen(Brushes.Red, .3);
            Pen p2 = new Pen(Brushes.Red, .3);
            drawingContext.DrawLine(p1, new Point(0, 0), new Point(0.5, 1));
            drawingContext.DrawLine(p2, new Point(0.5, 1), new Point(1, 0));
            drawingContext.Close();
            DrawingBrush drawingBrush = new DrawingBrush(drawingGroup);
            drawingBrush.TileMode = TileMode.Tile;
            drawingBrush.Viewport = new Rect(0, 0, 3, 3);
            drawingBrush.ViewportUnits = BrushMappingMode.Absolute;
            TextDecoration textDecoration = new TextDecoration(TextDecorationLocation.Underline,
                new Pen(drawingBrush, 3), 0, TextDecorationUnit.Pixel, TextDecorationUnit.Pixel);
            TextDecorationCollection textDecorationCollection = new TextDecorationCollection
            {
                textDecoration
            };
            textDecorationCollection.Freeze();
            return textDecorationCollection;
        }

        // The search may start at an earlier result (from), as positions before it lie before index too.
        private TextPointer GetPositionAtCharIndex(int index, TextPointer from = null)
        {
            // Steps forward by insertion positions until the text from the document start is at
            // least index characters long. For the text "ab+cd" and index 2, it returns the
            // position after "ab". It returns null once it runs past the end. Each step rebuilds a
            // TextRange from the document start.
            var pointer = from ?? Document.ContentStart.GetInsertionPosition(LogicalDirection.Forward);
            while (pointer != null && new TextRange(Document.ContentStart, pointer).Text.Length < index)
            {
                pointer = pointer.GetNextInsertionPosition(LogicalDirection.Forward);
            }
            return pointer;
        }

        /// <summary>
        /// Clears all formatting first, so stale underlines and colors disappear, then applies
        /// error underlines and then syntax colors, each only when its switch is on.
        /// </summary>
        public void HighlighterContent()
        {
            if (Text == null)
            {
                return;
            }
            var textRange = new TextRange(Document.ContentStart, Document.ContentEnd);
            // Clearing is what removes underlines from errors that have been fixed; without it,
            // old decorations would stay.
            textRange.ClearAllProperties();

            if (_model != null && UnderlineErrors)
            {
                var errors = _model.GetErrors();
                foreach (var error in errors)
                {
                    // Error Position and Length are used as character indices into the
                    // document text. Offsets past the end yield null and
                    // that error is skipped.
                    var start = GetPositionAtCharIndex(error.Position);
                    var end = start == null ? null : GetPositionAtCharIndex(error.Position + error.Length, start);
                    if (start != null && end != null)
                    {
                        new TextRange(start, end)?.ApplyPropertyValue(Inline.TextDecorationsProperty, GetErrorTextDecorations());
                    }
                }
            }

            if (SyntaxHighlighting)
            {
                // Each yielded position is the start of a text run, passed to the highlighter in
                // document order.
                foreach (var pointer in GetTextPointer())
                {
                    CurrentHighlighter.Highlight(pointer);
                }
            }
        }

        private void OnTextChanged(string oldValue)
        {
            //Method 2: 在RichtextBox表面没有输入、删除操作时，自动设置RichtexBox的值（例如，通过绑定，改变TextProperty后触发）
            if (RichTextChangingFlag)
            {
                return;
            }
            // An empty or null Text leaves the document as it is.
            if (!string.IsNullOrEmpty(Text))
            {
                TextChanged -= C1ExpressionRichTextBox_TextChanged;
                Document.Blocks.Clear();
                // Splits on Environment.NewLine and makes one paragraph per non-empty line, so
                // blank lines are dropped. The handler is detached meanwhile so the rebuild does
                // not write Text back.
                Text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None)
                    .ToList()
                    .ForEach(x =>
                    {
                        if (x != "")
                        {
                            Document.Blocks.Add(new Paragraph(new Run(x)));
                        }
                    });
                // The caret moves to the end, and the view scrolls there, after every outside
                // update.
                CaretPosition = Document.ContentEnd;
                ScrollToEnd();
                HighlighterContent();
                TextChanged += C1ExpressionRichTextBox_TextChanged;
            }
        }

        /// <summary>
        /// With an item selected, Tab or Enter completes it and is marked handled, so no tab or
        /// line break is inserted; with no selection, the key acts normally.
        /// </summary>
        private void C1ExpressionRichTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var key = e.Key;
            if (key == Key.Tab || key == Key.Return)
            {
                if (AutoCompletion())
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Runs after the RichTextBox has handled the key. Ctrl+Space recomputes the search word
        /// and opens the popup, plain Space and Escape close it, '[' opens it for fields only, Up
        /// and Down move the selection within bounds, and Backspace hides the description tooltip.
        /// </summary>
        private void C1ExpressionRichTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Space:
                    if (KeyboardUtil.Ctrl)
                    {
                        UpdateSearchString();
                        ShowIntelligencePopup();
                    }
                    else
                    {
                        HideIntelligencePopup();
                    }
                    break;
                case Key.Escape:
                    HideIntelligencePopup();
                    break;

                case Key.OemOpenBrackets:
                    ShowIntelligencePopup(true);
                    break;
                case Key.Up:
                    if (_elementIntellisenseBox.SelectedIndex > 0)
                    {
                        _elementIntellisenseBox.SelectedIndex--;
                        _elementIntellisenseBox.ScrollIntoView(_elementIntellisenseBox.SelectedItem);
                    }
                    break;
                case Key.Down:
                    if (_elementIntellisensePopup.IsOpen && _elementIntellisenseBox.SelectedIndex < _elementIntellisenseBox.Items.Count - 1)
                    {
                        _elementIntellisenseBox.SelectedIndex++;
                        _elementIntellisenseBox.ScrollIntoView(_elementIntellisenseBox.SelectedItem);
                    }
                    break;
                case Key.Back:
                    HideDescriptionToolTip();
                    break;
                default:
                    break;
            }
        }

        #region Intellisense

        /// <summary>
        /// Keeps model items whose name contains the search string case-insensitively, ignoring
        /// leading '[' characters. With "[Pri", only fields whose names contain "pri" remain.
        /// Results are sorted by name, and the first one is selected. The popup opens under the
        /// caret, 1.5 times the font size below the character, and only when the list is non-empty
        /// and the search string is not empty; otherwise it closes.
        /// </summary>
        void ShowIntelligencePopup(bool onlyFields = false)
        {
            IEnumerable<ExpressionItem> expressionItems = _model.GetExpressionItems().Where(item => item.Name.ToLower().Contains(_searchString.TrimStart('[').ToLower()));
            onlyFields = onlyFields || _searchString.StartsWith("[");
            if (onlyFields)
            {
                expressionItems = expressionItems.Where(item => item.ItemType == ItemType.Field).ToList();
            }
            var itemList = expressionItems
                            .Select(item => new IntellisenseItem(item, GetImage(item.ItemType)))
                            .OrderBy(i => i.Item.Name).ToList();
            if (itemList.Count > 0 && !_searchString.Equals(string.Empty))
            {
                _elementIntellisenseBox.ItemsSource = itemList;
                _elementIntellisenseBox.SelectedIndex = 0;
                var rect = CaretPosition.GetCharacterRect(LogicalDirection.Backward);
                _elementIntellisensePopup.HorizontalOffset = rect.X;
                _elementIntellisensePopup.VerticalOffset = rect.Y + FontSize * 1.5;
                _elementIntellisensePopup.IsOpen = true;
            }
            else
            {
                HideIntelligencePopup();
            }
        }

        /// <summary>
        /// Clearing the selection makes a later Tab or Enter fall through to normal editing.
        /// </summary>
        void HideIntelligencePopup()
        {
            _elementIntellisensePopup.IsOpen = false;
            if (_elementIntellisenseBox != null)
            {
                _elementIntellisenseBox.SelectedItem = null;
            }
        }

        /// <summary>
        /// Replaces the typed prefix with the selected item's Syntax, wrapping fields in brackets.
        /// For "Sum([Pri" and a field whose Syntax is Price, the range "[Pri" becomes "[Price]",
        /// giving "Sum([Price]". The caret then moves to the document end, and true tells the
        /// caller that the key was consumed.
        /// </summary>
        bool AutoCompletion()
        {
            var result = _elementIntellisenseBox.SelectedItem as IntellisenseItem;
            if (result != null)
            {
                var text = result.Item.ItemType == ItemType.Field ? $"[{result.Item.Syntax}]" : result.Item.Syntax;
                var textRange = new TextRange(_searchStartIndex, CaretPosition);
                textRange.Text = string.Empty;
                CaretPosition.InsertTextInRun(text);
                CaretPosition = Document.ContentEnd;
                HideIntelligencePopup();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a pack URI in the resource assembly: Field, Constant and Operator use an image
        /// named after the enum value, and every other type shares Function.png.
        /// </summary>
        string GetImage(ItemType itemType)
        {
            switch (itemType)
            {
                case ItemType.Field:
                case ItemType.Constant:
                case ItemType.Operator:
                    return $"pack://application:,,,/BELVIVAN.ExpressionEditor.4.6.2;component/Resources/{itemType.ToString()}.png";
                case ItemType.AggregateFuncs:
                case ItemType.TextFuncs:
                case ItemType.DateTimeFuncs:
                case ItemType.LogicalFuncs:
                case ItemType.MathFuncs:
                case ItemType.ConvertFuncs:
                    return $"pack://application:,,,/BELVIVAN.ExpressionEditor.4.6.2;component/Resources/Function.png";
                default:
                    return $"pack://application:,,,/BELVIVAN.ExpressionEditor.4.6.2;component/Resources/Function.png";
            }
        }

        #endregion

        #region ApplyTemplate

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // All three parts are required, and problems are collected in errors. With any error,
            // _isLoaded is reset; with no template, the method simply returns; at design time
            // errors are tolerated; otherwise an InvalidOperationException lists the details.
            string errors = string.Empty;
            base.OnApplyTemplate();
            _isLoaded = true;
            _elementIntellisensePopup = GetTemplateChild<Popup>(IntellisensePopupElementName, true, ref errors);
            _elementIntellisenseBox = GetTemplateChild<ListBox>(IntellisenseBoxElementName, true, ref errors);
            if (_elementIntellisenseBox != null)
            {
                InitializeIntellisenseBoxPart();
            }
            _elementDescriptionToolTip = GetTemplateChild<ToolTip>(DescriptionToolTipElementName, true, ref errors);
            if (_elementDescriptionToolTip != null)
            {
                InitializeDescriptionToolTipPart();
            }
            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;
                if (Template == null)
                {
                    return;
                }
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1ExpressionRichTextBox.\nDetails: {0}", errors));
                }
            }
        }

        /// <summary>
        /// Looks up a named template part, reports problems through errors, and returns null if the
        /// part is absent or of another type.
        /// </summary>
        T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject templateChild = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, templateChild, required, ref errors);
            return templateChild as T;
        }

        #endregion ApplyTemplate

        #region Control Logic

        /// <summary>
        /// Looks up resourceName in root.Resources and reports problems the same way; the overload
        /// below fixes the type to Storyboard.
        /// </summary>
        static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            var templateChild = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, templateChild, required, ref errors);
            return templateChild as T;
        }

        static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        #endregion Control Logic

        #region interface support
        /// <summary>
        /// Explicit interface member that forwards to the RichTextBox caret.
        /// </summary>
        TextPointer IExpressionTextEditor.CaretPosition { get => CaretPosition; set => CaretPosition = value; }


        #endregion

    }
}
