/*
 * Assembly- or class-level attribute that carries a product code and a product GUID as read-only
 * strings, with a static helper that collects these attributes from the executing assembly.
 */
using System;
using System.Reflection;

namespace C1.Util.Licensing
{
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

        public string ProductCode => _productCode;

        public string ProductGUID => _productGUID;

        public static C1ProductInfoAttribute[] GetProductInfoAttributes()
        {
            var assembly = Assembly.GetExecutingAssembly();
            // Only attributes declared on the assembly that contains this code are returned;
            // class-level uses are not gathered here.
            return assembly.GetCustomAttributes(typeof(C1ProductInfoAttribute), false) as C1ProductInfoAttribute[];
        }
    }
}
