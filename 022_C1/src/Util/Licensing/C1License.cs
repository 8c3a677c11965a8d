using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Resources;
using C1.Util;
using SmartAssembly.Attributes;
using System.Security;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GrapeCity.Common;

namespace C1.Util.Licensing
{
    /// <summary>
    /// Contains information about a license validation, including whether it is
    /// valid or expired.
    /// </summary>
    class LicenseInfo : License
    {
        /// <summary>
        /// Trial length in days used when no explicit day count was set.
        /// </summary>
        internal const int EVAL_DURATION = 30;

        public override void Dispose() { }
        public override string LicenseKey
        {
            get { return Key; }
        }

        internal string Key { get; set; }

        /// <summary>
        /// The number of days elapsed in the evaluation.
        /// </summary>
        internal int evalDaysElapsed = int.MaxValue;
        /// <summary>
        /// int.MinValue marks "not set"; the getter then derives the value on first read.
        /// </summary>
        private int _explicitEvalDaysLeft = int.MinValue;


        internal LicenseInfo(Type type, LicenseStatus licenseStatus)
        {
            Type = type;
            LicenseStatus = licenseStatus;
        }

        /// <summary>
        /// Status of license on current control as of initialization.
        /// </summary>
        internal LicenseStatus LicenseStatus { get; set; }
        internal Type Type { get; set; }

        /// <summary>
        /// The number of days the software has been running.
        /// </summary>
        internal int EvaluationDaysElapsed
        {
            get
            {
                // Unlicensed reports -1 elapsed, which the getter turns into 31 days left.
                if (LicenseStatus == LicenseStatus.Unlicensed)
                    return -1;
                return evalDaysElapsed;
            }
        }

        internal bool ShouldNag { get; set; }
        internal bool IsValid
        {
            get { return LicenseStatus == LicenseStatus.Valid; }
        }
        internal bool IsExpired
        {
            get { return LicenseStatus == LicenseStatus.Expired; }
        }

        internal bool IsLocalHost { get; set; }

