/*
 * A WPF tag control that shows its value through a content presenter and swaps in a text editor
 * for in-place editing. A double-click enters edit mode when both editable flags are true. Enter,
 * Escape and losing focus leave edit mode, and ContentUpdating lets listeners veto a changed
 * value. The IsInEditMode change callback copies the editor text into Content when edit mode ends,
 * then switches which template part is shown. The parts are found in OnApplyTemplate, so the
 * editor-based members need the template applied first.
 */
namespace BELVIVAN.Input
{
    [System.ComponentModel.LicenseProviderAttribute]
    [System.Windows.TemplatePart(Name = "Content", Type = typeof(System.Windows.Controls.ContentPresenter))] 
    [System.Windows.TemplatePart(Name = "Editor", Type = typeof(C1TextBoxBase))] 
    [System.Windows.TemplatePart(Name = "Remove", Type = typeof(System.Windows.Controls.Button))] 
    public class C1Tag : System.Windows.Controls.ContentControl
    {
        /// <summary>
        /// Setting this from true to false commits the editor text to Content through
        /// OnIsInEditModeChanged, so every way out of edit mode is also a commit.
        /// </summary>
        public bool IsInEditMode
        {
            get
            {
                return (bool) GetValue(IsInEditModeProperty);
            }
            set
            {
                SetValue(IsInEditModeProperty, value);
            }
        }
        /// <summary>
        /// No default is given, so the property starts as false and the tag starts out showing its
        /// content.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsInEditModeProperty = 
            System.Windows.DependencyProperty.Register("IsInEditMode", typeof(bool), typeof(BELVIVAN.Input.C1Tag), new System.Windows.PropertyMetadata(new System.Windows.PropertyChangedCallback(OnIsInEditModePropertyChanged)));

        private static void OnIsInEditModePropertyChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // The callback is registered with C1Tag as owner, so d is expected to be a C1Tag
            // instance here.
            var c1Tag = (d as BELVIVAN.Input.C1Tag);
            var oldValue = (bool)e.OldValue;
            c1Tag.OnIsInEditModeChanged(oldValue);
        }

        /// <summary>
        /// Double-clicking enters edit mode only when this and IsTagEditable are both true.
        /// </summary>
        public bool IsEditable
        {
            get
            {
                return (bool) GetValue(IsEditableProperty);
            }
            set
            {
                SetValue(IsEditableProperty, value);
            }
        }
        /// <summary>
        /// Defaults to true, so a new tag can be edited until a caller turns this off.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsEditableProperty = 
            System.Windows.DependencyProperty.Register("IsEditable", typeof(bool), typeof(BELVIVAN.Input.C1Tag), new System.Windows.PropertyMetadata(true, new System.Windows.PropertyChangedCallback(OnIsEditablePropertyChanged)));

