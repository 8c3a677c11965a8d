/*
 * Two internal enums: screen orientation, which has an Undefined case, and device category.
 */
namespace C1.Blazor.Core
{
    internal enum DeviceOrientation {
        Undefined,
        Landscape,
        Portrait
    }
    internal enum DeviceType {
        Phone,
        Desktop,
        Other
    }
}
