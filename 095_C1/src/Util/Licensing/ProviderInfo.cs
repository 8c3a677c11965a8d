#if !EXCLUDE_CODEMETRICS // exclude code metrics
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Collections.Generic;
using System.Reflection.Emit;
//
using System.Resources;
using GrapeCity.Common;
using GrapeCity.Common.Resources;
namespace C1.Util.Licensing
{
	# region C1ProductInfoAttribute class
	/// <summary>
	/// New attribute for product code and product GUIDs.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class C1ProductInfoAttribute : Attribute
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
			get { return _productCode; }
		}

		public string ProductGUID
		{
			get { return _productGUID; }
		}

		public static C1ProductInfoAttribute[] GetProductInfoAttributes()
		{
			return Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(C1ProductInfoAttribute), false) as C1ProductInfoAttribute[];
		}
	}
	#endregion

	#region class C1AllowedCallerAttribute
	/// <summary>
	/// Attribute specifying the assemblies allowed to license components licensed for this assembly.
	/// Multiple instances of this attribute can be used in one assembly to allow multiple calling assemblies.
	/// You can specify several successive tokens of a calling assembly name (possibly partial).
	/// To do this separate token with ";". All these tokens are used for consecutive comparison with
	/// the stack frames from top of stack trace to bottom.
	/// For example if you specify "fully which combines your usage of product and Evaluator, tokens should be:
	/// "Fully.Your.App.Namespace; AppName.exe;" 
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal sealed class C1AllowedCallerAttribute : Attribute
	{
		private string[] AllowedAssemblies
		{
			get;
			set;
		}

		private static string[] tokens;

		/// <summary>
		/// Creates new C1AllowedCallerAttribute object.
		/// </summary>
		/// <param name="tokens">Several successive tokens of a calling assembly name (possibly partial).</param>
		public C1AllowedCallerAttribute(params string[] tokens)
		{
			AllowedAssemblies = tokens;
		}

		private static string GetStackframeAssemblyName(StackFrame sf)
		{
			string asmName = null;
			try
			{
                System.Reflection.MethodBase mb = sf.GetMethod();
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

		internal static bool IsAllowedAssembly()
		{
			C1AllowedCallerAttribute[] attrs = null;
			if (tokens == null)
			{
				try
				{
                    attrs = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(C1AllowedCallerAttribute), false) as C1AllowedCallerAttribute[];
				}
				catch
				{
					attrs = null;
				}
				if (attrs != null && attrs.Length > 0)
				{
					List<string> _tokens = new List<string>();
					foreach (C1AllowedCallerAttribute attr in attrs)
					{
						string[] allowed = attr.AllowedAssemblies;
						if (allowed != null && allowed.Length > 0)
							_tokens.AddRange(allowed);
					}
					if (_tokens.Count > 0)
						tokens = _tokens.ToArray();
					else
						tokens = new string[0];
				}
			}
			if (tokens != null && tokens.Length > 0)
			{
				string name = Assembly.GetExecutingAssembly().FullName;
				int offsetName = name.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
                if (offsetName > 0)
                {
                    string pkt = name.Substring(offsetName);
                    StackFrame[] frames = new System.Diagnostics.StackTrace().GetFrames();
                    if (frames != null && frames.Length > 0)
                    {
                        foreach (StackFrame sf in frames)
                        {
                            string sfName = GetStackframeAssemblyName(sf);
                            if ((sfName != name) && (sfName != null))
                            {
                                int offsetSfName = sfName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
                                if (sfName.Substring(offsetSfName) == pkt)
                                {
                                    continue; // skip any assembly within ours
                                }
                                foreach (string token in tokens)
                                {
                                    string[] split = token.Split(';');
                                    if (split != null && split.Length > 0)
                                    {
                                        int off = 0;
                                        foreach (string pattern in split)
                                        {
                                            off = sfName.IndexOf(pattern, off, StringComparison.OrdinalIgnoreCase);
                                            if (off < 0)
                                                break;
                                            off += pattern.Length;
                                        }
                                        if (off >= 0)
                                            return true;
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
	#endregion

	// License validation
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	internal class ProviderInfo
	{
		// license manager
		private static ILicenseData<GrapeCity.Common.C1Product> _gcLicenseInfo = null;
		private static C1Product _product = new C1WinformProduct();
		private static bool _nagged;

		#region License Validation
        public ILicenseData<GrapeCity.Common.C1Product> GetLicense(Type type, object instance, bool allowExceptions)
        {
            return Validate(type, instance);
        }
		internal static ILicenseData<GrapeCity.Common.C1Product> Validate(Type type, object instance)
		{
			return Validate(type, instance, true);
		}
		internal static ILicenseData<GrapeCity.Common.C1Product> Validate(Type type, object instance, bool showNagDialog)
		{
            Func<string, string, string, bool> isAssembly = delegate (string assemblyName, string start, string end)
            {
                return (assemblyName.StartsWith(start) && assemblyName.EndsWith(@"PublicKeyToken=" + end));
            };

            if (C1AllowedCallerAttribute.IsAllowedAssembly())
			{
                return new LicenseData<C1Product>(null, true, DateTime.MinValue);
			}

            string assemblyName = Assembly.GetEntryAssembly().FullName;

            bool isDesigntime = isAssembly(assemblyName, "DesignToolsServer", "31bf3856ad364e35") || isAssembly(assemblyName, "testhost", "b03f5f7f11d50a3a");
			ActivationState state = ActivationState.NoLicense;
			ILicenseData<GrapeCity.Common.C1Product> licInfo;
			if (isDesigntime)
			{
				C1GCLicenseManager.ValidProductCodes = _product.ValidProductCodes;
				ILicenseData<GrapeCity.Common.C1Product> license = C1GCLicenseManager.GetDesigntimeLicense();
				string msg = "";
				if (license != null)
				{
					license.VerifyLicense(out state, out msg);
				}
				if (license == null || msg.Contains("Expired"))
				{
					if (license == null)
                    {
						ILicenseData<C1Product> data = C1GCLicenseManager.GetNoLicenseData(new C1WinformProduct(), false);
						ShowLicenseDialogCore(data.Product, data.State, data);
					}
					throw new LicenseException(type);
				}
				else
				{
					_gcLicenseInfo = license;
					return license;
				}
			}
			else
			{
                if (_gcLicenseInfo != null && _nagged)
                    return _gcLicenseInfo;

                licInfo = CheckRunTimeLicense();
                state = licInfo.State;

                if (state != ActivationState.ProductActivated && !_nagged)
                {
                    if (showNagDialog && Environment.UserInteractive)
                    {
                        _nagged = true;
                        ShowLicenseDialogCore(licInfo.Product, state, licInfo);
                    }
                    if (!_nagged)
                    {
                        licInfo.ShouldNag = true;
                        _nagged = true;
                    }
                }
				_gcLicenseInfo = licInfo;

				switch (state)
				{
					case ActivationState.ProductActivated:
                    case ActivationState.TrialActivated:
						_nagged |= (state == ActivationState.ProductActivated);
						return licInfo;
					default:
						throw new LicenseException(type, instance, licInfo.LicenseText);
				}
			}
		}
        [System.Reflection.Obfuscation(Exclude = true)]
        internal static string GetAboutBoxLicenseData(Type type, object instance)
        {
            string licInfo = null;

            ILicenseData<GrapeCity.Common.C1Product> license = _gcLicenseInfo != null ? _gcLicenseInfo : Validate(type, instance);
            if (license != null)
				licInfo = license.Product.Name + ";" + license.State.ToString() + ";" + license.GetLeftDays().ToString();
			else
				licInfo = "VelteNor WinForms;NoLicense;-1";

            return licInfo;
        }
		#endregion
		#region About Box
		[System.Reflection.Obfuscation(Exclude = true)]
		internal static void ShowAboutBox(object instance)
		{
            Type type = GetC1Type(instance);
            if (type != null)
			{
				ShowAboutBox(type, ProviderInfo._gcLicenseInfo);
			}
		}

		private static void ShowAboutBox(Type type, ILicenseData<GrapeCity.Common.C1Product> licInfo)
		{
            ShowLicenseDialogCore(_product, licInfo.State, licInfo);
		}

		internal static void ShowAboutBox(Type type, ILicenseData<GrapeCity.Common.C1Product> licInfo, bool designTime)
		{
            ShowLicenseDialogCore(_product, licInfo.State, licInfo);
		}
		internal static Type GetC1Type(object instance)
		{
			for (Type T = instance.GetType(); T != null && T != typeof(object); T = T.BaseType)
			{
				if (IsC1Assembly(T.Assembly))
				{
					return T;
				}
			}
			return null;
		}
		private static bool IsC1Assembly(Assembly asm)
		{
			foreach (Attribute a in asm.GetCustomAttributes(false))
			{
				if (a.GetType().Name == "C1ProductInfoAttribute")
					return true;
			}
			return false;
		}
		#endregion
		#region License Info
		private static ILicenseData<GrapeCity.Common.C1Product> CheckRunTimeLicense()
		{
            C1GCLicenseManager.ValidProductCodes = _product.ValidProductCodes;
            return C1GCLicenseManager.GetRuntimeLicense(_product);
		}
		#endregion
        protected static void ShowLicenseDialogCore(C1Product product, ActivationState state, ILicenseData<GrapeCity.Common.C1Product> licenseData)
        {
            if (CultureInfo.CurrentUICulture.Name == "ja-JP")
            {
                LicenseResource.ResourceManager = new System.Resources.ResourceManager("GrapeCity.Common.Resources.ja.LicenseResource", Assembly.GetExecutingAssembly());
                LicenseResource.Culture = new CultureInfo("ja");
            }
            if (licenseData != null)
                product = licenseData.Product;
            LicenseDialog<C1Product> form = new LicenseDialog<C1Product>(product, licenseData, null);
            form.ShowDialog();
        }
	}
}
#endif // exclude code metrics
