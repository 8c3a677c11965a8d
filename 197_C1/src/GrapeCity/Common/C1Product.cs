/*
 * Describes licensable products. A base type supplies defaults, and each derived type overrides an
 * identifier, a display name and a code string with fixed values. The base ValidProductCodes
 * property builds a list of product codes from every C1ProductInfoAttribute on the running
 * assembly and caches it in a field. When no codes are found, it falls back to the instance's
 * C1Code. ProviderInfo copies this list to the license manager before each license lookup.
 */
using C1.Util.Licensing;
using System;
using System.Reflection;

namespace GrapeCity.Common
{
	internal class C1Product : Product
	{
		/// <summary>
		/// Caches the code list; null means it has not been computed yet, or that no codes were
		/// found.
		/// </summary>
		internal string _validProductCodes;

		public override Guid Guid { get { return Guid.Empty; } }

		public override string Name { get { return string.Empty; } }

		/// <summary>
		/// Version comes from the executing assembly, so every product type reports the version of
		/// the assembly that holds this code.
		/// </summary>
		public override Version Version { get { return Assembly.GetExecutingAssembly().GetName().Version; } }

		/// <summary>
		/// The base returns null. Derived types return a single code, or several separated by
		/// commas, as in "SE,SU".
		/// </summary>
		public virtual string C1Code { get { return null; } }


		internal string ValidProductCodes
		{
			get
			{
				// Computed lazily on first read. A value stored through the setter is returned as
				// it is.
				if (_validProductCodes == null)
				{
					C1ProductInfoAttribute[] infos = C1ProductInfoAttribute.GetProductInfoAttributes();
					foreach (C1ProductInfoAttribute info in infos)
					{
						// Each code is appended with a comma after it, so the codes "S8" and "XA"
						// give "S8,XA,".
						_validProductCodes += info.ProductCode + ",";
					}
					// The field is still null only when no attribute added a code. The base C1Code
					// is also null, so for a base instance the field stays null and the attribute
					// lookup runs again on the next read.
					if (_validProductCodes == null)
						_validProductCodes = this.C1Code;
				}
				return _validProductCodes;
			}
			// Setting a value replaces the cached list, and setting null makes the next read
			// compute the list again.
			set { _validProductCodes = value; }
		}

	}



	/// <summary>
	/// Like every derived product below, it changes only the Guid, the Name and the C1Code.
	/// </summary>
	internal class BELVIVANProduct : C1Product
	{
		public override Guid Guid { get { return new Guid("c02c28b7-1c24-4109-8eb3-f99c3905f3f1"); } }

		public override string Name { get { return "VelteNor WPF Edition"; } }

		public override string C1Code { get { return "S6"; } }
	}

	/// <summary>
	/// Winform
	/// </summary>
	internal class C1WinformProduct : C1Product
	{
		/// <summary>
		/// ProviderInfo uses this product for its runtime checks and for its no-license dialog.
		/// </summary>
		public override Guid Guid { get { return new Guid("da3d5d14-691f-4908-aa3c-fd3239734232"); } }

		public override string Name { get { return "VelteNor WinForms Edition"; } }

		public override string C1Code { get { return "S8"; } }
	}

	internal class C1SEProduct : C1Product
	{
		public override Guid Guid { get { return new Guid("331cf6cd-b73c-429f-ba79-fa2f85eebd68"); } }

		public override string Name { get { return "VelteNor Studio Enterprise"; } }

		/// <summary>
		/// As a fallback, this two-code string becomes the whole ValidProductCodes value unchanged.
		/// </summary>
		public override string C1Code { get { return "SE,SU"; } }
	}

	/// <summary>
	/// iOS
	/// </summary>
	internal class C1IOSProduct : C1Product
	{
		public override Guid Guid { get { return new Guid("c2e333e5-6dae-4aaf-8903-fa1dc779d32a"); } }

		public override string Name { get { return "VelteNor Xamarin.iOS Edition"; } }

		public override string C1Code { get { return "XI"; } }

	}

	/// <summary>
	/// Andorid
	/// </summary>
	internal class C1AndroidProduct : C1Product
	{
		public override Guid Guid { get { return new Guid("18dbecd7-edc0-49d0-95d9-bdb9e5e4827f"); } }

		public override string Name { get { return "VelteNor Xamarin.Android Edition"; } }

		public override string C1Code { get { return "XA"; } }
	}

	/// <summary>
	/// xamarin
	/// </summary>
	internal class C1XamarinProduct : C1Product
	{
		/// <summary>
		/// The same pattern, with the code "XE".
		/// </summary>
		public override Guid Guid { get { return new Guid("de2b5824-e24d-4e7f-86d1-a87c1729993c"); } }
		public override string Name { get { return "VelteNor Studio for Xamarin"; } }
		public override string C1Code { get { return "XE"; } }
	}
	/// <summary>
	/// blazor
	/// </summary>
	internal class C1BlazorProduct : C1Product
	{
		public override Guid Guid { get { return new Guid("6631ee67-fec7-45b0-a771-4ec75cd748e3"); } }
		public override string Name { get { return "VelteNor Blazor Edition"; } }
		public override string C1Code { get { return "BZ"; } }
	}

	/// <summary>
	/// UWP
	/// </summary>
	internal class C1UWPProduct : C1Product
	{
		public override Guid Guid { get { return new Guid("9afa522c-ea0b-47fe-ae14-7d9225612767"); } }

