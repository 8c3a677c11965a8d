/*
 * Translates between a native IME wrapper's state and the WinForms ImeMode enum, and also maps
 * sentence modes and drives conversion through the composition window. To read a mode, GetImeMode
 * picks an index constant from the enable flag, the open status and the conversion bits, then
 * looks that index up in a per-language table chosen from the current keyboard layout. To write a
 * mode, SetImeMode sets the enable flag and open status and then applies a set/clear bit pair from
 * a lazily built dictionary. Both give up when the current input language matches none of the
 * Chinese, Korean or Japanese identifiers, and sentence-mode mapping acts only on a Japanese IME
 * culture.
 */
namespace C1.Win.Input.GrapeCity.Framework.Input
{
    public class ImeHelper
    {
        /// <summary>
        /// Input Method Editor (IME) の情報を、Framework で定義されている形式に変換します。
        /// </summary>
        /// <param name="ime">変換を行う IME</param>
        /// <returns>Framework 形式の IME</returns>
        public static System.Windows.Forms.ImeMode GetImeMode(Ime ime)
        {
            // The table depends on the input language at the moment of the call, so the same IME
            // state can give a different ImeMode after the user switches layouts.
            System.Windows.Forms.ImeMode[] imeModeList = ImeModeConversion.InputLanguageTable;
            // UnsupportedTable is an empty array compared by reference, and any index into it
            // would throw, so this return must come before the lookups below.
            if (imeModeList == ImeModeConversion.UnsupportedTable)
            {
                return ((System.Windows.Forms.ImeMode)(System.Windows.Forms.ImeMode.NoControl));
            }
            if (!ime.Enable)
            {
                return imeModeList[ImeModeConversion.ImeDisabled];
            }
            if (ime.StatusWindow.Status == Ime.ImeStatus.Off)
            {
                return imeModeList[ImeModeConversion.ImeClosed];
            }
            // Example: Native|Katakana without FullShape gives ImeNativeHalfKatakana (7), which
            // the Japanese table maps to KatakanaHalf, the Korean table to Hangul and the Chinese
            // table to On. When Native is absent, only FullShape decides between the AlphaFull and
            // Alpha indices.
            Ime.ImeConversionMode conversionMode = ime.StatusWindow.ConversionMode;
            if ((Ime.ImeConversionMode.Native & conversionMode) != 0)
            {
                if ((Ime.ImeConversionMode.Katakana & conversionMode) != 0)
                {
                    return imeModeList[(Ime.ImeConversionMode.FullShape & conversionMode) != 0 ? ImeModeConversion.ImeNativeFullKatakana : ImeModeConversion.ImeNativeHalfKatakana];
                }
                return imeModeList[(Ime.ImeConversionMode.FullShape & conversionMode) != 0 ? ImeModeConversion.ImeNativeFullHiragana : ImeModeConversion.ImeNativeHalfHiragana];
            }
            return imeModeList[(Ime.ImeConversionMode.FullShape & conversionMode) != 0 ? ImeModeConversion.ImeAlphaFull : ImeModeConversion.ImeAlphaHalf];
        }

