// Written for the build: controls build styles with collection initializers ({ "transform", "scale(-1)" }),
// which need Add(attribute, value) and IEnumerable on C1Style.
using System.Collections;

namespace C1.Blazor.Core
{
    partial class C1Style : IEnumerable
    {
        /// <summary>
        /// Sets a CSS attribute, as the indexer does.
        /// </summary>
        public void Add(string attribute, string value)
        {
            this[attribute] = value;
        }

        IEnumerator IEnumerable.GetEnumerator() => GetAttributes().GetEnumerator();
    }
}
