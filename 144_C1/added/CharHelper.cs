// Character classes and conversions of Japanese text the mask engine and the input filters call
// (width, hiragana/katakana, small kana); written from their callers.
namespace C1.Win.Input
{
    internal static class CharHelper
    {
        // Half-width katakana U+FF66..U+FF9D in order, as full-width katakana.
        private const string HalfKatakanaAsFull =
            "ヲァィゥェォャュョッーアイウエオカキクケコサシスセソタチツテトナニヌネノハヒフヘホマミムメモヤユヨラリルレロワン";
        private const string SmallKana = "ぁぃぅぇぉっゃゅょゎゕゖァィゥェォッャュョヮヵヶ";
        private const string BigKana = "あいうえおつやゆよわかけアイウエオツヤユヨワカケ";

        /// <summary>Full width: everything but ASCII, the yen sign, the overline and half-width katakana.</summary>
        public static bool IsFullWidth(char c)
        {
            return !(c <= '\u007F' || c == '\u00A5' || c == '\u203E' || (c >= '\uFF61' && c <= '\uFF9F'));
        }

        public static bool IsHiragana(char c) => c >= '\u3041' && c <= '\u309F';

        public static bool IsKatakana(char c) => (c >= '\u30A1' && c <= '\u30FF') || (c >= '\u31F0' && c <= '\u31FF') || (c >= '\uFF66' && c <= '\uFF9F');

        public static bool IsAlphabet(char c)
        {
            c = ToHalfWidth(c);
            return (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z');
        }

        public static bool IsUpper(char c) => IsAlphabet(c) && char.IsUpper(c);

        public static bool IsLower(char c) => IsAlphabet(c) && char.IsLower(c);

        public static bool IsDigit(char c)
        {
            c = ToHalfWidth(c);
            return c >= '0' && c <= '9';
        }

        /// <summary>Punctuation and symbols of either width (not letters, digits, kana, kanji or spaces).</summary>
        public static bool IsSymbol(char c)
        {
            c = ToHalfWidth(c);
            return char.IsPunctuation(c) || char.IsSymbol(c);
        }

        public static bool IsLowerKana(char c) => SmallKana.IndexOf(c) >= 0 || (c >= '\uFF67' && c <= '\uFF6F');

        public static bool IsUpperKana(char c) => (IsHiragana(c) || IsKatakana(c)) && !IsLowerKana(c);

        public static bool IsBigKana(char c) => IsUpperKana(c);

        /// <summary>Whether a big kana has a small form.</summary>
        public static bool HasLowerKana(char c) => BigKana.IndexOf(c) >= 0;

        public static char ToLowerKana(char c)
        {
            int i = BigKana.IndexOf(c);
            return i < 0 ? c : SmallKana[i];
        }

        public static char ToUpperKana(char c)
        {
            int i = SmallKana.IndexOf(c);
            if (i >= 0)
                return BigKana[i];
            if (c >= '\uFF67' && c <= '\uFF6F')
                return ToHalfWidth(ToUpperKana(ToFullWidth(c)));
            return c;
        }

        public static char ToHiragana(char c)
        {
            c = ToFullWidth(c);
            return c >= '\u30A1' && c <= '\u30F6' ? (char)(c - 0x60) : c;
        }

        public static char ToKatakana(char c) => c >= '\u3041' && c <= '\u3096' ? (char)(c + 0x60) : c;

        public static char ToFullWidth(char c)
        {
            if (c == ' ')
                return '\u3000';
            if (c >= '\u0021' && c <= '\u007E')
                return (char)(c + 0xFEE0);
            if (c >= '\uFF66' && c <= '\uFF9D')
                return HalfKatakanaAsFull[c - '\uFF66'];
            if (c == '\uFF9E') return '\u309B';
            if (c == '\uFF9F') return '\u309C';
            return c;
        }

        /// <summary>
        /// The first character in full width; a half-width katakana followed by a voiced or semi-voiced
        /// mark becomes the one voiced full-width katakana (withComposition is then set).
        /// </summary>
        public static char ToFullWidth(out bool withComposition, char[] chars)
        {
            withComposition = false;
            char c = ToFullWidth(chars[0]);
            if (chars.Length > 1 && !IsFullWidth(chars[0]))
            {
                if (chars[1] == '\uFF9E' && c == 'ウ')
                {
                    withComposition = true;
                    return 'ヴ';
                }
                if (chars[1] == '\uFF9E' && "カキクケコサシスセソタチツテトハヒフヘホ".IndexOf(c) >= 0)
                {
                    withComposition = true;
                    return (char)(c + 1);
                }
                if (chars[1] == '\uFF9F' && "ハヒフヘホ".IndexOf(c) >= 0)
                {
                    withComposition = true;
                    return (char)(c + 2);
                }
            }
            return c;
        }

        public static char ToHalfWidth(char c)
        {
            if (c == '\u3000')
                return ' ';
            if (c >= '\uFF01' && c <= '\uFF5E')
                return (char)(c - 0xFEE0);
            int i = HalfKatakanaAsFull.IndexOf(c);
            if (i >= 0)
                return (char)('\uFF66' + i);
            return c;
        }

        /// <summary>A full-width katakana as half-width characters; a voiced one becomes its base and the voiced mark.</summary>
        public static char[] ToHalfWidthEx(char c)
        {
            char half = ToHalfWidth(c);
            if (half != c || c < '\u30A1' || c > '\u30F6')
                return new[] { half };
            // Voiced (dakuten) and semi-voiced (handakuten) kana follow their base by 1 or 2.
            foreach (int back in new[] { 1, 2 })
            {
                char b = ToHalfWidth((char)(c - back));
                string bases = back == 1 ? "カキクケコサシスセソタチツテトハヒフヘホ" : "ハヒフヘホ";
                if (b != (char)(c - back) && bases.IndexOf((char)(c - back)) >= 0)
                    return new[] { b, back == 1 ? '\uFF9E' : '\uFF9F' };
            }
            if (c == '\u30F4')
                return new[] { '\uFF73', '\uFF9E' };
            return new[] { c };
        }
    }
}
