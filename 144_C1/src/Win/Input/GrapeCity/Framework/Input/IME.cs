/*
 * Wraps the Windows input method manager (IMM) for one host window. It exposes the IME's status,
 * composition and candidate windows as objects whose properties read or change IME state and whose
 * events come from IME messages. Most properties open a short-lived ImeContext, check IsValid,
 * make one or two Imm calls through UnsafeNativeMethods, and return a neutral value such as
 * Point.Empty, -1 or an empty array when the context is not valid. Each window object stores
 * itself in a field of its Ime when constructed, so the Ime accessors create it on first use and
 * return that same instance afterwards. In bidirectional mode an ImeMessageProcessor is handed to
 * a host implementing IMessageWindow, and Dispose removes it again. Input is disabled by holding
 * an ImeContext switched off until Enable is set back to true or the Ime is disposed.
 */
namespace C1.Win.Input.GrapeCity.Framework.Input {
    using System;
    using System.Drawing;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Text;
    using System.Windows.Forms;
    using C1.Framework;
    using C1.Framework.Drawing.Gdi;
    using C1.Framework.Platform;


    /// <summary>
    /// Indicates the bi-direction IME support.
    /// </summary>
    public sealed partial class Ime : IDisposable {
        #region fields

        /// <summary>
        /// Host window whose Handle is used for the focus check, for context association and for
        /// finding the default IME window.
        /// </summary>
        private IWin32Window _window;
        /// <summary>
        /// Mode actually in effect, which can be Unidirection even when Bidirection was requested.
        /// </summary>
        private ImeType _imeType;
        /// <summary>
        /// Set by Dispose; from then on IsActive reports false, which also stops Language changes
        /// and hot key simulation.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Created by every constructor, but added to the host's message processors only in
        /// bidirectional mode.
        /// </summary>
        private ImeMessageProcessor _processor;
        /// <summary>
        /// Null until an ImeStatusWindow is constructed for this Ime; that constructor assigns the
        /// field and refuses a second instance.
        /// </summary>
        private ImeStatusWindow _statusWindow;
        /// <summary>
        /// Null until an ImeCompositionWindow is constructed for this Ime; its constructor fills
        /// the field in the same way as the status window.
        /// </summary>
        private ImeCompositionWindow _compositionWindow;
        /// <summary>
        /// Four fixed slots, one per candidate list index. The array length also sets the size of
        /// the count buffers in ImeCandidateWindow and the number of lParam bits that the
        /// collection scans.
        /// </summary>
        private ImeCandidateWindow[] _candidateWindows = new ImeCandidateWindow[4];
        /// <summary>
        /// Filled by the ImeCandidateWindowCollection constructor, so at most one collection exists
        /// per Ime.
        /// </summary>
        private ImeCandidateWindowCollection _candidateWindowCollection;
        /// <summary>
        /// Non-null exactly while input is disabled through Enable; it holds the context whose
        /// association was switched off so it can be switched back on later.
        /// </summary>
        private ImeContext _disabledImeContext;

        #endregion fields

        #region Ime Specific Constants
        /// <summary>
        /// Win32 IME message codes. WM_IME_NOTIFY carries an IMN_ code in wParam, and
        /// WM_IME_CONTROL carries an IMC_ command in wParam.
        /// </summary>
        private const int WM_IME_NOTIFY = 0x0282;
        private const int WM_IME_CONTROL = 0x0283;

        /// <summary>
        /// Commands sent by ImeStatusWindow.Visible to open or close the status window through the
        /// default IME window.
        /// </summary>
        private const int IMC_CLOSESTATUSWINDOW = 0x0021;
        private const int IMC_OPENSTATUSWINDOW = 0x0022;

        /// <summary>
        /// Notification codes compared against wParam of WM_IME_NOTIFY. For the three candidate
        /// codes, lParam is a bit mask of the affected candidate list indexes.
        /// </summary>
        private const int IMN_CLOSESTATUSWINDOW = 0x0001;
        private const int IMN_OPENSTATUSWINDOW = 0x0002;
        private const int IMN_CHANGECANDIDATE = 0x0003;
        private const int IMN_CLOSECANDIDATE = 0x0004;
        private const int IMN_OPENCANDIDATE = 0x0005;
        private const int IMN_SETCONVERSIONMODE = 0x0006;
        private const int IMN_SETSENTENCEMODE = 0x0007;
        private const int IMN_SETOPENSTATUS = 0x0008;
        #endregion Ime Specific Constants

        #region ctors

        /// <summary>
        /// Uses unidirectional mode, so no message processor is registered and Dispose has nothing
        /// to remove from the host.
        /// </summary>
        public Ime(IWin32Window imeHost) : this(imeHost, ImeType.Unidirection) { }

        /// <summary>
        /// Bidirection is granted only when it is asked for and the host can accept a message
        /// processor; otherwise the Ime silently falls back to Unidirection.
        /// </summary>
        public Ime(IWin32Window imeHost, ImeType imeType) {
            _window = imeHost;
            _processor = new ImeMessageProcessor(this);

            // Both conditions are needed because AddMessageProcessor exists only on
            // IMessageWindow. Dispose relies on _imeType to know whether the processor must be
            // removed.
            if (imeType == ImeType.Bidirection && imeHost is IMessageWindow)
            {
                _imeType = ImeType.Bidirection;
                (_window as IMessageWindow).AddMessageProcessor(_processor);
            }
            else
            {
                // Keeping Unidirection here means Dispose never casts a host that is not an
                // IMessageWindow.
                _imeType = ImeType.Unidirection;
            }
        }

        #endregion ctors

        #region properties

        public ImeType ImeType {
            get { return _imeType; }
        }

        /// <summary>
        /// Reads the thread's current input language whether or not the host has focus. Writes are
        /// dropped without error unless IsActive is true.
        /// </summary>
        public InputLanguage Language{
            get { return InputLanguage.CurrentInputLanguage; }
            set { if(IsActive) InputLanguage.CurrentInputLanguage = value; }
        }

        public bool IsActive {
            // After Dispose this is always false. Before that it is true only while the host's
            // handle is the window that GetFocus reports.
            get { return !_disposed && _window.Handle == UnsafeNativeMethods.GetFocus(); }
        }

        public bool IsEditing {
            // StatusWindow.Visible reports true whenever a valid context can be obtained, so the
            // result mostly depends on whether a composition string is present.
            get { return this.StatusWindow.Visible && this.CompositionWindow.Visible; }
        }

        #region IME Windows
        public ImeStatusWindow StatusWindow {
            // The first read constructs the window, whose constructor stores itself in
            // _statusWindow, so later reads return that same instance.
            get { return _statusWindow == null ? new ImeStatusWindow(this) : _statusWindow; }
        }

        public ImeCompositionWindow CompositionWindow {
            // Lazily created the same way as StatusWindow, through the composition window
            // constructor registering itself.
            get { return _compositionWindow == null ? new ImeCompositionWindow(this) : _compositionWindow; }
        }

        public ImeCandidateWindowCollection CandidateWindows {
            // Lazily created through the collection constructor registering itself in
            // _candidateWindowCollection.
            get { return _candidateWindowCollection == null ? new ImeCandidateWindowCollection(this) : _candidateWindowCollection; }
        }

        #endregion IME Windows

        #region Ime Enable
        /// <summary>
        /// True means no disabling context is held. Setting true when already enabled does nothing,
        /// while setting false always replaces any held context with a new one and raises
        /// StatusChanged.
        /// </summary>
        public bool Enable {
            get { return _disabledImeContext == null; }
            set {
                if (value)
                {
                    if (!Enable)
                    {
                        // The field is cleared before the context is touched, so Enable already
                        // reads true by the time StatusChanged is raised.
                        ImeContext imeContext = _disabledImeContext;
                        _disabledImeContext = null;
                        // Switching the held context back on re-associates an input context with
                        // the host window before the context is disposed.
                        imeContext.Enable = true;
                        imeContext.Dispose();
                        // Raised only when the state actually changed from disabled to enabled.
                        StatusWindow.RaiseStatusChangedEvent(EventArgs.Empty);
                    }
                }
                else
                {
                    // When disabled twice, the earlier context is disposed without being
                    // re-enabled and a new one takes its place. Only one disabling context is held
                    // at a time.
                    if (!Enable)
                    {
                        ImeContext ctx = _disabledImeContext;
                        _disabledImeContext = null;
                        ctx.Dispose();
                    }
                    // The new context is created and then switched off, which detaches the host
                    // window from any input context until Enable is set to true.
                    _disabledImeContext = new ImeContext(this);
                    _disabledImeContext.Enable = false;
                    StatusWindow.RaiseStatusChangedEvent(EventArgs.Empty);
                }
            }
        }
        #endregion Ime Enable

        #endregion properties

        #region IME String Conversion
        /// <summary>
        /// Converts reading strings to all available strings.
        /// </summary>
        /// <param name="readingString">The reading string.</param>
        /// <returns>An array of string contains all available forward conversion result.</returns>
        public string[] ConvertToConversionList(string readingString) {
            // Forward conversion, for example readings to the result strings the IME could
            // produce.
            return ConvertToConversionListImplementation(readingString, false);
        }

        /// <summary>Converts result strings to all available reading strings.</summary>
        /// <param name="resultString">The result string.</param>
        /// <returns>An array of string contains all available reverse conversion reading result.</returns>
        public string[] ConvertToReverseConversionList(string resultString) {
            // Reverse conversion, from result strings back to the readings the IME knows for them.
            return ConvertToConversionListImplementation(resultString, true);
        }

