/*
 * Implements the .NET LicenseProvider contract for a product type T, with virtual hooks that
 * subclasses can replace at each step. GetLicense obtains data through GetLicenseCore, verifies it
 * and records a design-time context. Only when allowExceptions is set may it then show a dialog or
 * end the process. A missing license yields either null or a LicenseException whose message comes
 * from LicenseResource. A dialog is raised at most once per closed generic type, through a static
 * helper whose constructor calls ShowLicenseDialogCore.
 */
using System;
using System.IO;
using System.Reflection;
using System.ComponentModel;
using System.Security;
using System.Security.Permissions;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using GrapeCity.Common.Resources;

namespace GrapeCity.Common
{
  internal class DralaRia<T> : LicenseProvider where T : Product, new()
  {
    private static ShowLicenseHelper _showLicenseHelper = null;

    public sealed override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
    {
      ILicenseData<T> licenseData = null;
      try
      {
        licenseData = this.GetLicenseCore(context, type, instance);
      }
      catch (Exception e)
      {
        // With allowExceptions false, any exception is swallowed and licenseData stays null, so
        // the call returns null below. IO and access errors are rethrown as new exceptions without
        // the original message.
        if (allowExceptions)
        {
          if (e is IOException)
          {
            throw new IOException();
          }
          else if (e is UnauthorizedAccessException)
          {
            throw new UnauthorizedAccessException();
          }
          else
          {
            throw;
          }
        }
      }

      if (licenseData == null)
      {
        if (allowExceptions)
        {
          string s = null;
          // A subclass may supply placeholder data so that the no-license dialog appears. The base
          // returns null, which falls back to a message naming the instance's type.
          licenseData = this.GetNoLicenseData();

          if (licenseData != null)
          {
            // show dialog
            this.ShowLicenseDialog(licenseData.Product, ActivationState.NoLicense, licenseData, instance);

            LicenseDialogWebLinkTarget webLinkTarget;
            s = LicenseResource.GetDialogBodyText(licenseData.Product, licenseData.IsRuntime, ActivationState.NoLicense, 0, out webLinkTarget);
          }
          else if (instance != null)
          {
            // At run time the resource key becomes "RunNotExistBody", otherwise
            // "DesignNotExistBody". With neither data nor instance, s stays null.
            var format = (LicenseManager.UsageMode == LicenseUsageMode.Runtime ? "Run" : "Design") + "NotExistBody";
            format = LicenseResource.ResourceManager.GetString(format, LicenseResource.Culture);
            s = string.Format(format, instance.GetType().ToString());
          }

          throw new LicenseException(type, instance, s);
        }
        else
        {
          return null;
        }
      }

      var product = licenseData.Product;

      ActivationState state;
      string licenseText;
      // The verified state and text, not licenseData.State, drive the dialog and exit decisions.
      // An ExLicenseData record returns ProductExpired with its fixed text here.
      licenseData.VerifyLicense(out state, out licenseText);

      if (context.UsageMode == LicenseUsageMode.Designtime)
      {
        this.WriteLicenseContext(context);
      }

      if (allowExceptions)
      {
        if (this.ShouldShowLicenseDialog(product, state, licenseData, instance))
        {
          this.ShowLicenseDialog(product, state, licenseData, instance);
        }

        // Only runtime records can end the process; at design time a dialog is the only
        // consequence.
        if (licenseData.IsRuntime && this.ShouldEndApplication(product, state, licenseData, instance))
        {
          this.EndApplication(product, state, licenseData, instance);
        }
      }
      // The license key is the text returned by VerifyLicense.
      return new GcNetFxLicense(licenseText);
    }

    protected virtual ILicenseData<T> GetLicenseCore(LicenseContext context, Type type, object instance)
    {
      if (context.UsageMode == LicenseUsageMode.Designtime)
      {
        return this.GetDesignTimeLicenseCore();
      }
      else
      {
        ILicenseData<T> licenseData = this.GetRuntimeLicenseCore();
        // A runtime lookup that finds nothing may still succeed in a designer host. If the
        // unrestricted permission demand throws, the catch skips the design-time fallback and the
        // runtime result is returned.
        if (licenseData == null || licenseData.State == ActivationState.NoLicense)
        {
          try
          {
            new PermissionSet(PermissionState.Unrestricted).Demand();

            if (this.VerifyDesignTimeEnvironment())
            {
              return this.GetDesignTimeLicenseCore();
            }
          }
          catch
          {
          }
        }
        return licenseData;
      }
    }

    protected virtual ILicenseData<T> GetDesignTimeLicenseCore()
    {
      return GcLicenseManager<T>.DesignTimeLicense;
    }

