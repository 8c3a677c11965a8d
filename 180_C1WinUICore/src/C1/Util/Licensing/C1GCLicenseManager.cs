/*
 * LicenseHelper.Validate works out the license status once per process and keeps it in static
 * fields that later calls return. At design time it reads the design-time license, falls back to
 * new design license data, shows a nag dialog once, and throws on expired or invalid text. At run
 * time it first checks C1AllowedCallerAttribute by walking the call stack. Otherwise it gets the
 * runtime license, then shows a dialog, sets ShouldNag, exits the process or throws, depending on
 * the state and whether the process is interactive. ShowLicenseDialogCore hosts WinUILicenseDialog
 * on the XamlRoot of the given element or one of its parents.
 */
using C1.WinUI.Core;
using GrapeCity.Common;
using GrapeCity.Common.Resources;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using Windows.System;

namespace C1.Util.Licensing
{
    // LicenseHelper used in C1 products
    internal class LicenseHelper
    {
        /// <summary>
        /// Cached result of the last Validate pass. It is returned directly once _nagged is true
        /// and this is set, or once an allowed caller has been found.
        /// </summary>
        static ILicenseData<C1Product> _gcLicenseInfo = null;
        /// <summary>
        /// Its ValidProductCodes are copied into C1GCLicenseManager before every lookup, and it is
        /// the product shown by the about box.
        /// </summary>
        static C1Product _product = new C1WinUIProduct();
        /// <summary>
        /// Once true, every Validate call returns _gcLicenseInfo unchanged. The allowed-caller path
        /// never assigns it, so it stays null unless an earlier call cached data.
        /// </summary>
        static bool _hasAllowedCaller = false;

        /// <summary>
        /// Same as the three-argument overload with the nag dialog allowed.
        /// </summary>
        internal static ILicenseData<C1Product> Validate(Type type, object instance)
        {
            return Validate(type, instance, true);
        }

