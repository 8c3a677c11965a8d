/*
 * Flag values marking a resource string as new, changed, or both.
 */
using System;
namespace C1.Win.Localization.Design
{
	[Flags]
	enum ResourceStringValueStateEnum
	{
		None = 0,
		New = 1,
		Changed = 2,
	}
}
