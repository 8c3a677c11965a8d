/*
 * Smart-tag action list for the print preview control designer that exposes three visibility
 * switches. Getters read the control directly. Setters go through the control's property
 * descriptors instead of assigning the properties.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection;

namespace C1.Win.FenleVel.Design
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class PrintPreviewControlActionList : DesignerActionList
	{
		private C1PrintPreviewControlDesigner _designer;

		public PrintPreviewControlActionList(C1PrintPreviewControlDesigner designer)
			: base(designer.Component)
		{
			_designer = designer;
		}

		/// <summary>
		/// Does nothing when the designer or control is missing, when no property has that name, or
		/// when the current value already equals the new one, so unchanged values are never written
		/// back.
		/// </summary>
		private void _setValue(string propName, object value)
		{
			if (_designer == null)
				return;
			C1PrintPreviewControl control = _designer.Control;
			if (control == null)
				return;
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(control);
			PropertyDescriptor prop = props[propName];
			if (prop != null && !prop.GetValue(control).Equals(value))
				prop.SetValue(control, value);
		}

		/// <summary>
		/// Each item's name must match a public property of this class, which the designer reads
		/// and writes by name. Without a designer no items are returned.
		/// </summary>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			if (_designer == null)
				return null;
			DesignerActionItemCollection items = new DesignerActionItemCollection();
			items.Add(new DesignerActionPropertyItem("ToolBarsVisible", DesignStrings.PrintPreviewControl.ToolBarsVisible));
			items.Add(new DesignerActionPropertyItem("NavigationPanelVisible", DesignStrings.PrintPreviewControl.NavigationPanelVisible));
			items.Add(new DesignerActionPropertyItem("StatusBarVisible", DesignStrings.PrintPreviewControl.StatusBarVisible));
			return items;
		}

		public bool StatusBarVisible 
		{ 
			get { return _designer.Control.StatusBarVisible; }
			set { _setValue("StatusBarVisible", value); }
		}
	
		public bool NavigationPanelVisible
		{
			get { return _designer.Control.NavigationPanelVisible; }
			set { _setValue("NavigationPanelVisible", value); }
		}

		/// <summary>
		/// Reads true when any preview action flag is set. Setting true writes All and setting
		/// false writes None, so a partial flag set becomes All when switched on.
		/// </summary>
		public bool ToolBarsVisible
		{
			get { return _designer.Control.AvailablePreviewActions != FenleVelActionFlags.None; }
			set 
			{
				if (value)
					_setValue("AvailablePreviewActions", FenleVelActionFlags.All);
				else
					_setValue("AvailablePreviewActions", FenleVelActionFlags.None);
			}
		}
	}
}
