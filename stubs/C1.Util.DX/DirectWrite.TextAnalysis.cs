// Stand-in for the text analysis and font parts of DirectWrite as the maker's C1.Util.DX wraps them (not
// available), as the document engine's text layout (095's C1DXTextLayout) calls them: the installed fonts,
// font faces with their metrics, and a text analyzer that shapes one glyph per UTF-16 character (the glyph
// index is the character code), measures advances with System.Drawing (GDI+), breaks lines after white space
// and hard breaks, and reports runs of control characters as having no visual. No bidi reordering or complex
// script shaping is done. Native buffers and call-backs are passed as pointers, as in the wrapper: the
// pointers of call-back objects and font faces are GC handles.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SD = System.Drawing;

namespace C1.Util.DX
{
    /// <summary>A block of native memory holding items of one size; grows on demand.</summary>
    public class MemBlock : IDisposable
    {
        private IntPtr _ptr;
        private int _length;
        private readonly int _itemSize;

        public MemBlock(int itemSize)
            : this(itemSize, 0)
        {
        }

        public MemBlock(int itemSize, int length)
        {
            _itemSize = itemSize;
            CheckLength(length);
        }

        public IntPtr Ptr
        {
            get { return _ptr; }
        }

        public int ItemSize
        {
            get { return _itemSize; }
        }

        public int Length
        {
            get { return _length; }
        }

        /// <summary>Makes room for at least length items, keeping the items held.</summary>
        public void CheckLength(int length)
        {
            if (length <= _length && _ptr != IntPtr.Zero)
                return;
            int newLength = Math.Max(length, Math.Max(16, _length * 2));
            IntPtr newPtr = Marshal.AllocHGlobal(newLength * _itemSize);
            var zero = new byte[newLength * _itemSize];
            Marshal.Copy(zero, 0, newPtr, zero.Length);
            if (_ptr != IntPtr.Zero)
            {
                DXUtil.CopyMemory(newPtr, _ptr, _length * _itemSize);
                Marshal.FreeHGlobal(_ptr);
            }
            _ptr = newPtr;
            _length = newLength;
        }

        /// <summary>Makes room for at least length items, keeping the items held (as <see cref="CheckLength"/>).</summary>
        public void EnsureHasLength(int length)
        {
            CheckLength(length);
        }

        /// <summary>The address of the item at the index.</summary>
        public static IntPtr operator +(MemBlock block, int index)
        {
            return block._ptr + index * block._itemSize;
        }

        public static explicit operator IntPtr(MemBlock block)
        {
            return block._ptr;
        }

        public void Dispose()
        {
            if (_ptr != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_ptr);
                _ptr = IntPtr.Zero;
                _length = 0;
            }
            GC.SuppressFinalize(this);
        }

        ~MemBlock()
        {
            if (_ptr != IntPtr.Zero)
                Marshal.FreeHGlobal(_ptr);
        }
    }

    /// <summary>A block of floats.</summary>
    public class FloatMemBlock : MemBlock
    {
        public FloatMemBlock() : base(sizeof(float)) { }
        public FloatMemBlock(int length) : base(sizeof(float), length) { }

        public float this[int index]
        {
            get { return BitConverter.ToSingle(BitConverter.GetBytes(Marshal.ReadInt32(this + index)), 0); }
            set { Marshal.WriteInt32(this + index, BitConverter.ToInt32(BitConverter.GetBytes(value), 0)); }
        }
    }

    /// <summary>A block of 16-bit unsigned integers.</summary>
    public class UshortMemBlock : MemBlock
    {
        public UshortMemBlock() : base(sizeof(ushort)) { }
        public UshortMemBlock(int length) : base(sizeof(ushort), length) { }

        public ushort this[int index]
        {
            get { return (ushort)Marshal.ReadInt16(this + index); }
            set { Marshal.WriteInt16(this + index, unchecked((short)value)); }
        }
    }

    /// <summary>The result code of a call.</summary>
    public partial struct HResult : IEquatable<HResult>
    {
        public static readonly HResult InsufficientBuffer = new HResult(unchecked((int)0x8007007A));
        public static readonly HResult InvalidArg = new HResult(unchecked((int)0x80070057));
        public static readonly HResult Fail = new HResult(unchecked((int)0x80004005));

        public bool Success { get { return Code >= 0; } }

        /// <summary>Throws when the code is an error.</summary>
        public void CheckError()
        {
            if (Code < 0)
                throw new COMException("The text analysis failed.", Code);
        }

        public bool Equals(HResult other) { return Code == other.Code; }
        public override bool Equals(object obj) { return obj is HResult && Equals((HResult)obj); }
        public override int GetHashCode() { return Code; }
        public static bool operator ==(HResult a, HResult b) { return a.Code == b.Code; }
        public static bool operator !=(HResult a, HResult b) { return a.Code != b.Code; }
        public static implicit operator HResult(int code) { return new HResult(code); }
    }

    /// <summary>The base of the objects handed to native code as call-backs; their pointer is a GC handle.</summary>
    public abstract class CallbackBase : IDisposable
    {
        private GCHandle _handle;

        internal IntPtr GetPointer()
        {
            if (!_handle.IsAllocated)
                _handle = GCHandle.Alloc(this);
            return GCHandle.ToIntPtr(_handle);
        }

        internal static T FromPointer<T>(IntPtr ptr) where T : class
        {
            return ptr == IntPtr.Zero ? null : GCHandle.FromIntPtr(ptr).Target as T;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_handle.IsAllocated)
                _handle.Free();
        }
    }
}

