using System.Collections.Generic;

namespace C1.Win.Layout
{
    // net48's KeyValuePair has no Deconstruct; ControlLayoutHelper.Attach deconstructs its entries.
    internal static class KeyValuePairExtensions
    {
        public static void Deconstruct<TKey, TValue>(this KeyValuePair<TKey, TValue> pair, out TKey key, out TValue value)
        {
            key = pair.Key;
            value = pair.Value;
        }
    }
}
