/*
 * Edits a single theme value in a drop-down edit control and reads and writes that value through a
 * ThemeTreeEditorLinkBase link. Typed text goes through OnParsing into the derived TextToValue,
 * and stored values come back out through OnFormatting and ValueToText, always wrapped as
 * ThemeValueInfo. When the control's Value changes, OnValueChanged compares it with the cached
 * _themeValueInfo, writes a constant, empty value or reference to the link, re-reads the link's
 * info and raises ThemeValueChanged. The _disableUpdateValue and _disableLeave flags keep values
 * loaded from the link from being written back, and keep leave handling from running during a
 * write. The image area shows a value-state icon with its own tooltip, followed by any icon a
 * derived editor draws.
 */
using System.Windows.Forms;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.GaldaZo;
using C1.Win.Localization;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Utils;
using C1.Win.C1SuperTooltip;
using System.Drawing.Drawing2D;
using GardeRel.Classes;

namespace GardeRel.Controls.ThemeTree.Editors
{
	public partial class ThemeTreeEditor : C1DropDownControl, IReferenceFilter
	{
        /// <summary>
        /// Value info last read from the link. OnValueChanged compares against it to skip redundant
        /// writes, and the value-state icon and tooltip are built from it.
        /// </summary>
        private ThemeValueInfo _themeValueInfo;
        private ThemeTreeEditorLinkBase _link;
        private bool _disableCheckValidation;
        /// <summary>
        /// Set while Value is assigned from the link, so OnValueChanged does not write that same
        /// value back to the link.
        /// </summary>
        private bool _disableUpdateValue;
        private EventHandler _themeValueChanged;
        /// <summary>
        /// Set while a value is being written to the link. OnLeave returns at once while it is set.
        /// </summary>
        private bool _disableLeave;
        /// <summary>
        /// True only while OpenDropDown runs. OnParsing checks it to decide whether to reuse the
        /// cached info object.
        /// </summary>
        private bool _inOpenDropDown;
        /// <summary>
        /// Created on first use by the Tooltip property and disposed in Dispose.
        /// </summary>
        private C1SuperTooltip _tooltip;
        /// <summary>
        /// Area under the mouse at the last move. The tooltip is rebuilt only when this changes.
        /// </summary>
        private HitTestEx _hitTest;
        /// <summary>
        /// When non-empty, ProcessKeyPress drops any typed character not in this string;
        /// AddAllowedChars fills it.
        /// </summary>
        protected string m_AllowedChars;
        private bool _allowReference = c_DefAllowReference;

        /// <summary>
        /// All three formats are set to event-driven, so the conversion happens in OnFormatting and
        /// OnParsing, and the data type is ThemeValueInfo.
        /// </summary>
        public ThemeTreeEditor()
        {
            VisibleButtons = DropDownControlButtonFlags.DropDown;
            DisplayFormat.FormatType = FormatTypeEnum.UseEvent;
            EditFormat.FormatType = FormatTypeEnum.UseEvent;
            ParseInfo.FormatType = FormatTypeEnum.UseEvent;
            DataType = typeof(ThemeValueInfo);

            // Arrow keys and Tab reach the editor. C1EditorKeyDownFinishEdit then decides which of
            // them end the edit.
            InterceptArrowKeys = false;
            AcceptsTab = true;
        }

        /// <summary>
        /// Themes a newly created drop-down form. The creation time is OnApplyVisualStyle, so this
        /// runs when a visual style is applied.
        /// </summary>
        protected override void OnCreateDropDownFrom(DropDownForm dropDownForm)
        {
            InitDropDownFormTheme(VisualStyle);
        }

        /// <summary>
        /// Appends each character of s in the requested case forms, skipping any already present.
        /// Example: with both flags, "aB" appends 'a', 'A', 'b', 'B'. For a digit, ToLower and
        /// ToUpper give the same character, so the second copy is skipped as a duplicate.
        /// </summary>
        protected void AddAllowedChars(string s, bool lowerCase, bool upperCase)
        {
            for (int i = 0; i < s.Length; i++)
            {
                if (lowerCase)
                {
                    var c = Char.ToLower(s[i]);
                    if (m_AllowedChars.IndexOf(c) == -1)
                        m_AllowedChars += c;
                }

                if (upperCase)
                {
                    var c = Char.ToUpper(s[i]);
                    if (m_AllowedChars.IndexOf(c) == -1)
                        m_AllowedChars += c;
                }
            }
        }

