/*
 * Decides whether a component type may be used by asking a shared license provider for a license
 * and turning its key text into a LicenseInfo status. GetLicense and each Validate overload lead
 * into the four-argument Validate. That overload caches a result for types from this assembly and
 * throws LicenseException when no license, or an expired product license, comes back.
 * ProviderInfoWPF and ProviderInfoWPFEnt wrap that call, map exceptions to an Unlicensed result,
 * rethrow only under design-time conditions and keep static flags of success. ShowAboutBox shows
 * the provider's license dialog.
 */
namespace C1.Util.Licensing
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Reflection;
    using System.Security.Cryptography;
    using System.Windows.Controls;

    [SmartAssembly.Attributes.DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    class ProviderInfo : LicenseProvider
    {
        /// <summary>
        /// One static provider instance serves every Validate and ShowAboutBox call of this class.
        /// </summary>
        static GrapeCity.Common.C1GCWpfLicenseProvider gcLicProvider = new GrapeCity.Common.C1GCWpfLicenseProvider();
        static string _gcLicenseKey = null;

        /// <summary>
        /// Gets a System.ComponentModel.License object that specifies the run-time licensing restrictions for the specified object.
        /// </summary>
        /// <param name="context">A System.ComponentModel.LicenseContext indicating information about the context of the license request.</param>
        /// <param name="type">The type for which the license is being requested.</param>
        /// <param name="instance">An object instance of the type specified in the type parameter.</param>
        /// <param name="allowExceptions">true to allow exceptions to be thrown if the type does not have a valid license; otherwise, false.</param>
        /// <returns>
        /// A valid System.ComponentModel.License object.-or- null if a valid license cannot be granted.
        /// </returns>
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            // The context and allowExceptions arguments are not passed on; validation uses
            // LicenseManager.CurrentContext and always lets the inner provider throw.
            return Validate(type, instance);
        }

        /// <summary>
        /// Cached result for types from this assembly; once it is valid, later checks for such
        /// types return it without asking the provider again.
        /// </summary>
        internal static LicenseInfo _gcLicenseInfo = null;
        internal static LicenseInfo Validate(
            Type type,
            object instance)
        {
            // delegate to 'complicated' version.
            return Validate(type, instance, true);
        }

        #region SL4+
        internal static LicenseInfo Validate(
            Type type,
            object instance,
            bool showNagDialog)
        {
            // delegate to 'complicated' version.
            return Validate(type, instance, showNagDialog, true /* UseAppDomainTest, doesn't work in SL4+ */);
        }
        #endregion SL4+

        internal static LicenseInfo Validate(
            Type type,
            object instance,
            bool showNagDialog,
            bool useAppDomainTest)
        {
            LicenseInfo licStat = null;
            // Full assembly names are compared, so a null type or a type from another assembly
            // never reads or writes the cache.
            var ownProduct = type != null && type.Assembly.FullName == Assembly.GetExecutingAssembly().FullName;
            if (ownProduct && _gcLicenseInfo != null && _gcLicenseInfo.IsValid) {  // if the valid register state found, return immediately
                return _gcLicenseInfo;
            }
            var currentContext = LicenseManager.CurrentContext;
            string key = null;
            bool allowExceptions = true;
            // _gcLicenseKey is empty only while the provider call runs, then reset to null, and
            // ends non-null only when a key with the product prefix comes back.
            _gcLicenseKey = string.Empty;
            License lic = gcLicProvider.GetLicense(currentContext, type, instance, allowExceptions);

            _gcLicenseKey = null;
            if (lic != null)
            {
                key = lic.LicenseKey;
                // A key starting with Product License becomes Valid unless it contains Expired;
                // then a LicenseException is thrown whose inner exception carries the key text,
                // which ProviderInfoWPF inspects.
                if (key.StartsWith("Product License", StringComparison.Ordinal))
                {
                    _gcLicenseKey = key;
					if (key.Contains("Expired"))
					{
						var message = new LicenseException(type).Message;
						var innerEx = new LicenseException(type, instance, key);
						throw new LicenseException(type, instance, message, innerEx);
					}
					licStat = new LicenseInfo(type, LicenseStatus.Valid);
                }
                else if (key.StartsWith("Trial License", StringComparison.Ordinal))
                {
                    // A trial key maps to Expired or Valid; the days remaining are then assigned
                    // through EvaluationDaysLeft, whose setter also forces Expired once that value
                    // is zero or less.
                    if (key.Contains("Expired"))
                        licStat = new LicenseInfo(type, LicenseStatus.Expired);
                    else
                        licStat = new LicenseInfo(type, LicenseStatus.Valid);
                    licStat.EvaluationDaysLeft = (int)gcLicProvider.GetTrialDaysRemaining();
                }
            }
            else
            {
                // A null license from the provider is always an error here, whatever the usage
                // mode.
                throw new LicenseException(type);
            }
     
            // A key with neither prefix leaves licStat null, so null is returned and, for this
            // assembly's types, the cache is set back to null.
            if (ownProduct)
            {
                _gcLicenseInfo = licStat;
            }
            return licStat;
        }

        internal static void _doBreak()
        {
        }

        internal static void Nag(
            Type type,
            LicenseInfo li,
            bool designTime)
        {
            var daysLeft = (li).EvaluationDaysLeft;
            // Throws for the type held in the info when, at design time, it is expired, or in any
            // mode when EvaluationDaysLeft is zero or less.
            if ((designTime && li != null && !li.IsValid && li.IsExpired)
                || li.EvaluationDaysLeft <= 0
                )
            {
                throw new LicenseException(li.Type);
            }
        }
        // Validates that the pseudo-license key (runtimeKey) is properly 
        // constructed.
        internal static LicenseInfo Validate(
          Type type,
          object instance,
          Assembly callingAsm,
          string runtimeKey
        )
        {
            _doBreak();

            // Returns Unlicensed without asking the provider unless the calling assembly carries a
            // C1ProductInfoAttribute and runtimeKey begins with the c1v01 prefix; otherwise the
            // normal check runs.
            if (!IsC1Assembly(callingAsm) || !runtimeKey.StartsWith("c1v01"))
            {
                return new LicenseInfo(type, LicenseStatus.Unlicensed);
            }

            return Validate(type, instance);
        }

        internal static LicenseInfo newLicenseStatus(
          LicenseInfo licInfo,
          string licenseKey)
        {
            // Falls back to the cached result only when no info was passed but a key was; a null
            // key leaves a null info as it is.
            if (licInfo == null && licenseKey != null)
            {
                licInfo = _gcLicenseInfo;
            }
            return licInfo;
        }

        /// <summary>
        /// Displays the 'About' box dialog for the specified object. The object's type must
        /// correspond to a type of a licensed C1 product.
        /// This method is intended to be called through reflection.
        /// </summary>
        /// 
        /// <param name="instance">An object instance of the type specified in the type parameter.</param>
        /// 
        [SmartAssembly.Attributes.DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        internal static void ShowAboutBox(object instance)
        {
            // Only at design time with no product recorded by the provider: an instance from
            // another assembly is handed to that assembly's own ProviderInfo through reflection,
            // so its own static provider shows the dialog; otherwise a license is requested first,
            // without exceptions.
            if (gcLicProvider.GetLicensedProduct() == null && LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            { // we can have differ instanses of nuget libraries (deps)
                if (Assembly.GetExecutingAssembly() != instance.GetType().Assembly)
                {
                    Type instType = GetC1Type(instance);
                    var sourceType = instType.Assembly.GetType("C1.Util.Licensing.ProviderInfo");
                    var showMethod = sourceType.GetMethod("ShowAboutBox", BindingFlags.Static | BindingFlags.NonPublic, null, new Type[] { typeof(object) }, null);
                    showMethod?.Invoke(null, new object[] { instance });
                    return;
                }
                else
                {
                    if (gcLicProvider.GetLicensedProduct() == null && LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                    { // if user activated the product then we don't need to validate license key
                        gcLicProvider.GetLicense(LicenseManager.CurrentContext, instance.GetType(), instance, false);
                    }
                }
            }
            gcLicProvider.ShowLicenseDialog(instance);
        }

        static void ShowAboutBox(Type type, LicenseInfo licInfo)
        {
            // The dialog is called with an object, so a fresh instance is built through the public
            // parameterless constructor, which the type must have.
            var obj = type.GetConstructor(Type.EmptyTypes).Invoke(new object[] { });
            gcLicProvider.ShowLicenseDialog(obj);
        }

        internal static void ShowAboutBox(
            Type type,
            LicenseInfo licInfo,
            bool designTime)
        {
            ShowAboutBox(type, (LicenseInfo)null);
        }

        internal static Type GetC1Type(
          object instance
        )
        {
            // Walks from the instance's own type up the base chain, stopping before object, and
            // returns the first type whose assembly carries C1ProductInfoAttribute, or null if
            // none does.
            for (Type t = instance.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (IsC1Assembly(t.Assembly)) return t;
            }
            return null;
        }

        private static bool IsC1Assembly(
          Assembly asm
        )
        {
            foreach (object attr in asm.GetCustomAttributes(false))
            {
                // Matching is by simple type name, so an attribute of that name from any namespace
                // counts.
                if (attr.GetType().Name == "C1ProductInfoAttribute")
                    return true;
            }
            return false;
        }

    }

    class LicenseInfo : License
    {
        internal const int
          EVAL_DURATION = 30;
        internal int
          evalDaysElapsed = int.MaxValue;

        /// <summary>
        /// int.MinValue marks the value as not yet computed; the first EvaluationDaysLeft read
        /// fills it.
        /// </summary>
        int _explicitEvalDaysLeft = int.MinValue;

        public override void Dispose() 
        { 
        }

        public override string LicenseKey
        {
            get
            {
                return this.Key;
            }
        }

        internal string Key
        {
            get;
            set;
        }

        internal LicenseInfo(
          Type type,
          LicenseStatus licenseStatus
        )
        {
            this.Type = type;
            this.LicenseStatus = licenseStatus;
        }

        internal LicenseStatus LicenseStatus
        {
            get;
            set;
        }

        internal Type Type
        {
            get;
            set;
        }

        internal int EvaluationDaysElapsed
        {
            get
            {
                // Unlicensed reports -1; any other status reports the field, which starts at
                // int.MaxValue.
                if (this.LicenseStatus != LicenseStatus.Unlicensed)
                    return this.evalDaysElapsed;
                return -1;
            }
        }

        // This property is accessed through reflection by WPF C1DataGrid and C1FlexGrid
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
        internal bool ShouldNag
        {
            get; 
            set;
        }

        internal bool IsValid
        {
            get
            {
                return this.LicenseStatus == LicenseStatus.Valid;
            }
        }

        internal bool IsExpired
        {
            get
            {
                return this.LicenseStatus == LicenseStatus.Expired;
            }
        }

        internal bool IsLocalHost { get; set; }

        internal int EvaluationDaysLeft
        {
            get
            {
                // With no assigned value the count is derived once: an Unlicensed info gives 30 -
                // (-1) = 31, any other status gives 30 - int.MaxValue, a large negative number.
                if (_explicitEvalDaysLeft == int.MinValue)
                {
                    _explicitEvalDaysLeft = EVAL_DURATION - this.EvaluationDaysElapsed;
                }
                return _explicitEvalDaysLeft;
            }
            set
            {
                this._explicitEvalDaysLeft = value;

                // Once no evaluation days are left, the license is treated as expired.
                if (this._explicitEvalDaysLeft <= 0)
                {
                    // Zero is stored as -1, so setting 0 reads back as -1 days left.
                    if (this._explicitEvalDaysLeft == 0)
                        this._explicitEvalDaysLeft = -1;
                    this.LicenseStatus = LicenseStatus.Expired;
                }
            }
        }
    }

    [AttributeUsage(AttributeTargets.All,
      Inherited = false,
      AllowMultiple = false)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    sealed class C1AboutNameAttribute : Attribute
    {
        private string _aboutName;

        public C1AboutNameAttribute(string aboutName)
        {
            _aboutName = aboutName;
        }

        public string AboutName
        {
            get { return _aboutName; }
        }
    }

    /// <summary>
    /// Several may sit on one class or assembly; IsC1Assembly only checks that one is present.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly,
        Inherited = false,
        AllowMultiple = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    sealed class C1ProductInfoAttribute : Attribute
    {
        private string _productCode, _productGUID;

        public C1ProductInfoAttribute(string productCode, string productGUID)
        {
            _productCode = productCode;
            _productGUID = productGUID;
        }

        public string ProductCode
        {
            get { return _productCode; }
        }

        public string ProductGUID
        {
            get { return _productGUID; }
        }
    }

    [SmartAssembly.Attributes.DoNotObfuscateType]
    static class ProviderInfoWPF
    {
        /// <summary>
        /// Only ever turns on, being OR-ed with each result's IsValid and never reset.
        /// </summary>
        static bool _isLicensed;

        internal static LicenseInfo Validate(
            Type type,
            System.Windows.FrameworkElement instance)
        {
            return Validate(type, instance, true);
        }

        static void throwDesignTimeException(Type type, bool allDesignTime)
        {
            // True throws whenever the usage mode is design time; false throws only when the
            // designer's entry assembly is detected.
            if ((allDesignTime && GrapeCity.Common.C1LicenseUsageMode.IsDesignTime) || (!allDesignTime && GrapeCity.Common.C1LicenseUsageMode.IsDesignerEntryAssembly()))
            {
                throw new LicenseException(type);
            }
        }

        internal static void ValidateInternal(
            Type type,
            System.Windows.FrameworkElement instance)
        {
            // In a run-time context one earlier valid result skips validation; at design time
            // every call checks again.
            if (_isLicensed && GrapeCity.Common.C1LicenseUsageMode.IsRunTime)
            {
                return;
            }
            LicenseInfo li = null;
            try
            {
                li = ProviderInfo.Validate(type, instance, false, true);
            }
            catch (LicenseException e)
            {
                li = new LicenseInfo(type, LicenseStatus.Unlicensed);
                // A LicenseException with no inner exception, or with an inner message naming an
                // expired product license, uses the broad design-time test; others use the
                // entry-assembly test.
                bool allDesignTime = e.InnerException == null || (e.InnerException != null && e.InnerException.Message.Contains("Product License, Expired"));
                throwDesignTimeException(type, allDesignTime);
            }
            catch
            {
                // Any other exception type is also treated as unlicensed and uses the broad
                // design-time test.
                li = new LicenseInfo(type, LicenseStatus.Unlicensed);
                throwDesignTimeException(type, true);
            }
            _isLicensed |= li.IsValid;
        }

        internal static LicenseInfo Validate(
            Type type,
            System.Windows.FrameworkElement instance,
            bool testDomain,
            bool showNag = true)
        {
            LicenseInfo li = null;
            try
            {
                li = ProviderInfo.Validate(type, instance, false, testDomain);
            }
            catch (LicenseException e)
            {
                li = new LicenseInfo(type, LicenseStatus.Unlicensed);
                // Unlike ValidateInternal, a LicenseException with no inner exception takes the
                // narrower entry-assembly test; only the expired-product case uses the broad one.
                bool allDesignTime = e.InnerException != null && e.InnerException.Message.Contains("Product License, Expired");
                throwDesignTimeException(type, allDesignTime);
            }
            catch
            {
                li = new LicenseInfo(type, LicenseStatus.Unlicensed);
                throwDesignTimeException(type, true);
            }
            _isLicensed |= li.IsValid;
            // When nothing is rethrown the result comes back even if it is Unlicensed, so callers
            // must check its status.
            return li;
        }
    }

    [SmartAssembly.Attributes.DoNotObfuscateType]
    static class ProviderInfoWPFEnt
    {
        static bool _isLicensed;

        internal static LicenseInfo Validate(
            Type type,
            System.Windows.FrameworkElement instance)
        {
            return Validate(type, instance, true);
        }


        internal static LicenseInfo Validate(
            Type type,
            System.Windows.FrameworkElement instance,
            bool testDomain)
        {
            // Passes showNag as false and reuses ProviderInfoWPF's exception handling, while
            // keeping a flag separate from ProviderInfoWPF's own.
            LicenseInfo li = ProviderInfoWPF.Validate(type, instance, testDomain, false);
            _isLicensed |= li.IsValid;
            return li;
        }
    }
}
