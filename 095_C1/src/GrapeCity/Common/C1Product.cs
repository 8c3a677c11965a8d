/*
 * Describes licensable products for the licensing layer. A base class derived from Product reports
 * an empty Guid, an empty name and the running assembly's version, and one subclass per product
 * overrides the Guid, the display name and a short code string. The base class also builds
 * ValidProductCodes, a comma-joined list of codes taken from product-info attributes, and falls
 * back to the subclass's own code when no attribute is found. Subclasses differ only in their
 * constants. Each class with a JP suffix repeats the code of a matching class but has its own Guid
 * and name. The cached code list is the only state kept.
 */
using System;
using C1.Util.Licensing;
using System.Reflection;

namespace GrapeCity.Common
{
  /// <summary>
  /// Base values are empty or null; each subclass below replaces Guid, Name and C1Code, but none
  /// replaces Version.
  /// </summary>
  internal class C1Product : Product
  {
    public override Guid Guid
    {
      // Returns Guid.Empty; every subclass in this file overrides it with a fixed, distinct value.
      get { return Guid.Empty; }
    }

    public override string Name
    {
      get { return string.Empty;}
    }

    public override Version Version
    {
      get {
        // GetExecutingAssembly resolves to the assembly holding this code, so every subclass
        // reports that same assembly version.
        return Assembly.GetExecutingAssembly().GetName().Version;
      }        
    }

    public virtual string C1Code {
      // Null here means there is no fallback code, so ValidProductCodes stays null when no
      // attribute supplies one.
      get { return null; }
    }

    /// <summary>
    /// Cache for ValidProductCodes; null means not yet computed, so a null result is computed again
    /// on every read.
    /// </summary>
    internal string _validProductCodes = null;
    internal string ValidProductCodes {
      get {
        if (_validProductCodes == null) {
          // GetProductInfoAttributes is static and the loop does not read this, so the
          // attribute-built list is the same for every subclass; only the fallback depends on the
          // subclass.
          foreach (C1ProductInfoAttribute attr in C1ProductInfoAttribute.GetProductInfoAttributes()) {
            // Each code gets a trailing comma, so codes "A" and "B" give "A,B,"; the first append
            // works on null because string concatenation treats null as empty.
            _validProductCodes += attr.ProductCode + ",";
          }
          // Still null only when the loop ran zero times; the fallback is then the subclass's
          // code, such as "SE,SU", which has no trailing comma, unlike the attribute-built list.
          if (_validProductCodes == null) {
            _validProductCodes = this.C1Code;
          }
        }
        return _validProductCodes;
      }
      set {
        // Assigning replaces the cached list directly, and assigning null makes the next read
        // rebuild it.
        _validProductCodes = value;
      }
    }

  }

  // S6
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

