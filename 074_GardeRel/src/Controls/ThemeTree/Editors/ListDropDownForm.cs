/*
 * Hosts a drop-down with a value tab holding a list box and a reference tab, so the owning editor
 * gets either a list entry or a theme reference. When the form becomes visible, it preselects the
 * owner's current value and picks the tab to show. A mouse-up on the list, or a chosen reference,
 * writes the result back to the owner and closes the drop-down.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using GardeRel.Classes;
using System.Reflection;
using SmartAssembly.Attributes;
using C1.Win.Input.Base;
using C1.Win.Themes;

namespace GardeRel.Controls.ThemeTree.Editors
{
	[Obfuscation(ApplyToMembers = true, Exclude = true)]
	[DoNotObfuscateType]
	public class ListDropDownForm : ThemeTreeDropDownForm
	{
		private DropDownListBox _listBox;
		private IContainer components;

		public ListDropDownForm(C1DropDownControlBase dropDownOwner, List<DropDownListBox.Item> items, DropDownListBox customizedListBox)
			: base(dropDownOwner)
		{
			Control = _editorDockingTab;
			// The list box must be assigned before UpdateListItems runs, because Items reads
			// through it and is null without one.
			ListBox = customizedListBox;			
			UpdateListItems(items);			
			_editorDockingTab.SetCustomControl(ListBox, 0, "Value");
			ReferenceControl.ReferenceSelected += new EventHandler(referenceControl_ReferenceSelected);

			C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(ThemeTreeDropDownForm));
		}

		protected void UpdateListItems(List<DropDownListBox.Item> items)
		{
			Items.Clear();
			if (items != null)
			{
				foreach (var item in items)
				{
					Items.Add(item);
				}
			}
		}		

		/// <summary>
		/// Any mouse-up commits whatever the list box currently holds as its Value.
		/// </summary>
		protected virtual void ListBoxMouseUp(object sender, MouseEventArgs e)
		{
			OwnerControl.SetValue(Value);
			CloseDropDown(true);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible)
			{
				if (OwnerControl.ThemeValueInfo != null && OwnerControl.ThemeValueInfo.HasValue)
				{
					Value = OwnerControl.ThemeValueInfo.Value;
				}
				else
				{
					Value = null;
				}

				// The reference tab opens only when references are allowed and the owner currently
				// holds a non-null reference; otherwise the value tab is shown.
				if (AllowReference && OwnerControl.ThemeValueInfo != null && OwnerControl.ThemeValueInfo.ValueType == ThemeValueType.Ref &&
					OwnerControl.ThemeValueInfo.Ref != null)
				{
					_editorDockingTab.SelectedTab = _editorDockingTab.ReferenceTab;
				}
				else
				{
					_editorDockingTab.SelectedTab = _editorDockingTab.ValueTab;
				}
			}
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DropDownListBox ListBox
		{
			get 
			{ 
				return _listBox; 
			}
			set
			{
				if (_listBox == value)
				{
					return;
				}
				// The form owns its list box: replacing it unhooks and disposes the previous one,
				// and the new one is docked to fill the value tab.
				if (_listBox != null)
				{
					_listBox.MouseUp -= ListBoxMouseUp;
					_listBox.Dispose();
				}
				_listBox = value;
				if (_listBox != null)
				{
					_listBox.MouseUp += ListBoxMouseUp;
					_listBox.Dock = DockStyle.Fill;
					_listBox.Visible = true;
					_listBox.Parent = _editorDockingTab.ValueTab;					
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Value
		{
			// Without a list box, reads return null and writes are ignored.
			get 
			{
				return _listBox == null ? null : _listBox.Value; 
			}
			set 
			{ 
				if (_listBox != null)
				{
					_listBox.Value = value; 
				}				
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ListBox.ObjectCollection Items
		{
			get 
			{ 
				return _listBox == null ? null : _listBox.Items; 
			}
			
		}

		void referenceControl_ReferenceSelected(object sender, EventArgs e)
		{
			OwnerControl.SetRef(ReferenceControl.Reference);
			CloseDropDown(true);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(300, 380);
			this.Name = "ListDropDownForm";
			this.Text = "EnumDropDownForm";
			this.ResumeLayout(false);
		}
	}
}
