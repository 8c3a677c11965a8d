using System;
using System.Reflection;

namespace C1.Util.Licensing
{
	/// <summary>
	/// Describes product code and GUID associated with specified assembly.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class C1ProductInfoAttribute : Attribute
	{
		private string _productCode;
		private string _productGUID;

		/// <summary>
		/// Creates an instance of the <see cref="C1ProductInfoAttribute"/> class.
		/// </summary>
		/// <param name="productCode">Product code.</param>
		/// <param name="productGUID">Product GUID.</param>
		public C1ProductInfoAttribute(string productCode, string productGUID)
		{
			_productCode = productCode;
			_productGUID = productGUID;
		}

        /// <summary>
        /// Gets the product code.
        /// </summary>
        public string ProductCode => _productCode;

        /// <summary>
        /// Gets the associated product GUID.
        /// </summary>
        public string ProductGUID => _productGUID;

        /// <summary>
        /// Gets the product info attributes.
        /// </summary>
        /// <returns>An array of <see cref="C1ProductInfoAttribute"/></returns>
        public static C1ProductInfoAttribute[] GetProductInfoAttributes()
		{
			// Only attributes declared on this assembly are returned. The as-cast relies on
			// GetCustomAttributes returning an array typed to the requested attribute, so an
			// assembly without the attribute yields an empty array.
			return Assembly.GetExecutingAssembly().
				GetCustomAttributes(typeof(C1ProductInfoAttribute), false) as C1ProductInfoAttribute[];
		}
	}
}
