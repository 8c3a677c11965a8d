/*
 * Hosts a hidden, windowless-parent RichEdit control and uses it to load RTF or plain text, read
 * it back, apply formatting to the selection, and measure or draw ranges of the text onto device
 * contexts in twips. The static constructor probes for the newest RichEdit window class that can
 * be created, reads a default character format and creates one OLE callback; every instance then
 * creates its own control from that shared state. Content moves between managed streams and the
 * control through EM_STREAMIN and EM_STREAMOUT, with _readWriteStream holding the stream the
 * native callbacks read from or write to during a single call. After each load the cached text
 * length is refreshed, and PerformDrawOrMeasure uses it to decide whether all characters fitted.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Text;
using C1.Util.Win;

namespace C1.FenleVel
{
    /// <summary>
    /// Owns one native RichEdit window in _rtfHwnd, destroyed by Dispose or the finalizer; the
    /// handle is zeroed after destruction so repeated Dispose calls do nothing.
    /// </summary>
    internal class C1RichText : IDisposable
    {
        #region Rtf Dll

        public enum RtfVersionEnum
        {
            Rtf3_09x,
            Rtf3_0,
            Rtf4_1,
            Rtf6_0,
        }

        /// <summary>
        /// Pairs a RichEdit version with the DLL that must be loaded and the window class name that
        /// the DLL registers, so both can be tried together during probing.
        /// </summary>
        public struct RtfVersionInfo
        {
            public RtfVersionEnum Version;
            public string DllName;
            public string WindowClassName;

            public RtfVersionInfo(RtfVersionEnum version, string dllName, string windowClassName)
            {
                this.Version = version;
                this.DllName = dllName;
                this.WindowClassName = windowClassName;
            }
        }
        #endregion
        
        #region ** fields

        private const string cDefWindowClass = "RICHEDIT";
        private const int cDefWindowWidth = 5000;
        private const int cDefWindowHeight = 5000;
        /// <summary>
        /// Sentinel size in twips meaning "unbounded"; PerformDrawOrMeasure turns a measured width
        /// or height equal to it back into 0.
        /// </summary>
        public const int InfiniteHeightTw = 1000000;
        public const int InfiniteWidthTw = 1000000;
        /// <summary>
        /// Character format applied as the default of every new control; filled once by the static
        /// constructor, either from a RichTextBox or from fixed fallback values.
        /// </summary>
        private static C1.Util.Win.Win32.CHARFORMAT s_DefaultCharFormat = new C1.Util.Win.Win32.CHARFORMAT();

        /// <summary>
        /// One callback object shared by all instances; each constructor registers it with its own
        /// control.
        /// </summary>
        private static object s_OleCallback = null;
        private static IntPtr s_RtfDllHandle = IntPtr.Zero;
        /// <summary>
        /// Index into s_RtfVersions of the class that could be created, or -1 when none could, in
        /// which case instances fall back to cDefWindowClass.
        /// </summary>
        private static int s_RtfVersion = -1;
        private static RtfVersionInfo[] s_RtfVersions;
        private IntPtr _rtfHwnd = IntPtr.Zero;
        /// <summary>
        /// Stream used by SetRtfCallback and GetRtfCallback; it must be set before each StreamIn or
        /// StreamOut because the native callbacks have no other way to reach it.
        /// </summary>
        private Stream _readWriteStream = null;
        /// <summary>
        /// Length of the plain text as returned by GetText, refreshed only by SetRtf, Load and
        /// CopyFrom.
        /// </summary>
        private int _textLength;

        #endregion

        #region ** constructor

        static C1RichText()
        {
            // Ordered from newest to oldest, so the first class that creates a window is the best
            // one available.
            s_RtfVersions = new RtfVersionInfo[] 
                { 
                    new RtfVersionInfo(
                        RtfVersionEnum.Rtf6_0,
                        "riched20.dll", 
                        "RICHEDIT60W"),
                    new RtfVersionInfo(
                        RtfVersionEnum.Rtf4_1,
                        "msftedit.dll",
                        "RICHEDIT50W"),
                    new RtfVersionInfo(
                        RtfVersionEnum.Rtf3_0,
                        "riched20.dll",
                        "RichEdit20W"),
                    new RtfVersionInfo(
                        RtfVersionEnum.Rtf3_09x,
                        "riched20.dll", 
                        "RichEdit20A"),
                };

            lock (typeof(C1RichText))
            {
                string currentDllName = String.Empty;
                IntPtr dllHandle = IntPtr.Zero;
                // Probes in order; each DLL is loaded only when the name differs from the one
                // tried before, so consecutive entries sharing a DLL reuse the same handle. A DLL
                // that fails to load skips its entry and leaves currentDllName unchanged, so the
                // next entry tries to load again.
                for (int i = 0; i < s_RtfVersions.Length; i++)
                {
                    // load the dll (otherwise CreateWindow fails)
                    if (currentDllName != s_RtfVersions[i].DllName)
                    {
                        if (dllHandle != IntPtr.Zero)
                        {
                            Win32.FreeLibrary(dllHandle);
                        }
                        dllHandle = Win32.LoadLibrary(s_RtfVersions[i].DllName);
                        if (dllHandle == IntPtr.Zero)
                        {
                            continue;
                        }
                        currentDllName = s_RtfVersions[i].DllName;
                    }
                    // A successful test window proves the class is registered; it is closed at
                    // once and only the index is kept.
                    IntPtr window = CreateWindow(s_RtfVersions[i].WindowClassName);
                    if (window != IntPtr.Zero)
                    {
                        DeleteWindow(window);
                        s_RtfVersion = i;
                        break;
                    }
                }
            }

            try
            {
                // A temporary RichTextBox supplies the default character format of a standard
                // control; the mask is set first so EM_GETCHARFORMAT knows which members to fill.
                using (RichTextBox rtb = new RichTextBox())
                {
                    s_DefaultCharFormat.cbSize = (uint)Marshal.SizeOf(typeof(C1.Util.Win.Win32.CHARFORMAT));
                    s_DefaultCharFormat.dwMask = C1.Util.Win.Win32.CFM_COLOR | C1.Util.Win.Win32.CFM_BOLD | C1.Util.Win.Win32.CFM_ITALIC | C1.Util.Win.Win32.CFM_UNDERLINE | C1.Util.Win.Win32.CFM_STRIKEOUT | C1.Util.Win.Win32.CFM_PROTECTED | C1.Util.Win.Win32.CFM_LINK | C1.Util.Win.Win32.CFM_OFFSET | C1.Util.Win.Win32.CFM_FACE | C1.Util.Win.Win32.CFM_CHARSET | C1.Util.Win.Win32.CFM_SIZE;
                    // Changing MASK fixes bug in WM_SETCHARFORMAT/WM_GETCHARFORMAT with
                    // lParam = 0 (select all): old MASK caused run-time exception inside
                    // user32.dll during *every* AFX_OLECHAR operation (wParam = SCF_ALL).
                    // We get default char format from plain textbox:
                    C1.Util.Win.Win32.SendMessageSetCharFormat(rtb.Handle, C1.Util.Win.Win32.EM_GETCHARFORMAT, 0, ref s_DefaultCharFormat);
                }
            }
            catch
            {
                // Fallback values used when the RichTextBox cannot be created or queried; cbSize
                // is still set so later EM_SETCHARFORMAT calls accept the structure.
                s_DefaultCharFormat.bCharSet = 1;
                s_DefaultCharFormat.bPitchAndFamily = 0;
                s_DefaultCharFormat.crTextColor = 0;
                s_DefaultCharFormat.szFaceName = "Microsoft Sans Serif";
                s_DefaultCharFormat.yHeight = 165;
                s_DefaultCharFormat.yOffset = 0;
                s_DefaultCharFormat.dwEffects = 0;
                s_DefaultCharFormat.cbSize = (uint)Marshal.SizeOf(typeof(C1.Util.Win.Win32.CHARFORMAT));
            }

            s_OleCallback = new RichEditOleCallback();
        }

        /// <summary>
        /// Creates the control from the probed class, or from "RICHEDIT" when probing found
        /// nothing, then applies default formatting, the OLE callback and fixed options before any
        /// content is loaded.
        /// </summary>
        public C1RichText()
        {
            string windowClassName = String.Empty;
            if (s_RtfVersion == -1)
            {
                windowClassName = cDefWindowClass;
                _rtfHwnd = CreateWindow(cDefWindowClass);
            }
            else
            {
                windowClassName = s_RtfVersions[s_RtfVersion].WindowClassName;
                _rtfHwnd = CreateWindow(s_RtfVersions[s_RtfVersion].WindowClassName);
            }
            if (_rtfHwnd == IntPtr.Zero)
            {
                // Window creation failure is fatal; the message carries the class name tried and
                // the native error code to tell a missing class from other failures.
                throw new Exception(String.Format("Error while create the RichEdit window, WindowClass = [{0}], GetLastError = [{1}]", windowClassName, C1.Util.Win.Win32.GetLastError()));
            }
            // wParam 0 targets the control's default character format rather than the selection,
            // so text loaded later without explicit formatting uses s_DefaultCharFormat.
            C1.Util.Win.Win32.SendMessageSetCharFormat(_rtfHwnd, C1.Util.Win.Win32.EM_SETCHARFORMAT, 0, ref s_DefaultCharFormat);

            // set the OLE callback
            if (s_OleCallback != null)
            {
                // The control expects an IRichEditOleCallback pointer, so the IUnknown of the
                // managed object is queried for the interface with the same IID as the
                // IRichEditOleCallback declaration below; the control keeps its own reference, so
                // both local references are released after the message.
                IntPtr pUnk = Marshal.GetIUnknownForObject(s_OleCallback);
                Guid iidRichEditOleCallback = new Guid("00020D03-0000-0000-C000-000000000046");
                IntPtr pRichEditOleCallback;
                Marshal.QueryInterface(pUnk, ref iidRichEditOleCallback, out pRichEditOleCallback);
                C1.Util.Win.Win32.SendMessage(_rtfHwnd, C1.Util.Win.Win32.EM_SETOLECALLBACK, IntPtr.Zero, pRichEditOleCallback);
                Marshal.Release(pRichEditOleCallback);
                Marshal.Release(pUnk);
            }

            C1.Util.Win.Win32.SendMessage(_rtfHwnd, C1.Util.Win.Win32.EM_SETBKGNDCOLOR, IntPtr.Zero, (IntPtr)ColorTranslator.ToWin32(Color.White));
            // use advanced typography
            C1.Util.Win.Win32.SendMessage(_rtfHwnd, C1.Util.Win.Win32.EM_SETTYPOGRAPHYOPTIONS, (IntPtr)1, (IntPtr)1);

            // disable automatic URL detection
            C1.Util.Win.Win32.SendMessage(_rtfHwnd, C1.Util.Win.Win32.EM_AUTOURLDETECT, (IntPtr)0, IntPtr.Zero);
            // remove the limit on the text length
            C1.Util.Win.Win32.SendMessage(_rtfHwnd, C1.Util.Win.Win32.EM_EXLIMITTEXT, (IntPtr)0, (IntPtr)int.MaxValue);
        }

        /// <summary>
        /// Destroys the native window if Dispose was never called.
        /// </summary>
        ~C1RichText()
        {
            Dispose();
        }
        #endregion

        #region ** processing stream events
        
        /// <summary>
        /// Reads the error field back from the packed 64-bit layout built by ConvertToEDITSTREAM64,
        /// where it starts at byte offset 8.
        /// </summary>
        private static unsafe int GetErrorValue64(C1.Util.Win.Win32.EDITSTREAM64 es64)
        {
            int error;
            fixed(byte* rfs = es64.contents)
            {
                error = rfs[8];
            }

            return error;
        }

        /// <summary>
        /// Builds a packed EDITSTREAM image for 64-bit processes: bytes 0-7 hold the cookie, byte 8
        /// the error, and bytes 12-19 the native function pointer of the managed callback, copied
        /// byte by byte.
        /// </summary>
        private unsafe C1.Util.Win.Win32.EDITSTREAM64 ConvertToEDITSTREAM64(C1.Util.Win.Win32.EDITSTREAM es)
        {
            C1.Util.Win.Win32.EDITSTREAM64 es64 = new C1.Util.Win.Win32.EDITSTREAM64();
            fixed (byte* rfs = es64.contents)
            {
                *(long*)rfs = (long)es.dwCookie;
                rfs[8] = (byte)es.dwError;
                long cb = Marshal.GetFunctionPointerForDelegate(es.callback).ToInt64();
                byte* pcb = (byte*)&cb;
                for (int i = 0; i < 8; i++)
                {
                    es64.contents[i + 8 + 4] = pcb[i];
                }
            }

            return es64;
        }
        #endregion

        #region ** extra static wrapper
        /// <summary>
        /// Every control uses a fixed 5000 x 5000 size, multiline with auto vertical scroll, and no
        /// parent or menu; ES_SAVESEL and ES_NOHIDESEL keep the selection while the window has no
        /// focus.
        /// </summary>
        private static IntPtr CreateWindow(string windowClassName)
        {
            return Win32.CreateWindowEx(0, windowClassName, "", Win32.WS_VSCROLL | Win32.WS_HSCROLL | Win32.ES_SAVESEL | Win32.ES_NOHIDESEL | Win32.ES_AUTOVSCROLL | Win32.ES_MULTILINE, 0, 0, cDefWindowWidth, cDefWindowHeight, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// Relies on default WM_CLOSE handling to destroy the window.
        /// </summary>
        private static void DeleteWindow(IntPtr window)
        {
            Win32.SendMessage(window, Win32.WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// Wraps text in an RTF group unless it already starts with "{\rtf" and its last
        /// non-whitespace character is "}". For example "hello" becomes "{\rtf1 hello}", and an
        /// empty or all-whitespace string becomes "{\rtf1 " + rtf + "}" because i ends at -1.
        /// </summary>
        internal static void CheckRtf(ref string rtf)
        {
            int i = rtf.Length - 1;
            // Walks back over trailing control characters and spaces to find the last significant
            // character.
            for (; i >= 0 && rtf[i] <= ' '; --i) ;
            if (!rtf.StartsWith("{\\rtf") || i < 0 || rtf[i] != '}')
                rtf = "{\\rtf1 " + rtf + "}";
        }

        /// <summary>
        /// EM_STREAMIN callback: fills the native buffer with up to cb bytes from _readWriteStream
        /// and reports the count in pcb; when the stream is exhausted pcb is 0, which ends the
        /// transfer. Returning 0 signals no error.
        /// </summary>
        private uint SetRtfCallback(IntPtr dwCookie, IntPtr buf, Int32 cb, ref Int32 pcb)
        {
            byte[] rgb = new byte[cb];
            pcb = _readWriteStream.Read(rgb, 0, cb);
            Marshal.Copy(rgb, 0, buf, pcb);
            return 0;
        }

        /// <summary>
        /// EM_STREAMOUT callback: copies all cb bytes from the native buffer into _readWriteStream
        /// and reports every byte as consumed.
        /// </summary>
        private uint GetRtfCallback(IntPtr dwCookie, IntPtr buf, Int32 cb, ref Int32 pcb)
        {
            byte[] rgb = new byte[cb];
            Marshal.Copy(buf, rgb, 0, rgb.Length);
            pcb = cb;
            _readWriteStream.Write(rgb, 0, rgb.Length);
            return 0;
        }

        /// <summary>
        /// Pushes the contents of _readWriteStream into the control with the given SF_ flags; on
        /// 64-bit the structure is sent in its packed form.
        /// </summary>
        void StreamIn(IntPtr handle, uint flags)
        {
            C1.Util.Win.Win32.EDITSTREAM es = new C1.Util.Win.Win32.EDITSTREAM();
            es.callback = new C1.Util.Win.Win32.EditStreamCallbackProc(SetRtfCallback);
            if (IntPtr.Size == 8)
            {
                // 64 bit chanes
                C1.Util.Win.Win32.EDITSTREAM64 es64 = ConvertToEDITSTREAM64(es);
                Win32.SendMessage(handle, Win32.EM_STREAMIN, (IntPtr)flags, es64);
                es.dwError = GetErrorValue64(es64);
            }
            else
            {
                C1.Util.Win.Win32.SendMessage(handle, C1.Util.Win.Win32.EM_STREAMIN, (IntPtr)flags, es);
            }
        }

        /// <summary>
        /// Pulls the control's contents into _readWriteStream with the given SF_ flags; the handle
        /// may belong to another instance, as CopyFrom uses.
        /// </summary>
        void StreamOut(IntPtr handle, uint flags)
        {
            Win32.EDITSTREAM es = new Win32.EDITSTREAM();
            es.callback = new Win32.EditStreamCallbackProc(GetRtfCallback);
            if (IntPtr.Size == 8)
            {
                // 64 bit chanes
                C1.Util.Win.Win32.EDITSTREAM64 es64 = ConvertToEDITSTREAM64(es);
                Win32.SendMessage(handle, Win32.EM_STREAMOUT, (IntPtr)flags, es64);
                es.dwError = GetErrorValue64(es64);
            }
            else
            {
                Win32.SendMessage(handle, Win32.EM_STREAMOUT, (IntPtr)flags, es);
            }
        }
        #endregion

        #region ** extra methods
        /// <summary>
        /// Core of measuring and drawing: EM_FORMATRANGE lays out text from startIndex inside
        /// boundsRectTwips, drawing onto drawDc only when performDrawing is true, and returns the
        /// index of the first character that did not fit. The laid-out rectangle is returned in
        /// measuredRectTwips; fittedCharsCount and allCharsFitted describe how much of the range
        /// fitted.
        /// </summary>
        protected void PerformDrawOrMeasure(IntPtr drawDc, IntPtr measureDc, Rectangle boundsRectTwips, int startIndex, int length, bool performDrawing, ref Rectangle measuredRectTwips, ref int fittedCharsCount, ref bool allCharsFitted)
        {
            // With no measuring DC the screen DC is used as the layout target and released at the
            // end.
            IntPtr measureDcOrScreenDc = measureDc == IntPtr.Zero ? Win32.GetDC(IntPtr.Zero) : measureDc;
            Win32.FORMATRANGE formatRange = new Win32.FORMATRANGE();
            formatRange.hdc = drawDc;
            formatRange.hdcTarget = measureDcOrScreenDc;
            formatRange.rc.CopyFrom(boundsRectTwips);
            // The page rectangle equals the bounds, so layout is limited to that one area.
            formatRange.rcPage = formatRange.rc;
            formatRange.chrg.cpMin = startIndex;
            // A non-positive length lays out everything from startIndex to the end (cpMax -1).
            formatRange.chrg.cpMax = length > 0 ? startIndex + length : -1;
            int charsFitted = Win32.SendMessageFormatRange(_rtfHwnd, Win32.EM_FORMATRANGE, new IntPtr(performDrawing ? 1 : 0), ref formatRange).ToInt32();

            // EM_FORMATRANGE updates rc to the area actually used, which is the measured result.
            formatRange.rc.AssignTo(ref measuredRectTwips);
            if (measuredRectTwips.Width == InfiniteWidthTw)
            {
                measuredRectTwips.Width = 0;
            }
            if (measuredRectTwips.Height == InfiniteHeightTw)
            {
                measuredRectTwips.Height = 0;
            }

            // A non-positive result means nothing was laid out, which is reported as all
            // characters fitted with a count of 0.
            if (charsFitted <= 0)
            {
                allCharsFitted = true;
                fittedCharsCount = 0;
            }
            else if (charsFitted < _textLength)
            {
                allCharsFitted = false;
                fittedCharsCount = charsFitted - startIndex;
            }
            else
            {
                // The result reached the cached text length, yet the control may still hold
                // characters past it; a second measuring pass from that index with unbounded
                // height checks whether any remain. A result above charsFitted means more text
                // exists, so not all characters fitted.
                formatRange.rc.CopyFrom(boundsRectTwips);
                formatRange.rc.bottom = formatRange.rc.top + InfiniteHeightTw;
                formatRange.chrg.cpMin = charsFitted;
                formatRange.chrg.cpMax = -1;
                int moreCharsFitted = Win32.SendMessageFormatRange(_rtfHwnd, Win32.EM_FORMATRANGE, (IntPtr)0, ref formatRange).ToInt32();

                allCharsFitted = !(moreCharsFitted > 0 && moreCharsFitted > charsFitted);
                fittedCharsCount = charsFitted - startIndex;
            }

            // A FORMATRANGE message with a null structure frees the formatting information the
            // control cached during the calls above; it must follow every layout pass.
            Win32.SendMessage(_rtfHwnd, Win32.EM_FORMATRANGE, IntPtr.Zero, IntPtr.Zero);

            if (measureDc == IntPtr.Zero)
            {
                Win32.ReleaseDC(IntPtr.Zero, measureDcOrScreenDc);
            }
        }

        /// <summary>
        /// Graphics overload: obtains HDCs for the measuring and drawing surfaces, calls the HDC
        /// overload, and releases them in finally even when layout throws.
        /// </summary>
        protected void PerformDrawOrMeasure(Graphics drawGraphics, Graphics measureGraphics, Rectangle boundsRectTwips, int startIndex, int length, bool performDrawing, ref Rectangle measuredRectTwips, ref int fittedCharsCount, ref bool allCharsFitted)
        {
            using (GraphicsHolder holder = measureGraphics == null ? GraphicsHolder.FromScreen() : GraphicsHolder.FromGraphics(measureGraphics))
            {
                IntPtr measureDc = holder.Graphics.GetHdc();
                // A separate drawing HDC is taken only when drawing onto a different Graphics;
                // otherwise the measuring HDC is reused so the same Graphics is not asked for its
                // HDC twice.
                IntPtr drawDc = performDrawing && measureGraphics != drawGraphics ? drawGraphics.GetHdc() : measureDc;
                try
                {
                    PerformDrawOrMeasure(drawDc, measureDc, boundsRectTwips, startIndex, length, performDrawing, ref measuredRectTwips, ref fittedCharsCount, ref allCharsFitted);
                }
                finally
                {
                    holder.Graphics.ReleaseHdc(measureDc);
                    if (performDrawing && measureGraphics != drawGraphics)
                    {
                        drawGraphics.ReleaseHdc(drawDc);
                    }
                }
            }
        }

        /// <summary>
        /// Streams the control's contents out with the given flags into a fresh MemoryStream and
        /// decodes them with the system default ANSI encoding. For plain text, CRLF pairs become LF
        /// so each line break counts as one character, which keeps _textLength in step with the
        /// control's character positions.
        /// </summary>
        protected string GetContent(uint flags, bool includeCrLf)
        {
            string rtf = string.Empty;
            Stream myStream = _readWriteStream = new System.IO.MemoryStream();
            try
            {
                StreamOut(_rtfHwnd, flags);
                Byte[] source = new Byte[_readWriteStream.Length];
                _readWriteStream.Position = 0;
                _readWriteStream.Read(source, 0, source.Length);
                rtf = System.Text.Encoding.Default.GetString(source);
                if (!includeCrLf)
                {
                    rtf = rtf.Replace("\r\n", "\n");
                }
            }
            finally
            {
                if (myStream != null)
                    myStream.Dispose();
            }

            return rtf;
        }

        /// <summary>
        /// Safe to call repeatedly; the finalizer is suppressed once the window is gone.
        /// </summary>
        public void Dispose()
        {
            if (_rtfHwnd != IntPtr.Zero)
            {
                DeleteWindow(_rtfHwnd);
                _rtfHwnd = IntPtr.Zero;
            }
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Replaces the whole content with RTF encoded in the default ANSI code page, then
        /// refreshes _textLength. The stream is rewound after writing; otherwise SetRtfCallback
        /// would read nothing.
        /// </summary>
        public void SetRtf(string rtf)
        {
            Stream myStream = _readWriteStream = new MemoryStream();
            try
            {
                Byte[] source = System.Text.Encoding.Default.GetBytes(rtf);
                _readWriteStream.Write(source, 0, source.Length);
                _readWriteStream.Position = 0;
                StreamIn(_rtfHwnd, Win32.SF_RTF);
            }
            finally
            {
                if (myStream != null)
                    myStream.Dispose();
            }

            string textContent = GetText();
            _textLength = textContent.Length;
        }

        public string GetRtf()
        {
            return GetContent(Win32.SF_RTF, true);
        }

        /// <summary>
        /// SFF_SELECTION restricts the output to the current selection.
        /// </summary>
        public string GetSelectedRtf()
        {
            return GetContent(Win32.SFF_SELECTION | Win32.SF_RTF, true);
        }

        public string GetText()
        {
            return GetContent(Win32.SF_TEXT, false);
        }

        /// <summary>
        /// Converts the bounds to twips at the measuring DPI, measures without drawing, and
        /// converts the result back to the caller's units. A negative width or height means
        /// unbounded and maps to the infinite sentinels.
        /// </summary>
        public MeasureInfo Measure(Graphics measureGraphics, RectangleD boundsRect, UnitTypeEnum unitType, int startIndex, int length)
        {
            float measureDpiX = measureGraphics == null ? GraphicsUtils.ScreenDpiX : measureGraphics.DpiX;
            float measureDpiY = measureGraphics == null ? GraphicsUtils.ScreenDpiY : measureGraphics.DpiY;

            int boundsHeightTw = Utils.Round(Utils.ConvertUnits(boundsRect.Height, unitType, UnitTypeEnum.Twip, measureDpiY, measureDpiY));
            Rectangle boundsRectTw = new Rectangle(
                Utils.Round(Utils.ConvertUnits(boundsRect.Left, unitType, UnitTypeEnum.Twip, measureDpiX, measureDpiX)),
                Utils.Round(Utils.ConvertUnits(boundsRect.Top, unitType, UnitTypeEnum.Twip, measureDpiY, measureDpiY)),
                boundsRect.Width < 0 ? InfiniteWidthTw : Utils.Round(Utils.ConvertUnits(boundsRect.Width, unitType, UnitTypeEnum.Twip, measureDpiX, measureDpiX)),
                boundsRect.Height < 0 ? InfiniteHeightTw : boundsHeightTw);

            Rectangle outBoundsRectTw = Rectangle.Empty;
            int outFittedCharsCount = 0;
            bool outAllCharsFitted = false;
            PerformDrawOrMeasure(null, measureGraphics, boundsRectTw, startIndex, length, false, ref outBoundsRectTw, ref outFittedCharsCount, ref outAllCharsFitted);

            // When a bounded measurement comes out within c_MeasureDelta of the requested height,
            // the requested height is returned instead. Example: requested 1440 tw, measured 1430
            // tw, difference 10 < 15, so 1440 is reported.
            if (boundsRectTw.Height != InfiniteHeightTw && Math.Abs(boundsHeightTw - outBoundsRectTw.Height) < c_MeasureDelta)
            {
                outBoundsRectTw = new Rectangle(outBoundsRectTw.X, outBoundsRectTw.Y, outBoundsRectTw.Width, boundsHeightTw);
            }

            return new MeasureInfo()
            {
                BoundsRect = new RectangleD(
                        Utils.ConvertUnits(outBoundsRectTw.X, UnitTypeEnum.Twip, unitType, measureDpiX, measureDpiX),
                        Utils.ConvertUnits(outBoundsRectTw.Y, UnitTypeEnum.Twip, unitType, measureDpiY, measureDpiY),
                        Utils.ConvertUnits(outBoundsRectTw.Width, UnitTypeEnum.Twip, unitType, measureDpiX, measureDpiX),
                        Utils.ConvertUnits(outBoundsRectTw.Height, UnitTypeEnum.Twip, unitType, measureDpiY, measureDpiY)),
                FittedCharsCount = outFittedCharsCount,
                AllCharsFitted = outAllCharsFitted
            };
        }

        /// <summary>
        /// Same conversion as Measure, but draws onto drawGraphics while laying out against
        /// measureGraphics; negative sizes are not treated as unbounded here.
        /// </summary>
        public MeasureInfo Draw(Graphics drawGraphics, Graphics measureGraphics, RectangleD boundsRect, UnitTypeEnum unitType, int startIndex, int length)
        {
            float measureDpiX = measureGraphics == null ? GraphicsUtils.ScreenDpiX : measureGraphics.DpiX;
            float measureDpiY = measureGraphics == null ? GraphicsUtils.ScreenDpiY : measureGraphics.DpiY;
            Rectangle boundsRectTw = new Rectangle(
                    Utils.Round(Utils.ConvertUnits(boundsRect.Left, unitType, UnitTypeEnum.Twip, measureDpiX, measureDpiX)),
                    Utils.Round(Utils.ConvertUnits(boundsRect.Top, unitType, UnitTypeEnum.Twip, measureDpiY, measureDpiY)),
                    Utils.Round(Utils.ConvertUnits(boundsRect.Width, unitType, UnitTypeEnum.Twip, measureDpiX, measureDpiX)),
                    Utils.Round(Utils.ConvertUnits(boundsRect.Height, unitType, UnitTypeEnum.Twip, measureDpiY, measureDpiY)));

            Rectangle outBoundsRectTw = Rectangle.Empty;
            int outFittedCharsCount = 0;
            bool outAllCharsFitted = false;
            PerformDrawOrMeasure(drawGraphics, measureGraphics, boundsRectTw, startIndex, length, true, ref outBoundsRectTw, ref outFittedCharsCount, ref outAllCharsFitted);

            return new MeasureInfo()
            {
                BoundsRect = new RectangleD(
                        Utils.ConvertUnits(outBoundsRectTw.X, UnitTypeEnum.Twip, unitType, measureDpiX, measureDpiX),
                        Utils.ConvertUnits(outBoundsRectTw.Y, UnitTypeEnum.Twip, unitType, measureDpiY, measureDpiY),
                        Utils.ConvertUnits(outBoundsRectTw.Width, UnitTypeEnum.Twip, unitType, measureDpiX, measureDpiX),
                        Utils.ConvertUnits(outBoundsRectTw.Height, UnitTypeEnum.Twip, unitType, measureDpiY, measureDpiY)),
                FittedCharsCount = outFittedCharsCount,
                AllCharsFitted = outAllCharsFitted
            };
        }

        /// <summary>
        /// HDC variant of Draw; DPI comes from the measuring DC, or from the screen when none is
        /// given.
        /// </summary>
        public MeasureInfo Draw(IntPtr drawDc, IntPtr measureDc, Rectangle boundsRect, UnitTypeEnum unitType, int startIndex, int length)
        {
            float measureDpiX = measureDc == IntPtr.Zero ? GraphicsUtils.ScreenDpiX : GraphicsUtils.GetDcDpiX(measureDc);
            float measureDpiY = measureDc == IntPtr.Zero ? GraphicsUtils.ScreenDpiY : GraphicsUtils.GetDcDpiY(measureDc);
            Rectangle boundsRectTw = new Rectangle(
                Utils.Round(Utils.ConvertUnits(boundsRect.Left, unitType, UnitTypeEnum.Twip, measureDpiX, measureDpiX)),
                Utils.Round(Utils.ConvertUnits(boundsRect.Top, unitType, UnitTypeEnum.Twip, measureDpiY, measureDpiY)),
                Utils.Round(Utils.ConvertUnits(boundsRect.Width, unitType, UnitTypeEnum.Twip, measureDpiX, measureDpiX)),
                Utils.Round(Utils.ConvertUnits(boundsRect.Height, unitType, UnitTypeEnum.Twip, measureDpiY, measureDpiY)));

            // c_MeasureDelta is in twips; at 96 DPI it is 15 / (1440 / 96) = 1 pixel of extra
            // height.
            boundsRectTw.Height += c_MeasureDelta; // NOTE: we need to add space otherwise the last text row may be partially shown and only one char fit.

            Rectangle outBoundsRectTw = Rectangle.Empty;
            int outFittedCharsCount = 0;
            bool outAllCharsFitted = false;
            PerformDrawOrMeasure(drawDc, measureDc, boundsRectTw, startIndex, length, true, ref outBoundsRectTw, ref outFittedCharsCount, ref outAllCharsFitted);

            return new MeasureInfo()
            {
                BoundsRect = new RectangleD(
                    Utils.ConvertUnits(outBoundsRectTw.X, UnitTypeEnum.Twip, unitType, measureDpiX, measureDpiX),
                    Utils.ConvertUnits(outBoundsRectTw.Y, UnitTypeEnum.Twip, unitType, measureDpiY, measureDpiY),
                    Utils.ConvertUnits(outBoundsRectTw.Width, UnitTypeEnum.Twip, unitType, measureDpiX, measureDpiX),
                    Utils.ConvertUnits(outBoundsRectTw.Height, UnitTypeEnum.Twip, unitType, measureDpiY, measureDpiY)),
                FittedCharsCount = outFittedCharsCount,
                AllCharsFitted = outAllCharsFitted
            };          
        }

        /// <summary>
        /// Opens the file for shared reading and loads it through the stream overload; the file is
        /// closed when loading ends.
        /// </summary>
        public void Load(string fileName, RichTextBoxStreamType streamType)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                this.Load(fs, streamType);
            }
        }

        /// <summary>
        /// Loads from the stream's current position without disposing it; _readWriteStream is
        /// cleared afterwards so the instance keeps no reference to the caller's stream. Stream
        /// types not listed load as plain ANSI text.
        /// </summary>
        public void Load(Stream stream, RichTextBoxStreamType streamType)
        {
            uint nativeStreamType;
            switch (streamType)
            {
                case RichTextBoxStreamType.PlainText:
                    nativeStreamType = C1.Util.Win.Win32.SF_TEXT;
                    break;
                case RichTextBoxStreamType.RichNoOleObjs:
                    nativeStreamType = C1.Util.Win.Win32.SF_RTFNOOBJS;
                    break;
                case RichTextBoxStreamType.RichText:
                    nativeStreamType = C1.Util.Win.Win32.SF_RTF;
                    break;
                case RichTextBoxStreamType.UnicodePlainText:
                    nativeStreamType = C1.Util.Win.Win32.SF_UNICODE;
                    break;
                default:
                    nativeStreamType = C1.Util.Win.Win32.SF_TEXT;
                    break;
            }

            this._readWriteStream = stream;
            try
            {
                StreamIn(this._rtfHwnd, nativeStreamType);
            }
            finally
            {
                this._readWriteStream = null;
            }

            string textContent = GetText();
            _textLength = textContent.Length;
        }

        /// <summary>
        /// Copies the source control's RTF through a temporary stream, rewound between StreamOut
        /// and StreamIn, then refreshes _textLength and copies the URL detection setting, which RTF
        /// does not carry.
        /// </summary>
        public void CopyFrom(C1RichText source)
        {
            Stream tempStream = _readWriteStream = new MemoryStream();
            try
            {
                StreamOut(source.Handle, C1.Util.Win.Win32.SF_RTF);
                _readWriteStream.Position = 0;
                StreamIn(_rtfHwnd, C1.Util.Win.Win32.SF_RTF);
            }
            finally
            {
                if (tempStream != null)
                    tempStream.Dispose();
            }

            _textLength = GetText().Length;
            this.DetectUrls = source.DetectUrls;
        }

        /// <summary>
        /// selectionLength == -1 means select all
        /// </summary>
        /// <param name="selectionStart"></param>
        /// <param name="selectionLength"></param>
        public void SetSelection(int selectionStart, int selectionLength)
        {
            // -1 is passed as the end position; any other length sets the end to selectionStart +
            // selectionLength.
            if (selectionLength == -1)
            {
                Win32.SendMessage(_rtfHwnd, Win32.EM_SETSEL, (IntPtr)(int)selectionStart, (IntPtr)(int)(-1));
            }
            else
            {
                Win32.SendMessage(_rtfHwnd, Win32.EM_SETSEL, (IntPtr)(int)selectionStart, (IntPtr)(int)(selectionStart + selectionLength));
            }
        }

        /// <summary>
        /// Applies a font's face, charset, pitch, size and style flags to the current selection.
        /// The mask leaves color untouched, and effects not set in dwEffects are cleared because
        /// their mask bits are present.
        /// </summary>
        public void SetFont(Font font)
        {
            Win32.LOGFONT lf = new Win32.LOGFONT();
            GraphicsUtils.ToLogFont(font, lf);
            C1.Util.Win.Win32.CHARFORMAT cf = new C1.Util.Win.Win32.CHARFORMAT();
            cf.bCharSet = lf.lfCharSet;
            cf.bPitchAndFamily = lf.lfPitchAndFamily;
            if (((font.Style & FontStyle.Bold) != 0))
            {
                cf.dwEffects |= C1.Util.Win.Win32.CFE_BOLD;
            }
            if (((font.Style & FontStyle.Italic) != 0))
            {
                cf.dwEffects |= C1.Util.Win.Win32.CFE_ITALIC;
            }
            if (((font.Style & FontStyle.Strikeout) != 0))
            {
                cf.dwEffects |= C1.Util.Win.Win32.CFE_STRIKEOUT;
            }
            if (((font.Style & FontStyle.Underline) != 0))
            {
                cf.dwEffects |= C1.Util.Win.Win32.CFE_UNDERLINE;
            }
            cf.szFaceName = lf.lfFaceName;
            cf.yOffset = 0;
            // Converts the LOGFONT pixel height to twips at screen DPI; lfHeight is negated
            // because a negative value denotes character height. Example: lfHeight -16 at 96 DPI
            // gives 16 * 1440 / 96 = 240 twips.
            cf.yHeight = -Utils.Round(lf.lfHeight * 1440d / GraphicsUtils.ScreenDpiY);
            cf.dwMask = C1.Util.Win.Win32.CFM_BOLD | C1.Util.Win.Win32.CFM_ITALIC | C1.Util.Win.Win32.CFM_STRIKEOUT | C1.Util.Win.Win32.CFM_UNDERLINE | C1.Util.Win.Win32.CFM_FACE | C1.Util.Win.Win32.CFM_OFFSET | C1.Util.Win.Win32.CFM_CHARSET | C1.Util.Win.Win32.CFM_SIZE;
            cf.cbSize = (uint)Marshal.SizeOf(typeof(C1.Util.Win.Win32.CHARFORMAT));
            C1.Util.Win.Win32.SendMessageSetCharFormat(_rtfHwnd, C1.Util.Win.Win32.EM_SETCHARFORMAT, C1.Util.Win.Win32.SCF_SELECTION, ref cf);
        }

        /// <summary>
        /// Only CFM_COLOR is in the mask, so the other attributes of the selection stay as they
        /// are.
        /// </summary>
        public void SetForeColor(Color color)
        {
            C1.Util.Win.Win32.CHARFORMAT cf = new C1.Util.Win.Win32.CHARFORMAT();
            cf.crTextColor = (uint)ColorTranslator.ToWin32(color);
            cf.dwMask = C1.Util.Win.Win32.CFM_COLOR;
            cf.cbSize = (uint)Marshal.SizeOf(typeof(C1.Util.Win.Win32.CHARFORMAT));
            C1.Util.Win.Win32.SendMessageSetCharFormat(_rtfHwnd, C1.Util.Win.Win32.EM_SETCHARFORMAT, C1.Util.Win.Win32.SCF_SELECTION, ref cf);
        }

        /// <summary>
        /// The enum value is cast straight into wAlignment, so ParagraphAlignment values must match
        /// the native alignment codes; only PFM_ALIGNMENT is in the mask.
        /// </summary>
        public void SetParagraphAlignment(ParagraphAlignment paragraphAlignment)
        {
            Win32.PARAFORMAT pf = new Win32.PARAFORMAT();
            pf.cbSize = Marshal.SizeOf(typeof(Win32.PARAFORMAT));
            pf.wAlignment = (short)paragraphAlignment;
            pf.dwMask = Win32.PFM_ALIGNMENT;
            C1.Util.Win.Win32.SendMessageSetParaFormat(_rtfHwnd, C1.Util.Win.Win32.EM_SETPARAFORMAT, C1.Util.Win.Win32.SCF_SELECTION, ref pf);
        }

        #endregion

        #region ** properties
        /// <summary>
        /// Reads and toggles WS_EX_TRANSPARENT in the window's extended style, keeping the other
        /// style bits.
        /// </summary>
        public bool Transparent
        {
            get
            {
                return (Win32.GetWindowLong(_rtfHwnd, Win32.GWL_EXSTYLE) & Win32.WS_EX_TRANSPARENT) != 0;
            }
            set
            {
                int styleEx = Win32.GetWindowLong(_rtfHwnd, Win32.GWL_EXSTYLE);
                if (value)
                {
                    Win32.SetWindowLong(_rtfHwnd, Win32.GWL_EXSTYLE, styleEx | Win32.WS_EX_TRANSPARENT);
                }
                else
                {
                    Win32.SetWindowLong(_rtfHwnd, Win32.GWL_EXSTYLE, styleEx & ~Win32.WS_EX_TRANSPARENT);
                }
            }
        }

        /// <summary>
        /// Cached value; edits through selection or formatting calls do not update it.
        /// </summary>
        public int TextLength
        {
            get { return _textLength; }
        }

        /// <summary>
        /// The constructor turns detection off; the getter treats any nonzero reply as enabled.
        /// </summary>
        public bool DetectUrls
        {
            get
            {
                return C1.Util.Win.Win32.SendMessage(_rtfHwnd, C1.Util.Win.Win32.EM_GETAUTOURLDETECT, IntPtr.Zero, IntPtr.Zero) != IntPtr.Zero;
            }
            set
            {
                C1.Util.Win.Win32.SendMessage(_rtfHwnd, C1.Util.Win.Win32.EM_AUTOURLDETECT, (IntPtr)(value ? 1 : 0), IntPtr.Zero);
            }
        }

        public IntPtr Handle
        {
            get { return _rtfHwnd; }
        }
        #endregion

        #region ** IRichEditOleCallback
        /// <summary>
        /// Managed declaration of the COM callback interface the control calls for OLE objects;
        /// PreserveSig returns HRESULTs as int so the implementation controls success and failure
        /// codes directly.
        /// </summary>
        [ComImport,
        Guid("00020D03-0000-0000-C000-000000000046"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
        ]
        interface IRichEditOleCallback
        {
            [PreserveSig]
            int GetNewStorage([Out] out IntPtr stg);
            [PreserveSig]
            int GetInPlaceContext(IntPtr frame, IntPtr doc, IntPtr lpFrameInfo);
            [PreserveSig]
            int ShowContainerUI(int fShow);
            [PreserveSig]
            int QueryInsertObject(ref Guid lpclsid, IntPtr lpstg, int cp);
            [PreserveSig]
            int DeleteObject(IntPtr lpoleobj);
            [PreserveSig]
            int QueryAcceptData(IntPtr lpdataobj, IntPtr lpcfFormat, int reco, int fReally, IntPtr hMetaPict);
            [PreserveSig]
            int ContextSensitiveHelp(int fEnterMode);
            [PreserveSig]
            int GetClipboardData(IntPtr lpchrg, int reco, IntPtr lplpdataobj);
            [PreserveSig]
            int GetDragDropEffect(bool fDrag, int grfKeyState, ref int pdwEffect);
            [PreserveSig]
            int GetContextMenu(short seltype, IntPtr lpoleobj, IntPtr lpchrg, [Out] out IntPtr hmenu);
        }

        /// <summary>
        /// Callback registered with every control: it supplies storage for embedded objects and
        /// allows insertion, deletion and data acceptance, while UI-related requests are declined.
        /// </summary>
        private class RichEditOleCallback : IRichEditOleCallback
        {
            /// <summary>
            /// Creates an HGLOBAL-backed ILockBytes, freed on its final release, and a compound
            /// storage on top of it. The storage holds its own reference, so the local ILockBytes
            /// reference is released before returning.
            /// </summary>
            public int GetNewStorage(out IntPtr stg)
            {
                // We simply return an in-memory storage for any RE object.
                IntPtr pLockBytes = IntPtr.Zero;
                stg = IntPtr.Zero;
                Win32.CreateILockBytesOnHGlobal(IntPtr.Zero, true, ref pLockBytes);
                Win32.StgCreateDocfileOnILockBytes(pLockBytes, Win32.STGM_SHARE_EXCLUSIVE | Win32.STGM_DIRECT | Win32.STGM_READWRITE | Win32.STGM_CREATE, 0, ref stg);
                Marshal.Release(pLockBytes);
                return 0;
            }

            public int GetInPlaceContext(IntPtr frame, IntPtr doc, IntPtr lpFrameInfo)
            {
                // not implemented, return E_NOTIMPL.
                return unchecked((int)0x80004001);
            }

            public int ShowContainerUI(int fShow)
            {
                // not implemented, return E_NOTIMPL.
                return unchecked((int)0x80004001);
            }

            public int QueryInsertObject(ref Guid lpclsid, IntPtr lpstg, int cp)
            {
                // Return S_OK to indicate the insertion is allowed to go ahead
                return unchecked((int)0x00000000);
            }

            public int DeleteObject(IntPtr lpoleobj)
            {
                // Return S_OK to indicate the deletion is allowed to go ahead
                return unchecked((int)0x00000000);
            }

            public int QueryAcceptData(IntPtr lpdataobj, IntPtr lpcfFormat, int reco, int fReally, IntPtr hMetaPict)
            {
                // Return S_OK to accept default formats.
                return unchecked((int)0x00000000);
            }

            public int ContextSensitiveHelp(int fEnterMode)
            {
                // Return S_OK.
                return unchecked((int)0x00000000);
            }

            public int GetClipboardData(IntPtr lpchrg, int reco, IntPtr lplpdataobj)
            {
                // we don't have support for this function, return E_NOTIMPL.
                return unchecked((int)0x80004001);
            }

            public int GetDragDropEffect(bool fDrag, int grfKeyState, ref int pdwEffect)
            {
                // we don't have support for this function, return E_NOTIMPL.
                return unchecked((int)0x80004001);
            }

            public int GetContextMenu(short seltype, IntPtr lpoleobj, IntPtr lpchrg, out IntPtr hmenu)
            {
                hmenu = IntPtr.Zero;

                // we don't have support for this function, return E_NOTIMPL.
                return unchecked((int)0x80004001);
            }
        }
        #endregion

        #region ** structs
        /// <summary>
        /// Alignment values passed unchanged to PARAFORMAT.wAlignment.
        /// </summary>
        public enum ParagraphAlignment
        {
            Left = 1,
            Right = 2,
            Center = 3,
            Justify = 4,
        }
        /// <summary>
        /// Result of Measure or Draw in the caller's units: the laid-out rectangle, how many
        /// characters from startIndex fitted, and whether the range fitted completely.
        /// </summary>
        public struct MeasureInfo
        {
            public RectangleD BoundsRect;
            public int FittedCharsCount;
            public bool AllCharsFitted;
        }
        #endregion

        /// <summary>
        /// Measured in twips; used to snap heights in Measure and to pad the height in the HDC Draw
        /// overload.
        /// </summary>
        internal const int c_MeasureDelta = 15;  // NOTE:  Some RichEdit control are buggy and they returns bounds smaller
                                                            // than actually needed when measured for particular char count
                                                            // (use this delta to add to the measured rectangle)
    }
}
