// define for enum code comparision
internal enum HostType
{
    /// <summary>
    /// Lists the supported designer hosts for comparing against the current one.
    /// </summary>
    Expression,
    VisualStudio
}
