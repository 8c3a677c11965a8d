using System;

namespace C1.Util.Licensing
{
#if !MOBILE
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#endif
	[AttributeUsage(AttributeTargets.All, Inherited = false)]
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