        /// <summary>
        /// Adds both the lower- and upper-case form of every character.
        /// </summary>
        protected void AddAllowedChars(string s)
        {
            AddAllowedChars(s, true, true);
        }

        /// <summary>
        /// The base version only clears any existing tooltip; derived editors override it to show
        /// content. It runs after a link change, after UpdateValueFromLink, and when the mouse
        /// moves into the inner area.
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
        /// The tooltip is disposed after the base disposal. The field is nulled so the Tooltip
        /// property would create a fresh one if it were used again.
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

        /// <summary>
        /// Raised after each write to the link made through SetValue, SetRef, SetEmpty or
        /// OnValueChanged.
        /// </summary>
        protected virtual void OnThemeValueChanged()
        {
            if (_themeValueChanged != null)
                _themeValueChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Hook for derived editors. The Link setter calls it after the new link's value has been
        /// loaded into Value and before the tooltip refresh.
        /// </summary>
        protected virtual void OnLinkChanged()
        {
        }
    #region Input
        /// <summary>
        /// When an allowed set exists, any other character except Enter ('\r') and Backspace ('\b')
        /// is marked handled and never reaches the text. Example: with "0123456789" allowed, 'x' is
        /// dropped and '5' passes.
        /// </summary>
        protected override void ProcessKeyPress(KeyPressEventArgs e)
        {
            if (!String.IsNullOrEmpty(m_AllowedChars) &&
                e.KeyChar != '\r' &&
                e.KeyChar != '\b' && m_AllowedChars.IndexOf(e.KeyChar) == -1)
            {
                e.Handled = true;
                return;
            }

            base.ProcessKeyPress(e);
        }

        /// <summary>
        /// Derived editors must override this; the base version throws. Return true with Value set,
        /// or with EmptyValue set to true; return false with ErrorMessage set.
        /// </summary>
        protected virtual bool TextToValue(ref TextToValueArgs e)
        {
            throw new Exception("TextToValue() should be overridden in derived class.");
        }

        /// <summary>
        /// Converts the typed text into a ThemeValueInfo, or marks the parse as failed.
        /// </summary>
        protected override void OnParsing(ParseEventArgs e)
        {
            // While text input is suppressed, every parse fails with a null value.
            if (SuppressTextInput)
            {
                e.Value = null;
                e.Succeeded = false;
            }
            else
            {
                var args = new TextToValueArgs(e.Text);
                if (TextToValue(ref args))
                {
                    // Empty text maps to ThemeValueInfo.NoValue rather than null, so
                    // OnValueChanged sees a NoValue type and can clear the link.
                    if (args.EmptyValue)
                        e.Value = ThemeValueInfo.NoValue;
                    else
                    {
                        // During OpenDropDown, a value equal to the cached one reuses the cached
                        // info object. If that object is a reference, OnValueChanged then compares
                        // the reference with itself and returns, so the reference is not replaced
                        // by a constant.
                        if (_inOpenDropDown && _themeValueInfo != null && _themeValueInfo.HasValue &&
                            C1.Win.C1Themes.Utils.Utils.IsEqual(args.Value, _themeValueInfo.Value))
                            e.Value = _themeValueInfo;
                        else
                            e.Value = new ThemeValueInfo(args.Value);
                    }
                    e.Succeeded = true;
                }
                else
                {
                    // The derived editor's message goes into the parse info together with the
                    // failure.
                    e.Succeeded = false;
                    e.ParseInfo.ErrorMessage = args.ErrorMessage;
                }
            }
            base.OnParsing(e);
        }

        protected virtual void ValueToText(ref ValueToTextArgs e)
        {
            throw new Exception("ValueToText() should be overridden in derived class.");
        }

        /// <summary>
        /// A null info, or one without a value, formats as empty text. Otherwise the derived
        /// ValueToText produces the string for e.Target. The result is always reported as a
        /// success.
        /// </summary>
        protected override void OnFormatting(FormatEventArgs e)
        {
            e.Succeeded = true;

            var themeValueInfo = e.Value as ThemeValueInfo;
            if (themeValueInfo == null)
            {
                e.Text = String.Empty;
            }
            else
            {
                if (!themeValueInfo.HasValue)
                    e.Text = String.Empty;
                else
                {
                    var args = new ValueToTextArgs(themeValueInfo.Value, e.Target);
                    ValueToText(ref args);
                    e.Text = args.Text;
                }
            }

            base.OnFormatting(e);
        }

        /// <summary>
        /// Writes a Value edited by the user into the link. Nothing is written when a derived
        /// editor turns this off, while Value is being loaded from the link, or when there is no
        /// link.
        /// </summary>
        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);

