#region Using directives

using System;
using SmartAssembly.Attributes;

#endregion Using directives

namespace C1.Util.Licensing
{
	/// <summary>
	/// Optional attribute.  Allows for setting a custom About name e.g. "Spread for Windows" for the About box,
	/// which by default gets the name:<br/>
	/// e.g. if the product control NameSpaceName is:<br/>
	/// C1.Win.C1FlexGrid<br/>
	/// the About box name would be "Flex Grid"<br/>
	/// If the attribute is not specified, the default "About" name will be parsed from the c1 product namespace.<br/>
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if !ASPNETCORE
    [DoNotObfuscateType]
#endif
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
	internal sealed class C1AboutNameAttribute : Attribute
	{

		private string _aboutName;

		/// <summary>
		/// Construct new object, Licence attribute for GC.Licensing.
		/// </summary>
		/// <param name="aboutName">Version</param>
		public C1AboutNameAttribute(string aboutName)
		{
			_aboutName = aboutName;
		}

		/// <summary>
		/// Gets the custom AboutName.
		/// </summary>
		public string AboutName
		{
			get { return _aboutName; }
		}
	}
}
