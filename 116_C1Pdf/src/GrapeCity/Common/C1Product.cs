/*
 * Defines the product descriptions passed to license queries. The base C1Product supplies an empty
 * identity, this assembly's version and the ValidProductCodes list, and each subclass overrides
 * the Guid, the display name and C1Code. ValidProductCodes prefers the codes from product info
 * attributes on this assembly and falls back to the subclass's C1Code, so the codes the license
 * manager receives depend on both. The JP classes repeat the codes of their counterparts under
 * their own Guids and names.
 */
using System;
using System.Reflection;
using C1.Util.Licensing;

namespace GrapeCity.Common
{
    /// <summary>
    /// Product for VelteNor .NET FX
    /// </summary>
    internal class C1Product : Product
    {
        /// <summary>
        /// Cache behind ValidProductCodes; null means not yet computed, and it is internal so it
        /// can be read or set directly.
        /// </summary>
        internal string _validProductCodes;
        public override Guid Guid
        {
            // An empty Guid for the base class; every concrete product overrides it.
            get { return Guid.Empty; }
        }

        public override string Name
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Taken from the assembly that contains this code, so every product class reports the same
        /// version.
        /// </summary>
        public override Version Version
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        /// <summary>
        /// Comma-separated code list used only when this assembly has no product info attributes;
        /// null in the base class.
        /// </summary>
        public virtual string C1Code
        {
            get { return null; }
        }

        internal string ValidProductCodes
        {
            get
            {
                // Computed lazily; a null result, from no attributes and no C1Code, is recomputed
                // on every get.
                if (_validProductCodes == null)
                {
                    // Attributes come from this assembly, not from the subclass, so every product
                    // class here gets the same list whenever any attributes exist.
                    var attrs = C1ProductInfoAttribute.GetProductInfoAttributes();
                    foreach (var attr in attrs)
                    {
                        // Each code is followed by a comma, e.g. codes A and B give "A,B,";
                        // appending to null works because string concatenation treats null as
                        // empty.
                        _validProductCodes += (attr.ProductCode + ",");
                    }
                    // Still null only when the attribute array was empty.
                    if (_validProductCodes == null)
                    {
                        _validProductCodes = C1Code;
                    }
                }
                return _validProductCodes;
            }
            // Assigning null makes the next get recompute the list.
            set { _validProductCodes = value; }
        }
    }

    /// <summary>
    /// Product for VelteNor WPF FX
    /// </summary>
    internal class BELVIVANProduct : C1Product
    {
        /// <summary>
        /// Parsed once per process; several classes below build their Guid on every get instead,
        /// which yields an equal value.
        /// </summary>
        private static readonly Guid _guid = new Guid("c02c28b7-1c24-4109-8eb3-f99c3905f3f1");
        public override Guid Guid
        {
            get { return _guid; }
        }

        public override string Name
        {
            get { return "VelteNor WPF Edition"; }
        }

        /// <summary>
        /// Fallback codes for this edition, replaced by attribute codes whenever this assembly has
        /// any.
        /// </summary>
        public override string C1Code
        {
            get { return "S6"; }
        }
    }

    /// <summary>
    /// Product for VelteNor Winform FX
    /// </summary>
    internal class C1WinformProduct : C1Product
    {
        private static readonly Guid _guid = new Guid("da3d5d14-691f-4908-aa3c-fd3239734232");
        public override Guid Guid
        {
            get { return _guid; }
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

    /// <summary>
    /// Product for VelteNor Studio Enterprise
    /// </summary>
    internal class C1SEProduct : C1Product
    {
        private static readonly Guid _guid = new Guid("331cf6cd-b73c-429f-ba79-fa2f85eebd68");
        public override Guid Guid
        {
            get { return _guid; }
        }

        public override string Name
        {
            get { return "VelteNor Studio Enterprise"; }
        }

        public override string C1Code
        {
            // Two codes in one comma-separated string, the same format ValidProductCodes builds
            // from attributes.
            get { return "SE,SU"; }
        }
    }

    internal class C1IOSProduct : C1Product
    {
        public override Guid Guid
        {
            // A new Guid is parsed from the string on each access; results compare equal, so
            // callers see the same identity each time.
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
            get
            {
                return new Guid("9afa522c-ea0b-47fe-ae14-7d9225612767");
            }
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
            get
            {
                return new Guid("839e1737-f256-46ea-b391-50da451c13a4");
            }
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
            get
            {
                return new Guid("66129dc3-6206-4481-af49-00d38c22db2d");
            }
        }

        public override string Name
        {
            get { return "VelteNor ASP.NET WebForms Edition"; }
        }

        public override string C1Code
        {
            // Also two codes, read by ValidProductCodes only in the fallback case.
            get { return "S9,AW"; }
        }
    }

    internal class C1WinUIProduct : C1Product
    {
        public override Guid Guid
        {
            get
            {
                return new Guid("2a3824b1-d97d-4084-9803-135f20af54e6");
            }
        }

        public override string Name
        {
            get
            {
                return "VelteNor WinUI Edition";
            }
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
            get
            {
                return new Guid("c5bb0312-acb6-46b4-9748-9c15cad46228");
            }
        }

        public override string Name
        {
            get
            {
                return "VelteNor Data Services Edition";
            }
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
            get
            {
                return new Guid("44f06ce6-f604-4c52-9e69-a00cf1af27fb");
            }
        }

        public override string Name
        {
            get
            {
                return "VelteNor WinForms Data Services Edition";
            }
        }

        public override string C1Code
        {
            get { return "WD"; }
        }
    }

    #region JP
    /// <summary>
    /// Product for VelteNor WPF FX
    /// </summary>
    internal class BELVIVANProductJP : C1Product
    {
        /// <summary>
        /// JP classes have their own Guids and names, but their C1Code equals that of the matching
        /// non-JP class, so their fallback codes are identical.
        /// </summary>
        private static readonly Guid _guid = new Guid("4327EAF8-AA02-40A6-B9F6-3D007C039055");
        public override Guid Guid
        {
            get { return _guid; }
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
    /// Product for VelteNor Winform FX
    /// </summary>
    internal class C1WinformProductJP : C1Product
    {
        private static readonly Guid _guid = new Guid("1E2DD705-CD7C-42CE-8098-C4717DF794B1");
        public override Guid Guid
        {
            get { return _guid; }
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

    /// <summary>
    /// Product for VelteNor Studio Enterprise
    /// </summary>
    internal class C1SEProductJP : C1Product
    {
        private static readonly Guid _guid = new Guid("154B86E3-6B5B-4B2E-ACDC-91D24D249879");
        public override Guid Guid
        {
            get { return _guid; }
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

    internal class C1XamarinProductJP : C1Product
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

    internal class C1UWPProductJP : C1Product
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

    internal class C1AspNetProductJP : C1Product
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

    internal class C1WinUIProductJP : C1Product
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

    #endregion
}