        /// <summary>
        /// Queries the IME of the current keyboard layout twice, first for the size and then for
        /// the data. The CANDIDATELIST it returns is parsed into strings, and duplicates are
        /// removed while first-seen order is kept.
        /// </summary>
        private string[] ConvertToConversionListImplementation(string source, bool reverse) {
            // Null or empty input returns an empty array without opening a context.
            if (source == null || source == string.Empty) return new string[0];

            using (ImeContext ctx = new ImeContext(this))
            {
                if (ctx.IsValid)
                {
                    int flag = reverse ? UnsafeNativeMethods.GCL_REVERSECONVERSION : UnsafeNativeMethods.GCL_CONVERSION;
                    // GetKeyboardLayout(0) gives the layout of the calling thread, which selects
                    // the IME whose conversion list is read.
                    int lpdwLayout = UnsafeNativeMethods.GetKeyboardLayout(0);
                    // A call with a null buffer and zero size returns the number of bytes the list
                    // needs.
                    int dwSize = UnsafeNativeMethods.ImmGetConversionList(lpdwLayout,
                        ctx.Handle, source, IntPtr.Zero, 0, flag);
                    // Zero or a negative size means the IME has nothing to offer, so an empty
                    // array is returned.
                    if (dwSize <= 0) return new string[0];

                    IntPtr lpDest = Marshal.AllocHGlobal(dwSize);
                    // The second call fills the buffer allocated to the size reported by the
                    // first.
                    UnsafeNativeMethods.ImmGetConversionList(lpdwLayout,
                        ctx.Handle, source, lpDest, dwSize, flag);
                    // The buffer begins with six 32-bit header fields (dwSize, dwStyle, dwCount,
                    // dwSelection, dwPageStart, dwPageSize), so dwCount is at byte 8 and the array
                    // of string offsets starts at byte 24.
                    int nCount = Marshal.ReadInt32(lpDest, 8);
                    // One extra slot holds a sentinel, so each string's length can be taken as the
                    // difference between neighbouring offsets.
                    int[] offsets = new int[nCount + 1];
                    for (int i = 0; i < nCount; i++)
                    {
                        offsets[i] = Marshal.ReadInt32(lpDest, i * 4 + 24);
                    }
                    // The sentinel lies one byte past the buffer size, so the last string's span
                    // reaches the end of the buffer. For example, with dwSize 48 and offsets 32
                    // and 40, the spans are 8 and 9 bytes.
                    offsets[nCount] = dwSize + 1;
                    string[] result = new string[nCount];
                    for (int i = 0; i < nCount; i++)
                    {
                        // The span includes the terminating null and any padding before the next
                        // string; those are cut off after decoding.
                        int length = offsets[i + 1] - offsets[i];
                        int start = offsets[i];
                        byte[] buffer = new byte[length];
                        for (int j = 0; j < length; j++) buffer[j] = Marshal.ReadByte(lpDest, start++);
                        // The bytes are decoded as ANSI text with Encoding.Default. A fresh
                        // decoder is used for each string so no state carries over between
                        // entries.
                        Decoder decoder = Encoding.Default.GetDecoder();
                        char[] chars = new char[length];
                        decoder.GetChars(buffer, 0, length, chars, 0);
                        result[i] = new string(chars);
                        // Keeps only the text before the first null, which drops the terminator
                        // and any padding bytes decoded with it.
                        result[i] = result[i].Substring(0, result[i].IndexOf('\x0000'));
                    }
                    // The unmanaged buffer is released before the list is built because everything
                    // needed has already been copied into managed strings.
                    Marshal.FreeHGlobal(lpDest);
                    List<string> toConvertList = new List<string>();
                    // Contains is a linear search, so this step is quadratic in the number of
                    // candidates. It keeps only the first occurrence of each string.
                    foreach (string varString in result) if (!toConvertList.Contains(varString)) toConvertList.Add(varString);
                    return toConvertList.ToArray();
                }
            }

            // Reached when the context is not valid.
            return new string[0];
        }
        #endregion IME String Conversion

        #region IME Hot Key Simulation
        /// <summary>
        /// Simulates an IME hot key.
        /// </summary>
        /// <param name="hotKey">One value of the <see cref="ImeHotKeys"/> enumeration.</param>
        public void SimulateHotKey(ImeHotKeys hotKey) {
            // Does nothing unless the host currently has focus and the Ime is not disposed.
            if (IsActive) UnsafeNativeMethods.ImmSimulateHotKey(_window.Handle, (int)hotKey);
        }
        #endregion IME Hot Key Simulation

        #region util methods
        private void PostProcessMessage(ref Message m) {
        }
        #endregion util methods

        #region IDisposable Members

        /// <summary>
        /// Releases handles associated with messages processed by IME message processor.
        /// </summary>
        public void Dispose() {
            // The disabling context is switched back on before it is disposed, so the host window
            // is not left without an input context.
            if (_disabledImeContext != null)
            {
                _disabledImeContext.Enable = true;
                _disabledImeContext.Dispose();
                _disabledImeContext = null;
            }
            // This matches the constructor: the processor was added only in bidirectional mode, so
            // only then is it removed.
            if (_imeType == ImeType.Bidirection)
            {
                (_window as IMessageWindow).RemoveMessageProcessor(_processor);
            }
            // Set last so that IsActive reports false only after cleanup is finished.
            _disposed = true;
        }

        #endregion IDisposable Members

        #region events
        /// <summary>
        /// Copies nothing. The null check guards against raising with no subscribers.
        /// </summary>
        private void RaiseActivatedEvent(EventArgs e) {
            if (Activated != null) Activated(this, e);
        }

        public event EventHandler Activated;

        /// <summary>
        /// Follows the same null-checked raise pattern as RaiseActivatedEvent.
        /// </summary>
        private void RaiseDeactivatedEvent(EventArgs e) {
            if (Deactivated != null) Deactivated(this, e);
        }

        public event EventHandler Deactivated;
        #endregion events

        #region ImeContext

        public sealed partial class ImeContext : IDisposable {
            #region fields
            /// <summary>
            /// Owner whose host window handle is used for every association change.
            /// </summary>
            private Ime _ime;
            /// <summary>
            /// Context created by ImmCreateContext when Enable is set to true. It is destroyed and
            /// reset to zero when Enable is set to false.
            /// </summary>
            private IntPtr _handle;
            /// <summary>
            /// Handle reported while _modified is false.
            /// </summary>
            private IntPtr _originalHandle;
            /// <summary>
            /// Once true, Handle reports _handle instead of _originalHandle. It becomes true when
            /// Enable creates a context or when the original context is released, so a disabled
            /// context reports a zero Handle.
            /// </summary>
            private bool _modified;
            /// <summary>
            /// Last value applied through Enable. Setting the same value again returns early
            /// without touching the IME.
            /// </summary>
            private bool _enable;
            #endregion fields

            #region dectors
            /// <summary>
            /// Runs disposal with false only for instances never disposed explicitly, because
            /// Dispose suppresses finalization.
            /// </summary>
            ~ImeContext() {
                Dispose(false);
            }
            #endregion dectors

            #region properties
            public Ime Ime {
                get { return _ime; }
            }

            public IntPtr Handle {
                // Reports the context this object created itself once _modified is set, and
                // otherwise the original one.
                get { return _modified ? _handle : _originalHandle; }
            }
            #endregion properties

            #region IDisposable Members
            public void Dispose() {
                Dispose(true);
                // Finalization is suppressed so the work done by Dispose(true) is not repeated by
                // the finalizer.
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Write-only switch for whether the host window has an input context associated.
            /// </summary>
            public bool Enable {
                set {
                    // With no host handle there is no window to associate with. A repeated value
                    // is ignored, so enabling twice does not create a second context.
                    if (_ime._window.Handle == IntPtr.Zero || _enable == value) return;
                    _enable = value;
                    if (value)
                    {
                        // A context is created only if none is held. Once created, _modified makes
                        // Handle report it.
                        if (_handle == IntPtr.Zero)
                        {
                            _handle = UnsafeNativeMethods.ImmCreateContext();
                            _modified = true;
                        }
                        // Associates the created or retained context with the host window.
                        UnsafeNativeMethods.ImmAssociateContext(_ime._window.Handle, _handle);
                    }
                    else
                    {
                        // Releases whichever context Handle currently reports.
                        UnsafeNativeMethods.ImmReleaseContext(_ime._window.Handle, this.Handle);
                        if (_modified)
                        {
                            // A context this object created is destroyed and forgotten, so the
                            // next enable creates a fresh one.
                            UnsafeNativeMethods.ImmDestroyContext(_handle);
                            _handle = IntPtr.Zero;
                        }
                        else
                        {
                            // The original context is not destroyed. Setting _modified makes
                            // Handle report the zero _handle from now on.
                            _modified = true;
                        }
                        // Associating a zero context detaches the window from IME input until
                        // Enable is set to true again.
                        UnsafeNativeMethods.ImmAssociateContext(_ime._window.Handle, IntPtr.Zero);
                    }
                }
            }
            #endregion IDisposable Members
        }
        #endregion ImeContext

        #region ImeWindow

        /// <summary>
        /// Base for the three IME window wrappers. Subclasses map Position and Visible onto Imm
        /// calls and override ProcessMessage to turn IME messages into events.
        /// </summary>
        public abstract class ImeWindow {
            #region fields
            /// <summary>
            /// Owning Ime, fixed at construction and used by subclasses to open contexts and reach
            /// the host window.
            /// </summary>
            Ime _ime;
            #endregion fields

            #region ctors
            public ImeWindow(Ime device) {
                _ime = device;
            }
            #endregion ctors

            #region properties
            public Ime Ime {
                get { return _ime; }
            }

            public abstract Point Position {
                get;
                set;
            }

            public abstract bool Visible {
                get;
                set;
            }
            #endregion properties

            #region methods
            /// <summary>
            /// Ignores every message unless a subclass overrides it.
            /// </summary>
            internal virtual void ProcessMessage(ref Message m) {
            }

            /// <summary>
            /// Show and Hide only set Visible, so their effect is whatever the subclass's Visible
            /// setter does. ImeCompositionWindow ignores true, for example.
            /// </summary>
            public void Show() {
                this.Visible = true;
            }

            public void Hide() {
                this.Visible = false;
            }
            #endregion methods
        }

