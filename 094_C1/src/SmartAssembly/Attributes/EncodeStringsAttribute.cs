/*
 * Declares an empty marker attribute; it carries no fields or arguments.
 */
#nullable enable
#pragma warning disable 414

namespace SmartAssembly.Attributes;
/// <summary>
/// Only classes, structs, constructors and methods accept it; elsewhere compilation fails.
/// </summary>
[global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Method)]
internal sealed class EncodeStringsAttribute : global::System.Attribute
{
	public EncodeStringsAttribute()
	{
	}
}
