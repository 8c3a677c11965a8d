// Written for the build: the same interface as IValidatable in CoreInterfaces.cs, which stays out
// of the build (it needs the missing SourceChangeEventArgs<T>/PropertyPath). Drop this file when
// CoreInterfaces.cs joins.
namespace C1.LiveLinq
{
	/// <summary>
	/// Validates and reports failure by throwing.
	/// </summary>
	internal interface IValidatable
	{
		void Validate();
	}
}
