/*
 * Attaches a product code and GUID pair to an assembly or class, and several pairs may be applied
 * at once. GetProductInfoAttributes reads back the pairs applied to the executing assembly only,
 * not those on classes.
 */
using System;
using System.Reflection;

namespace C1.Util.Licensing
{
	#region C1ProductInfoAttribute

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class C1ProductInfoAttribute : Attribute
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
			get { return _productCode; }
		}

		public string ProductGUID
		{
			get { return _productGUID; }
		}

        public static C1ProductInfoAttribute[] GetProductInfoAttributes()
        {
            // Returns an empty array when no pair is applied; the as cast yields null instead of
            // throwing if the returned array is not typed as this attribute.
            return Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(C1ProductInfoAttribute), false)
                as C1ProductInfoAttribute[];
        }
	}
	#endregion
}
