namespace BELVIVAN.Document
{
    /// <summary>
    /// Provides information which could be useful when configuring the <see cref="C1DocumentSource"/>.
    /// </summary>
    public abstract class C1DocumentSourceContext
    {
        /// <summary>
        /// Initializes new instance of <see cref="C1DocumentSourceContext"/> class.
        /// </summary>
        protected C1DocumentSourceContext()
        {
        }
    }
}