        /// <summary>
        /// The number of days until the run-time palette is invalidated.
        /// Positive values mean 'days remaining'. Negative values are the
        /// number of days since the trial has expired.
        /// </summary>
        internal int EvaluationDaysLeft
        {
            get
            {
                // Derived once and then kept. With the default elapsed of int.MaxValue this gives
                // 30 - 2147483647 = -2147483617, with no overflow.
                if (_explicitEvalDaysLeft == int.MinValue)
                    _explicitEvalDaysLeft = EVAL_DURATION - EvaluationDaysElapsed;
                return _explicitEvalDaysLeft;
            }
            set
            {
                _explicitEvalDaysLeft = value;
                // Any value of zero or less marks the license Expired. Zero is stored as -1, so a
                // positive count always means days still remaining.
                if (_explicitEvalDaysLeft <= 0)
                {
                    if (_explicitEvalDaysLeft == 0)
                    {
                        // on the day no days are left the trial has expired as well
                        _explicitEvalDaysLeft = -1;
                    }
                    LicenseStatus = LicenseStatus.Expired;
                }
            }
        }
    }

    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    [DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    sealed class C1AboutNameAttribute : Attribute
    {
        private string _aboutName;
        public C1AboutNameAttribute(string aboutName)
        {
            _aboutName = aboutName;
        }

        public string AboutName
        {
            get
            {
                return _aboutName;
            }
        }
    }

    /// <summary>
    /// Lists the assemblies that are allowed to host the controls.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
    [DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	sealed class C1AllowedCallerAttribute : Attribute
    {
        /// <summary>
        /// List of assembly name parts (separated by ';') of the assemblies that are permitted to host the controls.
        /// </summary>
        private static string[] tokens = null;

        public C1AllowedCallerAttribute(params string[] tokens)
        {
            AllowedAssemblies = tokens;
        }

        private string[] AllowedAssemblies { get; set; }

        /// <summary>
        /// Gets the full name of the assembly declaring the method of the given stack frame.
        /// </summary>
        /// <param name="sf"></param>
        /// <returns>The assembly's full name, or null if it cannot be determined.</returns>
        private static string GetStackframeAssemblyName(StackFrame sf)
        {
            string retval = null;
            try
            {
                var mb = sf.GetMethod();
                if (mb != null)
                {
                    var t = mb.ReflectedType;
                    if (t != null)
                    {
                        var a = t.Assembly;
                        if (a != null)
                            retval = a.FullName;
                    }
                }
            }
            catch { retval = null; } // caller will check for null
            return retval;
        }

        /// <summary>
        /// Loose search to determine whether the current AppDomain can be trusted
        /// to talk to this assembly or not. Search is performed by enumerating
        /// the methods on the calling stack chain, and trying to find a match at any level.
        /// If search is not possible, assembly is not trusted.
        /// Algorithm: More permissive than knowing beyond doubt the application identity and
        /// trust; less permissive than allowing anything.
        /// </summary>
        /// <returns></returns>
        internal static bool IsAllowedAssembly()
        {
            C1AllowedCallerAttribute[] tarr = null;
            // Attribute tokens are read once and kept in a static field. If the assembly has no
            // such attributes, tokens stays null and the reflection is repeated on each call.
            if (tokens == null)
            {
                try
                {
				    tarr = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(C1AllowedCallerAttribute), false) as C1AllowedCallerAttribute[];
                }
                catch { tarr = null; }

                if (tarr != null && tarr.Length != 0)
                {
                    List<string> sl = new List<string>();
                    foreach (C1AllowedCallerAttribute att in tarr)
                    {
                        var s = att.AllowedAssemblies;
                        if (s == null || s.Length == 0)
                            continue;
                        else
                            sl.AddRange(s);
                    }

                    if (sl.Count > 0)
                        tokens = sl.ToArray();
                    else
                        tokens = new string[0];
                }
            }
            if (tokens != null && tokens.Length > 0)
            {
                var id = Assembly.GetExecutingAssembly().FullName;
                var pti = id.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
                // Requires a signed assembly; otherwise no caller is allowed.
                if (pti > 0)
                {
                    var pt = id.Substring(pti);
                    var frames = new StackTrace().GetFrames();
                    if (frames != null && frames.Length > 0)
                    {
                        foreach (var f in frames)
                        {
                            string fal = GetStackframeAssemblyName(f);
                            // Frames from this assembly, or whose assembly cannot be found, are
                            // skipped.
                            if (fal == id || fal == null)
                                continue;
                            // skip assemblies signed with the same key
                            var fpti = fal.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
                            // Assumes every other frame's assembly name carries a PublicKeyToken
                            // part.
                            var fpt = fal.Substring(fpti);
                            if (fpt == pt)
                                continue;
                            // The actual check:
                            foreach (var t in tokens)
                            {
                                // A token matches when its ';'-separated parts occur in order,
                                // case-insensitively, in the caller's full name. For example,
                                // "Foo;Bar" matches "Foo.Bar, Version=...". An empty part matches
                                // at the current position.
                                string[] ts = t.Split(';');
                                if (ts == null || ts.Length == 0)
                                    continue;

                                var anchor = 0;

                                foreach (var s in ts)
                                {
                                    anchor = fal.IndexOf(s, anchor, StringComparison.OrdinalIgnoreCase);
                                    if (anchor < 0)
                                        break;

                                    anchor += s.Length;
                                }

                                if (anchor >= 0)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = false, AllowMultiple=true)]
    [DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	sealed class C1ProductInfoAttribute : Attribute
    {
        private string _productCode;
        private string _productGUID;
        public C1ProductInfoAttribute(string productCode, string productGUID)
        {
            _productCode = productCode;
            _productGUID = productGUID;
        }

        public string ProductCode
        {
            get
            {
                return _productCode;
            }
        }

        public string ProductGUID
        {
            get
            {
                return _productGUID;
            }
        }
    }
}
