// The item of a multi-document that 217's own MultiDocumentGenerator.cs (the generation data and the item event
// arguments) names and no part holds (issue 22, U13), declared from those callers, which only carry it (the
// multi-document of added/Preview/MultiDocument.cs keeps its documents themselves, in Items).
namespace C1.FenleVel
{
	/// <summary>One document of a <see cref="C1MultiDocument"/>, as the generation and item events carry it.</summary>
	public class C1MultiDocumentItem
	{
	}
}
