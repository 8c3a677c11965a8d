/*
 * Defines the concrete product types, each with a fixed Guid, display name and C1Code string of
 * comma-separated product codes. Equality and hashing come from the Guid in the Product base, so
 * paired JP and non-JP types stay distinct even though their codes match. The license provider
 * splits C1Code on commas and accepts a license when any piece equals a product code from the
 * assembly's attributes.
 */
using System;
using System.Resources;
using System.Security;
using System.Security.Permissions;
using GrapeCity.Common.Resources;

namespace GrapeCity.Common
{
  internal class BELVIVANProduct : C1Product
  {
    public override Guid Guid
    {
      // A new Guid is parsed on each call, but the value is constant, so Equals and GetHashCode
      // give the same result every time.
      get { return new Guid("c02c28b7-1c24-4109-8eb3-f99c3905f3f1"); }
    }

    public override string Name
    {
      get { return "VelteNor WPF Edition"; }
    }

    // ProductCode
    public override string C1Code
    {
      get { return "S6"; }
    }
  }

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

    // ProductCode
    public override string C1Code
    {
      get { return "S8"; }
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

    // ProductCode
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

    // ProductCode
    public override string C1Code
    {
      // A license for this product matches when the assembly's attributes list either S9 or AW.
      get { return "S9,AW"; }
    }
  }

  /// <summary>
  /// This type is absent from the provider's studio list, so it enters the product list only
  /// through the scan of C1Product subclasses.
  /// </summary>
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

    // ProductCode
    public override string C1Code
    {
      get { return "WU"; }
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

    // ProductCode
    public override string C1Code
    {
      get { return "SE,SU"; }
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

    // ProductCode
    public override string C1Code
    {
      get { return "WD"; }
    }
  }

  /// <summary>
  /// Shares C1Code "S6" with the non-JP type but has its own Guid, so the two compare unequal and
  /// hash differently.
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

    // ProductCode
    public override string C1Code
    {
      get { return "S6"; }
    }
  }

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

    // ProductCode
    public override string C1Code
    {
      get { return "S8"; }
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

    // ProductCode
    public override string C1Code
    {
      get { return "AH"; }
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

    // ProductCode
    public override string C1Code
    {
      get { return "S9,AW"; }
    }
  }

  /// <summary>
  /// Like the non-JP WinUI type, this one reaches the provider's product list only through the
  /// subclass scan.
  /// </summary>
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

    // ProductCode
    public override string C1Code
    {
      get { return "WU"; }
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

    // ProductCode
    public override string C1Code
    {
      // Matches on either SE or SU, the same codes as the non-JP Studio type, which is
      // distinguished from it only by Guid.
      get { return "SE,SU"; }
    }
  }
}