    public override string C1Code { get { return "S6"; } }
  }

  // S8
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

    public override string C1Code { get { return "S8"; } }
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
    /// Two codes in one comma-separated string with no spaces; the base getter returns this string
    /// as is when no attribute is found.
    /// </summary>
    public override string C1Code { get { return "SE,SU"; } }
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

    public override string C1Code { get { return "XI"; } }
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

    public override string C1Code { get { return "XA"; } }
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

    public override string C1Code { get { return "XE"; } }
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

    public override string C1Code { get { return "BZ"; } }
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

    public override string C1Code { get { return "AJ"; } }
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

    public override string C1Code { get { return "AH"; } }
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

    /// <summary>
    /// Another two-code entry, in the same comma-separated form as C1SEProduct.
    /// </summary>
    public override string C1Code { get { return "S9,AW"; } }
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

    public override string C1Code { get { return "WU"; } }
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

    public override string C1Code { get { return "DS"; } }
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

    public override string C1Code { get { return "WD"; } }
  }

  /// <summary>
  /// Same code as BELVIVANProduct; only Guid and Name differ between the two.
  /// </summary>
  internal class BELVIVANProductJP : C1Product
  {
    public override System.Guid Guid
    {
      // Guid parsing ignores the case of hex digits, so upper-case and lower-case strings here are
      // read the same way.
      get { return new System.Guid("4327EAF8-AA02-40A6-B9F6-3D007C039055"); }
    }

    public override string Name
    {
      get { return "VelteNor WPF Edition JP"; }
    }

    public override string C1Code { get { return "S6"; } }
  }

  internal class C1WinformProductJP : C1Product
  {
    public override System.Guid Guid
    {
      get { return new System.Guid("1E2DD705-CD7C-42CE-8098-C4717DF794B1"); }
    }

    public override string Name
    {
      get { return "VelteNor WinForms Edition JP"; }
    }

    public override string C1Code { get { return "S8"; } }
  }

  internal class C1SEProductJP : C1Product
  {
    public override System.Guid Guid
    {
      get { return new System.Guid("154B86E3-6B5B-4B2E-ACDC-91D24D249879"); }
    }

    public override string Name
    {
      get { return "VelteNor Studio Enterprise JP"; }
    }

    public override string C1Code { get { return "SE,SU"; } }
  }

  internal class C1IOSProductJP : C1Product
  {
    public override System.Guid Guid
    {
      get { return new System.Guid("C617BC79-C041-4111-B472-AD2C5A5AD5F2"); }
    }

    public override string Name
    {
      get { return "VelteNor Xamarin.iOS Edition JP"; }
    }

    public override string C1Code { get { return "XI"; } }
  }

  internal class C1AndroidProductJP : C1Product
  {
    public override System.Guid Guid
    {
      get { return new System.Guid("326784EA-3999-4598-9A3A-BD36CA1142FE"); }
    }

    public override string Name
    {
      get { return "VelteNor Xamarin.Android Edition JP"; }
    }

    public override string C1Code { get { return "XA"; } }
  }

  internal class C1XamarinProductJP : C1Product
  {
    public override System.Guid Guid
    {
      get { return new System.Guid("EB58417C-27BB-4F62-ACFA-4D36582D2D0C"); }
    }

    public override string Name
    {
      get { return "VelteNor Studio for Xamarin JP"; }
    }

    public override string C1Code { get { return "XE"; } }
  }

  internal class C1BlazorProductJP : C1Product
  {
    public override System.Guid Guid
    {
      get { return new System.Guid("24D9C311-5D6C-4BA1-81E7-7F86B9495596"); }
    }

    public override string Name
    {
      get { return "VelteNor Blazor Edition JP"; }
    }

    public override string C1Code { get { return "BZ"; } }
  }

  internal class C1UWPProductJP : C1Product
  {
    public override System.Guid Guid
    {
      get { return new System.Guid("EAAD5427-BBD9-4D82-801F-6F37FB4AF9FE"); }
    }

    public override string Name
    {
      get { return "VelteNor UWP Edition JP"; }
    }

    public override string C1Code { get { return "AJ"; } }
  }

  internal class C1AspNetProductJP : C1Product
  {
    public override System.Guid Guid
    {
      get { return new System.Guid("B78FAC6C-CC85-4A78-A08F-FF3556EDFA97"); }
    }

    public override string Name
    {
      get { return "VelteNor ASP.NET MVC Edition JP"; }
    }

    public override string C1Code { get { return "AH"; } }
  }

  internal class C1WinUIProductJP : C1Product
  {
    public override System.Guid Guid
    {
      get { return new System.Guid("7f8926f2-7304-4284-8fe2-b0c0874bdd6b"); }
    }

    public override string Name
    {
      get { return "VelteNor WinUI Edition JP"; }
    }

    public override string C1Code { get { return "WU"; } }
  }

  internal class C1AspNetWebFormsProductJP : C1Product
  {
    public override System.Guid Guid
    {
      get { return new System.Guid("b874b8f2-1dae-4095-9c10-a4494c370216"); }
    }

    public override string Name
    {
      get { return "VelteNor ASP.NET Web Forms Edition JP"; }
    }

    public override string C1Code { get { return "S9,AW"; } }
  }
}
