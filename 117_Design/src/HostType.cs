/// <summary>
/// Names two host kinds, Expression and VisualStudio, with explicit values zero and one.
/// </summary>
internal enum HostType
{
	Expression = 0,
	VisualStudio = 1,
}
