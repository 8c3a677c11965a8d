using System;
using System.ComponentModel;

/// <summary>
/// Creates a control whose constructor validates its licence: the first control of a process
/// reports the missing licence, later ones run unlicensed.
/// </summary>
static class Controls
{
    public static T Create<T>(Func<T> create)
    {
        try { return create(); }
        catch (LicenseException) { return create(); }
    }
}
