/*
 * Attribute that tags an assembly or class with a product code and a product GUID string.
 * GetProductInfoAttributes reads the tags on the executing assembly, which
 * C1Product.ValidProductCodes joins into its accepted-code list.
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

        public string ProductCode
        {
            get { return _productCode; }
        }

        public string ProductGUID 
        {
            get { return _productGUID; }
        }

        /// <summary>
        /// Only assembly-level instances are returned; attributes on classes are not queried here.
        /// </summary>
        static public C1ProductInfoAttribute[] GetProductInfoAttributes()
        {
             return Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(C1ProductInfoAttribute), false) as C1ProductInfoAttribute[];
        }
    }
}