        #region ImeStatusWindow
        /// <summary>
        /// Bit flags matching IME conversion mode values. Several names share the same value, so a
        /// name printed for a value may not be the one that was set.
        /// </summary>
        [Flags]
        public enum ImeConversionMode {
            /// <summary>
            /// Language is the mask Native (1) | Katakana (2), covering the bits that select the
            /// language form.
            /// </summary>
            Language = 3,
            /// <summary>
            /// Zero, so it is also what a flags test reports when no bit is set, and what
            /// ConversionMode returns without a valid context.
            /// </summary>
            Alphanumeric = 0,
            /// <summary>
            /// Chinese, Hangeul, Hangul and Japanese are aliases of Native with the same value.
            /// </summary>
            Native = 1,
            Chinese = 1,
            Hangeul = 1,
            Hangul = 1,
            Japanese = 1,
            Katakana = 2,
            FullShape = 8,
            Roman = 16,
            CharCode = 32,
            Hanja = 64,
            SoftBoard = 128,
            NoConversion = 256,
            Eudc = 512,
            Symbol = 1024
        }

        /// <summary>
        /// Bit flags for sentence mode. CanReconvert also uses Automatic as a mask on the IME's
        /// sentence property.
        /// </summary>
        [Flags]
        public enum ImeSentenceMode {
            None = 0,
            PluralClause = 1,
            SingleConvert = 2,
            Automatic = 4,
            PhrasePredict = 8,
            Conversation = 16
        }

        /// <summary>
        /// Open status of the IME, mapped from and to the boolean of ImmGetOpenStatus and
        /// ImmSetOpenStatus.
        /// </summary>
        public enum ImeStatus {
            Off = 0,
            On = 1
        }

        /// <summary>
        /// Wraps the IME status window and conversion state. Each property opens its own context,
        /// so consecutive reads can observe different IME states.
        /// </summary>
        public sealed class ImeStatusWindow : ImeWindow {
            #region ctors
            public ImeStatusWindow(Ime device) : base(device) {
                // A second instance for the same Ime throws, which keeps _statusWindow pointing at
                // a single object.
                if (device._statusWindow != null) throw new Exception("Only one ime status window is supported by given ime device.");
                device._statusWindow = this;
            }
            #endregion ctors

            #region properties
            public override bool Visible {
                // Reports true whenever a valid context can be opened, without asking whether the
                // status window is on screen.
                get { using (ImeContext ctx = new ImeContext(this.Ime)) { if (ctx.IsValid) return true; } return false; }
                set {
                    using (ImeContext ctx = new ImeContext(this.Ime))
                    {
                        if (ctx.IsValid)
                        {
                            // The request goes to the host's default IME window as WM_IME_CONTROL,
                            // with wParam choosing open or close and lParam zero.
                            UnsafeNativeMethods.SendMessage(
                                UnsafeNativeMethods.ImmGetDefaultIMEWnd(
                                this.Ime._window.Handle), Ime.WM_IME_CONTROL,
                                (IntPtr)(value ? Ime.IMC_OPENSTATUSWINDOW : Ime.IMC_CLOSESTATUSWINDOW), 0);
                        }
                    }
                }
            }

            /// <summary>
            /// Reads and writes the status window position through the context. Without a valid
            /// context, reads give Point.Empty and writes are ignored.
            /// </summary>
            public override Point Position {
                get {
                    using (ImeContext ctx = new ImeContext(this.Ime)) {
                        if (ctx.IsValid) {
                            NativeMethods.POINT pt = new NativeMethods.POINT();
                            UnsafeNativeMethods.ImmGetStatusWindowPos(ctx.Handle, ref pt);
                            return new Point(pt.X, pt.Y);
                        }
                        return Point.Empty;
                    }
                }
                set {
                    using (ImeContext ctx = new ImeContext(this.Ime)) {
                        if (ctx.IsValid) {
                            NativeMethods.POINT pt = new NativeMethods.POINT(value.X, value.Y);
                            UnsafeNativeMethods.ImmSetStatusWindowPos(ctx.Handle, ref pt);
                        }
                    }
                }
            }

            /// <summary>
            /// Off when no valid context exists. Setting On or Off maps to the IME's open status
            /// boolean.
            /// </summary>
            public ImeStatus Status {
                get { using (ImeContext ctx = new ImeContext(this.Ime)) {
                        if (ctx.IsValid) return UnsafeNativeMethods.ImmGetOpenStatus(ctx.Handle) ? ImeStatus.On : ImeStatus.Off;
                        return ImeStatus.Off;  } }
                set { using (ImeContext ctx = new ImeContext(this.Ime)) {
                        if (ctx.IsValid) UnsafeNativeMethods.ImmSetOpenStatus(ctx.Handle, value == ImeStatus.On); } }
            }

            /// <summary>
            /// The raw conversion word is cast to the flags enum, so bits without a named member
            /// survive in the value.
            /// </summary>
            public ImeConversionMode ConversionMode {
                get {
                    using (ImeContext ctx = new ImeContext(this.Ime))
                    {
                        if (ctx.IsValid)
                        {
                            int dwConversion = 0;
                            int dwSentence = 0;
                            UnsafeNativeMethods.ImmGetConversionStatus(ctx.Handle, ref dwConversion, ref dwSentence);
                            return (ImeConversionMode)dwConversion;
                        }
                        return ImeConversionMode.Alphanumeric;
                    }
                }
                set {
                    using (ImeContext ctx = new ImeContext(this.Ime))
                    {
                        if (ctx.IsValid)
                        {
                            int dwConversion = 0;
                            int dwSentence = 0;
                            // The current sentence mode is read first so it can be written back
                            // unchanged alongside the new conversion mode.
                            UnsafeNativeMethods.ImmGetConversionStatus(ctx.Handle, ref dwConversion, ref dwSentence);
                            dwConversion = (int)value;
                            UnsafeNativeMethods.ImmSetConversionStatus(ctx.Handle, dwConversion, dwSentence);
                        }
                    }
                }
            }

            /// <summary>
            /// Mirrors ConversionMode but returns the sentence word, or None without a valid
            /// context.
            /// </summary>
            public ImeSentenceMode SentenceMode {
                get {
                    using (ImeContext ctx = new ImeContext(this.Ime))
                    {
                        if (ctx.IsValid)
                        {
                            int dwConversion = 0;
                            int dwSentence = 0;
                            UnsafeNativeMethods.ImmGetConversionStatus(ctx.Handle, ref dwConversion, ref dwSentence);
                            return (ImeSentenceMode)dwSentence;
                        }
                        return ImeSentenceMode.None;
                    }
                }
                set {
                    using (ImeContext ctx = new ImeContext(this.Ime))
                    {
                        if (ctx.IsValid)
                        {
                            // Looks up a non-public static property declared on Control. If the
                            // lookup finds nothing, pi is null and the mode is still changed, only
                            // without the flag.
                            PropertyInfo pi = typeof(Control).GetProperty("IgnoreWmImeNotify", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                            try
                            {
                                // The flag is raised just for the duration of the
                                // conversion-status write.
                                if (pi != null) { pi.SetValue(null, true, null); }
                                int dwConversion = 0;
                                int dwSentence = 0;
                                UnsafeNativeMethods.ImmGetConversionStatus(ctx.Handle, ref dwConversion, ref dwSentence);
                                dwSentence = (int)value;
                                // The conversion word read above is written back unchanged, so
                                // only the sentence mode changes.
                                UnsafeNativeMethods.ImmSetConversionStatus(ctx.Handle, dwConversion, dwSentence);
                            }
                            finally
                            {
                                // Clearing in finally guarantees the flag is lowered even if the
                                // Imm call throws.
                                if (pi != null) { pi.SetValue(null, false, null); }
                            }
                        }
                    }
                }
            }
            #endregion properties

            #region methods
            /// <summary>
            /// Handles only WM_IME_NOTIFY. Each IMN_ code in wParam maps to one event, and codes
            /// not listed are ignored.
            /// </summary>
            internal override void ProcessMessage(ref Message m) {
                if (m.Msg == Ime.WM_IME_NOTIFY)
                {
                    switch ((int)m.WParam)
                    {
                        case Ime.IMN_CLOSESTATUSWINDOW:
                            RaiseClosingEvent(EventArgs.Empty);
                            break;
                        case Ime.IMN_OPENSTATUSWINDOW:
                            RaiseOpeningEvent(EventArgs.Empty);
                            break;
                        // Candidate notifications are left to ImeCandidateWindow and
                        // ImeCandidateWindowCollection, which read the index mask in lParam.
                        case Ime.IMN_CHANGECANDIDATE:
                        case Ime.IMN_CLOSECANDIDATE:
                        case Ime.IMN_OPENCANDIDATE:
                            break;
                        case Ime.IMN_SETCONVERSIONMODE:
                            RaiseConversionModeChangedEvent(EventArgs.Empty);
                            break;
                        case Ime.IMN_SETSENTENCEMODE:
                            RaiseSentenceModeChangedEvent(EventArgs.Empty);
                            break;
                        case Ime.IMN_SETOPENSTATUS:
                            RaiseStatusChangedEvent(EventArgs.Empty);
                            break;
                    }
                }
            }

            public event EventHandler Opening;

            private void RaiseOpeningEvent(EventArgs e) {
                if (Opening != null) Opening(this, e);
            }

            public event EventHandler Closing;

            private void RaiseClosingEvent(EventArgs e) {
                if (Closing != null) Closing(this, e);
            }

            public event EventHandler ConversionModeChanged;

            private void RaiseConversionModeChangedEvent(EventArgs e) {
                if (ConversionModeChanged != null) ConversionModeChanged(this, e);
            }

            public event EventHandler SentenceModeChanged;

            private void RaiseSentenceModeChangedEvent(EventArgs e) {
                if (SentenceModeChanged != null) SentenceModeChanged(this, e);
            }

            public event EventHandler StatusChanged;

            /// <summary>
            /// Internal rather than private so Ime.Enable can report enabling and disabling through
            /// the same event as IMN_SETOPENSTATUS.
            /// </summary>
            internal void RaiseStatusChangedEvent(EventArgs e) {
                if (StatusChanged != null) StatusChanged(this, e);
            }
            #endregion methods
        }
        #endregion ImeStatusWindow

