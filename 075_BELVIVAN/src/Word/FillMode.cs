/*
 * Alternate is the zero default value, and Winding is one.
 */
namespace BELVIVAN.Word {
    internal enum FillMode {
        Alternate, Winding
    }
}