            if (UpdateEditorValueOnValueChanged)
            {
                if (!_disableUpdateValue && _link != null)
                {
                    var themeValueInfo = Value as ThemeValueInfo;

                    if (themeValueInfo != null)
                    {
                        // Leave handling is blocked during the write. The finally block clears the
                        // flag even when a case returns early.
                        _disableLeave = true;
                        try
                        {
                            switch (themeValueInfo.ValueType)
                            {
                                case ThemeValueType.Const:
                                    // The same constant is already stored, so nothing is written.
                                    if ((_themeValueInfo.ValueType == ThemeValueType.Const) &&
                                        C1.Win.C1Themes.Utils.Utils.IsEqual(_themeValueInfo.Value, themeValueInfo.Value))
                                        return;
                                    _link.SetValue(themeValueInfo.Value);
                                    break;

                                case ThemeValueType.NoValue:
                                    // No clear is written when the cached state already counts as
                                    // empty: no value, a default, or a reference of type
                                    // CalculatedRefOnly.
                                    if ((_themeValueInfo.ValueType == ThemeValueType.NoValue) ||
                                        (_themeValueInfo.ValueType == ThemeValueType.Default) ||
                                        ((_themeValueInfo.ValueType == ThemeValueType.Ref) && (_themeValueInfo.RefType == RefType.CalculatedRefOnly)))
                                        return;
                                    _link.SetEmpty();
                                    break;

                                case ThemeValueType.Ref:
                                    // References are compared with ==, so only the same item
                                    // counts as unchanged.
                                    if ((_themeValueInfo.ValueType == ThemeValueType.Ref) &&
                                        _themeValueInfo.Ref == themeValueInfo.Ref)
                                        return;
                                    _link.SetRef(themeValueInfo.Ref);
                                    break;

                                // Any other value type is ignored, and neither the link nor the
                                // cache changes.
                                default:
                                    return;
                            }

                            // The link is re-read so the cache reflects what the link actually
                            // stored, not the parsed object.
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
        /// Skipped entirely while a link write is in progress. Otherwise C1EditorValueIsValid, if
        /// the base leave processing calls it, reports a failed parse without showing its
        /// validation result.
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
        /// While text input is suppressed, every typed character is swallowed.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (SuppressTextInput)
                e.Handled = true;
            else
                base.OnKeyPress(e);
        }

        /// <summary>
        /// With input suppressed, Delete goes through base handling once and is then marked
        /// handled. Other keys fall through to the base call below. With input allowed, Enter
        /// commits the current text before base processing.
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
                    UpdateValueWithCurrentText();
            }
            base.OnKeyDown(e);
        }
        #endregion Input

        #region Drawing
        /// <summary>
        /// Places the state image in the bottom-left of the image area, one pixel in from the left
        /// and two pixels above the bottom. Example: bounds X=10 and Bottom=30 with a 16×16 image
        /// size give (11, 12, 16, 16). Returns None when the icon is hidden, nothing is cached, or
        /// the state has no image.
        /// </summary>
        protected ValueStateImage GetValueStateImage(Rectangle imageAreaBounds)
        {
            if (!ShowValueStateIcon)
                return ValueStateImage.None;

            if (_themeValueInfo == null)
                return ValueStateImage.None;

            Image image;
            string text;
            _themeValueInfo.GetValueStateInfo(out image, out text);
            if (image == null)
                return ValueStateImage.None;

            return new ValueStateImage(new Rectangle(imageAreaBounds.X + 1,
                                                    imageAreaBounds.Bottom - 2 - DesignerData.c_ValueStateImageSize.Height,
                                                    DesignerData.c_ValueStateImageSize.Width,
                                                    DesignerData.c_ValueStateImageSize.Height), image, text);
        }

        /// <summary>
        /// Returns ValueStateIcon only when the mouse point, shifted by ImagePlace.Right and
        /// ImagePlace.Top, falls inside the state image bounds. Otherwise, including when the icon
        /// is hidden, it returns Inside.
        /// </summary>
        protected virtual HitTestEx GetHitTest(MouseEventArgs e)
        {
            if (!ShowValueStateIcon)
                return HitTestEx.Inside;

            var valueStateImage = GetValueStateImage(ImagePlace);
            var imageBounds = valueStateImage.Bounds;
            if (!imageBounds.Contains(e.X + ImagePlace.Right, e.Y + ImagePlace.Top))
                return HitTestEx.Inside;

            return HitTestEx.ValueStateIcon;
        }

        /// <summary>
        /// GetHitTest returns only Inside or ValueStateIcon; None is set only in OnMouseLeave.
        /// </summary>
        protected enum HitTestEx
        {
            None,
            Inside,
            ValueStateIcon
        }

        /// <summary>
        /// Resetting to None makes the next mouse move count as a change, so the tooltip is rebuilt
        /// even if the mouse re-enters the same area.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            _hitTest = HitTestEx.None;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Tooltip work happens only when the mouse crosses from one area to another, not on
            // every move.
            var hitTest = GetHitTest(e);
            if (hitTest != _hitTest)
            {
                _hitTest = hitTest;
                switch (_hitTest)
                {
                    case HitTestEx.None:
                        ClearTooltip();
                        break;

                    case HitTestEx.Inside:
                        UpdateTooltip();
                        break;

                    case HitTestEx.ValueStateIcon:
                        if (_themeValueInfo != null)
                        {
                            Image image;
                            string text;
                            _themeValueInfo.GetValueStateInfo(out image, out text);
                            // Over the icon, the tooltip shows the cached info's state image and
                            // text.
                            GardeRel.Utils.Utils.SetValueStateTooltip(this, Tooltip, image, text);
                        }
                        else
                            ClearTooltip();
                        break;
                }
            }
        }

