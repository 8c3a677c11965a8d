/*
 * Holds one about-name string, set in the constructor and exposed read-only. It can be placed on
 * any target, and Inherited = false keeps it from being found on derived classes through inherited
 * lookups.
 */
using System;
using System.Reflection;
using SmartAssembly.Attributes;


namespace C1.Util.Licensing
{
	[AttributeUsage(AttributeTargets.All, Inherited = false)]
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal sealed class C1AboutNameAttribute : Attribute
	{
		private string _aboutName;

		public C1AboutNameAttribute(string aboutName)
		{
			_aboutName = aboutName;
		}

		public string AboutName
		{
			get
			{
				return _aboutName;
			}
		}
	}
}
