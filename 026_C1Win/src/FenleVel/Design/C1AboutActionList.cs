using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using Microsoft.Win32;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing.Design;

using C1.Win.Common.Design;
using C1.FenleVel.Localization;
using C1.Util.Licensing;

namespace C1.Win.FenleVel.Design
{
	/// <summary>
	/// Designer action list uses new VS2005-specific designer API.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class C1AboutActionList : DesignerActionList
	{
		object _c1product;
		string _display;

		public C1AboutActionList(IComponent component, Object c1product) : base(component)
		{
			_c1product = c1product;
		}

		public C1AboutActionList(IComponent component, Object c1product, string display)
			: base(component)
		{
			_c1product = c1product;
			_display = display;
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			// Without a product no about entry is offered.
			if (_c1product == null)
				return null;
			// An empty or null custom caption falls back to the shared localized format.
			string display = string.Format(string.IsNullOrEmpty(_display) ? s_display : _display, _c1product.GetType().Name);
			return new DesignerActionItemCollection
			{
				new DesignerActionMethodItem(this, "ShowAboutBox", display, "About", true)
			};
		}

		public void ShowAboutBoxEventHandler(object sender, EventArgs e)
		{
			this.ShowAboutBox();
		}

		public void ShowAboutBox()
		{
			// Changes LicenseManager context to DesigntimeLicenseContext while 
			// ActionList DropDown is open to enable product designtime license check and prevent the entire IDE to close down.
			LicenseContext savedCurrentContext = null;
			// The design-time license context is installed only when not already in design mode
			// and is put back after the box closes.
			if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
			{
				savedCurrentContext = LicenseManager.CurrentContext;
				LicenseManager.CurrentContext = new DesigntimeLicenseContext();
			}

			ProviderInfo.ShowAboutBox(_c1product);

			//Restore, LicenseManager context when ActionList DropDown closes
			if (savedCurrentContext != null)
				LicenseManager.CurrentContext = savedCurrentContext;
		}

		private static readonly string s_display = Strings.About.AboutFmt;
	}
}
