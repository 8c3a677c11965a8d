/*
 * Internal contract reporting whether a member, named by string, is browsable.
 */
namespace C1.Blazor.Chart
{
    internal interface IDynamicConverter
    {
        bool IsBrowsable(string name);
    }
}