        /// <summary>
        /// A value of -1 means there is no icon. Derived editors return a positive width and draw
        /// the icon in DrawIcon.
        /// </summary>
        protected virtual int GetIconWidth()
        {
            return -1;
        }

        protected virtual void DrawIcon(Graphics g, Rectangle bounds)
        {
        }

        /// <summary>
        /// Reserves the state image width plus c_RefIconIconOffset plus 1 when the icon is shown,
        /// then the icon width plus c_IconContentOffset. Example: with the state icon hidden and an
        /// icon of c_IconWidth (20), the width is 20 + 2 = 22. With no icon it is -1 + 2 = 1. The
        /// height stays 0.
        /// </summary>
        protected override Size GetImageSize()
        {
            Size size = Size.Empty;

			if (ShowValueStateIcon) 
				size.Width += (DesignerData.c_ValueStateImageSize.Width + c_RefIconIconOffset + 1);

            size.Width += GetIconWidth() + c_IconContentOffset;

            return size;
        }

        /// <summary>
        /// Draws the state image, then shifts the icon rectangle right by the same width
        /// GetImageSize reserved for it. The icon keeps the area's top, loses two pixels of height,
        /// and takes the width from GetIconWidth.
        /// </summary>
        protected override void DrawImage(Graphics g, Rectangle bounds)
        {
            Rectangle r = bounds;
            if (ShowValueStateIcon)
            {
                var valueStateImage = GetValueStateImage(bounds);
                if (!valueStateImage.Empty)
                    g.DrawImage(valueStateImage.Image, valueStateImage.Bounds);

                r.X += DesignerData.c_ValueStateImageSize.Width + c_RefIconIconOffset + 1;
            }

            var w = GetIconWidth();
            if (w > 0)
            {
                r.Y = bounds.Top;
                r.Height = bounds.Height - 2;
                r.Width = w;

                DrawIcon(g, r);
            }
        }

