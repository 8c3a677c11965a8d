/// @file 
/// @brief Types of hosts


/// <summary>
/// Types of hosts
/// </summary>
internal enum HostType
{
	/// <summary>
	/// Expression host
	/// </summary>
	Expression,
	/// <summary>
	/// Visual Studio host
	/// </summary>
	VisualStudio
}
