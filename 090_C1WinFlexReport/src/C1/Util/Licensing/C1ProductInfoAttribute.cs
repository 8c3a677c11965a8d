/*
 * Assembly- or class-level attribute pairing a product code with a product GUID string, and
 * several can be stacked on one assembly. GetProductInfoAttributes reads them from the executing
 * assembly, and C1Product.ValidProductCodes joins their codes into the list the license manager
 * accepts.
 */
using System;
using System.Reflection;

namespace C1.Util.Licensing
{
    /// <summary>
    /// Stores assembly-level advanced info about VelteNor product.
    /// Implements multiple-access (i.e. one assembly can have multiple).
    /// </summary>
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
        /// Reads only attributes declared directly on the assembly containing this code, cast to
        /// the typed array with as.
        /// </summary>
        public static C1ProductInfoAttribute[] GetProductInfoAttributes()
        {
            var attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(C1.Util.Licensing.C1ProductInfoAttribute), false);
            return attributes as C1ProductInfoAttribute[];
        }
    }
}
