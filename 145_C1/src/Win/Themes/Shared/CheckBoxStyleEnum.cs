/*
 * Check box drawing styles, where System is the default zero value and the other members are named
 * visual schemes.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Themes.Shared
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType()]
    internal enum CheckBoxStyleEnum
    {
        System,
        Office2007Black,
        Office2007Blue,
        Office2007Silver,
        Office2010Black,
        Office2010Blue,
        Office2010Silver,
        Office2013,
        Windows10
    }
}
