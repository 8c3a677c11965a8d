/*
 * Internal enum of three binding modes, numbered from zero in the order declared.
 */
namespace C1.Blazor.Core {
  internal enum BindingMode {
    OneTime,
    OneWay,
    TwoWay
  }
}
