/*
 * Enumerates two host kinds: Expression and VisualStudio.
 */
using System.Windows;

internal enum HostType
{
    Expression,
    VisualStudio,
}
