/*
 * Drop-down editor base for one theme value in the theme tree. The actual value lives in a
 * ThemeTreeEditorLinkBase, and the editor mirrors it into the control's Value as a ThemeValueInfo.
 * User edits go back to the link through OnValueChanged. Text conversion runs through OnParsing
 * and OnFormatting, which call TextToValue and ValueToText; derived editors must override both
 * because the base versions throw. SetValue, SetRef, SetEmpty and the Link setter write to or read
 * from the link, then assign Value with _disableUpdateValue set, so OnValueChanged does not echo
 * that value back. Link writes hold _disableLeave so focus loss mid-update skips leave handling,
 * and ThemeValueChanged is raised after each write.
 */
using C1.Win.Input;
using C1.Win.Input.Formating;
using C1.Win.SuperTooltip;
using C1.Win.Themes;
using C1.Win.Themes.Utils;
using GardeRel.Classes;
using GardeRel.Controls.ThemeTree.ThemeBlocks;
using GardeRel.Controls.ThemeTree.ThemeBlocks.Controls;
using GardeRel.Designers;
using GardeRel.Studio;
using GardeRel.Utils;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

namespace GardeRel.Controls.ThemeTree.Editors
{
    public partial class ThemeTreeEditor : C1DropDownControl, IReferenceFilter
    {
        /// <summary>
        /// Pixel offsets for icon layout. GetValueStateImage uses c_RefIconIconOffset as the gap
        /// between the value-state icon and the bottom of the image area.
        /// </summary>
        public const int c_RefIconIconOffset = 2;
        public const int c_IconContentOffset = 2;
        public const int c_IconWidth = 20;

        private const bool c_DefAllowReference = true;

        /// <summary>
        /// Cached info last read from the link. OnParsing reuses it for unchanged input,
        /// OnValueChanged compares against it to skip redundant writes, and the value-state icon
        /// and tooltip are drawn from it.
        /// </summary>
        private ThemeValueInfo _themeValueInfo = null;
        private ThemeTreeEditorLinkBase _link = null;
        private bool _allowReference = c_DefAllowReference;
        /// <summary>
        /// True only while OnLeave runs the base leave logic, so IsValueValid then returns false
        /// without calling CheckValidationResult.
        /// </summary>
        private bool _disableCheckValidation = false;
        /// <summary>
        /// Set while Value is assigned from the link, so OnValueChanged does not write that same
        /// value back into the link.
        /// </summary>
        private bool _disableUpdateValue = false;
        private EventHandler _themeValueChanged = null;
        /// <summary>
        /// While true, OnLeave returns immediately; it is raised around every link write made by
        /// this class.
        /// </summary>
        private bool _disableLeave = false;
        private C1SuperTooltip _tooltip = null;
        /// <summary>
        /// Area last reported by GetHitTest; OnMouseMove changes the tooltip only when the area
        /// differs from this.
        /// </summary>
        private HitTestEx _hitTest = HitTestEx.None;
        /// <summary>
        /// Characters accepted for typing, extended by AddAllowedChars; it must be non-null before
        /// AddAllowedChars runs, since IndexOf is called on it.
        /// </summary>
        protected string m_AllowedChars;
        /// <summary>
        /// When true, the drop-down button's visibility follows AllowReference.
        /// </summary>
        protected bool _isOnlyReferenceDropdown = false;

        /// <summary>
        /// Shows the drop-down button and a delete button. Display, edit and parse formats are set
        /// to UseEvent so all text conversion goes through OnFormatting and OnParsing, with
        /// ThemeValueInfo as the data type.
        /// </summary>
        public ThemeTreeEditor()
        {
            this.ButtonsSettings.DropDownButton.Visible = true;
            this.ButtonsSettings.CustomButton.Visible = true;
            this.ButtonsSettings.CustomButton.Image = DesignerData.GetImage16x16("SmallDelete.png");
            DisplayFormat.FormatType = FormatType.UseEvent;
            EditFormat.FormatType = FormatType.UseEvent;
            ParseInfo.FormatType = FormatType.UseEvent;
            DataType = typeof(ThemeValueInfo);

        }

