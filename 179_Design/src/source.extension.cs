/// <summary>
/// Names the two designer hosts that a value of this type can identify.
/// </summary>
internal enum HostType
{
	Expression,
	VisualStudio
}
