// The format-driven character filter the mask fields build on (TextFilterEx derives from it); written
// from its subclasses. The format lists keyword characters, each a class of characters, the
// full-width keyword for the full-width form and the half-width keyword for the half-width form;
// a leading '^' turns the list into the characters refused.
namespace C1.Win.Input.GrapeCity.Text.Filters
{
    internal class TextFilter : CharacterFilter
    {
        private string _format;
        private string _keys = string.Empty;

        public string Format
        {
            get { return _format; }
            set
            {
                _format = value;
                ParseFormat(value);
            }
        }

        protected virtual void ParseFormat(string format)
        {
            format = format ?? string.Empty;
            Include = !format.StartsWith("^");
            _keys = Include ? format : format.Substring(1);
        }

        public override bool IsValid(string text, int index, out int charLength)
        {
            charLength = index + 1 < text.Length && char.IsSurrogatePair(text[index], text[index + 1]) ? 2 : 1;
            char c = text[index];
            bool match = false;
            foreach (char key in _keys)
            {
                if (Matches(key, c, charLength))
                {
                    match = true;
                    break;
                }
            }
            return match == Include;
        }

        private static bool Matches(char key, char c, int charLength)
        {
            if (key == 'Ｔ')
                return charLength == 2;
            if (charLength == 2)
                return key == 'Ｚ';
            bool full = CharHelper.IsFullWidth(c);
            // A half-width keyword takes half-width characters only, a full-width keyword full-width ones.
            bool fullKey = CharHelper.IsFullWidth(key);
            char h = CharHelper.ToHalfWidth(c);
            switch (CharHelper.ToHalfWidth(key))
            {
                case 'A': return full == fullKey && CharHelper.IsUpper(c);
                case 'a': return full == fullKey && CharHelper.IsLower(c);
                case 'K': return full == fullKey && CharHelper.IsKatakana(c);
                case '9': return full == fullKey && CharHelper.IsDigit(c);
                case '#': return full == fullKey && (CharHelper.IsDigit(c) || "+-.,".IndexOf(h) >= 0);
                case '@': return full == fullKey && CharHelper.IsSymbol(c);
                case 'B': return full == fullKey && (h == '0' || h == '1');
                case 'X': return full == fullKey && (CharHelper.IsDigit(c) || (h >= 'A' && h <= 'F') || (h >= 'a' && h <= 'f'));
                case 'N': return full == fullKey && CharHelper.IsKatakana(c) && CharHelper.IsUpperKana(c);
                case 'J': return CharHelper.IsHiragana(c);
                case 'G': return CharHelper.IsHiragana(c) && CharHelper.IsUpperKana(c);
                case 'Z': return full;
                case 'H': return !full;
            }
            return false;
        }
    }
}