        #region ImeCompositionWindow
        /// <summary>
        /// Handler for CompositionChanged, which passes the latest character and the flags saying
        /// which composition parts changed.
        /// </summary>
        public delegate void ImeCompositionChangedEventHandler(object sender, ImeCompositionChangedEventArgs e);

        /// <summary>
        /// Built from a WM_IME_COMPOSITION message, with wParam as the character and lParam as
        /// ImeCompositionDetails flags.
        /// </summary>
        public class ImeCompositionChangedEventArgs : EventArgs {
            #region fields
            private char _latestCharacter;
            private ImeCompositionDetails _details;
            #endregion fields

            #region ctors
            public ImeCompositionChangedEventArgs(char lastestCharacter, ImeCompositionDetails detials) {
                _latestCharacter = lastestCharacter;
                _details = detials;
            }
            #endregion ctors

            #region properties
            public char LatestCharacter {
                get { return _latestCharacter; }
            }

            public ImeCompositionDetails Details {
                get { return _details; }
            }
            #endregion properties
        }

        #region enums
        /// <summary>
        /// Determines the detail information returns in various composition related events.
        /// </summary>
        [Flags]
        public enum ImeCompositionDetails {
            /// <summary>
            /// The reading string information.
            /// </summary>
            ReadingString = UnsafeNativeMethods.GCS_COMPREADSTR,

            /// <summary>
            /// The reading string attributes.
            /// </summary>
            ReadingAttribute = UnsafeNativeMethods.GCS_COMPREADATTR,  //the return type is byte[]

            /// <summary>  
            /// The reading string clauses.
            /// </summary>
            ReadingClause = UnsafeNativeMethods.GCS_COMPREADCLAUSE, //the return type is ClauseInformation[]

            /// <summary>
            /// The composition string.
            /// </summary>
            String = UnsafeNativeMethods.GCS_COMPSTR,

            /// <summary>
            /// The attributes of the composition string.
            /// </summary>
            Attribute = UnsafeNativeMethods.GCS_COMPATTR,  //the return type is byte[]

            /// <summary>
            /// The clauses of the composition string.
            /// </summary>
            Clause = UnsafeNativeMethods.GCS_COMPCLAUSE, //the return type is ClauseInformation[]

            /// <summary>
            /// The caret position in the composition character string.
            /// </summary>
            CursorPosition = UnsafeNativeMethods.GCS_CURSORPOS,

            /// <summary>
            /// The start of the delta as indicated by a composition string of GCS_COMPSTR type. 
            /// For example, if 5 characters are deleted starting from position 12, this value is 12. 
            /// If all of the caracters are changed, this value is 0.
            /// </summary>
            DeltaStart = UnsafeNativeMethods.GCS_DELTASTART,

            /// <summary>
            /// The reading string.
            /// </summary>
            ResultReadingString = UnsafeNativeMethods.GCS_RESULTREADSTR,

            /// <summary>
            /// The clauses of the reading string.
            /// </summary>
            ResultReadingClause = UnsafeNativeMethods.GCS_RESULTREADCLAUSE, //the return type is ClauseInformation[]

            /// <summary>
            /// The result string.
            /// </summary>
            ResultString = UnsafeNativeMethods.GCS_RESULTSTR,

            /// <summary>
            /// Specifies the clause information for the result string.
            /// </summary>
            ResultClause = UnsafeNativeMethods.GCS_RESULTCLAUSE //the return type is ClauseInformation[]
        }

        /// <summary>
        /// Byte-backed so each attribute byte read from the IME buffer casts directly to a member.
        /// </summary>
        public enum ImeCompositionAttribute : byte {
            /// <summary>
            /// Character being entered.
            /// </summary>
            Input = UnsafeNativeMethods.ATTR_INPUT,

            /// <summary>
            /// Character selected by clause currently converting.
            /// </summary>
            TargetConverted = UnsafeNativeMethods.ATTR_TARGET_CONVERTED,

            /// <summary>
            /// Character that has been converted.
            /// </summary>
            Converted = UnsafeNativeMethods.ATTR_CONVERTED,

            /// <summary>
            /// Character selected by clause currently being converted from hiragana to kanji.
            /// </summary>
            TargetNotConverted = UnsafeNativeMethods.ATTR_TARGET_NOTCONVERTED,

            /// <summary>
            /// Character that cannot be converted.
            /// </summary>
            InputError = UnsafeNativeMethods.ATTR_INPUT_ERROR,

            /// <summary>
            /// Character that does not need converting.
            /// </summary>
            FixedConverted = UnsafeNativeMethods.ATTR_FIXEDCONVERTED
        }
        #endregion enums

        /// <summary>
        /// Start and length of one clause, in the units of the offsets the IME returned, as built
        /// by GetCompositionClauses.
        /// </summary>
        public struct ImeCompositionClause {
            #region fields
            private int _start;
            private int _length;
            #endregion fields

            #region ctors
            public ImeCompositionClause(int start, int length) {
                _start = start;
                _length = length;
            }
            #endregion ctors

            #region properties
            public int Start {
                get { return _start; }
            }

            public int Length {
                get { return _length; }
            }
            #endregion properties

            #region methods
            /// <summary>
            /// Substring throws ArgumentOutOfRangeException if the clause lies outside the given
            /// string, so pass the string the clauses were read from.
            /// </summary>
            public string GetClauseString(string compositionString) {
                return compositionString.Substring(_start, _length);
            }
            #endregion methods
        }

        /// <summary>
        /// Represents the composition window in a Bi-direction Ime control.
        /// </summary>
        public sealed class ImeCompositionWindow : ImeWindow {
            #region Ime Specific Constants
            /// <summary>
            /// Local aliases of the UnsafeNativeMethods constants. Only the CPS_ actions and the
            /// SCS_ reconvert codes are used in this class.
            /// </summary>
            private const int GCL_CONVERSION = UnsafeNativeMethods.GCL_CONVERSION;
            private const int GCL_REVERSECONVERSION = UnsafeNativeMethods.GCL_REVERSECONVERSION;

            private const int CPS_COMPLETE = UnsafeNativeMethods.CPS_COMPLETE;
            private const int CPS_CONVERT = UnsafeNativeMethods.CPS_CONVERT;
            private const int CPS_REVERT = UnsafeNativeMethods.CPS_REVERT;
            private const int CPS_CANCEL = UnsafeNativeMethods.CPS_CANCEL;

            private const int SCS_SETSTR = UnsafeNativeMethods.SCS_SETSTR;
            private const int SCS_SETRECONVERTSTRING = UnsafeNativeMethods.SCS_SETRECONVERTSTRING;
            private const int SCS_QUERYRECONVERTSTRING = UnsafeNativeMethods.SCS_QUERYRECONVERTSTRING;

            private const int IMR_COMPOSITIONWINDOW = UnsafeNativeMethods.IMR_COMPOSITIONWINDOW;
            private const int IMR_CONFIRMRECONVERTSTRING = UnsafeNativeMethods.IMR_CONFIRMRECONVERTSTRING;
            #endregion Ime Specific Constants
            #region ctors
            /// <summary>
            /// Initializes a new instance of ImeCompositionWindow class.
            /// </summary>
            /// <param name="device">The Ime attached to this composition window.</param>
            public ImeCompositionWindow(Ime device) : base(device) {
                // Same one-instance rule as the status window, backing the lazy CompositionWindow
                // accessor.
                if (device._compositionWindow != null)
                    throw new Exception("Only one ime composition window is supported by given ime device.");
                device._compositionWindow = this;
            }
            #endregion ctors

            #region properties
            /// <summary>
            /// Visible means a composition string currently exists: a size query for GCS_COMPSTR
            /// returns nonzero.
            /// </summary>
            public override bool Visible {
                get {
                    using (ImeContext ctx = new ImeContext(this.Ime)) {
                        if (ctx.IsValid) {
                            return UnsafeNativeMethods.ImmGetCompositionString(ctx.Handle, UnsafeNativeMethods.GCS_COMPSTR, null, 0) != 0;
                        }
                    }
                    return false;
                }
                set {
                    // A composition window cannot be opened on demand, so true is ignored. False
                    // cancels the current composition.
                    if (value) {
                        return;
                    }
                    using (ImeContext ctx = new ImeContext(this.Ime)) {
                        if (ctx.IsValid) {
                            UnsafeNativeMethods.ImmNotifyIME(ctx.Handle, UnsafeNativeMethods.NI_COMPOSITIONSTR, UnsafeNativeMethods.CPS_CANCEL, 0);
                        }
                    }
                }
            }

            /// <summary>
            /// Asks for the CFS_POINT form and returns its current position, or Point.Empty without
            /// a valid context.
            /// </summary>
            public override Point Position {
                get {
                    using (ImeContext ctx = new ImeContext(this.Ime)) {
                        if (ctx.IsValid) {
                            NativeMethods.COMPOSITIONFORM cf = new NativeMethods.COMPOSITIONFORM();
                            cf.Style = UnsafeNativeMethods.CFS_POINT;
                            UnsafeNativeMethods.ImmGetCompositionWindow(ctx.Handle, ref cf);
                            return new Point(cf.CurrentPosition.X, cf.CurrentPosition.Y);
                        }
                        return Point.Empty;
                    }
                }
                set {
                    // Writes always throw. PositionWindow sets the position together with the
                    // style.
                    throw new NotSupportedException("We are not support this set any more, please use PositionWindow instead");
                }
            }

