/*
 * Supplies a designer smart-tag action list with a single About entry for a component.
 * GetSortedActionItems builds the entry's label from the runtime type name of the stored product
 * object and binds the entry to ShowAboutBox, which hands that object to
 * ProviderInfo.ShowAboutBox.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Util.Design;
using Microsoft.Win32;
using C1.Util.Licensing;

namespace C1.Util.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType] // DO NOT RENAME (CAN BE USED BY OUR OBFUSCATION ENGINE)
    class C1AboutActionList : DesignerActionList
	{
		private object _c1product;

		static readonly string s_display = "About {0}";

		private string _display;

		public C1AboutActionList( IComponent component, object c1product ) : base(component)
		{
			_c1product = c1product;
		}

		public C1AboutActionList( IComponent component, object c1product, string display )
			: base( component )
		{
			_c1product = c1product;
			_display = display;
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			// With no product object, no action items are offered.
			if (_c1product == null)
				return null;
			// A non-empty custom display format replaces the default; for a product of type Grid
			// the default yields "About Grid".
			string d1 = string.Format(string.IsNullOrEmpty(this._display) ? s_display : this._display, this._c1product.GetType().Name);

			DesignerActionItemCollection col = new DesignerActionItemCollection();
			// The designer finds the method by the name "ShowAboutBox", so renaming that method
			// detaches the entry; true also lists it as a designer verb.
			col.Add(new DesignerActionMethodItem(this, "ShowAboutBox", d1, "About", true));
			return col;
		}

		public void ShowAboutBoxEventHandler( object sender, EventArgs e )
		{
			ShowAboutBox();
		}

		public void ShowAboutBox()
		{
			ProviderInfo.ShowAboutBox(_c1product);
		}
	}
}
