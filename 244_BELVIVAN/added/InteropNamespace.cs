// Events.cs imports C1.Util.Interop, the wrapper library's interop namespace, and uses none of its types.
namespace C1.Util.Interop
{
}
