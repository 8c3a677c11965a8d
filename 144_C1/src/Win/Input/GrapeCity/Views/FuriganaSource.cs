/*
 * Turns edits of a host text control into change notifications for the furigana service. A
 * TextChangedTracker holds a snapshot taken before each user action and is updated on every
 * TextChanged; ProcessTextChanged reports the difference through TextSourceChanged and then takes
 * a fresh snapshot. While an IME composition is active, the report is held back by a flag. It is
 * released on the next key-up, on the next composition change, or, for one specific IME, when the
 * composition window closes, so a composed phrase is reported as one edit that can be matched with
 * the IME's reading segments. Subclasses only supply the selection: directly for TextBox, by
 * reflection for other editors.
 */
namespace C1.Win.Input.GrapeCity.Views
{
    using System;
    using System.Text;
    using System.Windows.Forms;
    using Platform;

    internal abstract class BaseFuriganaSource : IFuriganaSource
    {
        /// <summary>
        /// Created by Initiate and replaced by each StartTrackTextChanged; TrackTextChanged and
        /// ProcessTextChanged assume it exists.
        /// </summary>
        protected TextChangedTracker _textChangedTracker;
        protected Control _hostControl;
        /// <summary>
        /// True while a composition change is pending. TextChanged then only updates the tracker,
        /// and the accumulated change is reported later by KeyUp, by the next CompositionChanged
        /// or, for one IME, by the composition window closing.
        /// </summary>
        private bool _ignoreTextChanged = false;
        private Framework.Input.Ime _ime;
        /// <summary>
        /// The sentence descriptor captured at the last composition change while the control had
        /// focus. It is cleared by StartEditing, by EndEditing, by IME activation or deactivation,
        /// and at each composition change.
        /// </summary>
        private SentenceDescriptor _lastImeSentenceDescriptor = null;

        protected BaseFuriganaSource(Control control)
        {
            _hostControl = control;
            WireEvents();
        }

        private Framework.Input.Ime Ime
        {
            get
            {
                return _ime;
            }
            // Handlers move from the old IME to the new one, so events from a replaced IME no
            // longer reach this source.
            set
            {
                if (_ime != null)
                {
                    // 删除事件监听
                    _ime.CompositionWindow.CompositionChanged -= CompositionWindow_CompositionChanged;
                    _ime.CompositionWindow.Closed -= CompositionWindow_Closed;
                    _ime.Activated -= _ime_Activated;
                    _ime.Deactivated -= _ime_Deactivated;
                }

                _ime = value;

                if (_ime != null)
                {
                    // 增加事件监听
                    _ime.CompositionWindow.CompositionChanged += CompositionWindow_CompositionChanged;
                    _ime.CompositionWindow.Closed += CompositionWindow_Closed;
                    _ime.Activated += _ime_Activated;
                    _ime.Deactivated += _ime_Deactivated;
                }
            }
        }

        protected virtual string Text
        {
            get { return _hostControl.Text; }
        }

        protected abstract int SelectionStart
        {
            get;
        }

        protected abstract int SelectionLength
        {
            get;
        }

        public string TextSource
        {
            get { return _hostControl.Text; }
        }

        public Control Target
        {
            get { return _hostControl; }
        }