            /// <summary>
            /// Asks for the CFS_RECT form and returns its area, or Rectangle.Empty without a valid
            /// context.
            /// </summary>
            public Rectangle WorkArea {
                get {
                    using (ImeContext ctx = new ImeContext(this.Ime)) {
                        if (ctx.IsValid) {
                            NativeMethods.COMPOSITIONFORM cf = new NativeMethods.COMPOSITIONFORM();
                            cf.Style = UnsafeNativeMethods.CFS_RECT;
                            UnsafeNativeMethods.ImmGetCompositionWindow(ctx.Handle, ref cf);
                            return new Rectangle(cf.Area.Left, cf.Area.Top, cf.Area.Width, cf.Area.Height);
                        }
                        return Rectangle.Empty;
                    }
                }
                set {
                    throw new NotSupportedException("We are not support this set any more, please use PositionWindow instead");
                }
            }

            public bool IsFloating {
                // Each of the two reads opens its own context. Floating means both the point and
                // the area came back empty.
                get { return (this.Position == Point.Empty) && (this.WorkArea == Rectangle.Empty); }
            }

            public bool IsSingleLine {
                // An empty work area is taken to mean the composition is shown on one line.
                get { return WorkArea.IsEmpty; }
            }

            /// <summary>
            /// Caret offset within the composition string as reported by the IME, or -1 without a
            /// valid context.
            /// </summary>
            public int CursorPosition {
                get {
                    using (ImeContext ctx = new ImeContext(this.Ime)) {
                        if (ctx.IsValid) {
                            return UnsafeNativeMethods.ImmGetCompositionString(ctx.Handle, UnsafeNativeMethods.GCS_CURSORPOS, null, 0);
                        }
                    }
                    return -1;
                }
            }

            /// <summary>
            /// Start of the last change in the composition string, or -1 without a valid context.
            /// </summary>
            public int DeltaStart {
                get {
                    using (ImeContext ctx = new ImeContext(this.Ime)) {
                        if (ctx.IsValid) {
                            return UnsafeNativeMethods.ImmGetCompositionString(ctx.Handle, UnsafeNativeMethods.GCS_DELTASTART, null, 0);
                        }
                    }
                    return -1;
                }
            }

            public string String {
                get { return GetCompositionString(UnsafeNativeMethods.GCS_COMPSTR); }
                set {
                    using (ImeContext ctx = new ImeContext(this.Ime)) {
                        // Null becomes empty so the length below is defined.
                        if (value == null) value = string.Empty;

                        // The length is given in bytes, two per UTF-16 character. For example,
                        // "ab" is passed with 4. The reading arguments stay null and zero so only
                        // the composition text changes.
                        if (ctx.IsValid)
                            UnsafeNativeMethods.ImmSetCompositionString(ctx.Handle,
                                UnsafeNativeMethods.SCS_SETSTR, value,
                                value.Length * 2, null, 0);
                    }
                }
            }

            public string ReadingString {
                get { return GetCompositionString(UnsafeNativeMethods.GCS_COMPREADSTR); }
                set {
                    using (ImeContext ctx = new ImeContext(this.Ime)) {
                        if (value == null) value = string.Empty;

                        // Same call as String, but the text goes in the reading slot while the
                        // composition slot is null.
                        if (ctx.IsValid)
                        UnsafeNativeMethods.ImmSetCompositionString(ctx.Handle, UnsafeNativeMethods.SCS_SETSTR,
                            null, 0, value, value.Length*2);
                    }
                }
            }

            /// <summary>
            /// Committed text of the last composition, read like String but with the result index.
            /// </summary>
            public string ResultString {
                get { return GetCompositionString(UnsafeNativeMethods.GCS_RESULTSTR); }
            }

            public string ResultReadingString {
                get { return GetCompositionString(UnsafeNativeMethods.GCS_RESULTREADSTR); }
            }

            /// <summary>
            /// One attribute per composition character, in the same order as String.
            /// </summary>
            public ImeCompositionAttribute[] Attributes {
                get { return GetCompositionAttributes(UnsafeNativeMethods.GCS_COMPATTR); }
            }

            public ImeCompositionAttribute[] ReadingAttributes {
                get { return GetCompositionAttributes(UnsafeNativeMethods.GCS_COMPREADATTR); }
            }

            /// <summary>
            /// Clause boundaries of the current composition string, converted to start and length
            /// pairs.
            /// </summary>
            public ImeCompositionClause[] Clauses {
                get { return GetCompositionClauses(UnsafeNativeMethods.GCS_COMPCLAUSE); }
            }

            public ImeCompositionClause[] ReadingClauses {
                get { return GetCompositionClauses(UnsafeNativeMethods.GCS_COMPREADCLAUSE); }
            }

            /// <summary>
            /// Clause boundaries of the committed result string.
            /// </summary>
            public ImeCompositionClause[] ResultClauses {
                get { return GetCompositionClauses(UnsafeNativeMethods.GCS_RESULTCLAUSE); }
            }

            public ImeCompositionClause[] ResultReadingClauses {
                get { return GetCompositionClauses(UnsafeNativeMethods.GCS_RESULTREADCLAUSE); }
            }
            #endregion properties

            #region methods
            /// <summary>
            /// Setting the CFS_DEFAULT style returns the composition window to the IME's own
            /// default placement.
            /// </summary>
            public void Float() {
                using (ImeContext ctx = new ImeContext(this.Ime)) {
                    if (ctx.IsValid) {
                        NativeMethods.COMPOSITIONFORM cf = new NativeMethods.COMPOSITIONFORM();
                        cf.Style = UnsafeNativeMethods.CFS_DEFAULT;
                        UnsafeNativeMethods.ImmSetCompositionWindow(ctx.Handle, ref cf);
                    }
                }
            }

            /// <summary>
            /// Shared reader for every string property. A size query with a null buffer comes
            /// first, and zero returns an empty string.
            /// </summary>
            private string GetCompositionString(int index) {
                using (ImeContext ctx = new ImeContext(this.Ime)) {
                    if (ctx.IsValid) {
                        int length = UnsafeNativeMethods.ImmGetCompositionString(ctx.Handle, index, null, 0);
                        if (length == 0) return string.Empty;

                        // The buffer is one longer than the reported size and prefilled with
                        // nulls. Any slack beyond the real text is trimmed off before returning.
                        string buffer = new string('\x0000', length+1);
                        UnsafeNativeMethods.ImmGetCompositionString(ctx.Handle, index, buffer, length);
                        return buffer.TrimEnd('\x0000');
                    }
                }
                return string.Empty;
            }

            /// <summary>
            /// Reads the attribute array for the given index into unmanaged memory and copies it
            /// byte by byte into enum values.
            /// </summary>
            private ImeCompositionAttribute[] GetCompositionAttributes(int index) {
                using (ImeContext ctx = new ImeContext(this.Ime)) {
                    if (ctx.IsValid) {
                        // Always 1, so the allocation size equals the byte count and each
                        // attribute sits at offset i.
                        int blockSize = Marshal.SizeOf(typeof(byte));
                        int length = UnsafeNativeMethods.ImmGetCompositionString(ctx.Handle, index, IntPtr.Zero, 0);
                        if (length == 0) return new ImeCompositionAttribute[0];

                        IntPtr pBuffer = Marshal.AllocHGlobal(blockSize*length);
                        UnsafeNativeMethods.ImmGetCompositionString(ctx.Handle, index, pBuffer, length);

                        ImeCompositionAttribute[] array = new ImeCompositionAttribute[length];
                        for (int i = 0; i < length; i++) {
                            array[i] = (ImeCompositionAttribute)Marshal.ReadByte(pBuffer, blockSize * i);
                        }

                        // Freed after the copy; the returned array holds its own values.
                        Marshal.FreeHGlobal(pBuffer);
                        return array;
                    }
                }
                return new ImeCompositionAttribute[0];
            }

            /// <summary>
            /// The IME returns 32-bit boundary offsets. n offsets describe n - 1 clauses, each
            /// running from one boundary to the next.
            /// </summary>
            private ImeCompositionClause[] GetCompositionClauses(int index) {
                using (ImeContext ctx = new ImeContext(this.Ime)) {
                    if (ctx.IsValid) {
                        int blockSize = Marshal.SizeOf(typeof(Int32));
                        int length = UnsafeNativeMethods.ImmGetCompositionString(ctx.Handle, index, IntPtr.Zero, 0);
                        if (length == 0) return new ImeCompositionClause[0];

                        IntPtr pBuffer = Marshal.AllocHGlobal(length);
                        UnsafeNativeMethods.ImmGetCompositionString(ctx.Handle, index, pBuffer, length);

                        // For example, 12 bytes give offsets 0, 2 and 5, which become clauses (0,
                        // 2) and (2, 3).
                        int blockCount = length/blockSize;
                        ImeCompositionClause[] array = new ImeCompositionClause[blockCount - 1];
                        int lastPos = Marshal.ReadInt32(pBuffer);
                        for (int i = 1; i < blockCount; i++) {
                            int nextPos = Marshal.ReadInt32(pBuffer, blockSize * i);
                            array[i - 1] = new ImeCompositionClause(lastPos, nextPos - lastPos);
                            lastPos = nextPos;
                        }
                        Marshal.FreeHGlobal(pBuffer);
                        return array;
                    }
                }
                return new ImeCompositionClause[0];
            }

            /// <summary>
            /// Cancel, Complete, Convert and Revert each send one NI_COMPOSITIONSTR request with
            /// the matching CPS_ action, and do nothing without a valid context.
            /// </summary>
            public void Cancel() {
                using (ImeContext ctx = new ImeContext(this.Ime)) {
                    if (ctx.IsValid) {
                        UnsafeNativeMethods.ImmNotifyIME(ctx.Handle, UnsafeNativeMethods.NI_COMPOSITIONSTR, CPS_CANCEL, 0);
                    }
                }
            }

            public void Complete() {
                using (ImeContext ctx = new ImeContext(this.Ime)) {
                    if (ctx.IsValid) {
                        UnsafeNativeMethods.ImmNotifyIME(ctx.Handle, UnsafeNativeMethods.NI_COMPOSITIONSTR, CPS_COMPLETE, 0);
                    }
                }
            }

