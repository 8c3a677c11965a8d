using C1.Win.Document.Serialization;

namespace C1.Win.Document.Serialization
{
    /// <summary>
    /// The <see cref="IC1FormatVersionProvider"/> interface
    /// allows you to control the file format that your component is serialized in.
    /// By implementing the <see cref="IC1FormatVersionProvider.GetFormatVersion()" /> method,
    /// you can specify a table of properties that is used for loading and saving.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IC1FormatVersionProvider
    {
		/// <summary>
		/// Returns <see cref="C1FormatVersion"/> for a class.
		/// </summary>
		/// <returns>The table of properties for the object.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		C1FormatVersion GetFormatVersion();
	}
}
