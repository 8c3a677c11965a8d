/*
 * Adds per-control IME settings to WinForms controls (sentence mode, reading-string output, kana
 * mode, input scope and result-string events) and applies them to the system IME while a
 * registered control has focus. Settings are kept in _data, one ExtendedPropertiesData per
 * control; an entry is added on the first non-default set and removed once every field is back to
 * its default, and Add and Remove hook or unhook GotFocus, LostFocus and Enter on the control or
 * its non-container descendants. On GotFocus the component points its single WindowWrapper at the
 * control, builds a fresh Ime device over it, starts furigana tracking, and applies the effective
 * sentence mode and input scope. On LostFocus it reverses those steps in the opposite order and
 * drops the device. Static helpers translate between WinForms ImeMode and ImeSentenceMode values
 * and the Ime device's conversion and sentence modes for the current input language.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;

using C1.Framework;
using C1.Win.Input.GrapeCity.Core;
using C1.Win.Input.GrapeCity.Framework;
using C1.Win.Input.GrapeCity.Framework.Input;
using C1.Win.Input.GrapeCity.Platform;
using C1.Win.Input.GrapeCity.Resources;
using C1.Win.Input.GrapeCity.Views;

namespace C1.Win.Input.GrapeCity.Editors
{
    internal sealed partial class GcIme : Component, IExtenderProvider
    {
        /// <summary>
        /// Wraps a raw window handle as an IWin32Window, so the static IsConverting path can build
        /// an Ime over whatever window has focus without needing a Control.
        /// </summary>
        private class WindowHost : IWin32Window
        {
            private IntPtr _handle;
            public WindowHost(IntPtr handle)
            {
                _handle = handle;
            }

            public IntPtr Handle
            {
                get { return _handle; }
            }
        }

        /// <summary>
        /// Text filter used by ConvertString; the single character U+30FC is always accepted as one
        /// character, and every other character falls through to the base filter's rules.
        /// </summary>
        private class KanaModeTextFilter : C1.Win.Input.GrapeCity.Text.Filters.TextFilter
        {
            public override bool IsValid(string text, int index, out int charLength)
            {
                if(text[index] == '\u30FC')
                {
                    charLength = 1;
                    return Include;
                }

                return base.IsValid(text, index, out charLength);
            }
        }

        #region Nested Class - ImeWindowWrapper
        /// <summary>
        /// Window wrapper shared by every registered control; FactWindow is switched to the focused
        /// control by RecreateImeDevice and cleared on LostFocus.
        /// </summary>
        private class ImeWindowWrapper : WindowWrapper
        {
            private GcIme _owner;

            public ImeWindowWrapper(GcIme owner)
            {
                if(owner == null)
                    throw new ArgumentNullException("owner");
                _owner = owner;
            }

            protected override IntPtr GetHookHandle()
            {
                // When focus sits on a descendant of the wrapped window, such as an inner edit
                // child, that descendant is hooked instead, so IME messages are seen where they
                // are actually delivered. If there is no focus, or focus is outside the wrapped
                // window, the wrapped handle is kept.
                IntPtr hWnd = base.GetHookHandle();
                if(hWnd == IntPtr.Zero)
                    return hWnd;
                IntPtr hFocused = UnsafeNativeMethods.GetFocus();
                if(hFocused == IntPtr.Zero || hWnd == hFocused)
                    return hWnd;
                if(UnsafeNativeMethods.IsChild(hWnd, hFocused))
                    return hFocused;

                return hWnd;
            }

            protected override bool PreProcessMessage(ref Message m)
            {
                // A private WM_USER+3 message carries the owner's hash code in LParam, so a
                // message posted by another GcIme instance to the same window is passed on rather
                // than raising this instance's event.
                if(m.Msg == WM_USER_RESULTSTR)
                {
                    if(m.LParam.ToInt32() == _owner.GetHashCode())
                    {
                        // The event arguments come from the cached _resultStringEventArgs field,
                        // not from the message; returning true reports the message as consumed.
                        _owner.OnResultString(_owner._resultStringEventArgs);
                        return true;
                    }
                }

                return base.PreProcessMessage(ref m);
            }
        }
        #endregion

        #region Nested Class -- ImeModeConversion
        /// <summary>
        /// Index constants for the per-language ImeMode tables, plus the set and clear bit masks
        /// that SetImeModeToImeDevice applies to the device's conversion mode.
        /// </summary>
        private class ImeModeConversion
        {
            public const int NotAvailable = 0;
            public const int ImeDisabled = 1;
            public const int ImeDirectInput = 2;
            public const int ImeClosed = 3;
            /// <summary>
            /// ImeNativeInput shares index 4 with ImeNativeFullHiragana, so each table has 10
            /// slots, indexed 0 through 9.
            /// </summary>
            public const int ImeNativeInput = 4;
            public const int ImeNativeFullHiragana = 4;
            public const int ImeNativeHalfHiragana = 5;
            public const int ImeNativeFullKatakana = 6;
            public const int ImeNativeHalfKatakana = 7;
            public const int ImeAlphaFull = 8;
            public const int ImeAlphaHalf = 9;

            /// <summary>
            /// Indexed by the constants above. For example, GetImeModeFromImeDevice on a Japanese
            /// IME with Native and Katakana set but FullShape clear picks index 7, KatakanaHalf.
            /// </summary>
            public static readonly ImeMode[] JapaneseTable = new ImeMode[] { 
				ImeMode.Inherit,
				ImeMode.Disable,
				ImeMode.Off,
				ImeMode.Off,
				ImeMode.Hiragana,
				ImeMode.Hiragana,
				ImeMode.Katakana,
				ImeMode.KatakanaHalf,
				ImeMode.AlphaFull,
				ImeMode.Alpha
			};
            public static readonly ImeMode[] KoreanTable = new ImeMode[] { 
				ImeMode.Inherit,
				ImeMode.Disable,
				ImeMode.Alpha,
				ImeMode.Alpha,
				ImeMode.HangulFull,
				ImeMode.Hangul,
				ImeMode.HangulFull,
				ImeMode.Hangul,
				ImeMode.AlphaFull,
				ImeMode.Alpha
			};
            public static readonly ImeMode[] ChineseTable = new ImeMode[] { 
				ImeMode.Inherit,
				ImeMode.Disable,
				ImeMode.Off,
				ImeMode.Close,
				ImeMode.On,
				ImeMode.On,
				ImeMode.On,
				ImeMode.On,
				ImeMode.Off,
				ImeMode.Off
			};
            /// <summary>
            /// An empty array whose reference identity marks an unsupported language; callers
            /// compare against it with == and never index it.
            /// </summary>
            public static readonly ImeMode[] UnsupportedTable = new ImeMode[0];

            public static ImeMode[] InputLanguageTable
            {
                get
                {
                    // The low 16 bits of the keyboard layout handle hold the input language id,
                    // which is matched against the LCIDs listed below.
                    switch((int)InputLanguage.CurrentInputLanguage.Handle & 0xFFFF)
                    {
                        case 1028:  // zh-TW
                        case 2052:  // zh-CN
                        case 3076:  // zh-HK
                        case 4100:  // zh-SG
                        case 5124:  // zh-MO
                            return ChineseTable;
                        case 1042:  // ko-KR
                        case 2066:  // ko-KR (Johab)
                            return KoreanTable;
                        case 1041:  // ja-JP
                            return JapaneseTable;
                        default:
                            return UnsupportedTable;
                    }
                }
            }

            /// <summary>
            /// Built lazily on first access and never rebuilt; the dictionary is static and is not
            /// thread-local.
            /// </summary>
            private static Dictionary<ImeMode, ImeModeConversion> _imeModeConversionBits;
            public static Dictionary<ImeMode, ImeModeConversion> ImeModeConversionBits
            {
                get
                {
                    if(_imeModeConversionBits == null)
                    {
                        _imeModeConversionBits = new Dictionary<ImeMode, ImeModeConversion>();
                        // Each entry pairs the bits to OR in with the bits to mask out. Hiragana,
                        // for example, turns on Native and FullShape and removes Katakana, so a
                        // device in full-width katakana moves to full-width hiragana.
                        _imeModeConversionBits.Add(
                            ImeMode.Hiragana,
                            new ImeModeConversion(
                            Framework.Input.Ime.ImeConversionMode.Native | Framework.Input.Ime.ImeConversionMode.FullShape,
                            Framework.Input.Ime.ImeConversionMode.Katakana));
                        _imeModeConversionBits.Add(
                            ImeMode.Katakana,
                            new ImeModeConversion(
                            Framework.Input.Ime.ImeConversionMode.Native
                            | Framework.Input.Ime.ImeConversionMode.Katakana
                            | Framework.Input.Ime.ImeConversionMode.FullShape,
                            Framework.Input.Ime.ImeConversionMode.Alphanumeric));
                        // KatakanaHalf sets only Language and clears FullShape. Any Native or
                        // Katakana bits already on the device are kept as they are.
                        _imeModeConversionBits.Add(
                            ImeMode.KatakanaHalf,
                            new ImeModeConversion(
                            Framework.Input.Ime.ImeConversionMode.Language,
                            Framework.Input.Ime.ImeConversionMode.FullShape));
                        _imeModeConversionBits.Add(
                            ImeMode.AlphaFull,
                            new ImeModeConversion(
                            Framework.Input.Ime.ImeConversionMode.FullShape,
                            Framework.Input.Ime.ImeConversionMode.Language));
                        // Alpha sets the Alphanumeric value and strips Native, Katakana and
                        // FullShape, leaving half-width alphanumeric input.
                        _imeModeConversionBits.Add(
                            ImeMode.Alpha,
                            new ImeModeConversion(
                            Framework.Input.Ime.ImeConversionMode.Alphanumeric,
                            Framework.Input.Ime.ImeConversionMode.Native
                            | Framework.Input.Ime.ImeConversionMode.Katakana
                            | Framework.Input.Ime.ImeConversionMode.FullShape));
                        _imeModeConversionBits.Add(
                            ImeMode.HangulFull,
                            new ImeModeConversion(
                            Framework.Input.Ime.ImeConversionMode.Native
                            | Framework.Input.Ime.ImeConversionMode.FullShape,
                            Framework.Input.Ime.ImeConversionMode.Alphanumeric));
                        _imeModeConversionBits.Add(
                            ImeMode.Hangul,
                            new ImeModeConversion(
                            Framework.Input.Ime.ImeConversionMode.Native,
                            Framework.Input.Ime.ImeConversionMode.FullShape));
                    }
                    return _imeModeConversionBits;
                }
            }

            public readonly Framework.Input.Ime.ImeConversionMode SetBits;
            public readonly Framework.Input.Ime.ImeConversionMode ClearBits;

            /// <summary>
            /// Private constructor: instances exist only as values in ImeModeConversionBits.
            /// </summary>
            private ImeModeConversion(Framework.Input.Ime.ImeConversionMode setBits, Framework.Input.Ime.ImeConversionMode clearBits)
            {
                this.SetBits = setBits;
                this.ClearBits = clearBits;
            }
        }
        #endregion

		#region Nested Class -- InputScopeMessageProcessor
		/// <summary>
		/// Message hook added to the shared window wrapper. It resets a control's input scope when
		/// focus leaves, and keeps the IME from switching modes while a non-default input scope is
		/// in force.
		/// </summary>
		private class InputScopeMessageProcessor : IMessageProcessor
		{
			private GcIme _owner;

			public InputScopeMessageProcessor(GcIme owner)
			{
				_owner = owner;
			}

			#region IMessageProcessor Members

			public bool PreProcess(ref Message m)
			{
				if(m.Msg == 0x0008) // WM_KILLFOCUS
				{
					// On focus loss the scope goes back to Default on the wrapper's current
					// control, so the next control does not inherit it.
					Control target = _owner._virtualWindow.FactWindow as Control;
					if(target != null)
						UnsafeSetInputScope(target, InputScopeNameValue.Default);
				}
				else if(m.Msg == 0x0282) // WM_IME_NOTIFY
				{
					Control target;
					int flags = (int)m.WParam;

					// Only conversion-mode and open-status notifications are filtered; other IME
					// notifications pass through.
					if(flags == 0x0006 ||	// IMN_SETCONVERSIONMODE
						flags == 0x0008)	// IMN_SETOPENSTATUS
					{
						target = _owner._virtualWindow.FactWindow as Control;
						// This checks the control's own InputScope entry, not the parent chain
						// that InternalGetInputScope walks. A scope inherited from a parent
						// therefore does not suppress these notifications.
						if(target != null && _owner.GetInputScope(target) != InputScopeNameValue.Default)
							return true;
					}
				}

				return false;
			}

			public void PostProcess(ref Message m)
			{
			}
			#endregion
		}
		#endregion

		#region Nested Class -- ExtenededPropertiesData
		/// <summary>
		/// Per-control settings record stored in _data. A new instance holds every field's default,
		/// so it equals Default, and callers use that comparison to decide when to drop a control's
		/// entry.
		/// </summary>
		private class ExtendedPropertiesData
		{
			public static readonly ExtendedPropertiesData Default = new ExtendedPropertiesData();

			public ImeSentenceMode SentenceMode;
			public bool AutoShowSoftKeyboard;
			public ReadingStringOutput ReadingStringOutput;
			public bool CausesImeEvent;
			public KanaMode KanaMode;
			public InputScopeNameValue InputScope;

			public override bool Equals(object obj)
			{
				// Equality is by value over all six fields, delegated to the == operator below.
				return obj is ExtendedPropertiesData && this == (obj as ExtendedPropertiesData);
			}

			public static bool operator == (ExtendedPropertiesData a, ExtendedPropertiesData b)
			{
				// Same reference (including both null) is equal; exactly one null is unequal;
				// otherwise every field must match.
				if(ReferenceEquals(a, b))
					return true;
				if(((object)a == null) || ((object)b == null))
					return false;

				return
					a.SentenceMode == b.SentenceMode &&
					a.AutoShowSoftKeyboard == b.AutoShowSoftKeyboard &&
					a.ReadingStringOutput == b.ReadingStringOutput &&
					a.CausesImeEvent == b.CausesImeEvent &&
					a.KanaMode == b.KanaMode &&
					a.InputScope == b.InputScope;
			}

			public static bool operator != (ExtendedPropertiesData a, ExtendedPropertiesData b)
			{
				return !(a == b);
			}

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
		}
		#endregion

        #region Constant
        private const string CLASSNAME_IMEPAD = "msime98imepad";
        private const int IMEPADCOMMAND_CLOSE = 264;
        /// <summary>
        /// 0x400 is WM_USER, so this private message number is 0x403; it is matched in
        /// ImeWindowWrapper.PreProcessMessage.
        /// </summary>
        private const int WM_USER_RESULTSTR = 0x400 + 3;
        #endregion

        #region Fields
        /// <summary>
        /// One settings entry per control that has at least one non-default value; the keys also
        /// decide which controls have focus handlers attached.
        /// </summary>
        private Dictionary<Control, ExtendedPropertiesData> _data = new Dictionary<Control, ExtendedPropertiesData>();
        /// <summary>
        /// Furigana services exist only for controls whose ReadingStringOutput mode is
        /// Intelligence; each is disposed when it is replaced or when its control is removed.
        /// </summary>
        private Dictionary<Control, FuriganaService> _furiganaServices = new Dictionary<Control, FuriganaService>();
        /// <summary>
        /// User-supplied alphabet-to-reading overrides, keyed by the normalized character (see
        /// NormalizeAlphabetMappingKey); looked up before DefaultAlphabetMapping.
        /// </summary>
        private Dictionary<char, string> _customAlphabetMapping = new Dictionary<char, string>();

        // the pseudo window of native for Ime
        private WindowWrapper _virtualWindow;

        // a cache value of ImeSentenceMode
        private Ime.ImeSentenceMode? _cachedImeSentenceMode;

        // the class for handling ime
        private Ime _imeDevice;

        // cache for output string when raise result string event
        private ResultStringEventArgs _resultStringEventArgs;

        /// <summary>
        /// ThreadStatic gives each UI thread its own lazily built default mapping, so there is no
        /// shared-initialization race between threads.
        /// </summary>
        [ThreadStatic]
        private static Dictionary<char, string> DEFAULT_ALPHABETMAPPING;

        /// <summary>
        /// IsSpace treats both of these as a space, and ConvertString writes every such character
        /// out as DBCS_SPACE.
        /// </summary>
        public const char SBCS_SPACE = ' ';
        public const char DBCS_SPACE = '\u3000';
        #endregion

        #region Initializer
        public GcIme()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Behaves the same as the public constructor; the arguments are ignored.
        /// </summary>
        internal GcIme(object dummy1, object dummy2)
        {
            InitializeComponent();
        }

        /// <summary>
        /// The input-scope processor is attached once here, so every focused control served by this
        /// wrapper has its WM_KILLFOCUS and WM_IME_NOTIFY messages filtered.
        /// </summary>
        private void InitializeComponent()
        {
            _virtualWindow = new ImeWindowWrapper(this);
            // Ime specific settings
            InputScopeMessageProcessor inputScopeMessageProcessor = new InputScopeMessageProcessor(this);
            ((IMessageWindow)_virtualWindow).AddMessageProcessor(inputScopeMessageProcessor);
        }
        #endregion

        #region Editor's Ime Support

        #region static properties
        public static bool IsActive
        {
            // Passing 0 to GetKeyboardLayout queries the calling thread, so the answer reflects
            // the active layout of the UI thread that reads it.
            get { return UnsafeNativeMethods.ImmIsIME(UnsafeNativeMethods.GetKeyboardLayout(0)); }
        }

        public static bool IsConverting
        {
            get
            {
                // With no open forms nothing can hold a composition, so the native focus query is
                // skipped.
                if(Application.OpenForms.Count == 0)
                    return false;
                return GetImeIsConverting();
            }
        }

        private static bool GetImeIsConverting()
        {
            IntPtr handle = UnsafeNativeMethods.GetFocus();
            // A focus handle that is zero or no longer a window yields false instead of reaching
            // the throwing overload.
            return UnsafeNativeMethods.IsWindow(handle) && GetImeIsConverting(new WindowHost(handle));
        }

        private static bool GetImeIsConverting(IWin32Window window)
        {
            if(window == null)
                throw new ArgumentNullException("window");
            if(!UnsafeNativeMethods.IsWindow(window.Handle))
                throw new ArgumentException(SR<Strings>.GetString("GcIme.GetImeIsConverting"));

            bool bConverting = false;
            // A short-lived Ime is created only to read IsEditing and is disposed at once; it does
            // not touch the component's own _imeDevice.
            using(Ime ime = new Ime(window))
            {
                bConverting = ime.IsEditing;
            }
            return bConverting;
        }
        #endregion

        #region Utility Functions
        private delegate bool GetImeIsConvertingCallBack(Form form);
        #endregion

        #region Miscellaneous
        /// <summary>
        /// Parses a localized resource of ';'-separated entries. Each entry is trimmed, its first
        /// character becomes the key, and the text from index 3 on becomes the reading, so an item
        /// " Q--xyz " yields key 'Q' and value "xyz".
        /// </summary>
        private static Dictionary<char, string> DefaultAlphabetMapping
        {
            get
            {
                if(DEFAULT_ALPHABETMAPPING == null)
                {
                    DEFAULT_ALPHABETMAPPING = new Dictionary<char, string>();

                    // AlphabetReadingMapping
                    try
                    {
                        string defaultMapping = SR<Strings>.GetString("Ime.DefaultAlphabetMapping");
                        if(!string.IsNullOrEmpty(defaultMapping))
                        {
                            char[] SPLITCHARS = new char[] { ';' };
                            const int LENGTH = 3;
                            string[] mappingArray = defaultMapping.Split(SPLITCHARS, StringSplitOptions.RemoveEmptyEntries);
                            foreach(string item in mappingArray)
                            {
                                string element = item.Trim();
                                // A duplicate key or an entry shorter than one character throws
                                // here; the empty catch swallows it and keeps the entries added so
                                // far, and the mapping is not rebuilt on later reads because the
                                // field is no longer null.
                                DEFAULT_ALPHABETMAPPING.Add(element[0], element.Substring(LENGTH));
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                return DEFAULT_ALPHABETMAPPING;
            }
        }
        #endregion //Utility Functions

        #region IExtender Members

        /// <summary>
        /// Only the listed WinForms control types get the extender properties in the designer; any
        /// other control, and any non-control, returns false.
        /// </summary>
        bool IExtenderProvider.CanExtend(object extendee)
        {
            bool result = false;

            if(extendee is Control)
            {
                if(extendee is MaskedTextBox
                  || extendee is RichTextBox
                  || extendee is ComboBox
                  || extendee is DataGridView
                  || extendee is ListView
                  || extendee is TreeView
                  || extendee is PropertyGrid
                  || extendee is ContextMenuStrip
                  || extendee is MenuStrip
                  || extendee is ToolStrip
                  || extendee is DateTimePicker
                  || extendee is NumericUpDown
                )
                {
                    result = true;
                }
            }

            return result;
        }

        #endregion

        #region ImeSentenceMode
        [SRCategory("Category.Behavior")]
        [SRDescription("Ime.ImeSentenceMode")]
        public ImeSentenceMode GetImeSentenceMode(Control control)
        {
            if(control == null)
                throw new ArgumentNullException("control");

            // The effective mode comes from the nearest ancestor, the control included, that sets
            // a mode other than Inherit. NoControl means no ancestor sets one, and it is returned
            // without asking the device.
            ImeSentenceMode mode = InternalGetImeSentenceMode(control);
            if(mode == ImeSentenceMode.NoControl)
                return mode;
            // For the control the IME is currently attached to, the live device mode is returned
            // when the IME is Japanese (LCID 1041), so a change the user made in the IME toolbar
            // shows up before it is written back.
            if(_virtualWindow.FactWindow == control && _imeDevice.Language.Culture.Name == CultureInfo.GetCultureInfo(1041).Name)
                return GetImeSentenceModeFromImeDevice(_imeDevice);
            return mode;
        }

        [SRCategory("Category.Behavior")]
        [SRDescription("Ime.ImeSentenceMode")]
        public void SetImeSentenceMode(Control control, ImeSentenceMode sentenceMode)
        {
            if(control == null)
                throw new ArgumentNullException("control");
            if(!Enum.IsDefined(typeof(ImeSentenceMode), sentenceMode))
                throw new InvalidEnumArgumentException("sentenceMode", (int)sentenceMode, typeof(ImeSentenceMode));
            // Setting Inherit on a control with no entry changes nothing, so no entry or handlers
            // are created.
            if(!_data.ContainsKey(control) && sentenceMode == ImeSentenceMode.Inherit)
                return;

            // check sentence mode which the control inherits
            ImeSentenceMode inheritImeSentenceMode = InternalGetImeSentenceMode(control);

            // set sentence mode
            if(!_data.ContainsKey(control) || _data[control].SentenceMode != sentenceMode)
            {
                if(!_data.ContainsKey(control))
                    Add(control);
                _data[control].SentenceMode = sentenceMode;

                if(control.Focused)
                {
                    // Moving from NoControl to a real mode asks UpdateImeSentenceMode to first
                    // save the device's current mode in _cachedImeSentenceMode, so it can be
                    // restored when control of the mode ends.
                    if(inheritImeSentenceMode == ImeSentenceMode.NoControl && inheritImeSentenceMode != sentenceMode)
                    {
                        // the sentence mode has changed from NoControl to other mode.
                        UpdateImeSentenceMode(control, true);
                    }
                    else
                    {
                        UpdateImeSentenceMode(control, false);
                    }
                }
                else if(control.ContainsFocus)
                {
                    // A control can contain focus without being focused, for example a panel whose
                    // child is focused; the focused window is resolved to a Control, trying its
                    // child-handle owner when it is not itself a Control.
                    IntPtr focusedHandle = UnsafeNativeMethods.GetFocus();
                    Control focusedControl = Control.FromHandle(focusedHandle);
                    if(focusedControl == null)
                        focusedControl = Control.FromChildHandle(focusedHandle);
                    if(focusedControl != null)
                    {
                        bool cacheImeSentenceMode = false;
                        if(inheritImeSentenceMode == ImeSentenceMode.NoControl && inheritImeSentenceMode != sentenceMode)
                        {
                            // check cache "sentenceMode"
                            // search same level control which has sentence mode.
                            ImeSentenceMode modeOfOthers;
                            // Walks up from the focused control, stopping before the control being
                            // set. If no nearer ancestor already sets a mode, the device mode has
                            // not been cached yet and must be cached now.
                            Control loop = focusedControl;
                            do
                            {
                                modeOfOthers = _data.ContainsKey(loop) ? _data[loop].SentenceMode : ImeSentenceMode.Inherit;
                                loop = loop.Parent;
                            }
                            while(modeOfOthers == ImeSentenceMode.Inherit && loop != null && loop != control);
                            if(modeOfOthers == ImeSentenceMode.Inherit)
                                cacheImeSentenceMode = true;
                        }
                        UpdateImeSentenceMode(focusedControl, cacheImeSentenceMode);
                    }
                }
            }

            // if empty data, remove 
            if(_data[control] == ExtendedPropertiesData.Default)
                Remove(control);
        }

        [Obfuscation(Exclude=true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeImeSentenceMode(Control control)
        {
            // Designer serialization hook: only a stored mode other than Inherit is written.
            return control != null && _data.ContainsKey(control) &&
                _data[control].SentenceMode != ImeSentenceMode.Inherit;
        }

        public void ResetImeSentenceMode(Control control)
        {
            SetImeSentenceMode(control, ImeSentenceMode.Inherit);
        }
        #endregion //ImeSentenceMode

        #region AutoShowSoftKeyboard
        [Obsolete]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SRCategory("Category.Behavior")]
        [SRDescription("Ime.AutoShowSoftKeyboard")]
        [DefaultValue(false)]
        public bool GetAutoShowSoftKeyboard(Control control)
        {
            if(control == null)
                throw new ArgumentNullException("control");

            // An unregistered control reports false without an entry being created.
            return _data.ContainsKey(control) ? _data[control].AutoShowSoftKeyboard : false;
        }

        [Obsolete]
        [SRCategory("Category.Behavior")]
        [SRDescription("Ime.AutoShowSoftKeyboard")]
        [DefaultValue(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetAutoShowSoftKeyboard(Control control, bool autoShowSoftKeyboard)
        {
            if(control == null)
                throw new ArgumentNullException("control");

            // Turning the flag off on an unregistered control is a no-op; turning it on registers
            // the control first.
            if(!_data.ContainsKey(control))
            {
                if(!autoShowSoftKeyboard)
                    return;

                Add(control);
                if(control.Focused)
                {
                    // For an already focused control the device is rebuilt at once so the new
                    // setting takes effect without waiting for another GotFocus.
                    _data[control].AutoShowSoftKeyboard = autoShowSoftKeyboard;
                    RecreateImeDevice(control);
                    BeginControlSoftKeyoard();
                    return;
                }
            }
            if(_data[control].AutoShowSoftKeyboard != autoShowSoftKeyboard)
            {
                _data[control].AutoShowSoftKeyboard = autoShowSoftKeyboard;
                if(control == _virtualWindow.FactWindow)
                {
                    if(autoShowSoftKeyboard)
                        BeginControlSoftKeyoard();
                    else
                    {
                        // The flag is set to true just for the EndControlSoftKeyoard call and then
                        // replaced with the requested value.
                        _data[control].AutoShowSoftKeyboard = true;
                        EndControlSoftKeyoard();
                        _data[control].AutoShowSoftKeyboard = autoShowSoftKeyboard;
                    }
                }
            }

            // if empty data, remove 
            if(_data[control] == ExtendedPropertiesData.Default)
                Remove(control);
        }
        #endregion //AutoShowSoftKeyboard

        #region ReadingStringOutput
        [SRCategory("Category.Behavior")]
        [SRDescription("Ime.ReadingStringOutput")]
        public ReadingStringOutput GetReadingStringOutput(Control control)
        {
            if(control == null)
                throw new ArgumentNullException("control");

            // An unregistered control reports ReadingStringOutput.None.
            return _data.ContainsKey(control) ?
                _data[control].ReadingStringOutput : ReadingStringOutput.None;
        }

        public void SetReadingStringOutput(Control control, ReadingStringOutput readingStringOutput)
        {
            if(control == null)
                throw new ArgumentNullException("control");
            // wrong config, it will occur exception in object handler.
            if(control == readingStringOutput.TargetControl)
                throw new ArgumentException(SR<Strings>.GetString("GcIme.SetReadingStringOutput"));
            // Equal values, compared with object.Equals, end the call early, so handlers and the
            // furigana service are left untouched.
            if(object.Equals(GetReadingStringOutput(control), readingStringOutput))
                return;
            if(!_data.ContainsKey(control))
                Add(control);

            // reset target
            _data[control].ReadingStringOutput = readingStringOutput;

            // create new ime-device to reset menu-item
            if(control.Focused && _virtualWindow.FactWindow == null)
                RecreateImeDevice(control);

            // if empty data, remove 
            if(_data[control] == ExtendedPropertiesData.Default)
                Remove(control);

            // add disposed event
            if(readingStringOutput.TargetControl != null && !readingStringOutput.TargetControl.IsDisposed)
                readingStringOutput.TargetControl.Disposed += new EventHandler(TargetControl_Disposed);

            // update furigana service
            if(_furiganaServices.ContainsKey(control))
            {
                // Any existing service is detached and disposed before a new one may be created,
                // so a control never has two services.
                FuriganaService furiganaService = _furiganaServices[control];
                _furiganaServices.Remove(control);
                furiganaService.FuriganaChanged -= OnFuriganaServiceFuriganaChanged;
                furiganaService.Dispose();
            }
            if(readingStringOutput.OutputMode == ReadingStringOutputMode.Intelligence)
            {
                // CreateService may return null, in which case no furigana tracking is set up for
                // this control.
                FuriganaService furiganaService = FuriganaService.CreateService(control);
                if(furiganaService != null)
                {
                    furiganaService.KanaMode = _data[control].KanaMode;
                    _furiganaServices.Add(control, furiganaService);
                    furiganaService.FuriganaChanged += OnFuriganaServiceFuriganaChanged;
                    // If the control is already focused, the service is bound to the live device
                    // now rather than waiting for the next GotFocus.
                    if(control.Focused)
                        furiganaService.UpdateImeDevice(_imeDevice);
                    // Existing text is pushed through the change handler once, so the target shows
                    // a reading right away instead of waiting for the next edit.
                    if(!string.IsNullOrEmpty(control.Text))
                        OnFuriganaServiceFuriganaChanged(furiganaService, EventArgs.Empty);
                }
            }
        }

        [Obfuscation(Exclude=true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeReadingStringOutput(Control control)
        {
            return control != null && _data.ContainsKey(control) &&
                _data[control].ReadingStringOutput != ReadingStringOutput.None;
        }

        public void ResetReadingStringOutput(Control control)
        {
            SetReadingStringOutput(control, ReadingStringOutput.None);
        }
        #endregion //ReadingStringOutput

        #region CausesImeEvent
        [SRCategory("Category.Behavior")]
        [SRDescription("Ime.CausesImeEvent")]
        [DefaultValue(false)]
        public bool GetCausesImeEvent(Control control)
        {
            if(control == null)
                throw new ArgumentNullException("control");

            // An unregistered control does not raise IME events.
            return _data.ContainsKey(control) ? _data[control].CausesImeEvent : false;
        }

        public void SetCausesImeEvent(Control control, bool causesImeEvent)
        {
            if(control == null)
                throw new ArgumentNullException("control");
            // An unchanged value returns early, so no entry is created for a false value on a new
            // control.
            if(object.Equals(GetCausesImeEvent(control), causesImeEvent))
                return;
            if(!_data.ContainsKey(control))
                Add(control);

            // reset target
            _data[control].CausesImeEvent = causesImeEvent;

            // create new ime-device to reset menu-item
            if(control.Focused && _virtualWindow.FactWindow == null)
                RecreateImeDevice(control);

            // if empty data, remove 
            if(_data[control] == ExtendedPropertiesData.Default)
                Remove(control);
        }
        #endregion //CausesImeEvent

        #region ImePad Functions
        #region ImeConversion
        public static string[] GetConversionList(string readingString)
        {
            if(readingString == null)
                throw new ArgumentNullException("readingString");

            // Asks the Japanese IME language service for conversion candidates of a reading
            // string, with candidates merged into one list.
            IFELanguageWrapper wrapper = new IFELanguageWrapper();
            return wrapper.GetConversionList(
                "MSIME.Japan",
                NativeMethods.FELANG_REQUEST.FELANG_REQ_CONV,
                NativeMethods.FELANG_CMODE.FELANG_CMODE_MERGECAND,
                readingString);
        }

        public static string[] GetReverseConversionList(string resultString)
        {
            if(resultString == null)
                throw new ArgumentNullException("resultString");

            // Same as GetConversionList but with the reverse request, mapping converted text back
            // to its readings.
            IFELanguageWrapper wrapper = new IFELanguageWrapper();
            return wrapper.GetConversionList(
                "MSIME.Japan",
                NativeMethods.FELANG_REQUEST.FELANG_REQ_REV,
                NativeMethods.FELANG_CMODE.FELANG_CMODE_MERGECAND,
                resultString);
        }

        public static void Convert(string convertString, ConvertMode mode)
        {
            // A null or empty string is ignored rather than clearing the current composition.
            if(string.IsNullOrEmpty(convertString))
                return;

            // search focused control
            using(Ime ime = new Ime(new ImeHost(UnsafeNativeMethods.GetFocus())))
            {
                // Nothing happens unless the IME is open.
                if(ime.StatusWindow.Status == Ime.ImeStatus.On)
                {
                    switch(mode)
                    {
                        // Each mode first cancels any composition in progress, then writes the
                        // string. NoCandidate leaves it unconverted, FirstInCandidate converts it,
                        // and ShowCandidate also opens the first candidate window with its first
                        // entry selected.
                        case ConvertMode.NoCandidate:
                            ime.CompositionWindow.Cancel();
                            ime.CompositionWindow.String = convertString;
                            break;
                        case ConvertMode.ShowCandidate:
                            ime.CompositionWindow.Cancel();
                            ime.CompositionWindow.String = convertString;
                            ime.CompositionWindow.Convert();
                            ime.CandidateWindows[0].Show();
                            ime.CandidateWindows[0].SelectedCandidateIndex = 0;
                            break;
                        case ConvertMode.FirstInCandidate:
                            ime.CompositionWindow.Cancel();
                            ime.CompositionWindow.String = convertString;
                            ime.CompositionWindow.Convert();
                            break;
                    }
                }
            }
        }

        public static void Convert(Control target, string convertString, ConvertMode mode)
        {
            // Silently returns if the control is null or cannot take focus, or if Focus() fails,
            // because Convert acts only on the focused window.
            if(target == null || !target.CanFocus)
                return;
            if(!target.Focused && !target.Focus())
                return;

            Convert(convertString, mode);
        }
        #endregion //ImeConversion
        #endregion //ImePad Functions

        #region KanaMode
        [SRCategory("Category.Behavior")]
        [SRDescription("Ime.KanaMode")]
        [DefaultValue(KanaMode.KatakanaHalf)]
        public KanaMode GetKanaMode(Control control)
        {
            if(control == null)
                throw new ArgumentNullException("control");

            // An unregistered control reports KatakanaHalf, the same as the DefaultValue
            // attribute.
            return _data.ContainsKey(control) ?
                _data[control].KanaMode : KanaMode.KatakanaHalf;
        }

        public void SetKanaMode(Control control, KanaMode value)
        {
            if(control == null)
                throw new ArgumentNullException("control");
            if(!Enum.IsDefined(typeof(KanaMode), value))
                throw new InvalidEnumArgumentException("value", (int)value, typeof(KanaMode));
            if(GetKanaMode(control) == value)
                return;
            if(!_data.ContainsKey(control))
                Add(control);

            _data[control].KanaMode = value;

            // update furigana service
            FuriganaService service = GetFuriganaService(control);
            if(service != null)
                service.KanaMode = value;

            // if empty data, remove 
            if(_data[control] == ExtendedPropertiesData.Default)
                Remove(control);
        }
        #endregion //KanaMode

        #endregion //Editor's Ime Support

        #region IDispose Support
        protected override void Dispose(bool disposing)
        {
            // The wrapper and the device are released before the entries are removed.
            if(_virtualWindow != null)
                _virtualWindow.Dispose();

            if(_imeDevice != null)
                _imeDevice.Dispose();

            // Keys are copied to an array because Remove edits _data, and changing a dictionary
            // while enumerating its keys would throw.
            Control[] targetControls = new Control[_data.Keys.Count];
            _data.Keys.CopyTo(targetControls, 0);
            for(int i = 0; i < targetControls.Length; i++)
            {
                // dispose event will be called during Remove. 
                Remove(targetControls[i]);
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Private Function
        /// <summary>
        /// Fires for every control that had handlers attached. When the active control inside the
        /// sender's container is not registered itself, focus handlers are moved onto it so its
        /// focus changes reach this component.
        /// </summary>
        private void OnAssociatedControlEnter(object sender, EventArgs e)
        {
            Control sendControl = sender as Control;
            // if this component is in designmode, this function have to do nothang.
            if(sendControl.Site != null && sendControl.Site.DesignMode)
                return;

            IContainerControl containerControl = sendControl.GetContainerControl();
            Control activeControl = null;
            if(containerControl == null || containerControl.ActiveControl == null)
                return;

            activeControl = containerControl.ActiveControl;

            if(_data.ContainsKey(activeControl))
                return;

            // for each focus changed, rebind focus event.
            sendControl.GotFocus -= new EventHandler(OnAssociatedControlGotFocus);
            sendControl.LostFocus -= new EventHandler(OnAssociatedControlLostFocus);
            sendControl.Leave -= new EventHandler(OnAssociatedControlLeave);

            activeControl.GotFocus -= new EventHandler(OnAssociatedControlGotFocus);
            activeControl.LostFocus -= new EventHandler(OnAssociatedControlLostFocus);
            activeControl.Leave -= new EventHandler(OnAssociatedControlLeave);

            activeControl.GotFocus += new EventHandler(OnAssociatedControlGotFocus);
            activeControl.LostFocus += new EventHandler(OnAssociatedControlLostFocus);
            activeControl.Leave += new EventHandler(OnAssociatedControlLeave);
        }

        private void OnAssociatedControlLeave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// One-shot handler: it unsubscribes itself before forwarding to the normal LostFocus
        /// logic.
        /// </summary>
        private void WapperOnAssociatedControlLostFocus(object sender, EventArgs e)
        {
            (sender as Control).LostFocus -= new EventHandler(WapperOnAssociatedControlLostFocus);
            OnAssociatedControlLostFocus(sender, e);
        }

        #region BackupAndRestore
        /// <summary>
        /// Rebuilds the device for the focused control, then applies the effective sentence mode.
        /// When the chain is NoControl it restores any cached device mode; otherwise it applies the
        /// chain's mode, first caching the device's mode if asked.
        /// </summary>
        private void UpdateImeSentenceMode(Control focusedControl, bool cacheImeSentenceMode)
        {
            // create new ime-device to reset menu-item
            RecreateImeDevice(focusedControl);

            // if editor is not JA-JP, will not apply SentenceMode
            if(_imeDevice.Language.Culture.Name != CultureInfo.GetCultureInfo(1041).Name)
                return;

            ImeSentenceMode sentenceMode = InternalGetImeSentenceMode(_virtualWindow.FactWindow as Control);
            if(sentenceMode == ImeSentenceMode.NoControl)
            {
                if(_cachedImeSentenceMode != null)
                {
                    _imeDevice.StatusWindow.SentenceMode = (Ime.ImeSentenceMode)_cachedImeSentenceMode;
                }
            }
            else
            {
                if(cacheImeSentenceMode)
                    _cachedImeSentenceMode = _imeDevice.StatusWindow.SentenceMode;
                SetImeSentenceModeToImeDevice(_imeDevice, sentenceMode);
            }
        }

        /// <summary>
        /// Walks from the control to the top of the parent chain and returns the first mode other
        /// than Inherit. If a form sets BiasForNames and its button and panel are Inherit, the
        /// button resolves to BiasForNames; with nothing set anywhere, or a null control, the
        /// result is NoControl.
        /// </summary>
        private ImeSentenceMode InternalGetImeSentenceMode(Control control)
        {
            if(control == null) return ImeSentenceMode.NoControl;

            ImeSentenceMode mode;
            do
            {
                mode = _data.ContainsKey(control) ? _data[control].SentenceMode : ImeSentenceMode.Inherit;
                control = control.Parent;
            }
            while(mode == ImeSentenceMode.Inherit && control != null);

            if(mode != ImeSentenceMode.Inherit)
                return mode;
            return ImeSentenceMode.NoControl;
        }
        #endregion

        #region AssociatedControl GotFocus Handler
        /// <summary>
        /// Registers a control. A leaf gets handlers on itself, while a control with children gets
        /// them on itself and on every non-container descendant through AttachEvent.
        /// </summary>
        private void Add(Control control)
        {
            _data.Add(control, new ExtendedPropertiesData());

            if(control.Controls.Count == 0)
            {
                // this control has not have children.
                control.GotFocus -= OnAssociatedControlGotFocus;
                control.LostFocus -= OnAssociatedControlLostFocus;
                control.Enter -= OnAssociatedControlEnter;

                control.GotFocus += OnAssociatedControlGotFocus;
                control.LostFocus += OnAssociatedControlLostFocus;
                control.Enter += OnAssociatedControlEnter;
            }
            else
            {
                // this control has children. 
                // recursive call for attach event.
                AttachEvent(control);
            }
        }

        /// <summary>
        /// Recursive. ContainerControl instances such as forms and user controls get no handlers of
        /// their own, but their children are still visited.
        /// </summary>
        private void AttachEvent(Control control)
        {
            // if container control have not been added to region, attach event.
            if(control as ContainerControl == null)
            {
                control.GotFocus -= new EventHandler(OnAssociatedControlGotFocus);
                control.LostFocus -= new EventHandler(OnAssociatedControlLostFocus);
                control.Enter -= new EventHandler(OnAssociatedControlEnter);
                control.GotFocus += new EventHandler(OnAssociatedControlGotFocus);
                control.LostFocus += new EventHandler(OnAssociatedControlLostFocus);
                control.Enter += new EventHandler(OnAssociatedControlEnter);
            }

            foreach(Control childControl in control.Controls)
            {
                AttachEvent(childControl);
            }
        }

        private void Remove(Control control)
        {
            // An entry is removed only if present; the furigana cleanup below still runs for a
            // control with no entry.
            if(_data.ContainsKey(control))
            {
                _data.Remove(control);

                // when inherite case, exit func and dont update event handler.
                for(Control parent = control.Parent; parent != null; parent = parent.Parent)
                {
                    if(_data.ContainsKey(parent))
                        return;
                }

                if(control.Controls.Count == 0)
                {
                    control.GotFocus -= OnAssociatedControlGotFocus;
                    control.LostFocus -= OnAssociatedControlLostFocus;
                    control.Enter -= OnAssociatedControlEnter;
                }
                else
                {
                    DetachEvent(control);
                }
            }

            // update furigana service
            if(_furiganaServices.ContainsKey(control))
            {
                FuriganaService service = _furiganaServices[control];
                _furiganaServices.Remove(control);
                service.Dispose();
            }
        }

        /// <summary>
        /// Mirror of AttachEvent: it removes the same handlers from the same set of controls.
        /// </summary>
        private void DetachEvent(Control control)
        {
            // if container control have not been added to region, detach event.
            if(control as ContainerControl == null)
            {
                control.GotFocus -= new EventHandler(OnAssociatedControlGotFocus);
                control.LostFocus -= new EventHandler(OnAssociatedControlLostFocus);
                control.Enter -= new EventHandler(OnAssociatedControlEnter);
            }

            foreach(Control childControl in control.Controls)
            {
                DetachEvent(childControl);
            }
        }

        private void OnAssociatedControlGotFocus(object sender, EventArgs e)
        {
            // Focus coming back to the control the IME is already attached to does not rebuild
            // anything.
            if(_virtualWindow.FactWindow == sender)
                return;

            // for return back from Editor when form is running as non-modal window
            // this event is generated both form-shown-case.
            // if form is running as non-modal window, GotFocus event is raised from
            // both this form and background-form, but the focused status is
            // opposite each other.
            Control control = sender as Control;
            if(control == null)
                return;

            // after update picker per this form
            if(!control.Focused)
                return;

            // The order matters: the device must exist before furigana editing, sentence mode and
            // input scope can bind to it.
            RecreateImeDevice(control);

            BeginFuriganaServiceEditing(control);

            BeginControlSentenceMode();
            BeginControlSoftKeyoard();

            UnsafeSetInputScope(control, InternalGetInputScope(control));
        }

        /// <summary>
        /// Returns the control's own input scope or, if that is Default, the first non-Default
        /// scope of an ancestor. If no ancestor sets one, Default is returned.
        /// </summary>
        private InputScopeNameValue InternalGetInputScope(Control ctrl)
        {
            InputScopeNameValue scope = GetInputScope(ctrl);
            if(scope == InputScopeNameValue.Default)
            {
                while((ctrl.Parent != null))
                {
                    ctrl = ctrl.Parent;
                    InputScopeNameValue tempScope = GetInputScope(ctrl);
                    if(tempScope != InputScopeNameValue.Default)
                    {
                        scope = tempScope;
                        break;
                    }
                }
            }
            return scope;
        }
        #endregion

        #region AssociatedControl LostFocus Handler
        private void OnAssociatedControlLostFocus(object sender, EventArgs e)
        {
            // Should disregard lost focus from some picker.
            if(_virtualWindow.FactWindow != sender)
                return;

            Control control = sender as Control;
            if(control == null || control.Focused)
                return;

            // prevent from multi calling
            if(_virtualWindow.FactWindow == null)
                return;

            // The End steps run while the device still exists, because EndControlSentenceMode
            // reads and writes through _imeDevice; the device is disposed only after them.
            EndFuriganaServiceEditing(control);
            EndControlSoftKeyoard();
            EndControlSentenceMode();

            DisposeImeDevice();
            _imeDevice = null;

            // FactWindow and _imeDevice are cleared together, keeping the rule that a non-null
            // FactWindow always has a live device.
            _virtualWindow.FactWindow = null;
        }

        /// <summary>
        /// Event handlers are removed before disposal so the old device cannot call back into this
        /// component.
        /// </summary>
        private void DisposeImeDevice()
        {
            if(_imeDevice != null)
            {
                // dispose ime device
                _imeDevice.StatusWindow.Opening -= new EventHandler(OnImeDeviceStatusWindowOpening);
                _imeDevice.StatusWindow.Closing -= new EventHandler(OnImeDeviceStatusWindowClosing);
                _imeDevice.CompositionWindow.CompositionChanged -= new Ime.ImeCompositionChangedEventHandler(OnImeDeviceCompositionWindowCompositionChanged);
                _imeDevice.Dispose();
            }
        }
        #endregion

        #endregion

        #region Ime Support
        #region Event Handler of Ime Device
        private void CreateImeDevice(WindowWrapper wrapper)
        {
            // The device is built over the shared wrapper, so it follows whatever FactWindow
            // currently points to; ImeType.Bidirection is passed to the Ime constructor.
            _imeDevice = new Ime(wrapper, ImeType.Bidirection);
            _imeDevice.StatusWindow.Opening += new EventHandler(OnImeDeviceStatusWindowOpening);
            _imeDevice.StatusWindow.Closing += new EventHandler(OnImeDeviceStatusWindowClosing);
            _imeDevice.CompositionWindow.CompositionChanged += new Ime.ImeCompositionChangedEventHandler(OnImeDeviceCompositionWindowCompositionChanged);
        }

        private void RecreateImeDevice(Control targetControl)
        {
            // work around about IME-PAD overlapping bug.
            // prepair that this variable always have to be null
            // except focused control is Editor's own value.
            DisposeImeDevice();
            // FactWindow is set before the device is built, so the new device attaches to the
            // target control.
            _virtualWindow.FactWindow = targetControl;
            CreateImeDevice(_virtualWindow);
            if(targetControl != null && targetControl.Focused)
            {
                targetControl = GetOutterControl(targetControl);
                if(_data.ContainsKey(targetControl))
                {
                    ReadingStringOutput target = _data[targetControl].ReadingStringOutput;
                    // Only Intelligence-mode output has a furigana service, and it is moved over
                    // to the new device.
                    if(target.OutputMode == ReadingStringOutputMode.Intelligence)
                    {
                        FuriganaService service = GetFuriganaService(targetControl);
                        if(service != null)
                        {
                            service.UpdateImeDevice(_imeDevice);
                        }
                    }
                }
            }
        }

        private void BeginFuriganaServiceEditing(Control control)
        {
            FuriganaService service = GetFuriganaService(control);
            if(service != null)
            {
                // The service is given the current device when editing starts.
                service.StartEditing(_imeDevice);
            }
        }

        private void EndFuriganaServiceEditing(Control control)
        {
            FuriganaService service = GetFuriganaService(control);
            if(service != null)
            {
                service.EndEditing();
            }
        }

        /// <summary>
        /// Returns the control unchanged; every furigana lookup goes through it.
        /// </summary>
        private Control GetOutterControl(Control control)
        {
            return control;
        }

        private FuriganaService GetFuriganaService(Control control)
        {
            control = GetOutterControl(control);
            if(_furiganaServices.ContainsKey(control))
                return _furiganaServices[control];
            return null;
        }

        private void OnFuriganaServiceFuriganaChanged(object sender, EventArgs e)
        {
            // Readings are produced only while the current input language is Japanese (LCID 1041).
            if(InputLanguage.CurrentInputLanguage.Culture.LCID != CultureInfo.GetCultureInfo(1041).LCID)
                return;

            FuriganaService service = sender as FuriganaService;
            if(service != null)
            {
                string output = service.Furigana;
                ReadingStringOutput readingStringOutput = GetReadingStringOutput(service.TargetControl);
                // With alphabet mapping on, letters and symbols are first replaced by their
                // readings (custom mapping before default), and the result is then converted to
                // the service's kana mode.
                if(readingStringOutput.EnableAlphabetReadingMapping)
                {
                    output = ConvertAlphaToReading(output);
                    output = FuriganaHelper.ConvertString(output, service.KanaMode);
                }
                OutputReadingString(output, readingStringOutput.Target);
                // The result-string event is raised only when the source control has
                // CausesImeEvent set.
                if(GetCausesImeEvent(service.TargetControl))
                {
                    OnResultString(new ResultStringEventArgs(service.TargetControl, output));
                }
            }
        }

        /// <summary>
        /// Reads the text of an output target: a Control's Text, otherwise a public writable string
        /// Text property, otherwise a public writable Value property typed string or object.
        /// Anything else, or null, gives an empty string.
        /// </summary>
        private static string GetCurrentReadingString(object outputTarget)
        {
            if(outputTarget == null)
                return string.Empty;
            Control control = outputTarget as Control;
            if(control != null)
                return control.Text;

            PropertyInfo textProperty =
                outputTarget.GetType().GetProperty(
                "Text",
                System.Reflection.BindingFlags.GetProperty
                | System.Reflection.BindingFlags.Instance
                | System.Reflection.BindingFlags.Public);
            if(textProperty != null)
            {
                if(textProperty.PropertyType == typeof(string))
                {
                    // Only writable properties count here, matching the rules OutputReadingString
                    // uses to write.
                    if(textProperty.CanWrite)
                    {
                        object value = textProperty.GetValue(outputTarget, null);
                        if(value != null)
                            return value as string;
                        return string.Empty;
                    }
                }
            }
            PropertyInfo valueProperty =
                outputTarget.GetType().GetProperty(
                "Value",
                System.Reflection.BindingFlags.GetProperty
                | System.Reflection.BindingFlags.Instance
                | System.Reflection.BindingFlags.Public);
            if(valueProperty != null)
            {
                if(valueProperty.PropertyType == typeof(string)
                || valueProperty.PropertyType == typeof(object))
                {
                    if(valueProperty.CanWrite)
                    {
                        object value = valueProperty.GetValue(outputTarget, null);
                        if(value != null)
                            return value.ToString();
                        return string.Empty;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Writes a reading to the target using the same order as GetCurrentReadingString: a
        /// Control's Text, then a writable string Text, then a writable string or object Value. A
        /// target matching none of these is left unchanged.
        /// </summary>
        private static void OutputReadingString(string readingString, object outputTarget)
        {
            if(outputTarget == null) return;
            Control control = outputTarget as Control;
            if(control != null)
            {
                control.Text = readingString;
                return;
            }

            PropertyInfo textProperty =
                outputTarget.GetType().GetProperty(
                "Text",
                System.Reflection.BindingFlags.SetProperty
                | System.Reflection.BindingFlags.Instance
                | System.Reflection.BindingFlags.Public);
            if(textProperty != null)
            {
                if(textProperty.PropertyType == typeof(string))
                {
                    if(textProperty.CanWrite)
                    {
                        textProperty.SetValue(outputTarget, readingString, null);
                        return;
                    }
                }
            }
            PropertyInfo valueProperty =
                outputTarget.GetType().GetProperty(
                "Value",
                System.Reflection.BindingFlags.SetProperty
                | System.Reflection.BindingFlags.Instance
                | System.Reflection.BindingFlags.Public);
            if(valueProperty != null)
            {
                if(valueProperty.PropertyType == typeof(string)
                || valueProperty.PropertyType == typeof(object))
                {
                    if(valueProperty.CanWrite)
                    {
                        valueProperty.SetValue(outputTarget, readingString, null);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// When the IME status window opens, the control's sentence mode is applied again, since
        /// the IME may have reset it.
        /// </summary>
        private void OnImeDeviceStatusWindowOpening(object sender, EventArgs e)
        {
            BeginControlSentenceMode();
        }

        private void OnImeDeviceStatusWindowClosing(object sender, EventArgs e)
        {
            EndControlSentenceMode();
        }

        /// <summary>
        /// Saves the device's current sentence mode, then applies the control's effective mode.
        /// Nothing happens for a non-Japanese IME or when the chain resolves to NoControl.
        /// </summary>
        private void BeginControlSentenceMode()
        {
            // change sentence mode for IME
            if(_imeDevice.Language.Culture.Name != CultureInfo.GetCultureInfo(1041).Name)
                return;
            ImeSentenceMode sentenceMode = InternalGetImeSentenceMode(_virtualWindow.FactWindow as Control);
            if(sentenceMode == ImeSentenceMode.NoControl)
                return;

            _cachedImeSentenceMode = _imeDevice.StatusWindow.SentenceMode;
            SetImeSentenceModeToImeDevice(_imeDevice, sentenceMode);
        }

        private void EndControlSentenceMode()
        {
            if(_imeDevice.Language.Culture.Name != CultureInfo.GetCultureInfo(
                1041).Name)
                return;
            if((InternalGetImeSentenceMode(_virtualWindow.FactWindow as Control) == ImeSentenceMode.NoControl))
                return;

            // Writes the device's current mode back to the control, so a mode the user changed
            // during editing becomes the control's setting. The cached mode is then restored to
            // the device for the next window.
            SetImeSentenceMode(_virtualWindow.FactWindow as Control, GetImeSentenceModeFromImeDevice(_imeDevice));
            if(_cachedImeSentenceMode != null)
            {
                _imeDevice.StatusWindow.SentenceMode = (Ime.ImeSentenceMode)_cachedImeSentenceMode;
            }
        }

        private void BeginControlSoftKeyoard()
        {
        }

        private void EndControlSoftKeyoard()
        {
        }

        private void TargetControl_Disposed(object sender, EventArgs e)
        {
            Control targetControl = sender as Control;
            // Once the target is disposed, the output keeps its mode but loses its target. This
            // goes through SetReadingStringOutput on each source control that targets the sender.
            targetControl.Disposed -= new EventHandler(TargetControl_Disposed);
            Control[] sourceControls = new Control[_data.Keys.Count];
            _data.Keys.CopyTo(sourceControls, 0);
            foreach(Control sourceControl in sourceControls)
            {
                // ContainsKey is checked again because an earlier iteration may already have
                // removed this key.
                if(_data.ContainsKey(sourceControl) && GetReadingStringOutput(sourceControl).TargetControl == targetControl)
                    SetReadingStringOutput(sourceControl,
                        new ReadingStringOutput(null,
                        GetReadingStringOutput(sourceControl).OutputMode));
            }
        }

        /// <summary>
        /// Keeps _customAlphabetMapping in step with the mapping collection. Add overwrites an
        /// existing key through the indexer, Remove ignores a missing key, and Refresh clears
        /// everything; Element may be a single entry or an array of entries.
        /// </summary>
        private void OnAlphabetReadingMappingCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            switch(e.Action)
            {
                case CollectionChangeAction.Add:
                    {
                        // it isn't applied to Browsable for serializing 
                        if(e.Element is Array)
                        {
                            Array array = e.Element as Array;
                            foreach(AlphabetReadingMapEntry entry in array)
                            {
                                // Keys are normalized, so entries whose letters differ only in
                                // case or width share one slot and the later entry wins.
                                _customAlphabetMapping[NormalizeAlphabetMappingKey(entry.Alphabet)] = entry.Reading;
                            }
                        }
                        else
                        {
                            AlphabetReadingMapEntry entry = (AlphabetReadingMapEntry)e.Element;
                            _customAlphabetMapping[NormalizeAlphabetMappingKey(entry.Alphabet)] = entry.Reading;
                        }
                    }
                    break;
                case CollectionChangeAction.Refresh:
                    {
                        _customAlphabetMapping.Clear();
                    }
                    break;
                case CollectionChangeAction.Remove:
                    {
                        // it isn't applied to Browsable for serializing 
                        if(e.Element is Array)
                        {
                            Array array = e.Element as Array;
                            foreach(AlphabetReadingMapEntry entry in array)
                            {
                                if(_customAlphabetMapping.ContainsKey(NormalizeAlphabetMappingKey(entry.Alphabet)))
                                    _customAlphabetMapping.Remove(NormalizeAlphabetMappingKey(entry.Alphabet));
                            }
                        }
                        else
                        {
                            AlphabetReadingMapEntry entry = (AlphabetReadingMapEntry)e.Element;
                            if(_customAlphabetMapping.ContainsKey(NormalizeAlphabetMappingKey(entry.Alphabet)))
                                _customAlphabetMapping.Remove(NormalizeAlphabetMappingKey(entry.Alphabet));
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Maps one character at a time: a custom reading first, then the default reading, else the
        /// character itself. With custom 'A'-&gt;"x", text "a1" gives "x" followed by '1' or its
        /// default reading, because 'a' normalizes to 'A'.
        /// </summary>
        private string ConvertAlphaToReading(string text)
        {
            if(string.IsNullOrEmpty(text))
                return string.Empty;

            StringBuilder result = new StringBuilder();
            foreach(char ch in text)
            {
                char mappingKey = NormalizeAlphabetMappingKey(ch);
                if(_customAlphabetMapping.ContainsKey(mappingKey))
                {
                    result.Append(_customAlphabetMapping[mappingKey]);
                }
                else
                {
                    if(DefaultAlphabetMapping.ContainsKey(mappingKey))
                        result.Append(DefaultAlphabetMapping[mappingKey]);
                    else
                        result.Append(ch);
                }
            }
            return result.ToString();
        }
        #endregion //Ime Support

        #region SentenceMode - method
        /// <summary>
        /// Maps the component's sentence modes onto the device's Japanese modes: Normal to
        /// PhrasePredict, BiasForNames to PluralClause, BiasForSpeech to Conversation, Direct to
        /// None. Any other value, and any non-Japanese device, leaves the device unchanged.
        /// </summary>
        internal static void SetImeSentenceModeToImeDevice(Ime device, ImeSentenceMode sentenceMode)
        {
            if(device.Language.Culture.Name != CultureInfo.GetCultureInfo(1041).Name)
                return;

            switch(sentenceMode)
            {
                case ImeSentenceMode.Normal:
                    device.StatusWindow.SentenceMode = Ime.ImeSentenceMode.PhrasePredict;
                    break;
                case ImeSentenceMode.BiasForNames:
                    device.StatusWindow.SentenceMode = Ime.ImeSentenceMode.PluralClause;
                    break;
                case ImeSentenceMode.BiasForSpeech:
                    device.StatusWindow.SentenceMode = Ime.ImeSentenceMode.Conversation;
                    break;
                case ImeSentenceMode.Direct:
                    device.StatusWindow.SentenceMode = Ime.ImeSentenceMode.None;
                    break;
            }
        }

        /// <summary>
        /// Inverse of SetImeSentenceModeToImeDevice; device modes outside those four map to
        /// NoControl.
        /// </summary>
        internal static ImeSentenceMode GetImeSentenceModeFromImeDevice(Ime device)
        {
            if(device.Language.Culture.Name != CultureInfo.GetCultureInfo(1041).Name)
                return ImeSentenceMode.NoControl;

            switch(device.StatusWindow.SentenceMode)
            {
                case Ime.ImeSentenceMode.PhrasePredict:
                    return ImeSentenceMode.Normal;
                case Ime.ImeSentenceMode.PluralClause:
                    return ImeSentenceMode.BiasForNames;
                case Ime.ImeSentenceMode.Conversation:
                    return ImeSentenceMode.BiasForSpeech;
                case Ime.ImeSentenceMode.None:
                    return ImeSentenceMode.Direct;
                default:
                    return ImeSentenceMode.NoControl;
            }
        }
        #endregion

        #region ImeMode - method
        /// <summary>
        /// Turns the device state into a table index: 1 when disabled, 3 when closed, otherwise 4
        /// to 9 from the Native, Katakana and FullShape bits. Each masked bit is compared with
        /// Alphanumeric to test whether it is present, and the index is then read from the current
        /// language's table.
        /// </summary>
        internal static ImeMode GetImeModeFromImeDevice(Ime device)
        {
            ImeMode[] currentTable = ImeModeConversion.InputLanguageTable;
            if(currentTable == ImeModeConversion.UnsupportedTable)
                return ImeMode.NoControl;

            if(!device.Enable)
            {
                // A disabled IME reads slot 1, which is Disable in all three tables.
                return currentTable[ImeModeConversion.ImeDisabled];
            }

            if(device.StatusWindow.Status == Ime.ImeStatus.Off)
            {
                return currentTable[ImeModeConversion.ImeClosed];
            }

            Ime.ImeConversionMode conversionMode = device.StatusWindow.ConversionMode;
            // With Native present the result is a kana or hangul mode; without it, an alphanumeric
            // mode. On a Korean IME, Native without FullShape gives index 5, Hangul.
            if((conversionMode & Ime.ImeConversionMode.Native) != Ime.ImeConversionMode.Alphanumeric)
            {
                if((conversionMode & Ime.ImeConversionMode.Katakana) != Ime.ImeConversionMode.Alphanumeric)
                {
                    return currentTable[
                        (conversionMode & Ime.ImeConversionMode.FullShape) != Ime.ImeConversionMode.Alphanumeric ?
                        ImeModeConversion.ImeNativeFullKatakana :
                        ImeModeConversion.ImeNativeHalfKatakana];
                }
                else
                {
                    return currentTable[
                        (conversionMode & Ime.ImeConversionMode.FullShape) != Ime.ImeConversionMode.Alphanumeric ?
                        ImeModeConversion.ImeNativeFullHiragana :
                        ImeModeConversion.ImeNativeHalfHiragana];
                }
            }
            else
            {
                return currentTable[
                    (conversionMode & Ime.ImeConversionMode.FullShape) != Ime.ImeConversionMode.Alphanumeric ?
                    ImeModeConversion.ImeAlphaFull :
                    ImeModeConversion.ImeAlphaHalf];
            }
        }

        /// <summary>
        /// Pushes an ImeMode onto the device. NoControl, Inherit and unsupported languages do
        /// nothing, and the device is enabled for every mode except Disable.
        /// </summary>
        internal static void SetImeModeToImeDevice(Ime device, ImeMode imeMode)
        {
            if(imeMode == ImeMode.NoControl ||
                imeMode == ImeMode.Inherit)
                return;

            if(ImeModeConversion.InputLanguageTable == ImeModeConversion.UnsupportedTable)
                return;

            device.Enable = (imeMode != ImeMode.Disable);
            switch(imeMode)
            {
                case ImeMode.Disable:
                    return;

                // On is treated as Hiragana, so the Hiragana bits below are applied.
                case ImeMode.On:
                    imeMode = ImeMode.Hiragana;
                    break;

                case ImeMode.Off:
                    // Off closes a Japanese IME, but for Chinese and Korean it switches to
                    // half-width alphanumeric input and keeps the IME open.
                    if(ImeModeConversion.InputLanguageTable == ImeModeConversion.JapaneseTable)
                    {
                        device.StatusWindow.Status = Ime.ImeStatus.Off;
                        return;
                    }
                    else
                    {
                        imeMode = ImeMode.Alpha;
                    }
                    break;

                case ImeMode.Close:
                    // Close on a Korean IME becomes Alpha; on the other supported languages it
                    // closes the IME.
                    if(ImeModeConversion.InputLanguageTable == ImeModeConversion.KoreanTable)
                    {
                        imeMode = ImeMode.Alpha;
                    }
                    else
                    {
                        device.StatusWindow.Status = Ime.ImeStatus.Off;
                        return;
                    }
                    break;
            }

            // Modes with no bit entry, such as Off after it has been turned into Alpha or the
            // Chinese-only On path, are covered; modes with no entry at all leave the conversion
            // bits unchanged.
            if(ImeModeConversion.ImeModeConversionBits.ContainsKey(imeMode))
            {
                ImeModeConversion imc = ImeModeConversion.ImeModeConversionBits[imeMode];
                // Set bits are ORed in before the clear mask is applied, so a bit listed in both
                // ends up cleared.
                device.StatusWindow.ConversionMode =
                    (device.StatusWindow.ConversionMode |
                    imc.SetBits) & ~imc.ClearBits;
            }
        }
        #endregion

        #region internal class KanaMode
        /// <summary>
        /// Converts text to the given kana mode one filtered character at a time. Null or empty
        /// text and KanaMode.None are returned unchanged, and the filter format is set only for
        /// Katakana and Hiragana.
        /// </summary>
        private string ConvertString(string text, KanaMode kanaMode)
        {
            if(string.IsNullOrEmpty(text))
                return text;
            if(kanaMode == KanaMode.None)
                return text;

            KanaModeTextFilter filter = new KanaModeTextFilter();
            if(kanaMode == KanaMode.Katakana)
            {
                // "^KH\uFF4A"; // change asc to wide
                char ch = '\uFF4A';  // Ｊ
                filter.Format = "^KH" + ch;
            }
            else if(kanaMode == KanaMode.Hiragana)
            {
                // "^KH\uFF4B"; // change asc to wide
                char ch = '\uFF4B';  // Ｋ
                filter.Format = "^KH" + ch;
            }

            StringBuilder result = new StringBuilder();
            for(int i = 0; i < text.Length; i++)
            {
                // Spaces of either width always come out as DBCS_SPACE, whatever the filter would
                // do with them.
                if(IsSpace(text[i]))
                {
                    result.Append(DBCS_SPACE);
                    continue;
                }

                int length;
                // Check takes i by reference and moves it past what it consumed; the i-- cancels
                // the loop's i++ so the next pass starts where Check stopped.
                string convertedChar = filter.Check(text, ref i, out length);
                if(!string.IsNullOrEmpty(convertedChar))
                    result.Append(convertedChar);
                i--;
            }

            return result.ToString();
        }

        public static bool IsSpace(char ch)
        {
            return ch == GcIme.SBCS_SPACE || ch == GcIme.DBCS_SPACE;
        }

        /// <summary>
        /// Normalizes a mapping key: letters become half-width upper case. The symbol step runs
        /// only when the letter step left the character unchanged, so an already half-width
        /// upper-case letter goes through both steps untouched.
        /// </summary>
        private static char NormalizeAlphabetMappingKey(char ch)
        {
            char result = ToSBCSUpper(ch);
            if(result == ch)
                result = ToSBCSSymbol(ch);

            return result;
        }

        private static char ToSBCSUpper(char ch)
        {
            // Non-letters are returned as they are, so ToSBCSSymbol can still handle them.
            if(!CharHelper.IsAlphabet(ch))
                return ch;

            if(CharHelper.IsFullWidth(ch))
                ch = CharHelper.ToHalfWidth(ch);

            if(CharHelper.IsLower(ch))
                ch = char.ToUpperInvariant(ch);

            return ch;
        }

        private static char ToSBCSSymbol(char ch)
        {
            if(!CharHelper.IsSymbol(ch))
                return ch;

            if(CharHelper.IsFullWidth(ch))
                ch = CharHelper.ToHalfWidth(ch);

            return ch;
        }
        #endregion
        #endregion //Ime Support

        #region Event Support

        #region Event - ResultString
        [SRDescription("Ime.ResultString")]
        public event EventHandler<ResultStringEventArgs> ResultString;
        private void OnResultString(ResultStringEventArgs e)
        {
            // Raised from the furigana change handler and from the wrapper's private result-string
            // message, with this component as the sender.
            if(ResultString != null)
                ResultString(this, e);
        }
        #endregion //Event - ResultString

        #endregion //Event Support

        #region InputScope
        #region InputScope public methods
        [SRCategory("Category.Behavior")]
        [SRDescription("Ime.InputScope")]
        [DefaultValue(InputScopeNameValue.Default)]
        public InputScopeNameValue GetInputScope(Control control)
        {
            if(control == null)
                throw new ArgumentNullException("control");

            // An unregistered control reports Default.
            return _data.ContainsKey(control) ?
                _data[control].InputScope : InputScopeNameValue.Default;
        }

        [SRDescription("Ime.InputScope")]
        [SRCategory("Category.Behavior")]
        public void SetInputScope(Control control, InputScopeNameValue value)
        {
            if(control == null)
                throw new ArgumentNullException("control");
            if(!Enum.IsDefined(typeof(InputScopeNameValue), value))
                throw new InvalidEnumArgumentException("value", (int)value, typeof(InputScopeNameValue));

            // The entry is written only when the value changes, but the scope is pushed to the
            // window below either way, so calling with the same value re-applies it.
            if(GetInputScope(control) != value)
            {
                if(!_data.ContainsKey(control))
                    Add(control);

                _data[control].InputScope = value;
            }

            if(control.Focused)
            {
                // The effective scope, which may come from an ancestor, is pushed at once when the
                // control itself has focus.
                UnsafeSetInputScope(control, InternalGetInputScope(control));
            }
            else if(control.ContainsFocus)
            {
                IntPtr focusedHandle = UnsafeNativeMethods.GetFocus();
                Control focusedControl = Control.FromHandle(focusedHandle);
                if(focusedControl == null)
                    focusedControl = Control.FromChildHandle(focusedHandle);
                if(focusedControl != null)
                {
                    // When a descendant has focus, the effective scope is worked out from that
                    // descendant and sent to this control's handle.
                    UnsafeSetInputScope(control, InternalGetInputScope(focusedControl));
                }
            }

            // Unlike the other setters this checks ContainsKey, because a Default value on an
            // unregistered control never creates an entry.
            if(_data.ContainsKey(control) && _data[control] == ExtendedPropertiesData.Default)
                Remove(control);
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeInputScope(Control control)
        {
            // Designer serialization hook: only a scope other than Default is written.
            return control != null && _data.ContainsKey(control) &&
                _data[control].InputScope != InputScopeNameValue.Default;
        }

        public void ResetInputScope(Control control)
        {
            SetInputScope(control, InputScopeNameValue.Default);
        }
        #endregion //InputScope public methods

        #region [static]MessageProcessor for InputScope
        private static bool UnsafeSetInputScope(Control control, InputScopeNameValue inputScope)
        {
            // Reading Handle on a control whose handle does not exist yet creates it, so the
            // IntPtr.Zero check only matters once creation has failed.
            if(control == null || control.Handle == IntPtr.Zero)
                return false;

            IntPtr focusedHandle = control.Handle;
            ComboBox cb = control as ComboBox;
            // For an editable ComboBox the focused window, normally its inner edit box, gets the
            // scope instead of the combo itself; a DropDownList combo uses its own handle.
            if(cb != null && cb.DropDownStyle != ComboBoxStyle.DropDownList)
            {
                focusedHandle = UnsafeNativeMethods.GetFocus();
            }

            // Returns true when the native SetInputScope call returns IntPtr.Zero; every caller in
            // this component ignores the result.
            return (UnsafeNativeMethods.SetInputScope(focusedHandle, (NativeMethods.InputScope)inputScope) == IntPtr.Zero);
        }
        #endregion //[static]MessageProcessor for InputScope
        #endregion //InputScope
    }
}
