namespace BELVIVAN.Document {
  /// <summary>
  /// Base class for rendering information classes. Implements methods common to inherited classes.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public class SpecialInfo {
  }

  /// <summary>
  /// This class contains rendering information related to addresses of page numbers in document. 
  /// It determines format of page numbers.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public class PageNumberingInfo : SpecialInfo {
    #region Public properties
    /// <summary>
    /// Format string to construct PAGES field.
    /// </summary>
    public string FormatString {
      get {
        return this._formatString;
      }
      set {
        // Stored as given. Null or empty is not checked here.
        this._formatString = value;
      }
    }
    #endregion

    #region Private fields
    private string _formatString;
    #endregion
  }
}
