/*
 * Tree drawing styles stored in one byte, where each member has its own value from 0 to 8, so a
 * variable holds one choice at a time.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Themes.Shared
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType()]
    internal enum Flex_TreeStyleFlags
        : byte
    {
        None = 0,
        Lines = 1,
        Symbols = 2,
        ButtonBar = 3,
        Leaf = 4,
        Complete = 5,
        Simple = 6,
        CompleteLeaf = 7,
        SimpleLeaf = 8
    }
}
