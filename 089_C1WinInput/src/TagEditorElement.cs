/*
 * Keeps a tag editor's visual children (tag chips, a single text editor, a placeholder, or a count
 * header) in step with a TagEditorViewModel, and turns user input back into view-model calls. The
 * view model's CollectionChanged and PropertyChanged events drive most changes. In Tag display
 * mode they insert, remove or rebuild TagElement children; in Text mode they rewrite the editor's
 * separator-joined text. AddingTagIndex and EditingTagIndex decide where the one EditorElement
 * sits, or which chip it replaces. Editor typing flows the other way through
 * ProcessEditorTextChanged, which diffs old and new text into replace or reset calls. Child
 * positions and tag indices differ because the editor, placeholder and header are children too, so
 * helper methods convert between them.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Input.Base;
using C1.Win.Input.Theme.MultiSelect;

namespace C1.Win.Input
{
    /// <summary>
    /// Owns the EditorElement it creates and disposes it. Dispose also detaches the handlers that
    /// tie this element to the view model and to the editor's text box.
    /// </summary>
    internal class TagEditorElement : StackWrapPanel, IDisposable
    {
        #region Fields

        /// <summary>
        /// Size each editor is reset to before base layout runs. It is also the width used in
        /// single-row auto-size when the editor is the only, empty child, or when the placeholder
        /// has no text.
        /// </summary>
        private static Size c_defaultEditorSize = new Size(100, 20);

        /// <summary>
        /// The single text editor, or null when none is shown. It is created and disposed here and
        /// re-created whenever it must move to a different child position.
        /// </summary>
        private EditorElement _editorElement;
        /// <summary>
        /// Non-null while the tag count exceeds MaxHeaderItems. In that state the chips have been
        /// removed, so the collection handlers skip their per-chip updates.
        /// </summary>
        private HeaderFormatElement _headerFormatElement;
        /// <summary>
        /// Present only while there are no tags and no editor. RemovePlaceholderElement always
        /// resets it to null.
        /// </summary>
        private PlaceholderElement _placeholderElement;
        /// <summary>
        /// Remembered so that UpdateStyles can zero the borders again after the theme has been
        /// reapplied.
        /// </summary>
        private bool _hideBorder;

        private TagEditorViewModel _tagEditorViewModel;
        private TagEditorThemeProvider _themeProvider;
        /// <summary>
        /// Single-selection flag, used only by UpdateEditorVisibleState.
        /// </summary>
        private bool _isSingle;

        /// <summary>
        /// Editor text as ProcessEditorTextChanged last saw it, which is the base of its diff. It
        /// becomes empty for a new empty editor, or the tag's text when an editor is created to
        /// edit that tag.
        /// </summary>
        private string _previousText = string.Empty;
        /// <summary>
        /// True until the first parameterless CreateEditorElement call, which then focuses the text
        /// box once whether or not the parent control has focus.
        /// </summary>
        private bool _setTextboxFocusByTagIndex = true;
        /// <summary>
        /// Text of the tag being edited, put back by RestoreEditorText. InsertEditorElement clears
        /// it.
        /// </summary>
        private string _savedEditorText = string.Empty;

        #endregion Fields

        #region Constructors

        public TagEditorElement(TagEditorViewModel tagEditorViewModel, TagEditorThemeProvider themeProvider)
        {
            _themeProvider = themeProvider;
            _tagEditorViewModel = tagEditorViewModel;
            // Subscribing here means every later tag or index change reaches this element. Dispose
            // removes both handlers.
            _tagEditorViewModel.CollectionChanged += _tagEditorViewModel_CollectionChanged;
            _tagEditorViewModel.PropertyChanged += _tagEditorViewModel_PropertyChanged;
            // The element starts with only a placeholder child; chips and the editor appear as
            // view-model events arrive.
            InsertPlaceholderElement(_tagEditorViewModel.Placeholder);
            // Lets HitTest return this panel itself for clicks on empty space, which
            // HandleDoubleClickFromPoint requires before it moves the editor into a gap.
            HitTestable = true;
            UpdateStyles();
        }

        #endregion Constructors

        #region Properties

        internal EditorElement EditorElement
        {
            get { return _editorElement; }
        }

        public bool IsSingle
        {
            get { return _isSingle; }

            set
            {
                _isSingle = value;
                // Visibility depends on IsSingle, so it is recomputed at once instead of waiting
                // for the next view-model event.
                UpdateEditorVisibleState();
            }
        }

        public DisplayMode DisplayMode
        {
            get { return _tagEditorViewModel.DisplayMode; }
        }

        public string HeaderFormat
        {
            get { return _tagEditorViewModel.HeaderFormat; }
        }

        public int MaxHeaderItems
        {
            get { return _tagEditorViewModel.MaxHeaderItems; }
        }

        public string Separator
        {
            get { return _tagEditorViewModel.Separator; }
        }

        public string Text
        {
            get
            {
                // In Tag mode the value combines the committed tags with the editor's in-progress
                // text. In Text mode the editor already holds the whole separator-joined text.
                if (DisplayMode == DisplayMode.Tag)
                {
                    return TagsAndEditorToText();
                }
                else
                {
                    if (_editorElement != null)
                    {
                        return _editorElement.Text;
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
            }

            set
            {
                if (DisplayMode == DisplayMode.Tag)
                {
                    // Splits the value: complete tags go to the view model, and any unfinished
                    // trailing piece goes to the editor.
                    TextAndEditorToTags(value);
                }
                else
                {
                    // Setting AddingTagIndex goes through the view model, and the AddingTagIndex
                    // case of the PropertyChanged handler below inserts the editor element that
                    // the next line writes to.
                    if (_editorElement == null)
                    {
                        _tagEditorViewModel.AddingTagIndex = 0;
                    }

                    _editorElement.Text = value;
                }
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Null or empty text is always accepted, and so is any text when the host's parent is not
        /// a C1TagEditor. Otherwise the parent control decides.
        /// </summary>
        public bool CanPlaceTag(string tagText)
        {
            if (!string.IsNullOrEmpty(tagText))
            {
                C1TagEditor parentControl = HostControl.Parent as C1TagEditor;
                if (parentControl != null)
                {
                    return parentControl.CanPlaceTag(tagText);
                }
            }

            return true;
        }

        public void Dispose()
        {
            // Mirrors RemoveEditorElement in unhooking and disposing the editor, but leaves the
            // Children list as it is.
            if (_editorElement != null)
            {
                _editorElement.AutoCompleting -= _editorElement_AutoCompleting;
                _editorElement.TextChanged -= _editorElement_TextChanged;

                C1TextBox textBox = _editorElement.Control as C1TextBox;
                textBox.Leave -= TextBox_Leave;
                textBox.Enter -= TextBox_Enter;
                _editorElement.Dispose();
                _editorElement = null;
            }

            if (_tagEditorViewModel != null)
            {
                _tagEditorViewModel.CollectionChanged -= _tagEditorViewModel_CollectionChanged;
                _tagEditorViewModel.PropertyChanged -= _tagEditorViewModel_PropertyChanged;
            }
        }

        /// <summary>
        /// Forwarded to the parent C1TagEditor; does nothing when the host's parent is of another
        /// type.
        /// </summary>
        public void FindTextInDropDown(string text)
        {
            C1TagEditor parentControl = HostControl.Parent as C1TagEditor;
            if (parentControl != null)
            {
                parentControl.FindTextInDropDown(text);
            }
        }

        /// <summary>
        /// Commits the editor's text as a tag. If the parent rejects that text, an empty tag is
        /// placed instead: an empty string always passes CanPlaceTag and GetTrueTag returns it
        /// unchanged, so the second call always reaches the view model's PlaceTag.
        /// </summary>
        public void FinishEditing()
        {
            if (_editorElement != null && !PlaceTagToViewModel(_editorElement.Text))
            {
                PlaceTagToViewModel(string.Empty);
            }
        }

        /// <summary>
        /// Key presses are passed to the parent control's RaiseKeyDown when the parent is a
        /// C1TagEditor.
        /// </summary>
        public void HandleKeyDown(KeyEventArgs e)
        {
            C1TagEditor parentControl = HostControl.Parent as C1TagEditor;
            if (parentControl != null)
            {
                parentControl.RaiseKeyDown(e);
            }
        }

        public void OnEditorElementClicked(MouseEventArgs e)
        {
            C1TagEditor parentControl = HostControl.Parent as C1TagEditor;
            if (parentControl != null)
            {
                parentControl.OnEditorElementClicked(e);
            }
        }

        /// <summary>
        /// EventArgs carries no location, so the current mouse position is converted into this
        /// element's coordinates for the gap test.
        /// </summary>
        public override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            Point point = PointToClient(MousePosition);
            HandleDoubleClickFromPoint(point);
        }

        /// <summary>
        /// The acceptance check runs on the raw text. Only accepted text is mapped through
        /// GetTrueTag before reaching the view model, and a rejected tag leaves the view model
        /// untouched and returns false.
        /// </summary>
        public bool PlaceTagToViewModel(string tagText)
        {
            if (CanPlaceTag(tagText))
            {
                tagText = GetTrueTag(tagText);
                _tagEditorViewModel.PlaceTag(tagText);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Both the old and the new text are reduced to their complete tags and compared. If the
        /// same number of tags exist and exactly one differs on each side at the same index, only
        /// that tag is replaced. Example with separator ",": old "a,b,c," gives [a,b,c], new
        /// "a,x,c," gives [a,x,c]; each side has one tag missing from the other, both at index 1,
        /// so ReplaceTag(1, "x") runs. The cases not matched by their conditions fall back to
        /// ResetTags with the full new list.
        /// </summary>
        public void ProcessEditorTextChanged(string text)
        {
            // A trailing piece not followed by the separator is still being typed, so it is
            // dropped: "a,b,c" yields [a,b], while "a,b," also yields [a,b].
            string[] previousTags = _previousText.Split(new string[] { Separator }, StringSplitOptions.RemoveEmptyEntries);

            if (!string.IsNullOrEmpty(_previousText) && !_previousText.EndsWith(Separator))
            {
                Array.Resize(ref previousTags, previousTags.Length - 1);
            }

            string[] tags = text.Split(new string[] { Separator }, StringSplitOptions.RemoveEmptyEntries);

            if (!string.IsNullOrEmpty(text) && !text.EndsWith(Separator))
            {
                Array.Resize(ref tags, tags.Length - 1);
            }

            if (previousTags.Length == tags.Length)
            {
                // Each list holds (index, text) pairs for tags of one array that are missing from
                // the other. Membership is tested by value only, so reordering and duplicates are
                // not seen as changes.
                List<KeyValuePair<int, string>> nonExistentInArray2 = FindNonExistingInSecondArray(tags, previousTags);
                List<KeyValuePair<int, string>> nonExistentInArray1 = FindNonExistingInSecondArray(previousTags, tags);
                if (nonExistentInArray2.Count == 1 && nonExistentInArray1.Count == 1)
                {
                    if (nonExistentInArray2[0].Key == nonExistentInArray1[0].Key)
                    {
                        _tagEditorViewModel.ReplaceTag(nonExistentInArray2[0].Key, nonExistentInArray2[0].Value);
                    }
                    else
                    {
                        _tagEditorViewModel.ResetTags(tags);
                    }
                }
                else
                {
                    // ambiguous change
                    _tagEditorViewModel.ResetTags(tags);
                }
            }
            else if (previousTags.Length - 1 == tags.Length)
            {
                List<KeyValuePair<int, string>> nonExistentInArray2 = FindNonExistingInSecondArray(tags, previousTags);
                List<KeyValuePair<int, string>> nonExistentInArray1 = FindNonExistingInSecondArray(previousTags, tags);
                if (nonExistentInArray2.Count == 1 && nonExistentInArray1.Count == 0)
                {
                    _tagEditorViewModel.InsertTag(nonExistentInArray2[0].Key, nonExistentInArray2[0].Value);
                }
                else
                {
                    // ambiguous change
                    _tagEditorViewModel.ResetTags(tags);
                }
            }
            else if (previousTags.Length == tags.Length - 1)
            {
                List<KeyValuePair<int, string>> nonExistentInArray2 = FindNonExistingInSecondArray(tags, previousTags);
                List<KeyValuePair<int, string>> nonExistentInArray1 = FindNonExistingInSecondArray(previousTags, tags);
                if (nonExistentInArray2.Count == 0 && nonExistentInArray1.Count == 1)
                {
                    _tagEditorViewModel.RemoveTagAt(nonExistentInArray1[0].Key);
                }
                else
                {
                    // ambiguous change
                    _tagEditorViewModel.ResetTags(tags);
                }
            }
            else
            {
                // ambiguous change
                _tagEditorViewModel.ResetTags(tags);
            }

            // Stored last so that the next call diffs against exactly this text.
            _previousText = text;
        }

        /// <summary>
        /// Finds the editor's child index and removes the tag at the index just before it. The
        /// child index is used directly as the tag index, so for [tag0, tag1, editor] tag 1 is
        /// removed. With no editor child, the loop runs to Count and the last child's index is
        /// used.
        /// </summary>
        public void RemoveTagBeforeEditorFromViewModel()
        {
            ElementList elements = Children;
            int elementIndex = 0;
            while (elementIndex < elements.Count && !(elements[elementIndex] is EditorElement))
            {
                elementIndex++;
            }

            elementIndex--;
            if (elementIndex >= 0)
            {
                _tagEditorViewModel.RemoveTagAt(elementIndex);
            }
        }

        public void RemoveTagFromViewModel(TagElement tagElement)
        {
            // Committing first turns the editor's text into a tag, and the chip's child index is
            // read only after that has settled.
            FinishEditing();

            int elementIndex = Children.IndexOf(tagElement);
            // A child index is not a tag index; the conversion counts only the TagElements before
            // the chip.
            int tagIndex = GetTagIndexByTagElementIndex(elementIndex);
            _tagEditorViewModel.RemoveTagAt(tagIndex);
        }

        public void TagElementMouseDoubleClick(TagElement tagElement)
        {
            // Any open edit is committed first. Then, unless the view model is read-only, the
            // chip's tag index becomes EditingTagIndex, whose handler swaps the chip for an
            // editor.
            FinishEditing();

            if (!_tagEditorViewModel.IsReadOnly)
            {
                SetEditingTagIndex(Children.IndexOf(tagElement));
            }
        }

        /// <summary>
        /// TextWorkerService splits the text around position into the tag candidate at that
        /// position and the text to its left and right. The candidate is trimmed and mapped by
        /// GetTrueTag before the parts are joined again. Text that is null or empty, a position
        /// past the end, or an empty candidate with nothing to its right all return the text
        /// unchanged.
        /// </summary>
        public string PlaceTagToText(string text, int position)
        {
            if (!string.IsNullOrEmpty(text))
            {
                if (position <= text.Length)
                {
                    string tag = TextWorkerService.GetTagCandidate(text, Separator, position, 0);
                    string tagText = GetTrueTag(tag.Trim());
                    string leftText = TextWorkerService.GetLeftTags(text, Separator, position);
                    string rightText = TextWorkerService.GetRightTags(text, Separator, position, 0);

                    if (rightText.Length > 0)
                    {
                        text = leftText + tagText + rightText;
                    }
                    else if (leftText.Length > 0 && !string.IsNullOrEmpty(tagText))
                    {
                        // With nothing to the right, a separator is appended so the placed tag
                        // counts as complete.
                        text = leftText + tagText + Separator;
                    }
                    else if (!string.IsNullOrEmpty(tagText))
                    {
                        text = tagText + Separator;
                    }
                }
            }

            return text;
        }

        protected override void LayoutChildren(Graphics g)
        {
            // Content padding; in the single-row auto-size branch, twice each value is added
            // around the children.
            int left = ContentBounds.X;
            int top = ContentBounds.Y;

            if (_editorElement != null)
            {
                // The editor goes back to its default size before base layout, so a width
                // stretched on the last pass does not affect wrapping this time. AdjustEditorWidth
                // then stretches it again.
                _editorElement.Size = c_defaultEditorSize;
            }

            base.LayoutChildren(g);

            C1TagEditor parentControl = HostControl.Parent as C1TagEditor;
            if (parentControl != null)
            {
                if (!parentControl.AutoSize)
                {
                    AdjustEditorWidth();
                    // In wrapped Text mode the editor holds all the text, so it takes the full
                    // content height.
                    if (DisplayMode == DisplayMode.Text && _tagEditorViewModel.TagWrap && _editorElement != null)
                    {
                        _editorElement.Height = ContentBounds.Height;
                    }
                }
                else
                {
                    ElementList children = Children;
                    if (!Wrap)
                    {
                        if (children.Count > 0)
                        {
                            // Single-row auto-size: the width is the sum of the child widths and
                            // the height is the tallest child, each plus padding. Example:
                            // children 60 and 100 wide with left padding 3 give a width of 166.
                            int height = 0;
                            int width = 0;
                            foreach (Element element in children)
                            {
                                height = Math.Max(height, element.Bounds.Height);
                                width += element.Bounds.Width;
                            }

                            height += top*2;
                            width += left*2;

                            // A lone empty editor, or an empty placeholder, gives the fixed
                            // default width of 100 without padding.
                            if (children.Count == 1 && _editorElement != null && string.IsNullOrEmpty(_editorElement.Text))
                            {
                                width = TagEditorElement.c_defaultEditorSize.Width;
                            }

                            if (_placeholderElement != null && string.IsNullOrEmpty(_placeholderElement.Text))
                            {
                                width = TagEditorElement.c_defaultEditorSize.Width;
                            }

                            parentControl.Width = width;
                            parentControl.Height = height;
                        }
                    }
                    else
                    {
                        AdjustEditorWidth();
                        if (children.Count > 0)
                        {
                            // Wrapped auto-size walks back from the last child while earlier
                            // children still reach the last row's top, tracking the lowest bottom
                            // edge. Example: last-row children at Y=30 with heights 20 and 24, and
                            // a row above ending at 26; the walk stops at the row above and the
                            // height becomes 54 plus top padding.
                            Element lastElement = children[children.Count - 1];
                            Element bottomElement = children[children.Count - 1];

                            int i = children.Count - 2;
                            while (i >= 0 && (children[i].Location.Y + children[i].Height) >= lastElement.Location.Y)
                            {
                                if ((children[i].Location.Y + children[i].Height) >= (bottomElement.Location.Y + bottomElement.Height))
                                {
                                    bottomElement = children[i];
                                }

                                if (children[i].Location.Y < lastElement.Location.Y)
                                {
                                    lastElement = children[i];
                                }

                                i--;
                            }

                            parentControl.Height = bottomElement.Location.Y + bottomElement.Height + top;
                        }
                    }
                }
            }
        }

        #endregion Methods
        #region Styles

        private TagEditorStyles Theme
        {
            get { return _themeProvider.CurrentTheme as TagEditorStyles; }
        }

        internal void UpdateStyles()
        {
            // Theme.Common overwrites the whole style, so each child's style is refreshed below
            // and SetDirty asks for a redraw.
            if (Style == null) Style = new Style();
            Theme.Common.ApplyToStyle(Style);

            // re-hide border, because Theme overwrites it's value
            if (_hideBorder) HideBorder();

            if (_headerFormatElement != null)
            {
                _headerFormatElement.UpdateStyle();
            }

            if (_placeholderElement != null)
            {
                _placeholderElement.UpdateStyles();
            }

            if (_editorElement != null)
            {
                _editorElement.UpdateStyles();
            }

            foreach (object e in Children)
            {
                // Only TagElement children carry their own style to refresh; the editor,
                // placeholder and header are handled above through their fields.
                TagElement tElem = e as TagElement;
                if (tElem != null)
                {
                    tElem.UpdateStyle();
                }
            }

            SetDirty(true);
        }

        internal void HideBorder()
        {
            // Sets all three state borders (normal, hot, disabled) so that no state shows a
            // border.
            _hideBorder = true;
            Style.Border = 0;
            Style.Hot.Border = 0;
            Style.Disabled.Border = 0;
        }

        internal void ShowBorder()
        {
            _hideBorder = false;
            // Restores the theme's borders for the same three states.
            Style.Border = Theme.Common.Border;
            Style.Hot.Border = Theme.Common.Hot.Border;
            Style.Disabled.Border = Theme.Common.Disabled.Border;
        }

        #endregion Styles

        #region Custom Events

        public override void OnMouseEnterHover(EventArgs e)
        {
            base.OnMouseEnterHover(e);
            // Carries the panel's hover state to the editor and placeholder so they are drawn hot
            // together with it.
            if (_editorElement != null) _editorElement.IsHot = true;
            if (_placeholderElement != null) _placeholderElement.IsHot = true;
        }

        public override void OnMouseLeaveHover(EventArgs e)
        {
            base.OnMouseLeaveHover(e);
            if (_editorElement != null) _editorElement.IsHot = false;
            if (_placeholderElement != null) _placeholderElement.IsHot = false;
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            // Any mouse-up on the panel moves keyboard focus into the editor's text box before the
            // base handling runs.
            if (_editorElement != null)
            {
                (_editorElement.Control as C1TextBox).Focus();
            }

            base.OnMouseUp(e);
        }

        /// <summary>
        /// Only in Tag mode, and only when the hit lands on the panel itself rather than on a
        /// child, does a double-click move the editor. There are three zones: before the first
        /// child, after the last child, or the gap between two neighbouring tag or editor children.
        /// The chosen gap becomes AddingTagIndex after the current edit is committed.
        /// </summary>
        internal void HandleDoubleClickFromPoint(Point p)
        {
            if (DisplayMode == DisplayMode.Tag)
            {
                Element e = HitTest(p);
                if (this == e)
                {
                    ElementList elements = Children;
                    if (CanPlaceEditorFromMousePositionBeforeFirstTag(p))
                    {
                        FinishEditing();
                        _tagEditorViewModel.AddingTagIndex = 0;
                    }
                    else if (CanPlaceEditorFromMousePositionAfterLastTag(p))
                    {
                        FinishEditing();
                        if (_headerFormatElement != null)
                        {
                            // The header sits at child 0, so child position 1 puts the editor
                            // right after it.
                            _tagEditorViewModel.AddingTagIndex = 1;
                        }
                        else
                        {
                            _tagEditorViewModel.AddingTagIndex = _tagEditorViewModel.Tags.Length;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < elements.Count - 1; i++)
                        {
                            Element element1 = elements[i];
                            Element element2 = elements[i + 1];
                            if ((element1 is TagElement && element2 is TagElement)
                                || (element1 is EditorElement && element2 is TagElement)
                                || (element1 is TagElement && element2 is EditorElement))
                            {
                                Rectangle element1Bounds = element1.Bounds;
                                Thickness element1Margins = element1.Style.Margins;
                                Rectangle element2Bounds = element2.Bounds;
                                Thickness element2Margins = element2.Style.Margins;
                                // The two children share a row, so the gap runs from the end of
                                // element1, adjusted by its margins, to the start of element2.
                                // Example: element1 X=10, width 50, margin left 2, margin width 4
                                // gives a start of 58; element2 X=70 with left margin 2 gives a
                                // gap width of 14.
                                if (element1Bounds.Bottom > element2Bounds.Top)
                                {
                                    int rectangleX = element1Bounds.X + element1Margins.Left + element1Bounds.Width - element1Margins.Width;
                                    int rectangleY = Math.Min(element1Bounds.Y + element1Margins.Top, element2Bounds.Y + element2Margins.Top);
                                    int rectangleWidth = element2Bounds.X + element2Margins.Left - rectangleX;
                                    int rectangleHeight = Math.Max(element1Bounds.Height - element1Margins.Height, element2Bounds.Height - element2Margins.Height);
                                    Rectangle rectangle = new Rectangle(rectangleX, rectangleY, rectangleWidth, rectangleHeight);
                                    if (rectangle.Contains(p))
                                    {
                                        FinishEditing();
                                        // Converts element2's child index into a tag index, so the
                                        // editor is placed just before that tag.
                                        _tagEditorViewModel.AddingTagIndex = GetTagIndexByTagElementIndex(elements.IndexOf(element2));
                                        break;
                                    }
                                }
                                else
                                {
                                    // The two children sit on different rows, so two strips count:
                                    // the rest of element1's row out to the panel's right edge,
                                    // and the start of element2's row from x=0.
                                    int rectangle1X = element1Bounds.X + element1Margins.Left + element1Bounds.Width - element1Margins.Width;
                                    int rectangle1Y = element1Bounds.Y + element1Margins.Top;
                                    int rectangle1Width = Width - rectangle1X;
                                    int rectangle1Height = element1Bounds.Height - element1Margins.Height;
                                    Rectangle rectangle1 = new Rectangle(rectangle1X, rectangle1Y, rectangle1Width, rectangle1Height);
                                    int rectangle2X = 0;
                                    int rectangle2Y = element2Bounds.Y + element2Margins.Top;
                                    int rectangle2Width = element2Bounds.X + element2Margins.Left;
                                    int rectangle2Height = element2Bounds.Height - element2Margins.Height;
                                    Rectangle rectangle2 = new Rectangle(rectangle2X, rectangle2Y, rectangle2Width, rectangle2Height);
                                    if (rectangle1.Contains(p) || rectangle2.Contains(p))
                                    {
                                        FinishEditing();
                                        _tagEditorViewModel.AddingTagIndex = GetTagIndexByTagElementIndex(elements.IndexOf(element2));
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        internal void ReplacePlaceholderToEditorElement()
        {
            // With no tags and a placeholder showing, AddingTagIndex 0 makes the PropertyChanged
            // handler swap the placeholder for an editor.
            if (_tagEditorViewModel.Tags.Length == 0 && _placeholderElement != null)
            {
                _tagEditorViewModel.AddingTagIndex = 0;
            }
        }

        internal void ReplaceEditorElementToPlaceholder()
        {
            // Only an empty editor is swapped back, so text still being typed is not discarded.
            // With no tags and no tag being edited, the -1 index makes the handler insert the
            // placeholder.
            if (_tagEditorViewModel.Tags.Length == 0 && _editorElement != null && string.IsNullOrEmpty(_editorElement.Text))
            {
                _tagEditorViewModel.AddingTagIndex = -1;
            }
        }

        internal void SetTextboxFocusWhenVisible()
        {
            if (_editorElement != null)
            {
                _editorElement.SetTextboxFocus();
            }
        }

        internal void SetTextboxFocus()
        {
            if (_editorElement != null)
            {
                // While this element is dirty, the editor is also marked ShouldHasFocus in
                // addition to the direct Focus and Select calls.
                if (IsDirty)
                {
                    _editorElement.ShouldHasFocus = true;
                }

                C1TextBox textBox = _editorElement.Control as C1TextBox;
                if (textBox != null)
                {
                    textBox.Focus();
                    textBox.Select();
                }
            }
        }

        internal void RestoreEditorText()
        {
            if (_editorElement != null)
            {
                C1TextBox textBox = _editorElement.Control as C1TextBox;
                if (textBox != null)
                {
                    // Puts back the text of the tag whose chip was replaced by the editor,
                    // selecting all of it.
                    textBox.Text = _savedEditorText;
                    textBox.Select(0, textBox.Text.Length);
                }
            }
        }

        internal bool HasParentControlFocus()
        {
            C1TagEditor parentControl = HostControl.Parent as C1TagEditor;
            if (parentControl == null)
            {
                return false;
            }

            // When the tag editor sits inside a C1MultiSelect, focus anywhere in that outer
            // control counts.
            C1MultiSelect multi = parentControl.GetParentMultiSelect();
            if (multi != null)
            {
                return multi.ContainsFocus;
            }

            return parentControl.ContainsFocus;
        }

        #endregion Custom Events

        #region Helpers

        private string GetTrueTag(string tagText)
        {
            // Null or empty text is returned as is; otherwise a C1TagEditor parent maps the text
            // to its own form.
            if (!string.IsNullOrEmpty(tagText))
            {
                C1TagEditor parentControl = HostControl.Parent as C1TagEditor;
                if (parentControl != null)
                {
                    return parentControl.GetTrueTag(tagText);
                }
            }

            return tagText;
        }

        private void _editorElement_AutoCompleting(object sender, AutoCompletingEventArgs e)
        {
            _tagEditorViewModel.HandleAutoCompleting(e);
        }

        /// <summary>
        /// Editor text changes surface as the parent control's TextChanged.
        /// </summary>
        private void _editorElement_TextChanged(object sender, EventArgs e)
        {
            C1TagEditor parentControl = HostControl.Parent as C1TagEditor;
            if (parentControl != null)
            {
                parentControl.RaiseTextChanged();
            }
        }

        private void TextBox_Enter(object sender, EventArgs e)
        {
            // With no tags, focus entering the text box decides between editor and placeholder.
            ReplaceElementByFocus();
        }

        private void TextBox_Leave(object sender, EventArgs e)
        {
            // Leaving an empty editor with no tags brings the placeholder back.
            ReplaceEditorElementToPlaceholder();
        }

        private void _tagEditorViewModel_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // UpdateItemsCount runs first because it may replace every chip with the
                    // header. The null check afterwards then skips inserting a chip that would not
                    // be shown.
                    if (DisplayMode == DisplayMode.Tag)
                    {
                        UpdateItemsCount(_tagEditorViewModel.Tags.Length);
                        if (_headerFormatElement == null)
                        {
                            int i = e.NewStartingIndex;
                            InsertTagElement(i, _tagEditorViewModel.Tags[i]);
                            // After an add the editor moves to the end, behind the last tag.
                            _tagEditorViewModel.AddingTagIndex = _tagEditorViewModel.Tags.Length;
                        }
                    }
                    else
                    {
                        if (_editorElement == null)
                        {
                            _tagEditorViewModel.AddingTagIndex = _tagEditorViewModel.Tags.Length;
                        }

                        // Text mode rewrites the editor's text without raising TextChanged; the
                        // view model already holds the change.
                        EnsureTagsInText(false);
                        CloseAutoSuggestDropDownForm();
                    }

                    break;
                case NotifyCollectionChangedAction.Remove:
                    if (DisplayMode == DisplayMode.Tag)
                    {
                        if (_headerFormatElement == null)
                        {
                            int i = e.OldStartingIndex;
                            RemoveTagElement(i);

                            // A removed tag before the editor shifts it left by one, so
                            // AddingTagIndex is decremented to keep the editor in place. A removal
                            // at or before the edited tag instead moves AddingTagIndex to
                            // EditingTagIndex.
                            if (i < _tagEditorViewModel.AddingTagIndex)
                            {
                                _tagEditorViewModel.DecrementAddingTagIndex();
                            }
                            else if (i <= _tagEditorViewModel.EditingTagIndex)
                            {
                                _tagEditorViewModel.AddingTagIndex = _tagEditorViewModel.EditingTagIndex;
                            }
                        }

                        UpdateItemsCount(_tagEditorViewModel.Tags.Length);
                    }
                    else
                    {
                        EnsureTagsInText(false);
                    }

                    // If this removal left no tags, focus now decides between editor and
                    // placeholder.
                    ReplaceElementByFocus();
                    break;
                case NotifyCollectionChangedAction.Replace:
                    if (DisplayMode == DisplayMode.Tag)
                    {
                        if (_headerFormatElement == null)
                        {
                            int i = e.OldStartingIndex;
                            ReplaceTagElement(i, _tagEditorViewModel.Tags[i]);

                            // While a tag is being edited, the replaced chip comes back, and
                            // AddingTagIndex is then moved on by the view model.
                            if (_tagEditorViewModel.EditingTagIndex > -1)
                            {
                                _tagEditorViewModel.IncrementAddingTagIndex();
                            }
                        }
                    }
                    else
                    {
                        EnsureTagsInText(true);
                    }

                    break;
                case NotifyCollectionChangedAction.Reset:
                    if (DisplayMode == DisplayMode.Tag)
                    {
                        // A reset rebuilds every chip from the view model's tags, and the header
                        // too when the count exceeds MaxHeaderItems.
                        UpdateTagElements();
                        UpdateItemsCount(_tagEditorViewModel.Tags.Length);
                    }
                    else
                    {
                        // Text mode needs an editor to hold the text, so one is created at child 0
                        // first.
                        if (_editorElement == null)
                        {
                            _tagEditorViewModel.AddingTagIndex = 0;
                        }

                        EnsureTagsInText(true);
                    }

                    break;
            }

            // AddingTagIndex may have changed in any branch above, so editor visibility is
            // recomputed last.
            UpdateEditorVisibleState();
        }

        private void UpdateEditorReadOnlyMode()
        {
            if (_editorElement != null)
            {
                _editorElement.ReadOnly = _tagEditorViewModel.IsReadOnly;
            }
        }

        private void _tagEditorViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ReadOnly":
                    UpdateEditorReadOnlyMode();
                    break;
                case "DisplayMode":
                    UpdateDisplayMode(_tagEditorViewModel.DisplayMode);
                    UpdateEditorVisibleState();
                    break;
                case "HeaderFormat":
                    UpdateHeaderFormat(_tagEditorViewModel.HeaderFormat);
                    break;
                case "MaxHeaderItems":
                    UpdateMaxHeaderItems(_tagEditorViewModel.MaxHeaderItems);
                    break;
                case "Placeholder":
                    UpdatePlaceholder(_tagEditorViewModel.Placeholder);
                    break;
                case "AddingTagIndex":
                    // AddingTagIndex is used directly as a child position: the placeholder is
                    // removed first, then the editor is moved or created there.
                    if (_tagEditorViewModel.AddingTagIndex > -1)
                    {
                        RemovePlaceholderElement();
                        InsertEditorElement(_tagEditorViewModel.AddingTagIndex);
                    }
                    else
                    {
                        // With -1 and no tag being edited, the editor gives way to the placeholder
                        // only when there are no tags. While a tag is being edited, the editor is
                        // removed.
                        if (_tagEditorViewModel.EditingTagIndex == -1)
                        {
                            if (_tagEditorViewModel.Tags.Length == 0)
                            {
                                RemoveEditorElement();
                                InsertPlaceholderElement(_tagEditorViewModel.Placeholder);
                            }
                        }
                        else
                        {
                            RemoveEditorElement();
                        }
                    }

                    // A freshly created editor does not yet carry the view model's read-only
                    // state.
                    UpdateEditorReadOnlyMode();
                    break;

                case "EditingTagIndex":
                    if (_tagEditorViewModel.EditingTagIndex > -1)
                    {
                        // The chip at that tag index is replaced by an editor that holds its text.
                        ReplaceTagElementWithEditorElement(_tagEditorViewModel.EditingTagIndex);
                    }
                    else
                    {
                        if (_tagEditorViewModel.Tags.Length == 0)
                        {
                            RemoveEditorElement();
                            InsertPlaceholderElement(_tagEditorViewModel.Placeholder);
                        }
                    }

                    UpdateEditorReadOnlyMode();
                    break;
                case "ShowRemoveButton":
                    UpdateShowRemoveButton(_tagEditorViewModel.ShowRemoveButton);
                    break;
                case "DataSource":
                case "DisplayMemberPath":
                    _tagEditorViewModel.RefreshBinding();
                    break;

                case "TagWrap":
                    UpdateTagWrap(_tagEditorViewModel.TagWrap);
                    break;

                case "Separator":
                    // Only Text mode shows separators, so only there is the text rebuilt with the
                    // new separator.
                    if (DisplayMode == DisplayMode.Text)
                    {
                        UpdateTagText();
                    }

                    break;
            }
        }
        #endregion Helpers

        #region Utils

        private void AdjustEditorWidth()
        {
            ElementList children = Children;
            if (_editorElement != null)
            {
                // Only an editor that is the last child is stretched, so that it fills the rest of
                // its row.
                int editorElementIndex = children.IndexOf(_editorElement);
                if (editorElementIndex > -1
                    && editorElementIndex == children.Count - 1)
                {
                    if (RightToLeft)
                    {
                        // RTL
                        if (_editorElement.Location.X > 0)
                        {
                            // RTL: an editor not already at the left edge is widened by its X
                            // offset and moved to the content's left edge. Example: X=40, width
                            // 100 becomes width 140 at ContentBounds.X.
                            _editorElement.Width = Math.Max(_editorElement.Location.X + _editorElement.Width, _editorElement.Width);
                            _editorElement.Location = new Point(ContentBounds.X, _editorElement.Location.Y);
                        }
                    }
                    else
                    {
                        // LTR: the width grows to reach the content width and never shrinks.
                        // Example: content width 300, X 180, width 100 gives 120.
                        _editorElement.Width = Math.Max(ContentBounds.Width - _editorElement.Location.X, _editorElement.Width);
                    }
                }
            }
        }

        /// <summary>
        /// Order-sensitive comparison: equal lengths and equal strings at every index.
        /// </summary>
        private static bool AreArraysEqual(string[] array1, string[] array2)
        {
            if (array1.Length != array2.Length)
            {
                return false;
            }

            for (int i = 0; i < array1.Length; i++)
            {
                if (array1[i] != array2[i])
                {
                    return false;
                }
            }

            return true;
        }

        private void UpdateEditorVisibleState()
        {
            if (_editorElement != null)
            {
                // Two conditions must both hold. The first hides the editor in single mode once it
                // sits after a tag, except in Text mode. The second hides it in read-only Tag mode
                // past index 0. Example: IsSingle, Tag mode and AddingTagIndex 1 give a hidden
                // editor.
                _editorElement.Visible = (!IsSingle || _tagEditorViewModel.AddingTagIndex <= 0 || DisplayMode == DisplayMode.Text)
                    && (DisplayMode != DisplayMode.Tag || _tagEditorViewModel.AddingTagIndex <= 0 || _tagEditorViewModel.IsReadOnly == false);
            }
        }

        private void CreateEditorElement()
        {
            // An empty editor for a new tag, so the diff base is reset to empty.
            _editorElement = new EditorElement(_themeProvider);
            UpdateEditorVisibleState();

            _previousText = string.Empty;
            _editorElement.AutoCompleting += _editorElement_AutoCompleting;
            _editorElement.TextChanged += _editorElement_TextChanged;
            C1TextBox textBox = _editorElement.Control as C1TextBox;
            textBox.Leave += TextBox_Leave;
            textBox.Enter += TextBox_Enter;

            if (_setTextboxFocusByTagIndex)
            {
                _setTextboxFocusByTagIndex = false;
                SetTextboxFocusWhenVisible();
            }

            // Whenever the parent already holds focus, the new editor takes it, so typing
            // continues after the editor is re-created.
            if (HasParentControlFocus())
            {
                SetTextboxFocusWhenVisible();
            }
        }

        private void CreateEditorElement(string tagText)
        {
            // An editor for an existing tag starts with its text, so the diff base starts with
            // that text too. This overload makes no focus attempts.
            _editorElement = new EditorElement(tagText, _themeProvider);
            UpdateEditorVisibleState();

            _previousText = tagText;
            _editorElement.AutoCompleting += _editorElement_AutoCompleting;
            _editorElement.TextChanged += _editorElement_TextChanged;
            C1TextBox textBox = _editorElement.Control as C1TextBox;
            textBox.Leave += TextBox_Leave;
            textBox.Enter += TextBox_Enter;
        }

        private void CreateHeaderFormatElement(string tagText)
        {
            _headerFormatElement = new HeaderFormatElement(tagText, _themeProvider);
        }

        private TagElement CreateTagElement(string tagText, bool showRemoveButton)
        {
            return new TagElement(tagText, showRemoveButton, _themeProvider);
        }

        /// <summary>
        /// Returns (index in first, value) for each entry of the first array that has no equal
        /// string in the second. Example: [a,b,b] against [b,c] gives [(0,a)].
        /// </summary>
        private List<KeyValuePair<int, string>> FindNonExistingInSecondArray(string[] firstArray, string[] secondArray)
        {
            List<KeyValuePair<int, string>> nonexistent = new List<KeyValuePair<int, string>>();
            for (int i = 0; i < firstArray.Length; i++)
            {
                int index = Array.IndexOf(secondArray, firstArray[i]);
                if (index == -1)
                {
                    nonexistent.Add(new KeyValuePair<int, string>(i, firstArray[i]));
                }
            }

            return nonexistent;
        }

        /// <summary>
        /// Returns the child position just after tagIndex TagElements have been passed, which is
        /// where a new chip for that tag goes. Example: children [tag0, editor, tag1, tag2] and
        /// tagIndex 2 give 3. With fewer tags the result is Count.
        /// </summary>
        private int GetNewTagElementIndexByTagIndex(int tagIndex)
        {
            ElementList elements = Children;
            int elementIndex = 0;
            int tagElementIndex = 0;
            while (elementIndex < elements.Count)
            {
                if (tagElementIndex == tagIndex)
                {
                    break;
                }

                if (elements[elementIndex] is TagElement)
                {
                    tagElementIndex++;
                }

                elementIndex++;
            }

            return elementIndex;
        }

        /// <summary>
        /// Returns the child position of the (tagIndex+1)-th counted child. Normally only
        /// TagElements count; while a tag is being edited every child counts, so the result equals
        /// tagIndex. Example: [tag0, tag1, editor] with tagIndex 1 gives 1.
        /// </summary>
        private int GetExistingTagElementIndexByTagIndex(int tagIndex)
        {
            ElementList elements = Children;
            int elementIndex = 0;
            int tagElementIndex = 0;
            while (elementIndex < elements.Count)
            {
                if (elements[elementIndex] is TagElement || (_tagEditorViewModel.EditingTagIndex > -1))
                {
                    tagElementIndex++;
                }

                if (tagElementIndex == tagIndex + 1)
                {
                    break;
                }

                elementIndex++;
            }

            return elementIndex;
        }

        /// <summary>
        /// Counts the TagElements before the given child position. Example: [tag0, editor, tag1] at
        /// position 2 gives 1. A position of -1 or one past the end yields the total tag count.
        /// </summary>
        private int GetTagIndexByTagElementIndex(int tagElementIndex)
        {
            ElementList elements = Children;
            int elementIndex = 0;
            int tagIndex = 0;
            while (elementIndex < elements.Count)
            {
                if (elementIndex == tagElementIndex)
                {
                    break;
                }

                if (elements[elementIndex] is TagElement)
                {
                    tagIndex++;
                }

                elementIndex++;
            }

            return tagIndex;
        }

        private void InsertEditorElement(int elementIndex)
        {
            ElementList elements = Children;
            int currentIndex = -1;
            if (_editorElement != null)
            {
                currentIndex = elements.IndexOf(_editorElement);
            }

            // Moving means re-creating. Removing the old editor shifts the later children, so the
            // index refers to the list without it: [editor, t0, t1] moved to 2 ends up appended
            // after t1.
            if (elementIndex != currentIndex)
            {
                RemoveEditorElement();
                CreateEditorElement();
                if (elementIndex < elements.Count)
                {
                    elements.Insert(elementIndex, _editorElement);
                }
                else
                {
                    elements.Insert(elements.Count, _editorElement);
                }
            }
            else
            {
                if (_editorElement != null)
                {
                    // The editor is already in place, so only its text is cleared. TextChanged is
                    // suspended meanwhile so that the clear does not reach the parent as a text
                    // change.
                    _editorElement.UnSubscribeTextChangedEvent();
                    CloseAutoSuggestDropDownForm();
                    _editorElement.Text = string.Empty;
                    _editorElement.SubscribeTextChangedEvent();
                }
            }

            if (this.DisplayMode == DisplayMode.Text)
            {
                SetTextboxFocus();
            }

            // A newly placed editor no longer relates to any tag being edited, so there is nothing
            // to restore.
            _savedEditorText = string.Empty;
        }

        private void InsertPlaceholderElement(string placeholder)
        {
            // At most one placeholder exists, and it is appended after any other children.
            if (_placeholderElement == null)
            {
                _placeholderElement = new PlaceholderElement(placeholder, _themeProvider);
                Children.Add(_placeholderElement);
            }
        }

        private void InsertTagElement(int tagIndex, string tagText)
        {
            // New chips take the view model's current ShowRemoveButton setting.
            Children.Insert(GetNewTagElementIndexByTagIndex(tagIndex), CreateTagElement(tagText, _tagEditorViewModel.ShowRemoveButton));
        }

        private bool CanPlaceEditorFromMousePositionBeforeFirstTag(Point position)
        {
            // The strip runs from x=0 to the start of the first child, with the same vertical
            // extent. A header or placeholder in first place never matches.
            Element element = Children[0];
            if (element is TagElement || element is EditorElement)
            {
                Rectangle elementBounds = element.Bounds;
                Thickness elementMargins = element.Style.Margins;
                int rectangleX = 0;
                int rectangleY = elementBounds.Y + elementMargins.Top;
                int rectangleWidth = elementBounds.X + elementMargins.Left;
                int rectangleHeight = elementBounds.Height - elementMargins.Height;
                Rectangle rectangle = new Rectangle(rectangleX, rectangleY, rectangleWidth, rectangleHeight);
                return rectangle.Contains(position);
            }

            return false;
        }

        private bool CanPlaceEditorFromMousePositionAfterLastTag(Point position)
        {
            ElementList elements = Children;
            Element element = elements[elements.Count - 1];
            if (element is TagElement || element is EditorElement)
            {
                Rectangle elementBounds = element.Bounds;
                Thickness elementMargins = element.Style.Margins;
                int rectangleX = elementBounds.X + elementMargins.Left + elementBounds.Width - elementMargins.Width;
                int rectangleY = elementBounds.Y + elementMargins.Top;
                int rectangleWidth = Width - rectangleX;
                int rectangleHeight = elementBounds.Height - elementMargins.Height;
                Rectangle rectangle = new Rectangle(rectangleX, rectangleY, rectangleWidth, rectangleHeight);
                // Matches the rest of the last child's row out to the panel's right edge, and also
                // any point below that strip.
                return rectangle.Contains(position) || rectangle.Bottom < position.Y;
            }

            return false;
        }

        /// <summary>
        /// Rewrites the editor's text only when its complete tags differ from the view model.
        /// Example: tags [a,b] with text "a,b,c" compare equal, since "c" is unfinished, and are
        /// left alone; text "a,x," becomes "a,b,". Any unfinished piece is lost on a rewrite.
        /// </summary>
        private void EnsureTagsInText(bool allowTextChangedEvent = true)
        {
            if (_editorElement != null)
            {
                string text = _editorElement.Text;
                string[] tagsInViewModel = _tagEditorViewModel.Tags;
                string[] tagsInText = TextToTags(text);
                if (tagsInViewModel != null && tagsInText != null && !AreArraysEqual(tagsInViewModel, tagsInText))
                {
                    string formattedText = TagsToText();
                    if (allowTextChangedEvent)
                    {
                        _editorElement.Text = formattedText;
                    }
                    else
                    {
                        _editorElement.UnSubscribeTextChangedEvent();
                        _editorElement.Text = formattedText;
                        _editorElement.SubscribeTextChangedEvent();
                    }
                }
            }
        }

        private void RemoveAllTagElements()
        {
            ElementList elements = Children;
            int elementIndex = 0;
            // The Count > 1 guard stops the loop once a single child is left, even when that child
            // is a TagElement.
            while (elements.Count > 1 && elementIndex < elements.Count)
            {
                if (elements[elementIndex] is TagElement)
                {
                    elements.RemoveAt(elementIndex);
                }
                else
                {
                    elementIndex++;
                }
            }
        }

        private void RemoveEditorElement()
        {
            if (_editorElement != null)
            {
                _editorElement.AutoCompleting -= _editorElement_AutoCompleting;
                _editorElement.TextChanged -= _editorElement_TextChanged;
                C1TextBox textBox = _editorElement.Control as C1TextBox;
                textBox.Leave -= TextBox_Leave;
                textBox.Enter -= TextBox_Enter;

                // Handlers are detached before disposal, so a disposed editor raises nothing into
                // this element.
                Children.Remove(_editorElement);
                _editorElement.Dispose();
                _editorElement = null;
            }
        }

        private void RemovePlaceholderElement()
        {
            if (Children.Contains(_placeholderElement))
            {
                Children.Remove(_placeholderElement);
            }

            // The field is cleared even when the placeholder was not a child.
            _placeholderElement = null;
        }

        private void RemoveHeaderFormatElement()
        {
            Children.Remove(_headerFormatElement);
            _headerFormatElement = null;
        }

        private void RemoveTagElement(int tagIndex)
        {
            ElementList elements = Children;
            int tagElementIndex = GetExistingTagElementIndexByTagIndex(tagIndex);
            if (tagElementIndex < elements.Count)
            {
                Children.RemoveAt(tagElementIndex);
            }
        }

        private void ReplaceTagElement(int tagIndex, string tagText)
        {
            ElementList elements = Children;
            // If that child position holds the editor rather than a chip, the edited tag has been
            // replaced: the editor is dropped and a chip takes its place.
            int tagElementIndex = GetNewTagElementIndexByTagIndex(tagIndex);
            TagElement tagElement = elements[tagElementIndex] as TagElement;
            if (tagElement != null)
            {
                tagElement.Text = tagText;
            }
            else
            {
                RemoveEditorElement();
                elements.Insert(tagElementIndex, CreateTagElement(tagText, _tagEditorViewModel.ShowRemoveButton));
            }
        }

        private void ReplaceTagElements(string[] tagTexts)
        {
            RemoveAllTagElements();
            ElementList elements = Children;
            for (int i = 0; i < tagTexts.Length; i++)
            {
                // Chips go to positions 0..n-1, ahead of any remaining editor or placeholder.
                elements.Insert(i, CreateTagElement(tagTexts[i], _tagEditorViewModel.ShowRemoveButton));
            }
        }

        private void ReplaceTagElementWithEditorElement(int tagIndex)
        {
            ElementList elements = Children;
            int tagElementIndex = GetNewTagElementIndexByTagIndex(tagIndex);
            TagElement tagElement = elements[tagElementIndex] as TagElement;
            if (tagElement != null)
            {
                string tagText = tagElement.Text;
                // Kept so RestoreEditorText can put the original text back.
                _savedEditorText = tagText;
                elements.Remove(tagElement);
                CreateEditorElement(tagText);
                elements.Insert(tagElementIndex, _editorElement);
            }
        }

        private void SetEditingTagIndex(int tagElementIndex)
        {
            int tagIndex = GetTagIndexByTagElementIndex(tagElementIndex);
            _tagEditorViewModel.EditingTagIndex = tagIndex;
        }

        private void TextAndEditorToTags(string text)
        {
            string[] tags = text.Split(new string[] { Separator }, StringSplitOptions.RemoveEmptyEntries);

            // A trailing separator means every piece is a complete tag. Otherwise the last piece
            // stays in the editor: "a,b,c" gives tags [a,b] and editor text "c".
            if (text.EndsWith(Separator))
            {
                _tagEditorViewModel.ResetTags(tags);
                if (_editorElement != null)
                {
                    _editorElement.Text = string.Empty;
                }
            }
            else
            {
                string tag = string.Empty;
                if (tags.Length != 0)
                {
                    tag = tags[tags.Length - 1];
                    Array.Resize(ref tags, tags.Length - 1);
                }

                // The reset is marked so the view model raises no text-changed notice, since
                // setting the editor's text below produces the final change.
                _tagEditorViewModel.DontFireTextChangedEvent = true;
                _tagEditorViewModel.ResetTags(tags);
                _tagEditorViewModel.DontFireTextChangedEvent = false;
                if (_editorElement == null)
                {
                    _tagEditorViewModel.AddingTagIndex = 0;
                }

                _editorElement.Text = tag;
            }
        }

        /// <summary>
        /// Joins tags with separators and splices in the editor text. The editor replaces the
        /// edited tag, or is inserted before the tag at AddingTagIndex, or is appended when that
        /// index equals the count. Example: tags [a,b], AddingTagIndex 1, editor "x" and "," give
        /// "a,x,b,". An empty edited tag adds nothing, not even a separator.
        /// </summary>
        private string TagsAndEditorToText()
        {
            string[] tags = _tagEditorViewModel.Tags;
            string text = string.Empty;
            for (int i = 0; i < tags.Length; i++)
            {
                string tag = string.Empty;
                if (i == _tagEditorViewModel.EditingTagIndex)
                {
                    if (_editorElement != null)
                    {
                        tag = _editorElement.Text;
                    }
                }
                else
                {
                    if (i == _tagEditorViewModel.AddingTagIndex)
                    {
                        if (_editorElement != null)
                        {
                            tag += _editorElement.Text;
                        }

                        if (!string.IsNullOrEmpty(tag))
                        {
                            tag += Separator;
                        }

                        tag += tags[i];
                    }
                    else
                    {
                        tag = tags[i];
                    }
                }

                text += tag;
                if (!string.IsNullOrEmpty(tag))
                {
                    text += Separator;
                }
            }

            if (tags.Length == _tagEditorViewModel.AddingTagIndex)
            {
                if (_editorElement != null)
                {
                    // The appended editor text gets no trailing separator, so it still reads as
                    // unfinished.
                    text += _editorElement.Text;
                }
            }

            return text;
        }

        /// <summary>
        /// Every tag is followed by the separator: [a,b] gives "a,b,", and no tags give an empty
        /// string.
        /// </summary>
        private string TagsToText()
        {
            string[] tags = _tagEditorViewModel.Tags;
            string text = string.Empty;
            for (int i = 0; i < tags.Length; i++)
            {
                text += tags[i] + Separator;
            }

            return text;
        }

        /// <summary>
        /// Same rule as ProcessEditorTextChanged: an unfinished trailing piece is not a tag.
        /// </summary>
        private string[] TextToTags(string text)
        {
            string[] tags = text.Split(new string[] { Separator }, StringSplitOptions.RemoveEmptyEntries);
            if (!text.EndsWith(Separator) && tags.Length != 0)
            {
                Array.Resize(ref tags, tags.Length - 1);
            }

            return tags;
        }

        private void UpdateDisplayMode(DisplayMode displayMode)
        {
            // Switching to Tag mode rebuilds the chips from the view model. The parsed text only
            // supplies the unfinished last piece, which goes back into the editor.
            // UpdateTagElements may re-create the editor, so it is checked again before its text
            // is set.
            if (displayMode == DisplayMode.Tag)
            {
                if (_editorElement != null)
                {
                    string text = _editorElement.Text;
                    string[] tags = text.Split(new string[] { Separator }, StringSplitOptions.RemoveEmptyEntries);
                    if (text.EndsWith(Separator))
                    {
                        UpdateTagElements();
                        if (_editorElement != null)
                        {
                            _editorElement.Text = string.Empty;
                        }
                    }
                    else
                    {
                        string tag = string.Empty;
                        if (tags.Length != 0)
                        {
                            tag = tags[tags.Length - 1];
                            Array.Resize(ref tags, tags.Length - 1);
                        }

                        UpdateTagElements();
                        if (_editorElement != null)
                        {
                            _editorElement.Text = tag;
                        }
                    }

                    UpdateItemsCount(_tagEditorViewModel.Tags.Length);
                    if (_tagEditorViewModel.Tags.Length == 0)
                    {
                        UpdatePlaceholder(_tagEditorViewModel.Placeholder);
                    }
                }
            }
            else
            {
                // The text is composed before any chip or the editor is touched, because moving
                // the editor to child 0 may re-create it and lose its text.
                string formattedText = TagsAndEditorToText();
                if (_tagEditorViewModel.Tags.Length != 0)
                {
                    RemoveAllTagElements();
                    RemoveHeaderFormatElement();
                    _tagEditorViewModel.AddingTagIndex = 0;
                    if (_editorElement != null)
                    {
                        // TextChanged is suspended so that the switch does not reach the parent as
                        // a user edit.
                        _editorElement.UnSubscribeTextChangedEvent();
                        _editorElement.Text = formattedText;
                        _editorElement.SubscribeTextChangedEvent();
                    }

                    UpdateTagWrap(_tagEditorViewModel.TagWrap);
                    SetDirty(true);
                    Layout();
                }
                else
                {
                    // With no tags, -1 lets the placeholder show in Text mode.
                    _tagEditorViewModel.AddingTagIndex = -1;
                }
            }
        }

        private void UpdateTagElements()
        {
            RemoveHeaderFormatElement();
            ReplaceTagElements(_tagEditorViewModel.Tags);
            if (_tagEditorViewModel.Tags.Length != 0)
            {
                // Chips occupy positions 0..n-1, so AddingTagIndex n puts the editor right after
                // them.
                _tagEditorViewModel.AddingTagIndex = _tagEditorViewModel.Tags.Length;
            }
            else
            {
                ReplaceElementByFocus();
            }
        }

        private void ReplaceElementByFocus()
        {
            // Only with no tags: focus in the parent brings the editor and focuses it, otherwise
            // the placeholder is shown.
            if (_tagEditorViewModel.Tags.Length == 0)
            {
                if (HasParentControlFocus())
                {
                    _tagEditorViewModel.AddingTagIndex = 0;
                    SetTextboxFocus();
                }
                else
                {
                    _tagEditorViewModel.AddingTagIndex = -1;
                }
            }
        }

        private void UpdateTagText()
        {
            if (_editorElement != null)
            {
                // The editor's text is replaced by the tags joined with the current separator,
                // dropping any unfinished text.
                _editorElement.Text = TagsToText();
            }

            SetDirty(true);
            Layout();
        }

        private void UpdateHeaderFormat(string headerFormat)
        {
            if (_headerFormatElement != null)
            {
                // "{count}" in the format is replaced by the current tag count.
                _headerFormatElement.Text = headerFormat.Replace("{count}", _tagEditorViewModel.Tags.Length.ToString());
            }
        }

        private void UpdateItemsCount(int itemsCount)
        {
            UpdateMaxHeaderItemsAndItemsCount(MaxHeaderItems, itemsCount);
        }

        private void UpdateMaxHeaderItems(int maxHeaderItems)
        {
            UpdateMaxHeaderItemsAndItemsCount(maxHeaderItems, _tagEditorViewModel.Tags.Length);
        }

        private void UpdateMaxHeaderItemsAndItemsCount(int maxHeaderItems, int itemsCount)
        {
            if (DisplayMode == DisplayMode.Tag)
            {
                // A negative limit disables the header. Otherwise a count above the limit
                // collapses all chips into one header, e.g. limit 3, 5 tags and format "{count}
                // items" give "5 items". The header sits at child 0 with the editor at child 1,
                // and the editor's text is cleared.
                if (-1 < maxHeaderItems && maxHeaderItems < itemsCount)
                {
                    if (_headerFormatElement != null)
                    {
                        _headerFormatElement.Text = HeaderFormat.Replace("{count}", itemsCount.ToString());
                    }
                    else
                    {
                        RemoveAllTagElements();
                        CreateHeaderFormatElement(HeaderFormat.Replace("{count}", itemsCount.ToString()));
                        Children.Insert(0, _headerFormatElement);

                        _tagEditorViewModel.AddingTagIndex = 1;
                    }

                    _editorElement.Text = string.Empty;
                }
                else
                {
                    // Falling back under the limit rebuilds the chips and removes the header.
                    if (_headerFormatElement != null)
                    {
                        UpdateTagElements();
                    }
                }
            }
        }

        private void UpdatePlaceholder(string placeholder)
        {
            if (_placeholderElement != null)
            {
                _placeholderElement.Text = placeholder;
            }
        }

        private void UpdateShowRemoveButton(bool showRemoveButton)
        {
            foreach (object e in Children)
            {
                TagElement tagElement = e as TagElement;
                if (tagElement != null)
                {
                    // Existing chips are updated in place; new chips read the setting when
                    // created.
                    tagElement.ShowRemoveButton = showRemoveButton;
                }
            }
        }

        private void UpdateTagWrap(bool tagWrap)
        {
            // Wrapping applies to both the panel's layout and the editor.
            Wrap = tagWrap;

            if (_editorElement != null)
            {
                _editorElement.UpdateTagWrap(tagWrap);
            }
        }

        private void CloseAutoSuggestDropDownForm()
        {
            // Hands the view model an auto-completing request marked as cancelled.
            AutoCompletingEventArgs e = new AutoCompletingEventArgs();
            e.Cancel = true;
            _tagEditorViewModel.HandleAutoCompleting(e);
        }

        #endregion Utils
    }
}
