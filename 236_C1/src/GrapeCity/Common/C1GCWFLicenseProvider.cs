/*
 * Picks the license record for a component from the per-product license managers and adapts the
 * base WinForms provider to it. The constructor reads the assembly's product-info attributes into
 * c1Prods and, under a ja-JP UI culture, points license resources at the Japanese set.
 * GetDesignTimeLicenseCore and GetRuntimeLicenseCore both go through GetValidLicenseData, which
 * reads GcLicenseManager<T> for every product type by reflection, filters with IsValidLicense and
 * stores the result in _licenseData. GetLicensedProduct, GetTrialDaysRemaining and
 * ShowLicenseDialog read that stored record, so they see data only after a license lookup has run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Security;
using System.Security.Permissions;
using GrapeCity.Common.Resources;

using C1.Util.Licensing;

namespace GrapeCity.Common
{
  internal sealed class C1GCWFLicenseProvider : WinFormLicenseProvider<C1Product>
  {
    private ILicenseData<C1Product> _licenseData;
    static string resourceBase = null;


    public C1GCWFLicenseProvider()
    {
      // The attributes carry the product codes this assembly accepts, and IsValidLicense matches a
      // license's codes against them.
      c1Prods = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(C1ProductInfoAttribute)) as C1ProductInfoAttribute[];
      // Can't use static constructor since it may cause problem in .NET3.5's CompilerServices.GeneratedCodeAttribute.
      if (resourceBase == null && System.Globalization.CultureInfo.CurrentUICulture.Name == "ja-JP")
      {
        // Replaces the static ResourceManager and Culture of LicenseResource, so later lookups
        // through LicenseResource in this process use the Japanese resources.
        GrapeCity.Common.Resources.LicenseResource.ResourceManager = new System.Resources.ResourceManager("GrapeCity.Common.Resources.ja.LicenseResource", System.Reflection.Assembly.GetExecutingAssembly());
        GrapeCity.Common.Resources.LicenseResource.Culture = new System.Globalization.CultureInfo("ja");
      }
    }

    internal delegate void DisplayAboutBox();

    internal void SetAboutBox(DisplayAboutBox aboutBox)
    {
      this.displayAboutBox = aboutBox;
    }

    protected override bool HasAboutBox()
    {
      return this.displayAboutBox != null;
    }

    protected override void ShowAboutBox()
    {
      if (this.displayAboutBox != null)
      {
        this.displayAboutBox();
      }
    }

    internal void ShowLicenseDialog(object instance)
    {
      // Shows the dialog again for the record chosen by the last lookup, and does nothing if no
      // lookup has run or none was found.
      if (_licenseData != null)
      {
        base.ShowLicenseDialogCore(_licenseData.Product, _licenseData.State, _licenseData, instance);
      }
    }

    protected override bool ShouldShowLicenseDialog(C1Product product, ActivationState state,
      ILicenseData<C1Product> licenseData, object instance)
    {
      var ret = base.ShouldShowLicenseDialog(product, state, licenseData, instance);
      // Repeats are suppressed through the string intern pool, which acts as a process-wide set.
      // The key joins today's tick count, the product hash (taken from its Guid) and the runtime
      // flag hashed as 1 or 0, for example "<ticks>123451". The first call with that key interns
      // it and keeps the dialog. A later call on the same day, for the same product and mode,
      // finds the key interned and returns false.
      if (ret)
      {
        // once only between 24hour/product/is-runtime status.
        string interned = String.Concat(DateTime.Today.Ticks.ToString(), product.GetHashCode().ToString(), licenseData.IsRuntime.GetHashCode().ToString());
        if (string.IsInterned(interned) == null)
        {
          string.Intern(interned);
        }
        else
        {
          ret = false;
        }
      }
      return ret;
    }
    internal C1Product GetLicensedProduct()
    {
      return _licenseData?.Product;
    }

    internal int GetTrialDaysRemaining()
    {
      // Returns 0 unless the stored record is an active trial. _licenseData is dereferenced
      // directly, so a lookup must have stored a record first.
      if (_licenseData.State != ActivationState.TrialActivated)
      {
        return 0;
      }

      return _licenseData.GetLeftDays();
    }

    protected override bool VerifyDesignTimeEnvironment()
    {
      return C1LicenseUsageMode.IsDesignTime;
    }

    protected override ILicenseData<C1Product> GetNoLicenseData()
    {
      return new ExNoLicenseData<C1Product>(new C1WinformProduct());
    }

    private bool IsValidLicense(ILicenseData<C1Product> licenseData)
    {
      // A record passes only when it has an edition, is product- or trial-activated, and one of
      // its comma-separated product codes equals a code in c1Prods. After that, trial records and
      // editions containing "Trial" pass outright, and editions starting with "v" go through a
      // version check.
      bool valid = false;
      // Early Trial or Limited license
      if (!String.IsNullOrEmpty(licenseData.Edition))
      {
        var state = licenseData.State;
        if (state == ActivationState.ProductActivated || state == ActivationState.TrialActivated)
        {
          if (!c1Prods.Any(p => licenseData.Product.C1Code.Split(',').Contains(p.ProductCode)))
            return false;
          string edition = licenseData.Edition;
          if (licenseData.Trial || edition.IndexOf("Trial", StringComparison.OrdinalIgnoreCase) > -1)
          {
            valid = true; // Valid TrialCode
          }
          else if (edition.StartsWith("v", StringComparison.OrdinalIgnoreCase))
          {
            int year = 0;
            int semester = 0;
            // The year is taken from characters 1–4 and the semester from character 6, so an
            // edition shorter than seven characters makes Substring throw. For "v2023v3", year is
            // 2023 and semester is 3, so the limit is (2023 + 1) * 10 + 3 = 20243: build 20241
            // passes and build 20251 fails.
            if (Int32.TryParse(edition.Substring(1, 4), out year) && Int32.TryParse(edition.Substring(6, 1), out semester))
            {
              valid = licenseData.Product.Version.Build <= ((year + 1) * 10 + semester);
            }
          }
        }
      }
      return valid;
    }

    /// <summary>
    /// Gets the public static member with the given name of the license manager
    /// for every product type.
    /// </summary>
    private MemberInfo[] GetLicenseManagerMemberInfo(string memberName)
    {
      // The type list is built once per provider and cached in prodTypes. It holds every C1Product
      // subclass found in this assembly except the studio types, with the studio types appended
      // last, so none appears twice.
      if (prodTypes == null)
      {
        Type[] allTypes = null;
        try
        {
          allTypes = Assembly.GetExecutingAssembly().GetTypes();
        }
        catch (ReflectionTypeLoadException ex)
        {
          // A partial load still yields the types that did load. Any other failure leaves only the
          // studio types in the list.
          allTypes = ex.Types.Where(t => t != null).ToArray();
        }
        catch
        {
          allTypes = new Type[0];
        }
        prodTypes = new List<Type>(from p in allTypes where p.IsSubclassOf(typeof(C1Product)) && !studioProducts.Contains(p) select p);
        prodTypes.AddRange(studioProducts);

      }
      Type genericType = typeof(GcLicenseManager<>);
      var results = new MemberInfo[prodTypes.Count];
      for (int i = 0; i < prodTypes.Count; i++)
      {
        var members = genericType.MakeGenericType(new Type[] { prodTypes[i] }).GetMember(memberName, BindingFlags.Public | BindingFlags.Static);
        // Takes the first match. The callers cast each entry to PropertyInfo, so memberName must
        // name a public static property of GcLicenseManager<T>.
        results[i] = members[0];
      }
      return results;
    }

    private ILicenseData<C1Product> GetValidLicenseData(string licensePropertyName)
    {
      // Walks products in prodTypes order. The first record that passes IsValidLicense wins, and
      // so does the first trial-expired record. Otherwise, among product-activated or
      // product-expired records, the one with the ordinally greatest LicenseText is kept; for "A…"
      // followed by "B…", "B…" wins. If nothing qualifies, both the result and _licenseData are
      // null.
      ILicenseData<C1Product> validOrExpiredLicense = null;
      foreach (PropertyInfo propertyInfo in GetLicenseManagerMemberInfo(licensePropertyName))
      {

        var licData = propertyInfo.GetValue(null) as ILicenseData<C1Product>;
        if (IsValidLicense(licData))
        {
          validOrExpiredLicense = licData;
          break;
        }
        if (licData.State == ActivationState.ProductActivated || licData.State == ActivationState.ProductExpired)
        {
          if (validOrExpiredLicense == null || string.CompareOrdinal(validOrExpiredLicense.LicenseText, licData.LicenseText) < 0)
            validOrExpiredLicense = licData.State == ActivationState.ProductActivated
                           ? new ExLicenseData<C1Product>(licData) :
                           (ILicenseData<C1Product>)licData;
        }
        if (licData.State == ActivationState.TrialExpired)
        {
          validOrExpiredLicense = licData;
          break;
        }
      }
      _licenseData = validOrExpiredLicense;
      return validOrExpiredLicense;
    }

    protected override ILicenseData<C1Product> GetDesignTimeLicenseCore()
    {
      return GetValidLicenseData("DesignTimeLicense");
    }

    protected override ILicenseData<C1Product> GetRuntimeLicenseCore()
    {
      return GetValidLicenseData("RunTimeLicense");
    }

    protected override void WriteLicenseContext(LicenseContext context)
    {
      // Hands the design-time context to the manager of every product type, not only the licensed
      // one.
      foreach (PropertyInfo propertyInfo in GetLicenseManagerMemberInfo("WriteLicenseContextProp"))
      {
        propertyInfo.SetValue(null, context);
      }
    }

    // product collections
    C1ProductInfoAttribute[] c1Prods;

    DisplayAboutBox displayAboutBox;

    List<Type> prodTypes;

    /// <summary>
    /// Because they are appended after the scanned subclasses, these types are checked last in
    /// GetValidLicenseData.
    /// </summary>
    Type[] studioProducts = new Type[]
        {
            typeof (BELVIVANProduct),
            typeof (C1WinformProduct),
            typeof (C1AspNetProduct),
            typeof (C1AspNetWebFormsProduct),
            typeof (C1WinFormsDataServices),
            typeof (BELVIVANProductJP),
            typeof (C1WinformProductJP),
            typeof (C1AspNetProductJP),
            typeof (C1AspNetWebFormsProductJP),
            typeof (C1SEProductJP),
            typeof (C1SEProduct)
        };
  }
}