        /// <summary>
        /// Returns IME segments only while the control has focus, and only when they are non-empty
        /// and their Text equals the tracker's inserted text exactly. The descriptor saved at the
        /// last composition change is tried before the IME is asked for its current one. Otherwise
        /// the result is null, and the service splits the inserted text itself.
        /// </summary>
        public FuriganaSegments PreferredFuriganaSegments
        {
            get
            {
                if (_hostControl.Focused)
                {
                    string text = _textChangedTracker.ChangedNewText;
                    SentenceDescriptor sentence = _lastImeSentenceDescriptor;
                    FuriganaSegments segments = null;
                    // determine sentence which is last setted.
                    if (sentence != null)
                    {
                        segments = FuriganaHelper.GetImePreferredFuriganaSegments(sentence);
                        if (segments != null)
                        {
                            if (segments.Count > 0)
                            {
                                if (segments.Text == text)
                                {
                                    return segments;
                                }
                            }
                        }
                    }
                    sentence = null;
                    // determine sentence base on ime sentence string. 
                    sentence = FuriganaHelper.GetImeCurrentSentenceDescriptor(Ime);
                    if (sentence != null)
                    {
                        segments = FuriganaHelper.GetImePreferredFuriganaSegments(sentence);
                        if (segments != null)
                        {
                            if (segments.Count > 0)
                            {
                                if (segments.Text == text)
                                {
                                    return segments;
                                }
                            }
                        }
                    }
                }

                /*
                * 控件焦点离开后，获取假名将为空字符串或者和控件的文本和假名不一致。
                * 
                * 获得假名时可能会遇到下面几种问题
                * 1、文本的全部或部分被标记为 composing 状态
                * 2、某些标点符号会分割会话的范围
                * 3、输入英文后会转换其为待输入状态，然后再撤消输入
                * 
                * 除开使用假名候选列表中的值，标点符号需要特殊处理
                * 如果文本编辑模式为 Direct ，每输入一个字母，则这个字母会被保存到一个会话中
                * 否则将会自动插入空格，将每个输入的字母分割到不同的会话中
                */
                return null;
            }
        }

        public event EventHandler<TextSourceChangedEventArgs> TextSourceChanged;

        #region public method

        protected virtual void OnTextSourceChanged(TextSourceChangedEventArgs args)
        {
            if (TextSourceChanged != null)
            {
                TextSourceChanged(this, args);
            }
        }

        /// <summary>
        /// Clears the saved descriptor, so a sentence from an earlier editing session cannot be
        /// matched against new text.
        /// </summary>
        public void StartEditing(Framework.Input.Ime ime)
        {
            Ime = ime;
            _lastImeSentenceDescriptor = null;
        }

        public void EndEditing()
        {
            Ime = null;
            _lastImeSentenceDescriptor = null;
        }

        /// <summary>
        /// Unlike StartEditing, this keeps the saved descriptor.
        /// </summary>
        public void UpdateImeDevice(Framework.Input.Ime imeDevice)
        {
            Ime = imeDevice;
        }

        /// <summary>
        /// Existing text is tracked from an empty snapshot to the full text with the caret at its
        /// end, so the whole text is reported as one change and the service's segments start out
        /// matching the control. Empty text raises nothing. Either way a fresh snapshot is taken at
        /// the end, so later edits are measured from here.
        /// </summary>
        public void Initiate()
        {
            if (!string.IsNullOrEmpty(Text))
            {
                _textChangedTracker = new TextChangedTracker(string.Empty, 0, 0);
                _textChangedTracker.Update(Text, Text.Length, 0);
                ProcessTextChanged();
            }
            StartTrackTextChanged();
        }
        #endregion

        #region event handler
        protected void _ime_Deactivated(object sender, EventArgs e)
        {
            _lastImeSentenceDescriptor = null;
        }

        protected void _ime_Activated(object sender, EventArgs e)
        {
            _lastImeSentenceDescriptor = null;
        }

        protected void _hostControl_MouseDown(object sender, MouseEventArgs e)
        {
            // With no IME attached, no snapshot is taken here, so the tracker keeps the one from
            // the last reported change.
            if (Ime == null)
            {
                return;
            }
            // Before mouse down operation causing selection change, 
            // when the ime is not editing, track text selection start.
            if (!Ime.IsEditing)
            {
                StartTrackTextChanged();
            }
        }

        protected void _hostControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (Ime == null)
            {
                return;
            }
            // Before key operation causing changing, 
            // when the ime is not editing, track text selection start.
            if (!Ime.IsEditing)
            {
                StartTrackTextChanged();
            }
        }

