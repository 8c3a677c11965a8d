// Summary:
//     Provides an enumeration of the types of design environments that are used in
//     designer context.
internal enum HostType
{
	// Summary:
	//     The host type is Blend.
	Expression = 0,
	//
	// Summary:
	//     The host type is Visual Studio.
	VisualStudio = 1,
}
