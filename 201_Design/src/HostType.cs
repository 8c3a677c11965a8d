/// <summary>
/// Names two host environments; Expression is zero, so it is the enum's default value.
/// </summary>
internal enum HostType
{
	Expression = 0,
	VisualStudio = 1,
}
