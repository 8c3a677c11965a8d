/*
 * An attribute pairing a product code with a product GUID string, usable on assemblies or classes.
 * GetProductInfoAttributes returns the instances applied at assembly level to the executing
 * assembly.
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

        /// <summary>
        /// Only assembly-level instances on the executing assembly are read. Instances placed on
        /// classes are not included.
        /// </summary>
        public static C1ProductInfoAttribute[] GetProductInfoAttributes()
        {
            return Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(C1ProductInfoAttribute), false) as C1ProductInfoAttribute[];
        }
    }
}