        /// <summary>
        /// Key-up releases a change that was held back during composition.
        /// </summary>
        protected void _hostControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (_ignoreTextChanged)
            {
                _ignoreTextChanged = false;
                ProcessTextChanged();
            }
        }

        /// <summary>
        /// The tracker is always updated so that it spans every edit since the snapshot, but the
        /// report is skipped while a composition is pending.
        /// </summary>
        protected virtual void _hostControl_TextChanged(object sender, EventArgs e)
        {
            TrackTextChanged();
            if (!_ignoreTextChanged)
            {
                ProcessTextChanged();
            }
        }


        /// <summary>
        /// Order matters here. Any held-back change is reported first, against the old snapshot,
        /// before a new snapshot is taken. Only then, if the control has focus, is reporting
        /// deferred again and the IME's current sentence saved for PreferredFuriganaSegments.
        /// </summary>
        protected void CompositionWindow_CompositionChanged(object sender, Framework.Input.Ime.ImeCompositionChangedEventArgs e)
        {
            _lastImeSentenceDescriptor = null;
            if (_ignoreTextChanged)
            {
                _ignoreTextChanged = false;
                ProcessTextChanged();
            }
            // 当宿主控件激活才进行比较
            if (_hostControl.Focused)
            {
                _ignoreTextChanged = true;
                StartTrackTextChanged();
                _lastImeSentenceDescriptor = FuriganaHelper.GetImeCurrentSentenceDescriptor(Ime);
            }
        }

        /// <summary>
        /// Acts only when GetShouldProcessCompositionWindowClose returns true. If the control has a
        /// window handle, the flush is queued with BeginInvoke and runs after the current message
        /// has been handled; without a handle it runs at once. The single null element passed is
        /// the argument for the one-parameter delegate.
        /// </summary>
        private void CompositionWindow_Closed(object sender, EventArgs e)
        {
            if (GetShouldProcessCompositionWindowClose())
            {
                if (Target.IsHandleCreated)
                {
                    Target.BeginInvoke(new Action<object>((o) =>
                    {
                        if (_ignoreTextChanged)
                        {
                            _ignoreTextChanged = false;
                            ProcessTextChanged();
                        }
                    }), new object[1]);
                }
                else
                {
                    if (_ignoreTextChanged)
                    {
                        _ignoreTextChanged = false;
                        ProcessTextChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Reads the description of the current thread's keyboard layout. The first
        /// ImmGetDescription call, made with no buffer, returns the needed length; one more
        /// character is added for the terminating null. The text is then checked for one marker
        /// string, ignoring case, and a layout with no description gives false.
        /// </summary>
        private bool GetShouldProcessCompositionWindowClose()
        {
            IntPtr defaultKeyboardLayout = UnsafeNativeMethods.GetKeyboardLayout(0);
            int length = UnsafeNativeMethods.ImmGetDescription(defaultKeyboardLayout, IntPtr.Zero, 0);
            if (length > 0)
            {
                // Sucessfull; 'length' returned
                length++; // increment for trailing '\0'                
                StringBuilder name = new StringBuilder(length);
                UnsafeNativeMethods.ImmGetDescription(defaultKeyboardLayout, name, length);
                string layout = name.ToString();
                if (!string.IsNullOrEmpty(layout))
                {
                    if (layout.IndexOf("ATOK", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        #region private method

        protected virtual void StartTrackTextChanged()
        {
            _textChangedTracker = new TextChangedTracker(Text, SelectionStart, SelectionLength);
        }

        protected virtual void TrackTextChanged()
        {
            _textChangedTracker.Update(Text, SelectionStart, SelectionLength);
        }

        /// <summary>
        /// Nothing is raised when the tracker reports no change. After raising, the snapshot is
        /// renewed, so the same change is never reported twice.
        /// </summary>
        protected void ProcessTextChanged()
        {
            if (_textChangedTracker.IsChanged)
            {
                TextSourceChangedEventArgs args = new TextSourceChangedEventArgs();
                args.OldTextSource = _textChangedTracker.OldText;
                args.NewTextSource = _textChangedTracker.NewText;
                args.ChangedPosition = _textChangedTracker.ChangedPosition;
                args.ChangedOffset = _textChangedTracker.ChangedOffset;
                args.ChangedOldText = _textChangedTracker.ChangedOldText;
                args.ChangedNewText = _textChangedTracker.ChangedNewText;
                OnTextSourceChanged(args);
                StartTrackTextChanged();
            }
        }
        #endregion

        #region IDisposable 成员

        /// <summary>
        /// Only the host control handlers are removed here; the IME handlers are detached
        /// separately when Ime is set to null, as EndEditing does.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            UnwireEvents();
        }

        #endregion

        /// <summary>
        /// Called from the base constructor, before any subclass constructor body has run.
        /// </summary>
        protected virtual void WireEvents()
        {
            _hostControl.TextChanged += _hostControl_TextChanged;
            _hostControl.KeyUp += _hostControl_KeyUp;
            _hostControl.KeyDown += _hostControl_KeyDown;
            _hostControl.MouseDown += _hostControl_MouseDown;
        }

        protected virtual void UnwireEvents()
        {
            _hostControl.TextChanged -= _hostControl_TextChanged;
            _hostControl.KeyUp -= _hostControl_KeyUp;
            _hostControl.KeyDown -= _hostControl_KeyDown;
            _hostControl.MouseDown -= _hostControl_MouseDown;
        }
    }

    internal class TextBoxFuriganaSource : BaseFuriganaSource
    {
        private TextBox _textbox;

        public TextBoxFuriganaSource(TextBox hostControl)
            : base(hostControl)
        {
            _textbox = hostControl;
        }

        /// <summary>
        /// The base constructor runs before _textbox is assigned, so if the selection is read in
        /// that window this falls back to casting Target.
        /// </summary>
        private TextBox TextBox
        {
            get
            {
                if (_textbox == null)
                {
                    _textbox = Target as TextBox;
                }
                return _textbox;
            }
        }

        protected override int SelectionStart
        {
            get
            {
                return TextBox.SelectionStart;
            }
        }

        protected override int SelectionLength
        {
            get
            {
                return TextBox.SelectionLength;
            }
        }
    }

    internal class GcTextBoxEditingControlFuriganaSource : BaseFuriganaSource
    {
        private Control _textbox;
        private System.Reflection.PropertyInfo _selectionStartPropertyInfo;
        private System.Reflection.PropertyInfo _selectionLengthPropertyInfo;

        /// <summary>
        /// Looks up public instance SelectionStart and SelectionLength properties of type int, and
        /// throws if either is missing or not an int. CreateFuriganaSource catches the exception
        /// and leaves the service without a source.
        /// </summary>
        public GcTextBoxEditingControlFuriganaSource(Control hostControl)
            : base(hostControl)
        {
            Type hostType = hostControl.GetType();

            _textbox = hostControl;
            System.Reflection.PropertyInfo currentSelectionStartPropertyInfo =
                hostType.GetProperty("SelectionStart", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Public);
            if (currentSelectionStartPropertyInfo != null &&
                currentSelectionStartPropertyInfo.PropertyType == typeof(int))
            {
                _selectionStartPropertyInfo = currentSelectionStartPropertyInfo;
            }
            else
            {
                throw new Exception("Can not get right property info from type.");
            }
            System.Reflection.PropertyInfo currentSelectionLengthPropertyInfo =
                hostType.GetProperty("SelectionLength", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Public);
            if (currentSelectionLengthPropertyInfo != null &&
                currentSelectionLengthPropertyInfo.PropertyType == typeof(int))
            {
                _selectionLengthPropertyInfo = currentSelectionLengthPropertyInfo;
            }
            else
            {
                throw new Exception("Can not get right property info from type.");
            }
        }
        /// <summary>
        /// Read through reflection on each access; any exception while reading gives 0.
        /// </summary>
        protected override int SelectionStart
        {
            get
            {
                int selectionStart = 0;
                if (_selectionStartPropertyInfo != null && _textbox != null)
                {
                    try
                    {
                        selectionStart = (int)_selectionStartPropertyInfo.GetValue(_textbox, null);
                    }
                    catch (Exception)
                    {
                        selectionStart = 0;
                    }
                }
                else
                {
                    return 0;
                }
                return selectionStart;
            }
        }

        protected override int SelectionLength
        {
            get
            {
                int selectionLength = 0;
                if (_selectionLengthPropertyInfo != null && _textbox != null)
                {
                    try
                    {
                        selectionLength = (int)_selectionLengthPropertyInfo.GetValue(_textbox, null);
                    }
                    catch (Exception)
                    {
                        selectionLength = 0;
                    }
                }
                else
                {
                    return 0;
                }
                return selectionLength;
            }
        }
    }
}