        internal static ILicenseData<C1Product> Validate(Type type, object instance, bool showNagDialog)
        {
            // && binds tighter than ||, so this reads as (cached and already nagged) or allowed
            // caller.
            if (_gcLicenseInfo != null && _nagged || _hasAllowedCaller)
            {
                return _gcLicenseInfo;
            }
            else
            {
                ActivationState state;
                ILicenseData<C1Product> licInfo;
                var isDesignTime = IsDesignTime();
                if (isDesignTime)
                {
                    string message;
                    licInfo = CheckDesignTimeLicense(out state, out message);
                    // With no design-time license at all, design license data for C1SEProduct
                    // replaces the result, and its text and state are used from here on.
                    if (state == ActivationState.NoLicense)
                    {
                        licInfo = C1GCLicenseManager.GetNewDesignLicenseData(new C1SEProduct());
                        message = licInfo.LicenseText;
                        state = licInfo.State;
                    }
                    // Trial and expiry are detected from the license text. A text starting "Trial
                    // License" nags once and continues, while a text containing "Expired", or an
                    // InvalidLicense state, nags once and then throws.
                    if (message.StartsWith("Trial License") || message.Contains("Expired") || state == ActivationState.InvalidLicense)
                    {
                        // show nag screen only once
                        if (!_nagged)
                        {
                            _nagged = true;
                            ShowLicenseDialogCore(licInfo.Product, state, licInfo, instance);
                        }

                        if (message.Contains("Expired") || state == ActivationState.InvalidLicense)
                        {
                            throw new LicenseException(type);
                        }
                    }
                    // A clean design-time license never sets _nagged, so later calls skip the
                    // cached shortcut and check again.
                    _gcLicenseInfo = licInfo;
                    return licInfo;
                }

                else
                {
                    // Allowed callers get null instead of license data, so callers of Validate
                    // must handle a null result.
                    if (C1AllowedCallerAttribute.IsAllowedAssembly())
                    {
                        _hasAllowedCaller = true;
                        state = ActivationState.ProductActivated;
                        _nagged = true;
                        return null;
                    }
                    licInfo = CheckRunTimeLicense();
                    state = licInfo.State;
                    // Only a state other than ProductActivated that has not yet nagged gets a
                    // dialog or a ShouldNag flag.
                    if (state != ActivationState.ProductActivated && !_nagged)
                    {
                        if (showNagDialog && Environment.UserInteractive)
                        {
                            _nagged = true;
                            ShowLicenseDialogCore(licInfo.Product, state, licInfo, instance);
                        }
                        // When no dialog could be shown, the license data carries ShouldNag
                        // instead, and _nagged still becomes true so this happens only once.
                        if (!_nagged)
                        {
                            licInfo.ShouldNag = true;
                            _nagged = true;
                        }
                    }
                    _gcLicenseInfo = licInfo;
                    // After the block above, _nagged is false only for ProductActivated. So exit
                    // or throw happens only when the dialog was not allowed or the process is not
                    // interactive, and the state is neither activated nor trial. For example, a
                    // non-interactive process with an expired trial throws LicenseException with
                    // the license text, while an interactive one called with showNagDialog false
                    // exits with code 1.
                    if (!showNagDialog || !Environment.UserInteractive || !_nagged)
                    {
                        if (state != ActivationState.ProductActivated && state != ActivationState.TrialActivated)
                        {
                            if (Environment.UserInteractive)
                                Environment.Exit(1);
                            else
                                throw new LicenseException(type, instance, licInfo.LicenseText);
                        }
                    }
                    // An activated product sets _nagged, so the next call takes the cached
                    // shortcut at the top.
                    _nagged |= state == ActivationState.ProductActivated;
                    return licInfo;
                }
            }
        }
		internal static void _doBreak()
		{
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		internal static void ShowAboutBox(object instance)
        {
            // GetC1Type gives null when no type in the chain comes from an assembly marked with
            // C1ProductInfoAttribute, and then nothing is shown.
            Type type = GetC1Type(instance);
            if (type != null)
            {
                ShowAboutBox(type, _gcLicenseInfo);
            }
        }

        /// <summary>
        /// licInfo must be non-null because its State is read.
        /// </summary>
        static void ShowAboutBox(Type type, ILicenseData<C1Product> licInfo)
        {
            ShowLicenseDialogCore(_product, licInfo.State, licInfo);
        }
        internal static void ShowAboutBox(Type type, ILicenseData<C1Product> licInfo, bool designTime)
        {
            ShowLicenseDialogCore(_product, licInfo.State, licInfo);
        }


        /// <summary>
        /// The lock on typeof(DispatcherQueue) serializes dialog setup with ShowMessageDialog.
        /// Dialogs are started with ShowAsync and not awaited, so this returns before the user
        /// closes them.
        /// </summary>
        protected static void ShowLicenseDialogCore(C1Product product, ActivationState state, ILicenseData<C1Product> licenseData, object instance = null)
        {
            lock (typeof(DispatcherQueue))
            {
                if (instance is FrameworkElement fe)
                {
                    // Takes the first element from GetParents(true) that has a XamlRoot. If none
                    // does, fe stays the original element.
                    foreach (FrameworkElement item in fe.GetParents(true))
                    {
                        if (item.XamlRoot != null)
                        {
                            fe = item;
                            break;
                        }
                    }
                    // With no XamlRoot anywhere, the method returns without a dialog, an exit or
                    // an exception.
                    if (fe.XamlRoot != null)
                    {
                        var dq = DispatcherQueue.GetForCurrentThread();
                        Action closeButtonClick = null;
                        // Activated and trial states leave closeButtonClick null, so closing the
                        // dialog does nothing more. Every other state exits the process or throws
                        // when the dialog is closed.
                        switch (state)
                        {
                            case ActivationState.ProductActivated:
                            case ActivationState.TrialActivated:
                                break;
                            default:
                                closeButtonClick = () =>
                                {
                                    if (Environment.UserInteractive)
                                    {
                                        Environment.Exit(1);
                                    }
                                    else
                                    {
                                        throw new LicenseException(product.GetType(), instance, licenseData.LicenseText);
                                    }
                                };
                                break;
                        }
                            
                        // A thread without a dispatcher queue gets a null dq, and the dialog is
                        // then built directly on this thread. TryEnqueue instead creates it later,
                        // when the queue runs the callback after the lock is released.
                        if (dq != null)
                        {
                            dq.TryEnqueue(DispatcherQueuePriority.Normal, () =>
                            {
#pragma warning disable CS0618
                                var od = new WinUILicenseDialog<C1Product>(product, licenseData, null, closeButtonClick);
#pragma warning restore CS0618
                                // Borrowing the host's XamlRoot ties the dialog to the same window
                                // as the element.
                                if (od.XamlRoot == null)
                                {
                                    od.XamlRoot = fe.XamlRoot;
                                }
                                od.ShowAsync();
                            });
                        }
                        else
                        {
#pragma warning disable CS0618
                            var od = new WinUILicenseDialog<C1Product>(product, licenseData, null, closeButtonClick);
#pragma warning restore CS0618
                            if (od.XamlRoot == null)
                            {
                                od.XamlRoot = fe.XamlRoot;
                            }
                            od.ShowAsync();
                        }
                    }
                }
                else
                {
                    // Without a FrameworkElement, including a null instance, no dialog can be
                    // hosted. An interactive process therefore exits with code 1, and otherwise
                    // LicenseException is thrown.
                    if (Environment.UserInteractive)
                    {
                        Environment.Exit(1);
                    }
                    else
                    {
                        throw new LicenseException(product.GetType(), instance, licenseData.LicenseText);
                    }
                }
            }
        }

        /// <summary>
        /// The static ValidProductCodes must be set before the lookup, so this assignment comes
        /// first.
        /// </summary>
        static ILicenseData<C1Product> CheckRunTimeLicense()
        {
            C1GCLicenseManager.ValidProductCodes = _product.ValidProductCodes;
            return C1GCLicenseManager.GetRuntimeLicense(_product);
        }

        /// <summary>
        /// An existing design-time license fills state and text through VerifyLicense. Without one,
        /// no-license data for _product supplies both.
        /// </summary>
        static ILicenseData<C1Product> CheckDesignTimeLicense(out ActivationState state, out string licenseText)
        {
            C1GCLicenseManager.ValidProductCodes = _product.ValidProductCodes;
            ILicenseData<C1Product> licInfo = C1GCLicenseManager.GetDesigntimeLicense();
            if (licInfo != null)
            {
                licInfo.VerifyLicense(out state, out licenseText);
            }
            else
            {
                licInfo = C1GCLicenseManager.GetNoLicenseData(_product, false);
                state = licInfo.State;
                licenseText = licInfo.LicenseText;
            }
            return licInfo;
        }

        /// <summary>
        /// Shared by every Validate path and both dialog helpers' callers. Once true, together with
        /// cached data, Validate stops checking.
        /// </summary>
        static bool _nagged = false;

        /// <summary>
        /// With daysLeft 10, the message names the date ten days from today. With 0 or less, it
        /// says the period has ended. The dialog appears only when an element with a XamlRoot and a
        /// dispatcher queue are found, and closing it never exits or throws.
        /// </summary>
        static void ShowMessageDialog(int daysLeft, object instance)
        {
            string message = null;
            var caption = LicenseResource.GetDialogTitle();
            if (daysLeft > 0)
            {
                message = "This assembly is currently in BETA testing and will expire\r\non " + DateTime.Today.AddDays(daysLeft).ToLongDateString() + ".";
            }
            else
            {
                message = "The BETA test period for this assembly has ended.\r\n"
                        + "To continue using this product, please visit our website or contact us to obtain the latest version.";
            }
            lock (typeof(DispatcherQueue))
            {
                if (instance is FrameworkElement fe)
                {
                    foreach (FrameworkElement item in fe.GetParents(true))
                    {
                        if (item.XamlRoot != null)
                        {
                            fe = item;
                            break;
                        }
                    }
                    if (fe.XamlRoot != null)
                    {
                        var dq = DispatcherQueue.GetForCurrentThread();
                        if (dq != null)
                        {
                            dq.TryEnqueue(DispatcherQueuePriority.Normal, () =>
                            {
                                ContentDialog cd = new ContentDialog()
                                {
                                    Title = caption,
                                    Content = message,
                                    
                                    CloseButtonText = "Ok",
                                };
                                if (cd.XamlRoot == null)
                                {
                                    cd.XamlRoot = fe.XamlRoot;
                                }
                                cd.ShowAsync();
                            });
                        }
                    }
                }
            }
        }
        
        static bool IsDesignTime()
        {
            return global::Windows.ApplicationModel.DesignMode.DesignModeEnabled;
        }

        #region helper methods
        /// <summary>
        /// Walks from the runtime type up through base types, stopping before object, so a user
        /// subclass of a control yields the first base type from a marked assembly. instance must
        /// not be null, since GetType is called on it.
        /// </summary>
        internal static Type GetC1Type(object instance)
        {
            Type type = instance.GetType();
            for (; type != null && type != typeof(object); type = type.BaseType)
            {
                if (IsC1Assembly(type.Assembly))
                {
                    return type;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches by the attribute's simple type name, so any attribute class named
        /// C1ProductInfoAttribute counts, whatever its namespace.
        /// </summary>
        private static bool IsC1Assembly(Assembly asm)
        {
            var atts = asm.GetCustomAttributes(false);
            foreach (var att in atts)
            {
                if (att.GetType().Name == ("C1ProductInfoAttribute"))
                    return true;
            }
            return false;
        }
        #endregion

    }

    // keeps product info in Assembly custom attribute
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    sealed internal class C1ProductInfoAttribute : Attribute
    {
        private string _productCode;
        private string _productGUID;

        public C1ProductInfoAttribute(string productCode, string productGUID)
        {
            _productCode = productCode;
            _productGUID = productGUID;
        }

        public string ProductCode => _productCode;

        public string ProductGUID => _productGUID;

        static public C1ProductInfoAttribute[] GetProductInfoAttributes()
        {
            // Reads only the executing assembly's own attributes, not those of the caller.
            return Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(C1ProductInfoAttribute), false) as C1ProductInfoAttribute[];
        }
    }
    /// <summary>
    /// Each applied attribute adds its token strings to one combined list in IsAllowedAssembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
    sealed internal class C1AllowedCallerAttribute : Attribute
    {
        /// <summary>
        /// Each string is a ';'-separated sequence of fragments that must all appear, in order, in
        /// a caller's full assembly name.
        /// </summary>
        public C1AllowedCallerAttribute(params string[] tokens)
        {
            AllowedAssemblies = tokens;
        }
        private string[] AllowedAssemblies { get; set; }

        /// <summary>
        /// Null comes back when the frame has no method or reflected type, or when reflection
        /// throws, and such frames are skipped.
        /// </summary>
        private static string GetStackframeAssemblyName(StackFrame sf)
        {
            string fullName = null;
            try
            {
                MethodBase mb = sf.GetMethod();
                if (mb != null)
                {
                    Type t = mb.ReflectedType;
                    if (t != null)
                    {
                        Assembly ass = t.Assembly;
                        if (ass != null)
                        {
                            fullName = ass.FullName;
                        }
                    }
                }
            }
            catch
            {
                fullName = null;
            }

            return fullName;
        }
        /// <summary>
        /// Allows the caller when any stack frame from another assembly has a full name containing
        /// every fragment of some allowed entry, in order.
        /// </summary>
        static internal bool IsAllowedAssembly()
        {
            C1AllowedCallerAttribute[] atts = null;
            try
            {
                atts = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(C1AllowedCallerAttribute), false) as C1AllowedCallerAttribute[];
            }
            catch
            {
                atts = null;
            }

            if (atts != null && atts.Length > 0)
            {
                var allowedAssemblies = new List<string>();
                foreach (C1AllowedCallerAttribute att in atts)
                {
                    string[] aa = att.AllowedAssemblies;
                    if (aa != null && aa.Length > 0)
                    {
                        allowedAssemblies.AddRange(aa);
                    }
                }

                if (allowedAssemblies != null && allowedAssemblies.Count > 0)
                {
                    var currAssemblyName = Assembly.GetExecutingAssembly().FullName;

                    var pos = currAssemblyName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);

                    // If the executing assembly's full name has no PublicKeyToken= part, no caller
                    // is allowed.
                    if (pos > 0)
                    {
                        var publicKeyToken = currAssemblyName.Substring(pos);
                        var callStack = new StackTrace();
                        var stackframes = callStack.GetFrames();
                        if (stackframes != null && stackframes.Length > 0)
                        {

                            foreach (StackFrame sf in stackframes)
                            {
                                var stackAssemblyName = GetStackframeAssemblyName(sf);

                                // Frames from this assembly, and frames whose assembly could not
                                // be read, are ignored.
                                if (stackAssemblyName != currAssemblyName && stackAssemblyName != null)
                                {
                                    
                                    var p = stackAssemblyName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
                                    // Other assemblies named C1.WinUI.* with the same public key
                                    // token are passed over, so only outside callers can match.
                                    if (stackAssemblyName.Substring(p) == publicKeyToken && stackAssemblyName.StartsWith("C1.WinUI."))
                                    {
                                        continue;
                                    }

                                    foreach (var targetAssemblyName in allowedAssemblies)
                                    {
                                        // Each fragment is searched starting just after the
                                        // previous match. For the entry "Alpha;Beta", the name
                                        // "Alpha.Beta" matches Alpha at 0, moves to 5, and finds
                                        // Beta at 6, giving true. "Beta.Alpha" finds Alpha at 5,
                                        // moves to 10, and finds no Beta after that, giving -1.
                                        var tokens = targetAssemblyName.Split(';');
                                        if (tokens != null && tokens.Length > 0)
                                        {
                                            int index = 0;
                                            foreach (var token in tokens)
                                            {
                                                index = stackAssemblyName.IndexOf(token, index, StringComparison.OrdinalIgnoreCase);
                                                if (index < 0)
                                                {
                                                    break;
                                                }
                                                else
                                                {
                                                    index += token.Length;
                                                }
                                            }

                                            if (index >= 0)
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
            }

            // No frame matched any entry, or there were no entries at all.
            return false;

        }
    }
}