        public const int c_RefIconIconOffset = 2;
        public const int c_IconContentOffset = 2;
        public const int c_IconWidth = 20;
        #endregion Drawing

        #region Tooltip
        /// <summary>
        /// Does nothing if the tooltip was never created. Reading the Tooltip property instead
        /// would create one.
        /// </summary>
        protected void ClearTooltip()
		{
			if (_tooltip is null) 
				return;

            _tooltip.Images.Clear();
            _tooltip.SetToolTip(this, null);
        }

        /// <summary>
        /// An empty caption with no image clears the tooltip instead of showing an empty one.
        /// </summary>
        protected void SetTooltip(string caption, Image image)
        {
            if (String.IsNullOrEmpty(caption) && image == null)
            {
                ClearTooltip();
                return;
            }

            GardeRel.Utils.Utils.SetTooltip(Tooltip, this, caption, image);
        }
        #endregion Tooltip

        #region Implementation
        /// <summary>
        /// Parses the current text with the base ParseContent. Returns null on any parse error or
        /// when the result is not a ThemeValueInfo.
        /// </summary>
        protected ThemeValueInfo ParseContent()
        {
            object value;
            var errorInfo = ParseContent(out value, ErrorInfo);
            if (errorInfo != ErrorReasonEnum.None)
                return null;

            return value as ThemeValueInfo;
        }

        /// <summary>
        /// Maps a ThemeValueBase onto the link: null becomes empty, a constant its value, a
        /// non-null Ref a reference, and anything else empty. Each branch goes through SetValue,
        /// SetRef or SetEmpty, so each needs a link and each raises ThemeValueChanged.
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
        #endregion Implementation

        #region Public API
        protected virtual bool EnterUpdatesValue
        {
            get { return true; }
        }

        /// <summary>
        /// Derived editors return false to stop OnValueChanged from writing to the link.
        /// </summary>
        protected virtual bool UpdateEditorValueOnValueChanged
        {
            get { return true; }
        }

        protected bool UsedInTree
        {
            get
            {
                return Parent is ThemeFlexGrid;
            }
        }

        /// <summary>
        /// By default the state icon is shown exactly when references are allowed.
        /// </summary>
        protected virtual bool ShowValueStateIcon
        {
            get { return _allowReference; }
        }

        /// <summary>
        /// The image area is shown when a derived editor has an icon or the state icon is visible.
        /// </summary>
        protected override bool ShowImage
        {
            get
            {
                return GetIconWidth() > 0 ||
                       ShowValueStateIcon;
            }
        }

        /// <summary>
        /// Creates the tooltip on first access. ClearTooltip reads the field directly so that it
        /// never creates one.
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

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool AllowReference
        {
            get { return _allowReference; }
            set
            {
                if (_allowReference == value)
                    return;

                _allowReference = value;

                // When _isOnlyReferenceDropdown is set or the default drop-down form is
                // ReferenceDropDownForm, the drop-down button is shown only while references are
                // allowed.
                if (_isOnlyReferenceDropdown || DefaultDropDownFormClassName == typeof(ReferenceDropDownForm).FullName)
                {
                    if (_allowReference)
                        VisibleButtons |= DropDownControlButtonFlags.DropDown;
                    else
                        VisibleButtons &= ~DropDownControlButtonFlags.DropDown;
                }
            }
        }

