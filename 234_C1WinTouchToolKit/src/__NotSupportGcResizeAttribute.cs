/*
 * Empty attribute class with no members or data, usable only as a marker.
 */
using System;

[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
[SmartAssembly.Attributes.DoNotObfuscateType]
internal class __NotSupportGcResizeAttribute : Attribute
{
}