        /// <summary>
        /// The delete button clears the value through the parent grid; any exception, including the
        /// one raised when the parent is not a ThemeFlexGrid, is swallowed and the click does
        /// nothing.
        /// </summary>
        protected override void OnCustomButtonClick(EventArgs e)
        {
            try
            {
                (Parent as ThemeFlexGrid).ClearValue();
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Applies the designer theme to the drop-down form once the control exists; editors whose
        /// drop-down is not a ThemeTreeDropDownForm are left unthemed.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            ThemeTreeDropDownForm dropDownForm = this.Control as ThemeTreeDropDownForm;
            if (dropDownForm == null)
                return;

            C1ThemeController.ApplyThemeToControlTree(dropDownForm, DesignerData.DesignerTheme);
        }

        /// <summary>
        /// Appends each character of s in lower case, upper case or both, skipping any already
        /// present. Example: m_AllowedChars "a", s "Ab", both flags set: 'A' adds only "A", then
        /// 'b' adds "b" and "B", giving "aAbB".
        /// </summary>
        protected void AddAllowedChars(string s, bool lowerCase, bool upperCase)
        {
            for (int i = 0; i < s.Length; i++)
            {
                if (lowerCase)
                {
                    char c = char.ToLower(s[i]);
                    if (m_AllowedChars.IndexOf(c) == -1)
                        m_AllowedChars += c;
                }
                if (upperCase)
                {
                    char c = char.ToUpper(s[i]);
                    if (m_AllowedChars.IndexOf(c) == -1)
                        m_AllowedChars += c;
                }
            }
        }
        protected void AddAllowedChars(string s)
        {
            AddAllowedChars(s, true, true);
        }

        /// <summary>
        /// The base version only clears the tooltip; derived editors override it to show their own
        /// content when the mouse is inside the control.
        /// </summary>
        protected virtual void UpdateTooltip()
        {
            if (_tooltip != null)
            {
                _tooltip.Images.Clear();
                _tooltip.SetToolTip(this, null);
            }
        }

        /// <summary>
        /// The tooltip is created lazily by the Tooltip property, so it is disposed here only if it
        /// was ever used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (_tooltip != null)
            {
                _tooltip.Dispose();
                _tooltip = null;
            }
        }

        protected virtual void OnThemeValueChanged()
        {
            if (_themeValueChanged != null)
                _themeValueChanged(this, EventArgs.Empty);
        }

        protected virtual void OnLinkChanged()
        {
        }

        /// <summary>
        /// Must be overridden: read args.Text, set Value or EmptyValue and return true, or set
        /// ErrorMessage and return false.
        /// </summary>
        protected virtual bool TextToValue(ref TextToValueArgs e)
        {
            throw new Exception("TextToValue() should be overridden in derived class.");
        }
        /// <summary>
        /// With text input suppressed, parsing always fails with a null value. Otherwise empty
        /// input becomes ThemeValueInfo.NoValue. A value equal to the cached one reuses the cached
        /// instance instead of a new constant ThemeValueInfo. A failed parse passes the derived
        /// error message to the parse info.
        /// </summary>
        protected override void OnParsing(ParseEventArgs e)
        {
            if (SuppressTextInput)
            {
                e.Value = null;
                e.Succeeded = false;
                base.OnParsing(e);
                return;
            }
            TextToValueArgs args = new TextToValueArgs(e.Text);
            if (TextToValue(ref args))
            {
                if (args.EmptyValue)
                {
                    e.Value = ThemeValueInfo.NoValue;
                }
                else
                {
                    if (_themeValueInfo != null && _themeValueInfo.HasValue && C1.Win.Themes.Utils.Utils.IsEqual(args.Value, _themeValueInfo.Value))
                        e.Value = _themeValueInfo;
                    else
                        e.Value = new ThemeValueInfo(args.Value);
                }
                e.Succeeded = true;
            }
            else
            {
                e.Succeeded = false;
                e.ParseInfo.ErrorMessage = args.ErrorMessage;
            }
            base.OnParsing(e);
        }

