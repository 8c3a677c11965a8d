/*
 * Plugs into the .NET LicenseProvider model for one licensed component type. GetLicense gets a
 * license source, by default the static run-time license for T, validates it and returns a
 * KeyLicense whose key is the message from Validate. If no source is found and exceptions are
 * allowed, it uses an optional fallback license or a resource string to build the text of a
 * LicenseException. Virtual hooks decide whether a state needs notifying and whether usage is
 * blocked, and they perform the exit, so subclasses can change each step on its own. A static
 * notifier per closed generic type routes the first notification into OnLicenseFailed.
 */
namespace GrapeCity.Common
{
    using System;
    using System.IO;
    using System.Text;
    using System.Globalization;
    using System.Diagnostics;
    using System.Reflection;
    using System.ComponentModel;
    using GrapeCity.Common.Resources;

    internal class ComponentLicenseProvider<T> : LicenseProvider where T : LicensedComponent, new()
    {
        /// <summary>
        /// Static, so there is one per closed type ComponentLicenseProvider&lt;T&gt;; once it is
        /// set, later OnLicenseChecked calls do nothing, which limits OnLicenseFailed to the first
        /// notification for each T.
        /// </summary>
        private static LicenseCheckNotifier notifier;

        public sealed override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            ILicense<T> license = null;
            try
            {
                // Failures from the source matter only when allowExceptions is true; otherwise
                // they are swallowed, license stays null, and the method returns null below.
                license = this.GetLicenseSource(context, type, instance);
            }
            catch (Exception ex)
            {
                if (allowExceptions)
                {
                    // IO and access errors are rethrown as new, empty exceptions of the same type,
                    // while every other exception is rethrown unchanged.
                    if (ex is IOException)
                    {
                        throw new IOException();
                    }
                    if (ex is UnauthorizedAccessException)
                    {
                        throw new UnauthorizedAccessException();
                    }
                    throw;
                }
            }
            if (license == null)
            {
                if (allowExceptions)
                {
                    string str = null;
                    // GetFallbackLicense returns null unless overridden, so the default path
                    // builds the message from the "RunNotExistBody" or "DesignNotExistBody"
                    // resource, formatted with the instance's type name; with no instance either,
                    // the exception carries a null message.
                    license = this.GetFallbackLicense();
                    if (license != null)
                    {
                        this.OnLicenseChecked(license.Component(), ActivationState.NoLicense, license, instance);
                        Resources.LicenseOutputInfo resourceItem;
                        str = GrapeCity.Common.Resources.LicenseResources.qy(license.Component(), license.IsLocked(), ActivationState.NoLicense, 0, out resourceItem);
                    }
                    else if (instance != null)
                    {
                        string text = ((LicenseManager.UsageMode == LicenseUsageMode.Runtime) ? "Run" : "Design") + "NotExistBody";
                        text = GrapeCity.Common.Resources.LicenseResources.k().GetString(text, GrapeCity.Common.Resources.LicenseResources.j());
                        str = string.Format(text, instance.GetType().ToString());
                    }
                    throw new LicenseException(type, instance, str);
                }
                // With exceptions disallowed and no license, nothing is notified and null is
                // returned.
                return null;
            }
            T component = license.Component();
            ActivationState state;
            string licenseKey;
            // Validate fills both the state and the string that becomes the returned license key;
            // for a NoLicense2 source the key is "No License".
            license.Validate(out state, out licenseKey);
            // When exceptions are disallowed, the state is not acted on at all, yet a KeyLicense
            // is still returned.
            if (allowExceptions)
            {
                // By default every state except ProductActivated counts as needing activation and
                // triggers a notification.
                if (this.RequiresActivation(component, state, license, instance))
                {
                    this.OnLicenseChecked(component, state, license, instance);
                }
                // Only locked licenses can stop the application; an unlocked license in any state
                // is let through.
                if (license.IsLocked() && this.ShouldBlockUsage(component, state, license, instance))
                {
                    this.ExitApplication(component, state, license, instance);
                }
            }
            return new KeyLicense(licenseKey);
        }

        /// <summary>
        /// The context, type and instance are ignored by default; subclasses can override this to
        /// pick the source per call.
        /// </summary>
        protected virtual ILicense<T> GetLicenseSource(LicenseContext context, Type type, object instance) => this.GetDefaultLicense();