        /// <summary>
        /// Derived editors return true to block typing: key presses are swallowed, parsing fails,
        /// and only Delete is processed.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual bool SuppressTextInput
        {
            get { return false; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ThemeValueBase ThemeValue
        {
            get { return GetThemeValue(); }
            // Assigning a value writes it through the link via SetThemeValue.
            set { SetThemeValue(value); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ThemeValueInfo ThemeValueInfo
        {
            get { return _themeValueInfo; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ThemeHandler ThemeHandler
        {
            get
            {
                return _link == null ? null : _link.ThemeHandler;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public C1Theme Theme
        {
            // Comes from the link's theme handler, and is null without a link.
            get { return _link == null ? null : _link.ThemeHandler.Theme; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ThemeTreeEditorLinkBase Link
        {
            get { return _link; }
            // Loads the new link's info into Value with _disableUpdateValue set, so OnValueChanged
            // does not write it straight back. A null link leaves both the cache and Value null.
            set
            {
                if (_link == value)
                    return;

                _link = value;
                _themeValueInfo = _link == null ? null : _link.GetValueInfo();
                _disableUpdateValue = true;
                Value = _themeValueInfo;
                _disableUpdateValue = false;
                OnLinkChanged();
                UpdateTooltip();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool CanBeEmpty
        {
            // Always false without a link; otherwise the link decides.
            get { return _link != null && _link.CanBeEmpty(); }
        }

        /// <summary>
        /// These new declarations only forward to the base members while hiding them from the
        /// property grid and designer serialization.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new DropDownControlButtonFlags VisibleButtons
        {
            get { return base.VisibleButtons; }
            set { base.VisibleButtons = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new bool InterceptArrowKeys
        {
            get { return base.InterceptArrowKeys; }
            set { base.InterceptArrowKeys = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new FormatInfo EditFormat
        {
            get { return base.EditFormat; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new FormatInfo DisplayFormat
        {
            get { return base.DisplayFormat; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new ParseInfo ParseInfo
        {
            get { return base.ParseInfo; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new Type DataType
        {
            get { return base.DataType; }
            set { base.DataType = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new PostValidation PostValidation
        {
            get { return base.PostValidation; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new NumericInputKeyFlags NumericInputKeys
        {
            get { return base.NumericInputKeys; }
            set { base.NumericInputKeys = value; }
        }

        protected override CreationTime DropDownFormCreationTime
        {
            get
            {
                return CreationTime.OnApplyVisualStyle;
            }
        }

        /// <summary>
        /// Applies DesignerData.DesignerTheme to the whole drop-down control tree, and only when
        /// the form is a ThemeTreeDropDownForm. The visualStyle argument is not read.
        /// </summary>
        public void InitDropDownFormTheme(VisualStyle visualStyle)
        {
            var dropDownForm = DropDownForm as ThemeTreeDropDownForm;
            if (dropDownForm == null)
                return;

            C1ThemeController.ApplyThemeToControlTree(dropDownForm, GardeRel.Classes.DesignerData.DesignerTheme, null, false);
        }

        /// <summary>
        /// The flag covers only the base call and is cleared in finally even if opening throws.
        /// </summary>
        public override void OpenDropDown()
        {
            _inOpenDropDown = true;
            try
            {
                base.OpenDropDown();
            }
            finally
            {
                _inOpenDropDown = false;
            }
        }

        /// <summary>
        /// Handles nothing by default. Derived editors override it and return true when they act on
        /// a double-click.
        /// </summary>
        public virtual bool DoMouseDoubleClick()
        {
            return false;
        }
        #endregion Public API

        #region Implementation
        /// <summary>
        /// Backed by the _themeValueChanged delegate, which OnThemeValueChanged invokes.
        /// </summary>
        public event EventHandler ThemeValueChanged
        {
            add
            {
                _themeValueChanged += value;
            }
            remove 
            { 
                _themeValueChanged -= value;
            }
        }

        /// <summary>
        /// Writes a constant to the link, reloads the editor from it and raises ThemeValueChanged.
        /// A link must be set, and leave handling is blocked during the write.
        /// </summary>
        public void SetValue(object value)
        {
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
        /// Same sequence as SetValue, storing a reference to themeItem.
        /// </summary>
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
        /// Same sequence as SetValue, clearing the link's value.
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
        /// Reloads the cache from the link and assigns Value with _disableUpdateValue set, so
        /// OnValueChanged does not write back. It then refreshes the tooltip and repaints so the
        /// state icon matches.
        /// </summary>
        public void UpdateValueFromLink()
        {
            _themeValueInfo = _link.GetValueInfo();
            _disableUpdateValue = true;
            Value = _themeValueInfo;
            _disableUpdateValue = false;
            UpdateTooltip();
            Invalidate();
        }
        #endregion Implementation

        #region C1Edit Overrides

        /// <summary>
        /// After base initialisation, resets the value-changed behaviour to its default and gives
        /// the editor a single-line border.
        /// </summary>
        public override void C1EditorInitialize(object value, IDictionary attrs)
        {
            base.C1EditorInitialize(value, attrs);

            ValueChangedBehavior = ValueChangedBehaviorEnum.Default;
            BorderStyle = BorderStyle.FixedSingle;
        }

        /// <summary>
        /// Up, Down, PageUp, PageDown, Tab and four further combined key values end the edit.
        /// Escape, and keys sharing bits with Keys.Enter, do not. Everything else is left to the
        /// base class.
        /// </summary>
        public override bool C1EditorKeyDownFinishEdit(KeyEventArgs e)
        {
            if (e.KeyData == Keys.Up ||
                e.KeyData == Keys.Down ||
                e.KeyData == Keys.PageUp ||
                e.KeyData == Keys.PageDown ||
                e.KeyData == (Keys.MButton | Keys.Space | Keys.Control) ||
                e.KeyData == (Keys.LButton | Keys.RButton | Keys.Space | Keys.Control))
                return true;
            else
                if (e.KeyData == Keys.Tab ||
                    e.KeyData == (Keys.LButton | Keys.Back | Keys.Shift))
                    return true;
                else
                    if ((e.KeyData & Keys.Enter) != 0 ||
                        e.KeyData == Keys.Escape)
                        return false;

            return base.C1EditorKeyDownFinishEdit(e);
        }

        /// <summary>
        /// Unmodified text is always valid. Otherwise the text is parsed. On failure the result is
        /// passed to CheckValidationResult, except during OnLeave, and false is returned.
        /// </summary>
        public override bool C1EditorValueIsValid()
        {
            if (!Modified)
                return true;

            var errorInfo = ParseContent(out object value, ErrorInfo);

            if (errorInfo == C1.Win.GaldaZo.ErrorReasonEnum.None)
                return true;

            if (!_disableCheckValidation)
                CheckValidationResult(errorInfo, ref value, ErrorInfo);

            return false;
        }

        #endregion C1Edit Overrides

        #region IReferenceFilter
        /// <summary>
        /// Nothing can be referenced without a link; otherwise the link decides.
        /// </summary>
        bool IReferenceFilter.CanBeReferenced(ThemeItem themeItem)
        {
            if (_link == null)
                return false;
            return _link.CanReference(themeItem);
        }
        #endregion IReferenceFilter

    #region Data

        /// <summary>
        /// Passed by ref so that the Text which ValueToText assigns to this struct is visible to
        /// OnFormatting.
        /// </summary>
        protected struct ValueToTextArgs
        {
            private object _value;
            private string _text;
            private FormatTargetEnum _target;

            public ValueToTextArgs(object value, FormatTargetEnum target)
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
                get 
                { 
                    return _value; 
                }
            }

            public FormatTargetEnum Target
            {
                get { return _target; }
            }
        }

        /// <summary>
        /// Passed by ref so that the Value, EmptyValue and ErrorMessage set in TextToValue reach
        /// OnParsing. When EmptyValue is true, Value is ignored.
        /// </summary>
        protected struct TextToValueArgs
        {
            private string _text;
            private object _value;
            private bool _emptyValue;
            private string _errorMessage;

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
        /// References are allowed until AllowReference is set to false.
        /// </summary>
        private const bool c_DefAllowReference = true;

    #endregion Data
    }
}
