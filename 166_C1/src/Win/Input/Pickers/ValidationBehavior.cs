namespace C1.Win.Input.Pickers {
  /// <summary>
  /// Specifies what validation errors caused by user action should be reported in.
  /// </summary>
  public enum ValidationBehavior : int {
    /// <summary>
    /// 
    /// Ignore validation errors caused by user action.
    /// </summary>
    None = 0,
    /// <summary>
    /// 
    /// Report validation errors caused by user action by displaying Message Box.
    /// </summary>
    ErrorMessage = 1,
  }
}
