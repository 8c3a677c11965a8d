using System.Xml.Serialization;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
	/// <summary>
	/// Represents a link to some custom object.
	/// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    [DoNotObfuscate]
    internal class C1LinkTargetUser : C1LinkTarget
	{
		/// <summary>
		/// Initializes a new instance of the C1LinkTargetUser class.
		/// </summary>
		public C1LinkTargetUser() { }
		
	}
}