    protected virtual ILicenseData<T> GetRuntimeLicenseCore()
    {
      return GcLicenseManager<T>.RunTimeLicense;
    }

    protected virtual void WriteLicenseContext(LicenseContext context)
    {
      GcLicenseManager<T>.WriteLicenseContext(context);
    }

    public virtual void ShowLicenseDialog(T product, ActivationState state,
      ILicenseData<T> licenseData, object instance)
    {
      // create a private instance
      if (_showLicenseHelper == null)
        _showLicenseHelper = new ShowLicenseHelper(this, product, state, licenseData, instance);
    }

    protected virtual bool ShouldShowLicenseDialog(T product, ActivationState state, ILicenseData<T> licenseData, object instance)
    {
      return state != ActivationState.ProductActivated;
    }

    /// <summary>
    /// The base draws nothing; subclasses supply the actual dialog.
    /// </summary>
    protected virtual void ShowLicenseDialogCore(T product, ActivationState state,
      ILicenseData<T> licenseData, object instance)
    {
    }

    /// <summary>
    /// Returns the title, the dialog kind and the clipboard text. The clipboard text stacks header,
    /// body and detail header separated by blank lines, then a dashed rule and the detail info.
    /// </summary>
    protected Tuple<string, LicenseDialogKind, string> BuildDialogContents(T product, ActivationState state, ILicenseData<T> licenseData)
    {
      var runtime = licenseData.IsRuntime;
      var leftDays = licenseData.GetLeftDays();

      string dialogTitle = LicenseResource.GetDialogTitle();
      LicenseDialogKind dialogKind = LicenseResource.GetDialogKind(state);

      // イベント時の製品ライセンスメッセージ
      string headerText = LicenseResource.GetDialogHeaderText(product, runtime, state, leftDays);

      // 製品ライセンスメッセージ
      LicenseDialogWebLinkTarget webLinkTarget;
      string bodyText = LicenseResource.GetDialogBodyText(product, runtime, state, leftDays, out webLinkTarget);

      // 詳細ヘッダー
      string detailHeader = LicenseResource.GetDialogDetailHeaderText();

      // 詳細な情報
      string detailInfo = LicenseResource.GetDialogDetailInfo(product, runtime, state, licenseData.BaseDate, licenseData.MachineName, licenseData.SerialKey);

      // Ctrl+Cで clipboard にcopyする情報
      string clipboardText = string.Format(CultureInfo.InvariantCulture,
          "{0}{4}{4}{1}{4}{4}{2}{4}--------------------------------------------------------------{4}{3}",
          headerText, bodyText, detailHeader, detailInfo, Environment.NewLine);

      return new Tuple<string, LicenseDialogKind, string>(dialogTitle, dialogKind, clipboardText);
    }

    protected virtual bool ShouldEndApplication(T product, ActivationState state, ILicenseData<T> licenseData, object instance)
    {
      // Only product- or trial-activated states let the application keep running.
      return state != ActivationState.ProductActivated && state != ActivationState.TrialActivated;
    }

    protected virtual void EndApplication(T product, ActivationState state, ILicenseData<T> licenseData, object instance)
    {
      Environment.Exit(0);
    }

    protected virtual bool VerifyDesignTimeEnvironment()
    {
      // The custom AppDomainManager is set by Visual Studio.
      AppDomainManager manager = AppDomain.CurrentDomain.DomainManager;
      if (manager != null && string.CompareOrdinal(manager.GetType().Name, "VsAppDomainManager") == 0)
      {
        return true;
      }

      Assembly entry = Assembly.GetEntryAssembly();
      // An entry assembly whose name begins with "UserControlTestContainer" also counts as a
      // designer host.
      if (entry != null && entry.FullName.StartsWith("UserControlTestContainer", StringComparison.OrdinalIgnoreCase))
      {
        return true;
      }

      return false;
    }

    protected virtual ILicenseData<T> GetNoLicenseData()
    {
      return null;
    }

    internal static void RunActivateTool()
    {
      string toolPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
        "GrapeCity", "gclm",
        "gclm.exe");
      // The tool is started only if it exists under the machine-wide application data folder;
      // otherwise nothing happens.
      if (File.Exists(toolPath))
      {
        Process process = new Process()
        {
          StartInfo = { FileName = toolPath, UseShellExecute = true }
        };
        process.Start();
      }
    }

    private class ShowLicenseHelper
    {
      /// <summary>
      /// Creating the helper is itself the dialog call, so assigning it to the static field records
      /// that a dialog was shown.
      /// </summary>
      public ShowLicenseHelper(DralaRia<T> provider, T product, ActivationState state,
        ILicenseData<T> licenseData, object instance)
      {
        provider.ShowLicenseDialogCore(product, state, licenseData, instance);
      }
    }
  }
}
