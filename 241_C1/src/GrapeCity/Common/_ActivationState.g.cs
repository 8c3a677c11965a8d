using C1.Util.Licensing;

namespace GrapeCity.Common {
  /// <summary>
  /// The activation state of a component.
  /// </summary>
  internal enum ActivationState {
    /// <summary>
    /// No license present.
    /// </summary>
    NoLicense,
    /// <summary>
    /// Invalid license present.
    /// </summary>
    InvalidLicense,
    /// <summary>
    /// Product was activated.
    /// </summary>
    ProductActivated,
    /// <summary>
    /// Product license has expired.
    /// </summary>
    ProductExpired,
    /// <summary>
    /// Trial ready to be activated.
    /// </summary>
    TrialActivated,
    /// <summary>
    /// Trial license has expired.
    /// </summary>
    TrialExpired,
  }
}
