/// <summary>
/// Identifies the designer host; the attribute table checks for VisualStudio to hide template
/// properties.
/// </summary>
internal enum HostType
{
	Expression = 0,
	VisualStudio = 1,
}