        /// <summary>
        /// Must be overridden to set args.Text from args.Value for the given format target.
        /// </summary>
        protected virtual void ValueToText(ref ValueToTextArgs e)
        {
            throw new Exception("ValueToText() should be overridden in derived class.");
        }
        /// <summary>
        /// Null or value-less infos format as empty text; otherwise the derived ValueToText
        /// supplies it. Succeeded is set first and never cleared, so formatting never reports an
        /// error.
        /// </summary>
        protected override void OnFormatting(FormatEventArgs e)
        {
            e.Succeeded = true;
            ThemeValueInfo info = e.Value as ThemeValueInfo;
            if (info is null)
            {
                e.Text = string.Empty;
            }
            else
            {
                if (!info.HasValue)
                {
                    e.Text = string.Empty;
                }
                else
                {
                    ValueToTextArgs args = new ValueToTextArgs(info.Value, e.Target);
                    ValueToText(ref args);
                    e.Text = args.Text;
                }
            }
            base.OnFormatting(e);
        }

        /// <summary>
        /// Writes a changed Value into the link unless the change came from the link itself or
        /// UpdateEditorValueOnValueChanged is false. Each case returns early when the cache already
        /// matches: an equal constant, an empty input when the cache is NoValue, Default or a
        /// default reference, or a reference to the same item. After a real write the cache is
        /// reloaded and ThemeValueChanged fires. The cache must be set when a link is present.
        /// </summary>
        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            if (UpdateEditorValueOnValueChanged && !_disableUpdateValue)
            {
                if (_link != null)
                {
                    ThemeValueInfo info = Value as ThemeValueInfo;
                    if (info != null)
                    {
                        _disableLeave = true;
                        try
                        {
                            switch (info.ValueType)
                            {
                                case ThemeValueType.Const:
                                    if (_themeValueInfo.ValueType == ThemeValueType.Const &&
                                        C1.Win.Themes.Utils.Utils.IsEqual(_themeValueInfo.Value, info.Value))
                                    {
                                        return;
                                    }
                                    _link.SetValue(info.Value);
                                    break;
                                case ThemeValueType.NoValue:
                                    // Clearing is skipped when the cached value is already empty,
                                    // default or a default reference, so no write happens.
                                    if (_themeValueInfo.ValueType == ThemeValueType.NoValue ||
                                        _themeValueInfo.ValueType == ThemeValueType.Default ||
                                        (_themeValueInfo.ValueType == ThemeValueType.Ref && _themeValueInfo.RefType == RefType.Default)
                                       )
                                    {
                                        return;
                                    }
                                    _link.SetEmpty();
                                    break;
                                case ThemeValueType.Ref:
                                    if (_themeValueInfo.ValueType == ThemeValueType.Ref && _themeValueInfo.Ref == info.Ref)
                                    {
                                        return;
                                    }
                                    _link.SetRef(info.Ref);
                                    break;
                                // Other value types are never written to the link, and no change
                                // event is raised.
                                default:
                                    {
                                        return;
                                    }
                            }
                            // The cache is reloaded from the link rather than taken from info, so
                            // it holds what the link actually stores after the write.
                            _themeValueInfo = _link.GetValueInfo();
                            OnThemeValueChanged();
                        }
                        finally
                        {
                            _disableLeave = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// During link writes leave handling is skipped entirely. Otherwise the base leave runs
        /// with validation reporting off, so IsValueValid fails silently instead of calling
        /// CheckValidationResult.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            if (_disableLeave)
                return;

            _disableCheckValidation = true;
            try
            {
                base.OnLeave(e);
            }
            finally
            {
                _disableCheckValidation = false;
            }
        }

        /// <summary>
        /// With text input suppressed, every typed character is swallowed before the base sees it.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (SuppressTextInput)
            {
                e.Handled = true;
                return;
            }
            base.OnKeyPress(e);
        }
        /// <summary>
        /// With text input suppressed, Delete goes to the base handler and is then marked handled;
        /// other keys still reach the base at the end. Without suppression, Enter commits the typed
        /// text before the base handles it.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (SuppressTextInput)
            {
                if (e.KeyData == Keys.Delete)
                {
                    base.OnKeyDown(e);
                    e.Handled = true;
                    return;
                }
            }
            else
            {
                if (e.KeyData == Keys.Enter)
                {
                    UpdateValueWithCurrentText();
                }
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Puts the icon at the bottom-left of imageAreaBounds, one pixel in from the left and
        /// c_RefIconIconOffset above the bottom. Example: X 10, Bottom 30 and a 16x16 image size
        /// give a rectangle at (11, 12). Returns None when the icon is hidden, nothing is cached,
        /// or there is no image.
        /// </summary>
        protected ValueStateImage GetValueStateImage(Rectangle imageAreaBounds)
        {
            if (!ShowValueStateIcon)
                return ValueStateImage.None;

            if (_themeValueInfo == null)
                return ValueStateImage.None;
            Image img;
            string desc;
            _themeValueInfo.GetValueStateInfo(out img, out desc);
            if (img == null)
                return ValueStateImage.None;

            return new ValueStateImage(
                                  new Rectangle(imageAreaBounds.X + 1,
                                  imageAreaBounds.Bottom - c_RefIconIconOffset - DesignerData.c_ValueStateImageSize.Height,
                                  DesignerData.c_ValueStateImageSize.Width, DesignerData.c_ValueStateImageSize.Height),
                              img,
                              desc);

        }

        /// <summary>
        /// The base treats the whole control as the icon area whenever the icon is shown; derived
        /// editors can narrow this by mouse position.
        /// </summary>
        protected virtual HitTestEx GetHitTest(MouseEventArgs e)
        {
            if (!ShowValueStateIcon)
                return HitTestEx.Inside;
            return HitTestEx.ValueStateIcon;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            _hitTest = HitTestEx.None;
        }

        /// <summary>
        /// The tooltip is reset only when the hit area changes, not on every move. The icon area
        /// shows the value-state tooltip from the cache, Inside defers to UpdateTooltip, and None
        /// clears it.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            HitTestEx hitTest = GetHitTest(e);
            if (hitTest != _hitTest)
            {
                _hitTest = hitTest;
                switch (_hitTest)
                {
                    case HitTestEx.ValueStateIcon:
                        {
                            if (_themeValueInfo != null)
                            {
                                Image img;
                                string desc;
                                _themeValueInfo.GetValueStateInfo(out img, out desc);
                                Utils.Utils.SetValueStateTooltip(this, Tooltip, img, desc);
                            }
                            else
                                ClearTooltip();
                            break;
                        }
                    case HitTestEx.None:
                        {
                            ClearTooltip();
                            break;
                        }
                    case HitTestEx.Inside:
                        {
                            UpdateTooltip();
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// The base returns -1, meaning no icon width.
        /// </summary>
        protected virtual int GetIconWidth()
        {
            return -1;
        }

        protected virtual void DrawIcon(Graphics g, Rectangle bounds)
        {
        }

        protected void ClearTooltip()
        {
            if (_tooltip == null)
                return;

            _tooltip.Images.Clear();
            _tooltip.SetToolTip(this, null);
        }

        /// <summary>
        /// A caption that is null or empty, with no image, clears the tooltip rather than showing
        /// an empty one.
        /// </summary>
        protected void SetTooltip(string caption, Image image)
        {
            if (string.IsNullOrEmpty(caption) && image == null)
            {
                ClearTooltip();
                return;
            }

            Utils.Utils.SetTooltip(Tooltip, this, caption, image);
        }

        /// <summary>
        /// Returns the parsed ThemeValueInfo for the current text, or null when parsing reports any
        /// error or the result is not a ThemeValueInfo.
        /// </summary>
        protected ThemeValueInfo ParseContent()
        {
            object o;
            if (ParseContent(out o, ErrorInfo) != ErrorReason.None)
                return null;
            return o as ThemeValueInfo;
        }

        /// <summary>
        /// Tries a constant value first, then a reference; a null value, or one with neither, is
        /// written as empty.
        /// </summary>
        protected void SetThemeValue(ThemeValueBase themeValue)
        {
            if (themeValue == null)
            {
                SetEmpty();
                return;
            }
            if (themeValue.IsValueConst)
            {
                SetValue(themeValue.Value);
                return;
            }
            if (themeValue.Ref != null)
            {
                SetRef(themeValue.Ref);
                return;
            }
            SetEmpty();
        }

        protected override void OnDropDownOpened(EventArgs e)
        {
            base.OnDropDownOpened(e);
        }

        protected override void OnPostChanges(C1.Framework.Element e)
        {
            base.OnPostChanges(e);
        }

        public virtual bool DoMouseDoubleClick()
        {
            return false;
        }

        /// <summary>
        /// Set value to editor.
        /// </summary>
        /// <param name="value">
        /// The object whose type is allowed for current links/editor.
        /// </param>
        public void SetValue(object value)
        {
            // Leave handling stays off while the link changes and Value is refreshed. _link is
            // used unchecked, so Link must be set first; SetRef and SetEmpty below follow the same
            // pattern.
            _disableLeave = true;
            try
            {
                _link.SetValue(value);
                UpdateValueFromLink();
                OnThemeValueChanged();
            }
            finally
            {
                _disableLeave = false;
            }
        }

        /// <summary>
        /// Set ThemeItem reference to editor.
        /// </summary>
        /// <param name="themeItem">
        /// ThemeItem object.
        /// </param>
        public void SetRef(ThemeItem themeItem)
        {
            _disableLeave = true;
            try
            {
                _link.SetRef(themeItem);
                UpdateValueFromLink();
                OnThemeValueChanged();
            }
            finally
            {
                _disableLeave = false;
            }
        }

        /// <summary>
        /// Clear all values 
        /// </summary>
        public void SetEmpty()
        {
            _disableLeave = true;
            try
            {
                _link.SetEmpty();
                UpdateValueFromLink();
                OnThemeValueChanged();
            }
            finally
            {
                _disableLeave = false;
            }
        }

        /// <summary>
        /// Update the info from the link.
        /// </summary>
        public void UpdateValueFromLink()
        {
            // Reloads the cache, then assigns Value with _disableUpdateValue set so OnValueChanged
            // does not write it back, and repaints.
            _themeValueInfo = _link.GetValueInfo();
            _disableUpdateValue = true;
            Value = _themeValueInfo;
            _disableUpdateValue = false;
            UpdateTooltip();
            Invalidate();
        }

        protected virtual bool EnterUpdatesValue
        {
            get { return true; }
        }

        /// <summary>
        /// When false, OnValueChanged never writes edits into the link.
        /// </summary>
        protected virtual bool UpdateEditorValueOnValueChanged
        {
            get { return true; }
        }

        /// <summary>
        /// True when the editor is hosted inside a ThemeFlexGrid.
        /// </summary>
        protected bool UsedInTree
        {
            get { return (Parent is ThemeFlexGrid); }
        }

        /// <summary>
        /// Value indicating whether reference should be allowed.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AllowReference
        {
            get { return _allowReference; }
            // Unchanged values are ignored. Only a reference-only editor shows or hides its
            // drop-down button to match the new value.
            set
            {
                if (_allowReference == value)
                    return;
                _allowReference = value;
                if (_isOnlyReferenceDropdown == true)
                {
                    if (_allowReference)
                    {
                        ButtonsSettings.DropDownButton.Visible = true;
                    }
                    else
                    {
                        ButtonsSettings.DropDownButton.Visible = false;
                    }
                }
            }
        }
        /// <summary>
        /// The value-state icon, its hit area and tooltip appear only while references are allowed,
        /// unless a derived editor overrides this.
        /// </summary>
        protected virtual bool ShowValueStateIcon
        {
            get { return _allowReference; }
        }

        /// <summary>
        /// Created on first use and disposed in Dispose.
        /// </summary>
        protected C1SuperTooltip Tooltip
        {
            get
            {
                if (_tooltip == null)
                    _tooltip = new C1SuperTooltip();
                return _tooltip;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool SuppressTextInput
        {
            get { return false; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThemeValueBase ThemeValue
        {
            get { return GetThemeValue(); }
            set { SetThemeValue(value); }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThemeValueInfo ThemeValueInfo
        {
            get { return _themeValueInfo; }
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThemeHandler ThemeHandler
        {
            get
            {
                if (_link != null)
                    return _link.ThemeHandler;
                return null;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1Theme Theme
        {
            get
            {
                if (_link != null)
                    return _link.ThemeHandler.Theme;
                return null;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThemeTreeEditorLinkBase Link
        {
            get { return _link; }
            // Swapping the link reloads the cache and Value without writing back into the link,
            // then calls OnLinkChanged and refreshes the tooltip. A null link clears both the
            // cache and Value.
            set
            {
                if (_link == value)
                    return;

                _link = value;
                _themeValueInfo = (_link == null) ? null : _link.GetValueInfo();

                _disableUpdateValue = true;
                Value = _themeValueInfo;
                _disableUpdateValue = false;

                OnLinkChanged();
                UpdateTooltip();
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanBeEmpty
        {
            // False when no link is set.
            get { return (_link != null && _link.CanBeEmpty()); }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new FormatInfo EditFormat
        {
            get { return base.EditFormat; }
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new FormatInfo DisplayFormat
        {
            get { return base.DisplayFormat; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new C1.Win.Input.Validation.ParseInfo ParseInfo
        {
            get { return base.ParseInfo; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Type DataType
        {
            get { return base.DataType; }
            set { base.DataType = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new C1.Win.Input.Validation.PostValidation PostValidation
        {
            get { return base.PostValidation; }
        }

        public event EventHandler ThemeValueChanged
        {
            add { _themeValueChanged += value; }
            remove { _themeValueChanged -= value; }
        }

        #region Pivat Class

        /// <summary>
        /// Carries input text into TextToValue and the result or error back out; it is a struct, so
        /// it is passed by ref for OnParsing to see the override's changes.
        /// </summary>
        protected struct TextToValueArgs
        {
            string _text;
            object _value;
            bool _emptyValue;
            string _errorMessage;

            public TextToValueArgs(string text)
            {
                _text = text;
                _value = null;
                _emptyValue = false;
                _errorMessage = null;
            }

            public string Text
            {
                get { return _text; }
            }

            public object Value
            {
                get { return _value; }
                set { _value = value; }
            }

            public bool EmptyValue
            {
                get { return _emptyValue; }
                set { _emptyValue = value; }
            }

            public string ErrorMessage
            {
                get { return _errorMessage; }
                set { _errorMessage = value; }
            }
        }

        /// <summary>
        /// Carries the value and format target into ValueToText and the text back out, passed by
        /// ref like TextToValueArgs.
        /// </summary>
        protected struct ValueToTextArgs
        {
            private object _value;
            private string _text;
            private FormatTarget _target;

            public ValueToTextArgs(object value, FormatTarget target)
            {
                _value = value;
                _text = null;
                _target = target;
            }
            public string Text
            {
                get { return _text; }
                set { _text = value; }
            }

            public object Value
            {
                get { return _value; }
            }

            public FormatTarget Target
            {
                get { return _target; }
            }
        }

        /// <summary>
        /// Area of the control under the mouse; OnMouseMove uses it to choose which tooltip to
        /// show.
        /// </summary>
        protected enum HitTestEx
        {
            None,
            Inside,
            ValueStateIcon
        }
        #endregion




        /// <summary>
        /// Re-parses the text when there are no child controls or the inner text box was modified;
        /// an unmodified box counts as valid. On a parse error the result is reported through
        /// CheckValidationResult, except while OnLeave runs, and false is returned.
        /// </summary>
        public override bool IsValueValid()
        {
            if (Controls.Count <= 0 || ((TextBox)(object)Controls[0]).Modified)
            {
                object o;
                ErrorReason errorReason = ParseContent(out o, ErrorInfo);
                if (errorReason != 0)
                {
                    if (!_disableCheckValidation)
                        CheckValidationResult(errorReason, ref o, ErrorInfo);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The reference picker offers only items the current link accepts; with no link, nothing
        /// can be referenced.
        /// </summary>
        bool IReferenceFilter.CanBeReferenced(ThemeItem themeItem)
        {
            if (_link == null)
                return false;
            return _link.CanReference(themeItem);
        }
    }
}
