/*
 * Groups a character into a set by its kind: alphabet characters, katakana or hiragana, or any
 * other character. Each kind maps to its own subclass, and the kana kind may also receive the
 * following character. Sets are compared by their Key character only, both through Equals and
 * through the == and != operators.
 */
namespace C1.Win.Input.GrapeCity.Text
{
    internal abstract class ConvertedCharSet
    {
        public abstract char[] Seed { get; }

        public abstract char Key { get; }

        public abstract IConvertedCharSetEnumerator GetEnumerator();

        /// <summary>
        /// Two sets are equal when both are ConvertedCharSet instances with the same Key, whatever
        /// their concrete subclass.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is ConvertedCharSet && this.Key == (obj as ConvertedCharSet).Key;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// The first check makes two null operands equal; exactly one null makes them unequal;
        /// otherwise Keys are compared.
        /// </summary>
        public static bool operator ==(ConvertedCharSet left, ConvertedCharSet right)
        {
            if ((object) left == (object) right)
            {
                return true;
            }

            if (((object) left == null) || ((object) right == null))
            {
                return false;
            }
            return left.Key == right.Key;
        }

        public static bool operator !=(ConvertedCharSet left, ConvertedCharSet right)
        {
            return !(left == right);
        }

        /// <summary>
        /// The alphabet test runs first, so a character that also passed the kana test would become
        /// an alphabet set. Kana of either script become a kana set, and everything else becomes a
        /// normal set.
        /// </summary>
        public static ConvertedCharSet CreateConvertedCharSet(char character)
        {
            if (CharHelper.IsAlphabet(character))
            {
                return new AlphabetConvertedCharSet(character);
            }
            if (CharHelper.IsKatakana(character) || CharHelper.IsHiragana(character))
            {
                return new KanaConvertedCharSet(character);
            }
            else
            {
                return new NormalConvertedCharSet(character);
            }
        }

        /// <summary>
        /// Same choice as the single-character overload, but the following character is passed on
        /// only for kana; the other two kinds ignore it.
        /// </summary>
        public static ConvertedCharSet CreateConvertedCharSet(char character, char followedCharacter)
        {
            if (CharHelper.IsAlphabet(character))
            {
                return new AlphabetConvertedCharSet(character);
            }
            if (CharHelper.IsKatakana(character) || CharHelper.IsHiragana(character))
            {
                return new KanaConvertedCharSet(character, followedCharacter);
            }
            else
            {
                return new NormalConvertedCharSet(character);
            }
        }

        /// <summary>
        /// At the last index there is no following character, so the single-character overload is
        /// used. For "ab", index 1 gives 2 &lt;= 2 and a single character, while index 0 passes 'a'
        /// and 'b'. An index outside the string throws IndexOutOfRangeException.
        /// </summary>
        public static ConvertedCharSet CreateConvertedCharSet(string str, int index)
        {
            if (str.Length <= index + 1)
            {
                return CreateConvertedCharSet(str[index]);
            }
            else
            {
                return CreateConvertedCharSet(str[index], str[index + 1]);
            }
        }
    }
}
