/*
 * Holds a product code and product GUID pair applied to an assembly or class, and reads back the
 * instances applied at assembly level.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace C1.Util.Licensing
{
	[AttributeUsage(AttributeTargets.Assembly|AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SuppressMessage("Microsoft.Usage", "CA2243:AttributeStringLiteralsShouldParseCorrectly", Justification = "These attributes are parsed by 'licvalidator'.")]
    internal class C1ProductInfoAttribute : Attribute
	{
		#region Fields

		/// <summary>
		/// Both values are kept exactly as passed to the constructor and exposed unchanged through
		/// the read-only properties.
		/// </summary>
		string		_productCode;
		string		_productGUID;

		#endregion

		#region Construction

		public C1ProductInfoAttribute(string productCode, string productGUID)
		{
			_productCode = productCode;
			_productGUID = productGUID;
		}

		#endregion

		#region Public methods

		public string ProductCode
		{
			get { return _productCode; }
		}

		public string ProductGUID
		{
			get { return _productGUID; }
		}

		#endregion

		#region Static helpers

		/// <summary>
        /// Gets an array of <see cref="C1.Util.Licensing.C1ProductInfoAttribute"/>.
		/// </summary>
        /// <returns><see cref="C1.Util.Licensing.C1ProductInfoAttribute"/>[]</returns>
		public static C1ProductInfoAttribute[] GetProductInfoAttributes()
		{
            // Reads only the assembly that contains this class, so uses of the attribute on
            // classes are not returned here.
            var assembly = Assembly.GetExecutingAssembly();
            return assembly.GetCustomAttributes(typeof(C1ProductInfoAttribute), false)
                as C1ProductInfoAttribute[];
		}

		#endregion
	}
}
