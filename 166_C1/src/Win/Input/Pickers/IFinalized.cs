/*
 * Reports through a read-only flag whether an object is finalized.
 */
namespace C1.Win.Input.Pickers {
  internal interface IFinalized {
    bool IsFinalized { get; }
  }
}
