/// <summary>
/// Names two host kinds; by default Expression is 0 and VisualStudio is 1.
/// </summary>
internal enum HostType
{
	Expression,
	VisualStudio
}
