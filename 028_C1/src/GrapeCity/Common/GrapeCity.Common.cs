/*
 * Describes the products the licensing code checks against, and supplies two license-data wrappers
 * for the failure cases. C1Product gives an empty identity, the executing assembly's version, and
 * a ValidProductCodes string. That string is built once from the C1ProductInfoAttribute entries on
 * the assembly; if there are none, it falls back to the subclass's C1Code. Each derived class
 * fixes a Guid, a display name and one code or a comma-separated list of codes. The JP variants
 * share codes with their counterparts but carry their own Guids. ExLicenseData wraps a real
 * license and makes it report expired and invalid, while ExNoLicenseData stands in when no license
 * exists at all.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Reflection;
using System.Resources;
using System.Security.Cryptography;
using System.ComponentModel.Design.Serialization;
using C1.Util.Licensing;
using System.Windows.Forms.VisualStyles;
using System.Runtime.InteropServices;
using GrapeCity.Common.Resources;
using System.Xml.Serialization;
using System.Drawing.Drawing2D;
using System.Collections.Concurrent;
using static GrapeCity.Common.C1GCLicenseManager;
using System.Runtime.Versioning;
using System.Security;
using Microsoft.Win32;

namespace GrapeCity.Common
{
	/// <summary>
	/// Base descriptor with an empty Guid and name; concrete products override these together with
	/// C1Code.
	/// </summary>
	internal class C1Product : Product
	{
		public override Guid Guid
		{
			get
            {
                return Guid.Empty;
            }
		}

		public override string Name
		{
            get
            {
                return string.Empty;
            }
		}

		public override Version Version
		{
			get
			{
                // The version comes from the assembly running this code, so every subclass reports
                // the same version.
                return Assembly.GetExecutingAssembly().GetName().Version;
            }
        }

		/// <summary>
		/// Null in the base class; subclasses return either a single code or a comma-separated list
		/// such as "SE,SU".
		/// </summary>
		public virtual string C1Code
		{
            get 
            { 
                return null; 
            }
        }

        /// <summary>
        /// Cache for ValidProductCodes; null means it has not been computed yet, or that nothing
        /// was found.
        /// </summary>
        internal string _validProductCodes;
        /// <summary>
        /// Worked example: assembly attributes with codes "S8" and "WD" produce "S8,WD,", trailing
        /// comma included, because null + "S8" + "," gives "S8,". If there are no attributes,
        /// C1Code is used instead. If that is null too, the cache stays null and is rebuilt on the
        /// next read.
        /// </summary>
        internal string ValidProductCodes 
        {
            get
            {
                if (_validProductCodes == null)
                {
                    foreach (var piAttr in C1.Util.Licensing.C1ProductInfoAttribute.GetProductInfoAttributes())
                        _validProductCodes = _validProductCodes + piAttr.ProductCode + ",";
                    // Still null here only when the assembly carried no product-info attribute.
                    if (_validProductCodes == null)
                    {
                        _validProductCodes = C1Code;
                    }
                }
                return _validProductCodes;
            }
            // Assigning replaces the cache, so later reads skip the attribute scan.
            set { _validProductCodes = value; } 
        }
	}
}

namespace GrapeCity.Common
{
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
}

namespace GrapeCity.Common
{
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
}

namespace GrapeCity.Common
{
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

		public override string C1Code
		{
            // Two codes in the same comma-separated form that ValidProductCodes produces.
            get { return "SE,SU"; }
		}
	}
}

namespace GrapeCity.Common
{
	internal class C1IOSProduct: C1Product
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
}

namespace GrapeCity.Common
{
	internal class C1AndroidProduct: C1Product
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
}

namespace GrapeCity.Common
{
	internal class C1XamarinProduct: C1Product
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
}

namespace GrapeCity.Common
{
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
}

namespace GrapeCity.Common
{
	internal class C1UWPProduct: C1Product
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
}

namespace GrapeCity.Common
{
	internal class C1AspNetProduct: C1Product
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
}

namespace GrapeCity.Common
{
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
            // Two accepted codes, comma-separated like the enterprise product.
            get { return "S9,AW"; }
        }
    }
}

namespace GrapeCity.Common
{
	internal class C1WinUIProduct: C1Product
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
}

namespace GrapeCity.Common
{
	internal class C1DataServicesProduct: C1Product
	{
		public override Guid Guid
		{
            get { return new Guid("c5bb0312-acb6-46b4-9748-9c15cad46228");}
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
}

namespace GrapeCity.Common
{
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
}

namespace GrapeCity.Common
{
    /// <summary>
    /// Same code as the non-JP WPF product; only the Guid and name tell the two apart.
    /// </summary>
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
}

namespace GrapeCity.Common
{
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
}

namespace GrapeCity.Common
{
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
}

namespace GrapeCity.Common
{
	internal class C1IOSProductJP: C1Product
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
}

namespace GrapeCity.Common
{
	internal class C1AndroidProductJP: C1Product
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

namespace GrapeCity.Common
{
	internal class C1XamarinProductJP: C1Product
	{
		public override Guid Guid
		{
            get { return new Guid("EB58417C-27BB-4F62-ACFA-4D36582D2D0C"); }
        }

		public override string Name
		{
            get { return "VelteNor Studio for Xamarin JP"; }
		}

		public override string C1Code
		{
			get { return "XE"; }
		}
	}
}

namespace GrapeCity.Common
{
    internal class C1BlazorProductJP : C1Product
    {
        public override Guid Guid
        {
            get { return new Guid("24D9C311-5D6C-4BA1-81E7-7F86B9495596"); }
        }

        public override string Name
        {
            get { return "VelteNor Blazor Edition JP"; }
        }

        public override string C1Code
        {
            get { return "BZ"; }
        }
    }
}

namespace GrapeCity.Common
{
	internal class C1UWPProductJP: C1Product
	{
		public override Guid Guid
		{
            get { return new Guid("EAAD5427-BBD9-4D82-801F-6F37FB4AF9FE"); }
        }

		public override string Name
		{
            get { return "VelteNor UWP Edition JP"; }
		}

		public override string C1Code
		{
			get { return "AJ"; }
        }
    }
}

namespace GrapeCity.Common
{
	internal class C1AspNetProductJP: C1Product
	{
		public override Guid Guid
		{
            get { return new Guid("B78FAC6C-CC85-4A78-A08F-FF3556EDFA97"); }
		}

		public override string Name
		{
            get { return "VelteNor ASP.NET MVC Edition JP"; }
		}

		public override string C1Code
		{
			get { return "AH"; }
        }
    }
}

namespace GrapeCity.Common
{
	internal class C1WinUIProductJP: C1Product
	{
		public override Guid Guid
		{
            get { return new Guid("7f8926f2-7304-4284-8fe2-b0c0874bdd6b"); }
		}

		public override string Name
		{
            get { return "VelteNor WinUI Edition JP"; }
		}

		public override string C1Code
		{
			get { return "WU"; }
		}
    }
}

namespace GrapeCity.Common
{
    internal class C1AspNetWebFormsProductJP : C1Product
    {
        public override Guid Guid
        {
            get { return new Guid("b874b8f2-1dae-4095-9c10-a4494c370216"); }
        }

        public override string Name
        {
            get { return "VelteNor ASP.NET Web Forms Edition JP"; }
        }

        public override string C1Code
        {
            get { return "S9,AW"; }
        }
    }
}

namespace GrapeCity.Common
{
    /// <summary>
    /// Decorator that keeps the wrapped license's details but always presents it as an expired,
    /// invalid, non-trial license.
    /// </summary>
    internal sealed class ExLicenseData<T> : ILicenseData<T>
        where T : Product, new()
    {
        /// <summary>
        /// Wrapped license; every member not forced below reads through to it.
        /// </summary>
        ILicenseData<T> licData;

        public ExLicenseData(ILicenseData<T> licenseData)
        {
            licData = licenseData;
        }

        #region ILicenseData implementation

        public T Product
        {
            get { return licData.Product; }
        }

        public ActivationState State
        {
            // Fixed regardless of the wrapped license's real state.
            get { return ActivationState.ProductExpired; }
        }

        public string LicenseText
        {
            get { return "Product License, Expired"; }
        }

        public bool Trial
        {
            get { return false; }
        }

        public string Edition
        {
            get { return licData.Edition; }
        }

        public string Features
        {
            get { return licData.Features; }
        }

        public string Domains
        {
            get { return licData.Domains; }
        }

        public string SerialKey
        {
            get { return licData.SerialKey; }
        }

        public string MachineName
        {
            get { return licData.MachineName; }
        }

        public bool IsRuntime
        {
            get { return licData.IsRuntime; }
        }

        public bool ShouldNag
        {
            get { return licData.ShouldNag; }
            // The setter writes through, so the nag flag is shared with the wrapped license.
            set { licData.ShouldNag = value; }
        }

        public bool IsValid
        {
            // Always invalid, matching the forced expired state.
            get { return false; }
        }

        public DateTime BaseDate
        {
            get { return licData.BaseDate; }
        }

        public int GetLeftDays()
        {
            return licData.GetLeftDays();
        }

        /// <summary>
        /// Runs the wrapped verification first, so any work it does still happens, then replaces
        /// both outputs with the forced expired values.
        /// </summary>
        public void VerifyLicense(out ActivationState state, out string licenseText)
        {
            licData.VerifyLicense(out state, out licenseText);

            state = State;
            licenseText = LicenseText;
        }

        #endregion ILicenseData implementation
    }
}

namespace GrapeCity.Common
{
    /// <summary>
    /// Placeholder license for when no license could be found; every query returns an empty or
    /// negative answer.
    /// </summary>
    internal sealed class ExNoLicenseData<T> : ILicenseData<T>
        where T : Product, new()
    {
        T product;
        /// <summary>
        /// Stored from the constructor; the IsRuntime property below does not read it.
        /// </summary>
        bool isRuntime;

        public ExNoLicenseData(T prod, bool runtime = false)
        {
            product = prod;
            isRuntime = runtime;
        }

        public T Product
        {
            get { return product; }
        }

        public ActivationState State
        {
            get { return ActivationState.NoLicense; }
        }

        public string LicenseText
        {
            get { return "No License"; }
        }

        public bool Trial
        {
            get { return false; }
        }

        public string Edition
        {
            get { return null; }
        }

        public string Features
        {
            get { return null; }
        }

        public string Domains
        {
            get { return null; }
        }

        public string SerialKey
        {
            get { return null; }
        }

        public string MachineName
        {
            get { return null; }
        }

        public bool IsRuntime
        {
            get { return false; }
        }

        public bool ShouldNag
        {
            get { return true; }
            // Assignments are ignored, so ShouldNag stays true.
            set { }
        }

        public bool IsValid
        {
            get { return false; }
        }

        public DateTime BaseDate
        {
            // DateTime.MinValue marks the absence of a base date.
            get { return DateTime.MinValue; }
        }

        public int GetLeftDays()
        {
            // Zero days left when there is no license.
            return 0;
        }

        public void VerifyLicense(out ActivationState state, out string licenseText)
        {
            state = State;
            licenseText = LicenseText;
        }
    }
}
