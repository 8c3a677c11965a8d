using System;

namespace C1.Util.Licensing
{
#if !MOBILE
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	#endif
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	internal sealed class C1ProductInfoAttribute : Attribute
	{
		private string _productCode;
		private string _productGUID;
		public C1ProductInfoAttribute(string productCode, string productGUID)
		{
			_productCode = productCode;
			_productGUID = productGUID;
		}
		public string ProductCode
		{
			get
			{
				return _productCode;
			}
		}
		public string ProductGUID
		{
			get
			{
				return _productGUID;
			}
		}
    }
}
