#region Using directives

using System;
using SmartAssembly.Attributes;

#endregion Using directives

namespace C1.Util.Licensing
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if !ASPNETCORE
    [DoNotObfuscateType]
#endif
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	internal sealed class C1ProductInfoAttribute : Attribute
	{
		private string _productCode;
		private string _productGUID;

		/// <summary>
		/// Construct new object, Licence attribute for GC.Licensing.
		/// </summary>
		/// <param name="productCode">ProductCode</param>
		/// <param name="productGUID">ProductGUID</param>
		public C1ProductInfoAttribute(string productCode, string productGUID)
		{
			_productCode = productCode;
			_productGUID = productGUID;
		}

		/// <summary>
		/// Gets the product code.
		/// </summary>
		public string ProductCode
		{
			get { return _productCode; }
		}

		/// <summary>
		/// Gets the product guid.
		/// </summary>
		public string ProductGUID
		{
			get { return _productGUID; }
		}
	}
}