            public void Convert() {
                using (ImeContext ctx = new ImeContext(this.Ime)) {
                    if (ctx.IsValid) {
                        UnsafeNativeMethods.ImmNotifyIME(ctx.Handle, UnsafeNativeMethods.NI_COMPOSITIONSTR, CPS_CONVERT, 0);
                    }
                }
            }

            public void Revert() {
                using (ImeContext ctx = new ImeContext(this.Ime)) {
                    if (ctx.IsValid) {
                        UnsafeNativeMethods.ImmNotifyIME(ctx.Handle, UnsafeNativeMethods.NI_COMPOSITIONSTR, CPS_REVERT, 0);
                    }
                }
            }

            /// <summary>
            /// Null when there is no valid context or the IME cannot report a font. Otherwise the
            /// LOGFONT is converted through FontBuilder.
            /// </summary>
            public FontBuilder LogicalFont {
                get {
                    using (ImeContext ctx = new ImeContext(this.Ime)) {
                        NativeMethods.LOGFONT nativeFont = new NativeMethods.LOGFONT();
                        if (ctx.IsValid && UnsafeNativeMethods.ImmGetCompositionFont(ctx.Handle, ref nativeFont)) {
                            return FontBuilder.FromNative(nativeFont);
                        }
                    }
                    return null;
                }
                set {
                    // Null is ignored rather than clearing the font.
                    if (value == null) return;
                    using (ImeContext ctx = new ImeContext(this.Ime)) {
                        if (ctx.IsValid) {
                            NativeMethods.LOGFONT nativeFont = FontBuilder.ToNative(value);
                            UnsafeNativeMethods.ImmSetCompositionFont(ctx.Handle, ref nativeFont);
                        }
                    }
                }
            }

            /// <summary>
            /// Reads the IGP_SENTENCE property of the current thread's keyboard-layout IME.
            /// Reconversion is refused only when that property is nonzero and lacks the Automatic
            /// bit.
            /// </summary>
            public bool CanReconvert() {
                int property = UnsafeNativeMethods.ImmGetProperty(new IntPtr(UnsafeNativeMethods.GetKeyboardLayout(0)), UnsafeNativeMethods.IGP_SENTENCE);
                // Property 0 gives true, 1 gives false (Automatic bit 4 missing), and 5 gives
                // true.
                if (property != 0 && (property & (int)ImeSentenceMode.Automatic) == 0x00) return false;
                return true;
            }

            /// <summary>
            /// Builds a RECONVERTSTRING block followed by the text, lets the IME adjust it through
            /// a query, and then asks the IME to reconvert it. Returns the result of the set call.
            /// </summary>
            public bool Reconvert(string convertString) {
                if (!CanReconvert()) return false;

                // Empty input, a lone CR LF pair or a lone tab is not offered for reconversion.
                if (convertString == null || convertString.Length == 0 ||
                    convertString == "\x000D\x000A" || convertString == "\x0009") return false;

                using (ImeContext ctx = new ImeContext(this.Ime))
                {
                    if (ctx.IsValid)
                    {
                        NativeMethods.RECONVERTSTRING reconvert = new NativeMethods.RECONVERTSTRING();
                        int len = convertString.Length;
                        int size = Marshal.SizeOf(reconvert);
                        // The whole block is the header plus two bytes per character. For "abc"
                        // with a header of S bytes, dwSize is S + 6 and the text starts at byte S.
                        reconvert.dwSize = size + len * 2;
                        reconvert.dwVersion = 0;
                        // The composition covers the whole string starting at offset 0, and no
                        // target range is set.
                        reconvert.dwStrLen = reconvert.dwCompStrLen = len;
                        reconvert.dwTargetStrLen = 0;
                        reconvert.dwStrOffset = size;
                        reconvert.dwTargetStrOffset = reconvert.dwCompStrOffset = 0;

                        IntPtr pBuffer = Marshal.AllocHGlobal(reconvert.dwSize);
                        Marshal.StructureToPtr(reconvert, pBuffer, true);

                        // The characters are written as UTF-16 units directly after the header,
                        // advancing two bytes each.
                        char[] buffer = convertString.ToCharArray();
                        for (int i = 0; i < buffer.Length; i++)
                        {
                            char c = buffer[i];
                            Marshal.WriteInt16(pBuffer, size, c);
                            size += 2;
                        }

                        // The query lets the IME adjust the composition range inside the block.
                        // Its return value is not checked, and the adjusted block is passed to the
                        // set call.
                        UnsafeNativeMethods.ImmSetCompositionString(ctx.Handle, SCS_QUERYRECONVERTSTRING,
                            pBuffer, reconvert.dwSize, IntPtr.Zero, 0);
                        bool result = UnsafeNativeMethods.ImmSetCompositionString(ctx.Handle, SCS_SETRECONVERTSTRING,
                            pBuffer, reconvert.dwSize, IntPtr.Zero, 0);

                        // The buffer is freed only after both calls have used it.
                        Marshal.FreeHGlobal(pBuffer);
                        return result;
                    }
                }
                return false;
            }

            /// <summary>
            /// Turns composition messages into events. Start raises Opened before StartComposition,
            /// and end raises EndComposition before Closed, so the events nest.
            /// </summary>
            internal override void ProcessMessage(ref Message m) {
                switch (m.Msg) {
                    case UnsafeNativeMethods.WM_IME_STARTCOMPOSITION:
                        RaiseOpenedEvent(EventArgs.Empty);
                        RaiseStartCompositionEvent(EventArgs.Empty);
                        break;
                    case UnsafeNativeMethods.WM_IME_ENDCOMPOSITION:
                        RaiseEndCompositionEvent(EventArgs.Empty);
                        RaiseClosedEvent(EventArgs.Empty);
                        break;
                    case UnsafeNativeMethods.WM_IME_COMPOSITION:
                        // wParam is narrowed to a char and lParam is cast to the detail flags
                        // describing which parts of the composition changed.
                        RaiseCompositionChanged(new ImeCompositionChangedEventArgs(
                            (char)((int)m.WParam), (ImeCompositionDetails)(int)m.LParam));
                        break;
                    case UnsafeNativeMethods.WM_IME_COMPOSITIONFULL:
                        RaiseCompositionFullEvent(EventArgs.Empty);
                        break;
                }
            }

            /// <summary>
            /// Positions the composition window at the supplied coordinates.
            /// </summary>
            /// <param name="position">The new position of the composition window.</param>
            public void PositionWindow(Point position) {
                using (ImeContext ctx = new ImeContext(this.Ime)) {
                    if (ctx.IsValid) {
                        NativeMethods.COMPOSITIONFORM cf = new NativeMethods.COMPOSITIONFORM();
                        cf.CurrentPosition = new NativeMethods.POINT(position.X, position.Y);
                        cf.Style = UnsafeNativeMethods.CFS_POINT;
                        UnsafeNativeMethods.ImmSetCompositionWindow(ctx.Handle, ref cf);
                    }
                }
            }

            /// <summary>
            /// Same as PositionWindow(Point), but with CFS_RECT so the IME also receives a work
            /// area for laying out the composition.
            /// </summary>
            public void PositionWindow(Point position, Rectangle workArea) {
                using (ImeContext ctx = new ImeContext(this.Ime)) {
                    if (ctx.IsValid)
                    {
                        NativeMethods.COMPOSITIONFORM cf = new NativeMethods.COMPOSITIONFORM();
                        cf.CurrentPosition = new NativeMethods.POINT(position.X, position.Y);
                        cf.Style = UnsafeNativeMethods.CFS_RECT;
                        cf.Area = new NativeMethods.RECT(workArea);
                        UnsafeNativeMethods.ImmSetCompositionWindow(ctx.Handle, ref cf);
                    }
                }
            }

            /// <summary>
            /// Raised from WM_IME_STARTCOMPOSITION, before StartComposition.
            /// </summary>
            public event EventHandler Opened;

            private void RaiseOpenedEvent(EventArgs e) {
                if (Opened != null) Opened(this, e);
            }

            /// <summary>
            /// Raised from WM_IME_ENDCOMPOSITION, after EndComposition.
            /// </summary>
            public event EventHandler Closed;

            private void RaiseClosedEvent(EventArgs e) {
                if (Closed != null) Closed(this, e);
            }

            private void RaiseStartCompositionEvent(EventArgs e) {
                if (StartComposition != null) StartComposition(this, e);
            }

            public event EventHandler StartComposition;

            private void RaiseEndCompositionEvent(EventArgs e) {
                if (EndComposition != null) EndComposition(this, e);
            }

            public event EventHandler EndComposition;

            private void RaiseCompositionFullEvent(EventArgs e) {
                if (CompositionFull != null) CompositionFull(this, e);
            }

            /// <summary>
            /// Raised when WM_IME_COMPOSITIONFULL arrives.
            /// </summary>
            public event EventHandler CompositionFull;

            private void RaiseCompositionChanged(ImeCompositionChangedEventArgs e) {
                if (CompositionChanged != null) CompositionChanged(this, e);
            }

            /// <summary>
            /// Raised for each WM_IME_COMPOSITION, with arguments built from the message.
            /// </summary>
            public event ImeCompositionChangedEventHandler CompositionChanged;
            #endregion methods
        }
        #endregion ImeCompositionWindow

        #region ImeCandidateWindow
        /// <summary>
        /// Represents the style in which a candidate list is being presented by the <see cref="ImeControl"/> control.
        /// </summary>
        public enum ImeCandidateListStyle {
            /// <summary>
            /// Unknown candidate window list style.
            /// </summary>
            Unknown = UnsafeNativeMethods.IME_CAND_UNKNOWN,

            /// <summary>
            /// Reading order display. The candidate strings are listed vertically.
            /// </summary>
            Read    = UnsafeNativeMethods.IME_CAND_READ,

            /// <summary>
            /// Code display. The candidate strings are listed vertically, and the length of the candidate strings is the same.
            /// </summary>
            Code    = UnsafeNativeMethods.IME_CAND_CODE,

            /// <summary>
            /// Meaning display. The candidate strings are listed horizontally.
            /// </summary>
            Meaning = UnsafeNativeMethods.IME_CAND_MEANING,

