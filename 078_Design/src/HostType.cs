/// <summary>
/// Names the two design hosts, Expression and VisualStudio, as internal enum values.
/// </summary>
internal enum HostType
{
	Expression,
	VisualStudio
}
