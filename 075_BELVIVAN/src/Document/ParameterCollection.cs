namespace BELVIVAN.Document
{
    /// <summary>
    /// Represents a collection of <see cref="BELVIVAN.Document.Parameter"/> objects;
    /// a <see cref="BELVIVAN.Document.C1DocumentSource"/> object uses this class for
    /// managing its parameters. You can access parameter collection
    /// via <see cref="BELVIVAN.Document.C1DocumentSource.Parameters"/> property.
    /// </summary>
    public class ParameterCollection : NamedCollection<Parameter>
    {
        /// <summary>
        /// Gets a value indicating whether the collection contains at least one parameter that is not hidden.
        /// </summary>
        /// <returns><c>true</c> if a visible parameter exists; otherwise <c>false</c>.</returns>
        public bool ContainsVisibleParameters()
        {
            // Returns true on the first non-hidden parameter. An empty collection gives false.
            foreach (var prm in this)
            {
                if (!prm.Hidden)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