            /// <summary>
            /// Radical display mode. The candidate strings are listed horizontally.
            /// </summary>
            Radical = UnsafeNativeMethods.IME_CAND_RADICAL,

            /// <summary>
            /// Stroke display mode. The candidate strings are listed horizontally.
            /// </summary>
            Stroke  = UnsafeNativeMethods.IME_CAND_STROKE
        }

        /// <summary>
        /// Represents the active candidate list in an Input Method Editor window.
        /// </summary>
        public sealed class ImeCandidateList {
            #region fields
            private ImeCandidateListStyle _style;
            /// <summary>
            /// Candidate strings, or null for the Empty list. Count and the indexer both check for
            /// null.
            /// </summary>
            public string[] _candidates;
            /// <summary>
            /// Represents an empty <see cref="ImeCandidateList"/>.
            /// </summary>
            public static readonly ImeCandidateList Empty = new ImeCandidateList(ImeCandidateListStyle.Unknown, null);

            #endregion fields

            #region ctors
            /// <summary>
            /// Initializes a new instance of <see cref="ImeCandidateList"/> class.
            /// </summary>
            /// <param name="style">Contains an enumerated value that specifies the style in which a list is presented.</param>
            /// <param name="candidates">Contains the current list of active candidates.</param>
            public ImeCandidateList(ImeCandidateListStyle style, string[] candidates) {
                _style = style;
                _candidates = candidates;
            }
            #endregion ctors

            #region methods
            /// <summary>
            /// Gets the style in which a candidate list is being presented.
            /// </summary>
            public ImeCandidateListStyle Style {
                get { return _style; }
            }

            /// <summary>
            /// Gets the number of candidates.
            /// </summary>
            public int Count {
                // A null list counts as zero candidates.
                get { return _candidates == null ? 0 : _candidates.Length; }
            }

            /// <summary>
            /// Gets the candidate at the specified index.
            /// </summary>
            public string this[int index] {
                get {
                    // A null list throws ArgumentOutOfRangeException for any index. Otherwise an
                    // out-of-range index fails with the array's own exception.
                    if(_candidates == null) throw new ArgumentOutOfRangeException();
                    return _candidates[index];
                }
            }
            #endregion methods
        }

        /// <summary>
        /// Represents the candidate window in an Input Method Editor control – <see cref="ImeControl"/>.
        /// </summary>
        public sealed class ImeCandidateWindow : ImeWindow {
            #region fields
            /// <summary>
            /// Slot in the owner's four-entry candidate array. It also selects the bit tested in
            /// notification masks and the list passed to Imm calls.
            /// </summary>
            int _index;
            #endregion fields

            #region ctors
            /// <summary>
            /// The slot is filled only if empty, so a second window for the same index throws. An
            /// index outside 0 to 3 fails at the array access.
            /// </summary>
            public ImeCandidateWindow(Ime device, int index) : base(device) {
                _index = index;
                if (device._candidateWindows[index] != null)
                    throw new Exception("This ime candidate window has been created.");
                device._candidateWindows[index] = this;
            }
            #endregion ctors

            #region properties
            public int Index {
                get { return _index; }
            }

            /// <summary>
            /// Uses a CANDIDATEFORM with this window's index and the CFS_CANDIDATEPOS style, for
            /// both reading and writing the position.
            /// </summary>
            public override Point Position {
                get {
                    using (ImeContext ctx = new ImeContext(this.Ime)) {
                        if (ctx.IsValid) {
                            NativeMethods.CANDIDATEFORM cf = new NativeMethods.CANDIDATEFORM();
                            cf.Index = _index;
                            cf.Style = UnsafeNativeMethods.CFS_CANDIDATEPOS;
                            UnsafeNativeMethods.ImmGetCandidateWindow(ctx.Handle, _index, ref cf);
                            return new Point(cf.CurrentPosition.X, cf.CurrentPosition.Y);
                        }
                        return Point.Empty;
                    }
                }
                set {
                    using (ImeContext ctx = new ImeContext(this.Ime)) {
                        if (ctx.IsValid) {
                            NativeMethods.CANDIDATEFORM cf = new NativeMethods.CANDIDATEFORM();
                            cf.Index = _index;
                            cf.Style = UnsafeNativeMethods.CFS_CANDIDATEPOS;
                            cf.CurrentPosition = new NativeMethods.POINT(value.X, value.Y);
                            UnsafeNativeMethods.ImmSetCandidateWindow(ctx.Handle, ref cf);
                        }
                    }
                }
            }

            /// <summary>
            /// Visibility is the 32-bit value at slot _index of the buffer filled by
            /// ImmGetCandidateListCount, and nonzero counts as visible.
            /// </summary>
            public override bool Visible {
                get {
                    using (ImeContext ctx = new ImeContext(this.Ime)) {
                        if (ctx.IsValid) {
                            // Four bytes per candidate slot, matching the four-entry window array.
                            IntPtr ptr = Marshal.AllocHGlobal(4 * this.Ime._candidateWindows.Length);
                            UnsafeNativeMethods.ImmGetCandidateListCount(ctx.Handle, ptr);
                            int dwSize = Marshal.ReadInt32(ptr, 4 * _index);
                            Marshal.FreeHGlobal(ptr);
                            return dwSize != 0;
                        }
                        return false;
                    }
                }
                set {
                    using (ImeContext ctx = new ImeContext(this.Ime)) {
                        if (ctx.IsValid) {
                            UnsafeNativeMethods.ImmNotifyIME(ctx.Handle, value ? UnsafeNativeMethods.NI_OPENCANDIDATE : UnsafeNativeMethods.NI_CLOSECANDIDATE, _index, 0);
                        }
                    }
                }
            }

            /// <summary>
            /// Parses the candidate list for this index into an ImeCandidateList, or returns Empty
            /// when the slot value is zero or no valid context exists.
            /// </summary>
            public ImeCandidateList Candidates {
                get {
                    using(ImeContext ctx = new ImeContext(this.Ime)) {
                        if (ctx.IsValid) {
                            IntPtr ptr = Marshal.AllocHGlobal(4*this.Ime._candidateWindows.Length);
                            int num = UnsafeNativeMethods.ImmGetCandidateListCount(ctx.Handle, ptr);
                            int dwSize = Marshal.ReadInt32(ptr, 4 * _index);
                            Marshal.FreeHGlobal(ptr);

                            // A zero slot value returns the shared Empty instance before any list
                            // buffer is allocated.
                            if(dwSize == 0) return ImeCandidateList.Empty;
                            
                            // get the candidate list
                            dwSize = num;
                            // The value returned by the count call is used as the buffer size for
                            // the list.
                            IntPtr buffer = Marshal.AllocHGlobal(dwSize);
                            UnsafeNativeMethods.ImmGetCandidateList(ctx.Handle, _index, buffer, dwSize);

                            int offset = 0;
                            // Skips dwSize, reads dwStyle, and then skips dwCount, dwSelection,
                            // dwPageStart and dwPageSize, leaving offset at 24 where the string
                            // offsets start.
                            offset += Marshal.SizeOf(typeof(int)); //dwSize
                            ImeCandidateListStyle dwStyle = (ImeCandidateListStyle)Marshal.ReadInt32(buffer, offset);
                            offset += Marshal.SizeOf(typeof(int)); //dwStyle
                            int dwCount = Marshal.ReadInt32(buffer, offset);
                            offset += Marshal.SizeOf(typeof(Int32)); //dwCount
                            offset += Marshal.SizeOf(typeof(Int32)); //dwSelection
                            offset += Marshal.SizeOf(typeof(Int32)); //dwPageStart
                            offset += Marshal.SizeOf(typeof(Int32)); //dwPageSize
                            string[] contents = new string[dwCount];
                            for (int i = 0; i < dwCount; ++i) {
                                // Each offset is relative to the start of the buffer; an entry of
                                // 40 means the string begins 40 bytes in. The strings are read as
                                // null-terminated ANSI text.
                                IntPtr ptrStr = new IntPtr(buffer.ToInt64() + Marshal.ReadInt32(buffer, offset));
                                offset += Marshal.SizeOf(typeof(int));
                                contents[i] = Marshal.PtrToStringAnsi(ptrStr);
                            }
                            // The strings have been copied into managed memory, so the buffer can
                            // be freed.
                            Marshal.FreeHGlobal(buffer);

                            return new ImeCandidateList(dwStyle, contents);
                        }
                    }
                    return ImeCandidateList.Empty;
                }
            }

            /// <summary>
            /// PageStart, PageSize and SelectedCandidateIndex are each read through a full
            /// GetCandidateInfo call. Reading all three costs three list queries.
            /// </summary>
            public int PageStart {
                get {
                    int pageStart, pageSize, selectedCandidateIndex;
                    GetCandidateInfo(out pageStart, out pageSize, out selectedCandidateIndex);
                    return pageStart;
                }
                set {
                    using(ImeContext ctx = new ImeContext(this.Ime)) {
                        if (ctx.IsValid) {
                            // Sends the new page start for this candidate list; nothing happens
                            // without a valid context.
                            UnsafeNativeMethods.ImmNotifyIME(ctx.Handle, UnsafeNativeMethods.NI_SETCANDIDATE_PAGESTART, _index, value);
                        }
                    }
                }
            }

            public int PageSize {
                get {
                    int pageStart, pageSize, selectedCandidateIndex;
                    GetCandidateInfo(out pageStart, out pageSize, out selectedCandidateIndex);
                    return pageSize;
                }
                set {
                    using(ImeContext ctx = new ImeContext(this.Ime)) {
                        if (ctx.IsValid) {
                            // Sends the new page size for this candidate list.
                            UnsafeNativeMethods.ImmNotifyIME(ctx.Handle, UnsafeNativeMethods.NI_SETCANDIDATE_PAGESIZE, _index, value);
                        }
                    }
                }
            }