        /// <summary>
        /// Framework で定義されている形式の IME の情報を、指定した Input Method Editor (IME) に反映します。
        /// </summary>
        /// <param name="ime">反映を行う IME</param>
        /// <param name="imeMode">反映する Framework 形式の IME の情報</param>
        public static void SetImeMode(Ime ime, System.Windows.Forms.ImeMode imeMode)
        {
            // Inherit and NoControl mean no change is wanted, so the IME is not touched at all.
            if ((imeMode == System.Windows.Forms.ImeMode.Inherit) || (imeMode == System.Windows.Forms.ImeMode.NoControl))
            {
                return;
            }

            if (ImeModeConversion.InputLanguageTable == ImeModeConversion.UnsupportedTable)
            {
                return;
            }
            // Every remaining mode except Disable enables the IME and opens it if it is closed.
            // Disable disables the IME and closes it, and the switch below then returns before any
            // conversion bits change.
            bool enable = (imeMode != ((System.Windows.Forms.ImeMode)(System.Windows.Forms.ImeMode.Disable)));
            ime.Enable = enable;
            if (enable)
            {
                if (ime.StatusWindow.Status == Ime.ImeStatus.Off)
                {
                    ime.StatusWindow.Status = Ime.ImeStatus.On;
                }
            }
            else if (ime.StatusWindow.Status == Ime.ImeStatus.On)
            {
                ime.StatusWindow.Status = Ime.ImeStatus.Off;
            }
            // The switch turns generic modes into concrete ones. On becomes Hiragana. Off closes a
            // Japanese IME but becomes Alpha elsewhere. Close closes any non-Korean IME but
            // becomes Alpha for Korean. Every other mode passes unchanged to the bit lookup.
            switch (imeMode)
            {
                case System.Windows.Forms.ImeMode.NoControl:
                    return;
                case System.Windows.Forms.ImeMode.Disable:
                    return;
                case System.Windows.Forms.ImeMode.On:
                    imeMode = (System.Windows.Forms.ImeMode)(System.Windows.Forms.ImeMode.Hiragana);
                    break;
                case System.Windows.Forms.ImeMode.Off:
                    if (ImeModeConversion.InputLanguageTable == ImeModeConversion.JapaneseTable)
                    {
                        ime.StatusWindow.Status = Ime.ImeStatus.Off;
                        return;
                    }
                    imeMode = System.Windows.Forms.ImeMode.Alpha;
                    break;
                case System.Windows.Forms.ImeMode.Close:
                    if (ImeModeConversion.InputLanguageTable != ImeModeConversion.KoreanTable)
                    {
                        ime.StatusWindow.Status = Ime.ImeStatus.Off;
                        return;
                    }
                    imeMode = System.Windows.Forms.ImeMode.Alpha;
                    break;
            }
            // A mode with no entry leaves the conversion bits unchanged. Example for Hiragana: a
            // current value of Native|Katakana|FullShape, OR-ed with Native|FullShape and then
            // stripped of Katakana, becomes Native|FullShape.
            if (ImeModeConversion.ImeModeConversionBits.ContainsKey(imeMode))
            {
                ImeModeConversion conversion = ImeModeConversion.ImeModeConversionBits[imeMode];
                ime.StatusWindow.ConversionMode = ((ime.StatusWindow.ConversionMode | conversion.SetBits) & ~(conversion.ClearBits));
            }
        }

        /// <summary>
        /// Input Method Editor (IME) に対して、入力方法を設定します。
        /// </summary>
        /// <param name="ime">設定を行う IME</param>
        /// <param name="sentenceMode">Framework で定義されている形式の入力方法</param>
        public static void SetImeSentenceMode(Ime ime, ImeSentenceMode sentenceMode)
        {
            // Only an IME whose culture name is exactly ja-JP is changed; other IMEs, and values
            // with no case below, are left as they are.
            if (ime.Language.Culture.Name != "ja-JP") return;
            switch (sentenceMode)
            {
                case ImeSentenceMode.Normal:
                    ime.StatusWindow.SentenceMode = Ime.ImeSentenceMode.PhrasePredict;
                    break;
                case ImeSentenceMode.BiasForNames:
                    ime.StatusWindow.SentenceMode = Ime.ImeSentenceMode.PluralClause;
                    break;
                case ImeSentenceMode.BiasForSpeech:
                    ime.StatusWindow.SentenceMode = Ime.ImeSentenceMode.Conversation;
                    break;
                case ImeSentenceMode.Direct:
                    ime.StatusWindow.SentenceMode = Ime.ImeSentenceMode.None;
                    break;
            }
        }