namespace C1.Util.DX.DirectWrite
{
    public enum ReadingDirection { LeftToRight = 0, RightToLeft = 1, TopToBottom = 2, BottomToTop = 3, /* the WPF viewer's (244) names: lines run down the layout */ LeftToRightThenTopToBottom = LeftToRight, RightToLeftThenTopToBottom = RightToLeft }

    public enum GlyphOrientationAngle { Angle0Degrees = 0, Angle90Degrees = 1, Angle180Degrees = 2, Angle270Degrees = 3 }

    public enum VerticalGlyphOrientation { Default = 0, Stacked = 1 }

    public enum InformationalStringId { None = 0, CopyrightNotice, VersionStrings, Trademark, Manufacturer, Designer, DesignerUrl, Description, FontVendorUrl, LicenseDescription, LicenseInfoUrl, Win32FamilyNames, Win32SubfamilyNames, PreferredFamilyNames, PreferredSubfamilyNames, SampleText, FullName, PostscriptName, PostscriptCidName }

    [Flags]
    public enum ScriptShapes { Default = 0, NoVisual = 1 }

    public enum BreakCondition { Neutral = 0, CanBreak = 1, MayNotBreak = 2, MustBreak = 3 }

    public enum MeasuringMode { Natural = 0, GdiClassic = 1, GdiNatural = 2 }

    /// <summary>The script of a run of text and whether it has a visual.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ScriptAnalysis
    {
        public short Script;
        public ScriptShapes Shapes;
    }