            public int SelectedCandidateIndex {
                get {
                    int pageStart, pageSize, selectedCandidateIndex;
                    GetCandidateInfo(out pageStart, out pageSize, out selectedCandidateIndex);
                    return selectedCandidateIndex;
                }
                set {
                    using(ImeContext ctx = new ImeContext(this.Ime)) {
                        if (ctx.IsValid) {
                            // Selects the candidate at value in this list through the IME.
                            UnsafeNativeMethods.ImmNotifyIME(ctx.Handle, UnsafeNativeMethods.NI_SELECTCANDIDATESTR, _index, value);
                        }
                    }
                }
            }
            #endregion properties

            #region methods
            /// <summary>
            /// Reads the selection and paging fields from the same CANDIDATELIST header that
            /// Candidates parses, without reading the strings.
            /// </summary>
            private void GetCandidateInfo(out int pageStart, out int pageSize, out int selectedCandidateIndex) {
                // Defaults returned when no valid context exists or the slot value is zero:
                // selection -1, page start -1, page size 0.
                selectedCandidateIndex = -1;
                pageStart = -1;
                pageSize = 0;
                using (ImeContext ctx = new ImeContext(this.Ime)) {
                    if (ctx.IsValid) {
                        IntPtr ptr = Marshal.AllocHGlobal(4 * this.Ime._candidateWindows.Length);
                        int rtCode = UnsafeNativeMethods.ImmGetCandidateListCount(ctx.Handle, ptr);
                        int dwSize = Marshal.ReadInt32(ptr, 4 * _index);
                        Marshal.FreeHGlobal(ptr);

                        if(dwSize == 0) return;

                        // get the candidate list
                        dwSize = rtCode;
                        IntPtr buffer = Marshal.AllocHGlobal(dwSize);
                        UnsafeNativeMethods.ImmGetCandidateList(ctx.Handle, _index, buffer, dwSize);

                        int offset = 0;
                        offset += Marshal.SizeOf(typeof(Int32)); //dwSize
                        offset += Marshal.SizeOf(typeof(Int32)); //dwStyle
                        offset += Marshal.SizeOf(typeof(Int32)); //dwCount
                        // dwSelection sits at byte 12, after dwSize, dwStyle and dwCount.
                        // dwPageStart and dwPageSize follow at 16 and 20.
                        selectedCandidateIndex = Marshal.ReadInt32(buffer, offset);
                        offset += Marshal.SizeOf(typeof(Int32)); //dwSelection
                        pageStart = Marshal.ReadInt32(buffer, offset);
                        offset += Marshal.SizeOf(typeof(Int32)); //dwPageStart
                        pageSize = Marshal.ReadInt32(buffer, offset);
                        offset += Marshal.SizeOf(typeof(Int32)); //dwPageSize
                        Marshal.FreeHGlobal(buffer);
                    }
                }
            }

            /// <summary>
            /// Reacts only to candidate notifications whose lParam mask includes this window's bit,
            /// mapping open, close and change to the three events.
            /// </summary>
            internal override void ProcessMessage(ref Message m) {
                if (m.Msg == Ime.WM_IME_NOTIFY) {
                    if ((int)m.WParam == Ime.IMN_OPENCANDIDATE) {
                        // The bit for index 2 is 4, so lParam 5 (bits 0 and 2) reaches windows 0
                        // and 2 but not 1.
                        if (((int)m.LParam & (1 << _index)) == 0) return;
                        RaiseOpeningEvent(EventArgs.Empty);
                        return;
                    }
                    else if ((int)m.WParam == Ime.IMN_CLOSECANDIDATE) {
                        if (((int)m.LParam & (1 << _index)) == 0) return;
                        RaiseClosingEvent(EventArgs.Empty);
                        return;
                    }
                    else if ((int)m.WParam == Ime.IMN_CHANGECANDIDATE) {
                        if (((int)m.LParam & (1 << _index)) == 0) return;
                        // The last branch, so it needs no return to avoid the others.
                        RaiseContentChangingEvent(EventArgs.Empty);
                    }
                }
            }

            public event EventHandler Opening;

            private void RaiseOpeningEvent(EventArgs e) {
                if (Opening != null) Opening(this, e);
            }

            public event EventHandler Closing;

            private void RaiseClosingEvent(EventArgs e) {
                if (Closing != null) Closing(this, e);
            }

            private void RaiseContentChangingEvent(EventArgs e) {
                if (ContentChanging != null) ContentChanging(this, e);
            }

            public event EventHandler ContentChanging;
            #endregion methods
        }

        #region ImeCandidateWindowCollection

        #region delegates
        /// <summary>
        /// Handler for the collection events, which carry every candidate index named in one
        /// notification.
        /// </summary>
        public delegate void ImeCandidateWindowsEventHandler(object sender, ImeCandidateWindowsEventArgs e);  
        #endregion delegates
        
        /// <summary>
        /// Lists the candidate indexes decoded from a notification's lParam mask.
        /// </summary>
        public class ImeCandidateWindowsEventArgs : EventArgs {
            #region fields
            private int[] _indices;
            #endregion fields

            #region dector
            public ImeCandidateWindowsEventArgs(int[] indices) {
                // Null becomes an empty array, so Indices is never null.
                if (indices == null) _indices = new int[0];
                else _indices = indices;
            }

            #endregion dector

            #region properties
            public int[] Indices {
                get { return _indices; }
            }
            #endregion properties
        }

        /// <summary>
        /// Represents the collection of <see cref="ImeCandidateWindow"/> objects. 
        /// </summary>
        public sealed class ImeCandidateWindowCollection {
            #region ctors
            /// <summary>
            /// Only one collection per Ime. The field is set here so the CandidateWindows accessor
            /// returns this instance afterwards.
            /// </summary>
            public ImeCandidateWindowCollection(Ime device) {
                if (device._candidateWindowCollection != null)
                    throw new Exception("The ImeCandidateWindowCollection of given device have been created.");
                _ime = device;
                _ime._candidateWindowCollection = this;
            }
            #endregion ctors

            #region fields
            /// <summary>
            /// Owner whose candidate slots the indexer reads and fills.
            /// </summary>
            private Ime _ime;
            #endregion fields

            #region methods
            /// <summary>
            /// Returns the registered window for an index. An empty slot is filled by constructing
            /// one, and an index outside the slots reaches the constructor, which fails at its
            /// array access.
            /// </summary>
            public ImeCandidateWindow this[int index] {
                get {
                    if(index >=0 && index < _ime._candidateWindows.Length &&
                        _ime._candidateWindows[index] != null) return _ime._candidateWindows[index];
                    return new ImeCandidateWindow(_ime, index);
                }
            }

            /// <summary>
            /// Decodes one candidate notification into a list of indexes and raises a single
            /// collection event for all of them.
            /// </summary>
            internal void ProcessMessage(ref Message m) {
                if (m.Msg != Ime.WM_IME_NOTIFY) return;

                if ((int)m.WParam == Ime.IMN_OPENCANDIDATE || 
                    (int)m.WParam == Ime.IMN_CLOSECANDIDATE || 
                    (int)m.WParam == Ime.IMN_CHANGECANDIDATE) {
                    
                    List<int> list = new List<int>();
                    // Only the four slot bits are scanned, so lParam 0x13 yields indexes 0 and 1
                    // and bit 4 is ignored.
                    for (int i = 0; i < _ime._candidateWindows.Length; ++i)
                        if (((int)m.LParam & (1 << i)) != 0) list.Add(i);

                    if ((int)m.WParam == Ime.IMN_OPENCANDIDATE) {
                        RaiseCandidateWindowsOpeningEvent(new ImeCandidateWindowsEventArgs(list.ToArray()));
                        return;
                    }
                    if ((int)m.WParam == Ime.IMN_CLOSECANDIDATE) {
                        RaiseCandidateWindowsClosingEvent(new ImeCandidateWindowsEventArgs(list.ToArray()));
                        return;
                    }
                    // Reached only for IMN_CHANGECANDIDATE, since the open and close cases return
                    // above.
                    RaiseCandidateWindowsContentChangingEvent(new ImeCandidateWindowsEventArgs(list.ToArray()));
                }
            }

            private void RaiseCandidateWindowsOpeningEvent(ImeCandidateWindowsEventArgs e) {
                if (CandidateWindowsOpening != null) CandidateWindowsOpening(this, e);
            }

            public event ImeCandidateWindowsEventHandler CandidateWindowsOpening;

            private void RaiseCandidateWindowsClosingEvent(ImeCandidateWindowsEventArgs e) {
                if (CandidateWindowsClosing != null) CandidateWindowsClosing(this, e);
            }

            public event ImeCandidateWindowsEventHandler CandidateWindowsClosing;

            private void RaiseCandidateWindowsContentChangingEvent(ImeCandidateWindowsEventArgs e) {
                if (CandidateWindowsContentChanging != null) CandidateWindowsContentChanging(this, e);
            }

            public event ImeCandidateWindowsEventHandler CandidateWindowsContentChanging;
            #endregion methods
        }
        #endregion ImeCandidateWindowCollection
        #endregion ImeCandidateWindow
        #endregion ImeWindow

        #region ImeMessageProcessor
        /// <summary>
        /// Adapter that lets the host's message loop call into the Ime. It is registered with the
        /// host only in bidirectional mode.
        /// </summary>
        private class ImeMessageProcessor : IMessageProcessor {
            #region fields
            private Ime _ime;
            #endregion fields

            #region ctors
            public ImeMessageProcessor(Ime device) {
                _ime = device;
            }
            #endregion ctors

            #region IMessageProcessor Members
            public bool PreProcess(ref Message m) {
                // The boolean from the Ime's pre-processing method is handed straight back to the
                // host.
                return _ime.PerProcessMessage(ref m);
            }

            public void PostProcess(ref Message m) {
                // Forwards the message after host processing to Ime.PostProcessMessage.
                _ime.PostProcessMessage(ref m);
            }
            #endregion IMessageProcessor Members
        }
        #endregion ImeMessageProcessor
    }
}