        /// <summary>
        /// Input Method Editor (IME) の入力方法を取得し、Framework で定義されている形式に変換します。
        /// </summary>
        /// <param name="ime">Microsoft の Input Method Editor (IME)</param>
        /// <returns>Framework で定義されている形式の IME の入力方法</returns>
        public static ImeSentenceMode GetImeSentenceMode(Ime ime)
        {
            // Any non-Japanese IME, or a sentence mode with no counterpart below, reports
            // NoControl.
            if (ime.Language.Culture.Name != "ja-JP") return ImeSentenceMode.NoControl;
            switch (ime.StatusWindow.SentenceMode)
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

        /// <summary>
        /// 文字を変換モードに従って変換する
        /// </summary>
        /// <param name="ime">Imeオブジェクト</param>
        /// <param name="convertString">変換する文字列</param>
        /// <param name="mode">変換を行うモード</param>
        public static void Convert(Ime ime, string convertString, ConvertMode mode)
        {
            // Null or empty input returns at once, and nothing happens unless the IME is open.
            if (convertString == null || convertString == string.Empty) return;

            if (ime.StatusWindow.Status == Ime.ImeStatus.On)
            {
                // Each mode first cancels the pending composition, so the new string replaces it
                // instead of joining it. NoCandidate leaves the string unconverted.
                // FirstInCandidate converts it so the first candidate appears inline.
                // ShowCandidate also opens the first candidate window and selects its first entry.
                // Any other mode does nothing.
                switch (mode)
                {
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

        /// <summary>
        /// Holds the index constants and per-language tables used by GetImeMode, and one set/clear
        /// bit pair per ImeMode used by SetImeMode.
        /// </summary>
        private class ImeModeConversion
        {
            /// <summary>
            /// Each constant is an index into the 10-entry language tables below, so the tables
            /// must keep this order. ImeNativeInput shares index 4 with ImeNativeFullHiragana.
            /// </summary>
            public const int NotAvailable = 0,
                    ImeDisabled = 0x1,
                    ImeDirectInput = 0x2,
                    ImeClosed = 0x3,
                    ImeNativeInput = 0x4,
                    ImeNativeFullHiragana = 0x4,
                    ImeNativeHalfHiragana = 0x5,
                    ImeNativeFullKatakana = 0x6,
                    ImeNativeHalfKatakana = 0x7,
                    ImeAlphaFull = 0x8,
                    ImeAlphaHalf = 0x9;

            private static System.Collections.Generic.Dictionary<System.Windows.Forms.ImeMode, ImeModeConversion> _imeModeConversionBits;

            /// <summary>
            /// Entry i of each table is the ImeMode reported for index constant i. For example,
            /// index 3 (ImeClosed) is Off for Japanese, Alpha for Korean and Close for Chinese.
            /// </summary>
            public static readonly System.Windows.Forms.ImeMode[] JapaneseTable = new System.Windows.Forms.ImeMode[] {
                System.Windows.Forms.ImeMode.Inherit, System.Windows.Forms.ImeMode.Disable, System.Windows.Forms.ImeMode.Off, System.Windows.Forms.ImeMode.Off,
                System.Windows.Forms.ImeMode.Hiragana, System.Windows.Forms.ImeMode.Hiragana, System.Windows.Forms.ImeMode.Katakana, System.Windows.Forms.ImeMode.KatakanaHalf,
                System.Windows.Forms.ImeMode.AlphaFull, System.Windows.Forms.ImeMode.Alpha};
            public static readonly System.Windows.Forms.ImeMode[] KoreanTable = new System.Windows.Forms.ImeMode[] {
                System.Windows.Forms.ImeMode.Inherit, System.Windows.Forms.ImeMode.Disable, System.Windows.Forms.ImeMode.Alpha, System.Windows.Forms.ImeMode.Alpha,
                System.Windows.Forms.ImeMode.HangulFull, System.Windows.Forms.ImeMode.Hangul, System.Windows.Forms.ImeMode.HangulFull, System.Windows.Forms.ImeMode.Hangul,
                System.Windows.Forms.ImeMode.AlphaFull, System.Windows.Forms.ImeMode.Alpha};
            public static readonly System.Windows.Forms.ImeMode[] ChineseTable = new System.Windows.Forms.ImeMode[] {
                System.Windows.Forms.ImeMode.Inherit, System.Windows.Forms.ImeMode.Disable, System.Windows.Forms.ImeMode.Off, System.Windows.Forms.ImeMode.Close,
                System.Windows.Forms.ImeMode.On, System.Windows.Forms.ImeMode.On, System.Windows.Forms.ImeMode.On, System.Windows.Forms.ImeMode.On,
                System.Windows.Forms.ImeMode.Off, System.Windows.Forms.ImeMode.Off};
            public static readonly System.Windows.Forms.ImeMode[] UnsupportedTable = new System.Windows.Forms.ImeMode[0];

            /// <summary>
            /// The low 16 bits of the keyboard layout handle are the Windows language identifier.
            /// The listed values select the Chinese, Korean or Japanese table, and anything else
            /// returns the empty UnsupportedTable.
            /// </summary>
            public static System.Windows.Forms.ImeMode[] InputLanguageTable
            {
                get
                {
                    switch ((int)(System.Windows.Forms.InputLanguage.CurrentInputLanguage.Handle) & 0xFFFF)
                    {
                        case 0x0404:
                        case 0x0804:
                        case 0x0C04:
                        case 0x1004:
                        case 0x1404:
                            return ChineseTable;
                        case 0x0412:
                        case 0x0812:
                            return KoreanTable;
                        case 0x0411:
                            return JapaneseTable;
                    }
                    return UnsupportedTable;
                }
            }

            /// <summary>
            /// Built on first access and reused afterwards. Each entry is applied as (current |
            /// SetBits) &amp; ~ClearBits, so a bit named in both fields ends up cleared.
            /// </summary>
            public static System.Collections.Generic.Dictionary<System.Windows.Forms.ImeMode, ImeModeConversion> ImeModeConversionBits
            {
                get
                {
                    if (_imeModeConversionBits == null)
                    {
                        _imeModeConversionBits = new System.Collections.Generic.Dictionary<System.Windows.Forms.ImeMode, ImeModeConversion>();
                        _imeModeConversionBits.Add(System.Windows.Forms.ImeMode.Hiragana, new ImeModeConversion(Ime.ImeConversionMode.Native | Ime.ImeConversionMode.FullShape, Ime.ImeConversionMode.Katakana));
                        _imeModeConversionBits.Add(System.Windows.Forms.ImeMode.Katakana, new ImeModeConversion(Ime.ImeConversionMode.Native | Ime.ImeConversionMode.Katakana | Ime.ImeConversionMode.FullShape, Ime.ImeConversionMode.Alphanumeric));
                        _imeModeConversionBits.Add(System.Windows.Forms.ImeMode.KatakanaHalf, new ImeModeConversion(Ime.ImeConversionMode.Language, Ime.ImeConversionMode.FullShape));
                        _imeModeConversionBits.Add(System.Windows.Forms.ImeMode.AlphaFull, new ImeModeConversion(Ime.ImeConversionMode.FullShape, Ime.ImeConversionMode.Language));
                        _imeModeConversionBits.Add(System.Windows.Forms.ImeMode.Alpha, new ImeModeConversion(Ime.ImeConversionMode.Alphanumeric, Ime.ImeConversionMode.Native | Ime.ImeConversionMode.Katakana | Ime.ImeConversionMode.FullShape));
                        _imeModeConversionBits.Add(System.Windows.Forms.ImeMode.HangulFull, new ImeModeConversion(Ime.ImeConversionMode.Native | Ime.ImeConversionMode.FullShape, Ime.ImeConversionMode.Alphanumeric));
                        _imeModeConversionBits.Add(System.Windows.Forms.ImeMode.Hangul, new ImeModeConversion(Ime.ImeConversionMode.Native, Ime.ImeConversionMode.FullShape));
                    }
                    return _imeModeConversionBits;
                }
            }

            /// <summary>
            /// Bits OR-ed into the IME conversion mode before the ClearBits are removed.
            /// </summary>
            public readonly Ime.ImeConversionMode SetBits;
            public readonly Ime.ImeConversionMode ClearBits;

            private ImeModeConversion(Ime.ImeConversionMode setBits, Ime.ImeConversionMode clearBits)
            {
                SetBits = setBits;
                ClearBits = clearBits;
            }
        }
    }
}