        private static void OnIsEditablePropertyChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            var c1Tag = (d as BELVIVAN.Input.C1Tag);
            var oldValue = (bool)e.OldValue;
            c1Tag.OnIsEditableChanged(oldValue);
        }

        public bool IsTagEditable
        {
            get
            {
                return (bool) GetValue(IsTagEditableProperty);
            }
            set
            {
                SetValue(IsTagEditableProperty, value);
            }
        }
        /// <summary>
        /// Defaults to true, and a change ends any current edit the same way IsEditable does.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsTagEditableProperty = 
            System.Windows.DependencyProperty.Register("IsTagEditable", typeof(bool), typeof(BELVIVAN.Input.C1Tag), new System.Windows.PropertyMetadata(true, new System.Windows.PropertyChangedCallback(OnIsTagEditablePropertyChanged)));



        private static void OnIsTagEditablePropertyChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            var c1Tag = (d as BELVIVAN.Input.C1Tag);
            var oldValue = (bool)e.OldValue;
            c1Tag.OnIsTagEditableChanged(oldValue);
        }

        /// <summary>
        /// Set only while SetAppendText writes to the editor, so Editor_TextChanged skips raising
        /// TagEdited for that write.
        /// </summary>
        bool _settingAppendText;
        /// <summary>
        /// Caret position recorded at the last SelectionChanged of the editor, which IsDeletingText
        /// compares with the current one.
        /// </summary>
        int _prevSelectionStart;
        /// <summary>
        /// Becomes true in OnApplyTemplate and goes back to false if any required part was missing.
        /// </summary>
        internal bool _isLoaded;
        internal System.Windows.Controls.ContentPresenter _elementContent;
        internal const string ContentElementName = "Content";
        internal C1TextBoxBase _elementEditor;
        internal const string EditorElementName = "Editor";
        internal System.Windows.Controls.Button _elementRemove;
        internal const string RemoveElementName = "Remove";
        
        /// <summary>
        /// An old value of true means edit mode is ending, so the typed text becomes the new
        /// Content before the visual state refreshes.
        /// </summary>
        private void OnIsInEditModeChanged(bool oldValue)
        {
            if (oldValue)
            {
                Content = _elementEditor.Text;
            }
            UpdateVisualState();
        }

        /// <summary>
        /// Leaving edit mode here commits whatever is in the editor, through OnIsInEditModeChanged.
        /// </summary>
        private void OnIsEditableChanged(bool oldValue)
        {
            if (IsInEditMode)
            {
                IsInEditMode = false;
            }
        }

        private void OnIsTagEditableChanged(bool oldValue)
        {
            if (IsInEditMode)
            {
                IsInEditMode = false;
            }
        }

        /// <summary>
        /// Update visual state
        /// </summary>
        protected internal void UpdateVisualState()
        {
            // Before the template is applied the parts are null, so the call does nothing and the
            // display only catches up at the next IsInEditMode change.
            if (_elementEditor == null || _elementContent == null)
            {
                return;
            }

            if (IsInEditMode)
            {
                _elementEditor.Opacity = 1.0;
                _elementEditor.IsTabStop = true;
                _elementEditor.IsHitTestVisible = true;
                _elementContent.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                // Outside edit mode the editor keeps its place in the layout at a near-zero
                // opacity and receives no input or tab focus, while the presenter shows the editor
                // text.
                _elementEditor.Opacity = 1.401298464324817e-45;
                _elementEditor.IsTabStop = false;
                _elementEditor.IsHitTestVisible = false;
                _elementContent.Visibility = System.Windows.Visibility.Visible;
                _elementContent.Content = _elementEditor.Text;
            }
        }

        /// <summary>
        /// Writes text and a selection without raising TagEdited; for example ("apple", 2, 3) shows
        /// "apple" with "ple" selected.
        /// </summary>
        internal void SetAppendText(string text, int start, int length)
        {
            _settingAppendText = true;
            _elementEditor.Text = text;
            _elementEditor.Select(start, length);
            _settingAppendText = false;
        }

        /// <summary>
        /// The new text reaches Content only if the tag was in edit mode, because setting
        /// IsInEditMode to a value it already has fires no change callback.
        /// </summary>
        internal void SetTextInternal(string text)
        {
            _elementEditor.Text = text;
            IsInEditMode = false;
        }

        internal string Text
        {
            get { return _elementEditor.Text; }
        }

        /// <summary>
        /// Equal positions count as deleting; for example a recorded start of 5 with a current
        /// start of 4 gives true, while 5 against 6 gives false.
        /// </summary>
        internal bool IsDeletingText()
        {
            return _prevSelectionStart >= _elementEditor.SelectionStart;
        }

        /// <summary>
        /// Unchanged text ends the edit without asking listeners. Changed text is offered through
        /// ContentUpdating, and a veto keeps editing after Enter but reverts the text when focus is
        /// lost.
        /// </summary>
        private void TagEditFinishing(bool onKeyEnter)
        {
            if (Text.Equals((string)Content))
            {
                IsInEditMode = false;
                OnEndEdit(this, new System.Windows.RoutedEventArgs());
                return;
            }
            var e = new System.ComponentModel.CancelEventArgs();
            OnContentUpdating(this, e);

            if (!e.Cancel)
            {
                IsInEditMode = false;
                OnEndEdit(this, new System.Windows.RoutedEventArgs());
            }
            else
            {
                if(onKeyEnter)
                {
                    _elementEditor.Focus();
                    _elementEditor.SelectAll();
                }
                else
                {
                    // The text is restored before edit mode is cleared, so the commit in
                    // OnIsInEditModeChanged writes the old value back; EndEdit is not raised on
                    // this path.
                    _elementEditor.Text = Content.ToString();
                    IsInEditMode = false;
                }
            }
        }
        private void OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Marks the press as handled so it does not bubble on to the tag's ancestors.
            e.Handled = true;
        }
        private void RemoveButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            OnRemoveButtonClicked(sender, e);
        }
        private void Editor_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (!_settingAppendText)
            {
                // Reports the full editor text after each change that SetAppendText did not make.
                OnTagEdited(this, new TagEditedEventArgs(_elementEditor.Text));
            }
        }
        private void Editor_SelectionChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            _prevSelectionStart = _elementEditor.SelectionStart;
        }
        /// <summary>
        /// Enters edit mode only from display mode with both flags set, puts the caret after the
        /// last character, then raises BeginEdit and consumes the double-click.
        /// </summary>
        private void OnMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!IsInEditMode && IsEditable && IsTagEditable)
            {
                IsInEditMode = true;
                _elementEditor.Focus();
                _elementEditor.SelectionStart = _elementEditor.Text.Length;
                OnBeginEdit(this, new System.Windows.RoutedEventArgs());
                e.Handled = true;
            }
        }
        private void OnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            switch (e.Key)
            {
                // Enter goes through the same veto path as focus loss, but a vetoed value keeps
                // the editor focused with all text selected.
                case System.Windows.Input.Key.Enter:
                    TagEditFinishing(true);
                    e.Handled = true;
                    break;
                case System.Windows.Input.Key.Escape:
                    // Restoring the editor from Content first makes the commit that follows write
                    // back the unchanged value, which discards the typed text.
                    _elementEditor.Text = Content.ToString();
                    IsInEditMode = false;
                    e.Handled = true;
                    break;
            }
        }
        private void OnLostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            // Focus changes outside edit mode have nothing to commit.
            if (!IsInEditMode)
            {
                return;
            }
            TagEditFinishing(false);
        }

        internal event System.Windows.RoutedEventHandler BeginEdit;
        private void OnBeginEdit(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.BeginEdit != null)
            {
                BeginEdit(this, e);
            }
        }
        /// <summary>
        /// Raised only when the editor text differs from Content; a handler that sets Cancel
        /// rejects the new text.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.CancelEventArgs> ContentUpdating;

        protected virtual void OnContentUpdating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.ContentUpdating != null)
            {
                ContentUpdating(sender, e);
            }
        }
        /// <summary>
        /// Raised after a committed or unchanged edit, but not when a vetoed edit is reverted on
        /// focus loss.
        /// </summary>
        internal event System.Windows.RoutedEventHandler EndEdit;
        private void OnEndEdit(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.EndEdit != null)
            {
                EndEdit(this, e);
            }
        }
        public event System.Windows.RoutedEventHandler RemoveButtonClicked;

        protected virtual void OnRemoveButtonClicked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.RemoveButtonClicked != null)
            {
                RemoveButtonClicked(this, e);
            }
        }
        public event TagEditedEventHandler TagEdited;

        protected virtual void OnTagEdited(object sender, TagEditedEventArgs e)
        {
            if (this.TagEdited != null)
            {
                TagEdited(this, e);
            }
        }
       
        /// <summary>
        /// Static constructor for the C1Tag class.
        /// </summary>
        static C1Tag()
        {
            // Points the default style key at C1Tag, so the theme style for this type provides the
            // template with its three named parts.
            System.Windows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(BELVIVAN.Input.C1Tag), new System.Windows.FrameworkPropertyMetadata(typeof(BELVIVAN.Input.C1Tag)));
        }
        /// <summary>
        /// Sets the default values for custom seeting and methods for class.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            // Runs the licensing call from the constructor, before any input handlers are
            // attached.
            C1.Util.Licensing.LicenseHelper.License(typeof(BELVIVAN.Input.C1Tag), this);
            
            // Registered for events already marked handled, so Enter and Escape still reach
            // OnKeyDown after the editor has handled the key.
            AddHandler(System.Windows.UIElement.PreviewKeyDownEvent, new System.Windows.Input.KeyEventHandler(OnKeyDown), true);
            MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(OnMouseLeftButtonDown);
            MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(OnMouseDoubleClick);
            LostFocus += new System.Windows.RoutedEventHandler(OnLostFocus);
        }


        /// <summary>
        /// Initializes the Remove part of the C1Tag instance.
        /// </summary>
        private void InitializeRemovePart()
        {
            _elementRemove.Click += new System.Windows.RoutedEventHandler(RemoveButton_Click);
        }


        /// <summary>
        /// Initializes the Editor part of the C1Tag instance.
        /// </summary>
        private void InitializeEditorPart()
        {
            _elementEditor.TextChanged += new System.Windows.Controls.TextChangedEventHandler(Editor_TextChanged);
            _elementEditor.SelectionChanged += new System.Windows.RoutedEventHandler(Editor_SelectionChanged);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="C1Tag"/> class.
        /// </summary>
        public C1Tag()
        {
            SetCustomDefaultValues();
        }
        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call 
        /// System.Windows.Controls.Control.ApplyTemplate(). In simplest terms, this means the method is 
        /// called just before a UI element displays in an application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Each required part lookup below can add a message to this string, and all three
            // lookups are checked together at the end.
            string errors = string.Empty;
            base.OnApplyTemplate();
            _isLoaded = true;
            _elementContent = GetTemplateChild<System.Windows.Controls.ContentPresenter>(ContentElementName, true, ref errors);
            _elementEditor = GetTemplateChild<C1TextBoxBase>(EditorElementName, true, ref errors);
            if (_elementEditor != null)
            {
                // The editor handlers are attached only when the part was found with the expected
                // type.
                InitializeEditorPart();
            }
            _elementRemove = GetTemplateChild<System.Windows.Controls.Button>(RemoveElementName, true, ref errors);
            if (_elementRemove != null)
            {
                InitializeRemovePart();
            }

            // When a part is missing, the tag stays marked as not loaded. It returns quietly if
            // there is no template or in design mode, and otherwise throws with the collected
            // messages. Handlers already attached to the parts that were found stay attached.
            if(!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;
                if (Template == null)
                {
                    return;
                }

                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new System.InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1Tag.\nDetails: {0}", errors));
                }	
            }
        }

        T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            // The named part is checked against the expected type by
            // ApplyTemplateHelper.VerifyTemplateChild, which can add to errors. The as cast
            // returns null for a part of another type.
            var retVal = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, retVal, required, ref errors);
            return retVal as T;
        }

        static T GetTemplateChildResource<T>(System.Windows.FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            // Looks the value up in the root element's resource dictionary by key and verifies it
            // the same way as a template part.
            var retVal = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, retVal, required, ref errors);
            return retVal as T;
        }

        static System.Windows.Media.Animation.Storyboard GetTemplateChildResource(System.Windows.FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            // Shorthand for fetching a Storyboard resource through the generic lookup.
            return GetTemplateChildResource<System.Windows.Media.Animation.Storyboard>(root, resourceName, required, ref errors);
        }


    }

}
