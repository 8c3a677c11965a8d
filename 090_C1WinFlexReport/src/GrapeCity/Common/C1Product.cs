/*
 * Product descriptors used by the license code. The base class returns an empty GUID and name,
 * reads its version from the executing assembly, and builds the comma-separated codes a license
 * must match. Each subclass fixes one edition's GUID, display name and code string, and the JP
 * variants reuse the code of their non-JP counterpart with their own GUID and name. ProviderInfo
 * uses a C1WinformProduct for runtime checks and dialogs.
 */
using System;
using System.Reflection;

namespace GrapeCity.Common
{
	internal class C1Product : Product
	{
		/// <summary>
		/// The base placeholders are an empty GUID and name plus a null C1Code; subclasses supply
		/// real values.
		/// </summary>
		public override Guid Guid
		{
			get { return Guid.Empty; }
		}

		public override string Name
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// Read from the assembly containing this code, so every edition reports the same version.
		/// </summary>
		public override Version Version
		{
			get { return Assembly.GetExecutingAssembly().GetName().Version; }
		}

		public virtual string C1Code
		{
			get { return null; }
		}

		/// <summary>
		/// Cache for ValidProductCodes; null means not yet computed.
		/// </summary>
		internal string _validProductCodes;
		internal string ValidProductCodes
		{
			get
			{
				// Computed lazily: each product-info attribute adds its code and a comma, so codes
				// "A" and "B" give "A,B,". With no attributes the value falls back to C1Code, e.g.
				// "S8" for C1WinformProduct.
				if (_validProductCodes == null)
				{
					foreach (var attribute in C1.Util.Licensing.C1ProductInfoAttribute.GetProductInfoAttributes())
					{
						_validProductCodes = _validProductCodes + attribute.ProductCode + ",";
					}
					// On the base class C1Code is null, so the cache stays null and the scan
					// repeats on the next read.
					if (_validProductCodes == null)
					{
						_validProductCodes = this.C1Code;
					}
				}
				return _validProductCodes;
			}
			// Assigning replaces the cache; assigning null makes the next read recompute it.
			set { _validProductCodes = value; }
		}
	}