        protected virtual ILicense<T> GetDefaultLicense() => LicenseSource<T>.RunTimeLicense;

        /// <summary>
        /// Creates the notifier only on the first call, and that construction calls
        /// OnLicenseFailed; the arguments of later calls are ignored.
        /// </summary>
        public virtual void OnLicenseChecked(T component, ActivationState state, ILicense<T> license, object instance)
        {
            if (notifier == null)
            {
                notifier = new LicenseCheckNotifier(this, component, state, license, instance);
            }
        }

        protected virtual bool RequiresActivation(T component, ActivationState state, ILicense<T> license, object instance) => !(state == ActivationState.ProductActivated);

        protected virtual void OnLicenseFailed(T component, ActivationState state, ILicense<T> license, object instance)
        {
        }

        /// <summary>
        /// Returns caption, display info and body; the body is the summary, a blank line, the
        /// details, a blank line, the header, then a dashed rule on its own line, then the license
        /// details with expiry date, serial and product line.
        /// </summary>
        protected Tuple<string, GrapeCity.Common.Resources.LicenseDisplayInfo, string> BuildLicenseMessage(T component, ActivationState state, ILicense<T> license)
        {
            bool isLocked = license.IsLocked();
            int daysRemaining = license.DaysRemaining();
            string caption = GrapeCity.Common.Resources.LicenseResources.e();
            GrapeCity.Common.Resources.LicenseDisplayInfo displayInfo = GrapeCity.Common.Resources.LicenseResources.qy(state);
            string summary = GrapeCity.Common.Resources.LicenseResources.qy(component, isLocked, state, daysRemaining);
            GrapeCity.Common.Resources.LicenseOutputInfo outputInfo;
            string details = GrapeCity.Common.Resources.LicenseResources.qy(component, isLocked, state, daysRemaining, out outputInfo);
            string header = GrapeCity.Common.Resources.LicenseResources.b();
            string licenseInfo = GrapeCity.Common.Resources.LicenseResources.qy(component, isLocked, state, license.ExpirationDate(), license.SerialNumber(), license.ProductLine());
            string body = string.Format(CultureInfo.InvariantCulture, "{0}{4}{4}{1}{4}{4}{2}{4}--------------------------------------------------------------{4}{3}", summary, details, header, licenseInfo, Environment.NewLine);
            return new Tuple<string, GrapeCity.Common.Resources.LicenseDisplayInfo, string>(caption, displayInfo, body);
        }

        /// <summary>
        /// Example: TrialActivated or ProductActivated gives false; TrialExpired, ProductExpired or
        /// NoLicense gives true, which exits the process when the license is locked.
        /// </summary>
        protected virtual bool ShouldBlockUsage(T component, ActivationState state, ILicense<T> license, object instance) => state != ActivationState.ProductActivated && !(state == ActivationState.TrialActivated);

        protected virtual void ExitApplication(T component, ActivationState state, ILicense<T> license, object instance)
        {
            // Ends the whole process with exit code 0, not just the component.
            Environment.Exit(0);
        }

        /// <summary>
        /// True only when the entry assembly's full name starts with "UserControlTestContainer",
        /// ignoring case; a null entry assembly gives false.
        /// </summary>
        protected virtual bool IsTestContainer()
        {
            Assembly entryAssembly = Assembly.GetEntryAssembly();
            if (entryAssembly != (Assembly)null && entryAssembly.FullName.StartsWith("UserControlTestContainer", System.StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return false;
        }

        protected virtual ILicense<T> GetFallbackLicense() => null;

        internal static void LaunchLicenseManager()
        {
            // Builds the tool's path under the common application data folder and starts it
            // through the shell only if the file exists; otherwise it does nothing.
            string str = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "GrapeCity", "gclm", "gclm.exe");
            if (File.Exists(str))
            {
                Process.Start(new System.Diagnostics.ProcessStartInfo {
                    FileName = str,
                    UseShellExecute = true
                });
            }
        }

        /// <summary>
        /// All its work is in its constructor; creating it into the static field is what records
        /// that OnLicenseFailed has already run.
        /// </summary>
        class LicenseCheckNotifier
        {
            public LicenseCheckNotifier(ComponentLicenseProvider<T> provider, T component, ActivationState state, ILicense<T> license, object instance)
            {
                provider.OnLicenseFailed(component, state, license, instance);
            }
        }
    }
}
