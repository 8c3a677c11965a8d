/*
 * Carries a product code and a product GUID string, stored as given and exposed read-only. It may
 * appear several times on an assembly or class. ProviderInfo.IsC1Assembly recognises an assembly
 * by an attribute with this type name.
 */
using System;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Util.Licensing
{
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal sealed class C1ProductInfoAttribute : Attribute
	{
		string _productCode;
		string _productGUID;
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
