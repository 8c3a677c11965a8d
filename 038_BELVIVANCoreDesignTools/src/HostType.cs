namespace BELVIVAN.Core.DesignTools
{
  /// <summary>
  /// The design host the tools run in: Visual Studio, or Blend for any other process.
  /// </summary>
  internal enum HostType
  {
    Blend,
    VisualStudio
  }
}
