/*
 * Decides at run time whether the licensed library may be used, and throws
 * UnauthorizedAccessException when it may not. Validate first asks C1AllowedCallerAttribute
 * whether any calling assembly on the stack is listed as allowed. If none is, it fetches the
 * runtime license through C1GCLicenseManager and classifies it by the prefix of its LicenseText.
 * The result lives in static fields shared by all callers. An allowed caller or a product license
 * is cached so later calls skip the lookup, while any other outcome is checked again on the next
 * call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Text.RegularExpressions;
using C1.Win.Schedule;
using GrapeCity.Common;
using SmartAssembly.Attributes;

namespace C1.Util.Licensing
{
    public static class LicenseManager
    {
        /// <summary>
        /// Status codes used only inside this class. A status minus one indexes msgs, so 4 selects
        /// the valid-license text and 5 selects the evaluation text.
        /// </summary>
        private const int ProductActivatedStatus = 4;
        private const int TrialActivatedStatus = 5;

        /// <summary>
        /// Lazily built cache behind ValidProductCodes. Setting it to null through the property
        /// makes the getter rebuild the default list.
        /// </summary>
        internal static string _validProductCodes = null;
        internal static string ValidProductCodes
        {
            get
            {
                if (_validProductCodes == null)
                {
                    // Builds the comma-separated list once. The result is pushed into
                    // C1GCLicenseManager before each license lookup.
                    _validProductCodes = "";
                    _validProductCodes += "SE";
                    _validProductCodes += ",SU,DS,WD";
                    _validProductCodes += ",S6,S8,BZ,AJ,AH,WU,XI,XA,XE";
                }
                return _validProductCodes;
            }
            set
            {
                _validProductCodes = value;
            }
        }

        /// <summary>
        /// Single product instance passed to every runtime license lookup and to the runtime
        /// no-license fallback.
        /// </summary>
        static C1Product _product = new C1DataServicesProduct();
        /// <summary>
        /// Set once an allowed caller is found. From then on, Validate returns at its first line
        /// for the life of the app domain.
        /// </summary>
        static bool _hasAllowedCaller = false;
        /// <summary>
        /// Last computed status; int.MinValue means no check has run yet. Only
        /// ProductActivatedStatus makes later calls reuse it instead of looking the license up
        /// again.
        /// </summary>
        static int newLicenseStatus = int.MinValue;
        /// <summary>
        /// Order matters: GetStatusMessage picks an entry by status minus one, and the last entry
        /// carries the {0} placeholder for the remaining trial days.
        /// </summary>
        internal static string[] msgs = new string[]
        {
            "The VelteNor license key is invalid or missing.",
            "The VelteNor license key has expired. Please rebuild the app with a new key.",
            "Your VelteNor trial license has expired.",
            "Your VelteNor license is valid.",
            "This app was built using an evaluation copy of VelteNor license. You have {0} days remaining."
        };

        [DoNotObfuscate]
        internal static void Validate()
        {
            // The allowed-caller result is permanent, so neither a stack walk nor a license lookup
            // happens again.
            if (_hasAllowedCaller)
                return;

            int? daysRemaining = null;
            int licStatus = 0;
            if (IsDesignTime())
            {
                var p = CheckDesignTimeLicense();
                if (p.LicenseText == "No License" || p.LicenseText.Contains("Expired"))
                {
                    DisplayMessage(GetStatusMessage(licStatus - 1, daysRemaining), () => { throw new UnauthorizedAccessException(GetStatusMessage(licStatus - 1, daysRemaining)); });
                }
            }
            // A cached product activation short-circuits the lookup. Trial and failed results fall
            // through and are evaluated afresh on every call.
            if (newLicenseStatus != ProductActivatedStatus)
            {
                // Walks the current call stack, so the answer depends on who called Validate this
                // time.
                if (C1AllowedCallerAttribute.IsAllowedAssembly())
                {
                    _hasAllowedCaller = true;
                    licStatus = newLicenseStatus = ProductActivatedStatus;
                }
                else
                {
                    var lic = CheckRunTimeLicense();
                    // Only this exact ordinal prefix counts as a product license. Any other text
                    // falls to the trial test or fails.
                    if (lic != null && lic.LicenseText.StartsWith("Product License, Activated", StringComparison.Ordinal))
                    {
                        licStatus = ProductActivatedStatus;
                    }
                    else
                    {
                        // licStatus is still 0 when this runs, so the comparison holds and the
                        // trial prefix alone decides.
                        if (licStatus < ProductActivatedStatus && lic != null && lic.LicenseText.StartsWith("Trial License", StringComparison.Ordinal))
                        {
                            // See if the string has digits in it.
                            licStatus = TrialActivatedStatus;
                            // Takes the first run of digits as the day count; for example, a text
                            // containing "12 days" gives daysRemaining 12. With no digits it stays
                            // null, and the formatted message shows an empty count.
                            var regex = new Regex(@"\d+");
                            var match = regex.Match(lic.LicenseText);
                            if (match.Success)
                            {
                                daysRemaining = int.Parse(match.Groups[0].Value);
                            }
                        }
                    }
                    // Caches the result, including 0 for a failed lookup, which also records that
                    // a check has run.
                    newLicenseStatus = licStatus;
                }
            }
            else
            {
                licStatus = newLicenseStatus;
            }
            // Any status other than 4 or 5 is a failure, and the completion throws with the
            // matching text. For example, status 0 gives index -1, which GetStatusMessage turns
            // into the invalid-or-missing message.
            if (licStatus < ProductActivatedStatus || licStatus > TrialActivatedStatus)
            {
                DisplayMessage(GetStatusMessage(licStatus - 1, daysRemaining), () => { throw new UnauthorizedAccessException(GetStatusMessage(licStatus - 1, daysRemaining)); });
                return;
            }
            // After a lookup, newLicenseStatus equals licStatus, so this holds for every trial
            // result. The formatted message goes to DisplayMessage with no completion.
            if (licStatus == TrialActivatedStatus && newLicenseStatus != int.MinValue)
            {
                DisplayMessage(GetStatusMessage(licStatus - 1, daysRemaining));
            }
        }

        /// <summary>
        /// Picks a msgs entry by index, with negative indexes falling back to 0, and fills {0} with
        /// the day count. For example, index 4 with 12 days yields the evaluation text ending in
        /// "You have 12 days remaining."
        /// </summary>
        private static string GetStatusMessage(int msgNumber, int? daysRemaining)
        {
            if (msgNumber < 0 || msgNumber > msgs.Length)
            {
                msgNumber = 0;
            }
            var message = msgs[msgNumber];
            if (message.IndexOf("{0}") > -1)
            {
                message = string.Format(message, daysRemaining);
            }

            return message;
        }

        /// <summary>
        /// Only runs the completion; without one nothing happens, so a message has effect only
        /// through what the completion does, such as throwing.
        /// </summary>
        private static void DisplayMessage(string msg, Action completion = null)
        {
            if (completion != null)
            {
                completion();
            }
        }
        /// <summary>
        /// Publishes the product code list before the lookup. A found license is verified and its
        /// out values are discarded; when none is found, the no-license data object is returned in
        /// its place.
        /// </summary>
        private static ILicenseData<C1Product> CheckRunTimeLicense()
        {
            C1GCLicenseManager.ValidProductCodes = ValidProductCodes;
            var lic = C1GCLicenseManager.GetRuntimeLicense(_product);
            if (lic != null)
            {
                ActivationState licstate;
                string licenseText;
                lic.VerifyLicense(out licstate, out licenseText);
            }
            else
            {
                lic = C1GCLicenseManager.GetNoLicenseData(_product, true);
            }
            return lic;
        }

        /// <summary>
        /// Same sequence as CheckRunTimeLicense, but reads the design-time license and passes false
        /// to GetNoLicenseData.
        /// </summary>
        private static ILicenseData<C1Product> CheckDesignTimeLicense()
        {
            C1GCLicenseManager.ValidProductCodes = ValidProductCodes;
            var lic = C1GCLicenseManager.GetDesigntimeLicense();
            if (lic != null)
            {
                ActivationState licstate;
                string licenseText;
                lic.VerifyLicense(out licstate, out licenseText);
            }
            else
            {
                lic = C1GCLicenseManager.GetNoLicenseData(_product, false);
            }
            return lic;
        }

        private static bool IsDesignTime()
        {
            return false;
        }

    }

    /// <summary>
    /// Assembly-level, repeatable attribute whose strings name the assemblies allowed to use this
    /// one. Each string is a ';'-separated list of name fragments.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
    internal sealed class C1AllowedCallerAttribute : Attribute
    {
        public C1AllowedCallerAttribute(params string[] tokens)
        {
            AllowedAssemblies = tokens;
        }

        private string[] AllowedAssemblies { get; set; }

        /// <summary>
        /// Returns the full name of the assembly that declares the frame's method. It returns null
        /// when the method, type or assembly is missing or reflection throws, and the caller skips
        /// such frames.
        /// </summary>
        private static string GetStackframeAssemblyName(StackFrame sf)
        {
            string asmName = null;

            try
            {
                MethodBase mb = sf.GetMethod();
                if (mb != null)
                {
                    Type rt = mb.ReflectedType;
                    if (rt != null)
                    {
                        Assembly asm = rt.Assembly;
                        if (asm != null)
                        {
                            asmName = asm.FullName;
                        }
                    }
                }
            }
            catch
            {
                asmName = null;
            }

            return asmName;
        }

        /// <summary>
        /// Returns true as soon as a stack frame comes from an assembly that has a different full
        /// name and a different PublicKeyToken suffix from this one, and that matches an allowed
        /// entry. It returns false in every other case, including when there are no attributes or
        /// entries.
        /// </summary>
        internal static bool IsAllowedAssembly()
        {
            C1AllowedCallerAttribute[] attributes = null;

            try
            {
                attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(C1AllowedCallerAttribute), false) as C1AllowedCallerAttribute[];
            }
            catch
            {
                // A failure while reading attributes is treated as having none, which yields
                // false.
                attributes = null;
            }

            if (attributes != null && attributes.Length > 0)
            {
                // Combine the AllowedAssemblies from all tokens.
                List<string> allowedAssemblies = new List<string>();

                foreach (C1AllowedCallerAttribute attribute in attributes)
                {
                    string[] tokens = attribute.AllowedAssemblies;
                    if (tokens != null && tokens.Length > 0)
                    {
                        allowedAssemblies.AddRange(tokens);
                    }
                }

                // Check if there's anything in the list. If not, then return false.
                if (allowedAssemblies != null && allowedAssemblies.Count > 0)
                {
                    // Check the assemblies of the callers on the stack.
                    string asmFullName = Assembly.GetExecutingAssembly().FullName;
                    // Everything from the last "PublicKeyToken=" onward is compared below. If the
                    // name lacks it, or it starts the name, no frame is examined.
                    int asmTokenIndex = asmFullName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
                    if (asmTokenIndex > 0)
                    {
                        string asmToken = asmFullName.Substring(asmTokenIndex);

                        StackFrame[] frames = (new StackTrace()).GetFrames();
                        if (frames != null && frames.Length > 0)
                        {
                            foreach (StackFrame frame in frames)
                            {
                                string frmAsmFullName = GetStackframeAssemblyName(frame);
                                if (frmAsmFullName != null && frmAsmFullName != asmFullName)
                                {
                                    int checkTokenIndex = frmAsmFullName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
                                    // Frames whose assemblies carry the same token suffix as this
                                    // one are skipped and never grant access.
                                    if (frmAsmFullName.Substring(checkTokenIndex) != asmToken)
                                    {
                                        // Check whether this caller is allowed to use this assembly.
                                        foreach (string s in allowedAssemblies)
                                        {
                                            // All fragments of one entry must appear in the
                                            // caller's full name, in order and case-insensitively,
                                            // and each search starts after the previous match. For
                                            // example, entry "A;B" matches "A, ... B", but "B;A"
                                            // does not.
                                            string[] tokens = s.Split(';');
                                            if (tokens != null && tokens.Length > 0)
                                            {
                                                int index = 0;
                                                foreach (string token in tokens)
                                                {
                                                    index = frmAsmFullName.IndexOf(token, index, StringComparison.OrdinalIgnoreCase);
                                                    if (index < 0)
                                                    {
                                                        break;
                                                    }
                                                    index += token.Length;
                                                }

                                                // If found all tokens, then the caller may use this assembly.
                                                if (index >= 0)
                                                {
                                                    // The first matching frame and entry decide; the
                                                    // remaining frames are not examined.
                                                    return true;
                                                }
                                            }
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
}
