/*
 * Enumerator-style walk over char arrays: Reset, then MoveNext, then read Current.
 */
namespace C1.Win.Input.GrapeCity.Text
{
    internal interface IConvertedCharSetEnumerator
    {
        void Reset();

        char[] Current { get; }

        bool MoveNext();
    }
}