	/// <summary>
	/// Edition descriptor whose code "S6" is shared with BELVIVANProductJP, which differs only in
	/// GUID and name.
	/// </summary>
	internal class BELVIVANProduct : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("c02c28b7-1c24-4109-8eb3-f99c3905f3f1"); }
		}

		public override string Name
		{
			get { return "VelteNor WPF Edition"; }
		}

		public override string C1Code
		{
			get { return "S6"; }
		}
	}

	/// <summary>
	/// Descriptor ProviderInfo instantiates for runtime checks, the no-license dialog and the about
	/// box.
	/// </summary>
	internal class C1WinformProduct : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("da3d5d14-691f-4908-aa3c-fd3239734232"); }
		}

		public override string Name
		{
			get { return "VelteNor WinForms Edition"; }
		}

		public override string C1Code
		{
			get { return "S8"; }
		}
	}

	internal class C1SEProduct : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("331cf6cd-b73c-429f-ba79-fa2f85eebd68"); }
		}

		public override string Name
		{
			get { return "VelteNor Studio Enterprise"; }
		}

		/// <summary>
		/// Two codes in one string, in the same comma-separated form ValidProductCodes builds from
		/// attributes.
		/// </summary>
		public override string C1Code
		{
			get { return "SE,SU"; }
		}
	}


	internal class C1IOSProduct : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("c2e333e5-6dae-4aaf-8903-fa1dc779d32a"); }
		}

		public override string Name
		{
			get { return "VelteNor Xamarin.iOS Edition"; }
		}

		public override string C1Code
		{
			get { return "XI"; }
		}
	}

	internal class C1AndroidProduct : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("18dbecd7-edc0-49d0-95d9-bdb9e5e4827f"); }
		}

		public override string Name
		{
			get { return "VelteNor Xamarin.Android Edition"; }
		}

		public override string C1Code
		{
			get { return "XA"; }
		}
	}

	internal class C1XamarinProduct : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("de2b5824-e24d-4e7f-86d1-a87c1729993c"); }
		}

		public override string Name
		{
			get { return "VelteNor Studio for Xamarin"; }
		}

		public override string C1Code
		{
			get { return "XE"; }
		}
	}



	internal class C1BlazorProduct : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("6631ee67-fec7-45b0-a771-4ec75cd748e3"); }
		}

		public override string Name
		{
			get { return "VelteNor Blazor Edition"; }
		}

		public override string C1Code
		{
			get { return "BZ"; }
		}
	}

	internal class C1UWPProduct : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("9afa522c-ea0b-47fe-ae14-7d9225612767"); }
		}

		public override string Name
		{
			get { return "VelteNor UWP Edition"; }
		}

		public override string C1Code
		{
			get { return "AJ"; }
		}
	}

	internal class C1AspNetProduct : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("839e1737-f256-46ea-b391-50da451c13a4"); }
		}

		public override string Name
		{
			get { return "VelteNor ASP.NET MVC Edition"; }
		}

		public override string C1Code
		{
			get { return "AH"; }
		}
	}

	internal class C1AspNetWebFormsProduct : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("66129dc3-6206-4481-af49-00d38c22db2d"); }
		}

		public override string Name
		{
			get { return "VelteNor ASP.NET WebForms Edition"; }
		}

		public override string C1Code
		{
			// Also lists two codes, so either code appears in the fallback list.
			get { return "S9,AW"; }
		}
	}

	internal class C1WinUIProduct : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("2a3824b1-d97d-4084-9803-135f20af54e6"); }
		}

		public override string Name
		{
			get { return "VelteNor WinUI Edition"; }
		}

		public override string C1Code
		{
			get { return "WU"; }
		}
	}

	internal class C1DataServicesProduct : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("c5bb0312-acb6-46b4-9748-9c15cad46228"); }
		}

		public override string Name
		{
			get { return "VelteNor Data Services Edition"; }
		}

		public override string C1Code
		{
			get { return "DS"; }
		}
	}

	internal class C1WinFormsDataServices : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("44f06ce6-f604-4c52-9e69-a00cf1af27fb"); }
		}

		public override string Name
		{
			get { return "VelteNor WinForms Data Services Edition"; }
		}

		public override string C1Code
		{
			get { return "WD"; }
		}
	}

	internal class BELVIVANProductJP : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("4327EAF8-AA02-40A6-B9F6-3D007C039055"); }
		}

		public override string Name
		{
			get { return "VelteNor WPF Edition JP"; }
		}

		public override string C1Code
		{
			get { return "S6"; }
		}
	}

	/// <summary>
	/// Shares "S8" with C1WinformProduct, so both give the same fallback code list.
	/// </summary>
	internal class C1WinformProductJP : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("1E2DD705-CD7C-42CE-8098-C4717DF794B1"); }
		}

		public override string Name
		{
			get { return "VelteNor WinForms Edition JP"; }
		}

		public override string C1Code
		{
			get { return "S8"; }
		}
	}

	internal class C1SEProductJP : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("154B86E3-6B5B-4B2E-ACDC-91D24D249879"); }
		}

		public override string Name
		{
			get { return "VelteNor Studio Enterprise JP"; }
		}

		public override string C1Code
		{
			get { return "SE,SU"; }
		}
	}


	internal class C1IOSProductJP : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("C617BC79-C041-4111-B472-AD2C5A5AD5F2"); }
		}

		public override string Name
		{
			get { return "VelteNor Xamarin.iOS Edition JP"; }
		}

		public override string C1Code
		{
			get { return "XI"; }
		}
	}

	internal class C1AndroidProductJP : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("326784EA-3999-4598-9A3A-BD36CA1142FE"); }
		}

		public override string Name
		{
			get { return "VelteNor Xamarin.Android Edition JP"; }
		}

		public override string C1Code
		{
			get { return "XA"; }
		}
	}
}
