/*
 * Filters and converts characters typed into an InputTextEditor according to the owner's
 * CharCategories flags. Key down and key up track whether Ctrl or Alt is held, so that characters
 * produced during shortcuts pass through unfiltered. OnKeyPress lets space, backspace and carriage
 * return through and hands every other character to OnFilterChar. OnFilterChar may convert the
 * character first and then checks it against four independent flag groups; it either writes the
 * result back to e.KeyChar or sets e.Handled to reject it. FilterText runs the same check over a
 * whole string and drops the rejected characters.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using C1.Win.Input.Base.Editors;

namespace C1.Win.Input.Formating
{
    internal class CharCategoriesFilter
    {
        private readonly InputTextEditor _owner;
        /// <summary>
        /// Set on key down when Ctrl or Alt is held and cleared on any key up; while it is true,
        /// OnKeyPress leaves characters untouched.
        /// </summary>
        private bool _ctrlAltPressed;

        public CharCategoriesFilter(InputTextEditor owner)
        {
            _owner = owner;
        }

        internal void OnKeyDown(KeyEventArgs e)
        {
            _ctrlAltPressed = e.Control || e.Alt;
        }

        internal void OnKeyUp(KeyEventArgs e)
        {
            _ctrlAltPressed = false;
        }

        internal void OnKeyPress(KeyPressEventArgs e)
        {
            // None disables filtering entirely.
            if (_owner.CharCategories == CharCategories.None || _ctrlAltPressed)
                return;

            char ch = e.KeyChar;
            // Only the live-typing path exempts these editing keys; FilterText calls OnFilterChar
            // directly, so a space inside filtered text can still be rejected.
            if (ch == ' ' || ch == '\b' || ch == '\r')
                return;
            OnFilterChar(e);
        }

        internal void OnFilterChar(KeyPressEventArgs e)
        {
            var categories = _owner.CharCategories;
            var ch = e.KeyChar;

            // Each conversion fires only when exactly one side of a pair is allowed. For example,
            // UpperCase without LowerCase turns 'a' into 'A', but with both case flags set the
            // case is left as typed.
            if (categories.HasFlag(CharCategories.AutoConvert))
            {
                if (CharHelper.IsAlphabet(ch))
                {
                    if (categories.HasFlag(CharCategories.UpperCase) &&
                        !categories.HasFlag(CharCategories.LowerCase) && !CharHelper.IsUpper(ch))
                        ch = char.ToUpper(ch);
                    if (categories.HasFlag(CharCategories.LowerCase) &&
                        !categories.HasFlag(CharCategories.UpperCase) && !CharHelper.IsLower(ch))
                        ch = char.ToLower(ch);
                }

                // The character is widened before the hiragana conversion, so it reaches
                // ToHiragana in full-width form.
                if (categories.HasFlag(CharCategories.Hiragana) &&
                    !categories.HasFlag(CharCategories.Katakana) && !CharHelper.IsHiragana(ch))
                {
                    // convert to full width char
                    if (!CharHelper.IsFullWidth(ch))
                    {
                        ch = CharHelper.ToFullWidth(ch);
                    }
                    // convert to hiragana
                    ch = CharHelper.ToHiragana(ch);
        
                }
                else if (categories.HasFlag(CharCategories.Katakana) &&
                         !categories.HasFlag(CharCategories.Hiragana) && !CharHelper.IsKatakana(ch))
                {
                    ch = CharHelper.ToKatakana(ch);
                }

                if (categories.HasFlag(CharCategories.BigKana) && !CharHelper.IsUpperKana(ch))
                {
                    ch = CharHelper.ToUpperKana(ch);
                }

                // Width conversion runs last, so it also applies to characters produced by the
                // kana steps above.
                if (categories.HasFlag(CharCategories.SingleByte) &&
                    !categories.HasFlag(CharCategories.DoubleByte) && CharHelper.IsFullWidth(ch))
                {
                    ch = CharHelper.ToHalfWidth(ch);
                }
                else if (categories.HasFlag(CharCategories.DoubleByte) &&
                         !categories.HasFlag(CharCategories.SingleByte) && !CharHelper.IsFullWidth(ch))
                {
                    ch = CharHelper.ToFullWidth(ch);
                }
            }

            // Each group starts as passing, so a group with none of its flags set places no limit.
            // Within a group, the character passes if it matches any flag that is set.
            var checkSingleDouble = true;
            var checkLetterNumberSymbol = true;
            var checkUpperLower = true;
            var checkHiraganaKatakana = true;

            if (categories.HasFlag(CharCategories.SingleByte) || categories.HasFlag(CharCategories.DoubleByte))
            {
                checkSingleDouble = false;
                if (categories.HasFlag(CharCategories.SingleByte) && !CharHelper.IsFullWidth(ch))
                    checkSingleDouble = true;
                if (categories.HasFlag(CharCategories.DoubleByte) && CharHelper.IsFullWidth(ch))
                    checkSingleDouble = true;
            }

            // The case group applies only to alphabet characters, so a digit passes it whatever
            // the case flags are.
            if (CharHelper.IsAlphabet(ch))
                if (categories.HasFlag(CharCategories.UpperCase) || categories.HasFlag(CharCategories.LowerCase))
                {
                    checkUpperLower = false;
                    if (categories.HasFlag(CharCategories.UpperCase) && CharHelper.IsUpper(ch))
                        checkUpperLower = true;
                    if (categories.HasFlag(CharCategories.LowerCase) && CharHelper.IsLower(ch))
                        checkUpperLower = true;
                }

            if (categories.HasFlag(CharCategories.Letter) || categories.HasFlag(CharCategories.Number) ||
                categories.HasFlag(CharCategories.Symbol))
            {
                checkLetterNumberSymbol = false;
                if (categories.HasFlag(CharCategories.Letter) && CharHelper.IsAlphabet(ch))
                    checkLetterNumberSymbol = true;
                if (categories.HasFlag(CharCategories.Number) && CharHelper.IsDigit(ch))
                    checkLetterNumberSymbol = true;
                if (categories.HasFlag(CharCategories.Symbol) && CharHelper.IsSymbol(ch))
                    checkLetterNumberSymbol = true;
            }

            if (categories.HasFlag(CharCategories.Katakana) || categories.HasFlag(CharCategories.Hiragana))
            {
                checkHiraganaKatakana = false;

                if (categories.HasFlag(CharCategories.Katakana) && CharHelper.IsKatakana(ch))
                    checkHiraganaKatakana = true;
                if (categories.HasFlag(CharCategories.Hiragana) && CharHelper.IsHiragana(ch))
                    checkHiraganaKatakana = true;
            }

            // The BigKana test runs even when neither kana flag is set, so with BigKana on, any
            // character for which IsBigKana is false is rejected.
            if (checkHiraganaKatakana && categories.HasFlag(CharCategories.BigKana) && !CharHelper.IsBigKana(ch))
                checkHiraganaKatakana = false;

            // Example: with only Number set, '5' passes every group and is written back, while 'a'
            // fails the letter/number/symbol group and is marked handled so the editor drops it.
            if (checkSingleDouble && checkLetterNumberSymbol && checkUpperLower && checkHiraganaKatakana)
                e.KeyChar = ch;
            else
                e.Handled = true;
        }

        internal string FilterText(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException();
            }
            // Filtering never adds characters, so a buffer of the input length is enough; len
            // counts the kept characters and Take(len) trims the rest. An empty input returns an
            // empty string.
            var chars = new char[text.Length];
            var len = 0;

            foreach (var ch in text)
            {
                // Fresh event args for each character keep Handled from carrying over between
                // characters.
                var e = new KeyPressEventArgs(ch);
                OnFilterChar(e);
                if (!e.Handled)
                {
                    chars[len++] = e.KeyChar;
                }
            }

            return new string(chars.Take(len).ToArray());
        }
    }
}
