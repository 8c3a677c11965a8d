/*
 * Builds a new InputScope that holds a fresh InputScopeName for each name of the source, in the
 * same order; a null scope gives null.
 */
using Microsoft.UI.Xaml.Input;

namespace C1.WinUI.Core
{
    internal static class KeyboardTypeEx
    {
        public static InputScope Copy(this InputScope scope)
        {
            if (scope == null)
            {
                return null;
            }

            InputScope newScope = new InputScope();
            foreach (InputScopeName name in scope.Names)
            {
                newScope.Names.Add(new InputScopeName(name.NameValue));
            }
            return newScope;
        }
    }
}