    /// <summary>The line breaking properties of a character (DirectWrite's bit field byte).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct LineBreakpoint
    {
        public byte Data;

        public BreakCondition BreakConditionBefore
        {
            get { return (BreakCondition)(Data & 3); }
            set { Data = (byte)((Data & ~3) | ((int)value & 3)); }
        }

        public BreakCondition BreakConditionAfter
        {
            get { return (BreakCondition)((Data >> 2) & 3); }
            set { Data = (byte)((Data & ~12) | (((int)value & 3) << 2)); }
        }

        public bool IsWhitespace
        {
            get { return (Data & 16) != 0; }
            set { Data = (byte)(value ? Data | 16 : Data & ~16); }
        }

        public bool IsSoftHyphen
        {
            get { return (Data & 32) != 0; }
            set { Data = (byte)(value ? Data | 32 : Data & ~32); }
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct GlyphOffset
    {
        public float AdvanceOffset;
        public float AscenderOffset;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct ShapingTextProperties
    {
        public ushort Data;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct ShapingGlyphProperties
    {
        public ushort Data;
    }

    /// <summary>How far a glyph may be expanded or compressed when a line is justified.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct JustificationOpportunity
    {
        public float ExpansionMinimum;
        public float ExpansionMaximum;
        public float CompressionMaximum;
        public byte ExpansionPriority;
        public byte CompressionPriority;
        public bool AllowResidualExpansion;
        public bool AllowResidualCompression;
        public bool ApplyToLeadingEdge;
        public bool ApplyToTrailingEdge;
    }

    /// <summary>The metrics of a font face, in design units.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct FontMetrics
    {
        public short DesignUnitsPerEm;
        public short Ascent;
        public short Descent;
        public short LineGap;
        public short CapHeight;
        public short XHeight;
        public short UnderlinePosition;
        public short UnderlineThickness;
        public short StrikethroughPosition;
        public short StrikethroughThickness;
    }

    /// <summary>The metrics of a glyph, in design units.</summary>
    public struct GlyphMetrics
    {
        public int LeftSideBearing;
        public int AdvanceWidth;
        public int RightSideBearing;
        public int TopSideBearing;
        public int AdvanceHeight;
        public int BottomSideBearing;
        public int VerticalOriginY;
    }

    /// <summary>The PANOSE classification of a font; the stand-in knows none, so all values are 0 (any).</summary>
    public struct Panose
    {
        public int FamilyKind;
        private byte[] _values;

        public byte[] Values
        {
            get { return _values ?? (_values = new byte[9]); }
        }
    }

    /// <summary>Strings of a font by locale; the stand-in holds one, for en-US.</summary>
    public class LocalizedStrings : ComObject
    {
        private readonly string _value;

        internal LocalizedStrings(string value) { _value = value; }

        public int Count { get { return 1; } }

        public string GetString(int index) { return _value; }

        public bool FindLocaleName(string localeName, ref int index)
        {
            index = 0;
            return true;
        }
    }

    /// <summary>The installed font families (System.Drawing's).</summary>
    public partial class FontCollection : ComObject
    {
        private static SD.FontFamily[] s_families;

        internal static SD.FontFamily[] Families
        {
            get
            {
                if (s_families == null)
                    s_families = SD.FontFamily.Families;
                return s_families;
            }
        }

        public int GetFontFamilyCount()
        {
            return Families.Length;
        }

        public FontFamily GetFontFamily(int index)
        {
            return new FontFamily(Families[index]);
        }

        /// <summary>
        /// Finds a family by its name, case-insensitively; for a family that is not installed, the one GDI+ falls back
        /// to for the name (fontconfig's: a metric-compatible alias, or else the system's default sans-serif family).
        /// </summary>
        public bool FindFamilyName(string familyName, ref int index)
        {
            var families = Families;
            for (int i = 0; i < families.Length; i++)
            {
                if (string.Equals(families[i].Name, familyName, StringComparison.OrdinalIgnoreCase))
                {
                    index = i;
                    return true;
                }
            }
            string fallback;
            try
            {
                using (var family = new SD.FontFamily(familyName))
                    fallback = family.Name;
            }
            catch (ArgumentException)
            {
                return false;
            }
            return !string.Equals(fallback, familyName, StringComparison.OrdinalIgnoreCase) && FindFamilyName(fallback, ref index);
        }
    }

    /// <summary>A font family; its fonts are the regular, bold, italic and bold italic styles it has.</summary>
    public class FontFamily : ComObject
    {
        private readonly SD.FontFamily _family;
        private readonly List<Font> _fonts = new List<Font>();

        internal FontFamily(SD.FontFamily family)
        {
            _family = family;
            foreach (var weight in new[] { FontWeight.Normal, FontWeight.Bold })
                foreach (var style in new[] { FontStyle.Normal, FontStyle.Italic })
                {
                    if (_family.IsStyleAvailable(Font.ToGdiStyle(weight, style)))
                        _fonts.Add(new Font(_family, weight, style, FontStretch.Normal));
                }
        }

        internal SD.FontFamily Family { get { return _family; } }

        public LocalizedStrings GetFamilyNames()
        {
            return new LocalizedStrings(_family.Name);
        }

        public int GetFontCount()
        {
            return _fonts.Count;
        }

        public Font GetFont(int index)
        {
            return _fonts[index];
        }

        /// <summary>The font of the family nearest to the weight and style asked for.</summary>
        public Font GetFirstMatchingFont(FontWeight weight, FontStretch stretch, FontStyle style)
        {
            return new Font(_family, weight, style, stretch);
        }
    }

    /// <summary>A font: a family at a weight, style and stretch.</summary>
    public class Font : ComObject
    {
        private readonly SD.FontFamily _family;

        internal Font(SD.FontFamily family, FontWeight weight, FontStyle style, FontStretch stretch)
        {
            _family = family;
            Weight = weight;
            Style = style;
            Stretch = stretch;
        }

        internal static SD.FontStyle ToGdiStyle(FontWeight weight, FontStyle style)
        {
            var result = SD.FontStyle.Regular;
            if (weight >= FontWeight.SemiBold)
                result |= SD.FontStyle.Bold;
            if (style != FontStyle.Normal)
                result |= SD.FontStyle.Italic;
            return result;
        }

        public FontWeight Weight { get; }

        public FontStyle Style { get; }

        public FontStretch Stretch { get; }

        public FontFace CreateFontFace()
        {
            var gdiStyle = ToGdiStyle(Weight, Style);
            if (!_family.IsStyleAvailable(gdiStyle))
                gdiStyle = _family.IsStyleAvailable(SD.FontStyle.Regular) ? SD.FontStyle.Regular : gdiStyle;
            return new FontFace1(_family, gdiStyle);
        }

        public FontFamily GetFontFamily()
        {
            return new FontFamily(_family);
        }

        /// <summary>The Win32 family name is the family's name; other strings are not known.</summary>
        public bool GetInformationalStrings(InformationalStringId id, ref LocalizedStrings strings)
        {
            if (id != InformationalStringId.Win32FamilyNames && id != InformationalStringId.PreferredFamilyNames)
                return false;
            strings = new LocalizedStrings(_family.Name);
            return true;
        }

        public T QueryInterface<T>() where T : class
        {
            if (typeof(T) == typeof(Font1))
                return new Font1(_family, Weight, Style, Stretch) as T;
            return this as T;
        }
    }

    /// <summary>A font with its PANOSE classification.</summary>
    public class Font1 : Font
    {
        internal Font1(SD.FontFamily family, FontWeight weight, FontStyle style, FontStretch stretch)
            : base(family, weight, style, stretch)
        {
        }

        public void GetPanose(ref Panose panose)
        {
            panose = new Panose();
        }
    }

    /// <summary>A font face: the glyphs of a family in one style, measured with GDI+.</summary>
    public partial class FontFace : ComObject
    {
        /// <summary>The em size the advances are measured at; results are scaled from it.</summary>
        private const float c_MeasureEmSize = 1000f;

        private static readonly SD.Bitmap s_bitmap = new SD.Bitmap(1, 1);
        private static readonly SD.Graphics s_graphics = CreateGraphics();
        private readonly SD.FontFamily _ownFamily;
        private readonly SD.FontStyle _ownStyle;
        private readonly Dictionary<char, float> _advances = new Dictionary<char, float>();
        private SD.Font _measureFont;
        private GCHandle _handle;

        internal FontFace(SD.FontFamily family, SD.FontStyle style)
        {
            _ownFamily = family;
            _ownStyle = style;
        }

        private SD.FontFamily _family { get { return _ownFamily ?? Font.FontFamily; } }

        private SD.FontStyle _style { get { return _ownFamily != null ? _ownStyle : Font.Style; } }

        private static SD.Graphics CreateGraphics()
        {
            var g = SD.Graphics.FromImage(s_bitmap);
            g.PageUnit = SD.GraphicsUnit.Pixel;
            g.TextRenderingHint = SD.Text.TextRenderingHint.AntiAlias;
            return g;
        }

        internal SD.FontFamily Family { get { return _family; } }

        internal SD.FontStyle GdiStyle { get { return _style; } }

        /// <summary>The face as a pointer (a GC handle), as the text analyzer takes it.</summary>
        public IntPtr NativePointer
        {
            get
            {
                if (!_handle.IsAllocated)
                    _handle = GCHandle.Alloc(this);
                return GCHandle.ToIntPtr(_handle);
            }
        }

        internal static FontFace FromPointer(IntPtr ptr)
        {
            return ptr == IntPtr.Zero ? null : (FontFace)GCHandle.FromIntPtr(ptr).Target;
        }

        public void GetMetrics(ref FontMetrics metrics)
        {
            metrics = GetDesignMetrics();
        }

        /// <summary>The metrics rounded as GDI rounds them at the em size; the design units are the em size's pixels.</summary>
        public FontMetrics GetGdiCompatibleMetrics(float emSize, float pixelsPerDip, object transform)
        {
            return GetDesignMetrics();
        }

        private FontMetrics GetDesignMetrics()
        {
            int em = _family.GetEmHeight(_style);
            int ascent = _family.GetCellAscent(_style);
            int descent = _family.GetCellDescent(_style);
            int lineSpacing = _family.GetLineSpacing(_style);
            // Scaled into a short's range when the font's units are large.
            double k = em > 16000 ? 16000.0 / em : 1.0;
            short S(double v) { return (short)Math.Round(v * k); }
            return new FontMetrics
            {
                DesignUnitsPerEm = S(em),
                Ascent = S(ascent),
                Descent = S(descent),
                LineGap = S(Math.Max(0, lineSpacing - ascent - descent)),
                CapHeight = S(ascent * 0.7),
                XHeight = S(ascent * 0.5),
                UnderlinePosition = S(-descent * 0.5),
                UnderlineThickness = S(Math.Max(1, em / 20)),
                StrikethroughPosition = S(ascent * 0.3),
                StrikethroughThickness = S(Math.Max(1, em / 20)),
            };
        }

        /// <summary>The glyph of a code point is the code point; 0 (missing) for none.</summary>
        public short[] GetGlyphIndices(int[] codePoints)
        {
            var result = new short[codePoints.Length];
            for (int i = 0; i < codePoints.Length; i++)
                result[i] = (short)codePoints[i];
            return result;
        }

        public GlyphMetrics[] GetDesignGlyphMetrics(short[] glyphIndices, bool isSideways)
        {
            var metrics = GetDesignMetrics();
            var result = new GlyphMetrics[glyphIndices.Length];
            for (int i = 0; i < glyphIndices.Length; i++)
            {
                float advance = GetAdvance((char)(ushort)glyphIndices[i], 1f);
                result[i].AdvanceWidth = (int)Math.Round(advance * metrics.DesignUnitsPerEm);
                result[i].AdvanceHeight = metrics.Ascent + metrics.Descent;
            }
            return result;
        }

        /// <summary>The advance of a character at the em size (in the em size's units).</summary>
        internal float GetAdvance(char c, float emSize)
        {
            float advance;
            lock (_advances)
            {
                if (!_advances.TryGetValue(c, out advance))
                {
                    advance = MeasureAdvance(c);
                    _advances.Add(c, advance);
                }
            }
            return advance * emSize;
        }

        private float MeasureAdvance(char c)
        {
            if (char.IsControl(c))
                return 0;
            lock (s_graphics)
            {
                if (_measureFont == null)
                    _measureFont = new SD.Font(_family, c_MeasureEmSize, _style, SD.GraphicsUnit.Pixel);
                using (var format = new SD.StringFormat(SD.StringFormat.GenericTypographic))
                {
                    format.FormatFlags |= SD.StringFormatFlags.MeasureTrailingSpaces | SD.StringFormatFlags.NoWrap;
                    // The advance of c is the width of "c|" less the width of "|", so trailing bearings count.
                    var both = s_graphics.MeasureString(c + "|", _measureFont, SD.PointF.Empty, format).Width;
                    var bar = s_graphics.MeasureString("|", _measureFont, SD.PointF.Empty, format).Width;
                    return Math.Max(0, both - bar) / c_MeasureEmSize;
                }
            }
        }

        /// <summary>A face queried as a face is a reference of its own (as a COM query adds one): the caller disposes the
        /// face it queried from and keeps this one.</summary>
        public T QueryInterface<T>() where T : class
        {
            if (typeof(T) == typeof(FontFace1))
                return new FontFace1(_family, _style) as T;
            if (this is T)
                return this as T;
            return null;
        }

        protected override void Dispose(bool disposing)
        {
            IsDisposed = true;
            if (_handle.IsAllocated)
                _handle.Free();
            if (_measureFont != null)
            {
                _measureFont.Dispose();
                _measureFont = null;
            }
        }
    }

    public class FontFace1 : FontFace
    {
        internal FontFace1(SD.FontFamily family, SD.FontStyle style)
            : base(family, style)
        {
        }
    }

    /// <summary>Finds the font for characters the requested font lacks; the stand-in keeps the requested family.</summary>
    public class FontFallback : ComObject
    {
        public Font MapCharacters(IntPtr analysisSource, int textPosition, int textLength, FontCollection baseFontCollection,
            string baseFamilyName, FontWeight baseWeight, FontStyle baseStyle, FontStretch baseStretch, ref int mappedLength, ref float scale)
        {
            mappedLength = textLength;
            scale = 1f;
            int index = 0;
            if (baseFontCollection == null || !baseFontCollection.FindFamilyName(baseFamilyName, ref index))
                return null;
            return new Font(FontCollection.Families[index], baseWeight, baseStyle, baseStretch);
        }
    }

    /// <summary>The text given to the analyzer (call-back).</summary>
    public interface TextAnalysisQuickSource1
    {
        int GetTextAtPosition(int textPosition, out IntPtr textString, out int textLength);
        int GetTextBeforePosition(int textPosition, out IntPtr textString, out int textLength);
        ReadingDirection GetParagraphReadingDirection();
        int GetLocaleName(int textPosition, out int textLength, out IntPtr localeName);
        int GetNumberSubstitution(int textPosition, out int textLength, out IntPtr numberSubstitution);
        int GetVerticalGlyphOrientation(int textPosition, out int textLength, out VerticalGlyphOrientation glyphOrientation, out byte bidiLevel);
    }

    /// <summary>Receives the analyzer's results (call-back).</summary>
    public interface TextAnalysisQuickSink1
    {
        int SetScriptAnalysis(int textPosition, int textLength, IntPtr scriptAnalysis);
        int SetLineBreakpoints(int textPosition, int textLength, IntPtr lineBreakpoints);
        int SetBidiLevel(int textPosition, int textLength, byte explicitLevel, byte resolvedLevel);
        int SetNumberSubstitution(int textPosition, int textLength, IntPtr numberSubstitution);
        int SetGlyphOrientation(int textPosition, int textLength, GlyphOrientationAngle glyphOrientationAngle, byte adjustedBidiLevel, Bool isSideways, Bool isRightToLeft);
    }

    /// <summary>Hands a source call-back to the analyzer as a pointer.</summary>
    public static class TextAnalysisQuickSource1Shadow
    {
        public static IntPtr ToIntPtr(TextAnalysisQuickSource1 source)
        {
            return ((CallbackBase)source).GetPointer();
        }
    }

    /// <summary>Hands a sink call-back to the analyzer as a pointer.</summary>
    public static class TextAnalysisQuickSink1Shadow
    {
        public static IntPtr ToIntPtr(TextAnalysisQuickSink1 sink)
        {
            return ((CallbackBase)sink).GetPointer();
        }
    }

    /// <summary>Analyzes text (breaks, direction, script), shapes it into glyphs and places them.</summary>
    public class TextAnalyzer1 : ComObject
    {
        internal TextAnalyzer1()
        {
        }

        public static TextAnalyzer1 Create(Factory factory)
        {
            return new TextAnalyzer1();
        }

        private static unsafe string GetText(TextAnalysisQuickSource1 source, int textPosition, int textLength)
        {
            IntPtr text;
            int length;
            source.GetTextAtPosition(textPosition, out text, out length);
            if (text == IntPtr.Zero)
                return string.Empty;
            return new string((char*)text, 0, Math.Min(length, textLength));
        }

        /// <summary>A break may follow white space (not a no-break space); a line feed, or a carriage return not before one, must break.</summary>
        public unsafe void AnalyzeLineBreakpoints(IntPtr analysisSource, int textPosition, int textLength, IntPtr analysisSink)
        {
            var source = CallbackBase.FromPointer<TextAnalysisQuickSource1>(analysisSource);
            var sink = CallbackBase.FromPointer<TextAnalysisQuickSink1>(analysisSink);
            string text = GetText(source, textPosition, textLength);
            var breakpoints = new LineBreakpoint[text.Length];
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                breakpoints[i].IsWhitespace = char.IsWhiteSpace(c) && c != '\u00A0';
                breakpoints[i].IsSoftHyphen = c == '\u00AD';
                BreakCondition after = BreakCondition.MayNotBreak;
                if (c == '\n' || c == '\u2028' || c == '\u2029' || (c == '\r' && (i + 1 >= text.Length || text[i + 1] != '\n')))
                    after = BreakCondition.MustBreak;
                else if (c == '\r')
                    after = BreakCondition.MayNotBreak;
                else if ((breakpoints[i].IsWhitespace && (i + 1 >= text.Length || !char.IsWhiteSpace(text[i + 1]))) || c == '-' || c == '\u00AD')
                    after = BreakCondition.CanBreak;
                breakpoints[i].BreakConditionAfter = after;
                if (i == 0)
                    breakpoints[i].BreakConditionBefore = BreakCondition.Neutral;
                else
                    breakpoints[i].BreakConditionBefore = breakpoints[i - 1].BreakConditionAfter;
            }
            fixed (LineBreakpoint* p = breakpoints)
            {
                sink.SetLineBreakpoints(textPosition, text.Length, (IntPtr)p);
            }
        }

        /// <summary>One level for the whole text: the paragraph's direction.</summary>
        public void AnalyzeBidi(IntPtr analysisSource, int textPosition, int textLength, IntPtr analysisSink)
        {
            var source = CallbackBase.FromPointer<TextAnalysisQuickSource1>(analysisSource);
            var sink = CallbackBase.FromPointer<TextAnalysisQuickSink1>(analysisSink);
            byte level = (byte)(source.GetParagraphReadingDirection() == ReadingDirection.RightToLeft ? 1 : 0);
            sink.SetBidiLevel(textPosition, textLength, level, level);
        }

        /// <summary>Splits the text into runs of control characters (no visual) and of other characters.</summary>
        public unsafe void AnalyzeScript(IntPtr analysisSource, int textPosition, int textLength, IntPtr analysisSink)
        {
            var source = CallbackBase.FromPointer<TextAnalysisQuickSource1>(analysisSource);
            var sink = CallbackBase.FromPointer<TextAnalysisQuickSink1>(analysisSink);
            string text = GetText(source, textPosition, textLength);
            int start = 0;
            while (start < text.Length)
            {
                bool control = char.IsControl(text[start]);
                int end = start + 1;
                while (end < text.Length && char.IsControl(text[end]) == control)
                    end++;
                var sa = new ScriptAnalysis { Script = (short)(control ? 0 : 1), Shapes = control ? ScriptShapes.NoVisual : ScriptShapes.Default };
                sink.SetScriptAnalysis(textPosition + start, end - start, (IntPtr)(&sa));
                start = end;
            }
        }

        /// <summary>No number substitution is done.</summary>
        public void AnalyzeNumberSubstitution(IntPtr analysisSource, int textPosition, int textLength, IntPtr analysisSink)
        {
        }

        /// <summary>Glyphs stay upright in vertical text.</summary>
        public void AnalyzeVerticalGlyphOrientation(IntPtr analysisSource, int textPosition, int textLength, IntPtr analysisSink)
        {
            var source = CallbackBase.FromPointer<TextAnalysisQuickSource1>(analysisSource);
            var sink = CallbackBase.FromPointer<TextAnalysisQuickSink1>(analysisSink);
            byte level = (byte)(source.GetParagraphReadingDirection() == ReadingDirection.RightToLeft ? 1 : 0);
            sink.SetGlyphOrientation(textPosition, textLength, GlyphOrientationAngle.Angle0Degrees, level, (Bool)false, (Bool)(level != 0));
        }

        /// <summary>One glyph per character: the glyph index is the character code, the cluster map is the identity.</summary>
        public unsafe HResult GetGlyphs(IntPtr textString, int textLength, IntPtr fontFace, bool isSideways, bool isRightToLeft,
            ScriptAnalysis scriptAnalysis, IntPtr localeName, IntPtr numberSubstitution, IntPtr features, IntPtr featureRangeLengths,
            int maxGlyphCount, IntPtr clusterMap, IntPtr textProps, IntPtr glyphIndices, IntPtr glyphProps, ref int actualGlyphCount, bool unused)
        {
            actualGlyphCount = textLength;
            if (textLength > maxGlyphCount)
                return HResult.InsufficientBuffer;
            var text = (char*)textString;
            var cm = (short*)clusterMap;
            var tp = (ShapingTextProperties*)textProps;
            var gi = (short*)glyphIndices;
            var gp = (ShapingGlyphProperties*)glyphProps;
            for (int i = 0; i < textLength; i++)
            {
                cm[i] = (short)i;
                tp[i] = default(ShapingTextProperties);
                char c = text[i];
                // A control character keeps a glyph (not 0, which is "missing"), drawn with no width.
                gi[i] = (short)(c == 0 ? ' ' : c);
                gp[i] = default(ShapingGlyphProperties);
            }
            return HResult.Ok;
        }

        /// <summary>The advance of each glyph at the em size, in DIPs; no offsets.</summary>
        public unsafe void GetGlyphPlacements(IntPtr textString, IntPtr clusterMap, IntPtr textProps, int textLength, IntPtr glyphIndices,
            IntPtr glyphProps, int glyphCount, IntPtr fontFace, float fontEmSize, bool isSideways, bool isRightToLeft,
            ScriptAnalysis scriptAnalysis, IntPtr localeName, IntPtr features, IntPtr featureRangeLengths, int featureRanges,
            IntPtr glyphAdvances, IntPtr glyphOffsets)
        {
            var face = FontFace.FromPointer(fontFace);
            var gi = (short*)glyphIndices;
            var ga = (float*)glyphAdvances;
            var go = (GlyphOffset*)glyphOffsets;
            for (int i = 0; i < glyphCount; i++)
            {
                ga[i] = face.GetAdvance((char)(ushort)gi[i], fontEmSize);
                go[i] = default(GlyphOffset);
            }
        }

        /// <summary>As <see cref="GetGlyphPlacements"/>, with the advances rounded to whole pixels, as GDI places glyphs.</summary>
        public unsafe void GetGdiCompatibleGlyphPlacements(IntPtr textString, IntPtr clusterMap, IntPtr textProps, int textLength, IntPtr glyphIndices,
            IntPtr glyphProps, int glyphCount, IntPtr fontFace, float fontEmSize, float pixelsPerDip, object transform, bool useGdiNatural,
            bool isSideways, bool isRightToLeft, ScriptAnalysis scriptAnalysis, IntPtr localeName, IntPtr features, IntPtr featureRangeLengths,
            int featureRanges, IntPtr glyphAdvances, IntPtr glyphOffsets)
        {
            GetGlyphPlacements(textString, clusterMap, textProps, textLength, glyphIndices, glyphProps, glyphCount, fontFace, fontEmSize,
                isSideways, isRightToLeft, scriptAnalysis, localeName, features, featureRangeLengths, featureRanges, glyphAdvances, glyphOffsets);
            if (useGdiNatural)
                return;
            var ga = (float*)glyphAdvances;
            for (int i = 0; i < glyphCount; i++)
                ga[i] = (float)Math.Round(ga[i] * pixelsPerDip) / pixelsPerDip;
        }

        /// <summary>White space may grow without limit; other glyphs keep their width.</summary>
        public unsafe void GetJustificationOpportunities(IntPtr fontFace, float fontEmSize, ScriptAnalysis scriptAnalysis, int textLength,
            int glyphCount, IntPtr textString, IntPtr clusterMap, IntPtr glyphProps, IntPtr justificationOpportunities)
        {
            var text = (char*)textString;
            var cm = (short*)clusterMap;
            var jo = (JustificationOpportunity*)justificationOpportunities;
            for (int g = 0; g < glyphCount; g++)
                jo[g] = default(JustificationOpportunity);
            for (int i = 0; i < textLength; i++)
            {
                if (char.IsWhiteSpace(text[i]) && cm[i] < glyphCount)
                {
                    jo[cm[i]].ExpansionMaximum = float.MaxValue;
                    jo[cm[i]].ExpansionPriority = 1;
                    jo[cm[i]].ApplyToTrailingEdge = true;
                }
            }
        }

        /// <summary>Spreads the width missing to the line's width over the glyphs that may expand.</summary>
        public unsafe void JustifyGlyphAdvances(float lineWidth, int glyphCount, IntPtr justificationOpportunities, IntPtr glyphAdvances,
            IntPtr glyphOffsets, IntPtr justifiedGlyphAdvances, IntPtr justifiedGlyphOffsets)
        {
            var jo = (JustificationOpportunity*)justificationOpportunities;
            var ga = (float*)glyphAdvances;
            var go = (GlyphOffset*)glyphOffsets;
            var jga = (float*)justifiedGlyphAdvances;
            var jgo = (GlyphOffset*)justifiedGlyphOffsets;
            float width = 0;
            int expandable = 0;
            for (int i = 0; i < glyphCount; i++)
            {
                width += ga[i];
                if (jo[i].ExpansionMaximum > 0)
                    expandable++;
            }
            float delta = expandable > 0 && lineWidth > width ? (lineWidth - width) / expandable : 0;
            for (int i = 0; i < glyphCount; i++)
            {
                jga[i] = ga[i] + (jo[i].ExpansionMaximum > 0 ? delta : 0);
                jgo[i] = go[i];
            }
        }
    }
}
