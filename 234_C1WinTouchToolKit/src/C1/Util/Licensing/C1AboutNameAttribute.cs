using System;
using Obfuscation = System.Reflection.ObfuscationAttribute;

namespace C1.Util.Licensing
{

	/// <summary>
	/// Specifies license information about the license or the licensed client.
	/// </summary>
	[AttributeUsage(
		AttributeTargets.All,
		Inherited = false)]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	sealed class C1AboutNameAttribute : Attribute
	{
		#region Constructor
		/// <summary>
		/// Creates an instance of this attribute.
		/// </summary>
		public C1AboutNameAttribute(string aboutName)
		{
			// The name is stored as given; null is accepted.
			_aboutName = aboutName;
		}
		#endregion

		#region Properties

		private String _aboutName;
		/// <summary>
		/// Read-only once the attribute is constructed.
		/// </summary>
		public string AboutName
		{
			get { return _aboutName; }
		}

		#endregion
	}

}
