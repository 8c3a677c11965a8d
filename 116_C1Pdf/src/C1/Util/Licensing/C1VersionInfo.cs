/*
 * Decides whether code in this assembly may run under a license, and shows the license dialog.
 * C1AllowedCallerAttribute lets listed calling assemblies through with no check by matching the
 * assembly names of stack frames. Otherwise ProviderInfo.Validate gets a design-time or runtime
 * license from the license manager, keeps the result and a nag flag in static fields, and throws
 * LicenseException when the state is not accepted. C1ProductInfoAttribute carries product codes on
 * the assembly, and its presence marks which types count for the about box.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace C1.Util.Licensing
{
    #region ** license attributes

    /// <summary>
    /// Attribute that defines product information for licensing purposes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
    internal class C1ProductInfoAttribute : Attribute
    {
        #region ** fields

        private string _productCode;
        private string _productGUID;

        #endregion

        #region ** ctor

        /// <summary>
        /// Initializes a new <see cref="C1ProductInfoAttribute"/>.
        /// </summary>
        public C1ProductInfoAttribute(string productCode, string productGUID)
        {
            _productCode = productCode;
            _productGUID = productGUID;
        }

        #endregion

        #region ** object model

        /// <summary>
        /// Gets the product code for this product.
        /// </summary>
        public string ProductCode
        {
            get { return _productCode; }
        }

        /// <summary>
        /// Gets the product guid for this product.
        /// </summary>
        public string ProductGUID
        {
            get { return _productGUID; }
        }

        /// <summary>
        /// Get all product info attributes from the executing assembly.
        /// </summary>
        public static C1ProductInfoAttribute[] GetProductInfoAttributes()
        {
            // Reads only attributes applied directly to this assembly, not inherited ones; the as
            // conversion gives null if the returned array's element type is not
            // C1ProductInfoAttribute.
            object[] attrs = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(C1ProductInfoAttribute), false);
            return (attrs as C1ProductInfoAttribute[]);
        }

        #endregion
    }


    /// <summary>
    /// Attribute that defines the list of calling assemblies that are accepted without license validation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
    internal sealed class C1AllowedCallerAttribute : Attribute
    {
        /// <summary>
        /// Merged token list from every attribute on this assembly, shared across the process and
        /// filled on the first IsAllowedAssembly call; it stays null while no attributes are found,
        /// so that scan repeats, and becomes an empty array when attributes exist but list nothing.
        /// </summary>
        static string[] tokens;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1AllowedCallerAttribute"/> class.
        /// </summary>
        /// <param name="tokens">Assembly name tokens.</param>
        public C1AllowedCallerAttribute(params string[] tokens)
        {
            // Each instance keeps only its own list; IsAllowedAssembly merges the lists of all
            // instances into the static cache.
            AllowedAssemblies = tokens;
        }

        private string[] AllowedAssemblies { get; set; }

        /// <summary>
        /// Returns the full name of the assembly of the frame method's reflected type, or null when
        /// the method or type is missing or reflection throws, so the caller skips that frame.
        /// </summary>
        private static string GetStackframeAssemblyName(System.Diagnostics.StackFrame sf)
        {
            string res = null;
            try
            {
                var method = sf.GetMethod();
                if (method != null)
                {
                    var type = method.ReflectedType;
                    if (type != null)
                    {
                        var asm = type.Assembly;
                        if (asm != null)
                        {
                            res = asm.FullName;
                        }
                    }
                }
            }
            catch
            {
                res = null;
            }
            return res;
        }

        /// <summary>
        /// Returns true when some frame on the current call stack comes from an assembly other than
        /// this one, signed with a different public key token, whose full name contains every
        /// ';'-separated part of some allowed token in order, ignoring case.
        /// </summary>
        internal static bool IsAllowedAssembly()
        {
            C1AllowedCallerAttribute[] attrs = null;
            // The attribute scan runs only until the static cache has been set.
            if (tokens == null)
            {
                try
                {
                    object[] tmpAttrs = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(C1AllowedCallerAttribute), false);
                    attrs = tmpAttrs as C1AllowedCallerAttribute[];
                }
                catch
                {
                    attrs = null;
                }
                if (attrs != null && attrs.Length > 0)
                {
                    var allowedAssemblies = new System.Collections.Generic.List<string>();
                    foreach (var attr in attrs)
                    {
                        string[] names = attr.AllowedAssemblies;
                        if (names != null && names.Length > 0)
                        {
                            allowedAssemblies.AddRange(names);
                        }
                    }
                    if (allowedAssemblies.Count > 0)
                    {
                        tokens = allowedAssemblies.ToArray();
                    }
                    else
                    {
                        tokens = new string[] { };
                    }
                }
            }
            // An empty or missing token list means no caller is allowed.
            if (tokens != null && tokens.Length > 0)
            {
                var currentAssemblyName = Assembly.GetExecutingAssembly().FullName;
                // The tail starting at PublicKeyToken= identifies the signing key; frames from
                // assemblies with the same tail count as this library's own.
                var publicKeyPos = currentAssemblyName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
                if (publicKeyPos > 0)
                {
                    var publicKeyString = currentAssemblyName.Substring(publicKeyPos);
                    // The whole stack is walked, not only the direct caller, so an allowed
                    // assembly anywhere up the chain is enough.
                    var stack = new System.Diagnostics.StackTrace();
                    var frames = stack.GetFrames();
                    if (frames != null && frames.Length > 0)
                    {
                        foreach (var sf in frames)
                        {
                            var frameAsmName = GetStackframeAssemblyName(sf);
                            if (frameAsmName != currentAssemblyName && frameAsmName != null)
                            {
                                var pkp = frameAsmName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
                                var frameAsmPublicKeyString = frameAsmName.Substring(pkp);
                                // Compares the whole tail from PublicKeyToken= on, so assemblies
                                // signed with the same key are skipped rather than tested against
                                // the tokens.
                                if (frameAsmPublicKeyString == publicKeyString)
                                {
                                    continue;
                                }
                                foreach (var onetoken in tokens)
                                {
                                    var subtokens = onetoken.Split(';');
                                    if (subtokens != null && subtokens.Length > 0)
                                    {
                                        int lastpos = 0;
                                        foreach (string subtoken in subtokens)
                                        {
                                            lastpos = frameAsmName.IndexOf(subtoken, lastpos, StringComparison.OrdinalIgnoreCase);
                                            if (lastpos < 0)
                                            {
                                                break;
                                            }
                                            else
                                            {
                                                lastpos += subtoken.Length;
                                            }
                                        }
                                        // lastpos stays non-negative only if the inner loop never
                                        // broke, that is, if every part was found.
                                        if (lastpos >= 0)
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }
    }

    /// <summary>
    /// The default provider for C1 licensing and product information. If no licensing mechanism is implemented, this provider class is used.
    /// </summary>
    [System.Reflection.Obfuscation(ApplyToMembers = false, Exclude = true)]
    internal class ProviderInfo
    {
        /// <summary>
        /// Last license data produced by Validate, shared by all callers and read by the about-box
        /// methods.
        /// </summary>
        static GrapeCity.Common.ILicenseData<GrapeCity.Common.C1Product> _gcLicenseInfo = null;
        /// <summary>
        /// Product used for runtime queries and dialogs; its ValidProductCodes are copied into the
        /// license manager before each query.
        /// </summary>
        static GrapeCity.Common.C1Product _product = new GrapeCity.Common.C1WinformProduct();
        /// <summary>
        /// Set after the user was nagged, after the license data was flagged with ShouldNag, or
        /// once a product activation is found; together with a cached license it short-circuits
        /// later runtime checks.
        /// </summary>
        private static bool _nagged;

        /// <summary>
        /// Always validates with the nag dialog enabled.
        /// </summary>
        public GrapeCity.Common.ILicenseData<GrapeCity.Common.C1Product> GetLicense(Type type, object instance, bool allowExceptions)
        {
            return Validate(type, instance);
        }

        internal static GrapeCity.Common.ILicenseData<GrapeCity.Common.C1Product> Validate(Type type, object instance)
        {
            return Validate(type, instance, true);
        }

        /// <summary>
        /// Allowed callers get a new license object and leave the cache alone; in design mode a
        /// missing or expired design-time license throws; otherwise the runtime license is checked,
        /// the user is nagged at most once per process, and the call returns normally only for
        /// product or trial activation.
        /// </summary>
        internal static GrapeCity.Common.ILicenseData<GrapeCity.Common.C1Product> Validate(Type type, object instance, bool showNagDialog)
        {
            if (C1AllowedCallerAttribute.IsAllowedAssembly())
            {
                return new GrapeCity.Common.LicenseData<GrapeCity.Common.C1Product>(null, true);
            }
            bool designMode = false;
            // Design mode depends on the entry assembly alone: its full name must start with one
            // of two names and end with the matching public key token.
            string entry = Assembly.GetEntryAssembly().FullName;
            if (isAssembly(entry, "DesignToolsServer", "31bf3856ad364e35")
                || isAssembly(entry, "testhost", "b03f5f7f11d50a3a"))
            {
                designMode = true;
            }

            GrapeCity.Common.ActivationState state = GrapeCity.Common.ActivationState.NoLicense;
            if (designMode)
            {
                // The product codes are set before the design-time query, as CheckRunTimeLicense
                // does before the runtime query.
                GrapeCity.Common.C1GCLicenseManager.ValidProductCodes = _product.ValidProductCodes;
                var licenseData = GrapeCity.Common.C1GCLicenseManager.GetDesigntimeLicense();
                var licText = "";

                if (licenseData != null)
                {
                    licenseData.VerifyLicense(out state, out licText);
                }
                // A missing license shows the no-license dialog and then throws; an expired one,
                // whose text contains Expired as ExLicenseData reports, throws with no dialog; any
                // other design-time state is accepted.
                if (licenseData == null || licText.Contains("Expired"))
                {
                    if (licenseData == null)
                    {
                        var ret = GrapeCity.Common.C1GCLicenseManager.GetNoLicenseData(new GrapeCity.Common.C1WinformProduct());
                        ShowLicenseDialogCore(ret.Product, ret.State, ret);
                    }
                    throw new LicenseException(type);
                }
                // Design-time results are cached but leave _nagged unchanged.
                _gcLicenseInfo = licenseData;
                return licenseData;
            }
            // Once the user has been nagged, the cached license is returned as it is, with no new
            // runtime check.
            if (_gcLicenseInfo != null && _nagged)
            {
                return _gcLicenseInfo;
            }
            var licinfo = CheckRunTimeLicense();
            state = licinfo.State;
            // Nagging happens once: the dialog is shown when allowed and the process is
            // interactive, and otherwise the license data's ShouldNag is set instead; either path
            // sets _nagged.
            if (state != GrapeCity.Common.ActivationState.ProductActivated && !_nagged)
            {
                if (showNagDialog && System.Environment.UserInteractive)
                {
                    _nagged = true;
                    ShowLicenseDialogCore(licinfo.Product, state, licinfo);
                }
                if (!_nagged)
                {
                    licinfo.ShouldNag = true;
                    _nagged = true;
                }
            }
            // Cached before the state is examined, so a failing result is stored as well.
            _gcLicenseInfo = licinfo;
            switch (state)
            {
                case GrapeCity.Common.ActivationState.ProductActivated:
                case GrapeCity.Common.ActivationState.TrialActivated:
                    // A product activation sets _nagged so later calls take the cached path; for a
                    // trial the nag step above has already set it.
                    _nagged |= state == GrapeCity.Common.ActivationState.ProductActivated;
                    return licinfo;
                default:
                    // Any other state, such as NoLicense, fails with the license text from the
                    // data.
                    throw new LicenseException(type, instance, licinfo.LicenseText);
            }

            // The name must start with the given prefix and end with exactly "PublicKeyToken="
            // plus the given token.
            bool isAssembly(string assemblyName, string start, string end)
            {
                return assemblyName.StartsWith(start) && assemblyName.EndsWith("PublicKeyToken=" + end);
            }
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        internal static string GetAboutBoxLicenseData(Type type, object instance)
        {
            var ret = (string)null;
            // Uses the cached license if there is one; otherwise it validates, which can show the
            // nag dialog or throw.
            var licInfo = _gcLicenseInfo != null ? _gcLicenseInfo : Validate(type, instance);
            if (licInfo != null)
            {
                // Joins name, state and remaining days with semicolons, e.g. a trial with 12 days
                // left gives "Name;TrialActivated;12".
                ret = licInfo.Product.Name + ";" + licInfo.State.ToString() + ";" + licInfo.GetLeftDays().ToString();
            }
            else
            {
                // Fixed string in the same three-part format, with -1 for the days.
                ret = "VelteNor WinForms;NoLicense;-1";
            }
            return ret;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        internal static void ShowAboutBox(object instance)
        {
            // The dialog appears only when the instance's type or one of its base types comes from
            // a marked assembly; the cached license supplies the state.
            var c1type = GetC1Type(instance);
            if (c1type != null)
            {
                ShowAboutBox(c1type, _gcLicenseInfo);
            }
        }

        static void ShowAboutBox(Type type, GrapeCity.Common.ILicenseData<GrapeCity.Common.C1Product> licInfo)
        {
            ShowLicenseDialogCore(_product, licInfo.State, licInfo);
        }

        internal static void ShowAboutBox(Type type, GrapeCity.Common.ILicenseData<GrapeCity.Common.C1Product> licInfo, bool designTime)
        {
            ShowLicenseDialogCore(_product, licInfo.State, licInfo);
        }

        /// <summary>
        /// Walks from the runtime type up the base-type chain, skipping object, and returns the
        /// first type whose assembly passes IsC1Assembly, or null if none does.
        /// </summary>
        internal static Type GetC1Type(object instance)
        {
            var tp = instance.GetType();
            while (tp != null)
            {
                if (tp != typeof(Object))
                {
                    if (IsC1Assembly(tp.Assembly))
                    {
                        return tp;
                    }

                }
                tp = tp.BaseType;
            }
            return null;
        }

        /// <summary>
        /// Matches the attribute by simple type name rather than by type, so an assembly carrying
        /// any attribute class with that name counts.
        /// </summary>
        static bool IsC1Assembly(Assembly asm)
        {
            var cas = asm.GetCustomAttributes(false);
            foreach (var attr in cas)
            {
                if (attr.GetType().Name == "C1ProductInfoAttribute")
                    return true;
            }
            return false;
        }

        static GrapeCity.Common.ILicenseData<GrapeCity.Common.C1Product> CheckRunTimeLicense()
        {
            // Copies this product's codes into the license manager right before the runtime query.
            GrapeCity.Common.C1GCLicenseManager.ValidProductCodes = _product.ValidProductCodes;
            return GrapeCity.Common.C1GCLicenseManager.GetRuntimeLicense(_product);
        }

        /// <summary>
        /// AboutBox dialog
        /// </summary>
        protected static void ShowLicenseDialogCore(GrapeCity.Common.C1Product product, GrapeCity.Common.ActivationState state, GrapeCity.Common.ILicenseData<GrapeCity.Common.C1Product> licenseData)
        {
            // Under the ja-JP UI culture the license resources are switched to the Japanese
            // resource set in this assembly; this static change stays in effect for later dialogs.
            if (System.Globalization.CultureInfo.CurrentUICulture.Name == "ja-JP")
            {
                GrapeCity.Common.Resources.LicenseResource.ResourceManager = new System.Resources.ResourceManager("GrapeCity.Common.Resources.ja.LicenseResource", Assembly.GetExecutingAssembly());
                GrapeCity.Common.Resources.LicenseResource.Culture = new System.Globalization.CultureInfo("ja");

            }
            // The product in the license data, when present, takes precedence over the product
            // argument.
            if (licenseData != null)
            {
                product = licenseData.Product;
            }
            var d = new GrapeCity.Common.LicenseDialog<GrapeCity.Common.C1Product>(product, licenseData);
            d.ShowDialog();
        }        
    }
    #endregion
}
