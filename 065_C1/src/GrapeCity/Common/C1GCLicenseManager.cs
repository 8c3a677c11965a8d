/*
 * Finds the license that applies to this assembly by reflection. It takes each product type in
 * this assembly whose code appears in ValidProductCodes, closes GcLicenseManager<> over that type
 * and reads its static DesignTimeLicense or RunTimeLicense property. It then picks one result by
 * activation state. ValidProductCodes must be set before the first lookup: the filtered type list
 * is built from it once and then kept for later calls. An activated license that fails the product
 * or version check comes back wrapped in ExLicenseData, so it reports itself as expired.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using info = System.Reflection.MemberInfo;

namespace GrapeCity.Common
{
    /// <summary>
    /// Stateless apart from two statics: the product-code string set by callers and the type list
    /// cached from it on first use.
    /// </summary>
    internal static class C1GCLicenseManager
    {
        /// <summary>
        /// Comma- or semicolon-separated product codes; ProviderInfo assigns it before each lookup.
        /// </summary>
        internal static string ValidProductCodes { get; set; }
        /// <summary>
        /// A license passes only if it is product- or trial-activated, has an edition, matches one
        /// of the valid product codes, and is either a trial or carries a version that covers this
        /// assembly's build; state always receives the license's own state, even when the result is
        /// false.
        /// </summary>
        private static bool IsValidLicense(ILicenseData<C1Product> licenseData, out ActivationState state)
        {
            bool result = false;

            state = licenseData.State;
            string edition = licenseData.Edition;

            if (state == ActivationState.ProductActivated || state == ActivationState.TrialActivated)
            {
                // A null or empty edition leaves result false, even for an activated license.
                if (!string.IsNullOrEmpty(edition))
                {
                    // Valid codes are upper-cased and split on ',' or ';', while the product's
                    // C1Code is split on ',' only; a product coded "SE,SU" passes when either "SE"
                    // or "SU" is listed.
                    bool isValidProduct = ValidProductCodes.ToUpperInvariant().Split(",;".ToCharArray()).Any(p => licenseData.Product.C1Code.Split(',').Contains(p));
                    if (isValidProduct == false) 
                        return false;

                    // Trials pass whether flagged by Trial or only by the word in the edition
                    // text, which is matched case-insensitively.
                    if(licenseData.Trial || edition.IndexOf("Trial", StringComparison.OrdinalIgnoreCase) > -1)
                    {
                        result = true;
                    }
                    else if (edition.StartsWith("v", StringComparison.OrdinalIgnoreCase))
                    {
                        int ledCouterVersion = 0;
                        int ldlCouterVersion = 0;

                        // The edition is read as 'v', four digits at offset 1 and one digit at
                        // offset 6, so it needs at least seven characters; "v1234x5" gives 1234
                        // and 5.
                        if (int.TryParse(edition.Substring(1, 4), out ledCouterVersion))
                        {
                            if (int.TryParse(edition.Substring(6, 1), out ldlCouterVersion))
                            {
                                // For "v1234x5" the limit is (1234 + 1) * 10 + 5 = 12355, so a
                                // build of 12355 or lower passes and 12356 fails; an edition that
                                // does not parse leaves result false.
                                result = licenseData.Product.Version.Build <= (ledCouterVersion + 1) * 10 + ldlCouterVersion;
                            }
                        }
                    }
                }
            }

            return result;
        }

        internal static void doGCBreak(string breakPhrase = null)
        {
        }

        internal static ILicenseData<C1Product> GetNoLicenseData(C1Product prod, bool isRuntime)
        {
            return new ExNoLicenseData<C1Product>(prod, isRuntime);
        }

        static Type[] studioProducts = new Type[] {
          typeof(BELVIVANProduct), typeof(C1WinformProduct), typeof(C1XamarinProduct), typeof(C1IOSProduct), typeof(C1AndroidProduct), typeof(C1UWPProduct), typeof(C1BlazorProduct), typeof(C1AspNetProduct), typeof(C1AspNetWebFormsProduct), typeof(C1WinUIProduct), typeof(C1DataServicesProduct), typeof(C1WinFormsDataServices),
          typeof(BELVIVANProductJP), typeof(C1WinformProductJP), typeof(C1XamarinProductJP), typeof(C1IOSProductJP), typeof(C1AndroidProductJP), typeof(C1UWPProductJP), typeof(C1BlazorProductJP), typeof(C1AspNetProductJP), typeof(C1AspNetWebFormsProductJP), typeof(C1WinUIProductJP),typeof(C1SEProductJP)
          ,typeof(C1SEProduct)
        };

        static List<Type> prodTypes = null;
        /// <summary>
        /// Returns one static public member per cached product type, in prodTypes order. Callers
        /// cast each member to PropertyInfo, so the name must be a static property of
        /// GcLicenseManager&lt;T&gt;.
        /// </summary>
        static info[] GetLicenseManagerMemberInfo(string memberName)
        {
            if (prodTypes == null)
            {
                Assembly asm = null;

                asm = System.Reflection.Assembly.GetExecutingAssembly();

                Type[] types = null;
                // If some types fail to load, the types that did load are still used, so one
                // broken type does not block licensing.
                try {
                    types = asm.GetTypes();
                } catch(ReflectionTypeLoadException ex) {
                    types = ex.Types.Where(t => t != null).ToArray();
                }

                // Product subclasses found in this assembly come first and the fixed studio list
                // follows, so the studio products are the last ones checked.
                prodTypes = new List<Type>(types.Where(p => p.IsSubclassOf(typeof(C1Product)) && !studioProducts.Contains(p)));

                prodTypes.AddRange(studioProducts);

                var productCodes = ValidProductCodes.Split(",;".ToCharArray());
                // Each candidate is built with its parameterless constructor just to read C1Code;
                // unlike IsValidLicense, the valid codes are not upper-cased here.
                prodTypes = prodTypes.Where(p => productCodes.Any(pc => (p.GetConstructor(Array.Empty<Type>()).Invoke(null) as C1Product).C1Code.Split(',').Contains(pc))).ToList();
            }

            var lmType = typeof(GcLicenseManager<>);
            info[] infos = new info[prodTypes.Count];
            for (int i = 0; i < prodTypes.Count; i++) {
                // infoTemp[0] assumes the closed generic type exposes the member.
                info[] infoTemp = lmType.MakeGenericType(prodTypes[i]).GetMember(memberName, BindingFlags.Static | BindingFlags.Public);
                infos[i] = infoTemp[0];
            }

            return infos;
        }

        /// <summary>
        /// Returns the first license that passes IsValidLicense, or stops at a trial-expired one.
        /// Otherwise it keeps the activated or expired product license whose LicenseText sorts
        /// highest by ordinal comparison, or null if there is none.
        /// </summary>
        static ILicenseData<C1Product> GetValidLicenseData(string licensePropertyName)
        {
            ILicenseData<C1Product> licData = null;

            foreach (var memInfo in GetLicenseManagerMemberInfo(licensePropertyName)) {

                ILicenseData<C1Product> tempLicData = ((PropertyInfo)memInfo).GetValue(null) as ILicenseData<C1Product>;

                ActivationState state;
                if (IsValidLicense(tempLicData, out state)) {
                    licData = tempLicData;
                    break;
                } else {
                    if (state == ActivationState.ProductActivated || state == ActivationState.ProductExpired) {
                        if (licData == null || String.CompareOrdinal(licData.LicenseText, tempLicData.LicenseText) < 0) {
                            // An activated license that failed validation is wrapped so callers
                            // see it as expired rather than active.
                            licData = (state == ActivationState.ProductActivated) ? new ExLicenseData<C1Product>(tempLicData) : tempLicData;
                        }
                    }
                    // A trial-expired license ends the search at once, and later products are not
                    // checked.
                    if (state == ActivationState.TrialExpired) {
                        licData = tempLicData;
                        break;
                    }
                }
            }

            return licData;
        }

        internal static ILicenseData<C1Product> GetDesigntimeLicense()
        {
            return GetValidLicenseData("DesignTimeLicense");
        }

        internal static ILicenseData<C1Product> GetRuntimeLicense()
        {
            return GetValidLicenseData("RunTimeLicense");
        }

        /// <summary>
        /// Prefers a valid product-activated license and returns it unwrapped. Otherwise it keeps
        /// the last license that was valid or trial-expired, or else the first one whose product
        /// equals the requested product. Never returns null.
        /// </summary>
        internal static ILicenseData<C1Product> GetRuntimeLicense(C1Product product)
        {
            var lms = GetLicenseManagerMemberInfo("RunTimeLicense");

            ILicenseData<C1Product> licData = null;

            foreach (var lm in lms) {
                ILicenseData<C1Product> tempLicData = ((PropertyInfo)lm).GetValue(null) as ILicenseData<C1Product>;

                // The fallback is the first license for the requested product, and a later valid
                // or trial-expired license replaces it.
                if (licData == null && tempLicData.Product.Equals(product)) {
                    licData = tempLicData;
                }

                ActivationState state;
                if (IsValidLicense(tempLicData, out state) || state == ActivationState.TrialExpired) {
                    if (state == ActivationState.ProductActivated) {
                        return tempLicData;
                    } 

                    licData = tempLicData;
                }
            }

            // With no match the caller gets runtime no-license data instead of null.
            if(licData == null) {
                licData = GetNoLicenseData(product, true);
            } else if (licData.State == ActivationState.ProductActivated) {
                licData = new ExLicenseData<C1Product>(licData);
            }

            return licData;
        }
    }
}
