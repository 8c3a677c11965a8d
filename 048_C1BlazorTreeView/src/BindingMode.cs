/*
 * Declares an internal bound/unbound flag and the public single-or-multiple expand mode.
 */
namespace C1.Blazor.TreeView
{
    internal enum BindingMode
    {
        Bound,
        Unbound
    }

    public enum TreeViewExpandMode
    {
        Single,
        Multiple
    }
}
