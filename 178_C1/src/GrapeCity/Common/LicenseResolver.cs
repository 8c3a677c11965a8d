/*
 * Chooses which product license applies. It reflects over ProductInfo subclasses in the executing
 * assembly plus a built-in list, keeps the types whose ProductCode shares a code with the
 * configured codes, and reads the static DesignTimeLicense or RunTimeLicense property of
 * LicenseSource<type> for each. IsValidLicense checks state, product code and version, and
 * FindLicense and ResolveRunTimeLicense rank the candidates. SetProductCodes must run before the
 * first lookup: the codes are split without a null check, and the filtered type list is cached
 * after its first build.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace GrapeCity.Common
{
    internal static class LicenseResolver
    {
        /// <summary>
        /// Product codes separated by ',' or ';'; IsValidLicense upper-cases them before comparing.
        /// </summary>
        private static string productCodes;

        internal static string GetProductCodes() => productCodes;

        internal static void SetProductCodes(string codes) => productCodes = codes;

        private static bool IsValidLicense(ILicense<ProductInfo> license, out ActivationState state)
        {
            bool isValid = false;
            state = license.State();
            string licenseData = license.LicenseData();
            // Only the two activated states can be valid; every other state returns false, with
            // the state still passed out for the caller's ranking.
            if (state == ActivationState.ProductActivated || state == ActivationState.TrialActivated)
            {
                if (!string.IsNullOrEmpty(licenseData))
                {
                    // Example: configured "s8;wd" becomes ["S8","WD"], and a component with code
                    // "S8" matches; with no shared code, the license is rejected before the
                    // version check.
                    if (!GetProductCodes().ToUpperInvariant().Split(",;".ToCharArray()).Any((string code) => license.Component().ProductCode().Split(',', StringSplitOptions.None).Contains<string>(code)))
                    {
                        return false;
                    }
                    // A trial flag, or "Trial" anywhere in the data, is accepted without any
                    // version check.
                    if (license.IsTrial() || licenseData.IndexOf("Trial", System.StringComparison.OrdinalIgnoreCase) > -1)
                    {
                        isValid = true;
                    }
                    else if (licenseData.StartsWith("v", System.StringComparison.OrdinalIgnoreCase))
                    {
                        int major = 0;
                        int minor = 0;
                        // Expects "v", four digits at positions 1 to 4 and one digit at position
                        // 6; data shorter than 7 characters makes Substring throw. Example:
                        // "v2023.1" gives major 2023 and minor 1, limit (2024)*10+1 = 20241, and
                        // the license is valid if the Build of ag() is at most 20241; any other
                        // data leaves it invalid.
                        if (int.TryParse(licenseData.Substring(1, 4), out major) && int.TryParse(licenseData.Substring(6, 1), out minor))
                        {
                            isValid = license.Component().ag().Build <= (major + 1) * 10 + minor;
                        }
                    }
                }
            }
            return isValid;
        }

        internal static void Initialize(string codes = null) { }

        internal static ILicense<ProductInfo> CreateNoLicense(ProductInfo product, bool isFallback) => new NoLicense2<ProductInfo>(product, isFallback);

        /// <summary>
        /// Builds the filtered type list once, then maps each type to the named public static
        /// member of LicenseSource&lt;type&gt;, in the list's order.
        /// </summary>
        private static MemberInfo[] GetLicenseMembers(string memberName)
        {
            if (licenseTypes == null)
            {
                Assembly assembly = null;
                assembly = Assembly.GetExecutingAssembly();
                System.Type[] types = null;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    // On a partial load failure, the types that did load are still used.
                    types = ex.Types.Where(loadedType => loadedType != null).ToArray();
                }
                // Built-in types are first excluded and then appended, so each appears once and is
                // checked after the discovered types.
                licenseTypes = types.Where(candidate => candidate.IsSubclassOf(typeof(ProductInfo)) && !builtInLicenseTypes.Contains(candidate)).ToList();
                licenseTypes.AddRange(builtInLicenseTypes);
                var subPlatforms = GetProductCodes().Split(",;".ToCharArray());
                // Each type is instantiated through its parameterless constructor only to read
                // ProductCode; a type without one makes GetConstructor return null and the call
                // throw. Here the codes are compared as given, without upper-casing.
                licenseTypes = licenseTypes.Where(licenseType => subPlatforms.Any(code => (licenseType.GetConstructor(System.Array.Empty<System.Type>()).Invoke((object[])null) as ProductInfo).ProductCode().Split(',', System.StringSplitOptions.None).Contains(code))).ToList();
            }
            var type = typeof(LicenseSource<>);
            MemberInfo[] propInfo = new MemberInfo[licenseTypes.Count];
            for (int i = 0; i < licenseTypes.Count; i++)
            {
                MemberInfo[] prop = type.MakeGenericType(licenseTypes[i]).GetMember(memberName, BindingFlags.Public | BindingFlags.Static);
                // Takes the first match, so LicenseSource<X> must expose the member or the
                // indexing throws.
                propInfo[i] = prop[0];
            }
            return propInfo;
        }

        /// <summary>
        /// Walks the candidates in order, and the first valid license wins.
        /// ProductActivated-but-invalid or ProductExpired candidates are kept, the one whose
        /// Message sorts highest ordinally winning, with activated ones wrapped as expired.
        /// TrialExpired ends the search at once and overrides any kept candidate. It returns null
        /// if nothing qualifies.
        /// </summary>
        private static ILicense<ProductInfo> FindLicense(string memberName)
        {
            ILicense<ProductInfo> result = null;
            foreach (PropertyInfo property in GetLicenseMembers(memberName))
            {
                ILicense<ProductInfo> license = property.GetValue(null) as ILicense<ProductInfo>;
                ActivationState state = default(ActivationState);
                if (IsValidLicense(license, out state))
                {
                    result = license;
                    break;
                }

                if (state == ActivationState.ProductActivated || state == ActivationState.ProductExpired)
                {
                    if (result == null || string.CompareOrdinal(result.Message(), license.Message()) < 0)
                    {
                        result = ((state == ActivationState.ProductActivated) ? new ExpiredLicenseWrapper<ProductInfo>(license) : license);
                    }
                }

                if (state == ActivationState.TrialExpired)
                {
                    result = license;
                    break;
                }
            }
            return result;
        }

        internal static ILicense<ProductInfo> GetDesignTimeLicense() => FindLicense("DesignTimeLicense");

        internal static ILicense<ProductInfo> GetRunTimeLicense() => FindLicense("RunTimeLicense");

        /// <summary>
        /// The first license for the given product is the default result. A valid ProductActivated
        /// license returns at once, while a valid trial or a TrialExpired license replaces the
        /// result, the last such one winning. With no result, a fallback NoLicense2 is created; a
        /// result still ProductActivated was never valid and is wrapped as expired.
        /// </summary>
        internal static ILicense<ProductInfo> ResolveRunTimeLicense(ProductInfo product)
        {
            MemberInfo[] members = GetLicenseMembers("RunTimeLicense");
            ILicense<ProductInfo> result = null;
            foreach (PropertyInfo property in members)
            {
                ILicense<ProductInfo> license = property.GetValue(null) as ILicense<ProductInfo>;
                if (result == null && license.Component().Equals(product))
                {
                    result = license;
                }
                ActivationState state;
                if (IsValidLicense(license, out state) || state == ActivationState.TrialExpired)
                {
                    if (state == ActivationState.ProductActivated)
                    {
                        return license;
                    }
                    result = license;
                }
            }
            if (result == null)
            {
                result = CreateNoLicense(product, true);
            }
            else if (result.State() == ActivationState.ProductActivated)
            {
                result = new ExpiredLicenseWrapper<ProductInfo>(result);
            }
            return result;
        }

        /// <summary>
        /// Built-in product types, always appended after the discovered subclasses, then filtered
        /// by product code like the rest.
        /// </summary>
        private static System.Type[] builtInLicenseTypes = new System.Type[]
        {
            typeof(b),
            typeof(c),
            typeof(g),
            typeof(e),
            typeof(f),
            typeof(i),
            typeof(h),
            typeof(j),
            typeof(k),
            typeof(l),
            typeof(m),
            typeof(WinFormsDataServicesLicense),
            typeof(WpfEditionJpLicense),
            typeof(WinFormsEditionJpLicense),
            typeof(XamarinStudioJpLicense),
            typeof(XamarinIosEditionJpLicense),
            typeof(XamarinAndroidEditionJpLicense),
            typeof(UwpEditionJpLicense),
            typeof(BlazorEditionJpLicense),
            typeof(AspNetMvcEditionJpLicense),
            typeof(AspNetWebFormsEditionJpLicense),
            typeof(WinUiEditionJpLicense),
            typeof(StudioEnterpriseJpLicense),
            typeof(d)
        };
        /// <summary>
        /// Null until the first GetLicenseMembers call, then kept for the process lifetime, so
        /// later SetProductCodes changes do not refilter it.
        /// </summary>
        private static System.Collections.Generic.List<System.Type> licenseTypes = null;
    }
}
