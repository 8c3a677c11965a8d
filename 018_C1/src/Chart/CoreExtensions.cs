/*
 * Returns a named chart option, or the default when it is not a T.
 */
namespace C1.Chart
{
  internal static class CoreExtensions
  {
    public static T GetOption<T>(this IChart chart, string name, T defValue)
    {
      T option = defValue;
      object opt = chart.GetOption(name);
      if (opt is T)
        option = (T) opt;
      return option;
    }
  }
}