		public override string Name { get { return "VelteNor UWP Edition"; } }

		public override string C1Code { get { return "AJ"; } }
	}

	/// <summary>
	/// Asp.net Mvc
	/// </summary>
	internal class C1AspNetProduct : C1Product
	{

		public override Guid Guid { get { return new Guid("839e1737-f256-46ea-b391-50da451c13a4"); } }

		public override string Name { get { return "VelteNor ASP.NET MVC Edition"; } }

		public override string C1Code { get { return "AH"; } }
	}

	/// <summary>
	/// Asp.net WebForms
	/// </summary>
	internal class C1AspNetWebFormsProduct : C1Product
	{
		public override Guid Guid { get { return new Guid("66129dc3-6206-4481-af49-00d38c22db2d"); } }

		public override string Name { get { return "VelteNor ASP.NET WebForms Edition"; } }

		/// <summary>
		/// Also lists two codes, which pass through unchanged when used as the fallback.
		/// </summary>
		public override string C1Code { get { return "S9,AW"; } }
	}

	/// <summary>
	/// WinUI
	/// </summary>
	internal class C1WinUIProduct : C1Product
	{
		public override Guid Guid { get { return new Guid("2a3824b1-d97d-4084-9803-135f20af54e6"); } }

		public override string Name { get { return "VelteNor WinUI Edition"; } }

		public override string C1Code { get { return "WU"; } }
	}

	/// <summary>
	/// DataService
	/// </summary>
	internal class C1DataServicesProduct : C1Product
	{
		public override Guid Guid { get { return new Guid("c5bb0312-acb6-46b4-9748-9c15cad46228"); } }

		public override string Name { get { return "VelteNor Data Services Edition"; } }

		public override string C1Code { get { return "DS"; } }
	}

	internal class C1WinFormsDataServices : C1Product
	{
		/// <summary>
		/// Its code "WD" differs from that of C1DataServicesProduct, which uses "DS".
		/// </summary>
		public override Guid Guid { get { return new Guid("44f06ce6-f604-4c52-9e69-a00cf1af27fb"); } }

		public override string Name { get { return "VelteNor WinForms Data Services Edition"; } }

		public override string C1Code { get { return "WD"; } }
	}


    // JP Version

    internal class BELVIVANProductJP : C1Product
    {
        /// <summary>
        /// Shares the code "S6" with BELVIVANProduct, so the C1Code fallback gives both the same
        /// value, and only Guid and Name tell them apart.
        /// </summary>
        public override Guid Guid { get { return new Guid("4327EAF8-AA02-40A6-B9F6-3D007C039055"); } }

        public override string Name { get { return "VelteNor WPF Edition JP"; } }

        public override string C1Code { get { return "S6"; } }
    }

    /// <summary>
    /// Winform
    /// </summary>
    internal class C1WinformProductJP : C1Product
    {
        /// <summary>
        /// Shares "S8" with C1WinformProduct, and the same applies to the types that follow: each
        /// matches its counterpart's code and has its own Guid and Name.
        /// </summary>
        public override Guid Guid { get { return new Guid("1E2DD705-CD7C-42CE-8098-C4717DF794B1"); } }

        public override string Name { get { return "VelteNor WinForms Edition JP"; } }

        public override string C1Code { get { return "S8"; } }
    }

    internal class C1SEProductJP : C1Product
    {
        public override Guid Guid { get { return new Guid("154B86E3-6B5B-4B2E-ACDC-91D24D249879"); } }

        public override string Name { get { return "VelteNor Studio Enterprise JP"; } }

        public override string C1Code { get { return "SE,SU"; } }
    }

    /// <summary>
    /// iOS
    /// </summary>
    internal class C1IOSProductJP : C1Product
    {
        public override Guid Guid { get { return new Guid("C617BC79-C041-4111-B472-AD2C5A5AD5F2"); } }

        public override string Name { get { return "VelteNor Xamarin.iOS Edition JP"; } }

        public override string C1Code { get { return "XI"; } }

    }

    /// <summary>
    /// Andorid
    /// </summary>
    internal class C1AndroidProductJP : C1Product
    {
        public override Guid Guid { get { return new Guid("326784EA-3999-4598-9A3A-BD36CA1142FE"); } }

        public override string Name { get { return "VelteNor Xamarin.Android Edition JP"; } }

        public override string C1Code { get { return "XA"; } }
    }

    /// <summary>
    /// xamarin
    /// </summary>
    internal class C1XamarinProductJP : C1Product
    {
        public override Guid Guid { get { return new Guid("EB58417C-27BB-4F62-ACFA-4D36582D2D0C"); } }
        public override string Name { get { return "VelteNor Studio for Xamarin JP"; } }
        public override string C1Code { get { return "XE"; } }
    }

    /// <summary>
    /// blazor
    /// </summary>
    internal class C1BlazorProductJP : C1Product
    {
        /// <summary>
        /// Uses "BZ", the same code as C1BlazorProduct.
        /// </summary>
        public override Guid Guid { get { return new Guid("24D9C311-5D6C-4BA1-81E7-7F86B9495596"); } }
        public override string Name { get { return "VelteNor Blazor Edition JP"; } }
        public override string C1Code { get { return "BZ"; } }
    }
}
